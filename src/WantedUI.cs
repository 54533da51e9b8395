/*
 * Shows one wanted poster. SetWantedUI sets the picture, the name and the formatted bounty, then
 * chooses sprites by the boss flag. A boss gets the diamond bounty icon, the boss background and a
 * visible boss icon. Other characters get the coin icon and the normal background, with the boss
 * icon hidden.
 */
using UnityEngine;
using UnityEngine.UI;

public class WantedUI : MonoBehaviour
{
    [SerializeField] private Image wantedImage;
    [SerializeField] private Text wantedName;
    [SerializeField] private Text wantedBounty;
    [SerializeField] private Image bossIcon;

    [SerializeField] private Image WantedBackground;
    public Sprite normalWantedBackground;
    public Sprite bossWantedBackground;

    [SerializeField] private Image bountyUI;
    public Sprite coinUI;
    public Sprite diamondUI; 

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void SetWantedUI(Sprite sprite, string name, float bounty, bool isBoss = false)
    {
        wantedImage.sprite = sprite;
        wantedName.text = name;
        wantedBounty.text = ItemDatabase.instance.ConvertNumber(bounty);

        if (isBoss)
        {
            bountyUI.sprite = diamondUI;
            WantedBackground.sprite = bossWantedBackground;
        }
        else
        {
            bountyUI.sprite = coinUI;
            WantedBackground.sprite = normalWantedBackground;
        }

        bossIcon.enabled = isBoss;

    }
}

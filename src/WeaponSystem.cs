/*
 * Keeps the player's gun, and a display model's gun, in step with the gun level stored in
 * GameData. Start applies the saved level to both and spawns guns, including the enemy's at
 * whatever level it already holds. ChangeItemDisplay reacts only to a level above the current one:
 * it fills the level-up panel, stores the level through ChangeCurrentLevel and plays the
 * animation. UIManager.onClose hides that panel again. A duplicate removes only this component,
 * not its GameObject.
 */
using UnityEngine;
using UnityEngine.UI;

public class WeaponSystem : MonoBehaviour
{
    public static WeaponSystem instance;
    [SerializeField] Player self;
    [SerializeField] Player enemy;
    [SerializeField] Player model;
    [SerializeField] Image itemImage;
    [SerializeField] Text itemDescription;
    public GameObject levelUp;
    [SerializeField] Animator animator;

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else if (instance != this && instance!=null)
        {
            Destroy(this);
        }
        DontDestroyOnLoad(this);
    }

    // Start is called before the first frame update
    void Start()
    {
        levelUp.SetActive(false);

        self.SetItemlevel(GameData.Instance.currentGunLevel);
        self.SpawnGun();
        enemy.SpawnGun();
        model.SetItemlevel(GameData.Instance.currentGunLevel);
        model.SpawnGun();

    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void PlayerSpawnGun(Player.PlayerType playerType)
    {
        GameManager.instance.playerManager.GetPlayer(playerType).SpawnGun();
    }

    /// <summary>
    /// Equal or lower levels change nothing, so the panel appears only for a new highest gun.
    /// </summary>
    public void ChangeItemDisplay(int itemlevel)
    {
        if(itemlevel > GameData.Instance.currentGunLevel)
        {
            Item tempItem = GameData.Instance.ItemDataDictionary[itemlevel];
            itemImage.sprite = tempItem.icon;
            itemDescription.text = "Lv."+tempItem.level +"\n- "+ tempItem.name + " -";

            ChangeCurrentLevel(itemlevel);

            levelUp.SetActive(true);
            if (animator)
            {
                animator.Play("levelup");
            }
        }

    }

    /// <summary>
    /// Accepts only 1 to the highest level, then logs the level as an app event, saves it and
    /// respawns both guns; out-of-range values are ignored.
    /// </summary>
    public void ChangeCurrentLevel(int itemlevel)
    {
        if (itemlevel > 0 & itemlevel <= ItemDatabase.instance.GetHighestLevel())
        {
            FacebookManager.Instance.OnLogAppEvent("最高枪支等级", itemlevel);
            GameData.Instance.currentGunLevel = itemlevel;
            self.SetItemlevel(itemlevel);
            self.SpawnGun();
            model.SetItemlevel(itemlevel);
            model.SpawnGun();
            
        }
    }

    public int GetCurrentLevel()
    {
        return  GameData.Instance.currentGunLevel;
    }




}

using UnityEngine;

public class CameraManager : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Switches both players to aiming and shows the battle interface. The state names are
    /// case-sensitive. The enemy shoot timer is reset once the game counts as started.
    /// </summary>
    public void actionChange()
    {
        GameManager.instance.PlayerAnimation(Player.PlayerType.SELF, "aim");
        GameManager.instance.PlayerAnimation(Player.PlayerType.ENEMY, "Aim");
        GameManager.instance.AimPoint_UI.enabled = true;
        GameManager.instance.battle_UI.SetActive(true);
        GameManager.instance.isGameStarted = true;
        GameManager.instance.ResetEnemyShootTimer();
    }
}

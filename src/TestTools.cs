/*
 * Debug panel that stores one number typed into an input field and applies it on demand.
 * ChangeValue parses the text into inputValue, and each button method then writes that same value
 * into coins, diamonds, items, turbo time, stage level, enemy count or shoot times. Update mirrors
 * both players' HP as "current/max" while both HP texts are shown.
 */
using UnityEngine;
using UnityEngine.UI;

public class TestTools : MonoBehaviour
{
    public PlayerManager playerManager;
    public Text playerHP;
    public Text enemyHP;
    private float inputValue;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if (playerHP.enabled && enemyHP.enabled)
        {
            playerHP.text = playerManager.GetPlayer(Player.PlayerType.SELF).GetCurrentHp()
        + "/" + playerManager.GetPlayer(Player.PlayerType.SELF).GetMaxHp();
            enemyHP.text = playerManager.GetPlayer(Player.PlayerType.ENEMY).GetCurrentHp()
        + "/" + playerManager.GetPlayer(Player.PlayerType.ENEMY).GetMaxHp();
        }
    }

    /// <summary>
    /// float.Parse throws on empty or non-numeric text, and inputValue then keeps its previous
    /// value.
    /// </summary>
    public void ChangeValue(string Value)
    {
        inputValue = float.Parse(Value);
    }

    public void AddCoin()
    {
        IncomeSystem.instance.AddCoin(inputValue);
    }

    /// <summary>
    /// The (int) cast truncates toward zero, so 3.9 adds 3 diamonds; the other integer setters
    /// below behave the same.
    /// </summary>
    public void AddDiamond()
    {
        IncomeSystem.instance.AddDiamond((int)inputValue);
    }

    public void AddGun()
    {
        Debug.Log((int)inputValue);
        ItemDatabase.instance.AddItem((int)inputValue);
    }
    public void AddTurboTime()
    {
        GameData.Instance.turboTimer = GameData.Instance.turboTimer + inputValue;
    }

    public void ChangeStageLevel()
    {
        GameData.Instance.currentStageLevel = (int)inputValue;
    }

    public void ChangeStageEnemyCount()
    {
        GameManager.instance.stageEnemyCount = (int)inputValue;
    }

    public void ChangeEnemyShootTime()
    {
        GameManager.instance.enemyShootTime = inputValue;
    }
    public void ChangeSelfShootTime()
    {
        GameManager.instance.playerShootTime = inputValue;
    }

    public void InfiniteBullet(bool isInfinite)
    {
        GameManager.instance.isInfiniteBullet = isInfinite;
    }

    public void ShowTestHpUI(bool isShow)
    {
        playerHP.enabled = isShow;
        enemyHP.enabled = isShow;
    }

    /// <summary>
    /// Clears the save flag first, then PlayerPrefs.DeleteAll erases every stored key.
    /// </summary>
    public void DeleteAll()
    {
        GameData.Instance.isSaveData = false;
        PlayerPrefs.DeleteAll();
    }
}

/// <summary>
/// 处理收入系统, 单例模式, 单独的System系统, 控制收入计时器和所有UI刷新,游戏界面UI和商店界面UI都会从这里取值刷新
/// </summary>
using UnityEngine;

public class IncomeSystem : MonoBehaviour {
    /// <summary>
    /// Set by the first Awake; a later duplicate destroys only its own component.
    /// </summary>
    public static IncomeSystem instance;

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else if (instance != this && instance != null)
        {
            Destroy(this);
        }
        DontDestroyOnLoad(this);
    }

    private void OnEnable()
    {
        // Each enabled Item's income tick raises OnIncome, which calls AddCoin. Unsubscribing in
        // OnDisable means a disabled system no longer receives these ticks.
        Item.OnIncome += AddCoin;
    }

    private void OnDisable()
    {
        Item.OnIncome -= AddCoin;
    }

    private void Start()
    {
        //刷新缓存数据, 界面显示
        UpdateIncome();
    }

    private void Update()
    {
        // Turbo stays on while the timer is 0 or more. The multiplier is rewritten every frame, so
        // a value set elsewhere does not last. The timer ends slightly below 0, and AddTurboTime
        // adds onto that value.
        if (GameData.Instance.turboTimer >= 0)
        {
            //加速倍数
            GameData.Instance.turboMultiplier = 3;
            //加速计时器减少
            GameData.Instance.turboTimer -= Time.deltaTime;

            UIManager.instance.DisplayTurboTime(GameData.Instance.turboTimer);
        }
        else
        {
            GameData.Instance.turboMultiplier = 1;
            UIManager.instance.ShowTurboUI();
        }
        // Runs every frame, so a change of turbo state reaches every placed gun at once.
        ChangeIncomeTime();
    }
    /// <summary>
    /// 带格子形变效果的加钱
    /// </summary>
    public void AddCoin(Item item,Transform slotTransform)
    {
        GameData.Instance.coins += item.income;
        UpdateIncome();
        UIManager.instance.ShowIncomeEffectUI(slotTransform, item.income);
    }

    public void AddCoin(float incomeToAdd)
    {
        GameData.Instance.coins += incomeToAdd;
        UpdateIncome();
    }

    public void AddDiamond(int diamondToAdd)
    {
        GameData.Instance.diamonds += diamondToAdd;
        UpdateDiamond();
    }

    public bool RemoveCoin(int itemLevel)
    {
        // Charges the level's base price, not the purchase-scaled price that CalculateItemPrice
        // gives.
        Item itemData = GameData.Instance.ItemDataDictionary[itemLevel];
        return RemoveCoin(itemData.price);
    }
    public bool RemoveCoin(float CoinToRemove)
    {
        // The amount is taken away; with too few coins nothing is taken and the result is false.
        if (GameData.Instance.coins < CoinToRemove)
            return false;
        GameData.Instance.coins -= CoinToRemove;
        UpdateIncome();
        return true;
    }
    public bool RemoveDiamond(int diamondToRemove)
    {
        if (GameData.Instance.diamonds < diamondToRemove)
            return false;
        GameData.Instance.diamonds -= diamondToRemove;
        UpdateDiamond();
        return true;
    }

    private void UpdateIncome()
    {
        // Coins are clamped at 0 before the UI is refreshed.
        if (GameData.Instance.coins <= 0)
            GameData.Instance.coins = 0;
        UIManager.instance.UpdateIncomeUI();
    }

    private void UpdateDiamond()
    {
        if (GameData.Instance.diamonds <= 0)
            GameData.Instance.diamonds = 0;
        UIManager.instance.UpdateDiamondUI();
    }
    /// <summary>
    /// 更改收入时间
    /// </summary>
    private void ChangeIncomeTime()
    {
        foreach (var item in ItemDatabase.instance.currentItems)
        {
            // With a frequency of 5, guns tick every 5/3 ≈ 1.67 seconds in turbo and every 5
            // seconds without it.
            item.GetComponent<Item>().incomeTime =GameData.Instance.incomeFrequency/GameData.Instance.turboMultiplier;
        }
    }

    public void BuyTurboTime(float time)
    {
        // Turbo costs 10 diamonds whatever the length bought. Without enough diamonds, no time is
        // added.
        if (RemoveDiamond(10))
        {
            AddTurboTime(time);
        }
        else
        {
            Debug.Log("NOT ENOUGH DIAMONDS");
        }
    }

    public void AddTurboTime(float time)
    {
        GameData.Instance.turboTimer += time;
    }

    public float GetTotalIncome()
    {
        // Adds up one income tick from every placed gun, looking each up by its level in
        // HaveItemDictionary.
        float totalIncome = 0f;
        foreach (var itemLevel in GameData.Instance.HaveItemDictionary.Values)
        {
            totalIncome += GameData.Instance.GetItem(itemLevel).income;
        }
        return totalIncome;
    }
}

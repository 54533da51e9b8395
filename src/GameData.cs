/*
 * Keeps the game's shared state as a singleton: coins, diamonds, stage and gun levels, turbo time,
 * a table of gun levels, and which slot holds which gun level. Awake restores saved values from
 * PlayerPrefs and builds one Item per InventoryItem asset in Resources/Database, keyed by level 1,
 * 2, 3 and so on. It then works out offline earnings and sets up the character list. Other systems
 * read and change these fields through Instance. SaveData writes them back every second from
 * Start, and again when the app loses focus while isSaveData is set.
 */
using Facebook.Unity;
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 游戏总数据, 总System, 保存游戏中的所有信息
/// </summary>
public class GameData : MonoBehaviour
{
    /// <summary>
    /// Set in Awake to the GameData that woke last. Other components read it through Instance, so
    /// they need this Awake to have run first.
    /// </summary>
    private static GameData m_Instance = null;
    public static GameData Instance
    {
        get
        {
            return m_Instance;
        }
    }

    /// <summary>
    /// Seconds of turbo left. IncomeSystem counts it down each frame, and turbo stays on while it
    /// is zero or more.
    /// </summary>
    public float turboTimer;
    /// <summary>
    /// Seconds since the 1970 epoch, taken as local time, at the last save. It is used to measure
    /// how long the game was closed.
    /// </summary>
    public int offTime;
    /// <summary>
    /// Coins earned while the game was closed. InitAllItemData fills it in from the owned guns and
    /// the capped offline time.
    /// </summary>
    [HideInInspector]
    public float offlineEarnings;

    public CharacterDataList characterDataList;
    public Transform characterTransform;
    public List<Sprite> characterSpriteList;
    public List<Character> characterList;

    /// <summary>
    /// Growth factor between gun base prices from index 2 on; see ItemPrice.
    /// </summary>
    public float gunPriceRatio = 2.35f;

    public float coins = 10050;
    public int diamonds = 50;
    public int currentStageLevel = 1;
    public int currentGunLevel = 1;
    public int wantedRefreshCount = 5;
    public int dailyWantedRefreshCount = 5;
    /// <summary>
    /// Base seconds between income ticks of each placed gun. IncomeSystem divides it by
    /// turboMultiplier.
    /// </summary>
    public float incomeFrequency = 5f;
    public float turboMultiplier = 3f;


    [HideInInspector]
    public List<InventoryItem> itemDatabase = new List<InventoryItem>();
    /// <summary>
    /// Holds one template Item per gun level, keyed by level starting at 1. GetItem, the shop and
    /// the trash read it.
    /// </summary>
    public Dictionary<int, Item> ItemDataDictionary = new Dictionary<int, Item>();
    /// <summary>
    /// Maps a slot index to the gun level placed in that slot. A slot with no entry counts as
    /// empty.
    /// </summary>
    public Dictionary<int, int> HaveItemDictionary = new Dictionary<int, int>();

    public Dictionary<int, Achievement> AchievementList = new Dictionary<int, Achievement>();

    /// <summary>
    /// 是否是新手指引期
    /// </summary>
    public int isNoviceGuide = 1;

    [HideInInspector]
    public bool isSaveData = true;

    public Item GetItem(int itemLevel)
    {
        return ItemDataDictionary[itemLevel];
    }

    private void Awake()
    {
        // While the saved guide flag is still 1, all saved prefs are wiped, so loading starts from
        // the field defaults.
        if (PlayerPrefs.GetInt("isNoviceGuide") == 1)
        {
            PlayerPrefs.DeleteAll();
        }
        // Instance is set before loading. The other systems' Awake and Start read the item table
        // that InitPlayerData builds here.
        m_Instance = this;

        InitPlayerData();
        InitCharacterData();

        Application.runInBackground = true;
        // Kept across scene loads so the state survives them.
        DontDestroyOnLoad(this.gameObject);
    }

    private void Start()
    {
        // Saves once a second from the first frame on.
        InvokeRepeating("SaveData", 0, 1);
    }

    /// <summary>
    /// 初始化主角列表信息
    /// </summary>
    private void InitCharacterData()
    {
        characterList = new List<Character>();
        // index counts only the characters added, so skipping the Main_bone child keeps it in step
        // with characterDataList and characterSpriteList.
        int index = 0;

        foreach (Transform trans in characterTransform)
        {
            if (trans.gameObject.name == "Main_bone") continue;

            characterList.Add(trans.GetComponent<Character>());
            characterList[index].InitCharacter(characterDataList.characterDataList[index], characterSpriteList[index]);
            index++;
        }
    }

    /// <summary>
    /// 初始化玩家数据
    /// </summary>
    private void InitPlayerData()
    {
        // Each saved value replaces the field default only if its key exists.
        if (PlayerPrefs.HasKey("coins"))
        {
            coins = PlayerPrefs.GetFloat("coins");
        }

        if (PlayerPrefs.HasKey("diamonds"))
        {
            diamonds = PlayerPrefs.GetInt("diamonds");
        }

        if (PlayerPrefs.HasKey("currentStageLevel"))
        {
            currentStageLevel = PlayerPrefs.GetInt("currentStageLevel");
        }

        if (PlayerPrefs.HasKey("currentGunLevel"))
        {
            currentGunLevel = PlayerPrefs.GetInt("currentGunLevel");
        }

        if (PlayerPrefs.HasKey("turboTimer"))
        {
            turboTimer = PlayerPrefs.GetFloat("turboTimer");
        }

        if (PlayerPrefs.HasKey("isNoviceGuide"))
        {
            isNoviceGuide = PlayerPrefs.GetInt("isNoviceGuide");
        }

        if (PlayerPrefs.HasKey("offTime"))
        {
            offTime = PlayerPrefs.GetInt("offTime");
        }
        else
        {
            // With no saved offTime, the current time is stored, so the first run has an offline
            // gap of about zero.
            offTime = (int)ConvertDateTimeToLong(DateTime.Now);
            PlayerPrefs.SetInt("offTime", offTime);
        }
        InitAllItemData();
    }

    /// <summary>
    /// 初始化成就数据
    /// </summary>
    private void InitAchievementData()
    {
        Achievement achievement;

        achievement = new Achievement();
        int[] enemyID1 = { 1, 2, 3, 4 };
        achievement.InitAchievement("标题1", 0, 1000, enemyID1);
        AchievementList.Add(1, achievement);

        achievement = new Achievement();
        int[] enemyID2 = { 1, 2, 3, 4 };
        achievement.InitAchievement("标题2", 0, 1000, enemyID2);
        AchievementList.Add(1, achievement);
    }

    private void InitAllItemData()
    {
        string[] itemBuyCountStr = new string[0];
        string[] haveItemPosStr = new string[0];
        string[] haveItemLevelStr = new string[0];

        // Each list is saved with a trailing comma. For example, "3,0,1," splits into four
        // entries, and the last one is empty.
        if (PlayerPrefs.HasKey("itemBuyCountStr"))
        {
            itemBuyCountStr = PlayerPrefs.GetString("itemBuyCountStr").Split(',');
        }

        if (PlayerPrefs.HasKey("haveItemPosStr"))
        {
            haveItemPosStr = PlayerPrefs.GetString("haveItemPosStr").Split(',');
        }

        if (PlayerPrefs.HasKey("haveItemLevelStr"))
        {
            haveItemLevelStr = PlayerPrefs.GetString("haveItemLevelStr").Split(',');
        }

        // The assets' order in this list fixes each gun's level: index 0 is level 1.
        itemDatabase = new List<InventoryItem>(Resources.LoadAll<InventoryItem>("Database"));

        if (itemDatabase.Count < 1)
        {
            Debug.LogError("Missing Item data!");
        }
        for (int i = 0; i < itemDatabase.Count; i++)
        {
            InventoryItem temp = itemDatabase[i];

            // A null asset is skipped, but i still advances, so the guns after it keep level i +
            // 1.
            if (temp != null)
            {
                Item item = new Item();
                // Income, price and damage come from the index formulas below, not from the
                // asset's own fields. Only the icon is taken from the asset.
                item.InitItem("Gun" + (i + 1), temp.icon, ItemIncome(i), ItemPrice(i), i + 1, ItemDamage(i));

                if (i < itemBuyCountStr.Length - 1)
                {
                    // The saved list ends in a comma, so Split gives one extra empty entry; a level
                    // past the saved ones starts at 0.
                    item.buyCount = int.Parse(itemBuyCountStr[i]);
                }
                else
                {
                    item.buyCount = 0;
                }
                ItemDataDictionary.Add(item.level, item);          
            }
        }

        int secondsDifference = (int)ConvertDateTimeToLong(DateTime.Now) - offTime;

        // Offline seconds are capped at 7200, so three hours away counts as two.
        if (secondsDifference > 7200)
        {
            secondsDifference = 7200;
        }

        // Number of income ticks missed. With 7200 seconds and incomeFrequency 5 this is 1440, and
        // each tick pays every owned gun's income once.
        float numberOfCollectedLoot = secondsDifference / incomeFrequency;

        // During the guide, the saved layout is ignored, slot 0 gets a level 1 gun and no offline
        // earnings are counted.
        if (isNoviceGuide == 1)
        {
            HaveItemDictionary.Add(0, 1);
        }
        else
        {
            // Positions and levels are parallel lists read by index. Length - 1 leaves out the
            // empty entry after the trailing comma.
            for (int i = 0; i < haveItemPosStr.Length - 1; i++)
            {
                int itemLevel = int.Parse(haveItemLevelStr[i]);

                HaveItemDictionary.Add(int.Parse(haveItemPosStr[i]), itemLevel);
                if (numberOfCollectedLoot >= 1)
                {
                    // For example, a level 2 gun (income 50) with 20 missed ticks adds 1000.
                    offlineEarnings += GetItem(itemLevel).income * numberOfCollectedLoot;
                }
            }
        }
    }

    private float ItemIncome(int itemIndex)
    {
        // Doubles with each level: index 0 gives 25, index 1 gives 50 and index 3 gives 200.
        return Mathf.Pow(2, itemIndex) * 25f;
    }

    private float ItemPrice(int itemIndex)
    {
        // Indices 0 and 1 have fixed prices. From index 2 the price grows by gunPriceRatio, so
        // index 3 gives 6700 × 2.35 = 15745.
        if (itemIndex == 0)
        {
            return 100f;
        }
        else if (itemIndex == 1)
        {
            return 1500f;
        }
        else
        {
            return 6700f * Mathf.Pow(gunPriceRatio, itemIndex - 2);
        }
    }

    private float ItemDamage(int itemIndex)
    {
        // Twice the level, squared, plus 90: index 0 (level 1) gives 4 + 90 = 94, and index 2
        // gives 36 + 90 = 126.
        return Mathf.Pow((itemIndex + 1) * 2, 2f) + 90f;
    }

    private long ConvertDateTimeToLong(DateTime time)
    {
        // Counts whole seconds from the 1970 epoch taken as local time. Callers cast the result to
        // int.
        DateTime timeStampStar = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1));
        long timeStamp = (long)(time - timeStampStar).TotalSeconds;

        return timeStamp;
    }

    public void OnApplicationFocus(bool focus)
    {
        // On losing focus, saves the data and logs the coin and diamond counts as app events.
        if (!focus && isSaveData)
        {
            SaveData();
            FacebookManager.Instance.OnLogAppEvent("当前金币数量", Instance.coins, null);
            FacebookManager.Instance.OnLogAppEvent("当前钻石数量", Instance.diamonds, null);
        }
    }

    private void SaveData()
    {
        PlayerPrefs.SetFloat("coins", Instance.coins);
        PlayerPrefs.SetInt("currentStageLevel", Instance.currentStageLevel);
        PlayerPrefs.SetInt("diamonds", Instance.diamonds);
        PlayerPrefs.SetInt("currentGunLevel", Instance.currentGunLevel);
        PlayerPrefs.SetInt("isNoviceGuide", Instance.isNoviceGuide);
        // offTime is stamped with the current time, so the next launch measures offline time from
        // this save.
        PlayerPrefs.SetInt("offTime", (int)ConvertDateTimeToLong(DateTime.Now));
        PlayerPrefs.SetFloat("turboTimer", Instance.turboTimer);

        string buyCountListStr = string.Empty;
        string posListStr = string.Empty;
        string levelListStr = string.Empty;

        // Buy counts are written in the dictionary's value order. InitAllItemData reads them back
        // by position, giving entry i to level i + 1.
        foreach (var item in Instance.ItemDataDictionary.Values)
        {
            buyCountListStr += item.buyCount.ToString() + ',';
        }
        // Skipped when the table is empty, so the saved counts are not overwritten with nothing.
        if (buyCountListStr != string.Empty)
        {
            PlayerPrefs.SetString("itemBuyCountStr", buyCountListStr);
        }

        // Slot and level strings are built in the same key order, so InitAllItemData can pair them
        // by index. An empty dictionary writes empty strings, which read back as no slots.
        foreach (var pos in Instance.HaveItemDictionary.Keys)
        {
            posListStr += pos.ToString() + ',';
            levelListStr += Instance.HaveItemDictionary[pos].ToString() + ',';
        }

        PlayerPrefs.SetString("haveItemPosStr", posListStr);
        PlayerPrefs.SetString("haveItemLevelStr", levelListStr);
    }
}

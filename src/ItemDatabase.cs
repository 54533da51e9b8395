/*
 * Turns saved slot data into gun objects and places new guns into slots, keeping currentItems as
 * the list of gun objects in play. At Start it counts the slots and creates a gun for each
 * HaveItemDictionary entry. AddItem and AddItemInSlot create a gun and record it in that
 * dictionary, while CreateItem only builds and parents the object. It also prices guns by how
 * often they were bought, formats large numbers for display and spawns gun models.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 单例模式
/// 道具数据管理类, 获取数值, 应用在 商店 和 生成地图格子里的道具
/// </summary>
public class ItemDatabase : MonoBehaviour {

    public static ItemDatabase instance;

    private List<InventoryItem> itemDatabase;
    private List<GameObject> itemList;

    [SerializeField]
    private GameObject itemBase;
    [SerializeField]
    private Transform inventorySlots;
    [SerializeField]
    private CombineEffect combineEffect;
    [SerializeField]
    private Transform inventoryItemPanel;

    /// <summary>
    /// Per-level counts kept by ItemBought. Prices are worked out from Item.buyCount instead.
    /// </summary>
    private Dictionary<int, int> itemBuyCount = new Dictionary<int, int>();
    /// <summary>
    /// Price growth for each purchase of levels above 2.
    /// </summary>
    public static float gunBuyIncreaseRatio = 1.12f;
    private int slotCount;
    /// <summary>
    /// Gun objects placed in slots. IncomeSystem retimes each of them every frame, and the trash
    /// removes sold ones.
    /// </summary>
    public List<GameObject> currentItems =new List<GameObject>();

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(this);
        }
        // Reads GameData's list in Awake, so GameData.Instance must already be set.
        itemDatabase = GameData.Instance.itemDatabase;
        DontDestroyOnLoad(this);
    }

    private void Start()
    {
        slotCount = inventorySlots.childCount;
        InitSlotsItem();
    }
    /// <summary>
    /// 游戏刚开始进来初始化所有数据,加载枪的模型预制体
    /// </summary>
    public void InitSlotsItem() {
        foreach (var pos in GameData.Instance.HaveItemDictionary.Keys)
        {
            CreateItem(GameData.Instance.HaveItemDictionary[pos], pos);
        }
    }
    /// <summary>
    /// 创建道具物体,放在格子inventory里面,只有游戏刚开始进来生成地图有枪的格子需要创建,否则都是走GameObject.Instantiate(),利用ItemDragHandler里面添加的数据进行其他的操作(如merge)
    /// </summary>
    public GameObject CreateItem(int itemLevel, int slotIndex) {
        // Values are copied from the level's template Item, so each object ticks on its own.
        Item itemData = GameData.Instance.GetItem(itemLevel);
        GameObject obj = Instantiate(itemBase);
        obj.GetComponent<Image>().sprite = itemData.icon;
        obj.name = itemData.name;
        obj.GetComponent<ItemDragHandler>().level = itemData.level;
        obj.GetComponent<ItemDragHandler>().slotIndex = slotIndex;
        obj.GetComponent<Item>().InitItem(itemData.name,itemData.icon,itemData.income,itemData.price,itemLevel,itemData.damage);
        obj.GetComponent<Item>().enabled = true;
        // The object goes under slot slotIndex. HaveItemDictionary is not changed here, so callers
        // must record the slot.
        obj.transform.SetParent(inventorySlots.GetChild(slotIndex));
        currentItems.Add(obj);
        return obj;
    }

    /// <summary>
    /// 把指定等级的枪加到 地图格子 里的第一个空格子 里面
    /// </summary>
    public void AddItem(int itemLevel)
    {
        // Levels run from 1 to the asset count; a higher level is ignored.
        if (itemLevel > GameData.Instance.itemDatabase.Count)
        {
            return;
        }

        for (int i = 0; i < inventorySlots.childCount; i++)
        {
            // Uses the first slot with no child object. When every slot is filled, nothing is
            // created.
            if (inventorySlots.GetChild(i).childCount == 0)
            {
                //记录地图上枪的等级
                CreateItem(itemLevel, i);
                GameData.Instance.HaveItemDictionary.Add(i, itemLevel);
                return;
            }
        }
    }

    /// <summary>
    /// 把指定等级枪支直接放到指定的位置
    /// </summary>
    public void AddItemInSlot(int itemLevel, int slotIndex, bool active = true)
    {
        WeaponSystem.instance.ChangeItemDisplay(itemLevel);
        GameObject obj = CreateItem(itemLevel, slotIndex);
        // Dictionary.Add throws if slotIndex already has an entry, so the slot must be free in the
        // dictionary first.
        GameData.Instance.HaveItemDictionary.Add(slotIndex, itemLevel);
        obj.SetActive(active);
    }

    public void ItemBought(int itemLevel)
    {
        // A missing level reads as 0, so the first call stores 1.
        itemBuyCount.TryGetValue(itemLevel, out int count);
        itemBuyCount[itemLevel] = count + 1;
    }

    /// <summary>
    /// 利用枪购买次数计算枪价格
    /// </summary>
    public float CalculateItemPrice(int itemLevel)
    {
        Item itemData = GameData.Instance.ItemDataDictionary[itemLevel];
        // Levels 1 and 2 grow 6% per purchase, and other levels grow by gunBuyIncreaseRatio. Level
        // 1 bought 3 times costs 100 × 1.06³ ≈ 119.1; level 3 bought twice costs 6700 × 1.12² ≈
        // 8404.5.
        if (itemLevel == 1 || itemLevel == 2)
        {
            return itemData.price * Mathf.Pow(1.06f, itemData.buyCount);
        }
        else
        {
            return itemData.price * Mathf.Pow(gunBuyIncreaseRatio, itemData.buyCount);
        }
    }

    /// <summary>
    /// 获取枪支等级,暂时n等级枪支有n把枪
    /// </summary>
    public int GetHighestLevel()
    {
        // Returns the number of levels, which matches the top level while levels run from 1 to n
        // with none skipped.
        return GameData.Instance.ItemDataDictionary.Keys.Count;
    }

    public Sprite GetItemImage(int itemLevel)
    {
        return GameData.Instance.ItemDataDictionary[itemLevel].icon;
    }

    /// <summary>
    /// 枪支升级调用, 在对应格子位置播放升级效果
    /// </summary>
    public void ItemUpgrade(int slotIndex, int itemLevel)
    {
        // Moves the shared effect to the slot before playing it there.
        combineEffect.transform.position = inventorySlots.GetChild(slotIndex).transform.position;
        combineEffect.PlayLevelUpEffect(slotIndex, itemLevel);
    }

    public bool IsInventoryFull()
    {
        // The inventory is full when every slot has an entry in HaveItemDictionary.
        return GameData.Instance.HaveItemDictionary.Count == slotCount;
    }

    public Transform GetSlotTransform(int slotindex)
    {
        return inventorySlots.GetChild(slotindex);
    }
    /// <summary>
    /// 把数字转换成带小写T,MT.......
    /// </summary>
    public string ConvertNumber(float Number)
    {
        // The largest suffix whose threshold is strictly exceeded wins. 1500 gives "1.5K", 1000
        // stays "1000" and 2500000 gives "2.5M". The sign is kept, so -2000 gives "-2.0K".
        if (Mathf.Abs(Number) > 1000000000000000000000f)
        {
            return (Number / 1000000000000000000000f).ToString("0.0") + "BT";
        }
        else if (Mathf.Abs(Number) > 1000000000000000000f)
        {
            return (Number / 1000000000000000000f).ToString("0.0") + "MT";
        }
        else if (Mathf.Abs(Number) > 1000000000000000f)
        {
            return (Number / 1000000000000000f).ToString("0.0") + "Q";
        }
        else if (Mathf.Abs(Number) > 1000000000000)
        {
            return (Number / 1000000000000).ToString("0.0") + "T";
        }
        else if (Mathf.Abs(Number) > 1000000000)
        {
            return (Number / 1000000000).ToString("0.0") + "B";
        }
        else if (Mathf.Abs(Number) > 1000000)
        {
            return (Number / 1000000).ToString("0.0") + "M";
        }
        else if (Mathf.Abs(Number) > 1000)
        {
            return (Number / 1000).ToString("0.0") + "K";
        }

        return Number.ToString("0");

    }

    /// <summary>
    /// 生成指定等级枪的模型
    /// </summary>
    public GameObject SpawnGun(int itemlevel) {
        // Levels start at 1, so level n uses asset n - 1.
        return Object.Instantiate(itemDatabase[itemlevel-1].model);
    }
}

/*
 * Shows one gun level in the shop and buys it. SetItemInShop fills in the texts and works out the
 * current price. InventoryCheck runs every frame to set the price text, colours and button state.
 * OnButtonClicked takes the coins, logs app events, places the gun in the first empty slot and
 * raises the price for the next purchase.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ItemShopUI : MonoBehaviour
{
    public delegate void IncomeAction(int itemLevel);
    public static event IncomeAction OnBuyInShop;


    [SerializeField]
    private Image itemImage;
    [SerializeField]
    private Text itemLevelText;
    [SerializeField]
    private Text itemName;
    [SerializeField]
    private Text itemPriceText;
    [SerializeField]
    private Button buyButton;

    private int itemLevel;
    public float itemPrice;

    /// <summary>
    /// 商店显示UI,
    /// </summary>
    public void SetItemInShop(Sprite image, int level, string name, float price)
    {
        itemImage.sprite = image;
        itemLevel = level;
        itemLevelText.text = level.ToString();
        itemName.text = name;
        // The base price shows only until the next frame, when InventoryCheck replaces it with the
        // scaled itemPrice or a status.
        itemPriceText.text = ItemDatabase.instance.ConvertNumber(price);
        //购买枪支次数影响枪支价格
        itemPrice = ItemDatabase.instance.CalculateItemPrice(itemLevel);
    }

    private void Update()
    {
        InventoryCheck();
    }

    /// <summary>
    /// 购买道具
    /// </summary>
    public void OnButtonClicked()
    {
        InventoryCheck();
        // RemoveCoin takes the price and returns false when coins fall short, so nothing is bought
        // then.
        if (IncomeSystem.instance.RemoveCoin(itemPrice))
        {
            FacebookManager.Instance.OnLogAppEvent("点击购买枪支", 0f, null);
            // Logs coins per second: the total income of one tick divided by the tick length.
            FacebookManager.Instance.OnLogAppEvent("当前金币增速", IncomeSystem.instance.GetTotalIncome() / GameData.Instance.incomeFrequency, null);
            FacebookManager.Instance.OnLogAppEvent("商店中购买枪支等级", itemLevel, null);
            Dictionary<string, object> key_valuePairs = new Dictionary<string, object>();
            
            // Buy counts are logged per level before this purchase is counted.
            foreach (var key in GameData.Instance.ItemDataDictionary.Keys)
            {
                key_valuePairs[key.ToString()] = GameData.Instance.ItemDataDictionary[key].buyCount;
            }

            FacebookManager.Instance.OnLogAppEvent("购买每级枪支数量", 0f, key_valuePairs);
            ItemDatabase.instance.AddItem(itemLevel);
            //购买次数加一
            GameData.Instance.ItemDataDictionary[itemLevel].buyCount++;
            //刷新显示价格
            itemPrice = ItemDatabase.instance.CalculateItemPrice(itemLevel);
            AudioManager.instance.Buy();
        }
    }

    private void InventoryCheck()
    {
        // The checks run in order, so a full inventory shows FULL even for a locked or
        // unaffordable gun.
        if (ItemDatabase.instance.IsInventoryFull())
        {
            itemPriceText.color = new Color32(255, 75, 23, 255);
            itemPriceText.text = "FULL";
            buyButton.interactable = false;
        }
        else if (GameData.Instance.currentGunLevel - 2 < itemLevel && itemLevel > 2)
        {
            // Levels above 2 stay hidden until currentGunLevel reaches the level + 2. With
            // currentGunLevel 5, levels 1 to 3 are shown and levels 4 and up show "???".
            itemPriceText.color = new Color32(240, 253, 195, 255);
            // The image turns black here, and only the last branch turns it white again.
            itemImage.color = Color.black;
            itemPriceText.text = "???";
            buyButton.interactable = false;
        }
        else if (itemPrice > GameData.Instance.coins)
        {
            itemPriceText.color = new Color32(255, 75, 23, 255);
            itemPriceText.text = ItemDatabase.instance.ConvertNumber(itemPrice);
            buyButton.interactable = false;
        }
        else
        {
            itemImage.color = Color.white;
            itemPriceText.color = new Color32(240, 253, 195, 255);
            itemPriceText.text = ItemDatabase.instance.ConvertNumber(itemPrice);
            buyButton.interactable = true;
        }
    }
}

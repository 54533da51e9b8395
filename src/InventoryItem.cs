using UnityEngine;

/// <summary>
/// 道具物种类(图标,模型,金钱,等级(排序))数据. Assets go in a Resources/Database folder so GameData can load them.
/// </summary>
[CreateAssetMenu(fileName = "Gun", menuName = "Inventory/Item")]
public class InventoryItem : ScriptableObject
{

    public GameObject model;
    public Sprite icon;

    public int price;
    public int income;
    public int level;

    public string itemName = "New Item";
}

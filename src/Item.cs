/*
 * Each placed gun carries one Item that holds its level data. While the component is enabled, it
 * counts time and raises the static OnIncome event each time incomeTime passes, passing itself and
 * its parent slot.
 */
using UnityEngine;

/// <summary>
/// 枪支道具类, 每个在格子里的枪(游戏里的道具),都会有一个item, 用来记录当前级数枪名字,图片,收益等等
/// </summary>
public class Item : MonoBehaviour {
    public delegate void IncomeAction(Item item, Transform slotTransform);
    public static event IncomeAction OnIncome;

    public string name;
    public Sprite icon;

    /// <summary>
    /// 收益
    /// </summary>
    public float income;
    /// <summary>
    /// 价格
    /// </summary>
    public float price;
    /// <summary>
    /// 等级(科技程度)
    /// </summary>
    public int level;
    /// <summary>
    /// 收益时间
    /// </summary>
    public float incomeTime;
    /// <summary>
    /// 伤害
    /// </summary>
    public float damage;

    /// <summary>
    /// 购买数
    /// </summary>
    public int buyCount;

    /// <summary>
    /// Time since the last tick. It resets to 0 on each tick, so any overshoot is dropped.
    /// </summary>
    private float timer;

    public void InitItem(string itemName,Sprite image,float itemIncome,float itemPrice,int itemLevel,float itemDamage)
    {
        name =itemName;
        icon = image;
        income = itemIncome;
        price = itemPrice;
        level = itemLevel;
        damage = itemDamage;
        // Starts at the base frequency; IncomeSystem rewrites it every frame to apply turbo.
        incomeTime = GameData.Instance.incomeFrequency;
    }

    private void Update()
    {
        timer += Time.deltaTime;
        if (timer > incomeTime)
        {
            timer = 0f;
            OnIncome(this, this.transform.parent);
        }
    }
}

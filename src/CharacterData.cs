/// <summary>
/// 主角数据, 由 Character.InitCharacter 读取
/// </summary>
[System.Serializable]
public class CharacterData
{
    public int id;
    public string name;
    public int achievementId;
    /// <summary>
    /// Nonzero marks a boss.
    /// </summary>
    public int boss;
    public string info;
    public float bulletIncrease;
    public float incomeIncrease;
    public float damageIncrease;
}

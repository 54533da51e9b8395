/// <summary>
/// 成就类
/// </summary>
public struct Achievement
{
    public enum AchievedState { INPROGRESS = 1, COMPLETED = 2, FINISHED = 3 }
    /// <summary>
    /// 成就标题
    /// </summary>
    public string title;
    /// <summary>
    /// 成就奖励类型
    /// </summary>
    public int awardType;
    /// <summary>
    /// 成就奖励数量
    /// </summary>
    public int awardNum;
    /// <summary>
    /// 成就ID列表
    /// </summary>
    public int[] enemyIdList;
    /// <summary>
    /// 对应ID是否已经完成
    /// </summary>
    public bool[] enemyState;
    /// <summary>
    /// 成就状态/是否完成
    /// </summary>
    public AchievedState achievedState;

    /// <summary>
    /// Keeps the title, award and enemy list, with one state per enemy and the status INPROGRESS.
    /// </summary>
    public void InitAchievement(string title,int awardType,int awardNum,int[] enemyIdList)
    {
        this.title = title;
        this.awardType = awardType;
        this.awardNum = awardNum;
        this.enemyIdList = enemyIdList;
        this.enemyState = new bool[enemyIdList.Length];
        this.achievedState = AchievedState.INPROGRESS;
        UnityEngine.Debug.LogError(this.enemyState[enemyIdList.Length-1]);
    }
}

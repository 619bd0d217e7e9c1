/// <summary>
/// UIPopups
/// 弹出框枚举
/// </summary>
public enum UIPopups
{
    Shop = 0,
    LeakOfDiamonds,//钻石不足
    Guide, // 游戏指南
    AdsLoading,
    AdsReward,//广告奖励
    Setting,//设置界面
    Revive,//复活界面
    QuitGame,//退出游戏
    TimeOut,//守护超时
    Load_UI,

    /// <summary>
    /// Set to 100, away from the 0 to 8 that Shop through TimeOut take in order.
    /// </summary>
    Default = 100



}

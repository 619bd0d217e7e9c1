/// <summary>
/// NewPropertyLevel
/// 新手引导关卡
/// </summary>
public enum NewPropertyLevel
{
    /// <summary>
    /// Every value is set explicitly, so adding or removing a member leaves the others unchanged;
    /// values rise from 1 to 90.
    /// </summary>
    Property0_Null = 1,//空关
    Property1_Lightning=4,//闪电技能
    Property2_Hammer = 7,//锤子技能
    Property3_Skill = 10,//魔术师技能
    Property4_Tank = 13,//坦克
    /// <summary>
    /// From here the step is two (13 to 15), then it widens to ten.
    /// </summary>
    Property5_Enemy2 = 15,//骑士
    Property6_Boss = 18,//国王
    Property7_Pencil=20,//铅笔
    Property8_Lightning3U=30,//闪电3U
    Property9_Enemy3 = 40,//兔子
    Property10_Car=60,//小车
    Property11_HammerGroup=70,//锤子群
    Property12_Hat=80, //修女帽
    Property13_LightningAround=90//转圈闪电立即发动
}

/*
 * Shared constants and small static helpers: PlayerPrefs key names, tag and button names, level
 * thresholds, and store and leaderboard identifiers. The helpers give random integers, convert
 * between bool and int for PlayerPrefs flags, and test a position against the play area's bounds.
 * QuitUI and SuitPair are plain data holders; SuitPair names one cloth part and one suit index for
 * the unlock code.
 */
using UnityEngine;

public class QuitUI
{
    public GameObject m_UI = null;
    public UIPopups m_type = UIPopups.Default;
}

public class SuitPair
{
    public int Part = 1;
    public int SuitIndex = 1;
}



public class M_Functions : MonoBehaviour
{

    //is test mod
    public static bool isTestMod = false;
    public static bool isPCMod = false;

    /// <summary>
    /// Levels at or above this value count as survival. SetThisLevel stores at most one below it,
    /// and GetTrapKinds gives its top tier up to it.
    /// </summary>
    public static int SurvivalLevel = 101;

    /// <summary>
    /// SetMaxLevel raises the survival-unlock flag only when the new maximum equals this value
    /// exactly.
    /// </summary>
    public static int SurvivalUnlockLevel = 50;


    //suit count
    public static int m_SuitPairCount = 9;

    //add  isfirstTimePlay
    public static bool isFirstTimePlay = true;


    //achievement
    public static string LeaderboardKey = "YOUR_LEADERBOARD_ID";

    public static string LeaderboardKey2 = "YOUR_LEADERBOARD_ID_2";

    public static string AchieveMentID_lv5 = "YOUR_ACHIEVEMENT_ID_LV5";
    public static string AchieveMentID_lv10 = "YOUR_ACHIEVEMENT_ID_LV10";
    public static string AchieveMentID_lv13 = "YOUR_ACHIEVEMENT_ID_LV13";
    public static string AchieveMentID_lv15 = "YOUR_ACHIEVEMENT_ID_LV15";
    public static string AchieveMentID_lv18 = "YOUR_ACHIEVEMENT_ID_LV18";
    public static string AchieveMentID_lv20 = "YOUR_ACHIEVEMENT_ID_LV20";
    public static string AchieveMentID_lv25 = "YOUR_ACHIEVEMENT_ID_LV25";
    public static string AchieveMentID_lv30 = "YOUR_ACHIEVEMENT_ID_LV30";
    public static string AchieveMentID_lv40 = "YOUR_ACHIEVEMENT_ID_LV40";
    public static string AchieveMentID_lv50 = "YOUR_ACHIEVEMENT_ID_LV50";
    public static string AchieveMentID_lv60 = "YOUR_ACHIEVEMENT_ID_LV60";
    public static string AchieveMentID_lv70 = "YOUR_ACHIEVEMENT_ID_LV70";
    public static string AchieveMentID_lv80 = "YOUR_ACHIEVEMENT_ID_LV80";
    public static string AchieveMentID_lv90 = "YOUR_ACHIEVEMENT_ID_LV90";

    //app scrize

    public static string APPBundleID = "com.ixlator.justtrap";
    public static string AppID = "YOUR_APP_ID";
    public static string AppSite_Android = "https://play.google.com/store/apps/details?id=com.ixlator.justtrap";

    //key
    public static string IsFirstPlay = "isFirstPlay";
    public static string Tag_MoveIn = "Tag_MoveIn";
    public static string Tag_MoveOut = "Tag_MoveOut";
    public static string Button_MoveIn = "Button_MoveIn";
    public static string Button_MoveIn_Child = "Button_MoveIn_Child";
    public static string Button_MoveIn_Child_Ads = "Button_MoveIn_Child_Ads";
    public static string Button_MoveOut = "Button_MoveOut";
    public static string Button_MoveOut_Child = "Button_MoveOut_Child";
    public static string Button_MoveOut_Child_Ads = "Button_MoveOut_Child_Ads";
    public static string Button_Ads_Shake = "ButtonAdsShake";


    public static string Max_Level = "Game_Level_Max";
    public static string Game_Level = "Game_Level";
    
    /// <summary>
    /// Returns a value in [0, n). Above 100 it draws directly; otherwise it takes a draw in [0,
    /// 10000) modulo n, so with n = 3 a draw of 9998 gives 2.
    /// </summary>
    public static int RandomInt(int n)
    {
        if (n > 100)
            return Random.Range(0, n); //[0, n)
        return Random.Range(0, 10000) % n;
    }

    public static int BoolToInt(bool TorF)
    {
        if (TorF)
            return 1;
        return 0;
    }

    /// <summary>
    /// Any non-zero value counts as true, which matches the 1 that BoolToInt stores.
    /// </summary>
    public static bool IntToBool(int n)
    {
        if (n == 0)
            return false;
        return true;
    }

    /// <summary>
    /// The position is out when x is more than 200 from the origin on either side, or when z is
    /// below -250; y is ignored. For example, (150, 0, -260) fails on z.
    /// </summary>
    public static bool CheckEdgePos(Vector3 m_Pos)
    {
        bool isGameOver = false;

        if (Mathf.Abs(m_Pos.x) > 200f)
        {
            isGameOver = true;
            return isGameOver;
        }

        if (m_Pos.z < -250f)
        {
            isGameOver = true;
            return isGameOver;
        }

        return isGameOver;
    }

}

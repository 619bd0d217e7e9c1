/*
 * Static game state shared by all scripts: the running score, a light scale that grows with the
 * score, flags for which screen loaded the game, and a saved position. No PlayerPrefs are used, so
 * every value returns to its initializer when the app restarts.
 */
using UnityEngine;

public static class GameValues {

	public static int Scores = 0;
    public static bool isRoleRevese = false;

    //add 20151104
    public static int LightScale = 300;

    public static bool isLoadFromShop = false;
    public static bool isLoadFromStage = false;

    //add 20151110
    public static int m_LastColorIndex = 100;

    //add 20151214
    public static bool IsFirstLevel = false;

    public static bool IsTouchable = false;
    
    //save
    private static Vector3 FinalPos = Vector3.zero;


	/// <summary>
	/// Each point adds 35 to LightScale, capped at 300, and the floor of 55 is applied afterwards.
	/// From 0, one call gives 55; from 280, it gives 300.
	/// </summary>
	public static void addScores()
	{
        Scores++;

        //add  2014-11-4
        if ((LightScale + 35) > 300)
            LightScale = 300;
        else
            LightScale = LightScale + 35;

        //组织人性化，刚开始值过小
        if (LightScale < 55)
            LightScale = 55;
		
	}

	public static int getScores()
	{
		return Scores;
	}

	public static void resetScore()
	{
		Scores = 0;

        //add  2014-11-4
        LightScale = 300;
		
	}

    public static void setRoleRevese(bool TorF)
    {
        isRoleRevese = TorF;
    }

    public static void SetFinalPos(Vector3 m_pos)
    {
        FinalPos = m_pos;
    }

    public static Vector3 GetFinalPos()
    {
        return FinalPos;
    }
	
}

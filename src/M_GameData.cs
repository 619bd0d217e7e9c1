/*
 * Player data behind a lazily created singleton. Nearly every getter and setter reads or writes
 * its own PlayerPrefs key, so those values survive restarts, while PeaIndex, PlayTimes, the ad
 * counters and m_CurrentScene live only in memory. Progress is kept as the current level and the
 * best level reached: the best level picks which new property is introduced, and the current level
 * picks how many trap kinds appear. It also stores cloth unlocks per part and index, gold, ad and
 * gift flags, the game stage, and a two-day special-offer countdown in wall-clock seconds.
 */
using UnityEngine;
using System.Text;
using System;

public class M_GameData : MonoBehaviour
{
    //instance
    static M_GameData instance = null;
    public int PlayTimes = 0;
    int PeaIndex = 0;

	public GameScenes m_CurrentScene;
	

    /// <summary>
    /// On the first call it creates a hidden GameObject that survives scene loads and adds this
    /// component; later calls return the same instance. HideAndDontSave keeps the object out of the
    /// hierarchy and out of saved scenes.
    /// </summary>
    public static M_GameData GetInstance()
    {
        if (instance == null)
        {
            GameObject GO = new GameObject("M_GameData");
			GO.hideFlags = HideFlags.HideAndDontSave;
            DontDestroyOnLoad(GO);
            instance = GO.AddComponent<M_GameData>();
        }
        return instance;
    }

    //sound
    public bool GetIsMusicOpen()
    {
        // Both sound flags default to on (1) until they are first set.
        return M_Functions.IntToBool(PlayerPrefs.GetInt("IsMusicOpen", 1));
    }

    public void SetIsMusicOpen(bool TorF)
    {
        PlayerPrefs.SetInt("IsMusicOpen", M_Functions.BoolToInt(TorF));
    }

    public bool GetIsAudioOpen()
    {
        return M_Functions.IntToBool(PlayerPrefs.GetInt("IsAudioOpen", 1));
    }

    public void SetIsAudioOpen(bool TorF)
    {
        PlayerPrefs.SetInt("IsAudioOpen", M_Functions.BoolToInt(TorF));
    }


	//-------
	//20160106
	//game level and level control
    NewPropertyLevel m_NewProperty = NewPropertyLevel.Property0_Null;

    /// <summary>
    /// GetTrapKinds reads thisLevel without refreshing it, so GetThisLevel or SetThisLevel must run
    /// first; until then it stays at 1.
    /// </summary>
    int thisLevel = 1;
    int maxLevel = 1;

	public int GetThisLevel()
	{
        thisLevel = PlayerPrefs.GetInt(M_Functions.Game_Level, 1);
        return thisLevel;
	}

	public void SetThisLevel(int level)
	{
        // Values of 101 or more are stored as 100, one below SurvivalLevel.
        if (level >= M_Functions.SurvivalLevel)
            level = M_Functions.SurvivalLevel-1;

        thisLevel = level;
        PlayerPrefs.SetInt(M_Functions.Game_Level, level);
	}

	public int GetMaxLevel()
	{
        maxLevel = PlayerPrefs.GetInt(M_Functions.Max_Level, 1);
        return maxLevel;
	}

	/// <summary>
	/// The stored maximum only ever rises; an equal or lower value is ignored. The GetMaxLevel call
	/// also refreshes the cached maxLevel before the comparison.
	/// </summary>
	public void SetMaxLevel(int newMaxLevel)
	{
		if(newMaxLevel > GetMaxLevel())
		{
            maxLevel = newMaxLevel;
            PlayerPrefs.SetInt(M_Functions.Max_Level, maxLevel);

            if(maxLevel == M_Functions.SurvivalUnlockLevel)
            {
                SetIsSurvivalUnlockNew(1);
            }
		}
	}

    public bool GetIsSurvivalUnlockNew()
    {
        return M_Functions.IntToBool(PlayerPrefs.GetInt("IsSurvivalUnlockNew"));
    }

    public void SetIsSurvivalUnlockNew(int isNew)
    {
        PlayerPrefs.SetInt("IsSurvivalUnlockNew", isNew);
    }

    /// <summary>
    /// Refreshes maxLevel from PlayerPrefs, then tests the bands in ascending order. A best level
    /// of 12 fails &lt;10, passes &lt;13 and gives Property4_Tank; 90 and above, or below 1, give
    /// Property0_Null.
    /// </summary>
    public NewPropertyLevel GetNewProperty()
    {
        GetMaxLevel();

        if (maxLevel < 1)
        {
            m_NewProperty = NewPropertyLevel.Property0_Null;
        }
        else if (maxLevel < 4)
        {
            m_NewProperty = NewPropertyLevel.Property1_Lightning; 
        }
        else if (maxLevel < 7)
        {
            m_NewProperty = NewPropertyLevel.Property2_Hammer;
        }
        else if (maxLevel < 10)
        {
            m_NewProperty = NewPropertyLevel.Property3_Skill;
        }
        else if (maxLevel < 13)
        {
            m_NewProperty = NewPropertyLevel.Property4_Tank;
        }
        else if (maxLevel < 15)
        {
            m_NewProperty = NewPropertyLevel.Property5_Enemy2;
        }
        else if (maxLevel < 18)
        {
            m_NewProperty = NewPropertyLevel.Property6_Boss;
        }
        else if (maxLevel < 20)
        {
            m_NewProperty = NewPropertyLevel.Property7_Pencil;
        }
        else if (maxLevel < 30)
        {
            m_NewProperty = NewPropertyLevel.Property8_Lightning3U;
        }
        else if (maxLevel < 40)
        {
            m_NewProperty = NewPropertyLevel.Property9_Enemy3;
        }
        else if (maxLevel < 60)
        {
            m_NewProperty = NewPropertyLevel.Property10_Car;
        }
        else if (maxLevel < 70)
        {
            m_NewProperty = NewPropertyLevel.Property11_HammerGroup;
        }
        else if (maxLevel < 80)
        {
            m_NewProperty = NewPropertyLevel.Property12_Hat;
        }
        else if (maxLevel < 90)
        {
            m_NewProperty = NewPropertyLevel.Property13_LightningAround;
        }
        else
        {
            m_NewProperty = NewPropertyLevel.Property0_Null;
        }

        return m_NewProperty;
    }

    /// <summary>
    /// Trap kinds by current level: 1 below 4, 2 below 7, 3 below 13, 4 below 20, 6 below 30, 8
    /// below 60, then 9, 10 and 11 for the next bands, and 13 from 90 on. Level 45, for example,
    /// gives 8.
    /// </summary>
    public int GetTrapKinds()
    {
        if(thisLevel < 4)
        {
            return 1;
        }
        else if(thisLevel < 7)
        {
            return 2;
        }
        else if (thisLevel < 13)
        {
            return 3;
        }
        else if (thisLevel < 20)
        {
            return 4;
        }
        else if (thisLevel < 30)
        {
            return 6;
        }
        else if (thisLevel < 60)
        {
            return 8;
        }
        else if (thisLevel < 70)
        {
            return 9;
        }
        else if (thisLevel < 80)
        {
            return 10;
        }
        else if (thisLevel < 90)
        {
            return 11;
        }
        else if (thisLevel < M_Functions.SurvivalLevel)
        {
            return 13;
        }
        return 13;
    }
	//-------
    //星星更换
	public int GetPeaIndex()
	{
		// The index lives only in memory and starts at 0 for each new instance.
		return PeaIndex;
	}
	
	public void SetPeaIndex(int index)
	{
		PeaIndex = index;
	}
	
    //是否已经购买去广告
    public bool GetIsNoads()
    {
        return M_Functions.IntToBool(PlayerPrefs.GetInt("isNoads", 0));
    }
    public void SetNoads()
    {
        PlayerPrefs.SetInt("isNoads",1);
    }


    public int GetHighScore()
    {
        return PlayerPrefs.GetInt("PlayerHighScore", 0);
    }

    /// <summary>
    /// The score is stored only if it beats the saved high score; equal or lower scores leave it
    /// unchanged.
    /// </summary>
    public void RefreshHighScore(int NewScore)
    {
        if (NewScore > GetHighScore())
        {
            PlayerPrefs.SetInt("PlayerHighScore", NewScore);
        }
    }

    public int GetAdsPlayTimes()
    {
        return PlayerPrefs.GetInt("AdsPlayTime", 0);
    }

    public void AddAdsPlayTime()
    {
        PlayerPrefs.SetInt("AdsPlayTime", GetAdsPlayTimes()+1);
    }


    /// <summary>
    /// These ad counters are in memory only, so each new instance starts from these values.
    /// </summary>
    public int NextRewardAds = 4;       
    public int NextInsertAds = 5;       

    public void SetUsedClothPartIndex(int Part, int PartIndex)
    {
        PlayerPrefs.SetInt("ClothPart_Used" + Part, PartIndex);
    }

    /// <summary>
    /// Index 1 is returned for a part that has never been set.
    /// </summary>
    public int GetUsedClothPartIndex(int Part)
    {
        return PlayerPrefs.GetInt("ClothPart_Used" + Part, 1);
    }

    StringBuilder m_unlockCloth = new StringBuilder();


    public bool GetIsClothUnlocked(int Part, int PartIndex)
    {
        // Index 1 of every part counts as unlocked without any stored key.
        if (PartIndex == 1)
        {
            return true;
        }

        return M_Functions.IntToBool(
            PlayerPrefs.GetInt(GetUnlockClothName(Part,PartIndex),0)
            );
    }

    public void SetClothUnlock(int Part, int PartIndex)
    {
        PlayerPrefs.SetInt(GetUnlockClothName(Part, PartIndex), 1);
    }


    /// <summary>
    /// Reuses one StringBuilder to build the per-item key: Part 2 and PartIndex 7 give
    /// IsClothUnlocked2_7. ToString returns a new string, so the next reuse doesn't change keys
    /// already returned.
    /// </summary>
    string GetUnlockClothName(int Part, int PartIndex)
    {
        m_unlockCloth.Length = 0;
        m_unlockCloth.Append("IsClothUnlocked");
        m_unlockCloth.Append(Part.ToString());
        m_unlockCloth.Append("_");
        m_unlockCloth.Append(PartIndex.ToString());

        return m_unlockCloth.ToString();
    }

    //金币相关
    public void AddPlayerGold(int n)
    {
        // Reads the stored total and writes back the sum; a negative n subtracts, with no floor at
        // zero.
        PlayerPrefs.SetInt("PlayerGold", GetPlayerGold() + n);
    }

    public int GetPlayerGold()
    {
        return PlayerPrefs.GetInt("PlayerGold",0);
    }

	//初次广告礼包
    public bool IfIsFirstGift()//是否已经领取过礼包
    {
        // The default of 1 means the gift hasn't been claimed. FirstGiftOpen sets it to 0 and
        // raises IsFirstGiftShow, which stays set until ShowShopByFirstGift clears it.
        return M_Functions.IntToBool(PlayerPrefs.GetInt("IfIsFirstGift", 1));
    }

    public void FirstGiftOpen()
    {
        PlayerPrefs.SetInt("IfIsFirstGift", 0);
        PlayerPrefs.SetInt("IsFirstGiftShow", 1);
    }

    public bool IsFirstGiftShow()//是否需要显示商店界面
    {
        return M_Functions.IntToBool(PlayerPrefs.GetInt("IsFirstGiftShow", 0));
    }

    public void ShowShopByFirstGift()//已经显示商店界面
    {
        PlayerPrefs.SetInt("IsFirstGiftShow", 0);
    }




    //30关存档
    public int GetAchievementCheckedLevel()
    {
        return PlayerPrefs.GetInt("AchievementCheckedLevel", 0);
    }
    public void SetAchievementCheckedLevel(int level)
    {
        PlayerPrefs.SetInt("AchievementCheckedLevel", level);
    }

    //当前游戏阶段，0是标准游戏关卡，1是无尽模式
    public int GetCurrentStage()
    {
        return PlayerPrefs.GetInt("CurrentStage", 0);
    }

    public void SetCurrentStage(int stage)
    {
        // The stage is clamped to 0 (level mode) or 1 (endless mode).
        if (stage < 0)
            stage = 0;

        if (stage > 1)
            stage = 1;

        PlayerPrefs.SetInt("CurrentStage", stage);
    }

    //关卡模式时当前打到哪一关，一定要先切换到关卡模式，才设置此值
    public void SetLevelModLevel(int level)
    {
        PlayerPrefs.SetInt("LevelModLevel", level);
    }

    //初始化将会进入哪一关
    public int GetLevelModLevel()
    {
        return PlayerPrefs.GetInt("LevelModLevel", 1);
    }

    public bool GetIsSpecialSuitUnlock()
    {
        // Only part 1, index 8 is checked, although UnlockSpecialSuit sets indices 8 and 9 for
        // parts 1 to 3.
        return GetIsClothUnlocked(1, 8);
    }

    public void UnlockSpecialSuit()
    {
        for (int i = 1; i < 4; i++)
        {
            SetClothUnlock(i, 8);
            SetClothUnlock(i, 9);
        }
    }


    /// <summary>
    /// Whole seconds from a fixed UTC reference moment to now, rounded by Convert.ToInt64.
    /// </summary>
    long GetTimeStampToInt64()
    {
        DateTime aa;
        DateTime bb;
        bb = new DateTime(2016, 12, 1, 0, 0, 0, 0);
        aa = DateTime.UtcNow;
        TimeSpan ts = aa - bb;
        return Convert.ToInt64(ts.TotalSeconds);
    }


    //限时优惠
    float GetSpecialOfferStartTime()
    {
        // A stored 0 means the offer countdown hasn't started.
        return PlayerPrefs.GetFloat("SpecialOfferStartTime", 0);

    }

    float timeLeft = 2 * 24 * 60 * 60;
    /// <summary>
    /// The first call stores the start time and returns the full 172800 seconds (two days). Later
    /// calls return 172800 minus the seconds elapsed since then, so 3600 seconds after the start
    /// gives 169200.
    /// </summary>
    public float GetTimeLeft()
    {
        if (GetSpecialOfferStartTime() == 0)
        {
            PlayerPrefs.SetFloat("SpecialOfferStartTime", (float)GetTimeStampToInt64());
            return 2 * 24 * 60 * 60;
        }
        else
        {
            return 2 * 24 * 60 * 60 - (GetTimeStampToInt64() - GetSpecialOfferStartTime());
        }
    }

    StringBuilder MyTimeLeftStringBuilder = new StringBuilder(string.Empty);

    /// <summary>
    /// Formats the remaining seconds as HH:MM:SS, adding a leading zero to any field below 10.
    /// Hours don't wrap at 24: 169200 becomes 47:00:00 and 3725 becomes 01:02:05.
    /// </summary>
    public string GetTimeLeftString()
    {
        timeLeft = (int)GetTimeLeft();

        MyTimeLeftStringBuilder.Length = 0;

        if (timeLeft / 3600 < 10)
            MyTimeLeftStringBuilder.Append("0");
        MyTimeLeftStringBuilder.Append(((int)timeLeft / 3600).ToString());
        MyTimeLeftStringBuilder.Append(":");
        timeLeft = timeLeft % 3600;

        if (timeLeft / 60 < 10)
            MyTimeLeftStringBuilder.Append("0");
        MyTimeLeftStringBuilder.Append(((int)timeLeft / 60).ToString());
        MyTimeLeftStringBuilder.Append(":");
        timeLeft = timeLeft % 60;

        if (timeLeft < 10)
            MyTimeLeftStringBuilder.Append("0");
        MyTimeLeftStringBuilder.Append(((int)timeLeft).ToString());

        return MyTimeLeftStringBuilder.ToString();
    }


    //1是第一次运行游戏，0是已经运行过
    public bool GetIsInstallPlay()
    {
        // Defaults to 1 (true) until InstallPlay stores 0.
        return M_Functions.IntToBool(PlayerPrefs.GetInt("IsInstallPlay", 1));
    }

    public void InstallPlay()
    {
        PlayerPrefs.SetInt("IsInstallPlay", 0);
    }

}

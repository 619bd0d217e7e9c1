/*
 * Bridges the game to a native ads, purchase, leaderboard, sharing and analytics SDK through one
 * lazily created, scene-persistent MonoBehaviour. initSDK registers callbacks with the SDK, and
 * the SDK then calls back into the private handlers to pause or resume time, mute or restore
 * music, grant rewarded-video prizes and record purchases. Rewarded videos go through
 * TryShowRewardedVedio, which stores the current AdsType in a static field that the finish and
 * not-finish callbacks later switch on. Almost every public entry point returns early when
 * M_Functions.isPCMod is set, so nothing reaches the SDK in that mode.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;
using UnityEngine;

public class SDKManager : UnityEngine.MonoBehaviour
{
    public SDKManager() {}

    private const string IAPID_Noads = "com.ixlator.justtrap.noads";
    private const string IAPID_SpecialOffer = "com.ixlator.justtrap.gift";
    private string IAPID_SpecialOffer_Price = "$2.99";
    /// <summary>
    /// Set only by GetInstance; every other member reaches the scene-independent object through it.
    /// </summary>
    private static SDKManager instance;

    /// <summary>
    /// Starts true while isIOS starts false, and neither is reassigned here, so the Android
    /// purchase setup and leaderboard branches are the ones taken.
    /// </summary>
    private bool isAndroid = true;
    private bool isIOS;

    /// <summary>
    /// Static record of whether music was on when ad audio began, so finishAdsAudio restores music
    /// only when it was playing before.
    /// </summary>
    private static bool isMusicOpen = true;

    public static SDKManager GetInstance()
    {
        // The first call builds a hidden GameObject marked DontDestroyOnLoad, so the component and
        // its callback target name survive scene loads. That first call also writes 0 to the
        // IsFirstPlay preference.
        if (instance == null)
        {
            GameObject SDKManager = new GameObject("SDKManager");
            SDKManager.hideFlags = HideFlags.HideAndDontSave;
            DontDestroyOnLoad(SDKManager);
            instance = SDKManager.AddComponent<SDKManager>();
            PlayerPrefs.SetInt(M_Functions.IsFirstPlay, 0);
        }
        return instance;
    }

    /// <summary>
    /// Call once after GetInstance. Callbacks are registered before the rewarded-video fetch, and
    /// HideBanner runs last so the banner starts hidden after initBannerAndInterstitial.
    /// </summary>
    public void initSDK()
    {
        if (M_Functions.isPCMod) return;

        IxlaTorGame.Tools.IAP.IxlatorIAPSDK.setIncentivizedVedioCallBack(gameObject.name, finshRewardedVedioCallBack, notfinshRewardedVedioCallBack);
        IxlaTorGame.Tools.IAP.IxlatorIAPSDK.fetchIncentivizedVideo();
        IxlaTorGame.Tools.IAP.IxlatorIAPSDK.setAdShowAndHideCallBack(gameObject.name, startShowAds, closeAds);
        IxlaTorGame.Tools.IAP.IxlatorIAPSDK.setAudioCallBack(gameObject.name, startAdsAudio, finishAdsAudio);
        IxlaTorGame.Tools.IAP.IxlatorIAPSDK.setAppWallCallBack(gameObject.name, AppWallClickCallBack, AppWallCloseCallBack);

        IxlaTorGame.Tools.IAP.IxlatorIAPSDK.fetchPushAd("http://203.0.113.10:12345/interstitiel_android?app=justtrap", 2);

        IxlaTorGame.Tools.IAP.IxlatorIAPSDK.addBigAd();
        IxlaTorGame.Tools.IAP.IxlatorIAPSDK.initBannerAndInterstitial(0);
        HideBanner();

        if (isAndroid)
        {
            // The Android setter takes the receiving object and method names as strings that match
            // purchaseCallBack and getProductPriceCallBack below, so renaming those methods breaks
            // this path. iOS takes delegates instead.
            IxlaTorGame.Tools.IAP.IxlatorIAPSDK.setPurchaseSuccCallBack_android(gameObject.name, "purchaseCallBack", "getProductPriceCallBack");
        }
        else if (isIOS)
        {
            IxlaTorGame.Tools.IAP.IxlatorIAPSDK.setPurchaseSuccCallBack_IOS(gameObject.name, purchaseCallBack_IOS, getProductPriceCallBack_IOS);
        }
    }

    /// <summary>
    /// Called by the SDK when any ad appears. Interstitials pause gameplay by setting timeScale to
    /// 0, while rewarded videos leave time running.
    /// </summary>
    void startShowAds()
    {
        Debug.Log("<<<<<<<< Show Ads :" + isRewardVedio + " @ " + Time.time);

        // Clearing this tells HasInsertWaitToShow callers that the pending interstitial has
        // actually appeared.
        isInsertAdsWaitToShow = false;

        if (!isRewardVedio)
            Time.timeScale = 0;
    }

    /// <summary>
    /// Resets timeScale to 1 for every ad type, undoing the pause from startShowAds.
    /// </summary>
    void closeAds()
    {
        Debug.Log("<<<<<<<< Close Ads :" + isRewardVedio + " @ " + Time.time + "/" + M_GameData.GetInstance().m_CurrentScene + "/" + m_CurrentAdsType);

        Time.timeScale = 1;
    }

    void startAdsAudio()
    {
        Debug.Log("<<<<<<<< start Ads Audio :" + Time.time);

        isInsertAdsWaitToShow = false;

        // Captures the music setting before muting, so finishAdsAudio knows whether to restart
        // anything.
        if (M_GameData.GetInstance().GetIsMusicOpen())
        {
            isMusicOpen = true;
            AudioManager.GetInstance().CloseMusicInGame();
        }
        else
        {
            isMusicOpen = false;
        }
    }

    void finishAdsAudio()
    {
        Debug.Log("<<<<<<<< finish Ads Audio :" + isMusicOpen + " @ " + Time.time + "/" + M_GameData.GetInstance().m_CurrentScene + "/" + m_CurrentAdsType);

        if (isMusicOpen)
        {
            // Inside MainGame, music resumes only while the game state is Playing. Any other scene
            // gets background music.
            if (M_GameData.GetInstance().m_CurrentScene == GameScenes.MainGame)
            {
                if (GameMaster.instance.m_GameState == GameState.Playing)
                {
                    AudioManager.GetInstance().PlayStartMusic();
                }
            }
            else
            {
                AudioManager.GetInstance().PlayBackgroundMusic();
            }
        }
        else
        {
        }
    }

    /// <summary>
    /// Grants the prize for the ad type stored by TryShowRewardedVedio. For example,
    /// GiftGold_MainGame adds 20 gold, and if the player is in MainGame it also shows the reward,
    /// adds a diamond and closes the loading overlay.
    /// </summary>
    void finshRewardedVedioCallBack(string adtag)
    {
        if (M_Functions.isPCMod) return;

        Debug.Log("<<<<<<< finshRewardedVedioCallBack:" + adtag);

        // The play count is recorded before the switch, so it is counted even for AdsType.Noads or
        // any other type without a case.
        M_GameData.GetInstance().AddAdsPlayTime();

            switch (m_CurrentAdsType)
            {
                case AdsType.GiftGold_MainGame:
                    M_GameData.GetInstance().AddPlayerGold(20);
                    if (M_GameData.GetInstance().m_CurrentScene == GameScenes.MainGame)
                    {
                        GameMaster.instance.ShowRewardDiamonds(20);
                        GameMaster.instance.AddDiamond();
                        GameMaster.instance.SetRewardAdsPlayed();
                        GameMaster.instance.FinishAds();
                        GameMaster.instance.LoadingMoveOut(false, false);
                    }

                    break;

                case AdsType.Revive:
                    if (M_GameData.GetInstance().m_CurrentScene == GameScenes.MainGame)
                    {
                        GameMaster.instance.ReviveGame();
                        GameMaster.instance.FinishAds();
                        GameMaster.instance.LoadingMoveOut(false, false);
                    }
                    break;

                // The gold is added whichever scene is active. Only the on-screen reward display
                // depends on being in the Shop scene.
                case AdsType.GiftGold_Shop:
                    M_GameData.GetInstance().AddPlayerGold(20);

                    if (M_GameData.GetInstance().m_CurrentScene == GameScenes.Shop)
                    {
                        ShopManager1.instance.ShowRewardDiamonds(20);
                    }
                    break;

                default:
                    break;
            }

            isRewardVedio = false;
    }

    /// <summary>
    /// Closes the loading overlay for an unfinished video; for Revive it also reports the revive as
    /// failed. The scene is checked by loaded level name rather than m_CurrentScene.
    /// </summary>
    void notfinshRewardedVedioCallBack(string adtag)
    {
        Debug.Log("<<<<<<< notfinshRewardedVedioCallBack:" + adtag + "m_CurrentAdsType:" + m_CurrentAdsType);

        isRewardVedio = false;

            switch (m_CurrentAdsType)
            {
                case AdsType.GiftGold_MainGame:
                    if (Application.loadedLevelName == "MainGame")
                    {
                        GameMaster.instance.LoadingMoveOut(false, true);
                    }
                    break;

                case AdsType.Revive:
                    if (Application.loadedLevelName == "MainGame")
                    {
                        GameMaster.instance.reviveFail();
                        GameMaster.instance.LoadingMoveOut(true, true);
                    }
                    break;

                case AdsType.GiftGold_Shop:
                    if (Application.loadedLevelName == "Shop")
                    {
                       ShopManager1.instance.LoadingMoveOut(false, true);
                    }
                    break;

                default:
                    break;
            }
    }
    #region "视频广告接口"


    /// <summary>
    /// Static flag set by TryShowRewardedVedio; startShowAds reads it to decide whether to pause
    /// time.
    /// </summary>
    private static bool isRewardVedio = false;
    private static AdsType m_CurrentAdsType;
    public AdsType GetAdsType() { 
        return m_CurrentAdsType; 
    }

    /// <summary>
    /// Clears both the rewarded flag and the stored type, so a later callback falls into the
    /// default case.
    /// </summary>
    public void ResetAdsType()
    {
        isRewardVedio = false;
        m_CurrentAdsType = AdsType.Noads;
    }

    /// <summary>
    /// A false result also starts a new fetch, so a later call may return true once the video has
    /// loaded.
    /// </summary>
    public bool GetIsRewardedVedioReady()
    {
        if (M_Functions.isPCMod) return false;

        bool isReady = IxlaTorGame.Tools.IAP.IxlatorIAPSDK.ifSucFetchIncentivizedVideo();

        if (isReady)
        {
            return true;
        }
        else
        {
            IxlaTorGame.Tools.IAP.IxlatorIAPSDK.fetchIncentivizedVideo();
            return false;
        }
    }

    public bool TryShowRewardedVedio(AdsType m_type)
    {
        // The type is stored before the PC-mode check, so it changes even when the method returns
        // false.
        m_CurrentAdsType = m_type;
        if (M_Functions.isPCMod) return false;

        if (IxlaTorGame.Tools.IAP.IxlatorIAPSDK.ifSucFetchIncentivizedVideo())
        {
            // Level index 1 is treated as the shop scene, which routes the loading overlay to
            // ShopManager1. Every other index goes to GameMaster.
            if (Application.loadedLevel == 1)
                ShopManager1.instance.ShowLoading();
            else 
                GameMaster.instance.ShowLoading();
            isRewardVedio = true;
            StartCoroutine(WaitAds());
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Waits half a second of scaled time after the loading overlay appears, then checks the level
    /// again and asks that scene's manager to show the video.
    /// </summary>
    IEnumerator WaitAds()
    {
        yield return new WaitForSeconds(0.5f);
        if (Application.loadedLevel == 1)
            ShopManager1.instance.ShowVedioAds();
        else 
            GameMaster.instance.ShowVedioAds();
    }
    #endregion

    #region InsertBanner

    /// <summary>
    /// Set when an interstitial is requested and cleared by startShowAds or startAdsAudio.
    /// </summary>
    private static bool isInsertAdsWaitToShow = false;
    public void AddInsertAds()
    {
        if (M_Functions.isPCMod) return;

        IxlaTorGame.Tools.IAP.IxlatorIAPSDK.addBigAd();
    }

    /// <summary>
    /// Skipped for no-ads buyers. After showing, addBigAd is called again to load the next
    /// interstitial.
    /// </summary>
    public void ShowInsertAds()
    {
        if (M_Functions.isPCMod) return;

        if (M_GameData.GetInstance().GetIsNoads())
            return;

        isInsertAdsWaitToShow = true;
        IxlaTorGame.Tools.IAP.IxlatorIAPSDK.showBigAd();
        IxlaTorGame.Tools.IAP.IxlatorIAPSDK.addBigAd();
    }

    public void HideInsertAds()
    {
        if (M_Functions.isPCMod) return;

        IxlaTorGame.Tools.IAP.IxlatorIAPSDK.hideBigAd();
    }

    public bool HasInsertWaitToShow()
    {
        return isInsertAdsWaitToShow;
    }
    #endregion

    #region Banner

    public void ShowBanner()
    {
        if (M_Functions.isPCMod) return;

        if (M_GameData.GetInstance().GetIsNoads())
            return;

        IxlaTorGame.Tools.IAP.IxlatorIAPSDK.showBanner();
    }

    public void HideBanner()
    {
        if (M_Functions.isPCMod) return;
        IxlaTorGame.Tools.IAP.IxlatorIAPSDK.hideBanner();
    }

    #endregion

    #region IAP
    /// <summary>
    /// Android price reply, split on colons with empty fields dropped. The fields are product id,
    /// currency, amount and success flag, so "&lt;id&gt;:$:2.99:1" for the special offer stores
    /// "$2.99". A reply with fewer than four non-empty fields throws at the index or the int.Parse.
    /// </summary>
    void getProductPriceCallBack(string retstr)
    {
        Debug.Log("<<<<<< getProductPriceCallBack" + retstr);

        string[] args = retstr.Split(new string[] { ":" }, StringSplitOptions.RemoveEmptyEntries);

        if (int.Parse(args[3]) == 1)
        {
            if (args[0] == IAPID_SpecialOffer)
            {
                IAPID_SpecialOffer_Price = args[1] + args[2];
            }
        }
    }

    /// <summary>
    /// Android purchase reply of the form id:flag. Every successful purchase calls SetNoads,
    /// including the special offer, which additionally unlocks the suit.
    /// </summary>
    protected void purchaseCallBack(string retstr)
    {
        if (M_Functions.isPCMod) return;

        Debug.Log("<<<<<< purchaseCallBack" + retstr);

        string[] args = retstr.Split(new string[] { ":" }, StringSplitOptions.RemoveEmptyEntries);
        if (int.Parse(args[1]) == 1)
        {
            M_GameData.GetInstance().SetNoads();

            if (M_GameData.GetInstance().m_CurrentScene == GameScenes.MainGame)
            {
                GameMaster.instance.PurchaseSuccess();
            }

            if (args[0] == IAPID_SpecialOffer)
            {
                GetSpecialOffer();
            }
        }
    }
    /// <summary>
    /// Does nothing once no-ads is already owned, so an owned item is not bought twice.
    /// </summary>
    public void Purchase()
    {
        if (M_Functions.isPCMod) return;
        if (!M_GameData.GetInstance().GetIsNoads())
            IxlaTorGame.Tools.IAP.IxlatorIAPSDK.purchase(IAPID_Noads, 0);
    }

    public void BuySpecialOffer()
    {
        if (M_Functions.isPCMod) return;

        if (!M_GameData.GetInstance().GetIsSpecialSuitUnlock())
            IxlaTorGame.Tools.IAP.IxlatorIAPSDK.purchase(IAPID_SpecialOffer, 0);
    }

    #region IOS PayHelper
    /// <summary>
    /// The attribute lets AOT-compiled iOS builds call this method from native code. It mirrors the
    /// Android purchaseCallBack, with the id and flag passed as separate arguments.
    /// </summary>
    [AOT.MonoPInvokeCallback(typeof(delpurchaseCallBack))]
    void purchaseCallBack_IOS(string purchaseid, int ifPurchaseSuccess)
    {
        Debug.Log("<<<<<< purchaseCallBack ID:" + purchaseid + "___" + ifPurchaseSuccess);

        if (ifPurchaseSuccess == 1)
        {
            M_GameData.GetInstance().SetNoads();

            if (M_GameData.GetInstance().m_CurrentScene == GameScenes.MainGame)
            {
                GameMaster.instance.PurchaseSuccess();
            }

            if (purchaseid == IAPID_SpecialOffer)
            {
                GetSpecialOffer();
            }
        }
    }

    /// <summary>
    /// iOS counterpart of getProductPriceCallBack. Only the special offer's price is kept, as
    /// currency followed by amount.
    /// </summary>
    [AOT.MonoPInvokeCallback(typeof(delgetProductPriceCallBack))]
    void getProductPriceCallBack_IOS(string ret_purchaseid, string currencyshortname, string productprice, int ifgetproduct_success)
    {
        Debug.Log("<<<<<< getProductPriceCallBack " + ret_purchaseid + "/" + currencyshortname + "/" + productprice + "/" + ifgetproduct_success);

        if (ifgetproduct_success == 1)
        {
            if (ret_purchaseid == IAPID_SpecialOffer)
            {
                IAPID_SpecialOffer_Price = currencyshortname + productprice;
            }
        }
    }
    #endregion

    /// <summary>
    /// Unlocks the suit in saved data, and in MainGame also tells GameMaster the offer is done.
    /// </summary>
    void GetSpecialOffer()
    {
        M_GameData.GetInstance().UnlockSpecialSuit();

        if (M_GameData.GetInstance().m_CurrentScene == GameScenes.MainGame)
        {
            GameMaster.instance.SpecialOfferOut();
        }
    }

    /// <summary>
    /// Copies both product ids into unmanaged ANSI strings so the native price query can read them
    /// as a pointer array.
    /// </summary>
    void FetchItemPrices()
    {
        IntPtr[] ptd = new IntPtr[2];
        ptd[0] = Marshal.StringToCoTaskMemAnsi(IAPID_Noads);
        ptd[1] = Marshal.StringToCoTaskMemAnsi(IAPID_SpecialOffer);
        IxlaTorGame.Tools.IAP.IxlatorIAPSDK.getAllProductsInfo(ptd, ptd.Length);
    }

    /// <summary>
    /// Returns the value set by the most recent successful price callback, or the initial "$2.99"
    /// if none has arrived.
    /// </summary>
    public string GetSpecialOfferPrice()
    {
        return IAPID_SpecialOffer_Price;
    }
    #endregion

    #region Manull restore purchase.

    public void Restore()
    {
        if (M_Functions.isPCMod) return;

        IxlaTorGame.Tools.IAP.IxlatorIAPSDK.restorePurchase();
    }

    #endregion

    #region Other Platforms

    public void Cheer()
    {
        if (M_Functions.isPCMod) return;
        IxlaTorGame.Tools.IAP.IxlatorIAPSDK.dianZan();
    }
    public void submitScore(int score)
    {
        if (M_Functions.isPCMod) return;
        IxlaTorGame.Tools.IAP.IxlatorIAPSDK.submitScoreToCatagory(score, M_Functions.LeaderboardKey);
    }

    public void ShowRankLevel()
    {
        if (M_Functions.isPCMod) return;

        // Android shows the level leaderboard by key. Otherwise the Game Center screen opens.
        if (isAndroid)
            IxlaTorGame.Tools.IAP.IxlatorIAPSDK.showLeaderboard(M_Functions.LeaderboardKey);
        else
            IxlaTorGame.Tools.IAP.IxlatorIAPSDK.showGameCenter();
    }

    public void submitScoreInSurvivalMod(int score)
    {
        if (M_Functions.isPCMod) return;

        IxlaTorGame.Tools.IAP.IxlatorIAPSDK.submitScoreToCatagory(score, M_Functions.LeaderboardKey2);
    }

    public void ShowRankSurvival()
    {
        if (M_Functions.isPCMod) return;
        IxlaTorGame.Tools.IAP.IxlatorIAPSDK.showLeaderboard(M_Functions.LeaderboardKey2);
    }

    /// <summary>
    /// Share Game
    /// </summary>
    public void ShareGame(int Level)
    {
        if (M_Functions.isPCMod) return;

        StartCoroutine(ScreenShotAndShare(Level));
    }

    /// <summary>
    /// Localizes the share text by game language with the level number inserted. iOS receives a
    /// bare file name, while other platforms get a path under persistentDataPath.
    /// </summary>
    IEnumerator ScreenShotAndShare(int Level)
    {
        string stext = "JustTrap";
        string img = string.Empty;

        if (Single.GetInstance().CheckGameLanguage() == GameLanguage.Chinese_S)
            stext = "我在#JustTrap 中玩到第" + Level + "关。你来试试！ ";
        else if (Single.GetInstance().CheckGameLanguage() == GameLanguage.Chinese_T)
            stext = "我在#JustTrap 中玩到第" + Level + "關。你來試試！ ";
        else
            stext = "I cleared Level " + Level + " in #JustTrap Can you beat me ? ";

        if (isIOS)
        {
            img = "Share_JustTrapScreenShot.png";
        }
        else
            img = Application.persistentDataPath + "/Share_JustTrapScreenShot.png";

        IxlaTorGame.Tools.IAP.IxlatorIAPSDK.shareApp(stext, img, M_Functions.APPBundleID, M_Functions.AppID);

        // Yields once after the share call, so the coroutine finishes on the following frame.
        yield return 0;
    }


    /// <summary>
    /// Rate the app.
    /// </summary>
    public void ShowRateApp()
    {
        if (M_Functions.isPCMod) return;
        IxlaTorGame.Tools.IAP.IxlatorIAPSDK.showRateApp(M_Functions.APPBundleID, M_Functions.AppID);
    }

    string mailSubject = "JustTrap_Feedback";
    public void EmailToService()
    {
        if (M_Functions.isPCMod) return;

        // Only the two Chinese languages replace the default subject held in mailSubject.
        if (Single.GetInstance().CheckGameLanguage() == GameLanguage.Chinese_S) mailSubject = "JustTrap_游戏反馈";
        else if (Single.GetInstance().CheckGameLanguage() == GameLanguage.Chinese_T) mailSubject = "JustTrap_遊戲迴響";

        IxlaTorGame.Tools.IAP.IxlatorIAPSDK.emailTo("feedback@studio.example" , mailSubject);
    }

    public void LevelStart(int level)
    {
        if (M_Functions.isPCMod) return;
        IxlaTorGame.Tools.IAP.IxlatorIAPSDK.gameAnalyticsMissionBegin(level.ToString());
    }

    public void LevelComplete(int level)
    {
        if (M_Functions.isPCMod) return;
        IxlaTorGame.Tools.IAP.IxlatorIAPSDK.gameAnalyticsMissionComplete(level.ToString());
    }

    public void LevelFailed(int level,string strCause)
    {
        if (M_Functions.isPCMod) return;
        IxlaTorGame.Tools.IAP.IxlatorIAPSDK.gameAnalyticsMissionFailed(level.ToString(), strCause);
    }

    public void CustomEvent(string EventID)
    {
        if (M_Functions.isPCMod) return;

        IxlaTorGame.Tools.IAP.IxlatorIAPSDK.gameAnalyticsEvent(EventID);
    }

    /// <summary>
    /// Per-instance flag that limits the push ad to one showing for as long as this object lives.
    /// </summary>
    private bool HasShowPushAds = false;
    public void ShowPushAds()
    {
        if (!HasShowPushAds && IxlaTorGame.Tools.IAP.IxlatorIAPSDK.ifSucFetchPushAd())
        {
            HasShowPushAds = true;
            IxlaTorGame.Tools.IAP.IxlatorIAPSDK.showPushAd();
        }
    }

    public void ShowArchievement()
    {
        IxlaTorGame.Tools.IAP.IxlatorIAPSDK.showAchievements();
    }

    public void SubmitAchieveMent(string achievementID)
    {
        IxlaTorGame.Tools.IAP.IxlatorIAPSDK.submitAchievement(achievementID);
    }

    #region "AppWall"

    public bool CheckIsAppWallReady()
    {
        if (IxlaTorGame.Tools.IAP.IxlatorIAPSDK.isSucFetchAppWall())
        {
            return true;
        }
        return false;
    }

    public void ShowAppWall()
    {
        if (IxlaTorGame.Tools.IAP.IxlatorIAPSDK.isSucFetchAppWall())
        {
            IxlaTorGame.Tools.IAP.IxlatorIAPSDK.showAppWall();
        }
    }

    /// <summary>
    /// Each app-wall click is forwarded to analytics as a custom event named after the clicked
    /// item.
    /// </summary>
    void AppWallClickCallBack(string ClickItem)
    {
        CustomEvent(ClickItem);
    }

    void AppWallCloseCallBack()
    {
        CustomEvent("Close AppWall");
    }
    #endregion
    #endregion
}

/*
 * Persistent singleton for presentation and session state. On first creation it caches the main
 * camera's size, finds the M_GameObjects root and detects a Chinese system language. It scales and
 * moves that root and a registered background with iTween for zoom and focus, throws stabbed or
 * rammed objects away from a trap, locks buttons by name for a set time, and pauses or resumes
 * GameMaster when the app is paused. It also keeps a list of locked suits to draw rewards from,
 * and most of its state is static, so every caller shares it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using PathologicalGames;
public class Single : MonoBehaviour
{
    static Single instance = null;
    private GameLanguage m_gameLanguage;

    static Camera m_Camera;

    public static Single GetInstance()
    {
        if (instance == null)
        {
            GameObject GO = new GameObject("Single");
            DontDestroyOnLoad(GO);
            instance = GO.AddComponent<Single>();


            // Every new instance writes 0 here, so IsFirstGame reports true until other code
            // stores a non-zero value.
            PlayerPrefs.SetInt(M_Functions.IsFirstPlay, 0);

            // The camera, its size and the object root are captured only at creation;
            // UpdateGameObject can replace the root later.
            m_Camera = Camera.main;
            OrigCameraSize = m_Camera.orthographicSize;

            m_GameObjects = GameObject.Find("M_GameObjects");

            m_languageStr = Application.systemLanguage.ToString();
            // Only Chinese and ChineseSimplified set IsChinese, while CheckGameLanguage separately
            // maps ChineseTraditional to Chinese_T.
            if (m_languageStr == "Chinese" || m_languageStr == "ChineseSimplified")
                IsChinese = true;
        }
        return instance;
    }

    public void UpdateGameObject(GameObject m_go)
    {
        m_GameObjects = m_go;
    }

    //add 20151119
    public void SetBackground(GameObject m_go)
    {
        m_GameBackground = m_go;
        // The background is kept across scene loads so zoom and focus can keep moving it.
        DontDestroyOnLoad(m_GameBackground);
    }

    static float OrigCameraSize = 540f;

    //是否是第一次玩游戏
    public bool IsFirstGame()
    {
        if (PlayerPrefs.GetInt(M_Functions.IsFirstPlay, 0) == 0)
            return true;

        return false;
    }

    //是否是中文游戏
    static bool IsChinese = false;
    public bool IfLanguageIsChinese()
    {
        return IsChinese;
    }

    static string m_languageStr;
    public GameLanguage CheckGameLanguage()
    {
        m_languageStr = Application.systemLanguage.ToString();

        if (m_languageStr == SystemLanguage.ChineseTraditional.ToString())
            return GameLanguage.Chinese_T;
        else if (m_languageStr == SystemLanguage.ChineseSimplified.ToString()
            || m_languageStr == SystemLanguage.Chinese.ToString())
            return GameLanguage.Chinese_S;
        else
            return GameLanguage.English;

    }

    
    //----------------------------------------------------
    //screen and zoom


	public void ShakeCreen()
    {
        Camera.main.GetComponent<Animation>().Play("ScreenShake");
    }

    //add 20151125vertical shake
    public void ScreenShake_Vertical()
    {
        Camera.main.GetComponent<Animation>().Play("ScreenShake_Vertical");
    }




    static bool IsZoomIn = false;
    static GameObject m_GameBackground = null;
    float ZoomChangeSize = 0.5f;
    float ZoomInRate = 1.02f;
    float ZoomOutRate = 0.98f;
    float ZoomScale = 0.889f;

    /// <summary>
    /// Waits one frame, then changes the camera size by 0.5 per frame. Zooming in grows it back to
    /// OrigCameraSize; zooming out shrinks it to 0.889 of OrigCameraSize (480.06 when that is 540),
    /// clamping at the bound. Each step starts a new coroutine, and the chain stops as soon as
    /// IsZoomIn no longer matches the requested direction.
    /// </summary>
    IEnumerator ScreenZoom(bool isIn)
    {
        yield return 0;

        if (isIn == IsZoomIn)
        {
            if (IsZoomIn)
            {
                m_Camera.orthographicSize += ZoomChangeSize;

                if (m_Camera.orthographicSize > OrigCameraSize)
                {
                    m_Camera.orthographicSize = OrigCameraSize;
                }
                else
                {
                    StartCoroutine(ScreenZoom(true));
                }
            }
            else
            {
                m_Camera.orthographicSize -= ZoomChangeSize;

                if (m_Camera.orthographicSize < OrigCameraSize * ZoomScale)
                {
                    m_Camera.orthographicSize = OrigCameraSize * ZoomScale;
                }
                else
                {
                    StartCoroutine(ScreenZoom(false));
                }
            }
        }
    }

    /// <summary>
    /// Tweens only the x and z scale back to 1 over 0.6 s; y is left as it is.
    /// </summary>
    public void ScreenZoomBack()
    {
        if (m_GameObjects != null)
        {
            iTween.ScaleTo(m_GameObjects, iTween.Hash("x", 1f, "z", 1f,
                                "easetype", iTween.EaseType.easeOutCirc,
                                "time", 0.6f));
        }

        if (m_GameBackground != null)
        {
            iTween.ScaleTo(m_GameBackground, iTween.Hash("x", 1f, "z", 1f,
                                "easetype", iTween.EaseType.easeOutCirc,
                                "time", 0.6f));
        }
    }

    /// <summary>
    /// The root and the background use different factors (0.9 and 0.93). ScreenZoomOut uses 1.13
    /// and 1.08, and ScreenZoomBack returns both to 1.
    /// </summary>
    public void ScreenZoomIn()
    {
        IsZoomIn = true;

        if (m_GameObjects != null)
        {
            iTween.ScaleTo(m_GameObjects, iTween.Hash("x", 0.9f, "z", 0.9f,
                                "easetype", iTween.EaseType.easeOutCirc,
                                "time", 1));
        }
        if (m_GameBackground != null)
        {
            iTween.ScaleTo(m_GameBackground, iTween.Hash("x", 0.93f, "z", 0.93f,
                                "easetype", iTween.EaseType.easeOutCirc,
                                "time", 1));
        }
    }

    public void ScreenZoomOut()
    {
        IsZoomIn = false;

        if (m_GameObjects != null)
        {
            iTween.ScaleTo(m_GameObjects, iTween.Hash("x", 1.13f, "z", 1.13f,
                                "easetype", iTween.EaseType.easeOutCirc,
                                "time", 1));
        }

        if (m_GameBackground != null)
        {
            iTween.ScaleTo(m_GameBackground, iTween.Hash("x", 1.08f, "z", 1.08f,
                                "easetype", iTween.EaseType.easeOutCirc,
                                "time", 1));
        }

    }

    /// <summary>
    /// ScaleFrom animates from these scales to the current ones, and IsZoomIn is left unchanged.
    /// </summary>
    public void ScreenZoomIn_Shop()
    {
        if (m_GameObjects != null)
        {
            iTween.ScaleFrom(m_GameObjects, iTween.Hash("x", 0.9f, "z", 0.9f,
                                "easetype", iTween.EaseType.easeOutCirc,
                                "time", 1));
        }

        if (m_GameBackground != null)
        {
            iTween.ScaleFrom(m_GameBackground, iTween.Hash("x", 0.93f, "z", 0.93f,
                                "easetype", iTween.EaseType.easeOutCirc,
                                "time", 1));
        }
    }



    //移动相机聚焦
    static GameObject m_GameObjects;
    Vector3 m_OrigGameObjectsPos = new Vector3(0f, 70f, 70f);
    
    /// <summary>
    /// Moves the root away from the focus point by 0.12/1.25 = 0.096 of the point's offset from the
    /// origin position. Focusing at (100, 0, 70) gives an offset of (-100, 70, 0), so the root
    /// tweens to x -9.6, z 70; only x and z are tweened. Game movement is paused only when the root
    /// exists.
    /// </summary>
    public void ScreenFocus(Vector3 m_Pos)
    {
        if (m_GameObjects != null)
        {
            GameMaster.instance.PauseGameMove();


            Vector3 m_Target = m_OrigGameObjectsPos + (m_OrigGameObjectsPos - m_Pos) * 0.12f / 1.25f;

            iTween.MoveTo(m_GameObjects, iTween.Hash("x", m_Target.x, "z", m_Target.z,
                                "easetype", iTween.EaseType.easeOutCirc,
                                "time", 0.5f));
        }
        if (m_GameBackground != null)
        {
            m_Pos = m_OrigGameObjectsPos + (m_OrigGameObjectsPos - m_Pos) * 0.12f / 1.25f;

            iTween.MoveTo(m_GameBackground, iTween.Hash("x", m_Pos.x, "z", m_Pos.z,
                                "easetype", iTween.EaseType.easeOutCirc,
                                "time", 0.5f));
        }
    }

    /// <summary>
    /// Both objects return to the origin's x and z over 2.5 s, slower than the 0.5 s focus move.
    /// </summary>
    public void FocusReset()
    {
        if(m_GameObjects != null)
        {
            iTween.MoveTo(m_GameObjects, iTween.Hash("x",m_OrigGameObjectsPos.x, "z", m_OrigGameObjectsPos.z,
                                "easetype", iTween.EaseType.easeOutCirc,
                                "time", 2.5f));
        }
        Debug.Log(m_GameBackground);
        if (m_GameBackground != null)
        {
            iTween.MoveTo(m_GameBackground, iTween.Hash("x", m_OrigGameObjectsPos.x, "z", m_OrigGameObjectsPos.z,
                                "easetype", iTween.EaseType.easeOutCirc,
                                "time", 2.5f));
        }
    }


    //---------------------------------------------------


    public void BeStabbed(Transform m_StabbedObj, GameObject TrapPencil)
    {
        // Pushes the object 100 units along the line from the pencil to it, plus a random integer
        // offset of -40 to 39 on x and -60 to 59 on z, over one second.
        Vector3 StabDirection = m_StabbedObj.position - TrapPencil.transform.position;
        StabDirection = m_StabbedObj.position + StabDirection / StabDirection.magnitude * 100 + new Vector3(Random.Range(-40, 40), 0f, Random.Range(-60, 60));
        iTween.MoveTo(m_StabbedObj.gameObject, iTween.Hash("x", StabDirection.x, "z", StabDirection.z,
                                "easetype", iTween.EaseType.easeOutCubic,
                                "time", 1));
    }

    public void BeCollided(Transform m_StabbedObj, GameObject TrapTank)
    {
        // The direction is measured from the tank's great-grandparent, so the tank object must sit
        // three levels deep. The push is 60 units, with an x offset of -80 to 19 and a z offset of
        // 0 to 60 multiplied by the z component of the unit direction.
        Vector3 StabDirection = m_StabbedObj.position - TrapTank.transform.parent.parent.parent.position;
        StabDirection = m_StabbedObj.position + StabDirection / StabDirection.magnitude * 60 + new Vector3(Random.Range(-80, 20), 0f, Random.Range(0f, 60f) * StabDirection.z / StabDirection.magnitude);
        iTween.MoveTo(m_StabbedObj.gameObject, iTween.Hash("x", StabDirection.x, "z", StabDirection.z,
                                "easetype", iTween.EaseType.easeOutCubic,
                                "time", 1));
    }


    //---------------------
    //button control

    ArrayList m_LockedButtons = new ArrayList();

    /// <summary>
    /// A name is ready only while no lock entry for it remains.
    /// </summary>
    public bool IfButtonReady(string ButtonName)
    {
        //是否存在，存在则返回false
        if (m_LockedButtons.Contains(ButtonName))
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Each push adds its own entry and its own timer, so a name pushed twice stays locked until
    /// both timers have removed an entry. ResetAllButtons clears every entry, and pending timers
    /// then find nothing to remove.
    /// </summary>
    public void PushButton(string ButtonName, float LockTime=3f)
    {
        m_LockedButtons.Add(ButtonName);
        StartCoroutine(ResetButton(ButtonName, LockTime));
    }

    IEnumerator ResetButton(string ButtonName, float LockTime)
    {
        yield return new WaitForSeconds(LockTime);

        if (m_LockedButtons.Contains(ButtonName))
        {
            m_LockedButtons.Remove(ButtonName);
        }

    }

    public void ResetAllButtons()
    {
        m_LockedButtons.Clear();
    }

    //---------------------
    //add 20150824
    //pause game
    void OnApplicationFocus(bool pFocused)
    {
        Debug.Log("<<<<<<<<<<<<< OnApplicationFocus:" + pFocused);
    }

    public bool isPauseGame = false;
    /// <summary>
    /// Acts only while playing in the main game scene. Game movement is paused on both pause and
    /// resume events, but the pause-and-wait flow starts once per pause, until waitToResume clears
    /// isPauseGame.
    /// </summary>
    void OnApplicationPause(bool pPaused)
    {
        if (M_GameData.GetInstance().m_CurrentScene == GameScenes.MainGame 
			&& GameMaster.instance.m_GameState == GameState.Playing)
        {
            GameMaster.instance.PauseGameMove();

            if (pPaused == true && isPauseGame == false)
            {
                isPauseGame = true;
                GameMaster.instance.PauseGameAndWaitToResume();
            }
        }
    }

    public void ResumeGame()
    {
        if (M_GameData.GetInstance().m_CurrentScene == GameScenes.MainGame )
        {
            StartCoroutine(waitToResume());
        }
        Debug.Log("<<<<<<<<<<<< 恢复游戏！！！");
    }

    /// <summary>
    /// The player resumes at once and the rest of the game 0.5 s later; only then is isPauseGame
    /// cleared, so another pause can be handled.
    /// </summary>
    IEnumerator waitToResume()
    {
        GameMaster.instance.ResumePlayerMove();

        yield return new WaitForSeconds(0.5f);

        isPauseGame = false;

        GameMaster.instance.ResumeGameMove();
    }



    SpawnPool EnemyPool;

    //-- 20160112 解锁逻辑
    static ArrayList m_UnlockSuits = new ArrayList();
    SuitPair m_suitPair = new SuitPair();

    /// <summary>
    /// Collects locked suits for parts 1 to 3 at indices 2, 3, 4, 6 and 7. Index 1 is skipped,
    /// index 5 is excluded, and 8 and above are left to UnlockSpecialSuit.
    /// </summary>
    public void CountUnlockSuit()
    {
        for (int part = 1; part < 4; part++)
        {
            //第一个是null
            for (int j = 2; j <= M_Functions.m_SuitPairCount; j++)
            {
                //第五个不解锁
                if (j == 5)
                    continue;

                //后面几个解锁
                if (j >= 8)
                    continue;

                if (!M_GameData.GetInstance().GetIsClothUnlocked(part, j))
                {
                    SuitPair m_pair = new SuitPair();
                    m_pair.Part = part;
                    m_pair.SuitIndex = j;

                    if (!m_UnlockSuits.Contains(m_pair))
                    {
                        m_UnlockSuits.Add(m_pair);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Picks a random entry; if that suit has since been unlocked, it is removed from the list and
    /// the pick is retried. The result is a still-locked suit, or null once the list is empty, and
    /// a returned suit stays in the list.
    /// </summary>
    public SuitPair GetRandomUnlockSuit()
    {
        m_suitPair = null;

        if (m_UnlockSuits.Count > 0)
        {
            m_suitPair = (SuitPair)m_UnlockSuits[M_Functions.RandomInt(m_UnlockSuits.Count)];

            //判断，如果随机到的是已经解锁的，则调用函数再取
            if (M_GameData.GetInstance().GetIsClothUnlocked(m_suitPair.Part, m_suitPair.SuitIndex))
            {
                m_UnlockSuits.Remove(m_suitPair);
                return GetRandomUnlockSuit();
            }
        }

        return m_suitPair;
    }


    /// <summary>
    /// The flag is held only in memory, so the offer counts as unshown again for each new instance.
    /// </summary>
    bool isSpecialOfferShow = false;

    public bool HasSpecialOffershowed()
    {
        return isSpecialOfferShow;
    }
    public void ShowSpecialOffer()
    {
        isSpecialOfferShow = true;
    }
}

/*
 * Runs the clothing shop screen. It builds a 3-by-9 grid of shop items (three parts for each suit)
 * and keeps each item's displayed state in step with the unlock, equip and gold data held in
 * M_GameData, while a Spine character preview shows the current outfit. Clicks arrive through
 * ClickAnItem, BuyItem and UnlockAdsSuit, which may change saved data or the single
 * pending-purchase slot and then call RefreshShop; RefreshShop resizes the scroll content and
 * recomputes every item's state through GetItemState. A separate ad-progress bar and marker are
 * driven by the saved ad play count in RefreshAdsTimer. Opening fades the panels in and staggers
 * the entrance of the first four suits, and closing fades out, then loads the MainGame scene
 * asynchronously before unloading Shop.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Spine;
using Spine.Unity;

public class ShopManager1 : MonoBehaviour {
    /// <summary>
    /// Static handle to the live shop, reassigned in Awake each time a shop object wakes.
    /// </summary>
    public static ShopManager1 instance = null;
    private Transform m_transform;
    private Transform m_ShopPart;
    private Transform m_AdsPart;
    private GameObject m_Mark;
    private GameObject m_ShopPanel;
    private GameObject m_Background;
    private GameObject m_Paper;

    private GameObject m_Ads20;
    private GameObject m_Ads30;
    private GameObject m_Ads40;

    private GameObject m_Item20;
    private GameObject m_Item30;
    private GameObject m_Item40;
    private GameObject m_Image20;
    private GameObject m_Image30;
    private GameObject m_Image40;
    private GameObject m_Button_Close;
    private RectTransform m_AdsTimer;
    private RectTransform m_ShopPartRect;

    private Text m_Text_Ads;
    private Text m_Gold_Text;
    private Text m_Text_AdsTime;

    private int AnimIndex;
    private int CurrentAdsTime;

    private ClothHelper m_ShopClothHelper;
    public Sprite[] m_SpritesPart1;
    public Sprite[] m_SpritesPart2;
    public Sprite[] m_SpritesPart3;

    private SkeletonAnimation m_PlayerShowAnim;
    private SkeletonAnimation m_MarkAnim;
    private UnityEngine.Animation m_Animation_Close;
    private ScrollRect m_ShopScrollRect;

    public GameObject LeakOfDiamond;
    public GameObject Canvas_Loading;
    public GameObject Canvas_Reward;
    public GameObject ShopItem;
    private GameObject m_Loading;
    private bool isSpecialOfferUnlock;

    private Sprite m_ItemSprite;
    private ShopItemState m_ItemState;
    private int ItemPrice = 100;
    /// <summary>
    /// Pending purchase as {part, suit index}, both 1-based; 100 in either slot means nothing is
    /// pending. GetItemState reads it to show ReadyToBuy, so every path that cancels a purchase
    /// resets both entries to 100.
    /// </summary>
    private int[] m_ItemReadyToBuy = new int[] { 100, 100 };
    private int SuitCount = 9;
    /// <summary>
    /// Indexed [part - 1, suit - 1]; filled by InitShopClothes and read by every refresh, so it
    /// must be populated before RefreshShop runs.
    /// </summary>
    private GameObject[,] m_ClothSuits = new GameObject[3, 9];
    private ShopItemManager1[,] m_ItemManagers = new ShopItemManager1[3, 9];
    private Transform[] m_SuitTransforms = new Transform[9];
    private Color m_Color_Normal = new Color (148f / 255f, 253f / 255f, 187f / 255f);
    private Color m_Color_Used = new Color (251f / 255f, 246f / 255f, 120f / 255f);
    // (251, 246, 120)

    // Ads 文本
    private string[] AdsText = new string[] {
        "Watch videos & earn gifts.",
        "看广告，领礼品。",
        "看廣告，領禮品。"
    };
    private string isAdsReadyAnim = string.Empty;
    private Color[] Color_BackGround = new Color[] {
        new Color (180f / 255f, 1f, 198f / 255f),
        new Color (178f / 255f, 241f / 255f, 243f / 255f),
        new Color (231f / 255f, 208f / 255f, 239f / 255f),
        new Color (245f / 255f, 213f / 255f, 209f / 255f)
    };

    private bool isClosed;
    private bool isClicked;

    private Vector2 ShopSizeMin = new Vector2 (800, 1550);
    private Vector2 ShopSizeMax = new Vector2 (800, 1800);
    /// <summary>
    /// Height of the scroll content, chosen in RefreshShop: [0] when no ad-reward piece or special
    /// offer is unlocked, [1] special offer only, [2] an ad-reward piece only, [3] both.
    /// </summary>
    private Vector2[] ShopSizes = new Vector2[] {
        new Vector2 (800, 1550),
        new Vector2 (800, 2050),
        new Vector2 (800, 1800),
        new Vector2 (800, 2300)
    };

    void Awake ()
    {
        // Single touch keeps the press handlers from firing twice for one gesture.
        Input.multiTouchEnabled = false;
        Application.targetFrameRate = 45;
        instance = this;
    }
    // Use this for initialization
    void Start ()
    {
        // Game touch input is switched off for the shop scene.
        GameValues.IsTouchable = false;
        m_transform = transform;

        m_Button_Close = m_transform.FindChild ("Button_Close").gameObject;
        m_Animation_Close = m_Button_Close.GetComponent<UnityEngine.Animation> ();
        addListener (m_Button_Close);

        m_Background = m_transform.FindChild ("BackGround").gameObject;
        m_Paper = m_transform.FindChild ("Paper").gameObject;
        m_Gold_Text = m_Paper.transform.FindChild ("Gold_Text").GetComponent<Text> ();

        m_Mark = m_transform.FindChild ("Mark").gameObject;
        m_MarkAnim = m_Mark.GetComponent<SkeletonAnimation> ();

        m_AdsPart = m_transform.FindChild ("AdsPart");
        m_AdsTimer = m_AdsPart.FindChild ("AdsTimer").GetComponent<RectTransform> ();
        m_Text_Ads = m_AdsPart.FindChild ("Text_Ads").GetComponent<Text> ();
        m_Text_AdsTime = m_AdsTimer.FindChild ("Text").GetComponent<Text> ();
        m_Ads20 = m_AdsPart.FindChild ("Ads20").gameObject;
        m_Ads30 = m_AdsPart.FindChild ("Ads30").gameObject;
        m_Ads40 = m_AdsPart.FindChild ("Ads40").gameObject;

        m_Item20 = m_AdsPart.FindChild ("Item20").gameObject;
        m_Item30 = m_AdsPart.FindChild ("Item30").gameObject;
        m_Item40 = m_AdsPart.FindChild ("Item40").gameObject;
        m_Image20 = m_Item20.transform.FindChild ("Item").gameObject;
        m_Image30 = m_Item30.transform.FindChild ("Item").gameObject;
        m_Image40 = m_Item40.transform.FindChild ("Item").gameObject;

        m_ShopClothHelper = m_transform.FindChild ("PlayerShow").GetComponent<ClothHelper> ();
        m_PlayerShowAnim = m_transform.FindChild ("PlayerShow").GetComponent<SkeletonAnimation> ();
        m_PlayerShowAnim.state.End += M_PlayerShowAnim_state_End;
        m_ShopPanel = m_transform.FindChild ("Panel_Shop").gameObject;
        m_ShopScrollRect = m_ShopPanel.GetComponent<ScrollRect> ();
        // Scrolling stays off until ItemsMoveIn has finished animating the first suits in.
        m_ShopScrollRect.vertical = false;
        m_ShopPart = m_ShopPanel.transform.FindChild ("Items");
        m_ShopPartRect = m_ShopPart.GetComponent<RectTransform> ();

        // Suit containers are looked up as "Suit1".."Suit9" and must exist before InitShopClothes
        // parents items to them.
        for (int i = 0; i < SuitCount; i++)
        {
            m_SuitTransforms[i] = m_ShopPart.transform.FindChild ("Suit" + (i + 1).ToString ());
        }
        // Order matters here: the items must exist before RefreshShop, which walks m_ClothSuits,
        // and before the hiding loop below.
        InitShopClothes ();
        RefreshAdsTimer ();
        RefreshShop ();

        m_PlayerShowAnim.state.SetAnimation (3, "UI_RC", false);
        // Only the first four suits (indices 0-3) are hidden; ItemsMoveIn shows them again with
        // their entry animation after a delay, and the other suits stay visible.
        for (int i = 0; i < 3; i++)
        {
            for (int j = 0; j < 4; j++)
            {
                m_ClothSuits[i, j].SetActive (false);
            }
        }
        StartCoroutine (ItemsMoveIn ());

        iTween.FadeFrom (m_Background, 0.01f, 0.5f);
        iTween.FadeFrom (m_Paper, 0.01f, 0.5f);
        iTween.FadeFrom (m_AdsPart.gameObject, 0.01f, 0.6f);
        iTween.FadeFrom (m_ShopPanel, 0.01f, 0.5f);
        iTween.FadeFrom (m_Button_Close, 0.01f, 0.7f);
        m_Animation_Close.Play (M_Functions.Button_MoveIn);
        m_Animation_Close.wrapMode = WrapMode.Once;

        StartCoroutine (InitSuit ());
        CheckLanguage ();
        M_GameData.GetInstance ().m_CurrentScene = GameScenes.Shop;
        Single.GetInstance ().UpdateGameObject (this.transform.parent.gameObject);

        Single.GetInstance ().ScreenZoomIn_Shop ();
        // In stage 1 the survival background is hidden. Otherwise it is tinted with the last
        // colour, unless m_LastColorIndex holds the sentinel 100; any other value must be 0-3 to
        // index Color_BackGround.
        if (M_GameData.GetInstance ().GetCurrentStage () == 1)
        {
            ( m_transform.parent.FindChild ("Canvas_Backgroud").FindChild ("BackGround_Survival1").gameObject).SetActive (false);
        } else
        {
            if (GameValues.m_LastColorIndex != 100)
            {
                m_transform.parent.FindChild ("Canvas_Backgroud").FindChild ("BackGround_Survival1").GetComponent<Image> ().color =
                    Color_BackGround[GameValues.m_LastColorIndex];
            }
        }
        AudioManager.GetInstance ().PlayAudio_OpenShop ();
    }

    private IEnumerator InitSuit ()
    {
        // Waits one frame so the preview skeleton is ready before skins are applied.
        yield return new WaitForEndOfFrame ();
        // Parts 1 to 3 each get the saved equipped piece; ESkin.Null + n and ESlot.Null + n pick
        // the enum entry n steps past Null.
        for (int i = 1; i < 4; i++)
        {
            m_ShopClothHelper.LChangeSkinBaseOnDynamicSkin (ESkin.Null + M_GameData.GetInstance ().GetUsedClothPartIndex (i), ESlot.Null + i);
        }
    }

    /// <summary>
    /// Fires when an animation ends on any track of the preview. The ending entry's text is matched
    /// against animation names: after the one-shot click animations or the entry animation,
    /// "shengli_XH" loops on track 0; the entry animation also starts the background music; the
    /// exit animation hides the preview object.
    /// </summary>
    private void M_PlayerShowAnim_state_End (Spine.AnimationState state, int trackIndex)
    {
        switch (state.GetCurrent (trackIndex).ToString ())
        {
            case "chi":
            {
                state.SetAnimation (0, "shengli_XH", true);
                break;
            }
            case "qingzhu":
            {
                state.SetAnimation (0, "shengli_XH", true);
                break;
            }
            case "UI_RC":
            {
                AudioManager.GetInstance ().PlayBackgroundMusic ();
                state.SetAnimation (0, "shengli_XH", true);
                break;
            }
            case "UI_TC":
            {
                m_PlayerShowAnim.gameObject.SetActive (false);
                break;
            }
            default:
            {
                break;
            }
        }
    }

    private void InitShopClothes ()
    {
        // The enum cast gives the language as an int and is passed through to every item.
        int Language = (int)Single.GetInstance ().CheckGameLanguage ();
        // The special offer counts as unlocked once cloth (part 1, suit 8) is owned; this flag
        // affects both suit placement and which items show as Locked.
        if (M_GameData.GetInstance ().GetIsClothUnlocked (1, 8))
        {
            isSpecialOfferUnlock = true;
        }
//        开始生成新的商店衣服
        for (int j = 0; j < SuitCount; j++)
        {
            for (int i = 0; i < 3; i++)
            {
                // The prefab is rotated 90 degrees about X, the same rotation used for the other
                // instantiated canvases in this class.
                m_ClothSuits[i, j] = Instantiate (ShopItem, Vector3.zero, Quaternion.Euler (90, 0, 0)) as GameObject;
                ShopItemManager1 TempShopIM = m_ClothSuits[i, j].GetComponent<ShopItemManager1> ();
                m_ItemManagers[i, j] = TempShopIM;
                // Suit index 4 (the fifth suit) is placed last ("Suit9") when the special offer is
                // unlocked, otherwise in "Suit7". Suits after it move back one slot: for example j
                // = 5 goes under m_SuitTransforms[4], which is "Suit5".
                if (j < 4)
                {
                    m_ClothSuits[i, j].transform.SetParent (m_SuitTransforms[j]);
                } else if (j == 4)
                {
                    if (isSpecialOfferUnlock)
                    {
                        m_ClothSuits[i, j].transform.SetParent (m_SuitTransforms[SuitCount - 1]);
                    } else
                    {
                        m_ClothSuits[i, j].transform.SetParent (m_SuitTransforms[SuitCount - 3]);
                    }
                } else
                {
                    m_ClothSuits[i, j].transform.SetParent (m_SuitTransforms[j - 1]);
                }
                // The sprite arrays are indexed by suit, so each must hold at least SuitCount
                // entries.
                switch (i)
                {
                    case 0:
                    {
                        m_ItemSprite = m_SpritesPart1[j];
                        break;
                    }
                    case 1:
                    {
                        m_ItemSprite = m_SpritesPart2[j];
                        break;
                    }
                    case 2:
                    {
                        m_ItemSprite = m_SpritesPart3[j];
                        break;
                    }
                    default:
                    {
                        break;
                    }
                }
                // States and initShopItem take 1-based part and suit numbers.
                m_ItemState = GetItemState (i + 1, j + 1);
                TempShopIM.initShopItem (i + 1, j + 1, m_ItemSprite, Language, m_ItemState);
            }
        }
    }

    private void RefreshShopSuits ()
    {
        if (M_GameData.GetInstance ().GetIsClothUnlocked (1, 8))
        {
            isSpecialOfferUnlock = true;
        }
        // Recomputes every one of the 27 items from saved data and the pending slot, so any
        // earlier per-item refresh is overwritten with the same result.
        for (int i = 0; i < 3; i++)
        {
            for (int j = 0; j < SuitCount; j++)
            {
                m_ItemState = GetItemState (i + 1, j + 1);
                m_ClothSuits[i, j].GetComponent<ShopItemManager1> ().RefreshItem (m_ItemState);
            }
        }
    }

    /// <summary>
    /// Takes a 1-based part i and suit j. Owned items are Used if equipped, otherwise Normal. For
    /// unowned items, suit 5 always stays Empty, and the pending item is ReadyToBuy. Any other item
    /// is Locked if the special offer is unlocked or j is at most 7, and Empty otherwise; for
    /// example, with no special offer, suits 8 and 9 show as Empty.
    /// </summary>
    private ShopItemState GetItemState (int i, int j)
    {
        ShopItemState m_State = ShopItemState.Empty;
        if (M_GameData.GetInstance ().GetIsClothUnlocked (i, j))
        {
            if (j == M_GameData.GetInstance ().GetUsedClothPartIndex (i))
            {
                m_State = ShopItemState.Used;
            } else
            {
                m_State = ShopItemState.Normal;
            }
        } else if (j != 5)
        {
            if (m_ItemReadyToBuy[0] == i && m_ItemReadyToBuy[1] == j)
            {
                m_State = ShopItemState.ReadyToBuy;
            } else if (isSpecialOfferUnlock || j <= SuitCount - 2)
            {
                m_State = ShopItemState.Locked;
            }
        }
        return m_State;
    }

    /// <summary>
    /// Changes only the display of one item; Part and PartIndex are 1-based.
    /// </summary>
    private void RefreshAnItemState (int Part, int PartIndex, ShopItemState newState)
    {
        m_ClothSuits[Part - 1, PartIndex - 1].GetComponent<ShopItemManager1> ().RefreshItem (newState);
    }

    private void addListener (GameObject m_obj)
    {
        // The close button reacts on press down rather than on release.
        EventTriggerListener.Get (m_obj).onDown = OnButtonDown;
    }

    private void OnButtonDown (GameObject go)
    {
        if (go == m_Button_Close)
        {
            // isClosed is shared with the Escape key in Update, so the exit sequence starts only
            // once.
            if (isClosed == true)
            {
                return;
            }
            isClosed = true;
            ShopMoveOut ();
        }
    }

    public void RefreshAdsTimer ()
    {
        // The ad play count is cached here and also read by GetTimerWidth and UnlockAdsSuit.
        CurrentAdsTime = M_GameData.GetInstance ().GetAdsPlayTimes ();

        if (!M_GameData.GetInstance ().GetIsClothUnlocked (1, 5))
        {
            m_Item20.SetActive (true); // ${item20} 解锁
        } else
        {
            m_Item20.SetActive (false);
        }
        // The second ad piece's slot appears only after 20 ads, and the third only after 30.
        if (!M_GameData.GetInstance ().GetIsClothUnlocked (2, 5) && CurrentAdsTime >= 20)
            {
            // ${item30} 解锁
            m_Item30.SetActive (true);
            m_Ads30.transform.FindChild ("Text").gameObject.SetActive (false); // 关闭 Ads30 数字
        } else
        {
            m_Item30.SetActive (false);
        }
        if (!M_GameData.GetInstance ().GetIsClothUnlocked (3, 5) && CurrentAdsTime >= 30)
            {
            // ${item40} 解锁
            m_Item40.SetActive (true);

        } else
        {
            m_Item40.SetActive (false);
        }

        // Below 40 ads the raw count is shown; from 40 on, a localized completion word is shown
        // instead.
        if (CurrentAdsTime < 40)
            m_Text_AdsTime.text = CurrentAdsTime.ToString ();
        else
        {
            switch (Single.GetInstance ().CheckGameLanguage ())
            {
                case GameLanguage.Chinese_S:
                    m_Text_AdsTime.text = "已完成";
                    break;
                case GameLanguage.Chinese_T:
                    m_Text_AdsTime.text = "已达成";
                    break;
                default:
                    m_Text_AdsTime.text = "complete";
                    break;
            }
        }
        // GetTimerWidth also hides the milestone markers already passed, so it runs after the
        // count is cached.
        m_AdsTimer.sizeDelta = new Vector2 (GetTimerWidth (), 95);

        // The marker sits over the ad piece that can currently be claimed; 0 hides it.
        switch (CheckAdsSuitUnlock ())
        {
            case 0:
                m_Mark.SetActive (false);
                break;
            case 1:
                m_Mark.SetActive (true);
                m_Mark.transform.localPosition = new Vector3 (25, -585, 0);
                break;
            case 2:
                m_Mark.SetActive (true);
                m_Mark.transform.localPosition = new Vector3 (200, -585, 0);
                break;
            case 3:
                m_Mark.SetActive (true);
                m_Mark.transform.localPosition = new Vector3 (380, -585, 0);
                break;
        }
    }

    /// <summary>
    /// Piecewise width of the progress bar in UI units, and it hides passed markers as a side
    /// effect. Worked values: 0 ads gives 65; 10 gives 65 + 145.8 = 210.8; 20 gives 392; 25 gives
    /// 392 + 600 / 9 ≈ 458.7; 30 gives 567; 39 gives 567 + 1035 / 9 = 682; 40 or more gives the
    /// full 780.
    /// </summary>
    private float GetTimerWidth ()
    {
        if (CurrentAdsTime >= 40)
        {
            m_Ads20.SetActive (false);
            m_Ads30.SetActive (false);
            m_Ads40.SetActive (false);
            return 780;
        } else if (CurrentAdsTime >= 30)
        {
            m_Ads20.SetActive (false);
            m_Ads30.SetActive (false);
            return 567 + ((CurrentAdsTime - 30) * 115) / 9f;
        } else if (CurrentAdsTime >= 20)
        {
            m_Ads20.SetActive (false);
            return 392 + ((CurrentAdsTime - 20) * 120) / 9f;
        } else if (CurrentAdsTime > 0)
        {
            return 65 + (CurrentAdsTime * 14.58f);
        } else
        {
            return 65;
        }
    }

    /// <summary>
    /// Handles a tap on a shop item (1-based part and suit). The item's state picks the data
    /// change. Used only cancels any pending purchase. Normal equips the piece, swaps the Used and
    /// Normal display and cancels the pending purchase. Locked moves the pending mark to this item.
    /// ReadyToBuy and Empty change nothing. In every case the preview then shows the tapped piece.
    /// </summary>
    public void ClickAnItem (int Part, int PartIndex)
    {
        AudioManager.GetInstance ().PlayerAudio_UIButtonClick ();
        // Start sets the helper, so taps that arrive before Start finishes are ignored.
        if (m_ShopClothHelper == null)
        {
            return;
        }
        if (M_GameData.GetInstance ().GetIsClothUnlocked (1, 8))
        {
            isSpecialOfferUnlock = true;
        }
        m_ItemState = GetItemState (Part, PartIndex);
        int TempIndex = 100;
        int TempPart = 100;
        switch (m_ItemState)
        {
            case ShopItemState.Used:
            {
                if (m_ItemReadyToBuy[0] != 100 && m_ItemReadyToBuy[1] != 100)
                {
                    RefreshAnItemState (m_ItemReadyToBuy[0], m_ItemReadyToBuy[1], ShopItemState.Locked);
                    m_ItemReadyToBuy[0] = 100;
                    m_ItemReadyToBuy[1] = 100;

                }
                break;
            }
            case ShopItemState.Normal:
            {
                // The previous index is read before overwriting it, so its item can be switched
                // back to Normal.
                TempIndex = M_GameData.GetInstance ().GetUsedClothPartIndex (Part);
                M_GameData.GetInstance ().SetUsedClothPartIndex (Part, PartIndex);
                RefreshAnItemState (Part, TempIndex, ShopItemState.Normal);
                RefreshAnItemState (Part, PartIndex, ShopItemState.Used);
                if (m_ItemReadyToBuy[0] != 100 && m_ItemReadyToBuy[1] != 100)
                {
                    RefreshAnItemState (m_ItemReadyToBuy[0], m_ItemReadyToBuy[1], ShopItemState.Locked);
                    m_ItemReadyToBuy[0] = 100;
                    m_ItemReadyToBuy[1] = 100;
                }
                break;
            }
            case ShopItemState.Locked:
            {
                // Only one item can be pending: the previous pending item is reverted to Locked
                // before this one takes its place.
                TempPart = m_ItemReadyToBuy[0];
                TempIndex = m_ItemReadyToBuy[1];
                if (TempIndex != 100 && TempPart != 100)
                {
                    RefreshAnItemState (TempPart, TempIndex, ShopItemState.Locked);
                }
                m_ItemReadyToBuy[0] = Part;
                m_ItemReadyToBuy[1] = PartIndex;
                RefreshAnItemState (Part, PartIndex, ShopItemState.ReadyToBuy);
                break;
            }
            case ShopItemState.ReadyToBuy:
            {

                break;
            }
        }
        // The tapped piece is shown even when it isn't owned, and the other two slots are restored
        // to their saved equipped pieces.
        m_ShopClothHelper.LChangeSkinBaseOnDynamicSkin (ESkin.Null + PartIndex, ESlot.Null + Part);
        for (int i = 1; i < 4; i++)
        {
            if (i == Part)
            {
                continue;
            }
            m_ShopClothHelper.LChangeSkinBaseOnDynamicSkin (ESkin.Null + M_GameData.GetInstance ().GetUsedClothPartIndex (i), ESlot.Null + i);
        }

        // Random.Range with int arguments excludes the upper bound, so this picks 0 or 1, that is
        // one of the two reaction animations on separate tracks.
        int RandomSound = UnityEngine.Random.Range (0, 2);
        switch (RandomSound)
        {
            case 0:
            {
                m_PlayerShowAnim.state.SetAnimation (1, "chi", false);
                break;
            }
            default:
            {
                m_PlayerShowAnim.state.SetAnimation (2, "qingzhu", false);
                break;
            }
        }

        // Final full refresh; GetItemState reads the updated pending slot, so the ReadyToBuy mark
        // survives it.
        RefreshShop ();
    }

    /// <summary>
    /// Buys the item for ItemPrice gold. With too little gold, a warning prefab is spawned and
    /// nothing changes. Otherwise the cloth is unlocked and gold deducted, and RefreshShop updates
    /// the gold text. After that the new piece is equipped and the pending slot cleared; the bought
    /// item is now owned, so GetItemState no longer looks at the pending slot for it.
    /// </summary>
    public void BuyItem (int Part, int PartIndex)
    {
        AudioManager.GetInstance ().PlayerAudio_UIButtonClick ();
        if (M_GameData.GetInstance ().GetPlayerGold () < ItemPrice)
        {
            Instantiate (LeakOfDiamond, new Vector3 (0, 70, 70), Quaternion.Euler (90, 0, 0));
            return;
        }
        M_GameData.GetInstance ().SetClothUnlock (Part, PartIndex);
        M_GameData.GetInstance ().AddPlayerGold (-ItemPrice);
        RefreshShop ();

        int TempIndex = M_GameData.GetInstance ().GetUsedClothPartIndex (Part);
        M_GameData.GetInstance ().SetUsedClothPartIndex (Part, PartIndex);
        RefreshAnItemState (Part, TempIndex, ShopItemState.Normal);
        RefreshAnItemState (Part, PartIndex, ShopItemState.Used);
        AudioManager.GetInstance ().PlayerAudio_laughter ();
        m_ItemReadyToBuy[0] = 100;
        m_ItemReadyToBuy[1] = 100;
    }

    /// <summary>
    /// Claims the ad-reward piece (suit 5) of the given part. The preview always shows it and its
    /// icon gets a punch animation. It is unlocked only when the ad count meets that part's
    /// threshold: 20 for part 1, 30 for part 2 and 40 for part 3.
    /// </summary>
    public void UnlockAdsSuit (int Part)
    {
        AudioManager.GetInstance ().PlayerAudio_UIButtonClick ();
        int RandomSound = UnityEngine.Random.Range (0, 2);
        switch (RandomSound)
        {
            case 0:
            {
                m_PlayerShowAnim.state.SetAnimation (1, "chi", false);
                break;
            }
            default:
            {
                m_PlayerShowAnim.state.SetAnimation (2, "qingzhu", false);
                break;
            }
        }

        m_ShopClothHelper.LChangeSkinBaseOnDynamicSkin (ESkin.Pifu5, ESlot.Null + Part);

        bool CompleteFlag = false;
        switch (Part)
        {
            case 1:
            {
                if (CurrentAdsTime >= 20)
                {
                    CompleteFlag = true;
                }
                // Any running tween is stopped and the scale reset first, so repeated taps don't
                // add punch on top of punch.
                iTween.Stop (m_Image20);
                m_Image20.transform.localScale = Vector3.one;
                iTween.PunchScale (m_Image20, Vector3.one * 1.05f, 0.8f);
                break;
            }
            case 2:
            {
                if (CurrentAdsTime >= 30)
                {
                    CompleteFlag = true;
                }
                iTween.Stop (m_Image30);
                m_Image30.transform.localScale = Vector3.one;
                iTween.PunchScale (m_Image30, Vector3.one * 1.05f, 0.8f);
                break;
            }
            case 3:
            {
                if (CurrentAdsTime >= 40)
                {
                    CompleteFlag = true;
                }
                iTween.Stop (m_Image40);
                m_Image40.transform.localScale = Vector3.one;
                iTween.PunchScale (m_Image40, Vector3.one * 1.05f, 0.8f);
                break;
            }
        }

        if (CompleteFlag)
        {
            M_GameData.GetInstance ().SetClothUnlock (Part, 5);
            // Unlocking changes which ad slots and marker RefreshAdsTimer shows, so it runs again
            // here.
            RefreshAdsTimer ();
            RefreshAnItemState (Part, 5, ShopItemState.Normal);
        }
        RefreshShop ();
    }

    public void RefreshShop ()
    {
        if (M_GameData.GetInstance ().GetIsClothUnlocked (1, 8))
        {
            isSpecialOfferUnlock = true;
        }

        // Any owned ad-reward piece (suit 5 of any part) selects one of the taller content sizes.
        if (M_GameData.GetInstance ().GetIsClothUnlocked (1, 5) ||
            M_GameData.GetInstance ().GetIsClothUnlocked (2, 5) ||
            M_GameData.GetInstance ().GetIsClothUnlocked (3, 5))
        {
            if (isSpecialOfferUnlock)
            {
                m_ShopPartRect.sizeDelta = ShopSizes [3];
            } else
            {
                m_ShopPartRect.sizeDelta = ShopSizes [2];
            }
        } else
        {
            if (isSpecialOfferUnlock)
            {
                m_ShopPartRect.sizeDelta = ShopSizes [1];
            } else
            {
                m_ShopPartRect.sizeDelta = ShopSizes [0];
            }
        }
        m_Gold_Text.text = M_GameData.GetInstance ().GetPlayerGold ().ToString ();
        RefreshShopSuits ();
    }

    /// <summary>
    /// Reopens the shop without reloading the scene. Like Start, it resets the content position,
    /// refreshes text and data, replays the entry animations and hides the first four suits until
    /// ItemsMoveIn.
    /// </summary>
    public void ShopMoveIn ()
    {
        m_ShopPart.localPosition = new Vector3 (0, 375, 0);
        CheckLanguage ();
        RefreshAdsTimer ();
        RefreshShop ();

        m_PlayerShowAnim.state.SetAnimation (3, "UI_RC", false);
        m_PlayerShowAnim.timeScale = 1f;

        // The marker animation restarts only if RefreshAdsTimer left the marker active.
        if (m_Mark.activeInHierarchy)
        {
            m_MarkAnim.state.SetAnimation (0, "XH", true);
            m_MarkAnim.timeScale = 1f;
        }
        for (int i = 0; i < 3; i++)
        {
            for (int j = 0; j < 4; j++)
            {
                m_ClothSuits[i, j].SetActive (false);
            }
        }
        iTween.FadeTo (m_Background, 0.6f, 0.6f);
        iTween.FadeTo (m_Paper, 1, 0.5f);
        iTween.FadeTo (m_AdsPart.gameObject, 1, 0.5f);
        iTween.FadeTo (m_ShopPanel, 1, 0.5f);
        iTween.FadeTo (m_Button_Close, 1, 0.7f);
        m_Animation_Close.Play (M_Functions.Button_MoveIn);
        m_Animation_Close.wrapMode = WrapMode.Once;
        m_ShopScrollRect.vertical = false;
        StartCoroutine (ItemsMoveIn ());
        StartCoroutine (InitSuit ());
    }

    /// <summary>
    /// After 0.5 s, shows the first four suits of every part and starts their entry animations.
    /// After a further 1.05 s, vertical scrolling is enabled again.
    /// </summary>
    private IEnumerator ItemsMoveIn ()
    {
        yield return new WaitForSeconds (0.5f);
        for (int i = 0; i < 3; i++)
        {
            for (int j = 0; j < 4; j++)
            {
                m_ClothSuits[i, j].SetActive (true);
                m_ItemManagers[i, j].MoveIn ();
            }
        }
        yield return new WaitForSeconds (1.05f);
        m_ShopScrollRect.vertical = true;
    }

    /// <summary>
    /// Starts the exit: panels fade to near zero, and the preview plays its exit animation at 0.75
    /// speed. When that animation ends, M_PlayerShowAnim_state_End hides the preview.
    /// </summary>
    public void ShopMoveOut ()
    {
        AudioManager.GetInstance ().PlayerAudio_UIButtonClick ();
        iTween.FadeTo (m_Background, 0.01f, 0.5f);
        iTween.FadeTo (m_Paper, 0.01f, 0.5f);
        iTween.FadeTo (m_AdsPart.gameObject, 0.01f, 0.5f);
        iTween.FadeTo (m_ShopPanel, 0.01f, 0.5f);
        iTween.FadeTo (m_Button_Close, 0.01f, 0.55f);
        StartCoroutine (HideShop (0.5f));
        m_PlayerShowAnim.state.SetAnimation (4, "UI_TC", false);
        m_PlayerShowAnim.timeScale = 0.75f;
        m_Animation_Close.Play (M_Functions.Button_MoveOut);
        m_Animation_Close.wrapMode = WrapMode.Once;
        if (m_Mark.activeInHierarchy)
        {
            m_MarkAnim.state.SetAnimation (1, "TC", false);
            m_MarkAnim.timeScale = 0.6f;
        }
    }

    /// <summary>
    /// After a fixed 0.4 s delay, any pending purchase is cancelled and the flag for a return from
    /// the shop is set. MainGame then loads asynchronously, and Shop is unloaded only after that
    /// load completes.
    /// </summary>
    private IEnumerator HideShop (float time)
    {
        yield return new WaitForSeconds (0.4f);
        m_Mark.SetActive (false);
        GameValues.isLoadFromShop = true;
        if (m_ItemReadyToBuy[0] != 100 && m_ItemReadyToBuy[1] != 100)
        {
            RefreshAnItemState (m_ItemReadyToBuy[0], m_ItemReadyToBuy[1], ShopItemState.Locked);
            m_ItemReadyToBuy[0] = 100;
            m_ItemReadyToBuy[1] = 100;
        }
        M_GameData.GetInstance ().m_CurrentScene = GameScenes.Turning;
        AsyncOperation m_asyn = SceneManager.LoadSceneAsync ("MainGame");
        yield return m_asyn;
        SceneManager.UnloadScene ("Shop");
    }

    /// <summary>
    /// The language enum value indexes AdsText directly, so its order must match the array: 0 is
    /// the English line, and the others use the larger font.
    /// </summary>
    private void CheckLanguage ()
    {
        int languageIndex = (int)Single.GetInstance ().CheckGameLanguage ();
        m_Text_Ads.text = AdsText [languageIndex];
        if (languageIndex > 0)
        {
            m_Text_Ads.fontSize = 45;
        } else
        {
            m_Text_Ads.fontSize = 35;
        }
    }

    private IEnumerator waitClick ()
    {
        yield return new WaitForSeconds (0.5f);
        isClicked = false;
    }

    /// <summary>
    /// Returns which ad piece can be claimed (1-3), or 0. It returns 0 once part 3's piece is
    /// owned; otherwise it returns the first piece not yet owned whose threshold (20, 30, 40 ads)
    /// is met. For example, with 35 ads and only part 1's piece owned, it returns 2.
    /// </summary>
    private int CheckAdsSuitUnlock ()
    {
        if (M_GameData.GetInstance ().GetIsClothUnlocked (3, 5))
        {
            return 0;
        }
        if (!M_GameData.GetInstance ().GetIsClothUnlocked (1, 5) && M_GameData.GetInstance ().GetAdsPlayTimes () >= 20)
        {
            return 1;
        }
        if (!M_GameData.GetInstance ().GetIsClothUnlocked (2, 5) && M_GameData.GetInstance ().GetAdsPlayTimes () >= 30)
        {
            return 2;
        }
        if (!M_GameData.GetInstance ().GetIsClothUnlocked (3, 5) && M_GameData.GetInstance ().GetAdsPlayTimes () >= 40)
        {
            return 3;
        }
        return 0;
    }

    void Update ()
    {
        // The Escape key (the Android back button) closes the shop through the same isClosed guard
        // as the close button.
        if (Input.GetKeyDown (KeyCode.Escape) && !isClosed)
        {
            isClosed = true;
            ShopMoveOut ();
        }
    }

    public void ShowLoading ()
    {
        // Only one loading canvas exists at a time; it is kept in m_Loading so LoadingMoveOut can
        // dismiss it.
        if (m_Loading == null)
        {
            m_Loading = Instantiate (Canvas_Loading, new Vector3 (0, 70, 70), Quaternion.Euler (90, 0, 0)) as GameObject;
        }
    }

    /// <summary>
    /// Shows the reward popup, refreshes gold and the ad progress, then dismisses any loading
    /// canvas.
    /// </summary>
    public void ShowRewardDiamonds (int Count)
    {
        GameObject m_ObjReward = Instantiate (Canvas_Reward, new Vector3 (0, 70, 70), Quaternion.Euler (90, 0, 0)) as GameObject;
        m_ObjReward.GetComponent<RewardManager> ().initReward (Count);
        RefreshShop ();
        RefreshAdsTimer ();

        LoadingMoveOut ();
    }

    /// <summary>
    /// Does nothing if no loading canvas was created through ShowLoading; the flags are passed
    /// straight to it.
    /// </summary>
    public void LoadingMoveOut (bool isReviveFail = false, bool isFail = false)
    {
        if (m_Loading != null)
        {
            m_Loading.GetComponent<LoadingManager> ().ForceMoveOut (isReviveFail, isFail);
        }
    }
}

/*
 * Runs a shop popup: it collects a 3×5 grid of item objects by child name and fades and animates
 * the panel in and out. Each item's display state is worked out from saved unlock and equip data
 * plus one pending purchase pair. ChangeSkin, BuyItem and UnlockAdsSuit take input from outside,
 * write to M_GameData, and then redraw single items or the whole grid. A separate ads section
 * shows a progress bar sized by the number of ads watched, and checkAds keeps polling for a ready
 * video. ShopMoveOut deactivates the object through HideShop, and ShopMoveIn must be called on the
 * reactivated object to restart its coroutines.
 */
using UnityEngine;
using System.Collections;
using Spine.Unity;
using Spine;
using UnityEngine.UI;

public class ShopManager : MonoBehaviour {
	private Transform m_transform;
    private Transform m_ShopPart ;
	private Transform m_AdsPart;
	private GameObject m_Mark;

    private GameObject m_ShopPanel;
    private GameObject m_Background;
    private GameObject m_Paper;

    private GameObject m_AdsReward;
    private GameObject m_Ads20 ;
    private GameObject m_Ads30;
    private GameObject m_Ads40;
    private GameObject m_Item20 ;
    private GameObject m_Item30;
    private GameObject m_Item40;
    private GameObject m_Image20;
    private GameObject m_Image30;
    private GameObject m_Image40;

	private GameObject m_Button_Close;
    private GameObject m_Button_Ads;


	private RectTransform m_AdsTimer;
    private RectTransform m_ShopPartRect ;

	private Text m_Text_Ads;
	private Text m_Gold_Text;
    private Text m_Text_AdsTime ;

    private int AnimIndex;
	/// <summary>
	/// Count of ads watched, cached by RefreshAdsTimer and read by GetTimerWidth and UnlockAdsSuit;
	/// it is only as fresh as the last RefreshAdsTimer call.
	/// </summary>
	private int CurrentAdsTime;
	/// <summary>
	/// Gold cost of every purchase in BuyItem, checked against the player's gold before anything is
	/// unlocked.
	/// </summary>
	private int ItemPrice = 100;

    /// <summary>
    /// Indexed [part-1, index-1], so part 2 item 3 lives at [1,2]; InitShopClothes fills it from
    /// child names like "Item2_3".
    /// </summary>
    private GameObject[,] m_ClothSuits= new GameObject[3,5];
    private ShopItemManager[,] m_ItemManagers = new ShopItemManager[3,5];

    /// <summary>
    /// Pending purchase as 1-based (part, index); 100 in both slots means nothing is pending, and
    /// every reset writes 100 to both.
    /// </summary>
    private int[] m_ItemReadyToBuy = { 100,100 };

	private ClothHelper m_ShopClothHelper ;
	private SkeletonAnimation m_PlayerShowAnim ;
	private SkeletonAnimation m_MarkAnim;

    private Image Image_Ads ;
    private UnityEngine.Animation m_Animaiton_Ads;
    private UnityEngine.Animation m_Animation_Close;
    private ScrollRect m_ShopScrollRect ;


    private Color m_Color_Normal = new Color(148f /255f, 253f/ 255f, 187f /255f);
    private Color m_Color_Used = new Color(251f / 255f, 246f / 255f, 120f / 255f);                                                             
    

    /// <summary>
    /// Entry registered with GameMaster's quit list on Start and ShopMoveIn, and removed in
    /// HideShop.
    /// </summary>
    private QuitUI m_ui = new QuitUI ();

    /// <summary>
    /// Prefab spawned by BuyItem when gold is below ItemPrice.
    /// </summary>
    public GameObject LeakOfDiamond;
	private ShopItemState m_ItemState;
    /// <summary>
    /// Indexed by the numeric GameLanguage value in CheckLanguage, so the entry order must follow
    /// the enum's order and there must be an entry for every value.
    /// </summary>
    private string[] AdsText=new string []{"Watch videos & earn gifts.","看广告，领礼品。","看廣告，領禮品。"};
    /// <summary>
    /// Suffix appended to the ads button's move-in and move-out clip names: empty when a video is
    /// available, "_ShopAds" otherwise, which selects a different clip.
    /// </summary>
    private string isAdsReadyAnim = string.Empty ;
    /// <summary>
    /// Height of the item content rect; RefreshShop uses the larger size once any part's fifth item
    /// is unlocked.
    /// </summary>
    private Vector2 ShopSizeMin = new Vector2(800f, 770f);
    private Vector2 ShopSizeMax = new Vector2(800f, 1020f);
    /// <summary>
    /// Debounce flag for the ads button, set on press and cleared 0.5 s later by waitClick.
    /// </summary>
    private bool isClicked;
	/// <summary>
	/// The order matters: InitShopClothes must fill the grids before RefreshShopSuits and
	/// RefreshShop index them. FindChild yields null for a missing name, so the child names must
	/// match the hierarchy.
	/// </summary>
	void Start () {
		m_transform = transform;
        m_Button_Close = m_transform.FindChild ("Button_Close").gameObject;
        m_Animation_Close = m_Button_Close.GetComponent<UnityEngine.Animation>();
        addListener (m_Button_Close);
        m_ui.m_type = UIPopups.Shop;
        m_ui.m_UI = gameObject;
        GameMaster.instance.AddQuitUI(m_ui);

        m_Background = m_transform.FindChild("BackGround").gameObject;
        m_Paper = m_transform.FindChild("Paper").gameObject;
        m_Gold_Text = m_Paper.transform.FindChild("Gold_Text").GetComponent<Text>();

		m_Mark = m_transform.FindChild("Mark").gameObject;
		m_MarkAnim = m_Mark.GetComponent<SkeletonAnimation>();

		m_AdsPart=m_transform.FindChild("AdsPart");

        m_Button_Ads = m_transform.FindChild("Button_Ads").gameObject;
        m_Animaiton_Ads = m_Button_Ads.GetComponent<UnityEngine.Animation>();
        addListener(m_Button_Ads);

        m_AdsTimer = m_AdsPart.FindChild("AdsTimer").GetComponent<RectTransform>();
        m_Text_Ads = m_AdsPart.FindChild ("Text_Ads").GetComponent<Text> ();
        m_Text_AdsTime = m_AdsTimer.transform.FindChild("Text").GetComponent<Text>();
        m_Ads20 = m_AdsPart.FindChild("Ads20").gameObject;
        m_Ads30 = m_AdsPart.FindChild("Ads30").gameObject;
        m_Ads40 = m_AdsPart.FindChild("Ads40").gameObject;
        m_Item20 = m_AdsPart.FindChild("Item20").gameObject;
        m_Item30 = m_AdsPart.FindChild("Item30").gameObject;
        m_Item40 = m_AdsPart.FindChild("Item40").gameObject;
        m_Image20 = m_Item20.transform.FindChild("Item").gameObject;
        m_Image30 = m_Item30.transform.FindChild("Item").gameObject;
        m_Image40 = m_Item40.transform.FindChild("Item").gameObject;
        m_AdsReward = m_Button_Ads.transform.FindChild("AdsReward").gameObject;
        Image_Ads = m_Button_Ads.GetComponent<Image>();

        m_ShopClothHelper = m_transform.FindChild ("PlayerShow").GetComponent<ClothHelper> ();
		m_PlayerShowAnim = m_transform.FindChild ("PlayerShow").GetComponent<SkeletonAnimation> ();
		// When a one-shot animation ends, the handler returns track 0 to the looping victory pose.
		m_PlayerShowAnim.state.End += M_PlayerShowAnim_state_End;

        m_ShopPanel = m_transform.FindChild("Panel_Shop").gameObject;
        m_ShopScrollRect = m_ShopPanel.GetComponent<ScrollRect>();
        // Scrolling stays off until ItemsMoveIn has finished moving the items in.
        m_ShopScrollRect.vertical = false;
        m_ShopPart = m_ShopPanel.transform.FindChild("Items");
        m_ShopPartRect = m_ShopPart.GetComponent<RectTransform>();

        InitShopClothes();
        
        RefreshShopSuits();

		RefreshAdsTimer();

        RefreshShop();

		m_PlayerShowAnim.state.SetAnimation (3,"UI_RC",false);

        // Hides only the first four columns (j < 4) so that ItemsMoveIn can reveal them with their
        // move-in animation; the fifth column keeps its current active state.
        for (int i = 0; i < 3; i++)
        {
            for (int j = 0; j < 4; j++)
            {
                m_ClothSuits[i, j].SetActive(false);
            }
        }
        StartCoroutine (ItemsMoveIn ());
		// FadeFrom starts at alpha 0.01 and animates back to the current alpha over the given
		// time.
		iTween.FadeFrom (m_Background,0.01f,0.5f);
        iTween.FadeFrom(m_Paper, 0.01f, 0.5f);
        iTween.FadeFrom(m_AdsPart.gameObject, 0.01f, 0.6f);
		// With no video and no test mode, the button is tinted grey at 0.3 alpha and the
		// "_ShopAds" clip variant is used.
		if (Glb<Aux_UnityAndroid>.Inst.hasAdVideo (true) || M_Functions.isTestMod) {
            Image_Ads.color = Color.white;       
            isAdsReadyAnim = string.Empty;       
        } else {
            Image_Ads.color = new Color(0.4f,0.4f,0.4f,0.3f);       
            isAdsReadyAnim = "_ShopAds";
        }
		iTween.FadeFrom (m_Button_Ads.gameObject, 0.01f, 0.5f);
		iTween.FadeFrom (m_ShopPanel,0.01f,0.5f);
        iTween.FadeFrom(m_Button_Close, 0.01f, 0.5f);
        m_Animaiton_Ads.Play(M_Functions.Button_MoveIn + isAdsReadyAnim);
        m_Animaiton_Ads.wrapMode = WrapMode.Once;
        m_Animation_Close.Play(M_Functions.Button_MoveIn);
        m_Animation_Close.wrapMode = WrapMode.Once;
        StartCoroutine (InitSuit());
        CheckLanguage();
        StartCoroutine(checkAds());
    }

    /// <summary>
    /// Checks every 3 s. When the reward marker is hidden and a video has become available, it
    /// shows the marker, resets the button to 0.1 alpha, fades it up to 1, and replays the move-in
    /// clip without the suffix. It restarts itself after every check, and Unity stops it when the
    /// GameObject is deactivated.
    /// </summary>
    IEnumerator checkAds()
    {
        yield return new WaitForSeconds(3f);
        if (!m_AdsReward.activeInHierarchy && Glb<Aux_UnityAndroid>.Inst.hasAdVideo(true)) {
            m_AdsReward.SetActive(true);
            Color c = Color.white;
            c.a = 0.1f;
            Image_Ads.color = c;
            isAdsReadyAnim = string.Empty;
            iTween.Stop(m_Button_Ads.gameObject);
            iTween.FadeTo(m_Button_Ads.gameObject, 1f, 0.4f);
            m_Animaiton_Ads.Play(M_Functions.Button_MoveIn + isAdsReadyAnim);
            m_Animaiton_Ads.wrapMode = WrapMode.Once;
        }
        StartCoroutine(checkAds());
    }

    /// <summary>
    /// Waits until the end of the frame and then dresses the preview in the saved item for slots 1
    /// to 3. ESkin.Null + n relies on the skins following Null in enum order; for example, a saved
    /// index 2 for part 1 applies ESkin.Null+2 to ESlot.Null+1.
    /// </summary>
    IEnumerator InitSuit () {
		yield return new WaitForEndOfFrame ();
		for(int i=1;i<4;i++)
			m_ShopClothHelper.LChangeSkinBaseOnDynamicSkin (ESkin.Null + M_GameData.GetInstance ().GetUsedClothPartIndex (i), ESlot.Null + i);
	}

	/// <summary>
	/// Spine's TrackEntry.ToString returns the animation name. After "chi", "qingzhu" or "UI_RC"
	/// ends, track 0 switches to the looping "shengli_XH"; other endings, such as "UI_TC", change
	/// nothing.
	/// </summary>
	void M_PlayerShowAnim_state_End (Spine.AnimationState state, int trackIndex)
	{
		switch (state.GetCurrent (trackIndex).ToString ()) {
		case "chi":
			state.SetAnimation (0, "shengli_XH", true);
			break;
		case "qingzhu":
			state.SetAnimation (0, "shengli_XH", true);
			break;
		case "UI_RC":
			state.SetAnimation (0, "shengli_XH", true);
			break;
		default:
			break;
		}
	}

    /// <summary>
    /// Children whose names don't match are skipped. All fifteen names must be present, because
    /// RefreshShopSuits, RefreshAnItemState and ItemsMoveIn use every slot without a null check.
    /// </summary>
    void InitShopClothes()
    {
        foreach (Transform A in m_ShopPart)
        {
            switch (A.gameObject.name)
            {
                case "Item1_1":
                    m_ClothSuits[0, 0] = A.gameObject;
                    m_ItemManagers[0,0] = A.GetComponent<ShopItemManager>();
                    break;
                case "Item1_2":
                    m_ClothSuits[0, 1] = A.gameObject;
                    m_ItemManagers[0, 1] = A.GetComponent<ShopItemManager>();
                    break;
                case "Item1_3":
                    m_ClothSuits[0, 2] = A.gameObject;
                    m_ItemManagers[0, 2] = A.GetComponent<ShopItemManager>();
                    break;
                case "Item1_4":
                    m_ClothSuits[0, 3] = A.gameObject;
                    m_ItemManagers[0, 3] = A.GetComponent<ShopItemManager>();
                    break;
                case "Item1_5":
                    m_ClothSuits[0, 4] = A.gameObject;
                    m_ItemManagers[0, 4] = A.GetComponent<ShopItemManager>();
                    break;
                case "Item2_1":
                    m_ClothSuits[1, 0] = A.gameObject;
                    m_ItemManagers[1, 0] = A.GetComponent<ShopItemManager>();
                    break;
                case "Item2_2":
                    m_ClothSuits[1, 1] = A.gameObject;
                    m_ItemManagers[1, 1] = A.GetComponent<ShopItemManager>();
                    break;
                case "Item2_3":
                    m_ClothSuits[1, 2] = A.gameObject;
                    m_ItemManagers[1, 2] = A.GetComponent<ShopItemManager>();
                    break;
                case "Item2_4":
                    m_ClothSuits[1, 3] = A.gameObject;
                    m_ItemManagers[1, 3] = A.GetComponent<ShopItemManager>();
                    break;
                case "Item2_5":
                    m_ClothSuits[1, 4] = A.gameObject;
                    m_ItemManagers[1, 4] = A.GetComponent<ShopItemManager>();
                    break;
                case "Item3_1":
                    m_ClothSuits[2, 0] = A.gameObject;
                    m_ItemManagers[2, 0] = A.GetComponent<ShopItemManager>();
                    break;
                case "Item3_2":
                    m_ClothSuits[2, 1] = A.gameObject;
                    m_ItemManagers[2, 1] = A.GetComponent<ShopItemManager>();
                    break;
                case "Item3_3":
                    m_ClothSuits[2, 2] = A.gameObject;
                    m_ItemManagers[2, 2] = A.GetComponent<ShopItemManager>();
                    break;
                case "Item3_4":
                    m_ClothSuits[2, 3] = A.gameObject;
                    m_ItemManagers[2, 3] = A.GetComponent<ShopItemManager>();
                    break;
                case "Item3_5":
                    m_ClothSuits[2, 4] = A.gameObject;
                    m_ItemManagers[2, 4] = A.GetComponent<ShopItemManager>();
                    break;
                default:
                    break;
            }
        }

    }
    //你在ShopPart添加的一定是item.........没別的，
    void RefreshShopSuits()
    {
        // Converts the 0-based loop indices to the 1-based part and index that GetItemState and
        // M_GameData use. m_ItemState is a field shared with ClickAnItem and serves only as
        // scratch space here.
        for (int i = 0; i < 3; i++)
        {
            for (int j = 0; j < 5; j++)
            {
                m_ItemState = GetItemState(i + 1, j + 1);
                m_ClothSuits[i,j].GetComponent<ShopItemManager>().RefreshItem(m_ItemState);
            }
        }
    }

    /// <summary>
    /// Unlocked items are Used if they match the saved equipped index for the part, otherwise
    /// Normal. Locked items are ReadyToBuy if they match the pending pair, otherwise Locked.
    /// </summary>
    ShopItemState GetItemState(int i , int j)
    {
        ShopItemState currentItemState = ShopItemState.Empty;

        if (M_GameData.GetInstance().GetIsClothUnlocked(i, j))
        {
            if (j == M_GameData.GetInstance().GetUsedClothPartIndex(i))
            {
                currentItemState = ShopItemState.Used;
            }
            else
            {
                currentItemState = ShopItemState.Normal;
            }
        }
        else
        {
            // A locked fifth item (j == 5) skips this branch and stays Empty, so the ad-unlocked
            // items never become ReadyToBuy or Locked; for example, part 2 index 5 locked returns
            // Empty.
            if(j<5)
            {
                if (m_ItemReadyToBuy[0] == i && m_ItemReadyToBuy[1] == j)
                {
                    currentItemState = ShopItemState.ReadyToBuy;
                }
                else
                {
                    currentItemState = ShopItemState.Locked;
                }
            }
            
        }

        return currentItemState;

    }


    /// refresh spesific shop item object state
    void RefreshAnItemState(int Part, int PartIndex, ShopItemState newState)
    {
        // Takes 1-based values; a pair still holding the 100 sentinel must not reach this method.
        m_ClothSuits[Part-1, PartIndex-1].GetComponent<ShopItemManager>().RefreshItem(newState);
    }

	void addListener (GameObject m_obj)
	{
		// onDown fires on press rather than on release.
		EventTriggerListener.Get(m_obj).onDown = OnButtonDown;
	}

	void OnButtonDown (GameObject go)
	{
		if (go == m_Button_Close) {
			ShopMoveOut ();
        } else if ( go == m_Button_Ads)
        {
            // Presses within 0.5 s of the previous one are ignored.
            if (isClicked)
            {
                return;
            }
            isClicked = true;
            StartCoroutine(waitClick());
            AudioManager.GetInstance().PlayerAudio_UIButtonClick();
            // The same callback is passed as both the second and third arguments of showAdVideo,
            // so whichever of the two the ad layer invokes adds 20 gold. The reward popup only
            // appears when the current scene is the shop.
            System.Action showAdSucc = () =>
            {
                M_GameData.GetInstance().AddPlayerGold(20);
                if (M_GameData.GetInstance().m_CurrentScene == GameScenes.Shop)
                {
                    ShopManager1.instance.ShowRewardDiamonds(20);
                }
            };
            Glb<Aux_UnityAndroid>.Inst.showAdVideo(null, showAdSucc, showAdSucc);

            // In test mode the ad count, FinishAds and a 5-gold reward happen right after the
            // call, whether or not a video plays.
            if (M_Functions.isTestMod)          
            {
                M_GameData.GetInstance().AddAdsPlayTime();
                GameMaster.instance.FinishAds();
                M_GameData.GetInstance().AddPlayerGold(5);
                GameMaster.instance.ShowRewardDiamonds(5);
            }
        }
    }

    /// <summary>
    /// Refreshes the cached ad count, then the three reward icons, the counter text, the bar width
    /// and the marker. Icon thresholds: the first icon shows whenever part 1's fifth item is
    /// locked, the second when part 2's is locked and the count is 20 or more, the third when part
    /// 3's is locked and the count is 30 or more.
    /// </summary>
    public void RefreshAdsTimer () {
		CurrentAdsTime = M_GameData.GetInstance ().GetAdsPlayTimes ();
        if (!M_GameData.GetInstance().GetIsClothUnlocked(1,5))
        {
            m_Item20.SetActive(true);
        }
        else
        {
            m_Item20.SetActive(false);
        }
        if (!M_GameData.GetInstance().GetIsClothUnlocked(2, 5) && CurrentAdsTime>=20)
        {
            m_Item30.SetActive(true);
            m_Ads30.transform.FindChild("Text").gameObject.SetActive(false);
        }
        else
        {
            m_Item30.SetActive(false);
        }
        if (!M_GameData.GetInstance().GetIsClothUnlocked(3, 5) && CurrentAdsTime >= 30) {
            m_Item40.SetActive(true);
        } else {
            m_Item40.SetActive(false);
        }
        // Below 40 the bar shows the raw count; from 40 on it shows localized completion text.
        if (CurrentAdsTime < 40)
        {
            m_Text_AdsTime.text = CurrentAdsTime.ToString();
        } else {
            switch (Single.GetInstance().CheckGameLanguage())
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
        // GetTimerWidth also hides the milestone markers already passed, so this call has side
        // effects beyond the width.
        m_AdsTimer.sizeDelta =  new Vector2(GetTimerWidth(), 95);

        // Moves the marker to one of three x positions for results 1 to 3; 0 hides it, and any
        // other value leaves it as it is.
        switch (GameMaster.instance.CheckAdsSuitUnlock())
        {
            case 0:
                m_Mark.SetActive(false);
                break;
            case 1:
                m_Mark.SetActive(true);
                m_Mark.transform.localPosition = new Vector3(25f, -585f, 0f);
                break;
            case 2:
                m_Mark.SetActive(true);
                m_Mark.transform.localPosition = new Vector3(200f, -585f, 0f);
                break;
            case 3:
                m_Mark.SetActive(true);
                m_Mark.transform.localPosition = new Vector3(380f, -585f, 0f);
                break;
            default:
                break;
        }
    }

	/// <summary>
	/// Piecewise width of the progress bar. Worked values: count 10 gives 65+10×14.58 = 210.8;
	/// count 25 gives 392+5×120/9 ≈ 458.7; count 39 gives 567+9×115/9 = 682; 40 or more gives 780.
	/// Zero or less gives 65.
	/// </summary>
	float GetTimerWidth () {
        if (CurrentAdsTime >= 40)
        {
            m_Ads20.SetActive(false);
            m_Ads30.SetActive(false);
            m_Ads40.SetActive(false);
            return 780;        
        }
        if (CurrentAdsTime >= 30)
        {
            m_Ads20.SetActive(false);
            m_Ads30.SetActive(false);
            return 567+(CurrentAdsTime-30)*115f/9f;
        }
        if (CurrentAdsTime >= 20)
        {
            m_Ads20.SetActive(false);
            return 392+(CurrentAdsTime-20) * 120f / 9f;
        }
        if (CurrentAdsTime > 0)
        {
            return 65+CurrentAdsTime*14.58f;
        }
        return 65;
       
	}


	/// <summary>
	/// Expects "part_index", such as "2_3" → ClickAnItem(2, 3). Other shapes are ignored, and
	/// non-numeric parts make int.Parse throw. It returns early if called before Start has found
	/// the helper.
	/// </summary>
	public void ChangeSkin (string name) {
		if (m_ShopClothHelper == null) {
			return;
		}
        AudioManager.GetInstance().PlayerAudio_UIButtonClick();
		string[] text = name.Split (new string[] { "_" }, System.StringSplitOptions.RemoveEmptyEntries);
		if (text.Length == 2) {
			ClickAnItem (int.Parse (text [0]), int.Parse (text [1]));
        }
	}

    /// <summary>
    /// Updates the selection from the clicked item's current state and always previews that item on
    /// the character, even when it is locked. Nothing is written to saved data until BuyItem.
    /// </summary>
    void ClickAnItem(int Part,int PartIndex)
    {
        m_ItemState = GetItemState(Part, PartIndex);
        int oldPartindex = 100;
        switch (m_ItemState)
        {
            case ShopItemState.Used:
                // Clicking the equipped item only cancels any pending purchase.
                if (m_ItemReadyToBuy[0] != 100 && m_ItemReadyToBuy[1] != 100)
                {
                    RefreshAnItemState(m_ItemReadyToBuy[0], m_ItemReadyToBuy[1], ShopItemState.Locked);
                    m_ItemReadyToBuy[0] = 100;
                    m_ItemReadyToBuy[1] = 100;
                }
                break;

            case ShopItemState.Normal:
                // Equips an owned item: saves the new index, marks the previous one Normal and the
                // clicked one Used, and cancels any pending purchase.
                oldPartindex = M_GameData.GetInstance().GetUsedClothPartIndex(Part);
                M_GameData.GetInstance().SetUsedClothPartIndex(Part, PartIndex);
                RefreshAnItemState(Part, oldPartindex, ShopItemState.Normal);
                RefreshAnItemState(Part, PartIndex, ShopItemState.Used);
                if (m_ItemReadyToBuy[0] != 100 && m_ItemReadyToBuy[1] != 100)
                {
                    RefreshAnItemState(m_ItemReadyToBuy[0], m_ItemReadyToBuy[1], ShopItemState.Locked);
                    m_ItemReadyToBuy[0] = 100;
                    m_ItemReadyToBuy[1] = 100;
                }
                break;

            case ShopItemState.Locked:
                // A locked item becomes the single pending purchase; any previous pending item
                // returns to Locked first.
                int lastI = m_ItemReadyToBuy[0];
                oldPartindex = m_ItemReadyToBuy[1];
                if (oldPartindex!=100 && lastI!=100)
                {
                    
                    RefreshAnItemState(lastI, oldPartindex, ShopItemState.Locked);
                }
                m_ItemReadyToBuy[0] = Part;
                m_ItemReadyToBuy[1] = PartIndex;
                RefreshAnItemState(Part, PartIndex, ShopItemState.ReadyToBuy);
                break;

            case ShopItemState.ReadyToBuy:
                break;

            default:
                break;
        }

		// Previews the clicked item, then reapplies the saved items for the other two parts,
		// undoing earlier previews on those slots.
		m_ShopClothHelper.LChangeSkinBaseOnDynamicSkin (ESkin.Null + PartIndex, ESlot.Null + Part);
        
        for (int i = 1;i<4;i++)
        {
            if (i==Part) continue;
            m_ShopClothHelper.LChangeSkinBaseOnDynamicSkin(ESkin.Null + M_GameData.GetInstance().GetUsedClothPartIndex(i), ESlot.Null + i);
        }

        //playerShow player action
        int randomNum = Random.Range(0, 2);

        switch (randomNum)
        {
            case 0:
                m_PlayerShowAnim.state.SetAnimation(1, "chi", false);
                break;
            case 1:
                m_PlayerShowAnim.state.SetAnimation(2, "qingzhu", false);
                break;
            default:
                break;
        }

		// Redraws every item from GetItemState, which keeps the pending pair shown as ReadyToBuy.
		RefreshShop ();
	}

	/// <summary>
	/// Gold is checked before the name is parsed, so a short balance always spawns the warning
	/// prefab. The name uses a hyphen, as in "2-3", unlike the underscore in ChangeSkin.
	/// </summary>
	public void BuyItem (string name) {
        AudioManager.GetInstance().PlayerAudio_UIButtonClick();
        if (M_GameData.GetInstance().GetPlayerGold() < ItemPrice) {
            Object.Instantiate (LeakOfDiamond, new Vector3 (0, 70, 70), Quaternion.Euler(90,0,0));   
            return;         
        }

		string[] text = name.Split (new string[] { "-" }, System.StringSplitOptions.RemoveEmptyEntries);
		if (text.Length == 2) {
            int Part = int.Parse(text[0]);
            int PartIndex = int.Parse(text[1]);

            // Unlocks the item before deducting gold; for example, 250 gold and a price of 100
            // leaves 150. The RefreshShop that follows already shows the item as Normal because it
            // is unlocked but not yet equipped.
            M_GameData.GetInstance().SetClothUnlock(Part, PartIndex);
            M_GameData.GetInstance().AddPlayerGold(-ItemPrice);

            RefreshShop();


            // Equips the new purchase: the old item is redrawn as Normal, the new one as Used, and
            // the pending pair is cleared.
            int oldPartindex = M_GameData.GetInstance().GetUsedClothPartIndex(Part);

            M_GameData.GetInstance().SetUsedClothPartIndex(Part, PartIndex);

            RefreshAnItemState(Part, oldPartindex, ShopItemState.Normal);
            RefreshAnItemState(Part, PartIndex, ShopItemState.Used);
            AudioManager.GetInstance().PlayerAudio_laughter();

            m_ItemReadyToBuy[0] = 100;
            m_ItemReadyToBuy[1] = 100;

        }
	}

	/// <summary>
	/// Always previews ESkin.Pifu5 on the part's slot and punches the matching icon, whether or not
	/// the unlock succeeds. The thresholds are 20, 30 and 40 ads for parts 1, 2 and 3.
	/// </summary>
	public void UnlockAdsSuit (int Part) {
        AudioManager.GetInstance().PlayerAudio_UIButtonClick();
        int randomNum = Random.Range(0, 2);

        switch (randomNum)
        {
            case 0:
                m_PlayerShowAnim.state.SetAnimation(1, "chi", false);
                break;
            case 1:
                m_PlayerShowAnim.state.SetAnimation(2, "qingzhu", false);
                break;
            default:
                break;
        }
		m_ShopClothHelper.LChangeSkinBaseOnDynamicSkin (ESkin.Pifu5, ESlot.Null + Part);
        bool IsUnlockReady = false;
		switch (Part) {
		case 1:
			if (CurrentAdsTime >= 20) {
			    IsUnlockReady = true;
			}
            iTween.Stop(m_Image20);
            // Scale is reset before the punch so that repeated taps do not compound the scaling.
            m_Image20.transform.localScale = Vector3.one;
            iTween.PunchScale(m_Image20, Vector3.one * 1.05f, 0.8f);
			break;
		case 2:
			if (CurrentAdsTime >= 30) {
				IsUnlockReady = true;
			}
            iTween.Stop(m_Image30);
            m_Image30.transform.localScale = Vector3.one;
            iTween.PunchScale(m_Image30, Vector3.one * 1.05f, 0.8f);
            break;
		case 3:
			if (CurrentAdsTime >= 40) {
				IsUnlockReady = true;
			}
            iTween.Stop(m_Image40);
            m_Image40.transform.localScale = Vector3.one;
            iTween.PunchScale(m_Image40, Vector3.one * 1.05f, .8f);
            break;
		default:
			break;
		}
        if (IsUnlockReady)
        {
            // Unlocks only; the item becomes Normal and is not equipped. RefreshAdsTimer then
            // hides the now-unlocked ad icon.
            M_GameData.GetInstance().SetClothUnlock(Part, 5);
            RefreshAdsTimer(); //auto show the item
            RefreshAnItemState(Part, 5, ShopItemState.Normal);
        }
        RefreshShop();
    }

	/// <summary>
	/// Resizes the content rect, updates the gold text, sets the ads button look and reward marker
	/// from video availability, then redraws all fifteen items.
	/// </summary>
	public void RefreshShop () {
        if (M_GameData.GetInstance().GetIsClothUnlocked(1, 5) || M_GameData.GetInstance().GetIsClothUnlocked(2, 5) || M_GameData.GetInstance().GetIsClothUnlocked(3, 5)) {
            m_ShopPartRect.sizeDelta = ShopSizeMax;
        } else {
            m_ShopPartRect.sizeDelta = ShopSizeMin;
        }

        m_Gold_Text.text = M_GameData.GetInstance().GetPlayerGold().ToString();

		if (Glb<Aux_UnityAndroid>.Inst.hasAdVideo (true) || M_Functions.isTestMod) {
            m_AdsReward.SetActive(true);
            Image_Ads.color = Color.white;
            isAdsReadyAnim = string.Empty;
        } else {
            m_AdsReward.SetActive(false);
            Image_Ads.color = new Color(0.4f, 0.4f, 0.4f, 0.3f);
            isAdsReadyAnim = "_ShopAds";
        }
        RefreshShopSuits();
	}

	/// <summary>
	/// Reopens the shop after HideShop has deactivated it; the caller must reactivate the
	/// GameObject first, since coroutines cannot start on an inactive object. It re-registers the
	/// quit entry, resets the scroll content to y 325, re-hides the first four columns and restarts
	/// the three coroutines that deactivation stopped.
	/// </summary>
	public void ShopMoveIn () {

        GameMaster.instance.AddQuitUI(m_ui);

        m_ShopPart.localPosition = new Vector3(0f, 325f, 0f);
        CheckLanguage();
        RefreshAdsTimer();
        RefreshShop();
        m_PlayerShowAnim.state.SetAnimation (3, "UI_RC", false);
		m_PlayerShowAnim.timeScale = 1.0f;
		if (m_Mark.activeInHierarchy) {
			m_MarkAnim.state.SetAnimation (0, "XH", true);
			m_MarkAnim.timeScale = 1.0f;
		}
        for (int i=0;i<3;i++)
        {
            for(int j=0; j< 4;j++)
            {
                m_ClothSuits[i,j].SetActive(false);
            }
        }

        iTween.FadeTo (m_Background, 0.6f, 0.6f);
        iTween.FadeTo (m_Paper, 1f, 0.5f);
        iTween.FadeTo (m_AdsPart.gameObject, 1f, 0.5f);
        // The button's tint is faded rather than set, using the same grey at 0.3 alpha as Start
        // when no video is available.
        if (Glb<Aux_UnityAndroid>.Inst.hasAdVideo (true) || M_Functions.isTestMod) {
            iTween.FadeTo(m_Button_Ads.gameObject,iTween.Hash("r",1f,"g",1f,"b",1f,"a",1f,"time",0.5f));
            isAdsReadyAnim = string.Empty;
        } else {
            iTween.FadeTo(m_Button_Ads.gameObject, iTween.Hash("r", 0.4f, "g", 0.4f, "b", 0.4f,"a",0.3f,"time", 0.5f));
            isAdsReadyAnim = "_ShopAds";
        }
        iTween.FadeTo (m_ShopPanel,1f,0.5f);
        iTween.FadeTo(m_Button_Close, 1f, 0.5f);
        m_Animaiton_Ads.Play(M_Functions.Button_MoveIn  + isAdsReadyAnim);
        m_Animaiton_Ads.wrapMode = WrapMode.Once;
        m_Animation_Close.Play(M_Functions.Button_MoveIn);
        m_Animation_Close.wrapMode = WrapMode.Once;
        m_ShopScrollRect.vertical = false;
        StartCoroutine(ItemsMoveIn());
        StartCoroutine(InitSuit());
        StartCoroutine(checkAds());
    }

    /// <summary>
    /// After 0.5 s it activates the first four columns and starts their move-in; 1.05 s later it
    /// re-enables vertical scrolling.
    /// </summary>
    IEnumerator ItemsMoveIn()
    {
        yield return new WaitForSeconds(0.5f);
        for (int i = 0; i < 3; i++)
        {
            for (int j = 0; j < 4; j++)
            {
                m_ClothSuits[i, j].SetActive(true);
                m_ItemManagers[i, j].MoveIn();
            }
        }
        yield return new WaitForSeconds(1.05f);
        m_ShopScrollRect.vertical = true;

    }


	/// <summary>
	/// Refreshes the player's in-game skin, fades everything to 0.01 over 0.5 s and plays the exit
	/// animations. HideShop deactivates the object once the fade has had time to finish.
	/// </summary>
	public void ShopMoveOut () {

        AudioManager.GetInstance().PlayerAudio_UIButtonClick();
        GameMaster.instance.m_PlayerControl.RefreshSkin();

        iTween.FadeTo (m_Background, 0.01f, 0.5f);
        iTween.FadeTo(m_Paper, 0.01f, 0.5f);
        iTween.FadeTo (m_AdsPart.gameObject, 0.01f, 0.5f);
		iTween.FadeTo (m_Button_Ads.gameObject, 0.01f, 0.5f);
		iTween.FadeTo (m_ShopPanel,0.01f,0.5f);
        iTween.FadeTo(m_Button_Close, 0.01f, 0.5f);
        StartCoroutine (HideShop(0.5f));
		m_PlayerShowAnim.state.SetAnimation (4, "UI_TC", false);
		m_PlayerShowAnim.timeScale = 0.75f;
		if (m_Mark.activeInHierarchy) {
			m_MarkAnim.state.SetAnimation (1, "TC", false);
			m_MarkAnim.timeScale = 0.6f;
		}
        m_Animaiton_Ads.Play(M_Functions.Button_MoveOut + isAdsReadyAnim);
        m_Animaiton_Ads.wrapMode = WrapMode.Once;
        m_Animation_Close.Play(M_Functions.Button_MoveOut);
        m_Animation_Close.wrapMode = WrapMode.Once;
    }

    /// <summary>
    /// After the delay it unregisters the quit entry and returns any pending item to Locked, so
    /// reopening starts with no selection. Deactivating the object also stops checkAds.
    /// </summary>
    IEnumerator HideShop (float time) {
        yield return new WaitForSeconds(time);
        GameMaster.instance.RemoveQuitUI(m_ui);
        if (m_ItemReadyToBuy[0] != 100 && m_ItemReadyToBuy[1] != 100)
        {
            RefreshAnItemState(m_ItemReadyToBuy[0], m_ItemReadyToBuy[1], ShopItemState.Locked);
            m_ItemReadyToBuy[0] = 100;
            m_ItemReadyToBuy[1] = 100;
        }
        gameObject.SetActive(false);
	}

    void CheckLanguage()
    {
        // The language enum's integer value indexes AdsText, which holds three entries.
        int Lindex = (int) Single.GetInstance().CheckGameLanguage();
        m_Text_Ads.text = AdsText[Lindex];
    }
    /// <summary>
    /// Clears the ads button debounce 0.5 s after a press.
    /// </summary>
    IEnumerator waitClick()
    {
        yield return new WaitForSeconds(0.5f);
        isClicked = false;

    }
}

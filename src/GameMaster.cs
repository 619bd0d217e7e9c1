/*
 * Drives one play session of the main scene as a singleton component: Start reads the level and
 * mode from M_GameData and GameValues, finds the scene's UI, enemy creator and trap maker by name,
 * and creates the player. After that, m_GameState moves through Playing, LevelComplete or
 * LevelFail, ReadyToRePlay and WaitToStart as other scripts call StartPlay, ShowScore, LevelClear,
 * GameOver, PlayBack and PushStartButton. Score, pea count, revive flag and ad counters live here
 * and are reset together by ResetData or the PlayMore methods before a new round. Pausing and
 * resuming reach every enemy and trap through tag searches, while slow motion and knock-back act
 * directly on Time.timeScale and enemy positions. Before leaving for the shop or reloading the
 * scene, the ad counters and color index are written back to M_GameData and GameValues so the next
 * Start can restore them.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// Start looks up objects named EnemyCreator, TrapMaker, Text_Score, Level_Items, Game_Start,
/// Game_Success and Game_Fail, and the parent's children Canvas_Other, Canvas_Backgroud,
/// Canvas_Backgroud2 and GamePlane, so the scene must provide them under these names.
/// </summary>
public class GameMaster : MonoBehaviour {

	/// <summary>
	/// Set in Awake, so whichever GameMaster woke last is the one other scripts reach through
	/// GameMaster.instance.
	/// </summary>
	public static GameMaster instance = null;
	private Transform Canvas_Other;

    // 以下变量都是存储预制体和场景一些物件的变量 
	public GameObject GameBackground;				//游戏底版
	public GameObject LevelTarget;
	public GameObject Props;
	public GameObject Popup_Guide;
	public GameObject Popup_Skill;
	public GameObject Popup_Setting;
	public GameObject Canvas_OpenGift;
	public GameObject Canvas_Diamonds;
	public GameObject Canvas_TimeOut;
	public GameObject Canvas_SurvivalLock;
	public GameObject Canvas_Reward;
	public GameObject Canvas_Loading;
	public GameObject QuitGame;
	public GameObject ReviveSence;	
	public GameObject Canvas_Resume;
	public GameObject m_Player; 
	
	private GameObject m_Loading;

    private Transform m_transform;                  //GM的Transform组件

    private Text m_LevelText;                       //关卡进度文字
    private Text m_ScoreText;                       //关卡数字进度文字
	[HideInInspector]
	public int m_Scores = 0;                        //最新流哈得分数
    private AudioManager m_audioManager;            //游戏的音效管理器
    private Canvas_Diamonds m_DiamondsInGame;       //游戏中金币的持有者

    // 各类道具的变量
    private int PeaCount = 0;                           
    
    // 游戏控制的变量
    public bool isGuideRetry = false;

	private GameObject m_guide;
	private GameObject m_quitGame;

	/// <summary>
	/// Set by TryShowRevive. While it is non-null, GameOver leaves the fail screen to the revive
	/// popup and CheckAds holds back the interstitial.
	/// </summary>
	[HideInInspector]
	public GameObject m_reviveGame;
    [HideInInspector]
    public GameObject m_CurrentPlayer;              //场景中玩家的预制物体
    [HideInInspector]
    public TouchControl m_PlayerControl;            //玩家的控制脚本
    
    private GameObject m_gamePlane;                 // 游戏平面
	private GameObject BackGroundPaper1;
	private GameObject BackGroundPaper2;
	private GameObject DiamondsInGame;				//游戏中出现的钻石，是属于玩家的资源
	private GameObject m_SurvivalLock;

	// 各个界面的引入
	private GameObject Canvas_Start;
    private GameObject Canvas_Success;
	private GameObject Canvas_Fail;

    private Animation m_GameObjectContainerAnimation;    // GameObjectContainer(View的容器)的动画组件
    private Curtain m_Curtain;  						 // 给技能使用而存在的幕布
     
	private Image Image_Paper1;
	private Image Image_Paper2;

	private Game_Start m_GameStart;
	private Game_Success m_GameSuccess;
	private Game_Fail m_GameFail;	
	private LevelPicker m_LevelPicker;

	[HideInInspector]
    public EnemyCreator m_enemyCreator;              // 敌人场景的控制器
    [HideInInspector]
    public TrapMaker m_trapMaker;                    // 陷阱场景的控制器
    [HideInInspector]
    public bool isDiamondEnough = false;
    [HideInInspector]
    public bool isSurvivalLock;
    [HideInInspector]
    public bool isSurvivalMod;
    [HideInInspector]
    public bool isEnemyShield;

	/// <summary>
	/// Playing while a round runs; LevelClear sets LevelComplete and GameOver sets LevelFail;
	/// RePlayGame sets ReadyToRePlay, and PushStartButton then moves it to WaitToStart.
	/// </summary>
	public GameState m_GameState;                    // 游戏状态

	// 关卡数据
	private int m_maxLevel = 1;
	private int m_Level = 1;
	/// <summary>
	/// Points needed to clear a level. Every path sets it equal to m_Level, so level 7 needs 7
	/// points.
	/// </summary>
	private int m_target = 10;
	private int m_scoreToShow;
	private string deadCause;

	private GameObject[] m_traps;
	private GameObject[] m_props;

	/// <summary>
	/// Blocks a second replay or revive while one is being set up; PlayBack, PlayMore_Fail and
	/// ReviveGame set it, and StartPlay, LevelClear and GameOver clear it.
	/// </summary>
	private bool isReplaying;
	/// <summary>
	/// True after PlayBack(true) until waitToStart uses it to play the hand guide, then false
	/// again.
	/// </summary>
	private bool isPlayBack;
    
    // 流哈得分情况的界面颜色值 
	private Color Color_Score_NewScore = new Color(255f/255f, 253f/255f, 97f/255f, 255f/255f);
	private Color Color_Text_Survival_NewScore = new Color(255f/255f, 37f/255f, 88f/255f, 128f/255f);

    // 关卡升级过程中，不同关卡状态下界面的颜色变化
    private Color[] Color_Scores = new Color[5];
	/// <summary>
	/// Indexed by ColorIndex, 0 to 4; Start copies the first four at half alpha into Color_Scores,
	/// and the level text fades to these colors.
	/// </summary>
	private Color[] Color_Levels = new Color[]{
		new Color(115f/255f, 202f/255f, 150f/255f, 255f/255f), new Color(120f/255f, 190f/255f, 207f/255f, 255f/255f),//115,202,150//120,190,207
		new Color(176f/255f, 150f/255f, 211f/255f, 255f/255f), new Color(215f/255f, 154f/255f, 159f/255f, 255f/255f),
		new Color(187f/255f, 253f/255f, 255f/255f, 255f/255f)
	};

	// 关卡界面的背景色
	private Color[] Color_BackGround = new Color[]{
		new Color(180f/255f, 255f/255f, 198f/255f, 255f/255f), new Color(178f/255f, 241f/255f, 243f/255f, 255f/255f), 
		new Color(231f/255f, 208f/255f, 239f/255f, 255f/255f), new Color(245f/255f, 213f/255f, 209f/255f, 255f/255f), 
		new Color(245f/255f, 213f/255f, 209f/255f, 255f/255f)
	};

	/// <summary>
	/// ShowGuide overwrites these with live positions when a new guide step starts; _GuideDeadRetry
	/// and ResetGuideEnemy move the player, trap and enemy back to them.
	/// </summary>
	private Vector3 m_GuidePlayerPos = new Vector3(0f, 70f, 0f);					//新手指引中记录玩家方块的位置
	private Vector3 m_GuideEnemyPos = new Vector3(0f, 70f, 350f);					//新手指引中记录敌人的位置
	/// <summary>
	/// Vector3.zero means no trap position has been recorded, so _GuideDeadRetry leaves traps where
	/// they are.
	/// </summary>
	private Vector3 m_GuideTrapPos = Vector3.zero;									//新手指引中记录陷阱的位置
	/// <summary>
	/// StartPlay moves this left for levels of two or more digits, from x = 50 to x = -5.
	/// </summary>
	private Vector3 m_LevelTargetPos = new Vector3(10f,75f,110f);					//新手指引中过关目标文字的位置
	/// <summary>
	/// Highest guide step shown so far in this round; StartPlay resets it to 0 on levels above 1.
	/// </summary>
	private int GuideIndex = 0;
	
	/// <summary>
	/// Count of fresh (non-replay) starts, saved to M_GameData by OpenShop.
	/// </summary>
	private int PlayTime = 0;													// 玩家在游戏中游玩的时间
	
	/// <summary>
	/// Starts true, so methods that check it ignore presses until some SetButtonLock(false, …) call
	/// takes effect.
	/// </summary>
	private bool ButtonLock = true;									// 防止UI狂点的标志	

	// UI弹窗
	[HideInInspector]
	public ArrayList m_quitList = new ArrayList();
	/// <summary>
	/// Scratch values for Update's walk over m_quitList.
	/// </summary>
	private UIPopups m_type;
	private GameObject m_ui;

	/// <summary>
	/// False while a slow-motion effect is running; _SlowGame keeps lowering the time scale only
	/// while this stays false.
	/// </summary>
	private bool isSlowEnd = true;				//游戏中的时间是否减速结束

    // 击退怪物之后，怪物位置允许出现的范围
    private float minX = -280;
    /// <summary>
    /// Bounds of the area a knocked-back enemy may land in; BeatEnemiesBack clips each push along
    /// its own direction so x stays in [minX, maxX] and z in [minZ, maxZ].
    /// </summary>
    private float maxX = 280;
    private float minZ = -366;
    private float maxZ = 500;

    // 爆炸技能获取怪物的冲击方向的参数
    private Vector3 m_EnemyPos;
    private Vector3 m_BeatPos;
    /// <summary>
    /// Knock-back radius, 400 normally and 600 on revive; the longest push is 0.6 of it.
    /// </summary>
    private float Distance = 400f;
    /// <summary>
    /// Duration of the knock-back tween, multiplied for each enemy by the square root of its push
    /// length relative to the longest push.
    /// </summary>
    private float BeatBackTime = 2f;

    /// <summary>
    /// Tracks which font size is applied, so ShowScore changes fontSize only when the shown number
    /// crosses between 99 and 100.
    /// </summary>
    private bool isSmallSize = false;
    private bool isBossState = false;

	/// <summary>
	/// Shared index into Color_Levels, Color_Scores and Color_BackGround. ShowLevel sets it, and it
	/// is always 4 when the current stage is 1.
	/// </summary>
	[HideInInspector]
	public int ColorIndex = 1;									// 本局游戏的颜色索引值，从0到4其意义分别是“根据游戏目标关卡的流哈界面的颜色”
	/// <summary>
	/// Index used before the last change; ShowLevel avoids picking it again.
	/// </summary>
	private int lastColorIndex = 1;

#region  广告控制变量

	/// <summary>
	/// Set when IfAdsReady reports a reward video; the next fresh StartPlay resets NextRewardAds to
	/// 3 once that countdown has gone below zero.
	/// </summary>
	private bool isAdsShow;
	/// <summary>
	/// Per-round flag; StartPlay clears it on a fresh start, and SetRewardAdsPlayed sets it so
	/// IfAdsReady reports false for the rest of the round.
	/// </summary>
	private bool isAdsPlayed = false;
	/// <summary>
	/// Fresh starts left before a reward video may be offered; StartPlay counts it down, and
	/// SetRewardAdsPlayed resets it to 4.
	/// </summary>
	private int NextRewardAds = 4;
	[HideInInspector]
	public bool HasRevived = false;								// 游戏中是否已经复活
	/// <summary>
	/// Set once OpenShop begins, so repeated taps do not start a second scene load.
	/// </summary>
	private bool isTurnShop = false;
	/// <summary>
	/// Fresh starts left before CheckAds shows an interstitial; it resets to 5 after each one.
	/// </summary>
	private int NextInsertAds = 5;
#endregion

	/// <summary>
	/// Suit offered by the gift button, chosen by RefreshGiftSuit; IfGiftReady returns false while
	/// it is null.
	/// </summary>
	private SuitPair m_GiftSuit;
	private OpenGiftManager m_OpenGiftManager;					// 打开礼物的界面
	public Sprite[] NewProperties;
	/// <summary>
	/// Bumped on every SetButtonLock call; waitToSetLock applies only the call whose number is
	/// still current.
	/// </summary>
	private int lockIndex = 0;									// 设置Lock的变量
	/// <summary>
	/// True from ChangeScene until the scene reloads; PushStartButton and ChangeScene ignore calls
	/// while it is set.
	/// </summary>
	public bool isChanging = false;
	/// <summary>
	/// Read by delayResumeGame, which drops its delayed resume while this is true. This class only
	/// reads it.
	/// </summary>
	[HideInInspector]
    public bool isSdkCallBack = false;

	public Sprite IceEdge;
	/// <summary>
	/// Spine animation on GamePlane; Start and _ChangeScene play named animations on it.
	/// </summary>
	private SkeletonAnimation m_boxAnimation;

	/// <summary>
	/// Runs before any Start in the scene, so other scripts' Start methods can already use
	/// GameMaster.instance; it also turns off multi-touch and caps the frame rate at 45.
	/// </summary>
	void Awake()
    {
		Input.multiTouchEnabled = false;		// 不支持多点触控
		Application.targetFrameRate = 45;		// 设置游戏的帧率是45
		instance = this;
    }

    // 游戏初始化
	void Start()
    {
        // Must run first, because the level chosen below, the lock canvas and InitUI all branch on
        // isSurvivalMod and isSurvivalLock.
        CheckSurvivalMod();

		if(isSurvivalMod)
        {
            // 如果是流哈，就使用最大关卡数
            M_GameData.GetInstance().SetThisLevel(M_GameData.GetInstance().GetMaxLevel());
		}else if(GameValues.isLoadFromStage)
        {
            // 如果是来自关卡界面，就使用设置之后的关卡数
            M_GameData.GetInstance().SetThisLevel(M_GameData.GetInstance().GetLevelModLevel());
		};

        // 设置关卡开始的界面背景
		Single.GetInstance().UpdateGameObject(transform.parent.gameObject);

        // 将广告的参数读取到游戏中
		PlayTime = M_GameData.GetInstance().PlayTimes;
		// Restores the ad counters that OpenShop saved before leaving for the shop, so the counts
		// carry across scene loads.
		NextInsertAds = M_GameData.GetInstance().NextInsertAds;
		NextRewardAds = M_GameData.GetInstance().NextRewardAds;
        
        // 关卡分数的字体，在不同的游戏状态的时候使用
		for(int i=0; i<4; ++i)
		{
            // Score colors 0 to 3 are the level colors at alpha 0.5; index 4 gets its own blue
            // below.
            Color_Scores[i] = Color_Levels[i];
            Color_Scores[i].a = 0.5f;
        }
		Color_Scores[4] = new Color(35f/255f, 119f/255f, 167f/255f, 0.5f);	
        
		m_transform = transform;
		m_GameObjectContainerAnimation = m_transform.parent.GetComponent<Animation>();
		// Parent for the level-target label that StartPlay creates.
		Canvas_Other = m_transform.parent.FindChild("Canvas_Other");

		m_Level = M_GameData.GetInstance().GetThisLevel();
		m_maxLevel = M_GameData.GetInstance().GetMaxLevel();
		// The target tracks the level number, and the enemy creator is sized from it right away.
		m_target = m_Level;

		m_enemyCreator = GameObject.Find("EnemyCreator").GetComponent<EnemyCreator>();
		m_enemyCreator.SetEnemiesInLevel(m_target);

		m_trapMaker = GameObject.Find("TrapMaker").GetComponent<TrapMaker>();
        
        // 设置关卡分数
		m_ScoreText = GameObject.Find("Text_Score").GetComponent<Text>();
		m_ScoreText.text = string.Empty;
		m_LevelText = m_ScoreText.transform.parent.FindChild("Text_Level").GetComponent<Text>();

		BackGroundPaper1 = m_transform.parent.FindChild("Canvas_Backgroud").FindChild("BackGround_Survival1").gameObject;
		Image_Paper1 = BackGroundPaper1.GetComponent<Image>();
		BackGroundPaper2 = m_transform.parent.FindChild("Canvas_Backgroud2").FindChild("BackGround_Survival2").gameObject;
		Image_Paper2 = BackGroundPaper2.GetComponent<Image>();

		m_gamePlane = m_transform.parent.FindChild("GamePlane").gameObject;
		m_boxAnimation = m_gamePlane.GetComponent<SkeletonAnimation>();

		m_LevelPicker = GameObject.Find("Level_Items").GetComponent<LevelPicker>();

        // 引入音效管理器
		m_audioManager = AudioManager.GetInstance();

        // 引入各类界面
		Canvas_Start = GameObject.Find("Game_Start");
		Canvas_Success = GameObject.Find("Game_Success");
		Canvas_Fail = GameObject.Find("Game_Fail");
        
        // 引入各类界面的脚本文件
		m_GameStart = Canvas_Start.GetComponent<Game_Start>();
        m_GameSuccess = Canvas_Success.GetComponent<Game_Success>();
        m_GameFail = Canvas_Fail.GetComponent<Game_Fail>();
        // Success and fail screens start hidden; LevelClear and reviveFail turn them on.
        Canvas_Success.SetActive(false);
        Canvas_Fail.SetActive(false);

		// Curtain used by OpenCurtain and CloseCurtain for skills.
		m_Curtain = m_transform.parent.FindChild("Canvas_Backgroud2").FindChild("Curtain").GetComponent<Curtain>();

        // 关卡开始的时候停止生成敌人和陷阱
        StopCreateEnemyAndTrap();
        
        // 设置游戏的场景，在统计上做的设置
        M_GameData.GetInstance().m_CurrentScene = GameScenes.MainGame;
        
        // 场镜头拉近
		Single.GetInstance().ScreenZoomIn();

        // 刷新礼物的解锁内容
		RefreshGiftSuit();
        
        // 根据游戏加载的状态确定游戏初始化过程中，流哈的出现形式
		if(GameValues.isLoadFromShop)
		{
            //（从商店进入）
			GameValues.isLoadFromShop = false;
			// Coming back from the shop, the start screen slides in at once and the box plays "XH"
			// on track 1; InitUI then only sets colors.
			m_GameStart.moveIn();
			m_boxAnimation.state.SetAnimation(1, "XH", false);
		}else if(GameValues.isLoadFromStage)
		{
            //（从关卡界面进入）
			m_boxAnimation.state.SetAnimation(1, "RC", false);
		}else
		{
            //（游戏初始化）
			GameObject m_bk = Instantiate(GameBackground,new Vector3(0f,70f,70f),Quaternion.Euler(0f,-90f,0f)) as GameObject;
			// Only a fresh launch creates the background, which is handed to Single so other code
			// can reach it.
			Single.GetInstance().SetBackground(m_bk);
		};

        // 关卡是流哈的时候确定出现的形式
		if(isSurvivalMod)
		{
            // 设置关卡界面的文字坐标
			m_LevelText.transform.localRotation = Quaternion.identity;
            // In isSurvivalMod the score and level text are laid flat and the ice edge sprite
            // replaces the normal background.
            m_ScoreText.transform.localRotation = Quaternion.identity;

            // 设置关卡界面的背景
			m_transform.parent.FindChild("Canvas_Backgroud2").FindChild("Background").GetComponent<Image>().sprite = IceEdge;

			// 如果关卡不足30关，初始化锁住的界面
			if(isSurvivalLock)
			{
                // 从屏幕上部分出现锁住流哈模式的界面
				m_SurvivalLock = Instantiate(Canvas_SurvivalLock,new Vector3(0f,70f,70f),Quaternion.Euler(90f,0f,0f)) as GameObject;
			};
		};   
        
        // 初始化关卡界面
		StartCoroutine(InitUI());

        // 初始化玩家
		CreatePlayer();
	}
    
    // 初始化关卡界面
	IEnumerator InitUI()
	{
		// Runs as a coroutine so the from-stage path can be staged: hide everything, wait 0.4 s,
		// bring back the backgrounds or the lock canvas with a fade, set colors, wait 0.3 s,
		// rebuild the level picker, then slide in the start UI.
		if(GameValues.isLoadFromStage)
		{
            // 从关卡界面进入的时候

            // 隐藏对象            
			if(isSurvivalLock)
			{   
				if(m_SurvivalLock != null) m_SurvivalLock.SetActive(false);
			};
			m_LevelPicker.gameObject.SetActive(false);
            m_GameStart.gameObject.SetActive(false);           
            m_LevelText.gameObject.SetActive(false);
			BackGroundPaper1.SetActive(false);
			BackGroundPaper2.SetActive(false);
			m_transform.parent.FindChild("Canvas_Backgroud2").FindChild("Background").gameObject.SetActive(false);
						
			yield return new WaitForSeconds(0.4f);

			// 隐藏对象之后重新显示然后设置渐变		
            if(isSurvivalMod == false)
            {
                BackGroundPaper1.SetActive(true);
                BackGroundPaper2.SetActive(true);
            }else if(m_SurvivalLock != null)
			{
                m_SurvivalLock.SetActive(true);
                iTween.FadeFrom(m_SurvivalLock,0f,0.5f);
			};
			// GameValues.m_LastColorIndex is 100 when no color was saved; ShowLevel resets it to
			// 100 after use, so a saved color is reused only once.
			m_transform.parent.FindChild("Canvas_Backgroud2").FindChild("Background").gameObject.SetActive(true);
			
            // 切换界面，如果不是关卡切换，必须改变颜色
			if(GameValues.m_LastColorIndex != 100)
				ShowLevel(true,true);
			else
				ShowLevel(true,false);
			yield return new WaitForSeconds(0.3f);

            // 初始化关卡选择图片
            if(isSurvivalMod == false)
            {
                m_LevelPicker.gameObject.SetActive(true);
                m_LevelPicker.InitItems();
            }
            
            // 暂停按钮的状态
			m_GameStart.gameObject.SetActive(true);			
			m_GameStart.moveIn();	
			yield return new WaitForSeconds(0.2f);
		}else
		{
            // 不是从关卡切换进入游戏的时候
			if(isSurvivalMod)
			{
                // 是流哈的时候，不显示关卡选择界面以及背景
                BackGroundPaper1.SetActive(false);
				BackGroundPaper2.SetActive(false);
				// Survival rounds have no level picker or paper backgrounds, so they stay hidden
				// on the direct path too.
				m_LevelPicker.gameObject.SetActive(false);
			};

            // 是否需要改变颜色
			if(GameValues.m_LastColorIndex != 100)
				ShowLevel(true,true);
			else
				ShowLevel(true,false);
        };        
		// Keeps the method a valid coroutine on the branch that never waits.
		yield return 0;
	}
	/// <summary>
	/// Handles the Android back key by closing the topmost live popup in m_quitList or, when there
	/// is none, by acting on whichever main screen is showing.
	/// </summary>
	void Update() {
        // 监听到Android手机屏幕上的返回按键之后
		if (Input.GetKeyDown(KeyCode.Escape))
		{
            // 如果UI弹窗队列中没有元素的时候
			if(m_quitList.Count > 0)
			{
				// Walks from the newest entry back, so the most recently opened popup is closed
				// first.
				for (int i = m_quitList.Count - 1; i >= 0; --i) 
				{
					// A type not handled below is skipped, so the back key goes on to the next
					// older popup instead.
					m_type = ((QuitUI)m_quitList[i]).m_type;
					m_ui = ((QuitUI)m_quitList[i]).m_UI;

					// 如果有BUG发生，游戏就将刚才弹出的对象移除
					if(m_ui == null || m_ui.activeInHierarchy == false)
					{
						// Entries whose popup was destroyed or hidden are removed here, and the
						// loop moves on to the next older one.
						m_quitList.RemoveAt(i);
					}else
					{
                        // 如果游戏发生的场景是载入场景，就屏蔽滑动按钮

						// 其他情况，触发返回键的弹窗。
						if(m_type == UIPopups.Load_UI)
						{
							// Loading and ad-loading popups swallow the back key without closing
							// anything.
							return;
						}else if(m_type == UIPopups.LeakOfDiamonds)
						{
							m_ui.GetComponent<LeakOfDiamonds>().UIMoveOut();
                            return;
						}else if(m_type == UIPopups.AdsLoading){
                            // 广告显示的时候 也屏蔽滑动按钮
							return;
						}else if(m_type == UIPopups.AdsReward)
						{
							m_ui.GetComponent<RewardManager>().CloseReward();
							return;
                        }else if(m_type == UIPopups.Guide)
						{
							m_ui.GetComponent<GuideManager3>().ClosePopup();
                            return;
                        }else if(m_type == UIPopups.QuitGame)
						{
							m_ui.GetComponent<QuitGame>().MoveOutUI();
							return;
						}else if(m_type == UIPopups.Revive)
						{
							m_ui.GetComponent<ReviveManager>().CloseRevive();
							return;
						}else if(m_type == UIPopups.Setting)
						{
							m_ui.GetComponent<SettingManager>().ClosePopup();
							return;
						}else if(m_type == UIPopups.TimeOut)
						{
							m_ui.GetComponent<TimeOutManager>().ClosePopup();
							return;
                        }
					};
				}
			}else
			{
                // （队列为空）
                
                // 游戏的关卡界面（拉取）
                if(m_GameStart.gameObject.activeInHierarchy)
				{
					// 安卓返回按键，弹窗
					if(m_quitGame == null)
						m_quitGame = Instantiate(QuitGame,new Vector3(0f,70f,70f),Quaternion.Euler(90f,0f,0f)) as GameObject;
				}else
				{
                    // 游戏的关卡界面（游戏胜利）
					if(m_GameSuccess.gameObject.activeInHierarchy)
					{
						// Passed as a non-click, so PlayBack skips the ButtonLock check here.
						PlayBack(true, false);
					}else
					{
                        // 游戏的关卡界面（游戏失败）
						if(m_GameFail.gameObject.activeInHierarchy)
						{
							PlayBack(false, false);
						}
					}
				}
			}
		}
	}

    // 显示游戏当前数值（分数和关卡数）
	public void ShowScore()
	{
		// Reads the live score and computes the number to show: points left in level mode, raw
		// score in isSurvivalMod.
		m_Scores = GameValues.getScores();
        m_scoreToShow = m_Scores;

        // 如果不是流哈模式，就显示目标分数
		if(!isSurvivalMod)
		{
			// Clamped at zero; with target 10 and score 7 it shows 3, and with score 12 it shows
			// 0.
			m_scoreToShow = m_target - m_Scores >= 0 ? m_target - m_Scores : 0;
		};
        
        // 如果位数发生变化的时候，分数字体大小变化
		m_ScoreText.text = m_scoreToShow.ToString();
		// Three-digit numbers use font size 200 and smaller numbers 300, e.g. 100 switches to 200
		// and dropping back to 99 restores 300.
		if(m_scoreToShow > 99 && isSmallSize == false){
			m_ScoreText.fontSize = 200;
			isSmallSize = true;
		}else if(m_scoreToShow < 100 && isSmallSize == true){
			m_ScoreText.fontSize = 300;
			isSmallSize = false;
		}
        
        // 显示分数的变化动画
		ChangeScore();
        
        // 显示关卡变化的动画，如果过关了，就播放过关动画
		if(!isSurvivalMod && m_Scores >= m_target && m_GameState == GameState.Playing)
		{
			// Only while Playing; LevelClear also checks this, so score updates after the target
			// is reached do not clear the level twice.
			LevelClear();
		};
	}

    // 设置技能反转的状态
	public void setRoleRevese(bool isRevese)
	{
		// Keeps the reversal flag in step across GameValues, the player and every enemy currently
		// tagged "Enemy".
		GameValues.setRoleRevese(isRevese);
		m_PlayerControl.ReveseRole(isRevese);
		ReveseRole(isRevese);
	}

    // 技能反转的操作，改变玩家，敌人等对象的反转信息
	private void ReveseRole(bool TorF)
	{
		GameObject[] m_enemies;
		
		// Only objects present now are flipped; enemies spawned later are not touched by this
		// loop.
		m_enemies = GameObject.FindGameObjectsWithTag("Enemy");
		for(int i=0;i<m_enemies.Length;i++)
		{
			m_enemies[i].GetComponent<enmeyControl>().ReveseRole(TorF);
		};
	}

    // 开始游戏
	public void StartPlay(bool isReplay)
    {
		// Starts a round: re-enables touch, clears the reversal flag, restarts trap and enemy
		// production, zooms out and sets Playing.
		GameValues.IsTouchable = true;

		m_audioManager.StopCroon();
		GameValues.setRoleRevese(false);
		
		m_trapMaker.ShortMakerTimeAtStart();
		// 指引第一关需要指引文字出现
		if(m_Level == 1)
		{
			// On level 1 only enemy creation resumes here; trap creation stays as
			// StopCreateEnemyAndTrap left it.
			m_enemyCreator.PauseCreate(false);
		}else
		{
            // 不是第一关的时候，初始化各种对象
			GuideIndex = 0;
			m_GuideTrapPos = Vector3.zero;
            ResumeTrapAndEnemyCreate();
			// isFirstTrap is set only when this round has not used a revive.
			if(!HasRevived) m_trapMaker.isFirstTrap = true;			
		};
        
        // 重连的时候，以下动画不会播放
        ChangeLevelText(false);

        // 恢复  创建炸弹木箱  新出现几个陷阱的时间间隔： 1s 6s 10s
		isPlayBack = false;	
        m_trapMaker.SetLevelPause(false);
		Single.GetInstance().ScreenZoomOut();

		// From here on, ShowScore can trigger LevelClear and GameOver accepts a death.
		m_GameState = GameState.Playing;
		isReplaying = false;
        
		// 让关卡选择界面存在呼吸效果
		m_GameStart.StartPlay();

		// 初始化之前收集的豆子数目
		m_trapMaker.ResetPeaCount(PeaCount);
		m_audioManager.PlayStartMusic();

        // 颜文字动画播放
		if(m_Level < 10)
		{
			// Single-digit levels put the target label at x = 50 and longer numbers at x = -5.
			m_LevelTargetPos = new Vector3(50f,75f,110f);			
		}else
		{
			m_LevelTargetPos = new Vector3(-5f,75f,110f);
		}
		// The target label and the ad counters update only on a fresh start, not on a replay or
		// revive.
		if(!isReplay){	
            // 创建一个游戏目标过关提示的物体
			GameObject m_levelTarget = Instantiate(LevelTarget,m_LevelTargetPos,Quaternion.Euler(90f, 0f, 0f)) as GameObject;
			m_levelTarget.transform.SetParent(Canvas_Other);

            // 更新游戏的统计数据
			PlayTime++;
            // Each fresh start counts both ad counters down; after a reset to 5, CheckAds fires on
            // the fifth start.
            NextInsertAds--;
			NextRewardAds--;
			if(isAdsShow == true && NextRewardAds < 0)
            {
                isAdsShow = false;
                NextRewardAds = 3;
            }

            // 更新广告的状态
			isAdsPlayed = false;
		};		
		SkillCollectManager.instance.ShowEnergies();

        // 游戏开始的时候，创建钻石
		SkillCollectManager.instance.ShowEnergies();
		// The diamond counter is created once per round; PlayBack moves it out and clears the
		// reference so the next start makes a new one.
		if(m_DiamondsInGame == null){
			m_DiamondsInGame = (Instantiate(Canvas_Diamonds,new Vector3(0f, 70f, 70f),Quaternion.Euler(90f,0f,0f)) as GameObject).GetComponent<Canvas_Diamonds>();
			m_DiamondsInGame.transform.SetParent(transform.parent);
		};		
	}

    // 关卡分数闪烁动画
	private void ChangeScore()
	{
		// Restarts the color fade and punch-scale on the score text each time the score changes.
		StartCoroutine(ChangeColor());
	}

    // 关卡分数颜色过渡的动画
	IEnumerator ChangeColor()
	{
		// Stops running tweens and waits one frame before starting new ones, so rapid score
		// changes restart the effect rather than stacking it.
		iTween.Stop(m_ScoreText.gameObject);
		yield return 0;
	
        // 完成颜色的渐变动画
		m_ScoreText.color = Color_Scores[ColorIndex];
        // FadeFrom animates from the given yellowish color back to the ColorIndex score color just
        // assigned.
        iTween.FadeFrom(m_ScoreText.gameObject, iTween.Hash("r",206f/255f,"g",214f/255f,"b",107f/255f,"a",0.7f,"time",1.2f));
		
        // 完成透明度的变化动画
		m_ScoreText.transform.localScale = Vector3.one;
		iTween.PunchScale(m_ScoreText.gameObject, iTween.Hash("x",0.1,"y",0.1,"time",0.6f));
	}

    // 关卡序号颜色过渡的动画
	IEnumerator ChangeLevelColor(bool isFailIn)
	{
		// Fades the level text to the current ColorIndex color over one second after stopping any
		// running tween.
		iTween.Stop(m_LevelText.gameObject);
		yield return 0;
		iTween.FadeTo(m_LevelText.gameObject, iTween.Hash("r",Color_Levels[ColorIndex].r,"g",Color_Levels[ColorIndex].g,"b",Color_Levels[ColorIndex].b,"time",1f));
	}
	
    // 关卡通关开始
	public void LevelClear()
	{	
		// Only a round in progress can be cleared, so a clear after a failure or a second call is
		// ignored.
		if(m_GameState != GameState.Playing) return;

		isReplaying = false;
		m_GameState = GameState.LevelComplete;
		Canvas_Success.SetActive(true);
		m_GameSuccess.LevelComplete(m_Level);
        // The next level is stored right away, so a replay from the success screen starts at
        // m_Level + 1.
        M_GameData.GetInstance().SetThisLevel(m_Level + 1);

		// The unlocked maximum rises only when the next level is new and still below
		// SurvivalLevel; at m_Level 5 with max 5 it becomes 6 if 6 < SurvivalLevel.
		if(m_Level + 1 > m_maxLevel && m_Level + 1 < M_Functions.SurvivalLevel)
		{
			M_GameData.GetInstance().SetMaxLevel(m_Level + 1);
		};

        // 停止创建怪物的敌人

		StopCreateEnemyAndTrap();

		// 显示设置
		iTween.FadeTo(m_LevelText.gameObject, 0, 1f);
        iTween.FadeTo(m_ScoreText.gameObject, 0, 1f);

		// 结束的时候的移动
		m_PlayerControl.LevelClear();
		// Collected peas and all traps are removed; cleanTraps waits a frame before searching.
		m_trapMaker.CleanActivePeas();
		StartCoroutine(cleanTraps());

		// 重新刷新游戏中的技能buff
		SkillCollectManager.instance.ResetEnergy();
	}	
	
    // 关卡不通关开始
	public void GameOver(string strCause)
	{
        // The cause is stored even when the call is ignored, and calls are accepted in LevelFail
        // as well as Playing.
        deadCause = strCause;
		if(m_GameState != GameState.Playing && m_GameState != GameState.LevelFail)
		{
            return;
        };
		isReplaying = false;
		m_GameState = GameState.LevelFail;
		m_trapMaker.CleanActivePeas();
		StartCoroutine(cleanTraps());

		// 没有复活界面的时候直接失败
		if(m_reviveGame == null){
			// Without a revive popup the fail screen is shown at once; otherwise the revive popup
			// decides.
			reviveFail();
			return;
		}
	}

    // 监听到新纪录之后的闪烁动画
	public void ShowNewHighScore()
	{
		// Replaces any score animation with the new-record color and a punch, without restoring
		// the normal color.
		iTween.Stop(m_ScoreText.gameObject);
		m_ScoreText.color = Color_Score_NewScore;
		iTween.FadeTo(m_ScoreText.gameObject,iTween.Hash("r", Color_Score_NewScore.r, "g", Color_Score_NewScore.g, "b", Color_Score_NewScore.b, "a", Color_Score_NewScore.a,"time", 1.2f));
		m_ScoreText.transform.localScale = Vector3.one;
		iTween.PunchScale(m_ScoreText.gameObject, iTween.Hash("x",0.1,"y",0.1,"time",0.6f));
	}
	
    // 关卡失败
	public void reviveFail()
	{		
		// Shows the fail screen, moves enemies out, empties skill energy and fades the level text
		// to the current color.
		Canvas_Fail.SetActive(true);
		m_GameFail.LevelFail();

		// 关卡失败的时候冻结怪物
		ClearEnemies();

		// 重新刷新游戏中的技能buff
		SkillCollectManager.instance.ResetEnergy();
		StartCoroutine(ChangeLevelColor(true));
	}

    // 停止创建陷阱和怪物
	public void StopCreateEnemyAndTrap()
	{
		// Pauses both producers; Start, LevelClear and the pause paths call this so nothing spawns
		// between rounds.
		m_enemyCreator.PauseCreate(true);
		m_trapMaker.SetTrapPause(true);
	}

    // 清除游戏上生成的陷阱
	IEnumerator cleanTraps()
	{
		// Waits one frame, then sends every trap and lollipop out; for several tags the tagged
		// object is a child, so the call climbs to the parent holding the manager.
		yield return 0;
		m_traps = GameObject.FindGameObjectsWithTag("Trap");
		for(int i=0,j=m_traps.Length;i<j;i++)
		{
			m_traps[i].GetComponent<TrapManager>().MoveOut();
		};
		
		m_traps = GameObject.FindGameObjectsWithTag("Trap_Hammer");
		for(int i=0,j=m_traps.Length;i<j;i++)
		{
			m_traps[i].GetComponent<Trap_Hammer>().MoveOut();
		};
		
		m_traps = GameObject.FindGameObjectsWithTag("Trap_Thorn");
		for(int i=0,j=m_traps.Length;i<j;i++)
		{
			// Thorn-tagged objects sit three levels below their Trap_Pencil, tanks two levels and
			// hats one.
			m_traps[i].transform.parent.parent.parent.GetComponent<Trap_Pencil>().MoveOut();
		};
		
		m_traps = GameObject.FindGameObjectsWithTag("Trap_Tank");
		for(int i=0,j=m_traps.Length;i<j;i++)
		{
			m_traps[i].transform.parent.parent.GetComponent<Trap_Tank>().MoveOut();
		};
		
		m_traps = GameObject.FindGameObjectsWithTag("Trap_Car");
		for(int i=0,j=m_traps.Length;i<j;i++)
		{
			m_traps[i].GetComponent<Trap_Car>().MoveOut();
		};
		
		m_traps = GameObject.FindGameObjectsWithTag("CarWeapon");
		for(int i=0,j=m_traps.Length;i<j;i++)
		{
			m_traps[i].GetComponent<Trap_Car>().MoveOut();
		};

		m_traps = GameObject.FindGameObjectsWithTag("Trap_Hat");
		for(int i=0,j=m_traps.Length;i<j;i++)
		{
			m_traps[i].transform.parent.GetComponent<Trap_Hat>().HatMoveOut();
		};

		m_traps = GameObject.FindGameObjectsWithTag("Trap_Lighting");
		for(int i=0, j=m_traps.Length; i<j; ++i)
		{
			// Any exception from a lightning trap is swallowed, so the lollipops after it are
			// still cleaned.
			try{
				m_traps[i].GetComponent<Trap_LightningManager>().MoveOut();
			}catch{
			};
		};
		
		// Lollipop props carry the "Props" tag.
		m_props = GameObject.FindGameObjectsWithTag("Props");
		for(int i=0,j=m_props.Length;i<j;i++)
		{
			m_props[i].GetComponent<LollipopManager>().MoveOut();
		};
	}
    
    // 游戏失败的时候的重连操作
	public void PlayMore_Fail()
	{	
        // 如果是第一局，就提醒设置不再第一局
		if(GameValues.IsFirstLevel)
		{
			GameValues.IsFirstLevel = false;
		}

        // 如果正在游戏中或者正在重连场镜中，则无法满足条件
        if(isReplaying || m_GameState == GameState.Playing) return;
        
        // 设置游戏状态
		SetButtonLock(true,0f);
		// A replay after a failure clears the revive flag, peas, boss state, energy and score
		// before rebuilding the level.
		HasRevived = false;
        isReplaying = true;

        // 隐藏等级界面文字
		ShowLevel(true);
	
        // 点击按钮的音效
		m_audioManager.PlayerAudio_UIButtonClick();
        // 让怪物消失
		ClearEnemies();

        // 清除道具
		PeaCount = 0;
		m_trapMaker.ResetPeaCount(PeaCount);
		SetBossState(false);

        // 重新刷新游戏中的技能buff
		SkillCollectManager.instance.ResetEnergy();
		SkillCollectManager.instance.ShowEnergies();		

        // 重置游戏 分数重置
		GameValues.resetScore();

        // 重置界面
		m_GameFail.MoveOut();
		m_GameSuccess.MoveOut();
	
		// Level data is reloaded from M_GameData, so the failed level is replayed with the same
		// target.
		m_Level = M_GameData.GetInstance().GetThisLevel();
		m_maxLevel = M_GameData.GetInstance().GetMaxLevel();
		m_target = m_Level;

        // 场景中移动的敌人重置
		m_enemyCreator.SetEnemiesInLevel(m_target);
		CheckSurvivalMod();
		// A new player instance is created, and ReplayPlayer sends it to its start one frame
		// later.
		CreatePlayer();
        StartCoroutine(ReplayPlayer(false));

        // 重新设置一些游戏状态
		m_GameState = GameState.Playing;
		iTween.FadeTo(m_ScoreText.gameObject, 0f, 0.5f);
	}

	/// <summary>
	/// Delays FirstTouch by one frame after CreatePlayer; isRevive is passed through to the player
	/// control.
	/// </summary>
	IEnumerator ReplayPlayer(bool isRevive)
	{
		yield return 0;		
		m_PlayerControl.FirstTouch(false,true,isRevive);
	}
    
	/// <summary>
	/// One-argument form for UI buttons: it passes isFromClick = true, so ButtonLock applies.
	/// </summary>
	public void PlayBack(bool isSuccess)
    {
        PlayBack(isSuccess, true);
    }

    // 游戏重连
    public void PlayBack(bool isSuccess, bool isFromClick = false)
	{
		// Clicks are ignored while buttons are locked; the back-key path passes false and skips
		// this check.
		if(isFromClick && ButtonLock) return;
		if(GameValues.IsFirstLevel) GameValues.IsFirstLevel = false;
		// Ignored while a replay is already running or the game is waiting to start.
		if(isReplaying || m_GameState == GameState.WaitToStart) return;

        // Remembered so waitToStart can play the hand guide after returning from the success
        // screen.
        isPlayBack = isSuccess;

		// 隐藏金豆的显示
		ShowLevel(true);
	
		m_audioManager.PlayerAudio_UIButtonClick();
		isReplaying = true;

		// 让怪物消失
		ClearEnemies();

		// 重面界面: 作为关卡重置面板用的
		m_GameFail.MoveOut();
		m_GameSuccess.MoveOut();

		// After one second waitToRestart resets data and brings the player back, and RePlayGame
		// later sets ReadyToRePlay.
		StartCoroutine(waitToRestart(isSuccess));
        iTween.FadeTo(m_ScoreText.gameObject, 0f, 0.5f);

        // 通关旗子的颜色渐变
		StartCoroutine(ChangeLevelColor(false));

		// The in-round diamond counter leaves with this round; StartPlay creates a new one.
		if(m_DiamondsInGame != null)
        {
            m_DiamondsInGame.DiamondsMoveOut();
			m_DiamondsInGame = null;
		};
	}

    // 重连的时候，等待的时间
	IEnumerator waitToRestart(bool isSuccess)
	{
		// On failure a new player is created; on success the existing one plays its return
		// animation.
		yield return new WaitForSeconds(1f);
		ResetData();

        // 角色移动到起点
		if(!isSuccess)
		{
			CreatePlayer();
		}else
		{
			m_PlayerControl.PlayBack();
		}

        // 等待播放动画之后，才能进入关卡选择界面
		StartCoroutine(RePlayGame());
	}

    // 清除场景中的敌人
    public void ClearEnemies()
    {
        // Sends every tagged enemy out through its own MoveOut; entries are null-checked first.
        GameObject[] m_enemies;
		m_enemies = GameObject.FindGameObjectsWithTag("Enemy");

		for(int i=0,j=m_enemies.Length;i<j;i++)
		{
			if(m_enemies[i] != null)
			{
				m_enemies[i].GetComponent<enmeyControl>().MoveOut();
			}
        };
    }
	
    // 游戏回到菜单界面，那么程序的判断从ReadyToRePlay改成WaitToStart
	public void PlayMore_Succes()
	{
		// Like PlayMore_Fail, but it reuses the existing player and reads m_Level as already
		// advanced by LevelClear.
		if(GameValues.IsFirstLevel)
		{
			GameValues.IsFirstLevel = false;
		}
        if(isReplaying || m_GameState == GameState.Playing) return;

        // 设置游戏状态
		SetButtonLock(true,0f);
		HasRevived = false;

        // 获取关卡的参数设置
        m_Level = M_GameData.GetInstance().GetThisLevel();
		m_maxLevel = M_GameData.GetInstance().GetMaxLevel();

        // 清除当前页面的所有对象
		ShowLevel(true);	
		m_audioManager.PlayerAudio_UIButtonClick();
		isReplaying = true;
		PeaCount = 0;
		m_trapMaker.ResetPeaCount(PeaCount);
		SetBossState(false);
		SkillCollectManager.instance.ResetEnergy();
		SkillCollectManager.instance.ShowEnergies();
        
        // 重置玩家所在场景
		ClearEnemies();
		GameValues.resetScore();
		m_GameFail.MoveOut();
		m_GameSuccess.MoveOut();

        // 获取当前的游戏关卡信息
		m_target = m_Level;

		m_enemyCreator.SetEnemiesInLevel(m_target);
		CheckSurvivalMod();
		// The existing player's animation is reset and it is placed back at its start, with no new
		// instance.
		m_PlayerControl.RestAnimaiton();

        // 复位角色的位置
		m_PlayerControl.FirstTouch(true,false,false);

        // 复位游戏状态
		m_GameState = GameState.Playing;

        // 检查流哈模式，并且显示等级
		CheckSurvivalMod();
		// Called after the second CheckSurvivalMod, so the label matches the mode the stored stage
		// now gives.
		ChangeTextLevel();

        // 等级闪烁
		iTween.FadeTo(m_ScoreText.gameObject, 0f, 0.5f);
	}
	
    // 游戏再次开始进入菜单
	IEnumerator RePlayGame()
	{
		// Half a second after waitToRestart, PushStartButton becomes usable.
		yield return new WaitForSeconds(0.5f);
		m_GameState = GameState.ReadyToRePlay;
	}

    // 重连游戏，完成关卡界面复位，并且启动游戏
	public void PushStartButton()
	{
		// Ignored during a scene change, and acts only from ReadyToRePlay; it moves to WaitToStart
		// and locks buttons.
		if(isChanging) return;

		if(m_GameState == GameState.ReadyToRePlay)
		{
			m_GameState = GameState.WaitToStart;
			SetButtonLock(true,0f);
		}
	}
    
	/// <summary>
	/// Steps back one level on the start screen; does nothing on level 1, while locked, or when the
	/// start screen reports it is not ready to turn.
	/// </summary>
	public void PlayExLevel()
	{
		if(ButtonLock) return;
		if(m_GameStart.GetIsReadyToTurn(false) == false) return;

		if(m_Level > 1){
			M_GameData.GetInstance().SetThisLevel(m_Level - 1);
		}else
		{
			return;
		};

        // Going from level 2 to level 1 turns the guide light on; PlayNextLevel turns it off.
        if(m_Level == 2){
			m_GameStart.ShowGuideLight(true);
		}
		
		m_audioManager.PlayerAudio_UIButtonClick();
		ResetData();
		m_LevelPicker.TurnExLevel();
	}
	
    // 进入下一个关卡
	public void PlayNextLevel()
	{        
		// Steps forward one level on the start screen; in isSurvivalMod it only stores
		// SurvivalLevel and returns without turning.
		if(ButtonLock) return;
		if(m_GameStart.GetIsReadyToTurn(true) == false) return;

		if(isSurvivalMod)
		{
			M_GameData.GetInstance().SetThisLevel(M_Functions.SurvivalLevel);
			return;
		}

        // 请求的关卡数超过游戏的最大数
		if(M_Functions.isTestMod == false && m_Level + 1 > M_GameData.GetInstance().GetMaxLevel()){
			return;
		}

		// From here, m_Level + 1 is at most the stored maximum, unless isTestMod is on.
		m_audioManager.PlayerAudio_UIButtonClick();
        M_GameData.GetInstance().SetThisLevel(m_Level + 1);
		m_GameStart.ShowGuideLight(false);
		ResetData();
		m_LevelPicker.TurnNextLevel();
	}

	/// <summary>
	/// Clears round state and reloads level, max level and target from M_GameData, then refreshes
	/// the label and button colors; callers store the new level in M_GameData first.
	/// </summary>
	private void ResetData()
	{
		GameValues.resetScore();
		HasRevived = false;
		PeaCount = 0;
		m_trapMaker.ResetPeaCount(PeaCount);
		// The pea index in M_GameData restarts at 0 along with the local PeaCount.
		M_GameData.GetInstance().SetPeaIndex(0);
		isEnemyShield = false;
		SetBossState(false);
		m_GameSuccess.MoveOut();
		
		m_Level = M_GameData.GetInstance().GetThisLevel();
		m_maxLevel = M_GameData.GetInstance().GetMaxLevel();
		m_target = m_Level;

		m_enemyCreator.SetEnemiesInLevel(m_target);
		CheckSurvivalMod();
		ChangeTextLevel();
		m_GameStart.ResetLevelButton(ColorIndex);
		// One second later waitToStart resets the start screen.
		StartCoroutine(waitToStart());
	}

    // 禁用关卡切换
	IEnumerator waitToStart()
	{
        // 等待一下
        yield return new WaitForSeconds(1f);
		// Resets the start screen after the one-second wait; after a success replay it also shows
		// the hand, waits 0.6 s, then starts the guide move.
		m_GameStart.ResetLevel();
        
        // 演示模式等待1秒显示动画
		if(isPlayBack)
		{
			m_GameStart.StartShowHand();
			yield return new WaitForSeconds(0.6f);
			m_GameStart.StartGuideMove();
			isPlayBack = false;
        };
	}

    // 点击设置按钮
	public void OpenSettingPopup(){
		// Ignored while buttons are locked; the popup is parented to the scene container and
		// centered.
		if(ButtonLock) return;
		m_audioManager.PlayerAudio_UIButtonClick();
		GameObject m_setting = Instantiate(Popup_Setting,Vector3.zero,Quaternion.Euler(90f,0f,0f)) as GameObject;
		m_setting.transform.SetParent(m_transform.parent);
		m_setting.transform.localPosition = Vector3.zero;
	}

    // 指引角色只有第一关卡是游戏的时候修改
	public void TryGuide(int index,float waitTime)
	{
		// Guides run only on level 1; other levels ignore the request.
		if(m_Level == 1) StartCoroutine(ShowGuide(index,waitTime));
	}
	
    // 指引功能首先暂停游戏所有对象的移动，触发指引页面的出现，
    // 然后其位置如果超过下标，就让获取现在的场景情况创建指引
	IEnumerator ShowGuide(int index,float waitTime)
	{
		// Waits waitTime seconds, then shows the guide only if the round is still Playing and,
		// during a guide retry, only for the step being retried.
		yield return new WaitForSeconds(waitTime);
	
		if(m_GameState == GameState.Playing && (isGuideRetry == false || GuideIndex == index))
		{
			PauseGameMove();
			m_guide = Instantiate(Popup_Guide, new Vector3(0f, 70f, 70f), Quaternion.Euler(90f,0f,0f)) as GameObject;
			m_guide.GetComponent<GuideManager3>().initGuide(index);
			// Positions are captured only the first time a step appears, so a retry restores the
			// layout from when that step was first shown.
			if(index > GuideIndex)
			{
                // 指引序号之后发生变化
				GuideIndex = index;
                m_GuidePlayerPos = m_CurrentPlayer.transform.position;
				m_GuideEnemyPos = GameObject.FindGameObjectWithTag("Enemy").transform.position;
				if(GuideIndex == 1)
				{
					// sqrMagnitude under 10000 means the two are closer than 100 units, e.g. 60
					// units apart gives 3600; such a crowded layout is replaced with fixed spots.
					if((m_GuideEnemyPos - m_GuidePlayerPos).sqrMagnitude < 10000f)
					{
						m_GuidePlayerPos=new Vector3(0f,70f,0f); 
						m_GuideEnemyPos=new Vector3(0f,70f,350f);
					};
				}else if(GuideIndex == 2)
				{
					// Only the height of the trap position is kept when the layout is crowded; x
					// and z are reset to 0.
					m_GuideTrapPos = GameObject.FindGameObjectWithTag("Trap").transform.position;

					if((m_GuidePlayerPos - m_GuideTrapPos).sqrMagnitude < 10000f || (m_GuideEnemyPos - m_GuideTrapPos).sqrMagnitude < 10000f || (m_GuideEnemyPos - m_GuidePlayerPos).sqrMagnitude < 10000f)
					{
						m_GuideTrapPos.x = 0f;m_GuideTrapPos.z = 0f;
						m_GuidePlayerPos = new Vector3(100f, m_GuidePlayerPos.y, 200f);
						m_GuideEnemyPos = new Vector3(50f, m_GuideEnemyPos.y, -150f);
					};
				};
			};
		}
	}

    // 停止显示展现指引的界面
	public void QuitGuide()
	{
		// Closes the guide popup when one exists.
		if(m_guide != null)
		{
            m_guide.GetComponent<GuideManager3>().ClosePopup();
        }
	}
	
    /// <summary>
    /// Set by GuideDeadRetry and cleared by ResumeGameMove, so only one retry runs until play
    /// resumes.
    /// </summary>
    private bool isRetrying = false;
    
    // 检测指引是否失败，倒数1秒之后各个对象回到原位，
    // 游戏继续进行，前2个指引都会延续到 敌人秒了之后才会消息
	public void GuideDeadRetry(float time = 0f)
	{
		// A second death during a retry is ignored until ResumeGameMove clears isRetrying.
		if(isRetrying) return;
		isRetrying = true;
		StartCoroutine(_GuideDeadRetry(time));
	}
	IEnumerator _GuideDeadRetry(float time)
	{
		// A zero or negative time restores positions in the same frame.
		if(time > 0f)
        {
            yield return new WaitForSeconds(time);
        }

		m_CurrentPlayer.transform.position = m_GuidePlayerPos;
		// The first object tagged "Trap" is moved back, but only after step 2 recorded a trap
		// position.
		if(m_GuideTrapPos != Vector3.zero)
        {
            GameObject.FindGameObjectWithTag("Trap").transform.position = m_GuideTrapPos;
		}

		// Step 2 shows its guide again after one second, other steps after 0.1 s.
		if(GuideIndex == 2)
        {
            TryGuide(GuideIndex,1f);
		}else
		{
			TryGuide(GuideIndex,0.1f);
		};
	}

    // 游戏指引的怪物行动可以在场景中出现
	public void ResetGuideEnemy()
	{
		// Puts the first tagged enemy back at its recorded guide spot, re-enables its collider and
		// keeps it paused.
		GameObject m_guideEnemy = GameObject.FindGameObjectWithTag("Enemy");
		m_guideEnemy.transform.position = m_GuideEnemyPos;
		m_guideEnemy.GetComponent<BoxCollider>().enabled = true;
		m_guideEnemy.GetComponent<enmeyControl>().SetPauseGame(true);
	}

	/// <summary>
	/// Counts the pea here and lets the pea play its own collect handling.
	/// </summary>
	public void AddPea(GameObject m_pea)
	{
		PeaCount ++;
		m_pea.GetComponent<PeasManager>().CollectPea();
	}

    // 获得一个标志，以此触发获得道具的显示状态
	public void RecoverProp(GameObject m_prop)
	{
		// Hands the prop back to the trap maker's pea list.
		m_trapMaker.ReListPea(m_prop);
	}
    
	/// <summary>
	/// Only while Playing: spends three peas, updates the trap maker's count and spawns a lollipop
	/// at the bottom of the field.
	/// </summary>
	public void CreateAProp()
	{
		if(m_GameState == GameState.Playing)
		{
            // 每增加3颗豆子就增加一个额外的道具
			PeaCount -= 3;
			m_trapMaker.ResetPeaCount(PeaCount);
			
			// Integer Random.Range excludes the upper bound, so the target x is in -250..249 and z
			// in -200..299.
			Vector3 m_PropPos = new Vector3(Random.Range(-250,250),73f,Random.Range(-200,300));
			GameObject m_props = Instantiate(Props,new Vector3(0f,73f,-380f),Quaternion.Euler(90f, 0f, 0f)) as GameObject;
			m_props.GetComponent<LollipopManager>().InitLollipop(m_PropPos);
		}
	}

    /// <summary>
    /// Freezes everything driven by scaled time; ResumeGame restores the scale the caller saved.
    /// </summary>
    public void PauseGameTime()
    {
        Time.timeScale = 0f;
    }

    public void ResumeGame(float m_origTimeScale)
    {
        Time.timeScale = m_origTimeScale;
    }
    
    /// <summary>
    /// Pauses both producers without touching objects already on the field.
    /// </summary>
    private void PauseTrapAndEnemyCreate()
    {
        m_trapMaker.SetTrapPause(true);
        m_enemyCreator.PauseCreate(true);
    }

    public void ResumeTrapAndEnemyCreate()
    {
        m_trapMaker.SetTrapPause(false);
		m_enemyCreator.PauseCreate(false);
    }

    public void PauseEnemyMove()
    {
        GameObject[] m_enemies;
		m_enemies = GameObject.FindGameObjectsWithTag("Enemy");
        
        for(int i=0,j=m_enemies.Length;i<j;i++)
        {
            m_enemies[i].GetComponent<enmeyControl>().SetPauseGame(true);
        }
    }

    public void ResumeEnemyMove()
    {
        GameObject[] m_enemies;
		m_enemies = GameObject.FindGameObjectsWithTag("Enemy");

		for(int i=0,j=m_enemies.Length;i<j;i++)
        {
            m_enemies[i].GetComponent<enmeyControl>().SetPauseGame(false);
        }
    }

    /// <summary>
    /// Freezes the player, every enemy and every trap type by tag, then stops trap and enemy
    /// production; waitToResumeGame undoes each part.
    /// </summary>
    public void PauseGameMove()
    {
        // 游戏中暂停
        m_PlayerControl.SetPauseGame(true);

        GameObject[] m_traps;
		m_traps = GameObject.FindGameObjectsWithTag("Enemy");

		for(int i=0,j=m_traps.Length;i<j;i++)
        {
            m_traps[i].GetComponent<enmeyControl>().SetPauseGame(true);
        }

        m_traps = GameObject.FindGameObjectsWithTag("Trap");
        for (int i = 0, j = m_traps.Length; i < j; ++i)
        {
            m_traps[i].GetComponent<TrapManager>().SetPauseGame(true);
        };

        m_traps = GameObject.FindGameObjectsWithTag("Trap_Hammer");
        for(int i=0, j=m_traps.Length; i<j; ++i)
        {
            m_traps[i].GetComponent<Trap_Hammer>().SetPauseGame(true);
        };

        m_traps = GameObject.FindGameObjectsWithTag("Trap_Lighting");
        for(int i=0, j=m_traps.Length; i<j; ++i)
        {
            Debug.Log(m_traps[i].name);
            m_traps[i].GetComponent<Trap_LightningManager>().SetPauseGame(true);
        };

        m_traps = GameObject.FindGameObjectsWithTag("Trap_Tank");
        for (int i = 0, j = m_traps.Length; i < j; ++i)
        {
            // Tank and hat tags sit on children, so the call climbs to the parent that holds the
            // controller.
            m_traps[i].transform.parent.parent.GetComponent<Trap_Tank>().SetPauseGame(true);
        };

		m_traps = GameObject.FindGameObjectsWithTag("Trap_Car");
		for (int i = 0, j = m_traps.Length; i < j; ++i){
			m_traps[i].GetComponent<Trap_Car>().SetPauseGame(true);
		};

		m_traps = GameObject.FindGameObjectsWithTag("CarWeapon");
		for (int i = 0, j = m_traps.Length; i < j; ++i){
			m_traps[i].GetComponent<Trap_Car>().SetPauseGame(true);
		};

		m_traps = GameObject.FindGameObjectsWithTag("Trap_Hat");
		for (int i = 0, j = m_traps.Length; i < j; ++i)
        {
			m_traps[i].transform.parent.GetComponent<Trap_Hat>().SetPauseGame(true);
		};

		PauseTrapAndEnemyCreate();
	}

	/// <summary>
	/// Only while Playing and not paused through Single; the player moves again at once, everything
	/// else 0.5 s later.
	/// </summary>
	public void ResumeGameMove()
	{
        // 游戏恢复
		if(instance.m_GameState == GameState.Playing && Single.GetInstance().isPauseGame == false)
		{
			isGuideRetry = false;
			isRetrying = false;
            // Clearing isGuideRetry and isRetrying here allows the next guide and the next guide
            // retry.
            m_PlayerControl.SetPauseGame(false);

            // 等待一段时间之后才能活动
            StartCoroutine(waitToResumeGame(0.5f));
		}
	}

    /// <summary>
    /// Unfreezes only the player, and only while Playing.
    /// </summary>
    public void ResumePlayerMove()
    {
        if(instance.m_GameState == GameState.Playing)
		{
			m_PlayerControl.SetPauseGame(false);
        }        
    }

	/// <summary>
	/// Checks Single's pause flag again after the wait, so a pause that began during the half
	/// second keeps everything frozen.
	/// </summary>
	IEnumerator waitToResumeGame(float time)
	{
		yield return new WaitForSeconds(time);
		
		// 当重用最后一颗炸弹的时候（游戏状态是非关闭状态）
		// 会调用这个接口，导致第一关游戏会继续往下进行
		if(Single.GetInstance().isPauseGame == false)
		{
            // 怪物重连开始移动
			GameObject[] m_traps;
			// Unpauses in the same order PauseGameMove paused, ending with trap and enemy
			// production.
			m_traps = GameObject.FindGameObjectsWithTag("Enemy");
			
			for(int i=0,j=m_traps.Length;i<j;i++)
			{
				m_traps[i].GetComponent<enmeyControl>().SetPauseGame(false);
			};

            // 陷阱
            m_traps = GameObject.FindGameObjectsWithTag("Trap");
            for (int i = 0, j = m_traps.Length; i < j; ++i)
            {
                m_traps[i].GetComponent<TrapManager>().SetPauseGame(false);
            };

            // 锤子
            m_traps = GameObject.FindGameObjectsWithTag("Trap_Hammer");
            for (int i = 0, j = m_traps.Length; i < j; ++i)
            {
                m_traps[i].GetComponent<Trap_Hammer>().SetPauseGame(false);
            };

            // 闪电鱼
            m_traps = GameObject.FindGameObjectsWithTag("Trap_Lighting");
            for (int i = 0, j = m_traps.Length; i < j; ++i)
            {
                m_traps[i].GetComponent<Trap_LightningManager>().SetPauseGame(false);
            };

            // 坦克
            m_traps = GameObject.FindGameObjectsWithTag("Trap_Tank");
            for (int i = 0, j = m_traps.Length; i < j; ++i)
            {
                m_traps[i].transform.parent.parent.GetComponent<Trap_Tank>().SetPauseGame(false);
            };

            // 小车
			m_traps = GameObject.FindGameObjectsWithTag("Trap_Car");
			for (int i = 0, j = m_traps.Length; i < j; ++i){
				m_traps[i].GetComponent<Trap_Car>().SetPauseGame(false);
            };

			m_traps = GameObject.FindGameObjectsWithTag("CarWeapon");
			for (int i = 0, j = m_traps.Length; i < j; ++i){
				m_traps[i].GetComponent<Trap_Car>().SetPauseGame(false);
			};

			m_traps = GameObject.FindGameObjectsWithTag("Trap_Hat");
			for (int i = 0, j = m_traps.Length; i < j; ++i)
            {
				m_traps[i].transform.parent.GetComponent<Trap_Hat>().SetPauseGame(false);
			};
			
			ResumeTrapAndEnemyCreate();
		}
	}
    
    /// <summary>
    /// Default slow-motion: rate 4, recovery without waiting, no extra hold.
    /// </summary>
    public void SlowGame()
    {
        SlowGame(4f, false, 0f);
    }

    public void SlowGame(float slowTime, bool isWait)
    {
        SlowGame(slowTime, isWait, 0f);
    }

	/// <summary>
	/// Flags the slow-motion as running and starts the frame-by-frame ramp down; EndSlowGame can
	/// cut it short at any point.
	/// </summary>
	public void SlowGame(float slowTime, bool isWait, float waitTime)
	{
        // 减速触发
		isSlowEnd = false;
        isSlowing = true;
        isWaitType = isWait;

        // 启动一个协程，做游戏的减速处理
		StartCoroutine(_SlowGame(slowTime, waitTime));
    }

    /// <summary>
    /// Cancels any slow-down still running and ramps time back up at the given rate.
    /// </summary>
    public void EndSlowGame(float slowTime)
    {
        // 减速结束
        isSlowEnd = true;
        isSlowing = false;
        isWaitType = false;
        StartCoroutine(_ReBackGame(slowTime));
    }

    /// <summary>
    /// True while a slow-down owns the time scale; _ReBackGame stops rising as soon as it turns
    /// true again.
    /// </summary>
    private bool isSlowing = false;
    /// <summary>
    /// When true, the scale stays low once under 0.1 until EndSlowGame is called.
    /// </summary>
    private bool isWaitType = false;            // 判断减速过后，是否要继续进度条游戏时间

    // 监控冲击波效果 - 游戏启动减速
	IEnumerator _SlowGame(float slowTime, float waitTime)
	{
		// Each frame lowers timeScale by slowTime times deltaTime; deltaTime is itself scaled, so
		// steps shrink, e.g. rate 4 at scale 1 and 45 fps drops about 0.089 in the first frame.
		if(isSlowEnd == false)
		{
            // 游戏逐帧减速
			Time.timeScale -= slowTime * Time.deltaTime;
			yield return 0;

            // Once under 0.1 the ramp stops; otherwise a new coroutine handles the next frame.
            if (Time.timeScale < 0.1f)
            {
                if (isWaitType == false)
                {
                    // 等待
					if (waitTime > 0f)
                    {
                        // WaitForSeconds counts scaled time, so at a scale under 0.1 the hold
                        // lasts at least ten times longer in real time.
                        yield return new WaitForSeconds(waitTime);
                    }

                    // 在等待的过程中，减速游戏进度执行完成
                    if (isSlowing && Time.timeScale < 0.1f && isWaitType == false)
                    {
                        isSlowing = false;
						// Recovery starts only if no EndSlowGame or new SlowGame changed the flags
						// during the hold, and it rises at half the slow-down rate.
						StartCoroutine(_ReBackGame ( slowTime / 2));
                    }
                }
            }
            else
            {
                // 继续减速操作
				StartCoroutine (_SlowGame (slowTime, waitTime));
            }                  
		}
	}

    // 监控冲击波效果 - 游戏恢复速度
	IEnumerator _ReBackGame(float slowTime)
	{
        // Raises the scale each frame until it reaches 1, clamps it to exactly 1, and stops early
        // when a new slow-down sets isSlowing.
        if (isSlowing == false)
        {
            // 游戏末尾加速完成
            Time.timeScale += slowTime * Time.deltaTime;
            yield return 0;

            if (Time.timeScale >= 1f)
            {
                Time.timeScale = 1f;
            }
            else
            {
                StartCoroutine(_ReBackGame(slowTime));
            }
        }
	}
    
    // 创建玩家
	private void CreatePlayer(bool isRevive = false)
	{
		// On revive the existing player object is reactivated and reset; otherwise a new instance
		// replaces the reference in m_CurrentPlayer and m_PlayerControl.
		if(isRevive && m_PlayerControl.gameObject != null)
		{
            // 使用复活功能给玩家创建角色的时候直接激活
			m_PlayerControl.gameObject.SetActive(true);
			m_PlayerControl.ResetPlayer();
		}else
		{
            // 创建玩家
			m_CurrentPlayer = Instantiate(m_Player,Vector3.zero,Quaternion.identity) as GameObject;
			m_CurrentPlayer.transform.parent = m_transform.parent;
            // Spawn point relative to the scene container.
            m_CurrentPlayer.transform.localPosition = new Vector3(220f, 0f, -11f);
			m_CurrentPlayer.transform.localRotation = Quaternion.identity;
			m_PlayerControl = m_CurrentPlayer.GetComponent<TouchControl>();
            
            // 在第一次的时候，创建玩家的时候会有运动的滑入
			if(M_Functions.isFirstTimePlay || GameValues.isLoadFromStage || isSurvivalLock){
				// The slide-in plays on the first play of the session, after a stage change, or
				// while survival is locked.
				M_Functions.isFirstTimePlay = false;
				m_PlayerControl.PlayerMoveIn();	
			};
		}
	}

    // 技能触发的时候，会有屏幕震动的动画效果
	public void SkillLaunchShake(){
		// Plays the shake clip on the container's Animation.
		m_GameObjectContainerAnimation.Play("GameSenceShake");
	}

    // BOSS出现的时候有屏幕震动
	public void BossRoarShake()
	{
		m_GameObjectContainerAnimation.Play("GameSenceShake_Large");
	}
    
    // 打开Curtain
	public void OpenCurtain()
	{
		// Opens the curtain only if Start found it.
		if(m_Curtain != null){
			m_Curtain.Open();
		};
	}
    
    // 关闭Curtain
	public void CloseCurtain()
	{
		m_Curtain.Close();
	}
    
    // 游戏开始前提升创建陷阱的速度
	public void ShortTrapMakeTime()
	{
		m_trapMaker.ShortMakerTime();
	}

	/// <summary>
	/// Pushes every enemy within Distance of the player straight away from it, with less push the
	/// farther it stands, then clips the landing point to the allowed area.
	/// </summary>
	public void BeatEnemiesBack(Vector3 m_PlayerPos,bool isRevive = false)
    {
        // 等效AOE的操作
        if (isRevive)
        {
            Distance = 600f;
        }else
        {
            Distance = 400f;
        }
        
		GameObject[] m_enemies;
		m_enemies = GameObject.FindGameObjectsWithTag("Enemy");

        // 寻找符合范围的怪物，计算出击退的位置以及击退的持续时间
		for(int i = 0; i < m_enemies.Length; ++i)
		{
            m_EnemyPos = m_enemies[i].transform.position;
            // Enemies at or beyond the radius are not moved.
            if ((m_EnemyPos - m_PlayerPos).magnitude < Distance)
            {
                // Push length is 0.6·Distance·(1 − d/Distance)²; with Distance 400 and d 200 that
                // is 240·0.25 = 60 units away from the player.
                m_BeatPos = (m_EnemyPos - m_PlayerPos) / (m_EnemyPos - m_PlayerPos).magnitude  * (Distance * 0.6f) * Mathf.Pow((1f - (m_EnemyPos - m_PlayerPos).magnitude/Distance),2);
                // The square-root factor is sqrt(push/(0.6·Distance)), here sqrt(60/240) = 0.5.
                float m_BeatTime = BeatBackTime * Mathf.Sqrt(m_BeatPos.magnitude / Distance / 0.6f);
                m_BeatPos = m_BeatPos + m_EnemyPos;	

                // 将新计算出来的位置移动到初始位置允许出现的位置中
                if (m_BeatPos.x > maxX)
                {
                    // Clipping keeps the push direction: a push from x 200 to 360 with z change 40
                    // crosses maxX 280 halfway, so x becomes 280 and z moves by 20.
                    m_BeatPos.z = m_EnemyPos.z + (m_BeatPos.z - m_EnemyPos.z) * (maxX - m_EnemyPos.x) / (m_BeatPos.x - m_EnemyPos.x);
                    m_BeatPos.x = maxX;
                }else if(m_BeatPos.x < minX)
                {
                    m_BeatPos.z = m_EnemyPos.z + (m_BeatPos.z - m_EnemyPos.z) * (minX - m_EnemyPos.x) / (m_BeatPos.x - m_EnemyPos.x);
                    m_BeatPos.x = minX;
                }

                // The z clip runs after the x clip and uses the already-clipped point.
                if (m_BeatPos.z > maxZ)
                {
                    m_BeatPos.x = m_EnemyPos.x + (m_BeatPos.x - m_EnemyPos.x) * (maxZ - m_EnemyPos.z) / (m_BeatPos.z - m_EnemyPos.z);
                    m_BeatPos.z = maxZ;
                }else if(m_BeatPos.z < minZ)
                {
                    m_BeatPos.x = m_EnemyPos.x + (m_BeatPos.x - m_EnemyPos.x) * (minZ- m_EnemyPos.z) / (m_BeatPos.z - m_EnemyPos.z);
                    m_BeatPos.z = minZ;
                }

                // Only x and z are tweened, so the enemy keeps its height.
                iTween.MoveTo(m_enemies[i], iTween.Hash("x", m_BeatPos.x, "z", m_BeatPos.z, "easetype", iTween.EaseType.easeOutQuart, "time", m_BeatTime));
            }
        }
	}

    public void CreateSkillCurtain()
    {
        // The skill popup is not kept; it handles its own lifetime.
        Instantiate(Popup_Skill,new Vector3(0f, 73f, 70f),Quaternion.Euler(90f,0f,0f));
    }

    // 记录游戏对BOSS的状态是否发生生
    public void SetBossState(bool isBoss)
    {
		// Read through GetBossState; ResetData, the replay paths and ReviveGame set it back to
		// false.
		isBossState = isBoss;
	}
	public bool GetBossState()
	{
		return isBossState;
	}

    // 关卡开始界面移入
	public void UIMoveIn()
	{
		// Slides the start screen in from a coroutine, waiting to the end of the frame when
		// m_GameStart is not yet set.
		StartCoroutine(_UIMoveIn());
	}

	IEnumerator _UIMoveIn()
	{
		if(m_GameStart != null){
			m_GameStart.moveIn();
		}else{
			yield return new WaitForEndOfFrame();
			m_GameStart.moveIn();
		}
	}

	/// <summary>
	/// Shows the interstitial only after NextInsertAds has counted down to 0 and no revive popup is
	/// open, then restarts the count at 5.
	/// </summary>
	public void CheckAds()
    {
        if (NextInsertAds <= 0)
        {
            if (m_reviveGame == null)
            {
                // 显示穿插广告
                Glb<Aux_UnityAndroid>.Inst.showAdInter("main", null);
                NextInsertAds = 5;
            }
        }
    }

    // 外部可见的激励视频状态的判断
	public bool IfAdsReady()
	{
        // A reward video is offered after the countdown runs out, when one is loaded and none was
        // watched this round, or always in test mode; a true result also sets isAdsShow.
        if((NextRewardAds <= 0 && Glb<Aux_UnityAndroid>.Inst.hasAdVideo(true) && isAdsPlayed == false)|| M_Functions.isTestMod){
			isAdsShow = true;
			return true;
		};

		return false;
	}

    // 同样的对于礼物的判断
	public bool IfGiftReady()
	{
		// The first gift needs only non-negative gold; later gifts need 80, matching what
		// ClickGiftButton deducts.
		if(m_GiftSuit == null)
        {
            return false;
        };

        if(M_GameData.GetInstance().IfIsFirstGift() && M_GameData.GetInstance().GetPlayerGold() >= 0)
        {
            return true;
        }

        if(M_GameData.GetInstance().GetPlayerGold() >= 80)
        {
            return true;
        }

        return false;
	}

    // 点击激励广告
	public void ClickAdsButton()
	{
		AudioManager.GetInstance().PlayerAudio_UIButtonClick();

		// Returns at once when Common_Expand.isTimeLock reports the "ads" key as locked.
		if(Common_Expand.isTimeLock("ads", 3f))
            return;	

        // 激励视频开始播放
		System.Action callBack = new System.Action(()=>
		{
			// 更新钻石的数量
			M_GameData.GetInstance().AddPlayerGold(20);
			
			// The 20 gold is always added; the on-screen reward, diamond count, button state and
			// loading popup update only if the main game scene is still current when the callback
			// runs.
			if(M_GameData.GetInstance().m_CurrentScene == GameScenes.MainGame)
			{
				// 奖励显示
				instance.ShowRewardDiamonds(20);

				// 本场游戏钻石的实时显示
				instance.AddDiamond();

                // 广告按钮禁用
				instance.SetRewardAdsPlayed();

                // 关卡UI更新图标（包括钻石）
				instance.FinishAds();

                // 关闭广告Loading界面
				instance.LoadingMoveOut(false,false);
			};
			return;
		});       
		
		// The same callback is passed in both callback positions.
		Glb<Aux_UnityAndroid>.Inst.showAdVideo(null, callBack,callBack);
	}

    // 激励广告播放结束
	public void FinishAds()
	{
		// Refreshes diamonds on the start screen and the ad buttons on the success and fail
		// screens.
		m_GameStart.RefreshDiamonds();
		m_GameSuccess.RefreshButtonAds();
		m_GameFail.RefreshButtonAds();
	}

    // 标志游戏的关卡已经播放完成激励视频
	public void SetRewardAdsPlayed()
	{
		// Blocks further reward offers this round and restarts the countdown at 4 fresh starts.
		isAdsPlayed = true;
		NextRewardAds = 4;
	}

    // 检测流哈模式
	public void CheckSurvivalMod()
	{
		// Stage 1 is treated as isSurvivalMod; it is also locked while the stored max level is
		// below SurvivalUnlockLevel.
		if(M_GameData.GetInstance().GetCurrentStage() == 1)
		{
			isSurvivalMod = true;
			if(M_GameData.GetInstance().GetMaxLevel() < M_Functions.SurvivalUnlockLevel)
			{
				isSurvivalLock = true;
			};
		}else
		{
			isSurvivalMod = false;			
		}
	}

	IEnumerator refreshLevelItem()
	{
		yield return new WaitForEndOfFrame();
		m_LevelPicker.InitItems();
	}
    
    // 检查是否显示关卡进度
	public void ShowLevel(bool isChange,bool isFromShop=false)
	{
		// Updates the level label, chooses ColorIndex, and recolors the start screen, level text,
		// backgrounds and, during play, the score text.
		ChangeTextLevel();

        // 第一关是流哈模式的时候，游戏背景颜色都是冰雪背景，为了画面协调
		if(M_GameData.GetInstance().GetCurrentStage() == 1)
        {
            // Stage 1 always uses index 4, ignoring the arguments.
            ColorIndex = 4;
		}else if(isFromShop)
		{
			// A color saved before leaving is reused once, and the 100 written back marks that
			// nothing is saved.
			ColorIndex = GameValues.m_LastColorIndex;
			GameValues.m_LastColorIndex = 100;
		}else if(isChange)
		{
			// The new index always differs from the last one: results below it stay, others shift
			// up by one, e.g. with last 1, a result of 1 becomes 2 and 0 stays 0.
			lastColorIndex = ColorIndex;
			ColorIndex = M_Functions.RandomInt(3);
			if(ColorIndex >= lastColorIndex)ColorIndex ++;
		};

		if(m_GameStart != null)
		{
			m_GameStart.ChangeTitleColor(ColorIndex);
			m_GameStart.ResetLevelButton(ColorIndex);
		};

		// The fade also restores full alpha, undoing the fade-outs from LevelClear and
		// _ChangeScene.
		iTween.FadeTo(m_LevelText.gameObject, iTween.Hash("r",Color_Levels[ColorIndex].r,"g",Color_Levels[ColorIndex].g,"b",Color_Levels[ColorIndex].b,"a",1,"time",0.5f));
		
        if(isSurvivalMod == false)
		{
			Image_Paper1.color = Color_BackGround[ColorIndex];
			Image_Paper2.color = Color_BackGround[ColorIndex];
			// After a normal change the papers fade to full; after a stage change they fade in
			// from transparent.
			if(GameValues.isLoadFromStage == false){
				iTween.FadeTo(BackGroundPaper1,1f,0.4f);
                iTween.FadeTo(BackGroundPaper2,1f,0.4f);
            }else
			{
				iTween.FadeFrom(BackGroundPaper1,0f,0.4f);
				iTween.FadeFrom(BackGroundPaper2,0f,0.4f);
			};
		};

		// Cleared here, so only the first ShowLevel after a stage change uses the from-stage path.
		GameValues.isLoadFromStage = false;
        
        // The score color is applied only during play; between rounds the score text keeps its
        // current color.
        if(m_GameState == GameState.Playing)
        {
            // 在关卡开始后，修改关卡分数的颜色
		    m_ScoreText.color = Color_Scores[ColorIndex];
        }           
	}

    // 检测流哈是否已经解锁，设置关卡开始界面文字
	private void ChangeTextLevel()
	{
		// Locked survival shows no label, unlocked survival shows "SURVIVAL", and level mode shows
		// "Level" and the number.
		if(isSurvivalMod)
		{
			if(isSurvivalLock)
			{
				m_LevelText.text = string.Empty;
			}else
			{
				m_LevelText.text = "SURVIVAL";
			}
		}else
		{
			m_LevelText.text = "Level " + m_Level;
		}
	}
	
	public void OpenShop()
	{
		// Only the first call runs; it saves the color and ad counters, locks input and loads the
		// shop.
		if(isTurnShop) return;

		if(M_GameData.GetInstance().IsFirstGiftShow())
			M_GameData.GetInstance().ShowShopByFirstGift();

		if(isSurvivalMod == false)
		{
			// Level mode saves its color so ShowLevel can reuse it after the shop.
			GameValues.m_LastColorIndex = ColorIndex;
		};

		isTurnShop = true;
        
        // Start reads these three values back when the main scene loads again.
        M_GameData.GetInstance().PlayTimes = PlayTime;
        M_GameData.GetInstance().NextInsertAds = NextInsertAds;
        M_GameData.GetInstance().NextRewardAds = NextRewardAds;

        GameValues.IsTouchable = false;
        SetButtonLock(true,0f);
		StartCoroutine(TurnToShop());
	}

    // 切换到商店的方法
	IEnumerator TurnToShop()
	{
        // 重置游戏当前什么都不做的标致
        M_GameData.GetInstance().m_CurrentScene = GameScenes.Turning;       
		// Loads the shop asynchronously, stops all audio at once, and after the load stops this
		// scene's tweens before unloading MainGame.
		AsyncOperation m_asyn = SceneManager.LoadSceneAsync("shop");
        m_audioManager.StopAllAudios();
        yield return m_asyn;

		try{
		iTween.Stop(transform.parent.gameObject,true);
		}catch(System.Exception e)
		{
			Debug.Log("Error when Stop itween of main scene:" + e.Message);
		}
        // Unloads MainGame once the shop has finished loading.
        SceneManager.UnloadScene("MainGame");
    }
	
    // 流哈模式游戏结束检测是否更新过历史记录
	public bool CheckIsNewScore()
	{
		// Level mode never reports a record; in isSurvivalMod a score above the stored high score
		// is saved and true returned.
		if(isSurvivalMod)
		{
			if(m_Scores > M_GameData.GetInstance().GetHighScore())
			{
				M_GameData.GetInstance().RefreshHighScore(m_Scores);
				return true;
			};
		}
		return false;
	}

    // 显示游戏刚刚获取的钻石
	public void ShowRewardDiamonds(int Count)
	{
		// Shows a reward popup for the given count; it does not change the player's gold.
		GameObject m_reward = Instantiate(Canvas_Reward,new Vector3(0f,70f,70f),Quaternion.Euler(90f,0f,0f)) as GameObject;
		m_reward.GetComponent<RewardManager>().initReward(Count);
	}

    // 检查是否解锁了礼物皮肤
	public int CheckAdsSuitUnlock()
	{
		// Returns 0 once part 3 of suit 5 is unlocked; otherwise the first still-locked part whose
		// ad count is met, 1 at 20, 2 at 30, 3 at 40, else 0.
		if(M_GameData.GetInstance().GetIsClothUnlocked(3,5) == true)
        {
            return 0;
        };

        // Checked in order, so with 35 ad plays and part 1 locked the result is 1 even though part
        // 2 also qualifies.
        if(M_GameData.GetInstance().GetIsClothUnlocked(1, 5) == false && M_GameData.GetInstance().GetAdsPlayTimes() >= 20)
        {
            return 1;
        }else if(M_GameData.GetInstance().GetIsClothUnlocked(2, 5) == false && M_GameData.GetInstance().GetAdsPlayTimes() >= 30)
        {
            return 2;
        }else if(M_GameData.GetInstance().GetIsClothUnlocked(3, 5) == false && M_GameData.GetInstance().GetAdsPlayTimes() >= 40)
        {
            return 3;
        }

        return 0;
	}

	public void ShowLoading()
	{
		// Only one loading popup at a time; a second call while it exists does nothing.
		if(m_Loading == null)
		{
			m_Loading = Instantiate(Canvas_Loading,new Vector3(0f,70f,70f),Quaternion.Euler(90f,0f,0f)) as GameObject;
		};
	}

	public void LoadingMoveOut(bool isReviveFail = false,bool isFail = false)
	{
		if(m_Loading != null)
		{
			// Does nothing when no loading popup was created.
			m_Loading.GetComponent<LoadingManager>().ForceMoveOut(isReviveFail,isFail);
		}
	}

	/// <summary>
	/// With isUI in level mode, shows the level picker and hides the label; otherwise moves the
	/// picker out and shows the label in the current color, fading it in only in level mode.
	/// </summary>
	public void ChangeLevelText(bool isUI)
	{
		if(isUI && isSurvivalMod == false)
		{
			m_LevelPicker.gameObject.SetActive(true);
			m_LevelPicker.InitItems();

			m_LevelText.gameObject.SetActive(false);
		}else
		{
			if(m_LevelPicker.gameObject.activeInHierarchy)
			{
				m_LevelPicker.MoveOut();
			};

			m_LevelText.gameObject.SetActive(true);
			m_LevelText.color = Color_Levels[ColorIndex];

			if(isSurvivalMod == false)
			{
				iTween.FadeFrom(m_LevelText.gameObject,0f,0.8f);
			}
		}
	}

	public bool TryShowRevive()
	{
		// Offers a revive only once per round, only after at least 30% of the target, and only if
		// a video is loaded or the player has 30 gold.
		if(HasRevived) 
		{
            return false;
        }
			
		// The 1f factor avoids integer division; with target 10 and score 2 the ratio is 0.2, so
		// no revive is offered.
		if(m_Scores * 1f / m_target < 0.3f)
		{
            return false;
        }

		bool isVideoReady = false;
		if(Glb<Aux_UnityAndroid>.Inst.hasAdVideo(true))
		{
            isVideoReady = true;
        }

		// isDiamondEnough is kept for the revive popup to read.
		if(M_GameData.GetInstance().GetPlayerGold() >= 30)
		{
			isDiamondEnough = true;
		}else
		{
			isDiamondEnough = false;
		}

		// With neither a video nor enough gold, no popup is made and GameOver's path leads on to
		// the fail screen.
		if(isVideoReady == false && isDiamondEnough == false) 
		{
            return false;
        }
		
		// Stored in m_reviveGame so GameOver and CheckAds can see that it is open.
		m_reviveGame = Instantiate(ReviveSence,new Vector3(0f,70f,70f),Quaternion.Euler(90f,0f,0f)) as GameObject;
		m_reviveGame.GetComponent<ReviveManager>().initRevive(isVideoReady,isDiamondEnough);
		return true;
	}

	public void ReviveGame()
	{
		// HasRevived is set before the guard, so even an ignored call uses up the revive.
		HasRevived = true;

		// Ignored while a replay is running or play has already resumed.
		if(isReplaying || m_GameState == GameState.Playing)return;
	
		isReplaying = true;
		ShowLevel(false);
		SetBossState(false);
		CheckSurvivalMod();
		// Reactivates the existing player; ReplayPlayer then starts it in revive mode one frame
		// later.
		CreatePlayer(true);
        StartCoroutine(ReplayPlayer(true));

        // 重置游戏状态
		m_GameState = GameState.Playing;
        iTween.FadeTo(m_ScoreText.gameObject, 0f, 0.5f);
	}

    // 复活之后，敌人重新激活行动
	public void ReActiveEnemies()
	{
		// Lets each tagged enemy restart after a revive through its own ReActiveEnemy.
		GameObject[] m_enemies;
		m_enemies = GameObject.FindGameObjectsWithTag("Enemy");
		
		for(int i=0,j=m_enemies.Length;i<j;i++)
		{
			if(m_enemies[i] != null)
			{
				m_enemies[i].GetComponent<enmeyControl>().ReActiveEnemy();
			}
		};
	}

	public void ClearUnusedLevelItems()
	{
		// Forwards to the level picker.
		m_LevelPicker.CleanUnusedItems();
	}

    // 各类游戏弹窗添加到弹窗队列里面
    public void AddQuitUI(QuitUI newUI)
    {
        // An entry already present is not added again, so the back key handles each popup once.
        if(m_quitList.Contains(newUI) == false)
        {
			m_quitList.Add(newUI);
        };        
    }

    public void RemoveQuitUI(QuitUI quitUI)
    {
        if(m_quitList.Contains(quitUI))
        {
            m_quitList.Remove(quitUI);
        };        
    }

    public void ReceivedMemoryWarning(string message)
    {
        // Forces a garbage collection and unloads assets that nothing references.
        System.GC.Collect();
		Resources.UnloadUnusedAssets();
    }

    public void SetButtonLock(bool isLock, float TimeDelay)
    {        
		// The newest call wins: SetButtonLock(false, 2) then SetButtonLock(true, 0) leaves the
		// lock on, because the first coroutine's number is stale when it wakes.
		lockIndex ++;		
		StartCoroutine(waitToSetLock(isLock,TimeDelay,lockIndex));	
    }

	IEnumerator waitToSetLock(bool isLock, float TimeDelay,int index)
	{
		yield return new WaitForSeconds(TimeDelay);
		// Only the most recent request changes ButtonLock.
		if(index == lockIndex)ButtonLock = isLock;
	}

    // 游戏暂停，出现时间暂停投影
	public void PauseGameAndWaitToResume()
	{		
		// The resume popup is not kept; it handles its own lifetime.
		Instantiate(Canvas_Resume,new Vector3(0f, 70f, 70f),Quaternion.Euler(90f,0f,0f));
	}

	public Vector3 getDiamondPos()
	{
		if(m_DiamondsInGame != null)
			return m_DiamondsInGame.GetDiamondPos();
		// Fallback spot used when no diamond counter exists, e.g. between rounds.
		return new Vector3(-235f,70f,527f);
	}

	public void AddDiamond()
	{
		// Does nothing when no diamond counter exists.
		if(m_DiamondsInGame != null)
			m_DiamondsInGame.AddDiamond();
	}

	public void ShowTimeOut()
	{
		// The time-out popup is not kept; it handles its own lifetime.
		Instantiate(Canvas_TimeOut,new Vector3(0f, 70f, 70f),Quaternion.Euler(90f,0f,0f));
	}

	public void ClickGiftButton()
	{
		// Callers are expected to check IfGiftReady first: the first gift is free, and any later
		// gift deducts 80 gold with no check here.
		AudioManager.GetInstance().PlayerAudio_UIButtonClick();

		// 第一个礼物免费
		if(M_GameData.GetInstance().IfIsFirstGift())
		{
			M_GameData.GetInstance().FirstGiftOpen();
		}else
		{
			M_GameData.GetInstance().AddPlayerGold(-80);
		};

		// The suit is unlocked before the opening popup shows it, so the unlock holds even if the
		// popup is closed early.
		M_GameData.GetInstance().SetClothUnlock(m_GiftSuit.Part,m_GiftSuit.SuitIndex);

		m_OpenGiftManager = (Instantiate(Canvas_OpenGift,new Vector3(0f,70f,70f),Quaternion.Euler(90f,0f,0f)) as GameObject).GetComponent<OpenGiftManager>();
		m_OpenGiftManager.initGift(m_GiftSuit);	

		// A new suit is chosen for the next gift, and the diamond counter updates.
		RefreshGiftSuit();	
		AddDiamond();
	}

	public SuitPair GetGiftSuit()
	{
		return m_GiftSuit;
	}

	public void RefreshGiftSuit()
	{
		// The suit comes from Single and may be null, which IfGiftReady treats as no gift.
		m_GiftSuit = Single.GetInstance().GetRandomUnlockSuit();
	}

	public void TryCreateDiamond(Vector3 newDiamondPos)
	{
		// Diamond creation and removal are handled by the trap maker.
		m_trapMaker.TryCreateDiamond(newDiamondPos);
	} 

	public void RemoveDiamond(GameObject m_diamond)
	{		
		m_trapMaker.RemoveDiamondInGame(m_diamond);
	}

	
	public void ChangeScene(int change)
	{		
		// Refused during a running or starting round or an ongoing change; otherwise input is
		// locked and the stage index shifts by change.
		if(isChanging || m_GameState == GameState.Playing || m_GameState == GameState.WaitToStart)
        {
            return;
		};

		GameValues.IsTouchable = false;

        // 流哈解锁完成
		if(M_GameData.GetInstance().GetIsSurvivalUnlockNew())
			M_GameData.GetInstance().SetIsSurvivalUnlockNew(0);

		isChanging = true;
		ButtonLock = true;

		if(isSurvivalMod == false)
		{
			// Level mode saves its current level and color so they can be restored when the scene
			// comes back in level mode.
			M_GameData.GetInstance().SetLevelModLevel(M_GameData.GetInstance().GetThisLevel());
			GameValues.m_LastColorIndex = ColorIndex;
		};

		// Stage 1 is the isSurvivalMod stage, so a change of +1 from stage 0 enters it and -1
		// leaves it.
		M_GameData.GetInstance().SetCurrentStage(M_GameData.GetInstance().GetCurrentStage() + change);

		StartCoroutine(_ChangeScene());			
	}

	IEnumerator _ChangeScene()
	{
		// Fades and moves out the start UI, picker, backgrounds and lock canvas, makes the player
		// jump, then after 0.5 s plays the box's "TC" animation.
		m_GameStart.MoveOutFaster();
		m_GameStart.ShowGuideLight(false);
		iTween.FadeTo(m_LevelText.gameObject, 0f, 0.4f);
		if(isSurvivalMod == false)m_LevelPicker.MoveOut();
		Single.GetInstance().ScreenZoomBack();
		if(isSurvivalMod == false)
		{
			iTween.FadeTo(BackGroundPaper1,0f,0.5f); 
			iTween.FadeTo(BackGroundPaper2,0f,0.3f);
		}else if(m_SurvivalLock != null)
		{
			iTween.FadeTo(m_SurvivalLock,0f,0.4f);
		}
		iTween.FadeTo(m_transform.parent.FindChild("Canvas_Backgroud2").FindChild("Background").gameObject,0f,0.3f);
		m_PlayerControl.JumpUp();
		yield return new WaitForSeconds(0.5f);
		// Plays on track 2, with the box sound straight after.
		m_boxAnimation.state.SetAnimation(2, "TC", false);
		m_audioManager.PlayAudio_BoxOut();
		yield return new WaitForSeconds(0.3f);
		
		// 修改场景 准备切换场景 mainGame
		M_GameData.GetInstance().m_CurrentScene = GameScenes.Turning;
		GameValues.isLoadFromShop = false;		
		// Start, InitUI and ShowLevel read this flag to choose the from-stage intro.
		GameValues.isLoadFromStage = true;

		// Reloads MainGame itself, so this GameMaster is replaced by the new scene's instance.
		AsyncOperation m_asyn = SceneManager.LoadSceneAsync("MainGame");		
		m_audioManager.StopAllAudios();
		yield return m_asyn;
		// A collection runs once the load has finished.
		System.GC.Collect();		

		try{
		iTween.Stop(transform.parent.gameObject,true);
		}catch(System.Exception e)
		{
			Debug.Log("Error when Stop itween of main scene:" + e.Message);
		}
    }

	public void PauseGameDelayTime(float delayTime)
    {
        // Schedules a resume after delayTime, but only when the round is Playing and not paused
        // through Single.
        if(m_GameState == GameState.Playing && Single.GetInstance().isPauseGame == false)
        {
            StartCoroutine(delayResumeGame(delayTime));
        }
    }
    
    IEnumerator delayResumeGame(float delayTime)
    {
		// 打开延时的时候要注意
        // 1. 游戏已经结束
        // 2. 返回键返回游戏
		// 3. 已经SDK回调
		yield return new WaitForSeconds(delayTime);
		
		// Conditions are checked again after the wait, so a round that ended, a manual pause or an
		// SDK callback cancels the resume.
		if(m_GameState == GameState.Playing && Single.GetInstance().isPauseGame == false && isSdkCallBack == false)
        {
			ResumeGameMove();
        }
    }
}

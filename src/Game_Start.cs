/*
 * Runs the start screen shown before play. Start caches references into the two canvases, hooks
 * press and release handlers onto the start and arrow buttons, and applies the current stage's
 * layout. moveIn fades and animates the screen's elements in. StartPlay or MoveOutFaster animate
 * them out and then deactivate the whole object. Holding an arrow steps the level through
 * GameMaster once, and after 0.5 s it repeats every 0.1 s. Releasing an arrow locks the opposite
 * arrow for a time that grows with consecutive steps in one direction. When isSurvivalLock is set,
 * the text canvas and shop are hidden and presses are ignored.
 */
using UnityEngine;
using System;
using System.Collections;
using UnityEngine.UI;

/// <summary>
/// 运行于Main主场景
/// 负责计进入Game游戏场景之前的初始化数值和外观
/// 在这里主要实现开始后旋转的轮盘个按钮动画的变化
/// 和一些数据信息的切换
/// </summary>
public class Game_Start : MonoBehaviour {
	/// <summary>
	/// Indexed by the int value of CheckGameLanguage, like m_textOfGuide, so both arrays need an
	/// entry for every language value.
	/// </summary>
	public Sprite[] m_TitleImages;
	public Sprite rankImage_Android;
	/// <summary>
	/// Prefab placed on the right scene button by MoveInAnim when a new survival scene is unlocked.
	/// </summary>
	public GameObject Mark;

	// 游戏开始时的角色控制界面
	Transform m_transform;
	// 获取各个按键等的引用
	GameObject Shop;		//广告礼物按钮
	GameObject m_Mark;				//小圆点
	GameObject Image_Block;			//标题
	GameObject Image_Guide;			//引导
	GameObject Image_GuideButton;	//引导摇杆
	GameObject m_GuideLight;		//引导处亮光
	GameObject Button_Start;		//开始按键
	GameObject Button_Left;			//向左按键
	GameObject Button_Right;		//向右按键
	GameObject Button_LeftScene;	//左边的新游戏场景图标
	GameObject Button_RightScene;	//右边的新游戏场景图标
	/// <summary>
	/// Holds the placed Mark instance until MoveOutAnim destroys it and clears the reference.
	/// </summary>
	GameObject m_NewSceneMark;				//游戏场景的提示图标
	GameObject Button_Setting;		//音乐控制等按钮
	Image Image_Title;				//游戏标题文字
	Color ColorRing;				//设置摇杆透明度
	Image Image_Left;				//向左按键上的图标
	Image Image_Right;				//向右按键上的图标
	Button Button_Left_Active;		//向左按键
	Button Button_Right_Active;		//向右按键
	Text Text_Diamonds;				//钻石数量显示Text
	Text Text_Guide;				//引导文字
	SkeletonAnimation m_HandAnimation;
	/// <summary>
	/// Picked by language index in CheckLanguage; index 0 gets font size 36 and any other index
	/// gets 45.
	/// </summary>
	string[] m_textOfGuide = {"touch and drag to move",
							"按住屏幕移动角色",
							"按住荧幕移動角色"};

	/// <summary>
	/// The hide position is the original position moved 500 units along z, and the shop tweens
	/// between the two.
	/// </summary>
	Vector3 m_TipsOrigPos;			//广告礼物按钮的原本位置
	Vector3 m_TipsHidePos;			//隐藏时的位置
	/// <summary>
	/// In Start, x and z are divided by 1.13 (for example, x 113 becomes 100); MoveInAnim moves the
	/// guide button here every time it enters.
	/// </summary>
	Vector3 m_GuideImagePos;		//摇杆的原本位置
	Color ColorNegative = new Color(130f/255f, 141f/255f, 124f/255f);	//按键上图标的暗色
	Color ColorActive = new Color(7f/255f, 221f/255f, 77f/255f);  		//按键上图标的主题背景色

	/// <summary>
	/// Indexed by GameMaster.ColorIndex in moveIn and ChangeTitleColor, so valid indices are 0 to
	/// 4.
	/// </summary>
	Color[] Color_Title = new Color[]{new Color(29f/255f, 194f/255f, 142f/255f, 1),
										new Color(79f/255f, 154f/255f, 224f/255f, 1),
										new Color(140f/255f, 95f/255f, 207f/255f, 1),
										new Color(238f/255f, 106f/255f, 134f/255f, 1),
										new Color(56f/255f, 83f/255f, 151f/255f, 1)};

	bool isFirstMoveIn = true;	//是否第一次显示
	/// <summary>
	/// Stays between 1 and 3 and scales the re-enable delay in WaitToReActive: 0.55 s, 1.1 s, then
	/// 1.65 s. It returns to 1 whenever the step direction flips.
	/// </summary>
	private int TurnTimes = 1;	//场景连续切换次数
	/// <summary>
	/// A cleared flag blocks presses on that arrow and forces its icon dark in ResetLevelButton.
	/// </summary>
	private bool isReadyToMoveRight = true;
	private bool isReadyToMoveLeft = true;
	/// <summary>
	/// Held flags are polled by TryChangeLevel and StartChangeLevel, which keep stepping levels
	/// while they stay true.
	/// </summary>
	bool isButtonLeftDown = false;		//是否按住了左边列表切换按钮
	bool isBUttonRightDown = false;		//是否按住了右边列表切换按钮
	bool isMoveOut = false;				//跳过引导界面
	bool isMoveFaster = false;
	/// <summary>
	/// Direction of the last level step; comparing it with a new press decides whether TurnTimes
	/// resets.
	/// </summary>
	bool isTurnRight = false;			//是否按右箭头
	/// <summary>
	/// Count the WaitToReActive timers still running for each arrow, so only the last one to finish
	/// re-enables it.
	/// </summary>
	int waitLeft = 0;
	int waitRight = 0;
	/// <summary>
	/// Example: press one (count 1), release, press two (count 2); when press one's 0.5 s check
	/// runs it sees 1 ≠ 2 and does nothing.
	/// </summary>
	int pressCount = 0;				//only the latest press may start repeating

	//从Main场景脚本调用初始化
	void Start () {
		m_transform = transform;
		ColorRing = Color.white;
		// Half-transparent white, applied to the guide ring image in moveIn.
		ColorRing.a = 0.5f;
		Transform Canvas_Button = m_transform.FindChild ("Canvas_Button");
		Button_Setting = Canvas_Button.FindChild ("Button_Setting").gameObject;
		Button_Left = Canvas_Button.FindChild ("Button_Left").gameObject;
		Button_Right = Canvas_Button.FindChild ("Button_Right").gameObject;
		Button_Start = Canvas_Button.FindChild ("Button_Start").gameObject;
		Button_LeftScene = Canvas_Button.FindChild ("Button_LeftScene").gameObject;
		Button_RightScene = Canvas_Button.FindChild ("Button_RightScene").gameObject;
		
		//选择是左边场景还是右边的场景，同一时间只显示一个
		if (M_GameData.GetInstance().GetCurrentStage()==0) {
			Button_LeftScene.SetActive(false);
		} else {
			Button_RightScene.SetActive(false);
		}

		addListener (Button_Start);
		addListener (Button_Left);
		addListener (Button_Right);

		// Stays hidden until SetStartButtonActive(true) is called, and hides again after a press.
		Button_Start.SetActive (false);

		Shop = Canvas_Button.FindChild ("Shop").gameObject;
		m_Mark = Shop.transform.FindChild ("Mark").gameObject;
		Text_Diamonds = Shop.transform.FindChild ("Text").GetComponent<Text>();
		m_TipsOrigPos = Shop.transform.position;
		m_TipsHidePos = m_TipsOrigPos + new Vector3(0,0,500);

		Image_Left = Button_Left.transform.FindChild ("Image_Left").GetComponent<Image>();
		Image_Right = Button_Right.transform.FindChild ("Image_Right").GetComponent<Image>();
		Button_Left_Active = Button_Left.GetComponent<Button>();
		Button_Right_Active = Button_Right.GetComponent<Button>();

		Transform Canvas_Text = m_transform.FindChild ("Canvas_Text");
		Image_Guide = Canvas_Text.FindChild ("Image_Guide").gameObject;
		Text_Guide = Canvas_Text.FindChild ("Text_Guide").GetComponent<Text>();
		Image_GuideButton = Canvas_Text.FindChild ("Image_GuideButton").gameObject;
		m_GuideImagePos = Image_GuideButton.transform.position;
		m_GuideImagePos = new Vector3 (m_GuideImagePos.x/1.13f, m_GuideImagePos.y, m_GuideImagePos.z/1.13f);//拉远距离
		m_HandAnimation = Image_GuideButton.GetComponentInChildren<SkeletonAnimation>();
		// Subscribed before the hand is deactivated, so the end of its "TC" animation can hide it
		// later.
		m_HandAnimation.state.End += M_HandAnimation_state_End;
		m_HandAnimation.gameObject.SetActive(false);
		
		m_GuideLight = Canvas_Text.FindChild ("GuideLight").gameObject;
		m_GuideLight.SetActive(false);
		Image_Block = Canvas_Text.FindChild ("Image_Block").gameObject;
		Image_Title = Image_Block.GetComponent<Image>();
		
		ResetLevel ();
		// Colours the arrow icons from the saved level before any press happens.
		ResetLevelButton (GameMaster.instance.ColorIndex);

		// 检查是否在生存模式被锁
		GameMaster.instance.CheckSurvivalMod();
		// Stage 1 tilts the title, straightens and shifts the guide text, and hides both arrows.
		if (M_GameData.GetInstance().GetCurrentStage()==1) {
			Image_Block.transform.localRotation = Quaternion.Euler(0, 0, 2);
			Text_Guide.transform.localRotation = Quaternion.identity;
			Text_Guide.transform.localPosition += new Vector3(24, 0, 0);//文字转一点
			Button_Left.SetActive(false);
			Button_Right.SetActive(false);
		}
	}
	void OnDisable() {
		// Skipped while the CG state flag is set. Otherwise the banner call is made only when the
		// no-ads flag is off.
		if (CGManager.rwIsCgState) return;
		if (!M_GameData.GetInstance().GetIsNoads()) {
			Glb<Aux_UnityAndroid>.Inst.showAdBanner(false, true);
		}
	}

	void M_HandAnimation_state_End (Spine.AnimationState state, int trackIndex)
	{
		// Only the end of "TC", started in MoveOut, hides the hand. The end of "RC" from
		// StartShowHand falls through to default. Hiding goes through HideHand, which waits one
		// frame.
		switch (state.GetCurrent(trackIndex).ToString())
		{
		case "TC":
			StartCoroutine(HideHand());
			break;
		default:
			break;
		}
	}

	//Main场景运动之后开启
	public void StartPlay () {
		// An already-hidden screen is not animated out again.
		if (gameObject.activeInHierarchy) {
			MoveOut();
		}
	}
	//开始显示开始界面
	public void ResetLevel () {
		// Acts only while the object is inactive. It reactivates the object, shows the arrows only
		// for stage 0, resets the guide visuals and runs moveIn.
		if (!gameObject.activeInHierarchy) {
			gameObject.SetActive(true);
			if (M_GameData.GetInstance().GetCurrentStage()==0) {//判断自己
				Button_Left.SetActive(true);
				Button_Right.SetActive(true);
			} else {
				Button_Left.SetActive(false);
				Button_Right.SetActive(false);
			}
			
			Button_Setting.SetActive(true);
			Image_GuideButton.SetActive(true);
			m_HandAnimation.gameObject.SetActive(false);
			m_GuideLight.SetActive(false);
			moveIn();
		}
	}
	//显示更换等级后的各个按键的透明度，更换场景之后颜色会变化
	public void ResetLevelButton (int ColorIndex = 1) {
		int ThisLevel = M_GameData.GetInstance().GetThisLevel();
		int AdvLevel = M_GameData.GetInstance().GetMaxLevel();
		// Example: at level 1 the left icon is dark. The right icon is dark once the level reaches
		// the saved maximum or SurvivalLevel-1. A cooling-down arrow is dark regardless.
		if (ThisLevel < 2) {
			Image_Left.color = ColorNegative;
		} else {
			Image_Left.color = ColorActive;
		}
		
		if (ThisLevel >= AdvLevel || ThisLevel >= M_Functions.SurvivalLevel-1) {
			Image_Right.color = ColorNegative;
		} else {
			Image_Right.color = ColorActive;
		}

		if (!isReadyToMoveLeft) {
			Image_Left.color = ColorNegative;
		}
		if (!isReadyToMoveRight) {
			Image_Right.color = ColorNegative;
		}
	}
	//开始界面出现
	public void moveIn () {
		// Clears held and locked arrow state left from before, so the arrows are usable as soon as
		// they reappear.
		isButtonLeftDown = false;
		isBUttonRightDown = false;

		isReadyToMoveRight = true;
		isReadyToMoveLeft = true;

		if (!GameMaster.instance.isSurvivalLock) {
			GameMaster.instance.ShowLevel (false, false);
			CheckLanguage();//检查语言
			Image_Guide.GetComponent<Image>().color = ColorRing;
			Text_Guide.color = Color.white;
			
			// Applies the title colour directly; ChangeTitleColor tweens to it instead.
			Image_Title.color = Color_Title[GameMaster.instance.ColorIndex];

			// Starts fully transparent; MoveInAnim then brings the guide button in with its own
			// animation.
			Image_GuideButton.GetComponent<Image>().color = new Color(1, 1, 1, 0);

			// FadeFrom alpha 0 fades each element up from transparent to its current colour over
			// 1.2 s.
			iTween.FadeFrom(Image_Guide, iTween.Hash("a", 0, "time", 1.2f));
			iTween.FadeFrom(Image_Block, iTween.Hash("a", 0, "easetype", iTween.EaseType.easeInOutBack, "time", 1.2f));
			iTween.FadeFrom(Text_Guide.gameObject, iTween.Hash("a", 0, "time", 1.2f));

			StartCoroutine(MoveInAnim(Image_GuideButton, M_Functions.Button_MoveIn));
			StartCoroutine(MoveInAnim(Button_Setting, M_Functions.Tag_MoveIn));

			Shop.SetActive (true);
			// The shop is snapped to the hidden position first so it always slides in from the
			// same place.
			Shop.transform.position = m_TipsHidePos;
			iTween.MoveTo (Shop, iTween.Hash ("z", m_TipsOrigPos.z, "easetype", iTween.EaseType.easeInOutBack, "time", 1f));
			Shop.GetComponent<Animation>().Play("ButtonShopShake");
			Shop.GetComponent<Animation>().wrapMode = WrapMode.Loop;
			
			RefreshDiamonds ();
			showAdsSuitUnlockMark();
			GameMaster.instance.ChangeLevelText(true);
		} else {
			// Under survival lock the guide texts, title and shop stay hidden, but the stage icons
			// below still animate in.
			m_transform.FindChild("Canvas_Text").gameObject.SetActive(false);
			Shop.SetActive (false);
		}
		
		GameMaster.instance.SetButtonLock(false, 0.8f);
		
		// Stage 0 brings in both arrows and the right scene icon. Any other stage brings in only
		// the left scene icon, matching what Start left active.
		if (M_GameData.GetInstance().GetCurrentStage()==0) {
			StartCoroutine(MoveInAnim(Button_Left, M_Functions.Button_MoveIn));
			StartCoroutine(MoveInAnim(Button_Right, M_Functions.Button_MoveIn));
			StartCoroutine(MoveInAnim(Button_RightScene, M_Functions.Button_MoveIn));
		} else {
			StartCoroutine(MoveInAnim(Button_LeftScene, M_Functions.Button_MoveIn));
		}
	}

	/// <summary>
	/// 显示广告解锁标志
	/// </summary>
	private void showAdsSuitUnlockMark() {
		// The dot shows when CheckAdsSuitUnlock returns more than 0 or when the first gift is
		// still to be shown.
		if (GameMaster.instance.CheckAdsSuitUnlock() > 0
			|| M_GameData.GetInstance().IsFirstGiftShow()) {
			m_Mark.SetActive(true);
		} else {
			m_Mark.SetActive(false);
		}
	}

	/// <summary>
	/// 更换开始界面的颜色主题
	/// </summary>
	/// <param name="ColorIndex">Color index.</param>
	public void ChangeTitleColor(int ColorIndex) {
		// Stops any running tween on the title so the 0.3 s colour fade is not mixed with an
		// earlier fade.
		iTween.Stop(Image_Block);
		iTween.FadeTo(Image_Block, iTween.Hash("r", Color_Title[ColorIndex].r, "g", Color_Title[ColorIndex].g, "b", Color_Title[ColorIndex].b, "a", 1, "time", 0.3f));
	}

	/// <summary>
	/// 开始游戏时，隐藏开始界面
	/// </summary>
	void MoveOut () {
		// 若是生存模式，保持界面锁定的样式
		if (GameMaster.instance.isSurvivalLock) {
			// Under survival lock only the left scene icon leaves. TextsMoveOut is not started, so
			// the object stays active.
			StartCoroutine(MoveOutAnim(Button_LeftScene, M_Functions.Button_MoveOut));
		} else {
			StartCoroutine(MoveOutAnim(Image_GuideButton, M_Functions.Button_MoveOut));
			StartCoroutine(MoveOutAnim(Button_Setting, M_Functions.Tag_MoveOut));
			StartCoroutine(MoveOutAnim(Button_Left, M_Functions.Button_MoveOut));
			StartCoroutine(MoveOutAnim(Button_Right, M_Functions.Button_MoveOut));
			StartCoroutine(MoveOutAnim(Button_LeftScene, M_Functions.Button_MoveOut));
			StartCoroutine(MoveOutAnim(Button_RightScene, M_Functions.Button_MoveOut));
			
			// The shop tweens out only when visible, since it is hidden under survival lock.
			if (Shop.activeInHierarchy) {
				iTween.MoveTo (Shop, 
					iTween.Hash ("z", m_TipsHidePos.z, "easetype", iTween.EaseType.easeInOutBack, "time", 0.6f));
			}
			
			// Runs alongside the button animations and deactivates the whole screen 1.2 s later.
			StartCoroutine(TextsMoveOut());
			
			// Unless setMoveOut(true) was called, the hand plays "TC" on track 2 at double speed,
			// and its end event hides the hand.
			if (!isMoveOut) {
				m_HandAnimation.state.SetAnimation(2, "TC", false);
				m_HandAnimation.timeScale = 2;
			}
		}
	}
	
	public void MoveOutFaster () {
		// Once set, nothing here clears the flag, so every later MoveOutAnim also uses the faster
		// path.
		isMoveFaster = true;
		MoveOut ();
	}
	
	//按钮的动画效果
	IEnumerator MoveInAnim (GameObject m_Button, string AnimName) {
		// Deactivating first makes a visible button restart its entry. The random 0 to 0.3 s delay
		// staggers the buttons.
		if (m_Button.activeInHierarchy) {
			m_Button.SetActive (false);
		}
		yield return new WaitForSeconds (UnityEngine.Random.Range(0, 0.3f));
		m_Button.SetActive (true);
		if (m_Button == Image_GuideButton) {
			Image_GuideButton.transform.position = m_GuideImagePos;
		}
		Animation m_Aniamtion = m_Button.GetComponent<Animation> ();
		// Waits one frame after activation before playing the entry animation.
		yield return null;
		m_Aniamtion.Play(AnimName);
		m_Aniamtion.wrapMode = WrapMode.Once;

		yield return new WaitForSeconds (0.3f);
		// 在按钮right_scene出现右上角显示出MARK提示玩家有新场景开启
		if (m_Button == Button_RightScene && M_GameData.GetInstance().GetIsSurvivalUnlockNew()) {
			m_NewSceneMark = Instantiate(Mark, Vector3.zero, Quaternion.Euler(90,0,0)) as GameObject;
			m_NewSceneMark.transform.SetParent(Button_RightScene.transform);
			m_NewSceneMark.transform.localPosition = new Vector3(10, 24, 0);
		}
	}
	//按钮的动画效果
	IEnumerator MoveOutAnim (GameObject m_Button, string AnimName) {
		// In fast mode the waits shrink: "Tag" animations go from 1 s to 0.6 s, and the rest go
		// from 0.5 s to 0.3 s.
		float timeScale = 1;
		if (isMoveFaster) {
			timeScale = 0.6f;
		}
		
		// Buttons that are already inactive are skipped, so hidden stage icons are left alone.
		if (m_Button.activeInHierarchy) {
			Animation m_Aniamtion = m_Button.GetComponent<Animation>();
			if (!isMoveFaster) {
				yield return new WaitForSeconds (UnityEngine.Random.Range(0, 0.3f));
			}
			// 删除右侧场景按钮上的提示标志
			if (m_Button == Button_RightScene && m_NewSceneMark != null) {
				Destroy(m_NewSceneMark);
				m_NewSceneMark = null;
			}
			m_Aniamtion.Play(AnimName);
			if (isMoveFaster) {
				// Fast mode also fades the button to alpha 0 over 0.5 s while its animation plays.
				iTween.FadeTo (m_Button, 0, 0.5f);
			}
			m_Aniamtion.wrapMode = WrapMode.Once;
			if (AnimName.StartsWith("Tag")) {
				yield return new WaitForSeconds (1 * timeScale);			
			} else {
				yield return new WaitForSeconds (0.5f * timeScale);
			}
			m_Button.SetActive(false);
		}
	}
	
	IEnumerator HideHand () {
		yield return null;
		m_HandAnimation.gameObject.SetActive(false);
		m_GuideLight.SetActive(false);
	}
	
	public void StartShowHand () {
		// The "RC" animation starts at once at normal speed, but the hand only becomes visible 0.4
		// s later.
		StartCoroutine(_showHand());
		m_HandAnimation.state.ClearTracks();
		m_HandAnimation.state.SetAnimation(0, "RC", false);
		m_HandAnimation.timeScale = 1;
	}
	
	IEnumerator _showHand() {
		yield return new WaitForSeconds(0.4f);
		m_HandAnimation.gameObject.SetActive(true);
		// The guide light is shown only on level 1.
		if (M_GameData.GetInstance().GetThisLevel() == 1) {
			m_GuideLight.SetActive (true);
		}
	}

	public void ShowGuideLight(bool isShow) {
		m_GuideLight.SetActive(isShow);
	}
	
	public void setMoveOut (bool isMoveOutBeforeGuide) {
		// true makes MoveOut skip the hand's "TC" exit animation.
		isMoveOut = isMoveOutBeforeGuide;
	}
	
	public void StartGuideMove() {
		Animation Anim = Image_GuideButton.GetComponent<Animation> ();
		Anim.Play ("GuideMove2");
		Anim.wrapMode = WrapMode.Loop;
	}
	
	IEnumerator RotateJoyStick (Animation m_Aniamtion) {
		yield return new WaitForSeconds (3.2f);
		m_Aniamtion.Play ("GuideMove2");
		m_Aniamtion.wrapMode = WrapMode.Loop;
	}
	
	IEnumerator DoRotateJoyStick () {
		// i is 1 or -1 with about equal odds. An extra 90 to 269 degrees is added linearly over 2
		// s, then the coroutine starts itself again.
		int i = (UnityEngine.Random.Range (0f, 2f) > 1f) ? 1 : -1;
		iTween.RotateAdd (Image_GuideButton, iTween.Hash (
			"z", UnityEngine.Random.Range(90, 270)*i,
			"easetype", iTween.EaseType.linear,
			"time", 2f));
		yield return new WaitForSeconds (2.0f);
		StartCoroutine (DoRotateJoyStick ());
	}
	
	IEnumerator TextsMoveOut () {
		// The title fades in 0.4 s and the guide texts fade in 0.6 s. After 1.2 s, tweens on the
		// object and its children are stopped and the object is deactivated, which also ends this
		// component's coroutines.
		iTween.FadeTo (Image_Block, iTween.Hash("a", 0, "time", 0.4f));
		iTween.FadeTo (Image_Guide, iTween.Hash("a", 0, "time", 0.6f));
		iTween.FadeTo (Text_Guide.gameObject, iTween.Hash("a", 0, "time", 0.6f));
		yield return new WaitForSeconds (1.2f);
		iTween.Stop (gameObject, true);
		gameObject.SetActive (false);
	}
	
	void addListener (GameObject m_obj) {
		// The start button and both arrows share these two handlers, which tell the buttons apart
		// by reference.
		EventTriggerListener.Get(m_obj).onDown = OnButtonDown;
		EventTriggerListener.Get(m_obj).onUp = OnButtonUp;
	}
	
	void OnButtonDown (GameObject go) {
		// Presses are ignored under survival lock or while GameMaster reports a change in
		// progress.
		if (GameMaster.instance.isSurvivalLock || GameMaster.instance.isChanging) return;//锁住了就不检查了
		if (go ==  Button_Start) {
			// Starts play, passes the first touch to the current player, then hides the start
			// button.
			GameMaster.instance.PushStartButton ();
			GameMaster.instance.m_CurrentPlayer.GetComponent<TouchControl>().FirstTouch();
			SetStartButtonActive (false);
		} else if (go == Button_Left && isReadyToMoveLeft) {
			isButtonLeftDown = true;
			isReadyToMoveRight = false;
			StartCoroutine(TryChangeLevel(false));
			GameMaster.instance.PlayExLevel();
			if (isTurnRight) {
				isTurnRight = false;
				TurnTimes = 1;
			}
		} else if (go == Button_Right && isReadyToMoveRight) {
			isBUttonRightDown = true;
			isReadyToMoveLeft = false;
			StartCoroutine(TryChangeLevel(true));
			GameMaster.instance.PlayNextLevel();
			if (!isTurnRight) {
				isTurnRight = true;
				TurnTimes = 1;
			}
		}
	}
	
	void OnButtonUp (GameObject go) {
		// A release locks the opposite arrow and queues a timer for it. Example: releasing right
		// with TurnTimes 3 keeps left locked for 1.65 s.
		if (go == Button_Left) {
			isButtonLeftDown = false;
			isReadyToMoveRight = false;
			waitRight++;
			StartCoroutine(WaitToReActive(Button_Right_Active));
		} else if (go == Button_Right) {
			isBUttonRightDown = false;
			isReadyToMoveLeft = false;
			waitLeft++;
			StartCoroutine(WaitToReActive(Button_Left_Active));
		}
	}

	IEnumerator WaitToReActive(Button m_button) {
		// The delay uses TurnTimes at the moment the timer starts.
		yield return new WaitForSeconds(0.55f*TurnTimes);
		if (m_button == Button_Left_Active) {
			// Example: two quick releases make waitLeft 2. The first timer lowers it to 1, and
			// only the second one re-enables the arrow.
			if (waitLeft > 1) {
				waitLeft--;
			} else {
				waitLeft = 0;
				isReadyToMoveLeft = true;
			}
		} else {
			if (waitRight > 1) {
				waitRight--;
			} else {
				waitRight = 0;
				isReadyToMoveRight = true;
			}
		}
		// Recolours both icons so the arrow that was just re-enabled lights up again.
		ResetLevelButton(1);
	}

	public bool GetIsReadyToTurn(bool isRight) {
		if (isRight) {
			return isReadyToMoveRight;
		}
		return isReadyToMoveLeft;
	}

	IEnumerator TryChangeLevel(bool isNextLevel) {
		int press = ++pressCount;
		yield return new WaitForSeconds (0.5f);
		// Repeating starts only if the same arrow is still held after 0.5 s and no newer press has
		// happened.
		if (press == pressCount && ((isNextLevel && isBUttonRightDown) || (!isNextLevel && isButtonLeftDown))) {
			StartCoroutine(StartChangeLevel(isNextLevel));
		}
	}

	/// <summary>
	/// Each pass steps one level, raises TurnTimes toward 3 while the direction is unchanged, and
	/// reschedules itself 0.1 s later. Releasing the arrow makes neither branch match, which ends
	/// the chain.
	/// </summary>
	IEnumerator StartChangeLevel(bool isNextLevel) {
		if (isNextLevel && isBUttonRightDown) {
			if (!isTurnRight) {
				isTurnRight = true;
				TurnTimes = 1;
			} else {
				if (TurnTimes < 3) TurnTimes += 1;
			}
			GameMaster.instance.PlayNextLevel();
			yield return new WaitForSeconds(0.1f);
			StartCoroutine(StartChangeLevel(isNextLevel));
		} else if (!isNextLevel && isButtonLeftDown) {
			if (isTurnRight) {
				isTurnRight = false;
				TurnTimes = 1;
			} else {
				if (TurnTimes < 3) TurnTimes += 1;
			}
			GameMaster.instance.PlayExLevel();	
			yield return new WaitForSeconds(0.1f);
			StartCoroutine(StartChangeLevel(isNextLevel));
		}
	}

	public void SetStartButtonActive (bool TorF) {
		Button_Start.SetActive (TorF);
	}
	
	public void RefreshDiamonds () {
		// Shows the gold count and re-evaluates the shop dot, because a change in gold can affect
		// unlock state.
		Text_Diamonds.text = M_GameData.GetInstance().GetPlayerGold().ToString();
		showAdsSuitUnlockMark();
	}

	//判断显示号即可
	void CheckLanguage () {
		// The language value cast to int indexes both the title sprites and the guide texts.
		int m_Language = (int)Single.GetInstance().CheckGameLanguage();
		Image_Title.sprite = m_TitleImages [m_Language];
		Image_Title.SetNativeSize ();
		Text_Guide.text = m_textOfGuide [m_Language];
		if ( m_Language > 0) {
			Text_Guide.fontSize = 45;
		} else {
			Text_Guide.fontSize = 36;
		}
	}
}

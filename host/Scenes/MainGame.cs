/*
 * Builds the MainGame scene the way the editor scene holds it: the intro (CGManager), the camera,
 * and the game's container "M_GameObjects" with the backgrounds, the box, the score texts, the
 * level picker, the start, success and fail screens, the enemy creator, the trap maker, the skill
 * slots and GameMaster, which is created last so that the others start first. The prefabs that
 * the scripts' public fields take are built first, as assets.
 */
using UnityEngine;
using UnityEngine.Host;
using UnityEngine.UI;
using static Host.Build;

namespace Host.Scenes
{
	static class MainGame
	{
		public static void Build()
		{
			Prefabs p = Engine.Asset(() => new Prefabs());

			// The intro comes first, so its Start can hide the game before anything else starts.
			GameObject cg = Obj("CG", null, 0f, 80f, 70f);
			AudioSource voice = cg.AddComponent<AudioSource>();
			voice.clip = new AudioClip("CG", 4f);
			voice.playOnAwake = false;
			Skeleton(cg, Art.Skeleton("CG", "CG:5:SY@0.5"), "CG");
			CGManager cgManager = cg.AddComponent<CGManager>();

			GameObject camera = Obj("Main Camera", null, 0f, 500f, 70f);
			camera.tag = "MainCamera";
			camera.AddComponent<Camera>();
			Animation(camera);
			camera.AddComponent<CameraAdjust>();

			// The container is turned -90 about y: TouchControl's local bounds then run along the
			// field's long side, and its local m_OrigPosition (343, 0, -11) is the world
			// m_StartPosition (11, 70, 413).
			GameObject container = Obj("M_GameObjects", null, 0f, 70f, 70f);
			container.transform.localRotation = Quaternion.Euler(0f, -90f, 0f);
			Animation(container);
			cgManager.m_GameObjects = container;
			cgManager.m_PreLoadGameObjects = new GameObject[] { p.Enemy.gameObject, p.Pea, p.Diamond, p.Hole };

			GameObject back1 = UI("Canvas_Backgroud", container);
			Image("BackGround_Survival1", back1);
			GameObject back2 = UI("Canvas_Backgroud2", container);
			Image("BackGround_Survival2", back2);
			Image("Background", back2);
			// The lightning's dimming overlay starts clear; Curtain.Open fades it up to 0.17.
			Image curtain = Image("Curtain", back2);
			curtain.color = new Color(0f, 0f, 0f, 0f);
			curtain.gameObject.AddComponent<Curtain>();

			GameObject plane = Obj("GamePlane", container);
			Skeleton(plane, p.Box[0], "XH", true);
			plane.AddComponent<BoxManager>().m_AnimDatas = p.Box;

			GameObject score = UI("Canvas_Score", container);
			Text("Text_Score", score);
			Text("Text_Level", score);

			LevelPicker picker = BuildLevelPicker(container, p);
			GameObject start = BuildStart(container, p);
			GameObject success = BuildSuccess(container);
			GameObject fail = BuildFail(container, p);
			UI("Canvas_Other", container);

			// Enemies come in at the gate at the top of the field.
			GameObject creator = Obj("EnemyCreator", container);
			creator.transform.position = new Vector3(-25f, 70f, 390f);
			creator.AddComponent<EnemyCreator>().m_enemy = p.Enemy;

			TrapMaker trapMaker = Obj("TrapMaker", container).AddComponent<TrapMaker>();
			trapMaker.m_Traps = p.Traps;
			trapMaker.m_Pea = p.Pea;
			trapMaker.m_Diamond = p.Diamond;

			GameObject skills = Obj("SkillCollectManager", container);
			for (int i = 1; i <= 3; i++)
			{
				GameObject energy = Obj("Energy" + i, skills);
				energy.transform.position = new Vector3(-280f + 60f * i, 70f, 520f);
				GameObject image = Obj("Image", energy);
				Skeleton(image, p.Energy);
				image.AddComponent<PeaCollections>();
			}
			skills.AddComponent<SkillCollectManager>();

			GameMaster gm = Obj("GameMaster", container).AddComponent<GameMaster>();
			p.Fill(gm);

			Transform buttons = start.transform.Find("Canvas_Button");
			OnClick(buttons.Find("Button_Setting").gameObject, gm, "OpenSettingPopup");
			OnClick(buttons.Find("Button_LeftScene").gameObject, gm, "ChangeScene", -1);
			OnClick(buttons.Find("Button_RightScene").gameObject, gm, "ChangeScene", 1);
			OnClick(buttons.Find("Shop").gameObject, gm, "OpenShop");
			WireResult(success, gm, "Button_Play", "PlayMore_Succes", true, success.GetComponent<Game_Success>());
			WireResult(fail, gm, "Button_Replay", "PlayMore_Fail", false, fail.GetComponent<Game_Fail>());
		}

		static void WireResult(GameObject screen, GameMaster gm, string play, string playMethod, bool isSuccess, Component self)
		{
			Transform buttons = screen.transform.Find("Canvas_Button");
			OnClick(buttons.Find(play).gameObject, gm, playMethod);
			OnClick(buttons.Find("Button_Back").gameObject, gm, "PlayBack", isSuccess);
			OnClick(buttons.Find("Button_Ads").gameObject, gm, "ClickAdsButton");
			OnClick(buttons.Find("Button_Gift").gameObject, gm, "ClickGiftButton");
			OnClick(buttons.Find("Button_Gift").gameObject, self, "GiftButtonMoveOut");
		}

		static LevelPicker BuildLevelPicker(GameObject container, Prefabs p)
		{
			GameObject levels = UI("Level_Items", container, 0f, 0f, 80f);
			GameObject items = UI("Items", levels);
			for (int i = 0; i < 3; i++) Prefabs.Tile("Item_Level" + i, items);
			Image("Image_Line", levels);
			LevelPicker picker = levels.AddComponent<LevelPicker>();
			picker.m_Images = Sprites("Boss", 1);
			picker.LevelItem = p.LevelItem;
			return picker;
		}

		static GameObject BuildStart(GameObject container, Prefabs p)
		{
			GameObject start = UI("Game_Start", container);
			GameObject buttons = UI("Canvas_Button", start);
			Button("Button_Setting", buttons);
			GameObject left = Button("Button_Left", buttons);
			Image("Image_Left", left);
			GameObject right = Button("Button_Right", buttons);
			Image("Image_Right", right);
			UI("Button_Start", buttons, 0f, 0f, 110f);
			Button("Button_LeftScene", buttons);
			Button("Button_RightScene", buttons);
			GameObject shop = Button("Shop", buttons, null, null, null);
			shop.transform.localPosition = new Vector3(-200f, 0f, 450f);
			Image("Mark", shop);
			Text("Text", shop);
			GameObject texts = UI("Canvas_Text", start);
			Image("Image_Guide", texts);
			Text("Text_Guide", texts);
			Image guideButton = Image("Image_GuideButton", texts);
			Animation(guideButton.gameObject);
			Skeleton(Obj("Hand", guideButton.gameObject), Art.Skeleton("Hand", "RC:0.5", "TC:0.5"));
			Image("GuideLight", texts);
			Image("Image_Block", texts);
			Game_Start gameStart = start.AddComponent<Game_Start>();
			gameStart.m_TitleImages = Sprites("Title", 3);
			gameStart.rankImage_Android = new Sprite("Rank");
			gameStart.Mark = p.Mark;
			return start;
		}

		// The parts both result screens share: the buttons and their reward labels.
		static GameObject ResultButtons(GameObject screen, string play)
		{
			// The play button's collider pushes the hero and the enemies aside.
			GameObject buttons = UI("Canvas_Button", screen);
			GameObject playButton = Button(play, buttons);
			playButton.tag = "ActiveButton";
			Sphere(playButton, 60f);
			Button("Button_Back", buttons);
			foreach (string reward in new[] { "Button_Ads", "Button_Gift" })
			{
				GameObject r = Obj("Reward", Button(reward, buttons));
				r.AddComponent<TextMesh>();
				r.AddComponent<MeshRenderer>();
			}
			return buttons;
		}

		static GameObject BuildSuccess(GameObject container)
		{
			GameObject screen = UI("Game_Success", container);
			GameObject buttons = ResultButtons(screen, "Button_Play");
			Skeleton(Obj("Fireworks", buttons), Art.Skeleton("Fireworks", "animation:1.5"));
			GameObject texts = UI("Canvas_Text", screen);
			Text("Text_Info", Image("Image_BarShadow", texts).gameObject);
			Image("NewProperty", texts);
			screen.AddComponent<Game_Success>();
			return screen;
		}

		static GameObject BuildFail(GameObject container, Prefabs p)
		{
			GameObject screen = UI("Game_Fail", container);
			ResultButtons(screen, "Button_Replay");
			GameObject texts = UI("Canvas_Text", screen);
			Text("Text_BestScore", Text("BestScore", texts).gameObject);
			Image("Text_Fail", texts);
			Image("NewProperty", texts);
			GameObject curtain = UI("Curtain", screen);
			curtain.AddComponent<GraphicRaycaster>();
			Image("Image", curtain);
			Game_Fail gameFail = screen.AddComponent<Game_Fail>();
			gameFail.m_FailTexts = Sprites("FailText", 3);
			gameFail.NewScore = p.NewScore;
			return screen;
		}
	}
}

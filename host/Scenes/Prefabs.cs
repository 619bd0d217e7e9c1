/*
 * The prefabs of the MainGame scene, built as assets (never woken themselves; Instantiate copies
 * them): the hero, the enemy and its shield, the pickups, the traps, and the popups and screens
 * GameMaster instantiates, each with the children, components and button wiring its scripts look
 * up.
 */
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Host;
using UnityEngine.UI;
using static Host.Build;

namespace Host.Scenes
{
	/// <summary>
	/// MainGame.Build makes one Prefabs through Engine.Asset and later hands GameMaster to Fill.
	/// The constructor builds the objects other scene parts also point at (enemy, pickups, traps,
	/// level tile, mark, hero), while Fill builds the popups GameMaster alone holds.
	/// </summary>
	class Prefabs
	{
		/// <summary>
		/// Index 0 is the plain box and index 1 the ice box. Both carry the same RC, XH and TC
		/// names, so either one can play any animation the other can. MainGame shows index 0
		/// looping XH and gives BoxManager the whole array.
		/// </summary>
		public readonly SkeletonDataAsset[] Box = {
			Art.Skeleton("Box", "RC:1", "XH:1", "TC:0.6"), Art.Skeleton("Box_Ice", "RC:1", "XH:1", "TC:0.6")
		};
		/// <summary>
		/// Shared by all three skill slots in MainGame, which set no starting animation on it.
		/// </summary>
		public readonly SkeletonDataAsset Energy = Art.Skeleton("Energy", "RC:0.5", "XH:1", "JN:0.8", "TC:0.4");
		public readonly Transform Enemy;
		public readonly GameObject Pea;
		public readonly GameObject Diamond;
		public readonly GameObject Hole;
		/// <summary>
		/// Thirteen slots, the same count as the NewProperties sprites in Fill. Slot 0 is set here
		/// and the rest are left to Traps.Fill.
		/// </summary>
		public readonly GameObject[] Traps = new GameObject[13];
		public readonly GameObject LevelItem;
		public readonly GameObject Mark;
		public readonly GameObject NewScore;
		/// <summary>
		/// Private: the hero reaches the scene only through Fill, unlike the public objects
		/// MainGame reads directly.
		/// </summary>
		readonly GameObject m_Player;

		public Prefabs()
		{
			// Art.Enemy builds a new asset on each call, so the "Enemy0" look shown here and the
			// one in m_Datas are separate assets with equal content.
			Enemy = BuildEnemy();
			Pea = Pickup("Pea", Art.Skeleton("Pea", "XH:1", "fei_XH:0.5", "CF:0.5"), "XH", true);
			Pea.AddComponent<PeasManager>();
			Diamond = Pickup("Diamond", Art.Skeleton("Diamond", "RC:0.5", "XH:1", "TC:0.5"), "RC", false);
			Diamond.AddComponent<DiamondManager>();
			Hole = BuildHole();
			// The hole is both its own field, which CGManager preloads, and the first trap, so one
			// object sits in two places.
			Traps[0] = Hole;
			// Qualified with Scenes because the bare name Traps would mean this class's array
			// field, not the Traps class.
			Scenes.Traps.Fill(Traps);
			// A rootless copy of the tile MainGame places three times under Items; LevelPicker
			// gets this one as the template.
			LevelItem = Tile("LevelItem", null);
			Mark = UI("Mark");
			Mark.AddComponent<Image>();
			NewScore = Obj("NewScore");
			// XJL runs 1.5 s and fires XJL_RC at 0.8 and ZD at 1.0 before XH or TC can follow.
			Skeleton(NewScore, Art.Skeleton("NewScore", "XJL:1.5:XJL_RC@0.8,ZD@1.0", "XH:1", "TC:0.5"), "XJL");
			m_Player = BuildPlayer();
		}

		// One tile of the level picker: its number, the boss tag and the "new" mark.
		public static GameObject Tile(string name, GameObject parent)
		{
			GameObject item = UI(name, parent);
			// The tag, the tile's Image and its three named children are what the picker and
			// LevelItem look up; renaming any of them breaks those lookups.
			item.tag = "LevelItem";
			item.AddComponent<Image>();
			Animation(item);
			Text("Text_Level", item);
			Image("Image_Boss", item);
			Image("Image_New", item);
			item.AddComponent<LevelItem>();
			return item;
		}

		static GameObject Pickup(string tag, SkeletonDataAsset data, string animation, bool loop)
		{
			GameObject go = Obj(tag);
			// The name and the tag are the same string, so "Pea" and "Diamond" are both how the
			// object is found and what a collision reports.
			go.tag = tag;
			Sphere(go, 25f);
			Skeleton(go, data, animation, loop);
			return go;
		}

		static Transform BuildEnemy()
		{
			GameObject enemy = Obj("Enemy");
			enemy.tag = "Enemy";
			enemy.AddComponent<NavMeshAgent>();
			// A 60 × 40 × 60 box, next to the NavMeshAgent that moves the enemy.
			Box(enemy, 60f, 40f, 60f);
			Skeleton(Obj("Enemy_A", enemy), Art.Enemy("Enemy0", false), "RC");
			// The shield is a root object, not a child of the enemy; only the InvincibleSheild
			// reference ties the two together.
			GameObject shield = Obj("InvincibleSheild");
			Skeleton(shield, Art.Skeleton("Shield", "XH:1", "boom:0.6"), "XH", true);
			enmeyControl control = enemy.AddComponent<enmeyControl>();
			// Five looks; only the last, "Boss", uses the entry animation that fires ZD at 0.4 and
			// the roar "jiao" at 0.8.
			control.m_Datas = new SkeletonDataAsset[] {
				Art.Enemy("Enemy0", false), Art.Enemy("Enemy1", false), Art.Enemy("Enemy2", false),
				Art.Enemy("Enemy3", false), Art.Enemy("Boss", true)
			};
			control.InvincibleSheild = shield.transform;
			return enemy.transform;
		}

		static GameObject BuildHole()
		{
			// The plain and ice holes carry the same timings: RC 0.8 s, then TC 0.6 s with "si" at
			// 0.1.
			SkeletonDataAsset data = Art.Skeleton("Hole", "RC:0.8", "TC:0.6:si@0.1");
			GameObject hole = Obj("Trap_Hole");
			hole.tag = "Trap";
			Sphere(hole, 45f);
			Skeleton(hole, data, "RC");
			// The hole shows the plain look, while TrapManager holds the ice look as a second
			// asset.
			hole.AddComponent<TrapManager>().m_AnimData = Art.Skeleton("Hole_Ice", "RC:0.8", "TC:0.6:si@0.1");
			return hole;
		}

		static GameObject BuildPlayer()
		{
			GameObject player = Obj("Player");
			player.tag = "Player";
			Animation(player);
			// The CharacterController and the sphere share a radius of 30, so movement and contact
			// use the same size.
			player.AddComponent<CharacterController>().radius = 30f;
			Sphere(player, 30f);
			GameObject a = Obj("Player_A", player);
			Skeleton(a, Art.Player(), "fengmian_RC2");
			a.AddComponent<ClothHelper>();
			GameObject light = Obj("Light", a);
			light.AddComponent<SpriteRenderer>();
			light.AddComponent<LightManager>();
			// Body is the only helper parented to the hero. FirePath, FireAnim, the retry canvas
			// and DeadCurtain are roots, reached only through TouchControl's fields.
			GameObject body = Obj("Body", player);

			// The trail reaches further than the hero, so that an enemy meets the fire first: past the
			// hero's 30 (34 in the zoomed field) by more than two frames of an enemy's run at 600.
			GameObject firePath = Obj("FirePath");
			firePath.tag = "Fire";
			Sphere(firePath, 64f);
			firePath.AddComponent<FirePath>();
			GameObject fire = Obj("FireAnim");
			Skeleton(fire, Art.Skeleton("Fire", "XH:1"), "XH", true);
			fire.AddComponent<FireManager>();
			GameObject retry = UI("Canvas_GuideRetry");
			retry.AddComponent<Image>();
			GameObject dead = Obj("DeadCurtain");
			dead.AddComponent<SpriteRenderer>();
			dead.AddComponent<DeadCurtain>();

			// TouchControl is added last so that every object its fields take already exists when
			// they are assigned.
			TouchControl control = player.AddComponent<TouchControl>();
			control.FirePath = firePath.transform;
			control.FireAnim = fire;
			control.m_GuideRetry = retry;
			control.m_DeadCurtain = dead;
			control.m_Body = body;
			return player;
		}

		// Fills GameMaster's Inspector fields with the popups and screens it instantiates.
		public void Fill(GameMaster gm)
		{
			gm.m_Player = m_Player;
			// Thirteen sprites, one for each slot of the Traps array.
			gm.NewProperties = Sprites("NewProperty", 13);
			gm.IceEdge = new Sprite("IceEdge");
			// Each popup is made inside Engine.Asset, as Prefabs itself is in MainGame, rather
			// than as a plain scene object.
			gm.GameBackground = Engine.Asset(() => GameBackground());
			gm.LevelTarget = Engine.Asset(() => LevelTarget());
			gm.Popup_Setting = Engine.Asset(() => Setting());
			gm.QuitGame = Engine.Asset(() => Quit());
			gm.Canvas_Diamonds = Engine.Asset(() => Diamonds());
			gm.Popup_Guide = Engine.Asset(() => Guide());
			// The survival lock is only an image, with no script or button.
			gm.Canvas_SurvivalLock = Engine.Asset(() => Image("Canvas_SurvivalLock", null).gameObject);
			gm.Props = Engine.Asset(() => Lollipop());
			gm.Popup_Skill = Engine.Asset(() => Skill());
			gm.ReviveSence = Engine.Asset(() => Revive());
			gm.Canvas_Resume = Engine.Asset(() => Resume());
			gm.Canvas_Reward = Engine.Asset(() => Reward());
			gm.Canvas_OpenGift = Engine.Asset(() => OpenGift());
			gm.Canvas_Loading = Engine.Asset(() => Loading());
			gm.Canvas_TimeOut = Engine.Asset(() => TimeOut());
		}

		// Flies in ("qifei") from the bottom of the field and lands ("luodi").
		static GameObject Lollipop()
		{
			GameObject props = Obj("Props");
			props.tag = "Props";
			// RC lasts 1.5 s: "qifei" fires at 0.3 and "luodi" at 1.3.
			Skeleton(props, Art.Skeleton("Lollipop", "RC:1.5:qifei@0.3,luodi@1.3", "XH:1", "CF:0.6", "TC:0.5"), "RC");
			Sphere(props, 40f);
			props.AddComponent<LollipopManager>();
			return props;
		}

		static GameObject Skill()
		{
			// Uses the same Image_Up/Text_Guide/Curtain layout as Guide, without the inner popup.
			GameObject popup = UI("Popup_Skill");
			Animation(popup);
			Text("Text_Guide", UI("Image_Up", popup));
			Image("Curtain", popup);
			popup.AddComponent<Canvas_Skill>();
			return popup;
		}

		static GameObject Revive()
		{
			GameObject popup = UI("ReviveSence");
			Image("BackGround", popup);
			GameObject uis = UI("UIs", popup);
			// The countdown's RC lasts 5 s, which sets how long the revive offer shows before TC.
			Skeleton(Obj("CountDown", uis), Art.Skeleton("CountDown", "RC:5", "TC:0.5"), "RC");
			GameObject ads = Button("Button_Ads", uis);
			GameObject buy = Button("Button_Buy", uis);
			GameObject close = Button("Button_Close", uis);
			Text("Text_Info", uis);
			ReviveManager revive = popup.AddComponent<ReviveManager>();
			OnClick(ads, revive, "AdsRevive");
			OnClick(buy, revive, "DiamondRevive");
			OnClick(close, revive, "CloseRevive");
			return popup;
		}

		static GameObject Resume()
		{
			GameObject popup = UI("Canvas_Resume");
			Text("Text", Image("BackGround", popup).gameObject);
			popup.AddComponent<ResumeManager>();
			return popup;
		}

		public static GameObject Reward()
		{
			GameObject popup = UI("Canvas_Reward");
			Image("BackGround", popup);
			GameObject uis = UI("UIs", popup);
			Text("Text_Reward", uis);
			GameObject close = Button("Button_Close", uis);
			OnClick(close, popup.AddComponent<RewardManager>(), "CloseReward");
			return popup;
		}

		static GameObject OpenGift()
		{
			GameObject popup = UI("Canvas_OpenGift");
			// BackGround is a full button, so a tap anywhere on the popup outside the other
			// buttons goes to ScreenClick.
			GameObject screen = Button("BackGround", popup);
			Skeleton(Obj("GiftBoxAnim", popup), Art.Skeleton("GiftBox", "RC:1", "XH:1", "TC:0.8:wupin_RC@0.4"), "RC");
			Skeleton(Obj("GiftShowAnim", popup), Art.Skeleton("GiftShow", "RC:0.8", "XH:1", "TC:0.6"), "RC");
			Image("Image", UI("m_Gift", popup));
			GameObject uis = UI("UIs", popup);
			Text("Text_Discribe", uis);
			GameObject use = Button("ButtonUse", uis);
			Text("Text", use);
			GameObject close = Button("ButtonClose", uis);
			OpenGiftManager gift = popup.AddComponent<OpenGiftManager>();
			// Five sprites per part here, while the shop builds nine per part.
			gift.m_SpritesPart1 = Sprites("Part1_", 5);
			gift.m_SpritesPart2 = Sprites("Part2_", 5);
			gift.m_SpritesPart3 = Sprites("Part3_", 5);
			OnClick(screen, gift, "ScreenClick");
			OnClick(use, gift, "ClickButtonUse");
			OnClick(close, gift, "ClickButtonClose");
			return popup;
		}

		/// <summary>
		/// Public, like Reward, because the Shop scene builds its own copy of this popup.
		/// </summary>
		public static GameObject Loading()
		{
			GameObject popup = UI("Canvas_Loading");
			GameObject back = Image("BackGround", popup).gameObject;
			Animation(Image("Loading", back).gameObject);
			Animation(Image("Image", back).gameObject);
			popup.AddComponent<LoadingManager>();
			return popup;
		}

		static GameObject TimeOut()
		{
			GameObject popup = UI("Canvas_TimeOut");
			Text("Text", popup);
			Text("Text_Small", popup);
			GameObject close = Button("Button_Close", popup);
			Text("Text", close);
			OnClick(close, popup.AddComponent<TimeOutManager>(), "ClosePopup");
			return popup;
		}

		static GameObject GameBackground()
		{
			GameObject bk = Obj("GameBackground");
			bk.AddComponent<SpriteRenderer>();
			bk.AddComponent<Game_BackGround>();
			return bk;
		}

		static GameObject LevelTarget()
		{
			GameObject target = Obj("LevelTarget");
			Skeleton(target, Art.Skeleton("LevelTarget", "mubiao:2:ZD@0.5,SZ_TC@1.5", "mubiao2:2:ZD@0.5,SZ_TC@1.5"), "mubiao");
			Text("Level_Text", Obj("bone", target));
			target.AddComponent<LevelTarget>();
			return target;
		}

		static GameObject Setting()
		{
			GameObject popup = UI("Popup_Setting");
			Image("BackGround", popup);
			Image("InActive_Music", Button("Button_Music", popup));
			Image("InActive_Audio", Button("Button_Audio", popup));
			Button("Button_Close", popup);
			SettingManager setting = popup.AddComponent<SettingManager>();
			// The buttons are found again by name after the SettingManager is added; each name
			// must match the Button call above it.
			OnClick(popup.transform.Find("Button_Music").gameObject, setting, "ChangeMusicState");
			OnClick(popup.transform.Find("Button_Audio").gameObject, setting, "ChangeAudioState");
			OnClick(popup.transform.Find("Button_Close").gameObject, setting, "ClosePopup");
			return popup;
		}

		static GameObject Quit()
		{
			GameObject popup = UI("QuitGame");
			Image("BackGround", popup);
			GameObject close = Button("Button_Close", popup);
			GameObject exit = Button("Button_Exit", popup);
			QuitGame quit = popup.AddComponent<QuitGame>();
			OnClick(close, quit, "MoveOutUI");
			OnClick(exit, quit, "Quit");
			return popup;
		}

		static GameObject Diamonds()
		{
			GameObject canvas = UI("Canvas_Diamonds");
			// The popup has its own Canvas, with the counter placed at (-235, 0, 457).
			canvas.AddComponent<Canvas>();
			GameObject diamonds = UI("Diamonds", canvas, -235f, 0f, 457f);
			Text("Text", diamonds);
			Image("Image", diamonds);
			canvas.AddComponent<Canvas_Diamonds>();
			return canvas;
		}

		static GameObject Guide()
		{
			GameObject popup = UI("Popup_Guide");
			Animation(popup);
			Text("Text_Guide", UI("Image_Up", popup));
			Image("Curtain", popup);
			GameObject inner = UI("Popup", popup);
			Text("Text_Close", Button("Button_Close", inner));
			// The animations are named "1" and "2"; the popup starts looping "1".
			Skeleton(Obj("GuideAnim", inner), Art.Skeleton("GuideAnim", "1:1", "2:1"), "1", true);
			popup.AddComponent<GuideManager3>();
			return popup;
		}
	}
}

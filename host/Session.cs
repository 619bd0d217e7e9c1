/*
 * One run of the game as a phone runs it: a fresh engine with the scenes in build order (Title,
 * MainGame, Shop), started at Title, and the player's actions, each of which runs the frames it
 * takes. Show prints the screen as text.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Host;
using UnityEngine.UI;

namespace Host
{
	public class Session
	{
		// Popups and overlays the game instantiates, named as their prefabs.
		static readonly string[] Popups = {
			"Popup_Setting", "QuitGame", "Popup_Guide", "Popup_Skill", "ReviveSence", "Canvas_Reward",
			"Canvas_OpenGift", "Canvas_Resume", "Canvas_Loading", "Canvas_TimeOut", "Canvas_SurvivalLock",
			"LeakOfDiamonds"
		};

		bool m_Paused;

		public Session(string dataPath, int seed = 0)
		{
			Engine.Reset(seed, dataPath);
			Art.RegisterResources();
			Engine.AddScene("Title", Scenes.Title.Build);
			Engine.AddScene("MainGame", Scenes.MainGame.Build);
			Engine.AddScene("Shop", Scenes.Shop.Build);
			Engine.LoadScene("Title");
		}

		public bool Quit { get { return Engine.QuitRequested; } }

		public void Frame()
		{
			if (!Engine.QuitRequested) Engine.Frame();
		}

		public void Wait(float seconds)
		{
			if (m_Paused) return;
			for (int n = (int)Math.Round(seconds / Engine.FrameTime); n > 0 && !Quit; n--) Frame();
		}

		// Finds the active object at a scene path, or at the end of one ("Button_Right",
		// "Canvas_Button/Button_Right").
		public static GameObject Find(string path)
		{
			foreach (GameObject go in AllActive())
			{
				string full = PathOf(go.transform);
				if (full == path || full.EndsWith("/" + path, StringComparison.Ordinal)) return go;
			}
			return null;
		}

		// The names from the root down; a name that several siblings share gets its place
		// among them, from 1 ("Suit2/ShopItem(Clone)[3]").
		public static string PathOf(Transform t)
		{
			string name = t.name;
			if (t.parent != null)
			{
				int same = 0, place = 0;
				for (int i = 0; i < t.parent.childCount; i++)
				{
					if (t.parent.GetChild(i).name != t.name) continue;
					same++;
					if (t.parent.GetChild(i) == t) place = same;
				}
				if (same > 1) name += "[" + place + "]";
			}
			return t.parent == null ? name : PathOf(t.parent) + "/" + name;
		}

		// The last parts of an object's path.
		static string Tail(Transform t, int parts)
		{
			string[] names = PathOf(t).Split('/');
			int from = Math.Max(0, names.Length - parts);
			return string.Join("/", names, from, names.Length - from);
		}

		static List<GameObject> AllActive()
		{
			List<GameObject> found = new List<GameObject>();
			foreach (GameObject root in Roots()) Collect(root.transform, found);
			return found;
		}

		static void Collect(Transform t, List<GameObject> found)
		{
			if (!t.gameObject.activeSelf) return;
			found.Add(t.gameObject);
			for (int i = 0; i < t.childCount; i++) Collect(t.GetChild(i), found);
		}

		static IEnumerable<GameObject> Roots()
		{
			return Array.FindAll(Engine.Objects(), go => go.transform.parent == null);
		}

		public void Down(GameObject target)
		{
			EventSystem.PointerDown(target);
			Frame();
		}

		public void Up(GameObject target)
		{
			EventSystem.PointerUp(target);
			EventSystem.PointerClick(target);
			Frame();
		}

		public void Tap(GameObject target)
		{
			Down(target);
			Up(target);
		}

		// One finger lands where the hero stands (on the start button, when it shows there) and
		// drags by (dx, dy) screen pixels over the given time.
		public void Drag(float dx, float dy, float seconds)
		{
			GameObject onHero = Find("Canvas_Button/Button_Start");
			if (onHero != null) EventSystem.PointerDown(onHero);
			int steps = Math.Max(2, (int)Math.Round(seconds / Engine.FrameTime));
			Vector2 origin = new Vector2(Screen.width / 2f, Screen.height / 2f);
			for (int i = 0; i <= steps && !Quit; i++)
			{
				Touch touch = new Touch();
				touch.position = origin + new Vector2(dx, dy) * ((float)i / steps);
				touch.phase = i == 0 ? TouchPhase.Began : (i == steps ? TouchPhase.Ended : TouchPhase.Moved);
				Input.SetTouches(touch);
				if (i == steps && onHero != null)
				{
					EventSystem.PointerUp(onHero);
					EventSystem.PointerClick(onHero);
				}
				Frame();
			}
		}

		public void Back()
		{
			Input.PressKey(KeyCode.Escape);
			Frame();
			Input.ReleaseKey(KeyCode.Escape);
		}

		public void Pause()
		{
			if (m_Paused) return;
			Engine.ApplicationPause(true);
			m_Paused = true;
		}

		public void Resume()
		{
			if (!m_Paused) return;
			m_Paused = false;
			Engine.ApplicationPause(false);
			Frame();
		}

		public string Show()
		{
			StringBuilder s = new StringBuilder();
			s.AppendLine("scene: " + Engine.ActiveScene + (m_Paused ? " (in the background)" : string.Empty));
			List<GameObject> shown = AllActive();
			List<string> popups = new List<string>();
			Dictionary<string, List<string>> seen = new Dictionary<string, List<string>>();
			foreach (GameObject go in shown)
			{
				Text text = go.GetComponent<Text>();
				if (text != null && text.text.Length > 0 && text.color.a > 0.05f) s.AppendLine("  " + PathOf(go.transform) + ": " + text.text);
				TextMesh mesh = go.GetComponent<TextMesh>();
				if (mesh != null && mesh.text.Length > 0) s.AppendLine("  " + PathOf(go.transform) + ": " + mesh.text);
				if (go.transform.parent == null || go.transform.parent.name == "M_GameObjects")
					foreach (string popup in Popups)
						if (go.name == popup + "(Clone)") popups.Add(popup);
				Look(go, seen);
			}
			s.AppendLine("popups: " + (popups.Count == 0 ? "none" : string.Join(", ", popups)));
			List<GameObject> tiles = shown.FindAll(go => go.tag == "LevelItem");
			tiles.Sort((a, b) => a.transform.localPosition.x.CompareTo(b.transform.localPosition.x));
			if (tiles.Count > 0) s.AppendLine("levels: " + string.Join(" ", tiles.ConvertAll(Tile)));
			foreach (KeyValuePair<string, List<string>> line in seen)
				if (Array.IndexOf(Field, line.Key) < 0) s.AppendLine(line.Key + (line.Value.Count > 0 ? ": " + string.Join(" ", line.Value) : string.Empty));
			// What can be tapped: a name, or its parent and name where two share the name; a button
			// whose icon Game_Start has greyed out says so.
			List<GameObject> buttons = shown.FindAll(go => go.GetComponent<Button>() != null || go.GetComponent<EventTriggerListener>() != null);
			List<string> names = buttons.ConvertAll(go => Tail(go.transform, buttons.FindAll(b => b.name == go.name).Count > 1 ? 2 : 1) + (Greyed(go) ? " (grey)" : string.Empty));
			s.AppendLine("buttons: " + string.Join(" ", names));
			List<string> ads = new List<string>();
			if (AndroidActivity.BannerShown) ads.Add("banner");
			if (AndroidActivity.VideoShowing) ads.Add("video playing");
			if (AndroidActivity.InterstitialShowing) ads.Add("interstitial");
			if (ads.Count > 0) s.AppendLine("ads: " + string.Join(", ", ads));
			GameMaster gm = GameMaster.instance;
			if (gm != null && gm.m_CurrentPlayer != null && gm.m_CurrentPlayer.activeInHierarchy)
				s.AppendLine("hero: " + Where(gm.m_CurrentPlayer.transform.position));
			foreach (string kind in Field)
				if (seen.ContainsKey(kind)) s.AppendLine(kind + ": " + string.Join(" ", seen[kind]));
			return s.ToString();
		}

		// What stands on the field, each kind on a line after the hero's.
		static readonly string[] Field = { "holes", "traps", "peas", "diamonds", "lollipop", "enemies" };

		// What a player reads off an object besides its text: the things on the field and where
		// they stand, the boss and the shields, the overlays and marks on the screens, the suit the
		// hero wears.
		static void Look(GameObject go, Dictionary<string, List<string>> seen)
		{
			Transform t = go.transform;
			switch (go.tag)
			{
				case "Trap": Note(seen, "holes", Where(t.position)); break;
				case "Pea": Note(seen, "peas", Where(t.position)); break;
				case "Diamond": Note(seen, "diamonds", Where(t.position)); break;
				case "Props": Note(seen, "lollipop", Where(t.position)); break;
				case "Trap_Hammer":
				case "Trap_Tank":
				case "Trap_Thorn":
				case "Trap_Car":
				case "Trap_Hat":
				case "Trap_Lighting":
					Transform trap = t;
					while (!trap.name.StartsWith("Trap_", StringComparison.Ordinal) && trap.parent != null) trap = trap.parent;
					Note(seen, "traps", trap.name.Replace("(Clone)", string.Empty) + " " + Where(t.position));
					break;
				case "Enemy":
					string marks = string.Empty;
					SkeletonAnimation look = t.Find("Enemy_A").GetComponent<SkeletonAnimation>();
					if (look.skeletonDataAsset != null && look.skeletonDataAsset.name == "Boss") marks += " big";
					Transform shield = t.Find("InvincibleSheild(Clone)");
					if (shield != null && shield.gameObject.activeSelf) marks += " shield";
					Note(seen, "enemies", Where(t.position) + marks);
					break;
			}
			if (go.name == "Pencil_Down") Note(seen, "traps", t.parent.name.Replace("(Clone)", string.Empty) + " switch " + Where(t.TransformPoint(go.GetComponent<SphereCollider>().center)));
			if (go.name.StartsWith("InActive_", StringComparison.Ordinal))
			{
				Transform popup = t;
				while (popup.parent != null && popup.parent.name != "M_GameObjects") popup = popup.parent;
				Note(seen, popup.name.Replace("(Clone)", string.Empty), go.name);
			}
			if (go.name == "NewScore(Clone)") Note(seen, "NewScore", null);
			if (go.GetComponent<ClothHelper>() != null)
			{
				Spine.Skeleton skeleton = go.GetComponent<SkeletonAnimation>().skeleton;
				Note(seen, "outfit", string.Join(" ", skeleton.GetAttachmentName("Part1"), skeleton.GetAttachmentName("Part2"), skeleton.GetAttachmentName("Part3")));
			}
		}

		// A level tile shows its number, or the boss in its place; the one in the middle is drawn 1.4
		// times the size of its 88-wide neighbours.
		static string Tile(GameObject item)
		{
			Transform number = item.transform.Find("Text_Level");
			string tile = number.gameObject.activeSelf ? number.GetComponent<Text>().text : "boss";
			return ((RectTransform)item.transform).sizeDelta.x > 105f ? "[" + tile + "]" : tile;
		}

		static void Note(Dictionary<string, List<string>> seen, string line, string item)
		{
			if (!seen.ContainsKey(line)) seen[line] = new List<string>();
			if (item != null) seen[line].Add(item);
		}

		// An icon in the dull grey that Game_Start gives an arrow it has turned off.
		static bool Greyed(GameObject button)
		{
			for (int i = 0; i < button.transform.childCount; i++)
			{
				Image icon = button.transform.GetChild(i).GetComponent<Image>();
				if (icon == null) continue;
				Color c = icon.color;
				if (c.r < 0.9f && Math.Max(c.r, Math.Max(c.g, c.b)) - Math.Min(c.r, Math.Min(c.g, c.b)) < 0.1f) return true;
			}
			return false;
		}

		static string Where(Vector3 p)
		{
			return string.Format(CultureInfo.InvariantCulture, "({0:F0}, {1:F0})", p.x, p.z);
		}
	}
}

/*
 * Small helpers the scene builders use to put objects together as the Unity editor would: plain
 * and UI objects under a parent, components, Inspector button wiring, Spine skeletons with their
 * Inspector animation, and legacy Animation components carrying the placeholder clips.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
	static class Build
	{
		// Every legacy Animation clip the scripts play by name; they move nothing.
		static readonly string[] Clips = {
			"ScreenShake", "ScreenShake_Vertical", "GameSenceShake", "GameSenceShake_Large",
			"GuideMove_Man3", "Stay_Man", "Stay_Man_Jump", "GuideMove2", "ButtonShopShake",
			"Button_MoveIn", "Button_MoveOut", "Button_MoveIn1", "Tag_MoveIn", "Tag_MoveOut",
			"Button_MoveIn_Child", "Button_MoveOut_Child", "Button_MoveIn_Child_Ads", "Button_MoveOut_Child_Ads",
			"ButtonAdsShake", "GuideBar_MoveIn", "GuideBar_MoveOut", "GuideBar_MoveIn1", "GuideBar_MoveOut1",
			"Loading"
		};

		public static GameObject Obj(string name, GameObject parent = null, float x = 0f, float y = 0f, float z = 0f)
		{
			GameObject go = new GameObject(name);
			Place(go, parent, x, y, z);
			return go;
		}

		public static GameObject UI(string name, GameObject parent = null, float x = 0f, float y = 0f, float z = 0f)
		{
			GameObject go = new GameObject(name, typeof(RectTransform));
			Place(go, parent, x, y, z);
			return go;
		}

		static void Place(GameObject go, GameObject parent, float x, float y, float z)
		{
			if (parent != null) go.transform.SetParent(parent.transform, false);
			go.transform.localPosition = new Vector3(x, y, z);
		}

		public static Text Text(string name, GameObject parent, string text = "")
		{
			Text t = UI(name, parent).AddComponent<Text>();
			t.text = text;
			return t;
		}

		public static Image Image(string name, GameObject parent)
		{
			return UI(name, parent).AddComponent<Image>();
		}

		// A button as the editor makes it: an image, the Button, its move-in/out clips and the
		// OnClick the Inspector sets (target.method(arg)).
		public static GameObject Button(string name, GameObject parent, UnityEngine.Object target = null, string method = null, object arg = null)
		{
			GameObject go = UI(name, parent);
			go.AddComponent<Image>();
			go.AddComponent<Button>();
			Animation(go);
			if (target != null) OnClick(go, target, method, arg);
			return go;
		}

		public static void OnClick(GameObject button, UnityEngine.Object target, string method, object arg = null)
		{
			button.GetComponent<Button>().onClick.AddPersistentListener(target, method, arg);
		}

		public static Animation Animation(GameObject go)
		{
			Animation a = go.AddComponent<Animation>();
			foreach (string clip in Clips) a.clips.Add(new AnimationClip(clip, 0.5f));
			return a;
		}

		public static SkeletonAnimation Skeleton(GameObject go, SkeletonDataAsset data, string animation = null, bool loop = false)
		{
			SkeletonAnimation s = go.AddComponent<SkeletonAnimation>();
			s.skeletonDataAsset = data;
			s.loop = loop;
			s.AnimationName = animation;
			go.AddComponent<MeshRenderer>();
			return s;
		}

		public static T Add<T>(GameObject go) where T : Component
		{
			return go.AddComponent<T>();
		}

		public static SphereCollider Sphere(GameObject go, float radius)
		{
			SphereCollider c = go.AddComponent<SphereCollider>();
			c.radius = radius;
			return c;
		}

		public static BoxCollider Box(GameObject go, float x, float y, float z)
		{
			BoxCollider c = go.AddComponent<BoxCollider>();
			c.size = new Vector3(x, y, z);
			return c;
		}

		public static Sprite[] Sprites(string name, int count)
		{
			Sprite[] sprites = new Sprite[count];
			for (int i = 0; i < count; i++) sprites[i] = new Sprite(name + i);
			return sprites;
		}
	}
}

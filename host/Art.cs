/*
 * The missing art, as blank placeholders: Spine skeleton data carrying the animation names,
 * lengths and event times that the scripts wait for (any other animation lasts one second with no
 * events), the audio clips and the texture the scripts load from Resources.
 */
using System;
using System.Globalization;
using Spine;
using UnityEngine;

namespace Host
{
	static class Art
	{
		// Each entry is "name:length" or "name:length:event@time,event@time".
		public static SkeletonDataAsset Skeleton(string name, params string[] animations)
		{
			SkeletonData data = new SkeletonData();
			foreach (string spec in animations)
			{
				string[] parts = spec.Split(':');
				Spine.Event[] events = new Spine.Event[0];
				if (parts.Length > 2)
				{
					string[] list = parts[2].Split(',');
					events = new Spine.Event[list.Length];
					for (int i = 0; i < list.Length; i++)
					{
						string[] at = list[i].Split('@');
						events[i] = new Spine.Event(at[0], Number(at[1]));
					}
				}
				data.AddAnimation(new Spine.Animation(parts[0], Number(parts[1]), events));
			}
			return new SkeletonDataAsset(name, data);
		}

		static float Number(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

		// The hero; the shop's PlayerShow uses the same skeleton.
		public static SkeletonDataAsset Player()
		{
			return Skeleton("Player",
				"fengmian_RC:1.5:ZD@0.8,huoboaguang@1.0", "fengmian_RC2:1.2:ZD@0.6,huoboaguang@0.8",
				"fengmian_luo:1.2:ZD@0.6,huoboaguang@0.8", "fengmian_XH:1", "fengmian_tiao:0.8",
				"fengmian_tiao_XH:1", "fengmian_tiao_XH2:1", "zhandou_XH:0.8", "zhandou_XH_BY:0.8",
				"FH:1:huoboaguang@0.2,tui@0.5", "chi:0.5", "JN:1:tui@0.4,SP@0.8",
				"SW_zhuadao:1.5:guaiwu_TC@0.8", "SW_diaoluo:1.2:guaiwu_TC@0.8", "SW_zhuang:1.2:guaiwu_TC@0.8",
				"SW_chuizi:1.2:guaiwu_TC@0.8", "SW_shandian:1.2:guaiwu_TC@0.8",
				"shengli_RC:0.8", "shengli_XH:1", "shengli_TC:0.6",
				"che_RC:0.6:dianchi_RC@0.4", "che_XH:1", "che_TC:0.5", "maozi_jin:0.6", "maozi_chu:0.6",
				"UI_RC:1", "UI_TC:0.8", "qingzhu:0.8");
		}

		// One look of the enemy; the boss roars ("jiao") as it comes in.
		public static SkeletonDataAsset Enemy(string name, bool boss)
		{
			return Skeleton(name,
				boss ? "RC:1.2:ZD@0.4,jiao@0.8" : "RC:0.8", "XH:0.8", "XH2:0.8", "XH_BY:0.8", "QH:0.4", "QH2:0.4",
				"TC:0.6", "pengzhuang:0.5", "ZD:0.6:ZD@0.3", "ZD_RC:0.5",
				"SW_diaoluo:0.8", "SW_zhuang:0.8", "SW_chuizi:0.8", "SW_shandian:0.8");
		}

		public static void RegisterResources()
		{
			string[] musics = { "bgmusic", "GameStart", "GameOver", "GameSuccess", "SkillLaunch", "FireVoice", "TickTack", "GameStart2" };
			float[] lengths = { 60f, 60f, 3f, 3f, 2f, 6f, 5f, 60f };
			for (int i = 0; i < musics.Length; i++)
				Resources.Register("Musics/" + musics[i], new AudioClip(musics[i], lengths[i]));
			string[] audios = {
				"Enemy_Drop", "Enemy_Stabbed", "OpenSpecialOffer", "Player_QuitRevive", "OpenShop", "BoxOut", "RadeCar",
				"Hammer", "StartVoice", "Player_Rade", "lightning", "Tank", "GetPea", "Player_LightningHurt",
				"Pencil_Charge", "Player_Transport", "Pencil_Launch", "Boss_Roar", "Player_Skill", "Player_Sing",
				"SuccessVoice", "GameFail", "UI_ButtonClick", "Player_Laughter", "StartVoice2", "StartVoice3",
				"boss_SheildOff", "boss_MoveOut", "Enemy_LightningHurt", "boss_Die", "SheildBreak", "Player_Drop",
				"Player_Lightning", "Player_Stabbed", "GetDiamond", "Gift_Shake", "Gift_Open", "NewScore",
				"EnergyLow", "FistHit"
			};
			foreach (string a in audios) Resources.Register("Audios/" + a, new AudioClip(a, 1f));
			Resources.Register("Share", new Texture2D(64, 64));
		}
	}
}

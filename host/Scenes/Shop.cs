/*
 * Builds the Shop scene: the camera and a container holding the background and the shop canvas
 * with ShopManager1: the close button, the gold paper, the ad progress and the three ad suits, the
 * hero shown in his outfit (PlayerShow), and the panel whose Suit1..9 rows take the cells that
 * ShopManager1 makes from the ShopItem prefab.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Host;
using static Host.Build;

namespace Host.Scenes
{
	static class Shop
	{
		public static void Build()
		{
			GameObject camera = Obj("Main Camera", null, 0f, 500f, 70f);
			camera.tag = "MainCamera";
			camera.AddComponent<Camera>();
			GameObject container = Obj("M_GameObjects", null, 0f, 70f, 70f);
			Image("BackGround_Survival1", UI("Canvas_Backgroud", container));

			GameObject shop = UI("Canvas_Shop", container);
			GameObject close = Button("Button_Close", shop);
			Image("BackGround", shop);
			Text("Gold_Text", UI("Paper", shop));
			Skeleton(Obj("Mark", shop), Art.Skeleton("Mark", "XH:1", "TC:0.5"), "XH", true);
			GameObject ads = UI("AdsPart", shop);
			Text("Text", UI("AdsTimer", ads));
			Text("Text_Ads", ads);
			for (int n = 20; n <= 40; n += 10)
			{
				Text("Text", UI("Ads" + n, ads), n.ToString());
				Image("Item", Button("Item" + n, ads));
			}
			GameObject show = Obj("PlayerShow", shop);
			Skeleton(show, Art.Player());
			show.AddComponent<ClothHelper>();
			GameObject panel = UI("Panel_Shop", shop);
			panel.AddComponent<ScrollRect>();
			GameObject items = UI("Items", panel);
			for (int i = 1; i <= 9; i++) UI("Suit" + i, items);

			ShopManager1 manager = shop.AddComponent<ShopManager1>();
			manager.m_SpritesPart1 = Sprites("Part1_", 9);
			manager.m_SpritesPart2 = Sprites("Part2_", 9);
			manager.m_SpritesPart3 = Sprites("Part3_", 9);
			manager.LeakOfDiamond = Engine.Asset(() => LeakOfDiamond());
			manager.Canvas_Loading = Engine.Asset(() => Prefabs.Loading());
			manager.Canvas_Reward = Engine.Asset(() => Prefabs.Reward());
			manager.ShopItem = Engine.Asset(() => ShopItem());
			for (int part = 1; part <= 3; part++)
				OnClick(ads.transform.Find("Item" + (10 + 10 * part)).gameObject, manager, "UnlockAdsSuit", part);
		}

		// One cell: the suit's picture (a tap wears or previews it), its price, "USE" when worn,
		// and the buy button of a previewed suit.
		static GameObject ShopItem()
		{
			GameObject item = UI("ShopItem");
			item.AddComponent<Image>();
			item.AddComponent<Button>();
			Text("Text_Use", item);
			GameObject buy = Button("Button_Buy", item);
			Text("Text", buy);
			Text("Gold_Need", item, "100");
			Image("Item_Image", item);
			ShopItemManager1 cell = item.AddComponent<ShopItemManager1>();
			OnClick(item, cell, "ClickItem");
			OnClick(buy, cell, "BuyThisSuit");
			return item;
		}

		static GameObject LeakOfDiamond()
		{
			GameObject popup = UI("LeakOfDiamonds");
			GameObject back = Button("BackGround", popup);
			Text("Text_Info", popup);
			OnClick(back, popup.AddComponent<LeakOfDiamonds>(), "UIMoveOut");
			return popup;
		}
	}
}

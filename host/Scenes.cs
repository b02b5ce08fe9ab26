// The scenes, built as Unity would load them: every object of a root is made (inactive) before
// the root is switched on, so Awake and OnEnable run on a complete scene. Objects are placeholders
// (a missing child or component is made on first use); what placeholders cannot give is set here:
// list sizes, each button's settings, popups inactive until opened, curves, starting texts.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace Host
{
	public static class Scenes
	{
		// The popups under "/UI Root/Popup" and the component each carries (none: the UIManager's own).
		static readonly string[][] Popups = {
			new[] { "PopupArtifactRandomBox" }, new[] { "PopupCharacter" }, new[] { "PopupCharacterInfo" }, new[] { "PopupCheckVersion" },
			new[] { "PopupConfirm", "ConfirmPopup" }, new[] { "PopupConfirmItemSell" }, new[] { "PopupConfirmMagicExtract" },
			new[] { "PopupContact" }, new[] { "PopupContact2" }, new[] { "PopupDoSynthesis" }, new[] { "PopupDoUpgrade" },
			new[] { "PopupEpicRandomBox" }, new[] { "PopupEvent", null }, new[] { "PopupEvent2", null }, new[] { "PopupEventSeasonLadderReward" },
			new[] { "PopupExchange" }, new[] { "PopupGameOver", "GameOverPopup" }, new[] { "PopupGetItem" }, new[] { "PopupGiftBox" },
			new[] { "PopupHonorStore", "PopupHonorPointStore" }, new[] { "PopupHowToUpdate" }, new[] { "PopupJoinEvent" },
			new[] { "PopupLegendRandomBox" }, new[] { "PopupMenu", "MenuPopup" }, new[] { "PopupMessageBox" }, new[] { "PopupMessageRead" },
			new[] { "PopupMessageSend" }, new[] { "PopupMyAccountList" }, new[] { "PopupNewSeasonLadderReward" },
			new[] { "PopupPurchase2", "PurchasePopup2" }, new[] { "PopupPurchase3", "PurchasePopup3" }, new[] { "PopupPurchasedItem" },
			new[] { "PopupPvPLog" }, new[] { "PopupRanking" }, new[] { "PopupRestart" }, new[] { "PopupReward", null },
			new[] { "PopupRewardItem", "PopupRewardForStageClear" }, new[] { "PopupRuneBonusInfo" }, new[] { "PopupSeasonLadderReward" },
			new[] { "PopupSelectItem" }, new[] { "PopupSelectUpgrade" }, new[] { "PopupSetName" }, new[] { "PopupSpin", "SpinGame" },
			new[] { "PopupSynthesis" }, new[] { "PopupUnit", "UnitPopup" }, new[] { "PopupUpgrade" }, new[] { "PopupUserCharacter" },
			new[] { "PopupUserInfo" },
		};

		// Player.LevelLoader: Application.LoadLevel(n) builds scene n here.
		public static void Build(int level)
		{
			if (level == 0) BuildStart();
			else if (level == 1) BuildGame();
			else throw new ArgumentException("no scene " + level);
		}

		// Makes the object at the path (placeholders along it) in the given active state.
		static GameObject Obj(string path, bool active = true)
		{
			GameObject g = GameObject.Find(path);
			g.SetActive(active);
			return g;
		}

		static GameObject Root(string name)
		{
			GameObject g = new GameObject(name) { isPlaceholder = true };
			g.SetActive(false);
			return g;
		}

		static T Add<T>(string path, bool active = true) where T : Component { return (T)Add(Obj(path, active), typeof(T)); }

		// Adds the component; its curves (left unset, or empty) become linear from 0 to 1.
		static Component Add(GameObject g, Type type)
		{
			Component c = g.AddComponent(type);
			foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
				if (f.FieldType == typeof(AnimationCurve) && (f.GetValue(c) == null || ((AnimationCurve)f.GetValue(c)).keys.Length == 0))
					f.SetValue(c, new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(1f, 1f)));
			return c;
		}

		static T[] Many<T>(string pathFormat, int count) where T : Component
		{
			var list = new T[count];
			for (int i = 0; i < count; i++) list[i] = Add<T>(string.Format(pathFormat, i));
			return list;
		}

		// Sets a field of the component; the placeholder that filled it before is dropped.
		static void Set(Component c, string field, object value)
		{
			FieldInfo f = c.GetType().GetField(field);
			GameObject old = f.GetValue(c) as GameObject ?? (f.GetValue(c) as Component)?.gameObject;
			f.SetValue(c, value);
			if (old != null && old.transform.parent == c.transform && old != (value as GameObject ?? (value as Component)?.gameObject))
			{
				old.SetActive(false);
				UnityEngine.Object.Destroy(old);
			}
		}

		static void Off(params Component[] cs) { foreach (Component c in cs) c.gameObject.SetActive(false); }

		// Level 0: the start scene.
		static void BuildStart()
		{
			GameObject root = Root("UI Root");
			Add<UICamera>("/UI Root/Camera");
			StartManager sm = (StartManager)Add(root, typeof(StartManager));
			UIToggle[] toggles = { sm.server1, sm.server2, sm.server3, sm.server4, sm.server5 };
			sm.backgrounds = new UISprite[4];
			sm.labels = new UILabel[4];
			for (int i = 0; i < toggles.Length; i++)
			{
				toggles[i].group = 1;
				toggles[i].enabled = false;   // SetEnables switches on the servers that are up
				toggles[i].onChange.Add(new EventDelegate(sm, "OnValueChange"));
				UILabel label = Add<UILabel>("/UI Root/server" + (i + 1) + "/Label");
				label.text = "Server " + (i + 1);
				if (i < 4)
				{
					sm.backgrounds[i] = Add<UISprite>("/UI Root/server" + (i + 1) + "/Background");
					sm.labels[i] = label;
				}
			}
			foreach (GameObject g in new[] { sm.server, sm.loading, sm.loading2, sm.NewLoading })
				g.AddComponent<UIPanel>();
			sm.loading.SetActive(false);
			sm.loading2.SetActive(false);
			sm.NewLoading.SetActive(false);
			Off(sm.server1_On, sm.server2_On, sm.server3_On, sm.server4_On, sm.server5_On,
				sm.eventIcon1, sm.eventIcon2, sm.eventIcon3, sm.eventIcon4, sm.eventInfo1, sm.eventInfo2, sm.eventInfo3, sm.eventInfo4);
			if (SoundManager.instance == null)
			{
				GameObject sound = Root("SoundManager");
				sound.AddComponent<SoundManager>();
				sound.SetActive(true);
			}
			root.SetActive(true);
		}

		// Level 1: the game scene.
		static void BuildGame()
		{
			GameObject[] roots = { Root("UI Root"), Root("Main Camera"), Root("GameManager"), Root("Managers") };
			Add<UICamera>("/UI Root/Camera");
			Add<Camera>("/Main Camera");
			BuildPopups();
			BuildUI();
			BuildGameWorld();
			foreach (string m in new[] { "UnitManager", "UIAPManager", "DeviceManager", "EffectManager", "BulletManager",
				"CombatTextManager", "ADMobManager", "GAnalyticsManager" })
				Add(Obj("/Managers/" + m), Commands.FindType(m));
			foreach (GameObject r in roots) r.SetActive(true);
		}

		static void BuildGameWorld()
		{
			GameManager gm = Add<GameManager>("/GameManager");
			Obj("/GameManager/Asset/Gold");
			gm.bg = Many<tk2dSprite>("/GameManager/bgContainer/BG{0}", 4);
			for (int i = 1; i < gm.bg.Length; i++) gm.bg[i].gameObject.SetActive(false);
			BuildPrefabs();
		}

		// What the prefabs hold beyond placeholders (Resources keeps them until the engine is reset).
		static void BuildPrefabs()
		{
			// The coin burst: its coins, spread around its centre, and the six curves they fly by.
			GameObject coins = (GameObject)Resources.Load("Prefabs/Effect/GetGold");
			if (coins.GetComponentsInChildren<GetGold>(true).Length > 0) return;
			GetGold gg = coins.AddComponent<GetGold>();
			gg.animationCurve = new AnimationCurve[6];
			for (int i = 0; i < 6; i++)
			{
				gg.animationCurve[i] = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(1f, 1f));
				Transform coin = new GameObject("Coin" + i).transform;
				coin.parent = coins.transform;
				coin.localPosition = new Vector3(0.2f * i - 0.5f, 0.3f, 0f);
			}
			// A hero's equipment: one slot per EquipmentType, in its order.
			InventoryCharacter ic = ((GameObject)Resources.Load("Prefabs/UI/InventoryCharacter")).AddComponent<InventoryCharacter>();
			for (EquipmentType t = EquipmentType.Foot; t <= EquipmentType.Weapon; t++)
				ic.slotContainer.transform.Find("CharInventory" + t).gameObject.AddComponent<CharInventoryItem>();
			// The unit effects and the spawn explosion remove themselves: the explosion when its particles end.
			foreach (EffectType t in Enum.GetValues(typeof(EffectType)))
				((GameObject)Resources.Load("Prefabs/Effect/" + t)).AddComponent<AutoDestroy>();
			GameObject explosion = (GameObject)Resources.Load("Prefabs/Effect/Explosion17");
			explosion.AddComponent<ParticleSystem>();
			explosion.AddComponent<CFX_AutoDestructShuriken>();
		}

		static void BuildPopups()
		{
			foreach (string[] p in Popups)
			{
				string path = "/UI Root/Popup/" + p[0];
				GameObject g = Obj(path, false);
				foreach (GameObject x in new[] { g, Obj(path + "/Popup"), Obj(path + "/Sprite") }) x.layer = (int)LayerType.Popup;
				string type = p.Length == 1 ? p[0] : p[1];
				if (type != null) Add(g, Commands.FindType(type));
			}
			// The name field shows its text in userNameText, and a change of it runs OnChange.
			PopupSetName sn = GameObject.Find("/UI Root/Popup/PopupSetName").GetComponent<PopupSetName>();
			sn.userName.label = sn.userNameText;
			sn.userName.onChange.Add(new EventDelegate(sn, "OnChange"));
			// The settings popup: 7 titles with their button captions (Start fills them), and the performance list runs OnPerformanceChange.
			MenuPopup mp = GameObject.Find("/UI Root/Popup/PopupMenu").GetComponent<MenuPopup>();
			mp.label = Many<UILabel>("/UI Root/Popup/PopupMenu/Popup/Label{0}", 14);
			mp.performance.onChange.Add(new EventDelegate(mp, "OnPerformanceChange"));
			// The account list's notice shows in its info panel.
			PopupMyAccountList al = GameObject.Find("/UI Root/Popup/PopupMyAccountList").GetComponent<PopupMyAccountList>();
			al.infoLabel.transform.parent = al.info.transform;
			UnitPopup up = GameObject.Find("/UI Root/Popup/PopupUnit").GetComponent<UnitPopup>();
			Set(up, "popup", GameObject.Find("/UI Root/Popup/PopupUnit/Popup"));
			up.slotItems = Many<UnitSlotItem>("/UI Root/Popup/PopupUnit/Popup/Slot{0}", Global.MAX_CHARACTER_SLOT);
			// Each slot is a 100-pixel box under the long touch's ray, in a row at y 100, x 220 + 120 n (screen pixels;
			// a world unit is 360 pixels from the centre).
			for (int i = 0; i < up.slotItems.Length; i++)
			{
				up.slotItems[i].index = i;
				up.slotItems[i].transform.localPosition = new Vector3((i * 120 - 420) / 360f, -260 / 360f, 0f);
				up.slotItems[i].gameObject.AddComponent<BoxCollider>().size = new Vector3(100 / 360f, 100 / 360f, 1f);
				up.slotItems[i].gameObject.AddComponent<UIDragScrollView>();
			}
			// The profile: its two scroll panels (heroes, runes) and the four ranks (Season, 8vs8, 5vs5, 3vs3), each a panel with its labels and badge.
			PopupUserInfo ui = GameObject.Find("/UI Root/Popup/PopupUserInfo").GetComponent<PopupUserInfo>();
			ui.childPanel = new[] { Add<UIPanel>("/UI Root/Popup/PopupUserInfo/Popup/Heroes"), Add<UIPanel>("/UI Root/Popup/PopupUserInfo/Popup/Runes") };
			string rank = "/UI Root/Popup/PopupUserInfo/Popup/Rank{0}/";
			ui.rating = Many<UILabel>(rank + "rating", 4);
			ui.ranking = Many<UILabel>(rank + "ranking", 4);
			ui.grade = Many<UILabel>(rank + "grade", 4);
			ui.title = Many<UILabel>(rank + "title", 4);
			ui.frame1 = Many<UISprite>(rank + "frame1", 4);
			ui.frame2 = Many<UISprite>(rank + "frame2", 4);
			ui.badge = Many<UISprite>(rank + "badge", 4);
			// The ranking's pick list runs OnChangeSelect; Global is on.
			PopupRanking pr = GameObject.Find("/UI Root/Popup/PopupRanking").GetComponent<PopupRanking>();
			pr.popupRanking.onChange.Add(new EventDelegate(pr, "OnChangeSelect"));
			pr.globalToggle.value = true;
			// The spin's reward button shows when the wheel stops.
			GameObject.Find("/UI Root/Popup/PopupSpin").GetComponent<SpinGame>().btnReward.SetActive(false);
		}

		static void BuildUI()
		{
			UIManager ui = (UIManager)Add(GameObject.Find("/UI Root"), typeof(UIManager));
			ui.goldText.text = "0";
			ui.jewelText.text = "0";
			Set(ui, "purchasePopup2", Obj("/UI Root/Popup/PopupPurchase2", false));
			Set(ui, "purchasePopup3", Obj("/UI Root/Popup/PopupPurchase3", false));
			Set(ui, "gameOverPopup", Obj("/UI Root/Popup/PopupGameOver", false));
			Set(ui, "confirmPopup", Obj("/UI Root/Popup/PopupConfirm", false));
			Set(ui, "menuPopup", Obj("/UI Root/Popup/PopupMenu", false));
			Set(ui, "unitPopup", Obj("/UI Root/Popup/PopupUnit", false));
			Set(ui, "unitContainer", Add<UIGrid>("/UI Root/Popup/PopupUnit/Popup/Units").gameObject);
			Set(ui, "skillView", Obj("/UI Root/MainMenu/Skill/SkillView"));
			Set(ui, "lastItem", null);
			Obj("/UI Root/MainMenu");
			Add<UIWidget>("/UI Root/UI/MenuFrame");
			Add<UIScrollView>("/UI Root/InventoryView");
			Add<UIScrollView>("/UI Root/InventoryMenu/RuneMenu/RuneView");

			// The six menus and their buttons, in GameMenu order; the Stat menu is open.
			string[] menus = { "Stat", "Skill", "Inventory", "PvP", "Camp", "Store" };
			ui.menuName = new UILabel[menus.Length];
			for (int i = 0; i < menus.Length; i++)
			{
				ui.mainMenus.Add(Add<UIPanel>("/UI Root/MainMenu/" + menus[i], i == 0).gameObject);
				ui.mainMenuButtons.Add(Add<UIButton>("/UI Root/MainMenu/Buttons/" + menus[i]).gameObject);
				ui.menuName[i] = Add<UILabel>("/UI Root/MainMenu/Buttons/" + menus[i] + "/Label");
			}
			Set(ui, "inventoryMenu", Obj("/UI Root/InventoryMenu", false));
			ui.pvpInfo.SetActive(false);
			Add(Obj("/UI Root/InventoryMenu"), typeof(Inventory));
			Add(Obj("/UI Root/InventoryMenu/RuneMenu"), typeof(RuneInventory));

			// Party slots and the stat buttons (labels Attack, Stamina, Defence, Evade, Critical, HP Regen).
			ui.characterButtons.AddRange(Many<CharacterButton>("/UI Root/Characters/Slot{0}", Global.MAX_CHARACTER_SLOT));
			// A fallen hero's revival costs one heart ("Revival: 1").
			foreach (CharacterButton b in ui.characterButtons) b.needJewelForRevive.text = "1";
			StatType[] stats = { StatType.Attack, StatType.Vitility, StatType.Defence, StatType.Evade, StatType.Critical, StatType.Regen };
			for (int i = 0; i < stats.Length; i++)
			{
				UpgradeButton b = Add<UpgradeButton>("/UI Root/MainMenu/Stat/" + stats[i]);
				b.upgradeType = stats[i];
				b.needAssetType = AssetType.Gold;
				ui.statUpgradeButtons.Add(b);
			}
			BuildStore(ui);
			foreach (PvPType t in Enum.GetValues(typeof(PvPType)))
			{
				PvPItemButton b = Add<PvPItemButton>("/UI Root/MainMenu/PvP/" + t);
				b.pvpType = t;
				Add<UILabel>("/UI Root/MainMenu/PvP/" + t + "/Amount");
				Add<UILabel>("/UI Root/MainMenu/PvP/" + t + "/Sprite/Icon/Label");
			}
			ItemID[] products = { ItemID.Last, ItemID.Linen1, ItemID.Wood1, ItemID.Ore1, ItemID.Substance1, ItemID.Reagent1 };
			ui.productItems = new ProductItem[products.Length];
			for (int i = 0; i < products.Length; i++)
			{
				ui.productItems[i] = Add<ProductItem>("/UI Root/MainMenu/Camp/" + (products[i] == ItemID.Last ? "Rare" : products[i].ToString()));
				ui.productItems[i].itemID = products[i];
			}
			RandomBoxItemType[] boxes = { RandomBoxItemType.EpicItem, RandomBoxItemType.LegendItem, RandomBoxItemType.Artifact };
			ui.randomBoxItem = new RandomBoxItem[boxes.Length];
			for (int i = 0; i < boxes.Length; i++)
			{
				ui.randomBoxItem[i] = Add<RandomBoxItem>("/UI Root/MainMenu/Store/" + boxes[i] + "Box");
				ui.randomBoxItem[i].itemType = boxes[i];
			}

			Set(ui, "dailyQuest", Add<DailyQuest>("/UI Root/DailyQuest").gameObject);
			Tutorial tu = Add<Tutorial>("/UI Root/Tutorial");
			GameObject[] steps = { tu.step1, tu.step2, tu.step3, tu.step4, tu.gift, tu.stat, tu.unit, tu.pvp };
			UILabel[] texts = { tu.textStep1, tu.textStep2, tu.textStep3, tu.textStep4, tu.textGift, tu.textStat, tu.textUnit, tu.textPvP };
			for (int i = 0; i < steps.Length; i++)
			{
				texts[i].transform.parent = steps[i].transform;
				steps[i].SetActive(false);
			}
			tu.bg.SetActive(false);
			GameTooltip gt = Add<GameTooltip>("/UI Root/GameTooltip");
			gt.tooltip = gt.panel.gameObject;
			gt.tooltip.SetActive(false);
			foreach (Type t in new[] { typeof(ItemTooltip), typeof(CommonTooltip) })
			{
				Component c = Add(Obj("/UI Root/" + t.Name), t);
				GameObject tip = (GameObject)t.GetField("tooltip").GetValue(c);
				tip.AddComponent<UIPanel>();
				tip.SetActive(false);
			}
		}

		// The store: each button's product follows its labels (title, bonus, price) and UIAPManager's keys.
		static void BuildStore(UIManager ui)
		{
			ui.storeItemTitle = new UILabel[16];
			ui.storeItemBonus = new UILabel[13];
			ui.storeItemPrice = new UILabel[14];
			ui.storeItemSapphireTitle = new UILabel[2];
			ui.storeItemSapphireBonus = new UILabel[2];
			ui.storeItemSapphirePrice = new UILabel[2];
			// title, bonus and price label index (-1: none), object name, needAsset, assetType, amount, totalAmount
			var items = new List<object[]> {
				new object[] { 0, 0, 0, "Jewel2000", AssetType.Jewel, AssetType.Jewel, 100, 0 },
				new object[] { 1, 1, 1, "Jewel10000", AssetType.Jewel, AssetType.Jewel, 1000, 0 },
				new object[] { 2, 2, 2, "Jewel30000", AssetType.Jewel, AssetType.Jewel, 3000, 0 },
				new object[] { 3, 3, 3, "Jewel50000", AssetType.Jewel, AssetType.Jewel, 5000, 0 },
				new object[] { 4, 4, 4, "Jewel100000", AssetType.Jewel, AssetType.Jewel, 10000, 0 },
				new object[] { 5, 5, 5, "Jewel150000", AssetType.Jewel, AssetType.Jewel, 15000, 0 },
				new object[] { 6, 6, 6, "Jewel200000", AssetType.Jewel, AssetType.Jewel, 20000, 0 },
				new object[] { 7, -1, -1, "Gold5000", AssetType.Jewel, AssetType.Gold, 5000 / DataManager.goldPerJewel, 5000 },
				new object[] { 8, -1, -1, "Gold100000", AssetType.Jewel, AssetType.Gold, 100000 / DataManager.goldPerJewel, 100000 },
				new object[] { 9, -1, 13, "Heart1", AssetType.Jewel, AssetType.Heart, DataManager.heartPerJewel, 1 },
				new object[] { 10, 7, -1, "DailyItemBox", AssetType.Jewel, AssetType.Jewel, 13, 0 },
				new object[] { 11, 8, 8, "VIP2", null, null, 0, 0 },   // the VIP packs are not sold (no product)
				new object[] { 12, 9, 9, "Speed30M", AssetType.Jewel, AssetType.Jewel, 5, 0 },
				new object[] { 13, 10, 10, "Speed2H", AssetType.Jewel, AssetType.Jewel, 6, 0 },
				new object[] { 14, 11, 11, "Speed6H", AssetType.Jewel, AssetType.Jewel, 7, 0 },
				new object[] { 15, 12, 12, "Speed12H", AssetType.Jewel, AssetType.Jewel, 8, 0 },
			};
			foreach (object[] it in items)
			{
				string path = "/UI Root/MainMenu/Store/" + it[3];
				ui.storeItemTitle[(int)it[0]] = Add<UILabel>(path + "/Title");
				if ((int)it[1] >= 0) ui.storeItemBonus[(int)it[1]] = Add<UILabel>(path + "/Bonus");
				if ((int)it[2] >= 0) ui.storeItemPrice[(int)it[2]] = Add<UILabel>(path + "/Price");
				if (it[4] != null) StoreButton(path, (AssetType)it[4], (AssetType)it[5], (int)it[6], (int)it[7]);
			}
			ui.storeItemPrice[7] = Add<UILabel>("/UI Root/MainMenu/Store/VIP1/Price");
			ui.storeItemDailyItemPrice = Add<UILabel>("/UI Root/MainMenu/Store/DailyItemBox/Price");
			for (int i = 0; i < 2; i++)
			{
				string path = "/UI Root/MainMenu/Store/Sapphire" + (i == 0 ? 99 : 250);
				ui.storeItemSapphireTitle[i] = Add<UILabel>(path + "/Title");
				ui.storeItemSapphireBonus[i] = Add<UILabel>(path + "/Bonus");
				ui.storeItemSapphirePrice[i] = Add<UILabel>(path + "/Price");
				StoreButton(path, AssetType.Jewel, AssetType.Jewel, 11 + i, 0);
			}
			ui.resetTitle = Add<UILabel>("/UI Root/MainMenu/Store/Reset/Title");
			ui.resetContent = Add<UILabel>("/UI Root/MainMenu/Store/Reset/Bonus");
			ui.resetPrice = Add<UILabel>("/UI Root/MainMenu/Store/Reset/Price");
			StoreButton("/UI Root/MainMenu/Store/Reset", AssetType.Jewel, AssetType.Jewel, 20, 0);
			ui.clearBonusTitle = new[] { Add<UILabel>("/UI Root/clearBonus1/Title"), Add<UILabel>("/UI Root/clearBonus2/Title") };
			ui.clearBonus1.SetActive(false);
			ui.clearBonus2.SetActive(false);
			ui.showADTitle = Many<UILabel>("/UI Root/MainMenu/Store/AD{0}/Title", 2);
			ui.showADContent = Many<UILabel>("/UI Root/MainMenu/Store/AD{0}/Content", 2);
			ui.showADButtonTitle = Many<UILabel>("/UI Root/MainMenu/Store/AD{0}/Button/Label", 2);
			ui.adButtons = Many<UIButton>("/UI Root/MainMenu/Store/AD{0}/Button", 2);
		}

		static void StoreButton(string path, AssetType needAsset, AssetType assetType, int amount, int totalAmount)
		{
			StoreItemButton b = Add<StoreItemButton>(path);
			b.needAsset = needAsset;
			b.assetType = assetType;
			b.amount = amount;
			b.totalAmount = totalAmount;
			b.title = GameObject.Find(path + "/Title").GetComponent<UILabel>();
			b.bonus = GameObject.Find(path + "/Bonus").GetComponent<UILabel>();
		}
	}
}

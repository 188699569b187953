// LobbyScene: scene "S100", the lobby, built as Unity would load it from the game's files: the
// lobby manager (back key, quit), the menu manager with its coin texts, page buttons and the four
// pages in a panel manager (menu, scores, store with its help demo of the guns, credits), the
// level picker and the GUI camera.
// Also the prefabs that the lobby's pages, the result window and the capsule machine load by
// path: the list rows (UI/StoreListItem, UI/ScoreListItem, UI/EggListItem,
// UI/AchievementListItem), their icons (StoreIcon/<id>, ScoreIcon/<rank>, AchievementIcon/<n>,
// EggIcon/<Name>), the vocabulary cards (VocCard/<Type>) and the buffs
// (Buff/<Name>). Art is blank.
using System;
using UnityEngine;

namespace Play
{
    public static partial class Scenes
    {
        /// <summary>Scene "S100", the lobby, and the prefabs that the lobby loads.</summary>
        static void RegisterLobby()
        {
            Engine.RegisterScene("S100", LobbyScene);

            Engine.RegisterPrefab(XResourcePaths.m_UI + "StoreListItem", StoreListItem);
            Engine.RegisterPrefab(XResourcePaths.m_UI + "ScoreListItem", ScoreListItem);
            Engine.RegisterPrefab(XResourcePaths.m_UI + "EggListItem", EggListItem);
            Engine.RegisterPrefab(XResourcePaths.m_UI + "AchievementListItem", AchievementListItem);

            // XStoreListItem.icon loads a prefab for every listed id but the wagon levels (5-8),
            // which are sprites of the row itself; the energy items are never listed.
            foreach (XStore.XItemID id in Enum.GetValues(typeof(XStore.XItemID)))
            {
                int value = (int)id;
                if ((value >= (int)XStore.XItemID.WagonLV2 && value <= (int)XStore.XItemID.WagonLV5) || value >= (int)XStore.XItemID.EnergyPlusOne) continue;
                Engine.RegisterPrefab(XResourcePaths.m_StoreIcon + value, () => Make.Sprite("StoreIcon" + value, (Component)null).gameObject);
            }

            // XScore keeps ten scores; the score page's rows take their rank as the icon.
            for (int r = 0; r < 10; r++)
            {
                int rank = r;
                Engine.RegisterPrefab(XResourcePaths.m_ScoreIcon + rank, () => ScoreIcon(rank));
            }

            for (int i = 0; i < (int)XAchievementSystem.Achievement.ACHIEVEMENT_COUNT; i++)
            {
                int id = i;
                Engine.RegisterPrefab(XResourcePaths.m_AchievementIcon + id, () => Make.Sprite("AchievementIcon" + id, (Component)null).gameObject);
            }

            foreach (EggInfo egg in Eggs)
            {
                EggInfo e = egg;
                Engine.RegisterPrefab(XResourcePaths.m_EggIcon + e.name, () => EggIcon(e.name, e.title, false).gameObject);
            }

            foreach (XVocCard.XVocCardData.Type t in Enum.GetValues(typeof(XVocCard.XVocCardData.Type)))
            {
                XVocCard.XVocCardData.Type type = t;
                Engine.RegisterPrefab(XResourcePaths.m_VocCard + type, () => VocCard(type));
            }

            foreach (string name in BuffNames)
            {
                string n = name;
                Engine.RegisterPrefab(XResourcePaths.m_Buff + n, () => Buff(n));
            }
        }

        #region scene
        /// <summary>The lobby scene.</summary>
        static void LobbyScene()
        {
            Make.Add<XLobbyManager>("LobbyManager", (Component)null);

            // The camera through which the lobby's GUI is seen; XMenuManager hands it to EZ GUI,
            // and a yes on the quit popup switches it off.
            Make.Camera("GUICamera", (Component)null, "GameGUI1Camera");

            XMenuManager menu = Make.Add<XMenuManager>("MenuManager", (Component)null);
            menu.m_butClick = Make.Clip("ButtonClick", 0.2f);
            menu.m_StartButClick = Make.Clip("StartClick", 0.5f);

            GameObject top = Make.Obj("TopBar", menu);
            Make.Text("CoinsLabel", top.transform, "COINS");
            SpriteText coins = Make.Text("Coins", top.transform);
            Make.Button("BuyCoinsBut", top.transform, menu, "OnPurchase", "Get Coins");

            // One radio group, in page order (0 menu, 1 scores, 2 store, 3 credits).
            GameObject bar = Make.Obj("PageBar", menu);
            string[][] pages =
            {
                new[] { "MenuBut", "BringInMenu", "Menu" },
                new[] { "ScoreBut", "BringInScore", "Scores" },
                new[] { "StoreBut", "BringInStore", "Store" },
                new[] { "CreditBut", "BringInCredit", "Credits" },
            };
            menu.pageBtn = Array.ConvertAll(pages, p => Make.Button<UIRadioBtn>(p[0], bar.transform, menu, p[1], p[2]));

            menu.PageManager = Make.Add<UIPanelManager>("Pages", menu);
            Transform pm = menu.PageManager.transform;
            XMenuPanelControl menuPage = MenuPage(pm, menu);
            XScorePanelControl scorePage = ScorePage(pm, menu);
            XStorePanelControl storePage = StorePage(pm, out SpriteText storeCoins);
            XCreditPanelControl creditPage = CreditPage(pm);
            menu.PanelControls = new XLobbyPanelControlBase[] { menuPage, scorePage, storePage, creditPage };
            menu.money = new[] { coins, storeCoins };

            menu.m_levelWindow = LevelWindow();
        }

        /// <summary>A page of the panel manager. Pages wait inactive until brought in, and a
        /// dismissed page is deactivated at once, so only the page brought in is on screen.</summary>
        static UIPanel Page(string name, Transform pages, int index)
        {
            UIPanel p = Make.Panel(name, pages, true);
            p.index = index;
            p.transitionDuration = 0f;
            p.gameObject.SetActive(false);
            return p;
        }

        static XMenuPanelControl MenuPage(Transform pages, XMenuManager menu)
        {
            UIPanel page = Page("MenuPage", pages, 0);
            XMenuPanelControl c = page.gameObject.AddComponent<XMenuPanelControl>();
            c.m_butClick = Make.Clip("ButtonClick", 0.2f);

            Make.Text("Title", page, "TYPING SHOOTER");
            Make.Text("Hint", page, "Type the words on the outlaws to shoot them!");
            Make.Button("StartBut", page, menu, "GoToLoading", "Start");
            Make.Button("OptionsBut", page, c, "OPTClick", "Options");

            GameObject options = Make.Obj("Options", page);
            c.Music = Toggle("MusicBut", options.transform, c, "OnMusicButClick", "Music");
            c.Sound = Toggle("SoundBut", options.transform, c, "OnSoundButClick", "Sound");
            c.Vibration = Toggle("VibrationBut", options.transform, c, "OnVibrationButClick", "Vibration");
            c.UpperCase = Toggle("UpperCaseBut", options.transform, c, "OnUpperButClick", "Upper Case");

            Make.Button("FBBut", page, c, "FBClick", "Facebook Login");
            Make.Button("FBPageBut", page, c, "FPClick", "Fan Page");
            c.m_gameCenterBut = Make.Button("GameCenterBut", page, c, "GCClick", "Leaderboard");
            c.m_tapjoyBut = Make.Button("TapjoyBut", page, c, "TapjoyClick", "Free Coins");
            return c;
        }

        /// <summary>An on/off switch: state 0 is on, as the menu and pause windows read it.</summary>
        static UIStateToggleBtn Toggle(string name, Transform parent, MonoBehaviour target, string method, string label)
        {
            UIStateToggleBtn t = Make.Button<UIStateToggleBtn>(name, parent, target, method, label);
            t.states = new[] { "On", "Off" };
            return t;
        }

        /// <summary>A tab of a page with the panel it shows; the panel holds the tab's list.</summary>
        static UIPanelTab Tab(string name, Transform tabs, Transform page, MonoBehaviour target, string method, string label, string panelName, string title)
        {
            UIPanelTab tab = Make.Button<UIPanelTab>(name, tabs, target, method, label);
            UIPanel panel = Make.Panel(panelName, page);
            if (title != null) Make.Text("Title", panel, title);
            Make.Add<UIScrollList>("List", panel);
            tab.panel = panel;
            return tab;
        }

        static XScorePanelControl ScorePage(Transform pages, XMenuManager menu)
        {
            UIPanel page = Page("ScorePage", pages, 1);
            XScorePanelControl c = page.gameObject.AddComponent<XScorePanelControl>();
            c.m_menuManager = menu;
            c.m_butClick = Make.Clip("ButtonClick", 0.2f);

            // XScorePanelControl pairs tab i with panel i; XMenuManager finds the collection tab
            // by its name "TabEggBut".
            GameObject tabs = Make.Obj("Tabs", page);
            c.Tabs = new[]
            {
                Tab("TabScoreBut", tabs.transform, page.transform, c, "OnTab1", "High Scores", "ScorePanel", "YOUR BEST RUNS"),
                Tab("TabEggBut", tabs.transform, page.transform, c, "OnTab2", "Collection", "EggPanel", "CAPSULE COLLECTION"),
                Tab("TabObjectiveBut", tabs.transform, page.transform, c, "OnTab3", "Objective", "ObjectivePanel", null),
            };
            return c;
        }

        static XStorePanelControl StorePage(Transform pages, out SpriteText coins)
        {
            UIPanel page = Page("StorePage", pages, 2);
            XStorePanelControl c = page.gameObject.AddComponent<XStorePanelControl>();
            c.m_butClick = Make.Clip("ButtonClick", 0.2f);
            c.m_onBuySound = Make.Clip("Cash", 0.5f);

            Make.Text("Title", page, "GENERAL STORE");
            Make.Text("CoinsLabel", page, "Your coins:");
            coins = Make.Text("Coins", page);

            GameObject tabs = Make.Obj("Tabs", page);
            c.Tabs = new[]
            {
                Tab("TabAmmoBut", tabs.transform, page.transform, c, "OnTab1", "Ammo", "AmmoPanel", null),
                Tab("TabUpgradeBut", tabs.transform, page.transform, c, "OnTab2", "Upgrades", "UpgradePanel", null),
            };
            c.Guns = HelpDemo(page.transform);
            return c;
        }

        #region help demo
        /// <summary>The store page's help demo (HelpControl): a radio button per gun whose tap
        /// plays the dummy's clip named after the gun, a stop button, the dummy (and for the
        /// shotgun a second one) on a scrolling ground, and the Eagle Eye's red flash. Returns
        /// the gun buttons.</summary>
        static UIRadioBtn[] HelpDemo(Transform page)
        {
            HelpControl help = Make.Add<HelpControl>("Help", page);
            Make.Text("Title", help, "HOW THE GUNS SHOOT");
            Make.Text("Hint", help, "Tap a gun to watch it at work.");

            GameObject guns = Make.Obj("Guns", help);
            string[][] buttons =
            {
                new[] { "HelpRevolverBut", "OnRevSelected", "Revolver" },
                new[] { "HelpRifleBut", "OnRifleSelected", "Rifle" },
                new[] { "HelpShotgunBut", "OnShotgunSelected", "Shotgun" },
                new[] { "HelpSniperRifleBut", "OnSniperSelected", "Sniper Rifle" },
                new[] { "HelpMachineGunBut", "OnMachinegunSelected", "Machine Gun" },
                new[] { "HelpEagleEyeBut", "OnEagleeyeSelected", "Eagle Eye" },
            };
            UIRadioBtn[] radios = Array.ConvertAll(buttons, b => Make.Button<UIRadioBtn>(b[0], guns.transform, help, b[1], b[2]));
            Make.Button("HelpStopBut", help, help, "OnAnimationCancel", "Stop");

            GameObject stage = Make.Obj("Stage", help);
            Animation ground = Make.Obj("Ground", stage).AddComponent<Animation>();
            ground.clips.Add(Make.AnimClip("Scroll", 1f));
            ground.gameObject.AddComponent<LoopAnimator>().LoopAnimName = "Scroll";

            // Each clip is the word "Hello" (HelpAnimator.TestString) shown as the gun sees it
            // and shot letter by letter: OnHit(n) reddens the first n letters.
            HelpAnimator dummy = HelpDummy("Dummy", stage,
                HelpClip("Revolver", 4f, (0.1f, "Run", 0), (0.2f, "ChangeQuestion", 0),
                    (1f, "OnHit", 1), (1.3f, "OnHit", 2), (1.6f, "OnHit", 3), (1.9f, "OnHit", 4), (2.2f, "OnHit", 5),
                    (2.3f, "Death", 0), (3f, "Reload", 0), (3.8f, "RestoreQuestion", 0)),
                HelpClip("Rifle", 3.5f, (0.1f, "Run", 0), (0.2f, "ChangeQuestion", 0),
                    (0.8f, "OnHit", 1), (1f, "OnHit", 2), (1.2f, "OnHit", 3), (1.4f, "OnHit", 4), (1.6f, "OnHit", 5),
                    (1.7f, "Death", 0), (2.5f, "Reload", 0), (3.3f, "RestoreQuestion", 0)),
                ShotgunClip(),
                HelpClip("SniperRifle", 3f, (0.1f, "Run", 0), (0.2f, "ChangeQuestion", 0),
                    (1f, "OnHit", 1), (1.1f, "Death", 0), (2f, "Reload", 0), (2.8f, "RestoreQuestion", 0)),
                HelpClip("MachineGun", 3f, (0.1f, "Run", 0), (0.2f, "ChangeQuestion", 0),
                    (0.8f, "OnHit", 1), (0.9f, "OnHit", 2), (1f, "OnHit", 3), (1.1f, "OnHit", 4), (1.2f, "OnHit", 5),
                    (1.3f, "Death", 0), (2.8f, "RestoreQuestion", 0)),
                HelpClip("EagleEye", 3f, (0.1f, "Run", 0), (0.2f, "ChangeQuestion", 0), (0.5f, "PlayEagleEye", 0),
                    (1.2f, "OnHit", 1), (1.3f, "Death", 0), (2.8f, "RestoreQuestion", 0)));
            HelpAnimator dummy2 = HelpDummy("Dummy2", stage, ShotgunClip());
            help.dummy = dummy.gameObject;
            help.dummy2 = dummy2.gameObject;

            // The Eagle Eye's flash: red panels over the stage, brought in and dismissed by
            // EagleEyeHelper, which then switches the whole flash off.
            EagleEyeHelper eagle = Make.Add<EagleEyeHelper>("EagleEye", stage);
            eagle.gameObject.AddComponent<XAudio>().m_audioClips.Add(Make.Clip("EagleEyeFlash", 0.5f));
            foreach (string name in new[] { "FlashTop", "FlashBottom" })
            {
                UIPanel flash = Make.Panel(name, eagle);
                flash.gameObject.AddComponent<PackedSprite>().Color = new Color(0.7f, 0f, 0f);
                flash.gameObject.AddComponent<Renderer>();
            }
            dummy.EagleEye = eagle.gameObject;
            return radios;
        }

        /// <summary>An outlaw of the demo: its body sprite with the XAnimController.Anim
        /// animations in order, the word it carries, and the clips that HelpAnimator plays.</summary>
        static HelpAnimator HelpDummy(string name, GameObject stage, params AnimationClip[] clips)
        {
            GameObject d = Make.Obj(name, stage);
            d.AddComponent<Animation>().clips.AddRange(clips);
            d.AddComponent<XAnimController>();
            Make.Sprite("Body", d.transform, "Run:0.5", "Attack:0.3", "Death:0.6", "Hit:0.2", "BombDeath:0.6", "Sprint:0.5");
            Make.Text("Question", d.transform, "Hello");
            return d.AddComponent<HelpAnimator>();
        }

        /// <summary>The shotgun's clip, played by both dummies at once: one blast hits both.</summary>
        static AnimationClip ShotgunClip()
        {
            return HelpClip("Shotgun", 3.5f, (0.1f, "Run", 0), (0.2f, "ChangeQuestion", 0),
                (1f, "OnHit", 1), (1.4f, "OnHit", 2), (1.8f, "OnHit", 3), (2.2f, "OnHit", 4), (2.6f, "OnHit", 5),
                (2.7f, "Death", 0), (3.3f, "RestoreQuestion", 0));
        }

        /// <summary>A demo clip that loops until it is stopped; each event passes its number to
        /// the method (an int parameter, as Unity's animation events do).</summary>
        static AnimationClip HelpClip(string name, float length, params (float time, string method, int arg)[] events)
        {
            AnimationClip c = Make.AnimClip(name, length, Array.ConvertAll(events, e => (e.time, e.method)));
            for (int i = 0; i < events.Length; i++) c.events[i].intParameter = events[i].arg;
            c.wrapMode = WrapMode.Loop;
            return c;
        }
        #endregion

        static XCreditPanelControl CreditPage(Transform pages)
        {
            UIPanel page = Page("CreditPage", pages, 3);
            XCreditPanelControl c = page.gameObject.AddComponent<XCreditPanelControl>();
            Make.Text("Title", page, "CREDITS");
            Make.Text("Game", page, "A typing shooter: the faster you type, the faster we shoot!");
            Make.Text("Team", page, "Design, code, art and sound: the game's team");
            Make.Text("Thanks", page, "Thanks for playing!");
            return c;
        }

        /// <summary>The level picker: one card per XVocCard type in a list, moved by left and
        /// right; it hides itself when the lobby starts.</summary>
        static XVocCardSelectedWindow LevelWindow()
        {
            XVocCardSelectedWindow w = Make.Add<XVocCardSelectedWindow>("LevelWindow", (Component)null);
            w.m_panel = Make.Panel("Panel", w);
            Make.Text("Title", w.m_panel, "Choose your words");
            w.m_levelScrollList = Make.Add<UIScrollList>("Cards", w.m_panel);
            Make.Button("LeftBut", w.m_panel, w, "OnLeftClick", "<");
            Make.Button("RightBut", w.m_panel, w, "OnRightClick", ">");
            w.m_startBut = Make.Button("SelectBut", w.m_panel, w, "OnSelected", "Start");
            Make.Button("CloseBut", w.m_panel, w, "OnClose", "Close");
            w.m_popSound = Make.Clip("Pop", 0.3f);
            w.m_StartButClick = Make.Clip("StartClick", 0.5f);
            w.m_closeSound = Make.Clip("Close", 0.2f);
            w.m_clickButSound = Make.Clip("ButtonClick", 0.2f);
            return w;
        }
        #endregion

        #region list rows
        /// <summary>A row of the store (XStoreListItem): name, description, note, price, the
        /// sold-out badge, the buy button and the four wagon pictures (ids 5-8).</summary>
        static GameObject StoreListItem()
        {
            XStoreListItem item = Make.Add<XStoreListItem>("StoreListItem", (Component)null);
            item.m_bk = Make.Sprite("Bk", item);
            item.m_iconPos = Make.Obj("Icon", item).transform;
            item.m_iconSprite = new[]
            {
                Make.Sprite("WagonLV2", item.m_iconPos),
                Make.Sprite("WagonLV3", item.m_iconPos),
                Make.Sprite("WagonLV4", item.m_iconPos),
                Make.Sprite("WagonLV5", item.m_iconPos),
            };
            item.m_name = Make.Text("Name", item);
            item.m_desc = Make.Text("Desc", item);
            item.m_ps = Make.Text("Ps", item);
            item.m_price = Make.Text("Price", item);
            item.m_soldout = Make.Sprite("SoldOut", item);
            item.m_buyBut = Make.Button("BuyBut", item, item, "OnBuyBut", "Buy");
            return item.gameObject;
        }

        /// <summary>A row of the high scores (XScoreListItem): the rank's icon, the score and
        /// the Facebook share button, which the row wires to itself.</summary>
        static GameObject ScoreListItem()
        {
            XScoreListItem item = Make.Add<XScoreListItem>("ScoreListItem", (Component)null);
            item.m_bk = Make.Sprite("Bk", item);
            item.m_iconPos = Make.Obj("Icon", item).transform;
            item.m_score = Make.Text("Score", item);
            Make.Button("ShareBut", item, null, "FBClick", "Share");
            item.m_getCoinsSound = Make.Clip("Coins", 0.5f);
            return item.gameObject;
        }

        /// <summary>A row of the achievements completed in a round (XAchievementListItem): its
        /// icon, name, description and reward.</summary>
        static GameObject AchievementListItem()
        {
            XAchievementListItem item = Make.Add<XAchievementListItem>("AchievementListItem", (Component)null);
            item.m_bk = Make.Sprite("Bk", item);
            item.m_iconPos = Make.Obj("Icon", item).transform;
            item.m_name = Make.Text("Name", item);
            item.m_desc = Make.Text("Desc", item);
            item.m_coin = Make.Text("Coin", item);
            return item.gameObject;
        }

        /// <summary>The medal of a rank (0 is the best).</summary>
        static GameObject ScoreIcon(int rank)
        {
            PackedSprite s = Make.Sprite("ScoreIcon" + rank, (Component)null);
            Make.Text("Rank", s, "No." + (rank + 1));
            return s.gameObject;
        }

        /// <summary>A row of the capsule collection (XEggListItem): three places, each holding a
        /// blank capsule until an egg that the player got takes it.</summary>
        static GameObject EggListItem()
        {
            XEggListItem item = Make.Add<XEggListItem>("EggListItem", (Component)null);
            item.m_eggIconPos = new[]
            {
                Make.Obj("Place1", item).transform,
                Make.Obj("Place2", item).transform,
                Make.Obj("Place3", item).transform,
            };
            // A prefab of its own, which the row's field points at.
            item.m_defaultEggPrefab = EggIcon("EmptyEgg", "?", true);
            return item.gameObject;
        }
        #endregion

        #region eggs, cards, buffs
        /// <summary>A capsule prize (Table/EggInfo): the prefab name, and the name on its picture.</summary>
        struct EggInfo
        {
            public string name;
            public string title;

            public EggInfo(string name, string title)
            {
                this.name = name;
                this.title = title;
            }
        }

        /// <summary>The prizes of Table/EggInfo, ids 0 to 29 in order.</summary>
        static readonly EggInfo[] Eggs =
        {
            new EggInfo("SheriffStar", "Sheriff Star"),
            new EggInfo("CowboyHat", "Cowboy Hat"),
            new EggInfo("Horseshoe", "Horseshoe"),
            new EggInfo("Spur", "Spur"),
            new EggInfo("Lasso", "Lasso"),
            new EggInfo("Cactus", "Cactus"),
            new EggInfo("Canteen", "Canteen"),
            new EggInfo("OilLamp", "Oil Lamp"),
            new EggInfo("Tumbleweed", "Tumbleweed"),
            new EggInfo("Bandana", "Bandana"),
            new EggInfo("WantedPoster", "Wanted Poster"),
            new EggInfo("Harmonica", "Harmonica"),
            new EggInfo("PocketWatch", "Pocket Watch"),
            new EggInfo("GoldNugget", "Gold Nugget"),
            new EggInfo("Dynamite", "Dynamite"),
            new EggInfo("PlayingCards", "Playing Cards"),
            new EggInfo("BowieKnife", "Bowie Knife"),
            new EggInfo("CattleSkull", "Cattle Skull"),
            new EggInfo("WagonWheel", "Wagon Wheel"),
            new EggInfo("ZombieHand", "Zombie Hand"),
            new EggInfo("ZombieBoy", "Zombie Boy"),
            new EggInfo("ZombieGirl", "Zombie Girl"),
            new EggInfo("ZombieChicken", "Zombie Chicken"),
            new EggInfo("SantaHat", "Santa Hat"),
            new EggInfo("OilBarrel", "Oil Barrel"),
            new EggInfo("GoldenChicken", "Golden Chicken"),
            new EggInfo("SilverBullet", "Silver Bullet"),
            new EggInfo("EagleFeather", "Eagle Feather"),
            new EggInfo("TreasureMap", "Treasure Map"),
            new EggInfo("GoldenWagon", "Golden Wagon"),
        };

        /// <summary>A capsule prize's picture (XEgg): the button on the root, which the egg wires
        /// to ShowEgg, and the picture in a child sprite, which stays when the button is hidden.</summary>
        static XEgg EggIcon(string name, string title, bool isDefault)
        {
            XEgg egg = Make.Add<XEgg>(name, (Component)null);
            egg.gameObject.AddComponent<UIButton>();
            egg.m_isDefault = isDefault;
            PackedSprite picture = Make.Sprite("Picture", egg);
            Make.Text("Name", picture, title);
            return egg;
        }

        /// <summary>A vocabulary card (XVocCard): its type and the word table of Resources/Table.</summary>
        static GameObject VocCard(XVocCard.XVocCardData.Type type)
        {
            XVocCard card = Make.Add<XVocCard>(type.ToString(), (Component)null);
            card.m_data.m_type = type;
            if (type == XVocCard.XVocCardData.Type.LevelNon)
            {
                Make.Text("Name", card, "Coming soon");
            }
            else
            {
                card.m_data.m_tableName = type.ToString();
                Make.Text("Name", card, type.ToString().Replace("Level", "Level "));
            }
            return card.gameObject;
        }

        /// <summary>The buffs of Table/BuffInfo, by name.</summary>
        static readonly string[] BuffNames = { "BonusMile", "CoinsToMile", "MaxRifle", "MaxShotgun", "MaxMachineGun", "MaxSniperRifle" };

        /// <summary>A buff for the next run (XBuff), with the one effect its name says.</summary>
        static GameObject Buff(string name)
        {
            XBuff buff = Make.Add<XBuff>(name, (Component)null);
            switch (name)
            {
                case "BonusMile":
                    buff.m_bonusMile.On = true;
                    buff.m_bonusMile.m_bonusMile = 0.5f;
                    break;
                case "CoinsToMile":
                    buff.m_c2m.On = true;
                    buff.m_c2m.m_100CoinsToMile = 0.1f;
                    break;
                default:
                    buff.m_weaponMaxClip.On = true;
                    buff.m_weaponMaxClip.type = (XGun.Type)Enum.Parse(typeof(XGun.Type), name.Substring("Max".Length));
                    break;
            }
            return buff.gameObject;
        }
        #endregion
    }
}

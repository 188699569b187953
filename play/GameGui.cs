// GameGui: the in-game GUI of scene "S101" (XGameGUI and all it links), built as Unity would
// load it from the game scene: the GUI cameras, the on-screen keyboard with its gun group, the
// HUD and the result, pause, revive and tutorial windows. Art is blank; texts the player must see
// have content.
using System;
using UnityEngine;

namespace Play
{
    public static partial class Scenes
    {
        /// <summary>Builds the object with XGameGUI under parent (the XGameRuleManager's object,
        /// which finds it with GetComponentInChildren) and everything its fields link.</summary>
        public static XGameGUI GameGui(Transform parent)
        {
            XGameGUI gui = Make.Obj("GameGUI", parent).AddComponent<XGameGUI>();

            // GUI1 renders the keyboard and the windows and takes the touches (XGameRuleManager.Start
            // hands it to the UIManager by its tag); GUI2 the enemies' words; GUI3 the HUD. Pause and
            // result turn GUI2 and GUI3 off; the HUD is not their child, so its scripts go on.
            gui.m_cameraGUI1 = Make.Camera("CameraGUI1", gui, "GameGUI1Camera");
            gui.m_cameraGUI2 = Make.Camera("CameraGUI2", gui);
            gui.m_cameraGUI3 = Make.Camera("CameraGUI3", gui);

            gui.m_keyboard = Keyboard(gui);
            Hud(gui);
            gui.m_carriage = Make.Add<XCarriageUI>("Carriage", gui);
            gui.m_toturialWindow = TutorialWindow(gui, gui.m_keyboard);
            gui.m_reviveWindow = ReviveWindow(gui);
            gui.m_resultWindow = ResultWindow(gui);
            gui.m_pauseWindow = PauseWindow(gui);
            return gui;
        }

        #region effects
        /// <summary>A looping particle effect prefab (XSFX), like GameSfx's but playing until it
        /// is destroyed.</summary>
        static XSFX LoopSfx(string name, float seconds)
        {
            XSFX sfx = GameSfx(name, seconds);
            sfx.GetComponentInChildren<ParticleSystem>(true).loop = true;
            return sfx;
        }

        /// <summary>An Animation on the object holding the named clips, the first its default.</summary>
        static Animation GuiAnim(GameObject g, params AnimationClip[] clips)
        {
            Animation a = g.AddComponent<Animation>();
            a.playAutomatically = false;
            a.clip = clips[0];
            a.clips.AddRange(clips);
            return a;
        }

        static AnimationClip GuiClip(string name, float length, WrapMode wrap)
        {
            AnimationClip c = Make.AnimClip(name, length);
            c.wrapMode = wrap;
            return c;
        }
        #endregion

        #region keyboard
        /// <summary>The on-screen keyboard: a key per XButtonEnum value, named like it, and the gun
        /// group with a radio button per gun.</summary>
        static XKeyboard Keyboard(XGameGUI gui)
        {
            XKeyboard kb = Make.Add<XKeyboard>("Keyboard", gui);
            kb.m_buttonClick = Make.Clip("KeyClick", 0.1f);
            kb.m_buttonFire = GameSfx("ButtonFire", 0.3f);
            kb.m_buttonFireLoop = LoopSfx("ButtonFireLoop", 0.5f);
            kb.m_keyboardBomb = GameSfx("KeyboardBomb", 1f);
            foreach (XButtonEnum e in Enum.GetValues(typeof(XButtonEnum)))
            {
                UIButton b = Make.Button(e.ToString(), kb, null, null, KeyLabel(e));
                XButton key = b.gameObject.AddComponent<XButton>();
                key.m_butEnum = e;
            }
            GunGroup(kb);
            return kb;
        }

        static string KeyLabel(XButtonEnum e)
        {
            switch (e)
            {
                case XButtonEnum.SPACE: return "Eagle Eye";
                case XButtonEnum.SHIFT: return "Grenade";
                case XButtonEnum.CONT: return "Dash";
                case XButtonEnum.SWITCH: return "Switch";
                default: return e.ToString();
            }
        }

        /// <summary>The gun group: radio buttons named like XGun.Type (their labels show the
        /// clips), each calling its Switch method, and the hands of each gun.</summary>
        static XGunGroup GunGroup(XKeyboard kb)
        {
            XGunGroup group = Make.Add<XGunGroup>("GunGroup", kb);
            group.m_switchSound = Make.Clip("SwitchGun", 0.2f);
            string[] guns = { "Revolver", "Rifle", "Shotgun", "SniperRifle", "MachineGun" };
            foreach (string gun in guns)
            {
                // The revolver never runs out, so its label is never synced to "clip/max".
                UIRadioBtn b = Make.Button<UIRadioBtn>(gun, group, group, "Switch" + gun, gun == "Revolver" ? "∞" : "");
                b.defaultValue = gun == "Revolver";
                b.gameObject.AddComponent<XWeaponRadioBut>();
            }
            group.m_Revolver = GunHands("RevolverHands", group, true);
            group.m_Rifle = GunHands("RifleHands", group, false);
            group.m_Shotgun = GunHands("ShotgunHands", group, false);
            group.m_SniperRifle = GunHands("SniperRifleHands", group, false);
            group.m_MachineGun = GunHands("MachineGunHands", group, false);
            group.m_EagleEye = GunHands("EagleEyeHands", group, true);
            return group;
        }

        static XGunAnimator GunHands(string name, Component parent, bool twoHands)
        {
            XGunAnimator a = Make.Add<XGunAnimator>(name, parent);
            a._m_rightHand = Make.Sprite("RightHand", a, "Fire:0.2");
            if (twoHands)
            {
                a._m_leftHand = Make.Sprite("LeftHand", a, "Fire:0.2");
            }
            return a;
        }
        #endregion

        #region HUD
        /// <summary>The HUD: score, HP, coins, combo, reload, speed, round progress, banners,
        /// heads, blood, best score, additional effect, Eagle Eye, slot bars, grenade, horse power.</summary>
        static void Hud(XGameGUI gui)
        {
            GameObject hud = Make.Obj("HUD", gui);

            gui.m_score = Make.Text("Score", hud.transform, "0.00 Mile");

            XHPBoard hp = Make.Add<XHPBoard>("HPBoard", hud);
            Make.Text("HP", hp, "100");
            hp.m_sfx1 = GameSfx("HPCharge1", 0.5f);
            hp.m_sfx2 = GameSfx("HPCharge2", 0.5f);
            hp.m_refPos1 = Make.Obj("RefPos1", hp).transform;
            hp.m_refPos2 = Make.Obj("RefPos2", hp).transform;
            hp.m_chargingSound = Make.Clip("HPCharging", 0.5f);
            gui.m_hpBoard = hp;

            XCoinBoard coins = Make.Add<XCoinBoard>("CoinBoard", hud);
            Make.Text("Coins", coins, "0");
            gui.m_coinBoard = coins;

            XComboCount combo = Make.Add<XComboCount>("Combo", hud);
            Make.Text("Count", combo);
            Make.Text("Clip", combo);
            Make.Sprite("Combo", combo, "ComboShow:0.5", "ComboBreak:0.5");
            Make.Sprite("BK", combo);
            Make.Sprite("SlotBar", combo);
            combo.m_comboSuccess = Make.Clip("ComboSuccess", 0.5f);
            combo.m_comboFaile = Make.Clip("ComboFail", 0.5f);
            gui.m_comboCount = combo;

            XReload reload = Make.Add<XReload>("ReloadMsg", hud);
            GuiAnim(reload.gameObject, GuiClip("ReloadSwipe", 1f, WrapMode.Loop));
            Make.Sprite("Reload", reload);
            Make.Sprite("Hand", reload);
            gui.m_reloadMsg = reload;

            XSpeed speed = Make.Add<XSpeed>("Speed", hud);
            speed.m_top = Make.Sprite("SpeedTop", speed);
            speed.m_button = Make.Sprite("SpeedBottom", speed);
            gui.m_speed = speed;

            GameObject progress = Make.Obj("RoundProgress", hud);
            progress.AddComponent<UISlider>();
            Make.Text("Mile", progress.transform, "0.00 M");
            gui.m_roundProgress = progress.AddComponent<XRoundProgress>();

            XAside aside = Make.Add<XAside>("Aside", hud);
            aside.m_readyGo = Banner("ReadyGo", aside, "Ready... GO!");
            aside.m_warning = Banner("Warning", aside, "WARNING! The boss is coming");
            aside.m_checkPoint = Banner("CheckPoint", aside, "CHECK POINT");
            aside.m_bonusReadyGo = Banner("BonusReadyGo", aside, "BONUS ROUND! Ready... GO!");
            gui.m_aside = aside;

            XBlood blood = Make.Add<XBlood>("Blood", hud);
            Make.Sprite("BloodSprite", blood);
            gui.m_blood = blood;

            XBestScore best = Make.Add<XBestScore>("BestScoreBoard", hud);
            Make.Text("Best", best);
            gui.m_bestScore = best;

            GameObject additional = Make.Obj("AdditionalEffect", hud);
            additional.AddComponent<SpriteText>();
            gui.m_additionalEffect = additional.AddComponent<XAdditionalEffect>();
            gui.m_additionalEffect.m_showupSound = Make.Clip("AdditionalEffect", 0.5f);

            XEagleEyeUI eagle = Make.Add<XEagleEyeUI>("EagleEyeUI", hud);
            eagle.m_energyBar = Make.Add<UIProgressBar>("EnergyBar", eagle);
            eagle.m_countBk = Make.Sprite("CountBk", eagle);
            eagle.m_count = Make.Text("EagleEyeClips", eagle, "0");
            eagle.m_bloodFlashingBk = Make.Sprite("BloodFlashing", eagle);
            eagle.m_icon = Make.Sprite("Icon", eagle);
            eagle.m_fireBar = Make.Add<UIProgressBar>("FireBar", eagle);
            gui.m_eagleEyeUI = eagle;

            XGunSlotBar gunSlot = Make.Add<XGunSlotBar>("GunSlotBar", hud);
            string[] guns = { "Revolver", "Shotgun", "Rifle", "SniperRifle", "MachineGun" };
            gunSlot.m_guns = new PackedSprite[guns.Length];
            gunSlot.m_gunsBk = new PackedSprite[guns.Length];
            gunSlot.m_gunsText = new SpriteText[guns.Length];
            for (int i = 0; i < guns.Length; i++)
            {
                gunSlot.m_guns[i] = Make.Sprite(guns[i], gunSlot, "Flash:0.05");
                gunSlot.m_gunsBk[i] = Make.Sprite(guns[i] + "Bk", gunSlot);
                gunSlot.m_gunsText[i] = Make.Text(guns[i] + "Bonus", gunSlot);
            }
            gunSlot.m_comboSuccess = Make.Clip("GunSlot", 0.5f);
            gui.m_gunSlotBar = gunSlot;

            // One icon per XComboGiftData.ComboGift value, in its order.
            XGiftSlotBar giftSlot = Make.Add<XGiftSlotBar>("GiftSlotBar", hud);
            GuiAnim(giftSlot.gameObject, GuiClip("GiftSlotBarShow", 0.3f, WrapMode.Once), GuiClip("GiftSlotBarHide", 0.3f, WrapMode.Once));
            string[] gifts = Enum.GetNames(typeof(XGameRuleManager.XComboGiftData.ComboGift));
            giftSlot.m_gift = new PackedSprite[gifts.Length];
            for (int i = 0; i < gifts.Length; i++) giftSlot.m_gift[i] = Make.Sprite(gifts[i], giftSlot);
            giftSlot.m_endSound = Make.Clip("GiftSlotEnd", 0.5f);
            gui.m_giftSlotBar = giftSlot;

            XGrenadeAnimator grenade = Make.Add<XGrenadeAnimator>("Grenade", hud);
            GuiAnim(Make.Obj("Throw", grenade), GuiClip("GrenadeThrow", 1f, WrapMode.Once));
            grenade.m_BombRefPos = Make.Obj("BombPos", grenade).transform;
            grenade.m_grenadeSFX = GameSfx("GrenadeBomb", 1f);
            grenade.m_fullSound = Make.Clip("GrenadeThrow", 0.5f);
            grenade.m_bombSound = Make.Clip("GrenadeBomb", 1f);
            gui.m_grenade = grenade;

            XGrenadeBoard grenadeBoard = Make.Add<XGrenadeBoard>("GrenadeBoard", hud);
            Make.Text("Grenades", grenadeBoard, "0");

            gui.m_horsePowerBar = Make.Add<UIProgressBar>("HorsePowerBar", hud);

            // The heads play over the result window too, so they are on GUI1 with the windows.
            XBrosHead head = Make.Add<XBrosHead>("BrosHead", gui);
            Make.Sprite("Head", head, "Begin:1.5", "Lose:1.5", "Gavin:1", "Albert:1", "EagleEye:1");
            gui.m_brosHead = head;
        }

        /// <summary>A banner of XAside: a panel with its text.</summary>
        static UIPanel Banner(string name, Component parent, string text)
        {
            UIPanel p = Make.Panel(name, parent);
            Make.Text("Text", p, text);
            return p;
        }
        #endregion

        #region windows
        /// <summary>The tutorial popup: its hint text, the arrow prefab it points at keys with and
        /// the keys it points at, the flashing reload hand, and the hints in the order the tutorial
        /// round asks for them.</summary>
        static XToturialWindow TutorialWindow(XGameGUI gui, XKeyboard kb)
        {
            XToturialWindow w = Make.Add<XToturialWindow>("ToturialWindow", gui);
            w.m_panel = Make.Panel("Panel", w);
            w.m_text = Make.Text("Hint", w.m_panel);
            w.m_ReloadHand = Make.Sprite("ReloadHand", w.m_panel);
            w.m_Arrow = Engine.Asset(() => Make.Sprite("Arrow", (Component)null).gameObject).GetComponent<PackedSprite>();
            w.m_popSound = Make.Clip("TutorialPop", 0.3f);
            w.m_spaceBut = kb.transform.Find("SPACE");
            w.m_leftCltBut = kb.transform.Find("CONT");
            w.m_shotoutGunBut = kb.transform.Find("GunGroup/Shotgun");
            w.m_aBut = kb.transform.Find("A");
            w.m_bBut = kb.transform.Find("B");
            w.m_cBut = kb.transform.Find("C");
            // In the order XGameToturialRound calls NextWord: Step0 (start, enemy in range, third
            // kill, reload, fourth kill, free reload), Step1, Step2 (twice), Step3, Step4 (twice).
            w.m_words = new string[]
            {
                "Bandits! Each one carries a word.",
                "Type its letters on the keyboard to shoot it.",
                "Out of bullets! Swipe across the screen to reload.",
                "Reloaded. Type the next word!",
                "Hold a finger still to reload any time, then swipe.",
                "You got a shotgun! Tap it to switch guns.",
                "The shotgun also hits the enemies next to your target.",
                "More bandits are coming...",
                "Too many! Tap Dash to make the horses run.",
                "Tap Eagle Eye, then type the first letter of each enemy.",
                "Well done, partner!",
                "Now the real ride begins. Good luck!"
            };
            return w;
        }

        /// <summary>The revive offer: countdown, coins, score, best score and price; yes, no and
        /// buy-coins buttons; after a paid revive the weapon shop and its button to go on.</summary>
        static XReviveWindow ReviveWindow(XGameGUI gui)
        {
            XReviveWindow w = Make.Add<XReviveWindow>("ReviveWindow", gui);
            w.m_panel = Make.Panel("Panel", w);
            // The coins stay on screen in the shop that a paid revive opens.
            w.m_coinVal = Make.Text("Coins", w.m_panel);
            w.m_revivePanel = Make.Panel("RevivePanel", w.m_panel, true);
            Make.Text("Title", w.m_revivePanel, "Revive and go on?");
            w.m_timeCount = Make.Text("TimeCount", w.m_revivePanel, "10");
            w.m_score = Make.Text("Score", w.m_revivePanel);
            w.m_bestScore = Make.Text("BestScore", w.m_revivePanel);
            w.m_cost = Make.Text("Cost", w.m_revivePanel);
            w.m_icon = Make.Sprite("Icon", w.m_revivePanel);
            // Not "YesBut"/"NoBut": the purchase window that too few coins open has those.
            Make.Button("ReviveBut", w.m_revivePanel, w, "OnYesClick", "Revive");
            Make.Button("GiveUpBut", w.m_revivePanel, w, "OnNoClick", "Give Up");
            w.m_purchaseBut = Make.Button("BuyCoinsBut", w.m_revivePanel, w, "OnPurchase", "Get Coins");
            w.m_storePanel = Make.Panel("StorePanel", w.m_panel, true);
            w.m_scrollListStoreWeapon = Make.Add<UIScrollList>("WeaponList", w.m_storePanel);
            Make.Button("GoOnBut", w.m_storePanel, w, "OnBack", "Go On");
            w.m_popSound = Make.Clip("RevivePop", 0.3f);
            w.m_butClickSound = Make.Clip("ButClick", 0.1f);
            w.m_onBuySound = Make.Clip("OnBuy", 0.3f);
            return w;
        }

        /// <summary>The result window: the cover and the two bars of its cut scene, then its panel
        /// with the objective page, the score page and the store page, and their buttons.</summary>
        static XResultWindow ResultWindow(XGameGUI gui)
        {
            XResultWindow w = Make.Add<XResultWindow>("ResultWindow", gui);
            w.m_bk = Make.Button("ResultBK", w, null, null);
            w.m_fireFlashingRefPos = Make.Obj("FireFlashingPos", w).transform;
            w.m_fireFlashing = GameSfx("FireFlashing", 1f);

            w.m_bkTop = Make.Panel("BkTop", w, true);
            Make.Text("Title", w.m_bkTop, "GAME OVER");
            w.m_bkDown = Make.Panel("BkDown", w, true);
            w.m_bkTop.gameObject.SetActive(false);
            w.m_bkDown.gameObject.SetActive(false);

            w.m_panel = Make.Panel("Panel", w, true);
            w.m_coinVal = Make.Text("Coins", w.m_panel);
            w.m_menu = Make.Button("MenuBut", w.m_panel, w, "ToMenu", "Menu");
            w.m_again = Make.Button("AgainBut", w.m_panel, w, "ToAgain", "Again");
            w.m_store = Make.Button("StoreBut", w.m_panel, w, "ToStore", "Store");
            w.m_back = Make.Button("BackBut", w.m_panel, w, "ToBack", "Back");
            w.m_nextPage = Make.Button("NextBut", w.m_panel, w, "ToNextPage", "Next");
            w.m_purchaseBut = Make.Button("GetCoinsBut", w.m_panel, w, "OnPurchase", "Get Coins");
            w.m_fbBut = Make.Button("ShareBut", w.m_panel, w, "OnFBClick", "Share");
            Make.Anims(w.m_fbBut, "Shine:0.5");
            w.m_gcBut = Make.Button("LeaderboardBut", w.m_panel, w, "OnGCClick", "Leaderboard");
            Make.Anims(w.m_gcBut, "Shine:0.5");

            w.m_ObjectivePanel = Make.Panel("ObjectivePanel", w.m_panel, true);
            Make.Text("Title", w.m_ObjectivePanel, "Objective");
            w.m_scrollListObjective = Make.Add<UIScrollList>("ObjectiveList", w.m_ObjectivePanel);

            w.m_scorePanel = Make.Panel("ScorePanel", w.m_panel, true);
            w.m_scoreVal = Make.Text("Score", w.m_scorePanel);
            w.m_earnCoinVal = Make.Text("EarnCoins", w.m_scorePanel);
            w.m_c2mVal = Make.Text("CoinsToMile", w.m_scorePanel);
            w.m_bestScoreVal = Make.Text("BestScore", w.m_scorePanel);
            XPhotoFadIn photo = Make.Add<XPhotoFadIn>("Photo", w.m_scorePanel);
            GuiAnim(photo.gameObject, GuiClip("PhotoFadeIn", 0.5f, WrapMode.Once));
            photo.m_frontSP = Make.Sprite("Front", photo);
            photo.m_backSP = Make.Sprite("Back", photo);
            w.m_photo = photo;

            w.m_storePanel = Make.Panel("StorePanel", w.m_panel, true);
            Make.Button("WeaponTab", w.m_storePanel, w, "OnTabWeapon", "Weapons");
            Make.Button("LevelUpTab", w.m_storePanel, w, "OnTabLevelUp", "Level Up");
            w.m_scrollListStore = Make.Add<UIScrollList>("StoreList", w.m_storePanel);
            w.m_scrollListStoreWeapon = Make.Add<UIScrollList>("WeaponList", w.m_storePanel);
            w.m_scrollListStoreLevelUp = Make.Add<UIScrollList>("LevelUpList", w.m_storePanel);
            w.m_panel.gameObject.SetActive(false);

            w.m_butClickSound = Make.Clip("ButClick", 0.1f);
            w.m_coinSound = Make.Clip("Coin", 0.05f);
            w.m_bestScoreSound = Make.Clip("BestScore", 1f);
            w.m_onBuySound = Make.Clip("OnBuy", 0.3f);
            w.m_butTapSound = Make.Clip("ButTap", 0.1f);
            return w;
        }

        /// <summary>The pause window: the run's score, best score and coins earned (children found
        /// by name), resume, again and menu, and the four settings toggles.</summary>
        static XPauseWindow PauseWindow(XGameGUI gui)
        {
            XPauseWindow w = Make.Add<XPauseWindow>("PauseWindow", gui);
            Make.Text("Title", w, "PAUSED");
            Make.Text("Score", w);
            Make.Text("BestScore", w);
            Make.Text("EarnCoins", w);
            Make.Button("ResumeBut", w, w, "ToResume", "Resume");
            Make.Button("AgainBut", w, w, "ToAgain", "Again");
            Make.Button("MenuBut", w, w, "ToMenu", "Menu");
            w.m_musicToggleBut = Make.Button<UIStateToggleBtn>("MusicBut", w, w, "OnMuiceToggle", "Music");
            w.m_sfxToggleBut = Make.Button<UIStateToggleBtn>("SoundBut", w, w, "OnSFXToggle", "Sound");
            w.m_vibrationToggleBut = Make.Button<UIStateToggleBtn>("VibrationBut", w, w, "OnVibrationToggle", "Vibration");
            w.m_upperCaseToggleBut = Make.Button<UIStateToggleBtn>("UpperCaseBut", w, w, "OnUpperCaseToggle", "Upper Case");
            w.m_butClick = Make.Clip("ButClick", 0.1f);
            w.m_toggleClick = Make.Clip("ToggleClick", 0.1f);
            return w;
        }
        #endregion
    }
}

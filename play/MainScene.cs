// MainScene: the boot scene's Main object, built as Unity would load it from the game's files:
// XMain with its services and the windows it links, which live through every scene load.
using System;
using UnityEngine;

namespace Play
{
    public static partial class Scenes
    {
        /// <summary>The prefab "Main" (what XMain.instance falls back to).</summary>
        static void RegisterMain()
        {
            // Registers the "Main" prefab with MainObject itself as the builder, so each build
            // makes a fresh root Main with everything under it.
            Engine.RegisterPrefab("Main", MainObject);
            foreach (XGun.Type t in GunTypes)
            {
                // Each lambda below captures its own copy of the gun type, so each "Gun/..." entry
                // builds its own gun.
                XGun.Type type = t;
                // The key is "Gun/" plus the enum name, such as "Gun/Shotgun". The builder makes a
                // root gun (no parent) and hands back its GameObject.
                Engine.RegisterPrefab("Gun/" + type, () => Gun(type, null).gameObject);
            }
        }

        /// <summary>The boot scene: the Main object.</summary>
        public static void Boot()
        {
            // Builds the Main object and drops the returned GameObject, which still exists as a
            // root object.
            MainObject();
        }

        /// <summary>The six guns, in XGun.Type order (without Num).</summary>
        public static readonly XGun.Type[] GunTypes = Array.FindAll((XGun.Type[])Enum.GetValues(typeof(XGun.Type)), t => t != XGun.Type.Num);

        /// <summary>Each gun's maximum clips by level, from level 1; shared by XMain.gunsRef and
        /// the player's guns.</summary>
        public static XGun.XLevelAdditionData[] GunLevels(XGun.Type type)
        {
            // Index 0 is level 1. The Revolver gets five levels, all at 20 clips. The EagleEye
            // gets three levels: 2, 3 and 4. Every other gun gets five levels: 5, 7, 9, 12 and 15.
            int[] clips = type == XGun.Type.Revolver ? new[] { 20, 20, 20, 20, 20 }
                : type == XGun.Type.EagleEye ? new[] { 2, 3, 4 }
                : new[] { 5, 7, 9, 12, 15 };
            // Each level entry is named "LV" and carries only its maximum clip count.
            return Array.ConvertAll(clips, c => new XGun.XLevelAdditionData { m_name = "LV", m_maxClip = c });
        }

        /// <summary>The whole gun of a type: its sounds in XGun.Sound order, its level data, reach
        /// and hit effect (the player's guns, XMain.gunsRef, and "Gun/type" of the help demo).</summary>
        static XGun Gun(XGun.Type type, Transform parent)
        {
            // The object takes the type's enum name, such as "Rifle", and sits under parent, or at
            // the root when parent is null.
            GameObject g = Make.Obj(type.ToString(), parent);
            // The component type is found by name in XGun's assembly, as "X" plus the enum name;
            // Rifle becomes XRifle. The casts in the switch below rely on this pairing.
            XGun gun = (XGun)g.AddComponent(typeof(XGun).Assembly.GetType("X" + type));
            gun.m_levelAdditionData = GunLevels(type);
            // Sets up the XAudio that is already on the gun object once the gun component is
            // added; this method adds none itself.
            XAudio sound = g.GetComponent<XAudio>();
            sound.m_name = type.ToString();
            foreach (string s in Enum.GetNames(typeof(XGun.Sound)))
            {
                // Clips follow XGun.Sound's name order, each named type plus sound. "Reload" and
                // any name starting with "SlowMotion" last 0.8 s; the rest last 0.2 s. For
                // example, Rifle with Reload gives "RifleReload" at 0.8 s.
                sound.m_audioClips.Add(Make.Clip(type + s, s == "Reload" || s.StartsWith("SlowMotion") ? 0.8f : 0.2f));
            }
            // The hit effect is named type plus "Hit", such as "ShotgunHit", at 0.3 s, and each
            // case stores it on its own concrete gun type.
            XSFX hit = GameSfx(type + "Hit", 0.3f);
            // Only the Rifle (55), Shotgun (40), SniperRifle and EagleEye (70 each) set
            // m_attackRange here. The Revolver and MachineGun keep whatever value the component
            // starts with.
            switch (type)
            {
                case XGun.Type.Revolver:
                    ((XRevolver)gun).m_hitSFX = hit;
                    break;
                case XGun.Type.Rifle:
                    ((XRifle)gun).m_hitSFX = hit;
                    gun.m_attackRange = 55f;
                    break;
                case XGun.Type.Shotgun:
                    ((XShotgun)gun).m_hitSFX = hit;
                    gun.m_attackRange = 40f;
                    break;
                case XGun.Type.MachineGun:
                    ((XMachineGun)gun).m_hitSFX = hit;
                    break;
                case XGun.Type.SniperRifle:
                    ((XSniperRifle)gun).m_hitSFX = hit;
                    gun.m_attackRange = 70f;
                    break;
                case XGun.Type.EagleEye:
                    ((XEagleEye)gun).m_hitSFX = hit;
                    ((XEagleEye)gun).m_focusSFXPrefab = GameSfx("EagleEyeFocus", 0.5f);
                    // The EagleEye is the only gun that also gets a focus effect, at 0.5 s.
                    gun.m_attackRange = 70f;
                    break;
            }
            return gun;
        }

        static GameObject MainObject()
        {
            // Main is a root object, and every service and window below hangs off it.
            GameObject main = Make.Obj("Main", (Transform)null);
            XMain x = main.AddComponent<XMain>();
            // Main carries two XAudio components, told apart only by m_name: "Music" plays one 60
            // s lobby clip continuously, and "SoundEffect" gets no clips here.
            XAudio music = main.AddComponent<XAudio>();
            music.m_name = "Music";
            music.m_continuousPlay = true;
            music.m_audioClips.Add(Make.Clip("LobbyTheme", 60f));
            XAudio sfx = main.AddComponent<XAudio>();
            sfx.m_name = "SoundEffect";
            main.AddComponent<XStatistics>();
            main.AddComponent<XTapjoy>();
            main.AddComponent<XAchievement>();

            // One per XPuzzleAchievement.PuzzleType, in its order.
            string[] objectives = { "Zombie Boy", "Oil Barrel", "Zombie Girl", "Santa", "Zombie Chicken" };
            // Each objective's URL uses its name with the spaces removed; "Zombie Boy" becomes
            // ".../ZombieBoy.png".
            x.m_globalSetting.m_puzzleAchieveImgURL = Array.ConvertAll(objectives,
                n => new XGlobalSetting.XPuzzleArchieveImgURL { m_name = n, m_url = "https://images.example/objectives/" + n.Replace(" ", "") + ".png" });
            // gunsRef follows GunTypes order. Each entry is a root gun built through Engine.Asset,
            // and the entry holds that gun's XGun component.
            x.gunsRef = Array.ConvertAll(GunTypes, t => Engine.Asset(() => Gun(t, null).gameObject).GetComponent<XGun>());
            // The grenade is a bare root object from Engine.Asset, and the XGrenade component is
            // added to whatever object comes back.
            x.grenadeRef = Engine.Asset(() => Make.Obj("Grenade", (Transform)null)).AddComponent<XGrenade>();
            // Five grenade levels, level 1 first, allow 3, 4, 5, 6 and 8 equipped.
            x.grenadeRef.m_levelAdditionData = Array.ConvertAll(new[] { 3, 4, 5, 6, 8 }, n => new XGrenade.XLevelAdditionData { m_name = "LV", m_maxEquip = n });

            // The camera is a child of Main with the default "Untagged" tag.
            Make.Camera("Camera", main.transform);
            Logo(main.transform);
            // The windows are built as children of Main and stored in XMain's fields, so they are
            // reached through XMain rather than looked up.
            x.m_LoadingPanel = LoadingPanel(main.transform);
            x.m_popUpWindow = PopUp("PopUpWindow", main.transform);
            // The quit prompt is the same yes/no build as the general pop-up, differing only in
            // its object name.
            x.m_quitWindow = PopUp("QuitWindow", main.transform);
            x.m_purchaseWindow = PurchaseWindow(main.transform);
            x.m_purchaseEnergyWindow = PurchaseEnergyWindow(main.transform);
            x.m_showEggWindow = ShowEggWindow(main.transform);
            x.m_eggMachineWindow = EggMachineWindow(main.transform);
            x.m_rateWindow = RateWindow(main.transform);
            x.m_giftWindow = GiftWindow(main.transform);
            // This uses the GameObject overload, so the alert sits directly under Main.
            x.m_waitingAlert = Make.Add<XWaitingAlert>("WaitingAlert", main);
            // The loading sprite has no animations.
            x.m_waitingAlert._m_loading = Make.Sprite("Loading", x.m_waitingAlert);
            Make.Text("Message", x.m_waitingAlert, "Please wait...");
            return main;
        }

        static void Logo(Transform parent)
        {
            // The logo has two sprites, a title and a button, all as children of the XLogo object.
            XLogo logo = Make.Add<XLogo>("Logo", parent);
            Make.Sprite("LogoBG", logo);
            Make.Sprite("Logo", logo);
            Make.Text("Title", logo, "A typing shooter");
            // The button is added directly rather than through Make.Button, so no target method or
            // label is set on it here.
            Make.Add<UIButton>("LogoBut", logo);
        }

        static XLoadingPanel LoadingPanel(Transform parent)
        {
            XLoadingPanel p = Make.Add<XLoadingPanel>("LoadingPanel", parent);
            p.m_message = Make.Text("Message", p);
            p.m_progressBar = Make.Add<UIProgressBar>("ProgressBar", p);
            // Tapping calls OnLoadingButton on the panel itself. With no label given, the button
            // gets no child text.
            p.m_button = Make.Button("PlayBut", p, p, "OnLoadingButton");
            return p;
        }

        /// <summary>A yes/no prompt (XPopUpWindow): the message and the two answers.</summary>
        static XPopUpWindow PopUp(string name, Transform parent)
        {
            // Everything visible goes under m_panel. The yes and no buttons route to OnYesClick
            // and OnNoClick on the window and are not kept in fields.
            XPopUpWindow w = Make.Add<XPopUpWindow>(name, parent);
            w.m_panel = Make.Panel("Panel", w);
            w.m_message = Make.Text("Message", w.m_panel);
            Make.Button("YesBut", w.m_panel, w, "OnYesClick", "Yes");
            Make.Button("NoBut", w.m_panel, w, "OnNoClick", "No");
            return w;
        }

        static XPurchaseWindow PurchaseWindow(Transform parent)
        {
            XPurchaseWindow w = Make.Add<XPurchaseWindow>("PurchaseWindow", parent);
            w.m_panel = Make.Panel("Panel", w);
            w.m_message = Make.Text("Message", w.m_panel);
            w.m_coinVal = Make.Text("Coins", w.m_panel);
            // The ask buttons and the shop items sit under separate group objects, so each set can
            // be shown or hidden as a whole.
            w.m_askGroup = Make.Obj("Ask", w.m_panel);
            w.m_yesBut = Make.Button("YesBut", w.m_askGroup.transform, w, "OnYesClick", "Yes");
            // "No" and "Close" both call OnClose.
            w.m_noBut = Make.Button("NoBut", w.m_askGroup.transform, w, "OnClose", "No");
            w.m_shopGroup = Make.Obj("Shop", w.m_panel);
            Transform shop = w.m_shopGroup.transform;
            // The three price texts and the three coin texts start empty.
            w.m_purchasePrice01 = Make.Text("Price01", shop);
            w.m_purchasePrice02 = Make.Text("Price02", shop);
            w.m_purchasePrice03 = Make.Text("Price03", shop);
            w.m_coin01 = Make.Text("Coin01", shop);
            w.m_coin02 = Make.Text("Coin02", shop);
            w.m_coin03 = Make.Text("Coin03", shop);
            w.m_buy01But = Make.Button("Buy01But", shop, w, "OnBuy01", "Buy");
            w.m_buy02But = Make.Button("Buy02But", shop, w, "OnBuy02", "Buy");
            w.m_buy03But = Make.Button("Buy03But", shop, w, "OnBuy03", "Buy");
            w.m_freeCoinsBut = Make.Button("FreeCoinsBut", shop, w, "OnGetFreeCoins", "Free Coins");
            w.m_closeBut = Make.Button("CloseBut", w.m_panel, w, "OnClose", "Close");
            return w;
        }

        static XPurchaseEnergyWindow PurchaseEnergyWindow(Transform parent)
        {
            XPurchaseEnergyWindow w = Make.Add<XPurchaseEnergyWindow>("PurchaseEnergyWindow", parent);
            w.m_panel = Make.Panel("Panel", w);
            Make.Text("Title", w.m_panel, "Energy");
            w.m_coinVal = Make.Text("Coins", w.m_panel);
            w.m_coin01 = Make.Text("Coin01", w.m_panel);
            w.m_coin02 = Make.Text("Coin02", w.m_panel);
            w.m_coin03 = Make.Text("Coin03", w.m_panel);
            // Each sold-out marker is a sprite with a "Sold Out" child text, made by SoldOut
            // below.
            w.m_item01SoldOut = SoldOut("SoldOut01", w.m_panel);
            w.m_item02SoldOut = SoldOut("SoldOut02", w.m_panel);
            w.m_item03SoldOut = SoldOut("SoldOut03", w.m_panel);
            w.m_buy01But = Make.Button("Buy01But", w.m_panel, w, "OnBuy01", "+1 Energy");
            w.m_buy02But = Make.Button("Buy02But", w.m_panel, w, "OnBuy02", "+1 Max Energy");
            w.m_buy03But = Make.Button("Buy03But", w.m_panel, w, "OnBuy03", "Refill Energy");
            // This button calls OnPurchase and, unlike the buy buttons, is not stored on the
            // window.
            Make.Button("GetCoinsBut", w.m_panel, w, "OnPurchase", "Get Coins");
            w.m_closeBut = Make.Button("CloseBut", w.m_panel, w, "OnClose", "Close");
            return w;
        }

        static PackedSprite SoldOut(string name, Component parent)
        {
            // The sprite has no animations; the words come only from the child text.
            PackedSprite s = Make.Sprite(name, parent);
            Make.Text("Text", s, "Sold Out");
            return s;
        }

        static XShowEggWindow ShowEggWindow(Transform parent)
        {
            XShowEggWindow w = Make.Add<XShowEggWindow>("ShowEggWindow", parent);
            w.m_panel = Make.Panel("Panel", w);
            w.m_message = Make.Text("Message", w.m_panel);
            // EggPos and Stars are empty objects whose transforms mark positions.
            w.m_redPos = Make.Obj("EggPos", w.m_panel).transform;
            w.m_rankingRefPos = Make.Obj("Stars", w.m_panel).transform;
            // The star prefab is a root object, not part of this window.
            w.m_rankingStar = Star();
            Make.Button("CloseBut", w.m_panel, w, "OnClose", "Close");
            return w;
        }

        /// <summary>A ranking star (prefab): one "*" a star.</summary>
        static PackedSprite Star()
        {
            // Builds a root sprite with a "*" child text through Engine.Asset and returns its
            // PackedSprite. Both ShowEggWindow and the egg window call it.
            return Engine.Asset(() =>
            {
                PackedSprite s = Make.Sprite("Star", (Transform)null);
                Make.Text("Text", s, "*");
                return s.gameObject;
            }).GetComponent<PackedSprite>();
        }

        static XEggMachineWindow EggMachineWindow(Transform parent)
        {
            XEggMachineWindow w = Make.Add<XEggMachineWindow>("EggMachineWindow", parent);
            w.m_panel = Make.Panel("Panel", w);
            Make.Text("Title", w.m_panel, "Capsule Machine");

            XEggMachine machine = Make.Add<XEggMachine>("EggMachine", w.m_panel);
            w.m_eggMachine = machine;
            // The rotate button lives under the machine and calls OnRotate on the machine, and its
            // transform is what m_butHandler holds.
            machine.m_butHandler = Make.Button("RotateBut", machine, machine, "OnRotate", "Turn").transform;
            machine.m_eggHandler = Make.Obj("Egg", machine).transform;
            // The "closed" notice is a sprite with its own child text under the panel.
            w.m_weAreClosed = Make.Sprite("Closed", w.m_panel);
            Make.Text("Text", w.m_weAreClosed, "We are closed: no energy left");

            w.m_energyPosRef1 = Make.Obj("Energy1", w.m_panel).transform;
            w.m_energyPosRef2 = Make.Obj("Energy2", w.m_panel).transform;
            // The three energy icons are root prefabs built through Engine.Asset. Only the full
            // icon carries a text.
            w.m_energyIconPrefab = Engine.Asset(() =>
            {
                PackedSprite s = Make.Sprite("EnergyIcon", (Transform)null);
                Make.Text("Text", s, "Energy");
                return s.gameObject;
            }).GetComponent<PackedSprite>();
            w.m_energyIconEmptyPrefab = Engine.Asset(() => Make.Sprite("EnergyEmpty", (Transform)null).gameObject).GetComponent<PackedSprite>();
            w.m_energyIconShadowPrefab = Engine.Asset(() => Make.Sprite("EnergyShadow", (Transform)null).gameObject).GetComponent<PackedSprite>();
            // The two left-time texts start empty.
            w.m_leftTime1 = Make.Text("LeftTime1", w.m_panel);
            w.m_leftTime2 = Make.Text("LeftTime2", w.m_panel);
            // The method name is passed exactly as spelled here, so it has to match the target's
            // method name.
            Make.Button("EnergyBut", w.m_panel, w, "OnPurchaseEnery", "Buy Energy");
            w.m_closeBut = Make.Button("CloseBut", w.m_panel, w, "OnClose", "Close");
            w.m_collectionBut = Make.Button("CollectionBut", w.m_panel, w, "OnShowCollection", "Collection");

            // The egg result window is nested inside the machine window's panel.
            XEggWindow egg = Make.Add<XEggWindow>("EggWindow", w.m_panel);
            w.m_eggWindow = egg;
            egg.m_panel = Make.Panel("Panel", egg);
            egg.m_eggMessage = Make.Text("EggMessage", egg.m_panel);
            egg.m_buffMessage = Make.Text("BuffMessage", egg.m_panel);
            egg.m_newIcon = Make.Sprite("New", egg.m_panel);
            // The word is drawn on the badge, so it goes when the badge is hidden.
            egg.m_newIcon.gameObject.AddComponent<SpriteText>().Text = "NEW!";
            egg.m_redPos = Make.Obj("EggPos", egg.m_panel).transform;
            egg.m_rankingRefPos = Make.Obj("Stars", egg.m_panel).transform;
            egg.m_rankingStar = Star();
            // The Go button calls OnGoClick on the machine window, not on the egg window that
            // holds it.
            egg.m_goBut = Make.Button("GoBut", egg.m_panel, w, "OnGoClick", "Go!");
            // Both egg sounds are 0.3 s clips.
            egg.m_showSound = Make.Clip("EggWindowShow", 0.3f);
            egg.m_popSound = Make.Clip("EggPop", 0.3f);
            return w;
        }

        static XRateWindow RateWindow(Transform parent)
        {
            XRateWindow w = Make.Add<XRateWindow>("RateWindow", parent);
            w.m_panel = Make.Panel("Panel", w);
            w.m_message = Make.Text("Message", w.m_panel);
            // The three answers call RateNow, RemindMeLater and NoThanks on the window, and none
            // is kept in a field.
            Make.Button("RateNowBut", w.m_panel, w, "RateNow", "Rate Now");
            Make.Button("LaterBut", w.m_panel, w, "RemindMeLater", "Remind Me Later");
            Make.Button("NoThanksBut", w.m_panel, w, "NoThanks", "No, Thanks");
            return w;
        }

        static XGiftWindow GiftWindow(Transform parent)
        {
            XGiftWindow w = Make.Add<XGiftWindow>("GiftWindow", parent);
            w.m_panel = Make.Panel("Panel", w);
            w.m_message = Make.Text("Message", w.m_panel, "Free Coins");
            // The m_purchasePrice fields hold the three gift task labels here, not prices.
            w.m_purchasePrice01 = Make.Text("Gift01", w.m_panel, "Log in to Facebook");
            w.m_purchasePrice02 = Make.Text("Gift02", w.m_panel, "Rate the game");
            w.m_purchasePrice03 = Make.Text("Gift03", w.m_panel, "Join the fan page");
            w.m_coin01 = Make.Text("Coin01", w.m_panel);
            w.m_coin02 = Make.Text("Coin02", w.m_panel);
            w.m_coin03 = Make.Text("Coin03", w.m_panel);
            // Each "Get" button calls its own gift method on the window, paired in the same order
            // as the task labels.
            w.m_buy01But = Make.Button("FacebookBut", w.m_panel, w, "OnLogFacebookGiftCoins", "Get");
            w.m_buy02But = Make.Button("RateBut", w.m_panel, w, "OnRantingGiftCoins", "Get");
            w.m_buy03But = Make.Button("FanPageBut", w.m_panel, w, "OnJointFanPageGiftCoins", "Get");
            // "More Free Coins" calls OnGetFreeCoins, the same method name as the purchase
            // window's free-coins button.
            Make.Button("OffersBut", w.m_panel, w, "OnGetFreeCoins", "More Free Coins");
            w.m_closeBut = Make.Button("CloseBut", w.m_panel, w, "OnClose", "Close");
            return w;
        }
    }
}

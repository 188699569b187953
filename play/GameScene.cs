// GameScene: scene "S101", the game, built as Unity would load it from the game's files: the
// rule manager with its sounds, rounds and unit prefabs, the player and his six guns, the terrain
// wheel, the intro cut scene and the game camera; the GUI comes from GameGui. Also the prefabs
// that a run loads by path: the wagon skins and the puzzle objectives. Art is blank.
using System;
using UnityEngine;

namespace Play
{
    public static partial class Scenes
    {
        // The track is a drum about the X axis through the origin, of radius TrackRadius. The
        // wagon (the player) rides on its top, at angle 0; XUnit.Move puts a unit on the drum at
        // the angle of its spawn point and XUnit.Translate turns it towards larger angles. The
        // enemies chase the wagon from behind (entry F, a negative angle: about 60 away, out of
        // the guns' range of 50); chickens, treasures and check points start ahead of it (entry
        // B, within range). The terrain wheel turns the other way, so the ground runs backwards.
        const float TrackRadius = 100f;
        const float EntryFAngle = -35f;
        const float EntryBAngle = 20f;

        /// <summary>Scene "S101", the game, and the prefabs that a run loads.</summary>
        static void RegisterGame()
        {
            Engine.RegisterScene("S101", GameScene);
            for (int lv = 1; lv <= 5; lv++)
            {
                int level = lv;
                Engine.RegisterPrefab(XResourcePaths.m_CarriageSkin + "LV" + level, () => CarriageSkin(level));
            }
            foreach (XPuzzleAchievement.PuzzleType t in Enum.GetValues(typeof(XPuzzleAchievement.PuzzleType)))
            {
                XPuzzleAchievement.PuzzleType type = t;
                Engine.RegisterPrefab(XResourcePaths.m_puzzlaAchievement + type, () => PuzzleObjective(type));
            }
        }

        /// <summary>The game scene: everything under the rule manager's object, so that the
        /// manager is still there while its units and rounds are destroyed with the scene.</summary>
        static void GameScene()
        {
            GameObject root = Make.Obj("XGameRuleManager", (Transform)null);
            XGameRuleManager rule = root.AddComponent<XGameRuleManager>();

            XAudio bgm = root.AddComponent<XAudio>();
            bgm.m_name = "BGM";
            bgm.m_continuousPlay = true;
            bgm.m_audioClips.Add(Make.Clip("GameTheme", 90f));
            // The rising notes of a kill streak; the last three are the bonus melody's top notes
            // (PlayRankingSoundReMix plays indices 0..8).
            XAudio ranking = root.AddComponent<XAudio>();
            ranking.m_name = "Ranking";
            ranking.m_audioClips.AddRange(Make.Clips("RankingNote", 9, 0.3f));

            // One effect per XQuestion.Rank, in its order (D, C, B, A, S, X).
            rule.m_rankSFXs = Array.ConvertAll(new[] { "RankD", "RankC", "RankB", "RankA", "RankS", "RankX" }, n => GameSfx(n, 0.6f));
            rule.m_treasureSound = Make.Clip("Treasure", 1f);
            rule.m_speedUpHorse = Make.Clip("HorseNeigh", 1f);
            rule.m_speedUpSound = Make.Clip("Gallop", 1f);

            rule.m_gameCam = Make.Camera("GameCamera", root.transform, "GameCamera");
            rule.m_gameCam.transform.localPosition = new Vector3(0f, TrackRadius + 6f, 8f);
            rule.m_gameCam.gameObject.AddComponent<XShake>();

            rule.m_entryPointF = TrackPoint("EntryF", root.transform, EntryFAngle);
            rule.m_entryPointB = TrackPoint("EntryB", root.transform, EntryBAngle);
            rule.m_entryPoints = new[] { rule.m_entryPointF, rule.m_entryPointB };

            GamePlayer(root.transform);
            GameTerrain(root.transform);
            rule.m_cutScene = GameCutScene(root.transform);
            GameUnitsAndRounds(rule);

            GameGui(root.transform);
        }

        /// <summary>A point on the track at that angle from the wagon.</summary>
        static Transform TrackPoint(string name, Transform parent, float angle)
        {
            Transform t = Make.Obj(name, parent).transform;
            float rad = angle * Mathf.Deg2Rad;
            t.localPosition = new Vector3(0f, TrackRadius * Mathf.Cos(rad), TrackRadius * Mathf.Sin(rad));
            return t;
        }

        /// <summary>An effect prefab: XSFX with a particle system of that length, removed when it
        /// ends.</summary>
        static XSFX GameSfx(string name, float seconds)
        {
            return Engine.Asset(() =>
            {
                GameObject g = Make.Obj(name, (Transform)null);
                XSFX sfx = g.AddComponent<XSFX>();
                sfx.m_autoDelete = true;
                ParticleSystem ps = Make.Obj("Particles", g).AddComponent<ParticleSystem>();
                ps.duration = seconds;
                ps.playOnAwake = false;
                return g;
            }).GetComponent<XSFX>();
        }

        #region player
        /// <summary>The player tagged "Player" on top of the track, with the six whole guns as its
        /// children.</summary>
        static void GamePlayer(Transform parent)
        {
            GameObject p = Make.Obj("Player", parent);
            p.tag = "Player";
            p.transform.localPosition = new Vector3(0f, TrackRadius, 0f);
            p.AddComponent<XPlayer>();

            foreach (XGun.Type type in GunTypes)
            {
                Gun(type, p.transform);
            }
        }

        /// <summary>The wagon of a level (prefab "CarriageSkin/LV&lt;n&gt;"): more HP each level.</summary>
        static GameObject CarriageSkin(int level)
        {
            GameObject g = Make.Obj("LV" + level, (Transform)null);
            XCarriage c = g.AddComponent<XCarriage>();
            c.m_maxHP = 100;
            c.m_bonusHP = 20 * (level - 1);
            c.m_powerChargingTime = 5f;
            PackedSprite wagon = Make.Sprite("Wagon", g.transform);
            wagon.gameObject.AddComponent<EZScreenPlacement>();
            Make.Sprite("Horses", g.transform, "Gallop:0.5").gameObject.AddComponent<EZScreenPlacement>();
            return g;
        }
        #endregion

        #region terrain and cut scene
        /// <summary>The terrain wheel with a group of pieces per XTerrainGroup.Type; only the
        /// desert has an opening piece.</summary>
        static void GameTerrain(Transform parent)
        {
            XTerrainGenerate wheel = Make.Add<XTerrainGenerate>("Terrain", parent);
            wheel.m_terrainGroup = Array.ConvertAll((XTerrainGroup.Type[])Enum.GetValues(typeof(XTerrainGroup.Type)), type =>
            {
                string n = type.ToString().Substring(0, 1) + type.ToString().Substring(1).ToLowerInvariant();
                return new XTerrainGroup
                {
                    m_type = type,
                    m_in = TerrainPiece(n + "In"),
                    m_out = TerrainPiece(n + "Out"),
                    m_beginning = type == XTerrainGroup.Type.DESERT ? TerrainPiece(n + "Beginning") : null,
                    m_terrains = new[] { TerrainPiece(n + "1"), TerrainPiece(n + "2"), TerrainPiece(n + "3") },
                };
            });
        }

        static XTerrain TerrainPiece(string name)
        {
            return Engine.Asset(() => Make.Obj(name, (Transform)null).AddComponent<XTerrain>().gameObject).GetComponent<XTerrain>();
        }

        /// <summary>The intro: the leading role rides, jumps on the wagon, a blast and its sound,
        /// then the end; its camera is a child, as XCutScene finds it.</summary>
        static XCutScene GameCutScene(Transform parent)
        {
            GameObject g = Make.Obj("CutScene", parent);
            XCutScene cut = g.AddComponent<XCutScene>();
            Animation anim = g.AddComponent<Animation>();
            anim.playAutomatically = false;
            anim.clip = Make.AnimClip("Intro", 4f, (1f, "LeadingRoleJump"), (2f, "Bomb"), (2f, "PlaySound"), (3.5f, "TheEnd"));
            anim.clips.Add(anim.clip);
            XAudio sound = g.AddComponent<XAudio>();
            sound.m_name = "CutScene";
            sound.m_audioClips.Add(Make.Clip("Explosion", 1.5f));
            Make.Camera("CutSceneCamera", g.transform);
            Make.Sprite("LeadingRole", g.transform, "Ride:1", "Jump:1");
            cut.m_bombRefPos = Make.Obj("BombPos", g);
            cut.m_bomb = GameSfx("CutSceneBomb", 1f);
            return cut;
        }
        #endregion

        #region units
        /// <summary>A unit prefab: T (XUnit or XTreasureUnit) and its AI on the root; "Ref" (the
        /// unit's place on the track) holds the body (XAnimController and its sprite, whose
        /// animations follow XAnimController.Anim) and the question with its "text" and
        /// "textAnim".</summary>
        static T GameUnit<T>(string name, Type ai, int words, int minLength, int maxLength, float speed, int score, XWeapon weapon, Action<T> more = null) where T : XUnit
        {
            return Engine.Asset(() =>
            {
                GameObject g = Make.Obj(name, (Transform)null);
                T unit = g.AddComponent<T>();
                g.AddComponent(ai);
                unit.m_numOfWorld = words;
                unit.m_minVocLength = minLength;
                unit.m_maxVocLength = maxLength;
                unit.m_speed = speed;
                unit.m_score = score;
                unit.m_weapon = weapon;
                unit.m_stepSound = Make.Clip(name + "Step", 0.1f);
                unit.m_ref = Make.Obj("Ref", g).transform;

                GameObject body = Make.Obj("Body", unit.m_ref);
                XAnimController anim = body.AddComponent<XAnimController>();
                anim.m_onAttackKeyFrame = new[] { 9 };
                anim.m_onStepKeyFrame = new[] { 0, 6 };
                PackedSprite sprite = Make.Add<PackedSprite>("Sprite", body);
                Make.Anims(sprite, "Run:0.8", "Attack:1", "Death:0.8", "Hit:0.3", "BombDeath:1", "Sprint:0.4");
                sprite.animations[(int)XAnimController.Anim.Run].loopCycles = -1;
                sprite.animations[(int)XAnimController.Anim.Sprint].loopCycles = -1;

                GameObject q = Make.Obj("Question", unit.m_ref);
                q.transform.localPosition = new Vector3(0f, 4f, 0f);
                q.AddComponent<XQuestion>();
                q.AddComponent<XQuestionString>();
                q.AddComponent<XFaceToCamera>();
                Make.Text("text", q.transform);
                Make.Text("textAnim", q.transform);
                if (more != null) more(unit);
                return g;
            }).GetComponent<T>();
        }

        static XUnit Enemy<TAI>(string name, int words, int minLength, int maxLength, float speed, int score, XWeapon weapon, Action<XUnit> more = null) where TAI : XBaseAI
        {
            return GameUnit<XUnit>(name, typeof(TAI), words, minLength, maxLength, speed, score, weapon, more);
        }

        /// <summary>A treasure that runs off ahead of the wagon and pays its reward when shot.</summary>
        static XTreasureUnit Treasure(string name, XTreasureUnit.TreasureType type, float speed, int score)
        {
            return GameUnit<XTreasureUnit>(name, typeof(XRunerAI), 1, 3, 4, speed, score, null, t =>
            {
                t.m_type = type;
                t.m_treasureSFX = GameSfx(name + "Open", 0.8f);
            });
        }

        /// <summary>An enemy's weapon: it hits the wagon at once when the attack lands.</summary>
        static XWeapon GameWeapon(string name, float range, int damage)
        {
            return Engine.Asset(() =>
            {
                XWeapon w = Make.Add<XWeapon>(name, (Component)null);
                w.m_range = range;
                w.m_damage = damage;
                w.m_attackSound = Make.Clip(name + "Hit", 0.3f);
                return w.gameObject;
            }).GetComponent<XWeapon>();
        }

        /// <summary>A gun that shoots a bullet flying to the wagon, which does the damage.</summary>
        static XWeaponEmitter GameEmitter(string name, float range, int damage)
        {
            XWeaponBullet bullet = Engine.Asset(() =>
            {
                XWeaponBullet b = Make.Add<XWeaponBullet>(name + "Bullet", (Component)null);
                b.m_damage = damage;
                b.m_speed = 1f;
                Make.Sprite("Sprite", b);
                return b.gameObject;
            }).GetComponent<XWeaponBullet>();
            return Engine.Asset(() =>
            {
                XWeaponEmitter w = Make.Add<XWeaponEmitter>(name, (Component)null);
                w.m_range = range;
                w.m_damage = damage;
                w.m_bullet = bullet;
                w.m_attackSound = Make.Clip(name + "Shot", 0.3f);
                return w.gameObject;
            }).GetComponent<XWeaponEmitter>();
        }

        /// <summary>A round prefab; its boss data is never null, as a scene's is not.</summary>
        static XGameRound GameRound(string name, float mile, XUnit[] enemies, int maxOnScene, float checkTime, Action<XGameRound> more = null)
        {
            return Engine.Asset(() =>
            {
                XGameRound r = Make.Add<XGameRound>(name, (Component)null);
                r.m_mile = mile;
                r.m_enemys = enemies;
                r.m_maxEnemysOnScene = maxOnScene;
                r.m_checkTime = checkTime;
                r.m_bossData = new XGameRound.XBossData { m_boss = new XUnit[0] };
                r.m_fogColor = new Color(0.2f, 0.2f, 0.3f, 1f);
                r.m_soundForfadeInFog = Make.Clip(name + "Fog", 1f);
                if (more != null) more(r);
                return r.gameObject;
            }).GetComponent<XGameRound>();
        }

        static XGameRound BossRound(string name, XUnit[] bosses, int count, bool shockFace)
        {
            return GameRound(name, 1f, new XUnit[0], 0, 1f, r =>
            {
                r.m_bossData = new XGameRound.XBossData { m_boss = bosses, m_num = count, m_checkTime = 2f, m_randomPos = true, m_showShockFace = shockFace };
                r.m_genGift = true;
            });
        }

        /// <summary>The enemies, treasures, check point and puzzle units, the rounds of each
        /// level (level 0 played in order, the others at random) and the tutorial round.</summary>
        static void GameUnitsAndRounds(XGameRuleManager rule)
        {
            XWeapon knife = GameWeapon("Knife", 12f, 10);
            XWeapon pistol = GameWeapon("Pistol", 15f, 10);
            XWeapon dynamite = GameWeapon("Dynamite", 12f, 20);
            XWeapon whip = GameWeapon("Whip", 15f, 20);

            XUnit bandit = Enemy<XSprintAI>("Bandit", 1, 3, 5, 1.5f, 1, knife);
            XUnit outlaw = Enemy<XSprintAI>("Outlaw", 2, 4, 6, 1.5f, 2, dynamite, u => u.GetComponent<XSprintAI>().m_toSprintSound = Make.Clip("OutlawYell", 0.5f));
            XUnit rider = Enemy<XMissSprintAI>("Rider", 1, 4, 6, 2f, 1, knife, u => u.GetComponent<XMissSprintAI>().m_sprintSpeedMul = 3f);
            XUnit gunman = Enemy<XLoopShotAI>("Gunman", 2, 4, 6, 1.5f, 2, pistol);
            XUnit madman = Enemy<XPsyAI>("Madman", 2, 4, 6, 1.5f, 2, knife, u => u.GetComponent<XPsyAI>().m_switchSound = Make.Clip("MadmanLaugh", 0.5f));
            XUnit sneak = Enemy<XDiscountAI>("Sneak", 1, 5, 6, 1.5f, 2, knife);
            XUnit shooter = Enemy<XShotShotAI>("Shooter", 1, 4, 6, 1f, 2, GameEmitter("Rifleman", 35f, 10));
            XUnit boss = Enemy<XLoopShotAI>("BossJack", 3, 5, 7, 1.5f, 5, whip);
            XUnit bossPsy = Enemy<XPsyAI>("BossMad", 3, 5, 7, 1.5f, 5, whip);

            XTreasureUnit goldChicken = Treasure("GoldChicken", XTreasureUnit.TreasureType.Money, 1f, 1);
            // A bonus round lights only the G key (XKeyboard.SetMode(Bonus, "G")): its chickens,
            // gold or zombie, are shot with that one letter.
            goldChicken.GetComponentInChildren<XQuestion>().m_specWorld = "g";
            XTreasureUnit cureBox = Treasure("CureBox", XTreasureUnit.TreasureType.Health, 1f, 1);
            XTreasureUnit ammoBox = Treasure("AmmoBox", XTreasureUnit.TreasureType.Ammon, 1f, 1);
            // The check point stands on the ground (the round parents it to the terrain), so it
            // passes the wagon as the wheel turns and goes away behind it; shooting it pays.
            XUnit checkPoint = Enemy<XRunerAI>("CheckPoint", 1, 4, 6, 0f, 2, null);
            rule.m_treasureUnitSet = new XGameRuleManager.XTreasureUnitSet
            {
                m_GoldChecken = goldChicken,
                m_CheckPoint = checkPoint,
                m_cureBox = cureBox,
                m_ammoBox = ammoBox,
            };

            // In XPuzzleAchievement.PuzzleType order: the oil barrel blows up the enemies near it,
            // Santa brings a gun, the zombie chickens of a bonus round bite.
            XTreasureUnit oil = Treasure("OilBarrel", XTreasureUnit.TreasureType.Bomb, 0.5f, 1);
            oil.m_rangeForBomb = 60f;
            XTreasureUnit santa = Treasure("Santa", XTreasureUnit.TreasureType.Ammon, 2f, 3);
            XUnit[] puzzleUnits =
            {
                Enemy<XSprintAI>("ZombieBoy", 2, 4, 6, 1.5f, 3, knife),
                oil,
                Enemy<XSprintAI>("ZombieGirl", 2, 4, 6, 1.5f, 3, knife),
                santa,
                Enemy<XSprintAI>("ZombieChicken", 1, 3, 4, 2f, 1, GameWeapon("Beak", 10f, 5), u => u.GetComponentInChildren<XQuestion>().m_specWorld = "g"),
            };
            string[] names = Enum.GetNames(typeof(XPuzzleAchievement.PuzzleType));
            for (int i = 0; i < names.Length; i++)
            {
                rule.m_puzzleAchieveDataSet.m_AchieveData[i] = new XGameRuleManager.XPuzzleAchieveDataSet.AchieveData
                {
                    m_name = names[i],
                    m_checkingTime = 10f,
                    m_probability = 30f,
                    m_unit = puzzleUnits[i],
                };
            }

            rule.m_roundLevel = new[]
            {
                GameLevel("Intro",
                    GameRound("Intro1", 2f, new[] { bandit }, 8, 0.5f),
                    GameRound("Intro2", 2f, new[] { bandit, outlaw }, 8, 0.5f),
                    GameRound("Intro3", 2f, new[] { bandit, gunman }, 8, 0.5f, r => r.m_genGift = true),
                    GameRound("Intro4", 2.5f, new[] { bandit, outlaw, rider }, 8, 0.5f)),
                GameLevel("Town",
                    GameRound("Town1", 2.5f, new[] { bandit, madman, gunman }, 8, 0.5f),
                    GameRound("Town2", 2.5f, new[] { bandit, sneak, rider }, 8, 0.5f, r => r.m_genGift = true),
                    BossRound("TownBoss", new[] { boss }, 1, false)),
                GameLevel("Canyon",
                    GameRound("Canyon1", 3f, new[] { outlaw, shooter, sneak }, 9, 0.45f, r => r.m_shakeCameraMul = 0.1f),
                    GameRound("CanyonFog", 3f, new[] { bandit, madman, rider }, 9, 0.45f, r =>
                    {
                        r.m_bringInFog = true;
                        r.m_fadeOutMusicWhenBringInFog = true;
                    }),
                    BossRound("CanyonBoss", new[] { boss, bossPsy }, 2, true)),
                GameLevel("Night",
                    GameRound("Night1", 3.5f, new[] { outlaw, gunman, madman, shooter }, 10, 0.4f, r => r.m_speedUpMul = 1.25f),
                    GameRound("Night2", 3.5f, new[] { rider, sneak, shooter, outlaw }, 10, 0.4f, r =>
                    {
                        r.m_speedUpMul = 1.25f;
                        r.m_genGift = true;
                    }),
                    BossRound("NightBoss", new[] { boss, bossPsy }, 3, true)),
            };

            // The tutorial's bandits never attack and carry the word of its key lesson, A-B-C; the
            // six kills before its Eagle Eye lesson charge one Eagle Eye.
            XUnit pupil = Enemy<XToturialAI>("TutorialBandit", 1, 3, 3, 1.5f, 1, knife, u =>
            {
                u.GetComponentInChildren<XQuestion>().m_specWorld = "abc";
                u.m_eagleEyeEnergy = 20f;
            });
            rule.m_toturialRound = Engine.Asset(() =>
            {
                XGameToturialRound r = Make.Add<XGameToturialRound>("TutorialRound", (Component)null);
                r.m_mile = 1f;
                r.m_enemys = new XUnit[0];
                r.m_bossData = new XGameRound.XBossData { m_boss = new XUnit[0] };
                r.m_toturialData.m_unit = pupil;
                return r.gameObject;
            }).GetComponent<XGameToturialRound>();
        }

        static XGameRuleManager.XRoundLevel GameLevel(string name, params XGameRound[] rounds)
        {
            return new XGameRuleManager.XRoundLevel
            {
                m_name = name,
                m_roundData = Array.ConvertAll(rounds, r => new XGameRuleManager.XRoundLevel.XRoundData { m_round = r }),
            };
        }
        #endregion

        #region puzzle objectives
        /// <summary>The objective of a puzzle type (prefab "PuzzleAchievement/&lt;type&gt;"): the
        /// letter-group bounds, the weekday bonuses and its card (m_ui), a prefab with a front and a
        /// back panel, one bar per letter group, the flip button and the done mark.</summary>
        static GameObject PuzzleObjective(XPuzzleAchievement.PuzzleType type)
        {
            int index = (int)type;
            XPuzzleAchievement p = Make.Add<XPuzzleAchievement>(type.ToString(), (Component)null);
            p.m_type = type;
            float bound = 100f * (index + 1);
            p.m_AtoDExpUpbound = p.m_EtoHExpUpbound = p.m_ItoLExpUpbound = bound;
            p.m_MtoPExpUpbound = p.m_QtoTExpUpbound = p.m_UtoZExpUpbound = bound;
            p.m_MonBonus = p.m_TueBonus = p.m_WedBonus = p.m_ThuBonus = p.m_FriBonus = p.m_SatBonus = 2f;
            string[] descs =
            {
                "Zombie Boy: shoot words of every letter group to meet the zombie boy on the road.",
                "Oil Barrel: shoot words of every letter group to find barrels that blow up bandits.",
                "Zombie Girl: shoot words of every letter group to meet the zombie girl on the road.",
                "Santa: shoot words of every letter group and Santa brings you guns.",
                "Zombie Chicken: shoot words of every letter group to free the zombie chickens.",
            };
            p.m_desc = descs[index];
            p.m_icon = Engine.Asset(() => Make.Sprite(type + "Icon", (Component)null).gameObject).GetComponent<PackedSprite>();
            p.m_ui = Engine.Asset(() => PuzzleCard(type).gameObject).GetComponent<XPuzzleAchievementUI>();
            return p.gameObject;
        }

        static XPuzzleAchievementUI PuzzleCard(XPuzzleAchievement.PuzzleType type)
        {
            XPuzzleAchievementUI ui = Make.Add<XPuzzleAchievementUI>("PuzzleCard", (Component)null);
            ui.gameObject.AddComponent<UIPanel>();
            ui.m_front = Make.Panel("Front", ui);
            Make.Text("Title", ui.m_front, "Objective");
            ui.m_icon = Make.Obj("Icon", ui.m_front).transform;
            ui.m_desc = Make.Text("Desc", ui.m_front);
            ui.m_back = Make.Panel("Back", ui);
            string[] groups = { "A-D", "E-H", "I-L", "M-P", "Q-T", "U-Z" };
            ui.m_expValBar = new XPuzzleElement[groups.Length];
            for (int i = 0; i < groups.Length; i++)
            {
                XPuzzleElement e = Make.Add<XPuzzleElement>(groups[i], ui.m_back);
                Make.Text("Letters", e, groups[i]);
                e.m_expVal = Make.Text("Exp", e, "0.00%");
                e.m_bonusVal = Make.Text("Bonus", e);
                e.m_make = Make.Sprite("Done", e);
                e.m_flashingLight = Make.Sprite("Light", e);
                e.m_dayOfWeekIcon = Make.Sprite("Day", e);
                e.m_dayOfWeek = (DayOfWeek)(i + 1);
                ui.m_expValBar[i] = e;
            }
            ui.m_switchBut = Make.Button("SwitchBut", ui, ui, "OnSwitch", "Flip");
            ui.m_catchIcon = Make.Sprite("Catch", ui);
            ui.m_catchIcon.gameObject.AddComponent<UIPanel>();
            ui.m_butClick = Make.Clip("ButClick", 0.1f);
            ui.m_fadeInClip = Make.Clip("CardFadeIn", 0.3f);
            ui.m_catchClip = Make.Clip("CardCatch", 0.5f);
            ui.m_onBuySound = Make.Clip("OnBuy", 0.3f);
            return ui;
        }
        #endregion
    }
}

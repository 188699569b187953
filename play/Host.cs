// The host: does Unity's part for the game's scripts. It registers the scenes and prefabs,
// builds the boot scene, runs the frames, feeds the input of one command at a time and prints
// the screen.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;

namespace Play
{
    public static class Host
    {
        /// <summary>A new start: every object forgotten, the scenes and prefabs registered, the
        /// boot scene built (the Main object), as the phone starts the program; or, given a
        /// scene's name, that scene loaded instead of the boot scene.</summary>
        public static void Start(string scene = null)
        {
            Engine.Reset();
            Scenes.Register();
            if (scene == null) Engine.Build(() => Scenes.Boot());
            else Engine.LoadScene(scene);
        }

        /// <summary>Runs that many seconds of frames.</summary>
        public static void Wait(float seconds) { Engine.Run(seconds); }

        /// <summary>The program's end as on a phone: paused, then quit, which saves.</summary>
        public static void End()
        {
            Engine.Pause(true);
            Engine.Quit();
        }

        #region screen
        /// <summary>Every shown text, in hierarchy order, as "object/path: text". A text on the
        /// object of a sprite is drawn on it, and hidden with it.</summary>
        public static string Look()
        {
            StringBuilder b = new StringBuilder();
            foreach (GameObject g in Engine.AllObjects())
            {
                if (!g.activeInHierarchy) continue;
                foreach (Component c in g.GetComponents<Component>())
                {
                    string text = null;
                    if (c is SpriteText t && !t.IsHidden() && !(g.GetComponent<SpriteRoot>() is SpriteRoot art && art.IsHidden())) text = t.Text;
                    else if (c is AutoSpriteControlBase ctl && ctl.spriteText == null && !ctl.IsHidden()) text = ctl.text;
                    if (!string.IsNullOrEmpty(text)) b.Append(PathOf(g.transform)).Append(": ").Append(text.Replace("\n", " / ")).Append('\n');
                }
            }
            return b.ToString();
        }

        public static string PathOf(Transform t) { return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name; }

        /// <summary>The shown controls named name, in hierarchy order.</summary>
        public static List<AutoSpriteControlBase> Controls(string name)
        {
            List<AutoSpriteControlBase> found = new List<AutoSpriteControlBase>();
            foreach (GameObject g in Engine.AllObjects())
            {
                if (g.name != name || !g.activeInHierarchy) continue;
                AutoSpriteControlBase c = g.GetComponent<AutoSpriteControlBase>();
                if (c != null && !c.IsHidden()) found.Add(c);
            }
            return found;
        }
        #endregion

        #region input
        /// <summary>Taps the shown control named name: a press and a release over two frames.
        /// False when no such control is shown or it is disabled.</summary>
        public static bool Tap(string name)
        {
            List<AutoSpriteControlBase> found = Controls(name).FindAll(c => c.controlIsEnabled);
            if (found.Count == 0) return false;
            Tap(found[0]);
            return true;
        }

        public static void Tap(AutoSpriteControlBase c)
        {
            Vector2 at = new Vector2(400, 240);
            Input.SetTouches(new Touch { fingerId = 0, phase = TouchPhase.Began, position = at, tapCount = 1 });
            Pointer(c, POINTER_INFO.INPUT_EVENT.PRESS);
            Engine.Step();
            Input.SetTouches(new Touch { fingerId = 0, phase = TouchPhase.Ended, position = at, tapCount = 1 });
            Pointer(c, POINTER_INFO.INPUT_EVENT.RELEASE);
            Pointer(c, POINTER_INFO.INPUT_EVENT.TAP);
            Engine.Step();
        }

        private static void Pointer(AutoSpriteControlBase c, POINTER_INFO.INPUT_EVENT evt)
        {
            if (c == null) return;
            POINTER_INFO ptr = new POINTER_INFO { evt = evt, id = 0, devicePos = new Vector3(400, 240, 0), isTap = evt == POINTER_INFO.INPUT_EVENT.TAP, active = true };
            c.OnInput(ref ptr);
        }

        /// <summary>Taps the on-screen keyboard's keys one after the other. False at the first
        /// letter that has no shown key.</summary>
        public static bool Type(string letters)
        {
            foreach (char ch in letters)
            {
                string key = ch == ' ' ? "SPACE" : char.ToUpperInvariant(ch).ToString();
                AutoSpriteControlBase k = null;
                foreach (XButton b in UnityEngine.Object.FindObjectsOfType<XButton>())
                {
                    if (b.m_butEnum.ToString() == key) k = b.GetComponent<AutoSpriteControlBase>();
                }
                if (k == null) return false;
                Tap(k);
            }
            return true;
        }

        /// <summary>A horizontal swipe of one finger across the screen.</summary>
        public static void Swipe()
        {
            float[] xs = { 100, 250, 400, 550 };
            for (int i = 0; i < xs.Length; i++)
            {
                TouchPhase phase = i == 0 ? TouchPhase.Began : i == xs.Length - 1 ? TouchPhase.Ended : TouchPhase.Moved;
                Input.SetTouches(new Touch { fingerId = 0, phase = phase, position = new Vector2(xs[i], 240), deltaPosition = new Vector2(i == 0 ? 0 : 150, 0) });
                Engine.Step();
            }
        }

        /// <summary>One finger held still for that many seconds.</summary>
        public static void Hold(float seconds)
        {
            Vector2 at = new Vector2(400, 240);
            int frames = Math.Max(2, (int)Math.Round(seconds / Engine.FrameTime));
            for (int i = 0; i < frames; i++)
            {
                TouchPhase phase = i == 0 ? TouchPhase.Began : i == frames - 1 ? TouchPhase.Ended : TouchPhase.Stationary;
                Input.SetTouches(new Touch { fingerId = 0, phase = phase, position = at });
                Engine.Step();
            }
        }

        /// <summary>A key of the phone for one frame: "escape" is the back key.</summary>
        public static bool Key(string name)
        {
            KeyCode k;
            if (!Enum.TryParse(name, true, out k)) return false;
            Input.PressKey(k);
            Engine.Step();
            return true;
        }
        #endregion

        #region commands
        /// <summary>Runs one command line; what it shows goes to the screen output.</summary>
        public static void Command(string line)
        {
            line = line.Trim();
            if (line.Length == 0) return;
            TextWriter o = Engine.Output;
            if (line.StartsWith("#"))
            {
                o.WriteLine(line);
                return;
            }
            int sp = line.IndexOf(' ');
            string verb = sp < 0 ? line : line.Substring(0, sp);
            string arg = sp < 0 ? "" : line.Substring(sp + 1).Trim();
            float seconds;
            switch (verb)
            {
                case "look":
                    o.Write(Look());
                    break;
                case "tap":
                    if (!Tap(arg)) o.WriteLine("(no shown control named " + arg + ")");
                    break;
                case "type":
                    if (!Type(arg)) o.WriteLine("(no key for a letter of " + arg + ")");
                    break;
                case "swipe":
                    Swipe();
                    break;
                case "hold":
                    Hold(float.TryParse(arg, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out seconds) ? seconds : 1f);
                    break;
                case "key":
                    if (!Key(arg)) o.WriteLine("(no key " + arg + ")");
                    break;
                case "wait":
                    Wait(float.TryParse(arg, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out seconds) ? seconds : 1f);
                    break;
                default:
                    o.WriteLine("(commands: look, tap NAME, type LETTERS, swipe, hold SECONDS, key escape, wait SECONDS, # comment)");
                    break;
            }
        }
        #endregion
    }
}

/*
 * Drives the game scene's on-screen keyboard by feeding touches straight into a key's UIButton,
 * and checks that a press and a release register only on that key's letter, that bonus mode leaves
 * labels on only the listed letters, and that the ReadyGo banner runs its completion callback once
 * it ends rather than when it starts. Both tests load saved data and enter a run first, because
 * the keyboard and the banner are reached through the running rule manager's GUI.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>The game scene's on-screen keyboard (XKeyboard over its XButton keys) and the
    /// round banner (XAside) that rounds wait for.</summary>
    public class KeyboardTests
    {
        /// <summary>
        /// Sets one touch for finger 0 and builds a pointer event with the same id, then hands it
        /// to the UIButton under the key, so the keyboard takes it as a tap on that key; callers
        /// pass Began with PRESS and Ended with RELEASE.
        /// </summary>
        static void Pointer(XKeyboard keyboard, XButtonEnum key, POINTER_INFO.INPUT_EVENT evt, TouchPhase phase)
        {
            Input.SetTouches(new Touch { fingerId = 0, phase = phase });
            POINTER_INFO ptr = new POINTER_INFO { evt = evt, id = 0 };
            keyboard.QueryButton(key).GetComponent<UIButton>().OnInput(ref ptr);
        }

        [Fact]
        public void AKeysPressAndReleaseReachOnlyItsLetterAndBonusModeLightsOnlyItsLetters()
        {
            Run.StartOnSavedData();
            Run.IntoRun();
            XKeyboard keyboard = XGameRuleManager.instance.gui.keyboard;

            Pointer(keyboard, XButtonEnum.G, POINTER_INFO.INPUT_EVENT.PRESS, TouchPhase.Began);
            Assert.True(keyboard.GetButtonDown(XButtonEnum.G));
            Assert.False(keyboard.GetButtonDown(XButtonEnum.A));
            Assert.False(keyboard.GetButtonUp(XButtonEnum.G));
            // A frame is stepped between press and release, so the up state is checked in its own
            // frame and not in the frame of the press.
            Engine.Step();
            Pointer(keyboard, XButtonEnum.G, POINTER_INFO.INPUT_EVENT.RELEASE, TouchPhase.Ended);
            Assert.True(keyboard.GetButtonUp(XButtonEnum.G));
            Assert.False(keyboard.GetButtonDown(XButtonEnum.G));
            Engine.Step();

            keyboard.SetMode(XKeyboard.Mode.Bonus, "a,g");
            // Keeps single-character label texts of keyboard keys outside the gun group, in screen
            // order; a line ending in ": A" yields "A", so after SetMode with "a,g" only A and G
            // may be left.
            string[] lit = Run.Do("look").Split('\n').Where(l => l.Contains("/Keyboard/") && l.Contains("/Label: ") && !l.Contains("GunGroup"))
                .Select(l => l.Substring(l.LastIndexOf(": ") + 2)).Where(t => t.Length == 1).ToArray();
            Assert.Equal(new[] { "A", "G" }, lit);
        }

        [Fact]
        public void TheReadyGoCallbackFiresWhenTheBannerEnds()
        {
            Run.StartOnSavedData();
            Run.IntoRun();
            XAside aside = XGameRuleManager.instance.gui.aside;
            bool fired = false;
            aside.SetTransitionReadyGoComplete(() => fired = true);
            aside.Play(XAside.Mode.ReadyGo);
            // Half a second in, the banner is still playing, so the callback must not have run
            // yet; two seconds later it has ended and the callback has fired.
            Run.Do("wait 0.5");
            Assert.False(fired);
            Run.Do("wait 2");
            Assert.True(fired);
        }
    }
}

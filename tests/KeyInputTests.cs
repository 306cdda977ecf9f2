using System;
using System.Linq;
using System.Diagnostics;
using System.Threading;
using HPProgrammableKey.InputKeySequence;
using Newtonsoft.Json.Linq;
using Xunit;

namespace HPProgrammableKeyAppLoader.Tests
{
    public class KeyInputTests
    {
        [Fact]
        public void KeySequencesAndTextAreSent()
        {
            int boxes;
            JArray states = JArray.Parse(AppLoader.Run(out boxes,
                "-K", "g1", "Control+Shift+T",
                "-K", "g2", "Control+NoSuchKey",
                "-I", "g3", @"Hello\u00e9"));

            // States follow argument order, and an unknown key name gives 10.
            Assert.Equal(new[] { "g1:0", "g2:10", "g3:0" }, states.Select(state => state["UUID"] + ":" + state["Code"]));
            Assert.Equal(1, boxes);
        }

        [Fact]
        public void WaitForPriorKeyReleaseTimesOutWhileAKeyIsHeld()
        {
            IKeyboardInputGenerator generator = new KeyboardInputGenerator();
            // X releases the key when xdotool exits.
            using (Process.Start("xdotool", "keydown shift sleep 3 keyup shift"))
            {
                // Gives xdotool time to press Shift before waiting starts.
                Thread.Sleep(500);
                // 500 ms ends well before the 3 s hold.
                Assert.Throws<TimeoutException>(() => generator.WaitForPriorKeyRelease(500));
                // Returns the same generator so calls can chain.
                Assert.Same(generator, generator.WaitForPriorKeyRelease(10000));
            }
        }
    }
}

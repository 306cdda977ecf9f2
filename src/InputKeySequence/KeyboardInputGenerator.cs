using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using HPProgrammableKey.InputKeySequence.Native;

namespace HPProgrammableKey.InputKeySequence
{
    /// <summary>
    /// Keyboard input through user32's SendInput and GetAsyncKeyState
    /// </summary>
    public class KeyboardInputGenerator : IKeyboardInputGenerator
    {
        /// <summary>
        /// Time between two looks at the keyboard while a key is held
        /// </summary>
        private const int PollMilliseconds = 50;

        public IKeyboardInputGenerator WaitForPriorKeyRelease(int timeoutMilliseconds)
        {
            Stopwatch watch = Stopwatch.StartNew();
            // The high bit of GetAsyncKeyState tells that the key is down now.
            while (Enum.GetValues(typeof(VirtualKeys)).Cast<VirtualKeys>().Any(key => (User32.GetAsyncKeyState((int)key) & 0x8000) != 0))
            {
                if (watch.ElapsedMilliseconds >= timeoutMilliseconds)
                {
                    throw new TimeoutException("A key is still held after " + timeoutMilliseconds + " ms.");
                }
                Thread.Sleep(PollMilliseconds);
            }
            return this;
        }

        public void ExecuteKeySequence(params VirtualKeys[] keys)
        {
            User32.INPUT[] inputs = new User32.INPUT[keys.Length * 2];
            for (int i = 0; i < keys.Length; i++)
            {
                inputs[i] = User32.KeyInput(keys[i], 0);
                inputs[inputs.Length - 1 - i] = User32.KeyInput(keys[i], User32.KEYEVENTF_KEYUP);
            }
            uint inserted = User32.SendInput((uint)inputs.Length, inputs, Marshal.SizeOf(typeof(User32.INPUT)));
            if (inserted != inputs.Length)
            {
                throw new Win32Exception(Marshal.GetLastWin32Error());
            }
        }

        public void ExecuteKeySequence(string keySequence)
        {
            // Enum.Parse takes a name, case ignored, or a number, and throws for an unknown name.
            ExecuteKeySequence(keySequence.Split('+').Select(key => (VirtualKeys)Enum.Parse(typeof(VirtualKeys), key, true)).ToArray());
        }
    }
}

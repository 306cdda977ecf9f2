using HPProgrammableKey.InputKeySequence.Native;

namespace HPProgrammableKey.InputKeySequence
{
    /// <summary>
    /// Sends key sequences to the foreground window
    /// </summary>
    public interface IKeyboardInputGenerator
    {
        /// <summary>
        /// Waits until no key is held, and throws TimeoutException when one still is at the timeout
        /// </summary>
        IKeyboardInputGenerator WaitForPriorKeyRelease(int timeoutMilliseconds);

        /// <summary>
        /// Presses the keys in order, then releases them in reverse order
        /// </summary>
        void ExecuteKeySequence(params VirtualKeys[] keys);

        /// <summary>
        /// Sends keys joined by '+', each a VirtualKeys name (case ignored) or its number
        /// </summary>
        void ExecuteKeySequence(string keySequence);
    }
}

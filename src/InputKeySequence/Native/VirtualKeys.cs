namespace HPProgrammableKey.InputKeySequence.Native
{
    /// <summary>
    /// Windows virtual-key codes of keyboard keys, named as Windows.System.VirtualKey names them
    /// </summary>
    public enum VirtualKeys
    {
        /// <summary>
        /// Members listed without a value take the previous value plus one, so inserting or
        /// reordering inside a run shifts every later code in that run.
        /// </summary>
        Back = 0x08,
        Tab = 0x09,
        Enter = 0x0D,
        Shift = 0x10,
        Control = 0x11,
        Menu = 0x12,
        Pause = 0x13,
        CapitalLock = 0x14,
        Escape = 0x1B,
        Space = 0x20,
        PageUp = 0x21,
        PageDown = 0x22,
        End = 0x23,
        Home = 0x24,
        Left = 0x25,
        Up = 0x26,
        Right = 0x27,
        Down = 0x28,
        Snapshot = 0x2C,
        Insert = 0x2D,
        Delete = 0x2E,
        /// <summary>
        /// Number0 to Number9 are 0x30 to 0x39, and A to Z are 0x41 to 0x5A.
        /// </summary>
        Number0 = 0x30, Number1, Number2, Number3, Number4, Number5, Number6, Number7, Number8, Number9,
        A = 0x41, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        LeftWindows = 0x5B,
        RightWindows = 0x5C,
        Application = 0x5D,
        NumberPad0 = 0x60, NumberPad1, NumberPad2, NumberPad3, NumberPad4, NumberPad5, NumberPad6, NumberPad7, NumberPad8, NumberPad9,
        Multiply = 0x6A,
        Add = 0x6B,
        Separator = 0x6C,
        Subtract = 0x6D,
        Decimal = 0x6E,
        Divide = 0x6F,
        F1 = 0x70, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
        /// <summary>
        /// F13 continues from F12 (0x7B), so F24 ends at 0x87.
        /// </summary>
        F13, F14, F15, F16, F17, F18, F19, F20, F21, F22, F23, F24,
        NumberKeyLock = 0x90,
        Scroll = 0x91,
        LeftShift = 0xA0,
        RightShift = 0xA1,
        LeftControl = 0xA2,
        RightControl = 0xA3,
        LeftMenu = 0xA4,
        RightMenu = 0xA5
    }
}

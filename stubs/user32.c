/*
 * Stand-in for Windows' user32.dll on this machine, not the Windows library. Mono loads it for
 * user32.dll through LD_LIBRARY_PATH=stubs. It gives Windows' keyboard input calls on the X
 * display ($DISPLAY, Xvfb here): SendInput presses and releases keys with XTest, and
 * GetAsyncKeyState reads the keyboard with XQueryKeymap. Windows virtual-key codes are turned
 * into X keysyms, then into the display's keycodes.
 */
#include <stdint.h>
#include <X11/Xlib.h>
#include <X11/keysym.h>
#include <X11/extensions/XTest.h>

#define INPUT_KEYBOARD 1
#define KEYEVENTF_KEYUP 2

/* Windows' layout: the type, then a union as large as MOUSEINPUT. */
typedef struct
{
    int32_t dx;
    int32_t dy;
    uint32_t mouseData;
    uint32_t dwFlags;
    uint32_t time;
    uintptr_t dwExtraInfo;
} MOUSEINPUT;

typedef struct
{
    uint16_t wVk;
    uint16_t wScan;
    uint32_t dwFlags;
    uint32_t time;
    uintptr_t dwExtraInfo;
} KEYBDINPUT;

typedef struct
{
    uint32_t type;
    union
    {
        MOUSEINPUT mi;
        KEYBDINPUT ki;
    } u;
} INPUT;

static Display *display(void)
{
    static Display *opened;
    if (!opened)
    {
        opened = XOpenDisplay(NULL);
    }
    return opened;
}

static KeySym keysym(int vk)
{
    if (vk >= 0x30 && vk <= 0x39)
        return XK_0 + (vk - 0x30);
    if (vk >= 0x41 && vk <= 0x5A)
        return XK_a + (vk - 0x41);
    if (vk >= 0x60 && vk <= 0x69)
        return XK_KP_0 + (vk - 0x60);
    if (vk >= 0x70 && vk <= 0x87)
        return XK_F1 + (vk - 0x70);
    switch (vk)
    {
    case 0x08: return XK_BackSpace;
    case 0x09: return XK_Tab;
    case 0x0D: return XK_Return;
    case 0x10: case 0xA0: return XK_Shift_L;
    case 0x11: case 0xA2: return XK_Control_L;
    case 0x12: case 0xA4: return XK_Alt_L;
    case 0x13: return XK_Pause;
    case 0x14: return XK_Caps_Lock;
    case 0x1B: return XK_Escape;
    case 0x20: return XK_space;
    case 0x21: return XK_Prior;
    case 0x22: return XK_Next;
    case 0x23: return XK_End;
    case 0x24: return XK_Home;
    case 0x25: return XK_Left;
    case 0x26: return XK_Up;
    case 0x27: return XK_Right;
    case 0x28: return XK_Down;
    case 0x2C: return XK_Print;
    case 0x2D: return XK_Insert;
    case 0x2E: return XK_Delete;
    case 0x5B: return XK_Super_L;
    case 0x5C: return XK_Super_R;
    case 0x5D: return XK_Menu;
    case 0x6A: return XK_KP_Multiply;
    case 0x6B: return XK_KP_Add;
    case 0x6C: return XK_KP_Separator;
    case 0x6D: return XK_KP_Subtract;
    case 0x6E: return XK_KP_Decimal;
    case 0x6F: return XK_KP_Divide;
    case 0x90: return XK_Num_Lock;
    case 0x91: return XK_Scroll_Lock;
    case 0xA1: return XK_Shift_R;
    case 0xA3: return XK_Control_R;
    case 0xA5: return XK_Alt_R;
    }
    return NoSymbol;
}

/* Returns the number of events inserted: 0 without a display or when cbSize is not
   sizeof(INPUT). A key that the display's keymap lacks is inserted without effect. */
unsigned int SendInput(unsigned int nInputs, INPUT *pInputs, int cbSize)
{
    Display *d = display();
    unsigned int i;
    if (!d || cbSize != (int)sizeof(INPUT))
        return 0;
    for (i = 0; i < nInputs; i++)
    {
        if (pInputs[i].type == INPUT_KEYBOARD)
        {
            KeyCode code = XKeysymToKeycode(d, keysym(pInputs[i].u.ki.wVk));
            if (code)
                XTestFakeKeyEvent(d, code, !(pInputs[i].u.ki.dwFlags & KEYEVENTF_KEYUP), CurrentTime);
        }
    }
    XFlush(d);
    return nInputs;
}

/* 0x8000 while the key is down, else 0. */
short GetAsyncKeyState(int vKey)
{
    Display *d = display();
    char keys[32];
    KeyCode code;
    if (!d)
        return 0;
    code = XKeysymToKeycode(d, keysym(vKey));
    XQueryKeymap(d, keys);
    return (code && (keys[code / 8] & (1 << (code % 8)))) ? (short)0x8000 : 0;
}

/*
 * Stand-in for Windows' user32.dll and the keyboard, for running the library on Linux, where
 * [DllImport("user32.dll")] loads it as user32.dll.so. It holds one 256-byte key-state table
 * (0x80 pressed, 0x01 toggled), one layout (part of US-International) and one low-level hook.
 * PlayKey and ResetKeyboard are the keyboard's side: only tests and the example call them.
 */
#include <stdint.h>
#include <string.h>

#define WH_KEYBOARD_LL 13
#define WM_KEYDOWN 0x100
#define WM_KEYUP 0x101
#define LLKHF_UP 0x80
#define VK_OEM_7 0xDE

typedef intptr_t (*HOOKPROC)(int nCode, intptr_t wParam, intptr_t lParam);

typedef struct
{
    uint32_t vkCode;
    uint32_t scanCode;
    uint32_t flags;
    uint32_t time;
    uintptr_t dwExtraInfo;
} KBDLLHOOKSTRUCT;

static unsigned char key_state[256];
static int dead_pending;
static HOOKPROC hook_proc;

int GetKeyboardState(unsigned char *state)
{
    memcpy(state, key_state, sizeof key_state);
    return 1;
}

int16_t GetKeyState(int vk)
{
    return (int16_t)(((key_state[vk & 0xFF] & 0x80) ? 0x8000 : 0) | (key_state[vk & 0xFF] & 0x01));
}

void *GetKeyboardLayout(uint32_t thread)
{
    return (void *)(intptr_t)0x04090409;
}

static int held(const unsigned char *state, int generic, int left, int right)
{
    return ((state[generic] | state[left] | state[right]) & 0x80) != 0;
}

/* The character of a key without dead keys, or 0 where the layout gives none. */
static uint16_t translate(uint32_t vk, const unsigned char *state)
{
    static const char *oem_keys = "\xBA;:\xBB=+\xBC,<\xBD-_\xBE.>\xBF/?\xC0`~\xDB[{\xDC\\|\xDD]}\xDE'\"";
    int shift = held(state, 0x10, 0xA0, 0xA1);
    int ctrl = held(state, 0x11, 0xA2, 0xA3);
    int alt = held(state, 0x12, 0xA4, 0xA5);
    int letter = vk >= 'A' && vk <= 'Z';
    int upper = shift != ((state[0x14] & 0x01) != 0);
    const char *oem;

    if (ctrl && alt)
    {
        if (vk == '5')
            return 0x20AC;
        if (vk == 'E')
            return upper ? 0xC9 : 0xE9;
        if (vk == 'A')
            return upper ? 0xC1 : 0xE1;
        return 0;
    }
    if (ctrl)
        return letter ? (uint16_t)(vk - 'A' + 1) : 0;
    if (letter)
        return (uint16_t)(upper ? vk : vk + 0x20);
    if (vk >= '0' && vk <= '9')
        return (uint16_t)(shift ? ")!@#$%^&*("[vk - '0'] : vk);
    if (vk == ' ')
        return ' ';
    for (oem = oem_keys; *oem; oem += 3)
    {
        if ((unsigned char)oem[0] == vk)
            return (uint16_t)(unsigned char)oem[shift ? 2 : 1];
    }
    return 0;
}

static uint16_t acute(uint16_t ch)
{
    static const char *vowels = "aeiouyAEIOUY";
    static const uint16_t composed[] = {0xE1, 0xE9, 0xED, 0xF3, 0xFA, 0xFD, 0xC1, 0xC9, 0xCD, 0xD3, 0xDA, 0xDD};
    const char *at = ch < 0x80 ? strchr(vowels, ch) : NULL;
    return ch && at ? composed[at - vowels] : 0;
}

int ToUnicodeEx(uint32_t vk, uint32_t scan, const unsigned char *state, uint16_t *buf, int size, uint32_t flags,
                void *layout)
{
    uint16_t text[2];
    int count = 0;
    int down = (state[vk & 0xFF] & 0x80) != 0;
    int is_dead = vk == VK_OEM_7 && !held(state, 0x10, 0xA0, 0xA1) && !held(state, 0x11, 0xA2, 0xA3);
    uint16_t ch = translate(vk & 0xFF, state);

    if (is_dead && (!down || !dead_pending))
    {
        dead_pending |= down;
        return -1;
    }
    if (ch == 0)
        return 0;
    if (down && dead_pending)
    {
        uint16_t composed = acute(ch);
        dead_pending = 0;
        if (composed)
            ch = composed;
        else
            text[count++] = '\'';
    }
    text[count++] = ch;
    memcpy(buf, text, sizeof(uint16_t) * (size_t)(count < size ? count : size));
    if (count < size)
        buf[count] = 0;
    return count;
}

void *SetWindowsHookEx(int id, HOOKPROC proc, void *module, uint32_t thread)
{
    if (id != WH_KEYBOARD_LL || proc == NULL)
        return NULL;
    hook_proc = proc;
    return (void *)&hook_proc;
}

int UnhookWindowsHookEx(void *hook)
{
    if (hook != (void *)&hook_proc || hook_proc == NULL)
        return 0;
    hook_proc = NULL;
    return 1;
}

intptr_t CallNextHookEx(void *hook, int code, intptr_t wParam, intptr_t lParam)
{
    return 0;
}

intptr_t PlayKey(uint32_t vk, int down)
{
    KBDLLHOOKSTRUCT info = {vk & 0xFF, 0, down ? 0 : LLKHF_UP, 0, 0};

    if (down && (info.vkCode == 0x14 || info.vkCode == 0x90 || info.vkCode == 0x91))
        key_state[info.vkCode] ^= 0x01;
    key_state[info.vkCode] = (unsigned char)((key_state[info.vkCode] & 0x01) | (down ? 0x80 : 0));
    return hook_proc ? hook_proc(0, down ? WM_KEYDOWN : WM_KEYUP, (intptr_t)&info) : 0;
}

void ResetKeyboard(void)
{
    memset(key_state, 0, sizeof key_state);
    dead_pending = 0;
}

namespace GalreRo.RemoteCoreSDK.Viewer.Input.Keyboard
{
    /// <summary>
    /// X11 keysym values, as RFB key events carry them.
    /// </summary>
    internal enum KeySym : uint
    {
        XK_BackSpace = 0xFF08,
        XK_Tab = 0xFF09,
        XK_Clear = 0xFF0B,
        XK_Return = 0xFF0D,
        XK_Pause = 0xFF13,
        XK_Scroll_Lock = 0xFF14,
        XK_Escape = 0xFF1B,
        XK_Home = 0xFF50,
        XK_Left = 0xFF51,
        XK_Up = 0xFF52,
        XK_Right = 0xFF53,
        XK_Down = 0xFF54,
        XK_Page_Up = 0xFF55,
        XK_Page_Down = 0xFF56,
        XK_End = 0xFF57,
        XK_Select = 0xFF60,
        XK_Print = 0xFF61,
        XK_Execute = 0xFF62,
        XK_Insert = 0xFF63,
        XK_Menu = 0xFF67,
        XK_Help = 0xFF6A,
        XK_Num_Lock = 0xFF7F,
        XK_KP_Multiply = 0xFFAA,
        XK_KP_Add = 0xFFAB,
        XK_KP_Separator = 0xFFAC,
        XK_KP_Subtract = 0xFFAD,
        XK_KP_Decimal = 0xFFAE,
        XK_KP_Divide = 0xFFAF,
        XK_KP_0 = 0xFFB0,
        XK_F1 = 0xFFBE,
        XK_Shift_L = 0xFFE1,
        XK_Shift_R = 0xFFE2,
        XK_Control_L = 0xFFE3,
        XK_Control_R = 0xFFE4,
        XK_Caps_Lock = 0xFFE5,
        XK_Meta_L = 0xFFE7,
        XK_Meta_R = 0xFFE8,
        XK_Alt_L = 0xFFE9,
        XK_Alt_R = 0xFFEA,
        XK_Super_L = 0xFFEB,
        XK_Super_R = 0xFFEC,
        XK_Delete = 0xFFFF,
        XK_EuroSign = 0x20AC
    }
}

using System.Collections.Generic;

namespace GalreRo.RemoteCoreSDK.Viewer.Input.Keyboard
{
    /// <summary>
    /// Maps Windows virtual-key codes and Unicode characters to X11 keysyms.
    /// </summary>
    internal static class Keymap
    {
        private static readonly List<VK2KSEntry> VirtualKeyTable = new List<VK2KSEntry>
        {
            new VK2KSEntry(VirtualKeyStates.VK_BACK, KeySym.XK_BackSpace),
            new VK2KSEntry(VirtualKeyStates.VK_TAB, KeySym.XK_Tab),
            new VK2KSEntry(VirtualKeyStates.VK_CLEAR, KeySym.XK_Clear),
            new VK2KSEntry(VirtualKeyStates.VK_RETURN, KeySym.XK_Return),
            new VK2KSEntry(VirtualKeyStates.VK_PAUSE, KeySym.XK_Pause),
            new VK2KSEntry(VirtualKeyStates.VK_CAPITAL, KeySym.XK_Caps_Lock),
            new VK2KSEntry(VirtualKeyStates.VK_ESCAPE, KeySym.XK_Escape),
            new VK2KSEntry(VirtualKeyStates.VK_PRIOR, KeySym.XK_Page_Up),
            new VK2KSEntry(VirtualKeyStates.VK_NEXT, KeySym.XK_Page_Down),
            new VK2KSEntry(VirtualKeyStates.VK_END, KeySym.XK_End),
            new VK2KSEntry(VirtualKeyStates.VK_HOME, KeySym.XK_Home),
            new VK2KSEntry(VirtualKeyStates.VK_LEFT, KeySym.XK_Left),
            new VK2KSEntry(VirtualKeyStates.VK_UP, KeySym.XK_Up),
            new VK2KSEntry(VirtualKeyStates.VK_RIGHT, KeySym.XK_Right),
            new VK2KSEntry(VirtualKeyStates.VK_DOWN, KeySym.XK_Down),
            new VK2KSEntry(VirtualKeyStates.VK_SELECT, KeySym.XK_Select),
            new VK2KSEntry(VirtualKeyStates.VK_PRINT, KeySym.XK_Print),
            new VK2KSEntry(VirtualKeyStates.VK_EXECUTE, KeySym.XK_Execute),
            new VK2KSEntry(VirtualKeyStates.VK_INSERT, KeySym.XK_Insert),
            new VK2KSEntry(VirtualKeyStates.VK_DELETE, KeySym.XK_Delete),
            new VK2KSEntry(VirtualKeyStates.VK_HELP, KeySym.XK_Help),
            new VK2KSEntry(VirtualKeyStates.VK_LWIN, KeySym.XK_Super_L),
            new VK2KSEntry(VirtualKeyStates.VK_RWIN, KeySym.XK_Super_R),
            new VK2KSEntry(VirtualKeyStates.VK_APPS, KeySym.XK_Menu),
            new VK2KSEntry(VirtualKeyStates.VK_MULTIPLY, KeySym.XK_KP_Multiply),
            new VK2KSEntry(VirtualKeyStates.VK_ADD, KeySym.XK_KP_Add),
            new VK2KSEntry(VirtualKeyStates.VK_SEPARATOR, KeySym.XK_KP_Separator),
            new VK2KSEntry(VirtualKeyStates.VK_SUBTRACT, KeySym.XK_KP_Subtract),
            new VK2KSEntry(VirtualKeyStates.VK_DECIMAL, KeySym.XK_KP_Decimal),
            new VK2KSEntry(VirtualKeyStates.VK_DIVIDE, KeySym.XK_KP_Divide),
            new VK2KSEntry(VirtualKeyStates.VK_NUMLOCK, KeySym.XK_Num_Lock),
            new VK2KSEntry(VirtualKeyStates.VK_SCROLL, KeySym.XK_Scroll_Lock),
            new VK2KSEntry(VirtualKeyStates.VK_SHIFT, KeySym.XK_Shift_L),
            new VK2KSEntry(VirtualKeyStates.VK_LSHIFT, KeySym.XK_Shift_L),
            new VK2KSEntry(VirtualKeyStates.VK_RSHIFT, KeySym.XK_Shift_R),
            new VK2KSEntry(VirtualKeyStates.VK_CONTROL, KeySym.XK_Control_L),
            new VK2KSEntry(VirtualKeyStates.VK_LCONTROL, KeySym.XK_Control_L),
            new VK2KSEntry(VirtualKeyStates.VK_RCONTROL, KeySym.XK_Control_R),
            new VK2KSEntry(VirtualKeyStates.VK_MENU, KeySym.XK_Alt_L),
            new VK2KSEntry(VirtualKeyStates.VK_LMENU, KeySym.XK_Alt_L),
            new VK2KSEntry(VirtualKeyStates.VK_RMENU, KeySym.XK_Alt_R)
        };

        /// <summary>
        /// The X11 keysym sets Latin-2, Cyrillic and Greek, and the euro sign.
        /// </summary>
        private static readonly Codepair[] UnicodeTable =
        {
            new Codepair(0x01a1, 0x0104), new Codepair(0x01a2, 0x02d8), new Codepair(0x01a3, 0x0141), new Codepair(0x01a5, 0x013d),
            new Codepair(0x01a6, 0x015a), new Codepair(0x01a9, 0x0160), new Codepair(0x01aa, 0x015e), new Codepair(0x01ab, 0x0164),
            new Codepair(0x01ac, 0x0179), new Codepair(0x01ae, 0x017d), new Codepair(0x01af, 0x017b), new Codepair(0x01b1, 0x0105),
            new Codepair(0x01b2, 0x02db), new Codepair(0x01b3, 0x0142), new Codepair(0x01b5, 0x013e), new Codepair(0x01b6, 0x015b),
            new Codepair(0x01b7, 0x02c7), new Codepair(0x01b9, 0x0161), new Codepair(0x01ba, 0x015f), new Codepair(0x01bb, 0x0165),
            new Codepair(0x01bc, 0x017a), new Codepair(0x01bd, 0x02dd), new Codepair(0x01be, 0x017e), new Codepair(0x01bf, 0x017c),
            new Codepair(0x01c0, 0x0154), new Codepair(0x01c3, 0x0102), new Codepair(0x01c5, 0x0139), new Codepair(0x01c6, 0x0106),
            new Codepair(0x01c8, 0x010c), new Codepair(0x01ca, 0x0118), new Codepair(0x01cc, 0x011a), new Codepair(0x01cf, 0x010e),
            new Codepair(0x01d0, 0x0110), new Codepair(0x01d1, 0x0143), new Codepair(0x01d2, 0x0147), new Codepair(0x01d5, 0x0150),
            new Codepair(0x01d8, 0x0158), new Codepair(0x01d9, 0x016e), new Codepair(0x01db, 0x0170), new Codepair(0x01de, 0x0162),
            new Codepair(0x01e0, 0x0155), new Codepair(0x01e3, 0x0103), new Codepair(0x01e5, 0x013a), new Codepair(0x01e6, 0x0107),
            new Codepair(0x01e8, 0x010d), new Codepair(0x01ea, 0x0119), new Codepair(0x01ec, 0x011b), new Codepair(0x01ef, 0x010f),
            new Codepair(0x01f0, 0x0111), new Codepair(0x01f1, 0x0144), new Codepair(0x01f2, 0x0148), new Codepair(0x01f5, 0x0151),
            new Codepair(0x01f8, 0x0159), new Codepair(0x01f9, 0x016f), new Codepair(0x01fb, 0x0171), new Codepair(0x01fe, 0x0163),
            new Codepair(0x01ff, 0x02d9), new Codepair(0x06a1, 0x0452), new Codepair(0x06a2, 0x0453), new Codepair(0x06a3, 0x0451),
            new Codepair(0x06a4, 0x0454), new Codepair(0x06a5, 0x0455), new Codepair(0x06a6, 0x0456), new Codepair(0x06a7, 0x0457),
            new Codepair(0x06a8, 0x0458), new Codepair(0x06a9, 0x0459), new Codepair(0x06aa, 0x045a), new Codepair(0x06ab, 0x045b),
            new Codepair(0x06ac, 0x045c), new Codepair(0x06ad, 0x0491), new Codepair(0x06ae, 0x045e), new Codepair(0x06af, 0x045f),
            new Codepair(0x06b0, 0x2116), new Codepair(0x06b1, 0x0402), new Codepair(0x06b2, 0x0403), new Codepair(0x06b3, 0x0401),
            new Codepair(0x06b4, 0x0404), new Codepair(0x06b5, 0x0405), new Codepair(0x06b6, 0x0406), new Codepair(0x06b7, 0x0407),
            new Codepair(0x06b8, 0x0408), new Codepair(0x06b9, 0x0409), new Codepair(0x06ba, 0x040a), new Codepair(0x06bb, 0x040b),
            new Codepair(0x06bc, 0x040c), new Codepair(0x06bd, 0x0490), new Codepair(0x06be, 0x040e), new Codepair(0x06bf, 0x040f),
            new Codepair(0x06c0, 0x044e), new Codepair(0x06c1, 0x0430), new Codepair(0x06c2, 0x0431), new Codepair(0x06c3, 0x0446),
            new Codepair(0x06c4, 0x0434), new Codepair(0x06c5, 0x0435), new Codepair(0x06c6, 0x0444), new Codepair(0x06c7, 0x0433),
            new Codepair(0x06c8, 0x0445), new Codepair(0x06c9, 0x0438), new Codepair(0x06ca, 0x0439), new Codepair(0x06cb, 0x043a),
            new Codepair(0x06cc, 0x043b), new Codepair(0x06cd, 0x043c), new Codepair(0x06ce, 0x043d), new Codepair(0x06cf, 0x043e),
            new Codepair(0x06d0, 0x043f), new Codepair(0x06d1, 0x044f), new Codepair(0x06d2, 0x0440), new Codepair(0x06d3, 0x0441),
            new Codepair(0x06d4, 0x0442), new Codepair(0x06d5, 0x0443), new Codepair(0x06d6, 0x0436), new Codepair(0x06d7, 0x0432),
            new Codepair(0x06d8, 0x044c), new Codepair(0x06d9, 0x044b), new Codepair(0x06da, 0x0437), new Codepair(0x06db, 0x0448),
            new Codepair(0x06dc, 0x044d), new Codepair(0x06dd, 0x0449), new Codepair(0x06de, 0x0447), new Codepair(0x06df, 0x044a),
            new Codepair(0x06e0, 0x042e), new Codepair(0x06e1, 0x0410), new Codepair(0x06e2, 0x0411), new Codepair(0x06e3, 0x0426),
            new Codepair(0x06e4, 0x0414), new Codepair(0x06e5, 0x0415), new Codepair(0x06e6, 0x0424), new Codepair(0x06e7, 0x0413),
            new Codepair(0x06e8, 0x0425), new Codepair(0x06e9, 0x0418), new Codepair(0x06ea, 0x0419), new Codepair(0x06eb, 0x041a),
            new Codepair(0x06ec, 0x041b), new Codepair(0x06ed, 0x041c), new Codepair(0x06ee, 0x041d), new Codepair(0x06ef, 0x041e),
            new Codepair(0x06f0, 0x041f), new Codepair(0x06f1, 0x042f), new Codepair(0x06f2, 0x0420), new Codepair(0x06f3, 0x0421),
            new Codepair(0x06f4, 0x0422), new Codepair(0x06f5, 0x0423), new Codepair(0x06f6, 0x0416), new Codepair(0x06f7, 0x0412),
            new Codepair(0x06f8, 0x042c), new Codepair(0x06f9, 0x042b), new Codepair(0x06fa, 0x0417), new Codepair(0x06fb, 0x0428),
            new Codepair(0x06fc, 0x042d), new Codepair(0x06fd, 0x0429), new Codepair(0x06fe, 0x0427), new Codepair(0x06ff, 0x042a),
            new Codepair(0x07a1, 0x0386), new Codepair(0x07a2, 0x0388), new Codepair(0x07a3, 0x0389), new Codepair(0x07a4, 0x038a),
            new Codepair(0x07a5, 0x03aa), new Codepair(0x07a7, 0x038c), new Codepair(0x07a8, 0x038e), new Codepair(0x07a9, 0x03ab),
            new Codepair(0x07ab, 0x038f), new Codepair(0x07ae, 0x0385), new Codepair(0x07af, 0x2015), new Codepair(0x07b1, 0x03ac),
            new Codepair(0x07b2, 0x03ad), new Codepair(0x07b3, 0x03ae), new Codepair(0x07b4, 0x03af), new Codepair(0x07b5, 0x03ca),
            new Codepair(0x07b6, 0x0390), new Codepair(0x07b7, 0x03cc), new Codepair(0x07b8, 0x03cd), new Codepair(0x07b9, 0x03cb),
            new Codepair(0x07ba, 0x03b0), new Codepair(0x07bb, 0x03ce), new Codepair(0x07c1, 0x0391), new Codepair(0x07c2, 0x0392),
            new Codepair(0x07c3, 0x0393), new Codepair(0x07c4, 0x0394), new Codepair(0x07c5, 0x0395), new Codepair(0x07c6, 0x0396),
            new Codepair(0x07c7, 0x0397), new Codepair(0x07c8, 0x0398), new Codepair(0x07c9, 0x0399), new Codepair(0x07ca, 0x039a),
            new Codepair(0x07cb, 0x039b), new Codepair(0x07cc, 0x039c), new Codepair(0x07cd, 0x039d), new Codepair(0x07ce, 0x039e),
            new Codepair(0x07cf, 0x039f), new Codepair(0x07d0, 0x03a0), new Codepair(0x07d1, 0x03a1), new Codepair(0x07d2, 0x03a3),
            new Codepair(0x07d4, 0x03a4), new Codepair(0x07d5, 0x03a5), new Codepair(0x07d6, 0x03a6), new Codepair(0x07d7, 0x03a7),
            new Codepair(0x07d8, 0x03a8), new Codepair(0x07d9, 0x03a9), new Codepair(0x07e1, 0x03b1), new Codepair(0x07e2, 0x03b2),
            new Codepair(0x07e3, 0x03b3), new Codepair(0x07e4, 0x03b4), new Codepair(0x07e5, 0x03b5), new Codepair(0x07e6, 0x03b6),
            new Codepair(0x07e7, 0x03b7), new Codepair(0x07e8, 0x03b8), new Codepair(0x07e9, 0x03b9), new Codepair(0x07ea, 0x03ba),
            new Codepair(0x07eb, 0x03bb), new Codepair(0x07ec, 0x03bc), new Codepair(0x07ed, 0x03bd), new Codepair(0x07ee, 0x03be),
            new Codepair(0x07ef, 0x03bf), new Codepair(0x07f0, 0x03c0), new Codepair(0x07f1, 0x03c1), new Codepair(0x07f2, 0x03c3),
            new Codepair(0x07f3, 0x03c2), new Codepair(0x07f4, 0x03c4), new Codepair(0x07f5, 0x03c5), new Codepair(0x07f6, 0x03c6),
            new Codepair(0x07f7, 0x03c7), new Codepair(0x07f8, 0x03c8), new Codepair(0x07f9, 0x03c9),
            new Codepair((ushort)KeySym.XK_EuroSign, 0x20ac)
        };

        static Keymap()
        {
            for (var i = 0; i < 10; i++)
            {
                VirtualKeyTable.Add(new VK2KSEntry((byte)(VirtualKeyStates.VK_NUMPAD0 + i), (uint)KeySym.XK_KP_0 + (uint)i));
            }
            for (var i = 0; i < 24; i++)
            {
                VirtualKeyTable.Add(new VK2KSEntry((byte)(VirtualKeyStates.VK_F1 + i), (uint)KeySym.XK_F1 + (uint)i));
            }
        }

        public static bool VirtualCodeToKeySym(out uint keySym, byte virtualCode)
        {
            foreach (var entry in VirtualKeyTable)
            {
                if (entry.VKCode == virtualCode)
                {
                    keySym = entry.KeySym;
                    return true;
                }
            }
            keySym = 0;
            return false;
        }

        public static bool UnicodeCharToKeySym(char ch, out uint keySym)
        {
            if ((ch >= 0x20 && ch <= 0x7E) || (ch >= 0xA0 && ch <= 0xFF))
            {
                keySym = ch;
                return true;
            }
            foreach (var pair in UnicodeTable)
            {
                if (pair.Ucs == ch)
                {
                    keySym = pair.Keysym;
                    return true;
                }
            }
            keySym = 0;
            return false;
        }
    }
}

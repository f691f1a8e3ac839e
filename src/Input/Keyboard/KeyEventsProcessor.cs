/*
 * Turns Windows key and character events into RFB keysym press and release messages for an
 * IRFBKeyEventsSender. ProcessKeyEvent takes a modifier snapshot and records the key in two
 * 256-entry tables. DecodeKey then maps the key either straight to a keysym through Keymap or,
 * failing that, to characters through ToUnicodeEx and on to keysyms, and SendResult transmits
 * them. Dead keys are handled by remembering the last key in WPF mode, or otherwise by letting the
 * next ProcessCharEvent through once. Focus loss and restoration send modifier differences, and
 * every outgoing event goes through SendKeySymEvent except those from SendUnpressControlKeys.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;

namespace GalreRo.RemoteCoreSDK.Viewer.Input.Keyboard
{
    internal class KeyEventsProcessor : IKeyEventsProcessor
    {
        private readonly IRFBKeyEventsSender _rfbKeySender;
        /// <summary>
        /// Picks the character path in DecodeKey: true uses GetUnicodeCharsWpf with the live OS
        /// keyboard state, false uses GetUnicodeChars with _viewerKeyState.
        /// </summary>
        private readonly bool _wpfMode;
        /// <summary>
        /// Together with _lastIsDead, this holds the last key seen by VKCodeToString and whether it
        /// was dead, so the keystroke after a dead key returns the composed text and resets both.
        /// </summary>
        private uint _lastVKCode;
        private bool _lastIsDead;
        /// <summary>
        /// Set only by GetUnicodeChars when ToUnicodeEx reports a dead key on a press. It lets
        /// exactly one later ProcessCharEvent through, and while it is set a single-character
        /// result is dropped. In WPF mode it is never set, so char events are never forwarded.
        /// </summary>
        private bool _allowProcessCharEvent;
        /// <summary>
        /// Key table fed to ToUnicodeEx: 0x80 marks a key as down, and the VK_CAPITAL entry carries
        /// 0x01 while Caps Lock is toggled.
        /// </summary>
        private readonly byte[] _viewerKeyState = new byte[256];
        /// <summary>
        /// Keys this processor has recorded as down (0x80) or up (0); IsPressed and the modifier
        /// helpers read this table, not the live OS state.
        /// </summary>
        private readonly byte[] _serverKeyState = new byte[256];

        /// <summary>
        /// Snapshot of Ctrl, Alt and Shift taken from _serverKeyState before the current key is
        /// recorded, so a Ctrl press reports Ctrl as not yet held.
        /// </summary>
        private struct ModifiersState
        {
            public ModifiersState(bool ctrlPressed, bool altPressed, bool shiftPressed)
                : this()
            {
                CtrlPressed = ctrlPressed;
                AltPressed = altPressed;
                ShiftPressed = shiftPressed;
            }

            public bool CtrlPressed { get; }

            public bool AltPressed { get; }

            public bool ShiftPressed { get; }

            public bool CtrlAltPressed
            {
                get
                {
                    return CtrlPressed && AltPressed;
                }
            }

            /// <summary>
            /// True for Ctrl without Alt, whatever Shift is; GetCharFromCtrlSymbol remaps control
            /// characters only in this case.
            /// </summary>
            public bool OnlyCtrlPressed
            {
                get
                {
                    return CtrlPressed && !AltPressed;
                }
            }

            /// <summary>
            /// The Caps Lock state here is read live from Win32 when formatting, not stored in the
            /// snapshot.
            /// </summary>
            public override string ToString()
            {
                return string.Format("Ctrl = {0}, Alt = {1}, Shift = {2}, Caps toggled = {3}",
                    CtrlPressed, AltPressed, ShiftPressed, Win32.CapsLock);
            }
        }

        internal KeyEventsProcessor(IRFBKeyEventsSender rfbKeySender, bool wpfMode)
        {
            _rfbKeySender = rfbKeySender;
            _wpfMode = wpfMode;
            // The arrays are new at this point, so both tables start with every key up.
            ClearKeyState();
        }

        /// <summary>
        /// Bit 24 of addKeyData is the Windows extended-key flag. When it is set, generic or left
        /// Ctrl becomes VK_RCONTROL and generic or left Alt becomes VK_RMENU, so the right-hand
        /// keysym is chosen. Only the low byte is inspected, and all other keys pass through
        /// unchanged.
        /// </summary>
        private static ushort ModifyVirtKey(ushort virtKey, uint addKeyData)
        {
            if ((addKeyData & 0x01000000) != 0)
            {
                switch ((VirtualKeyStates) (virtKey & 0xFF))
                {
                    case VirtualKeyStates.VK_CONTROL:
                    case VirtualKeyStates.VK_LCONTROL:
                        virtKey = (ushort) VirtualKeyStates.VK_RCONTROL;
                        break;
                    case VirtualKeyStates.VK_MENU:
                    case VirtualKeyStates.VK_LMENU:
                        virtKey = (ushort) VirtualKeyStates.VK_RMENU;
                        break;
                }
            }
            return virtKey;
        }

        /// <summary>
        /// addKeyData follows the layout of a Windows key message lParam, where a set bit 31 means
        /// release; so 0 is a press and 0x80000000 a release.
        /// </summary>
        public void ProcessKeyEvent(ushort virtKey, uint addKeyData)
        {
            var isDown = (addKeyData & 0x80000000) == 0;

            // Read before UpdateKeyStates so the snapshot shows the modifiers held before this
            // key.
            var modifierState = GetModifiersState();

            // Records the code before ModifyVirtKey, so an extended Ctrl press marks the code that
            // arrived rather than VK_RCONTROL; IsPressed checks all three Ctrl codes, so either
            // one counts.
            UpdateKeyStates(virtKey, isDown);
            virtKey = ModifyVirtKey(virtKey, addKeyData);
            var decodeResult = DecodeKey(virtKey, isDown, modifierState);
            SendResult(decodeResult, modifierState);
        }

        /// <summary>
        /// Nothing is sent for an empty decode. When Ctrl and Alt are both recorded as held and the
        /// keysyms came from character translation, those modifiers are released around the send
        /// and pressed again afterwards, on both the press and the release of the key.
        /// </summary>
        private void SendResult(DecodeResult result, ModifiersState modifiers)
        {
            if (!result.RfbSymbols.Any())
            {
                return;
            }

            var isCtrlAltUnicode = modifiers.CtrlAltPressed && result.IsUnicode;

            if (isCtrlAltUnicode)
            {
                ReleaseModifiers();
            }

            foreach (var keySym in result.RfbSymbols)
            {
                SendKeySymEvent(keySym, result.IsKeyDown);
            }

            if (isCtrlAltUnicode)
            {
                RestoreModifiers();
            }
        }

        /// <summary>
        /// Character events are normally ignored. Only the first one after a dead-key press is
        /// forwarded, as a press and release, and the flag is cleared first so that later ones are
        /// dropped again.
        /// </summary>
        public void ProcessCharEvent(char charCode)
        {
            if (_allowProcessCharEvent)
            {
                _allowProcessCharEvent = false;
                ProcessChar(charCode);
            }
        }

        /// <summary>
        /// A direct Keymap hit on the low byte wins and yields one non-Unicode keysym. Otherwise
        /// the key becomes characters, and only those with a keysym mapping are kept, so the list
        /// can be empty.
        /// </summary>
        private DecodeResult DecodeKey(ushort virtKey, bool down, ModifiersState modifiers)
        {
            uint keySym;
            if (Keymap.VirtualCodeToKeySym(out keySym, (byte) (virtKey & 0xFF)))
            {
                return new DecodeResult(new ushort[]{(ushort)keySym}, isUnicode: false, down: down);
            }

            var unicodeChars = _wpfMode ? GetUnicodeCharsWpf(virtKey, down) : GetUnicodeChars(virtKey, modifiers, down);
            var rfbKeySyms = new List<ushort>(unicodeChars.Count);

            foreach (var unicodeChar in unicodeChars)
            {
                if (Keymap.UnicodeCharToKeySym(unicodeChar, out keySym))
                {
                    rfbKeySyms.Add((ushort)keySym);
                }
            }

            return new DecodeResult(rfbKeySyms, isUnicode: true, down: down);
        }

        /// <summary>
        /// The modifier snapshot is not used here; modifiers come from the OS keyboard state read
        /// inside VKCodeToString.
        /// </summary>
        private ICollection<char> GetUnicodeCharsWpf(ushort virtKey, bool down)
        {
            return VKCodeToString(virtKey, down).ToCharArray();
        }

        /// <summary>
        /// Translates with the live OS keyboard state and returns at most two characters. It
        /// returns an empty string when that state can't be read, for a dead key, and for a release
        /// that follows a dead key.
        /// </summary>
        private string VKCodeToString(uint virtKey, bool isKeyDown)
        {
            var pwBuff = new StringBuilder(5); //await 5 chars, but WinApi can't return more then 2
            var pKeyBuffs = new byte[256];
            var isDead = false;

            if (!Win32.GetKeyboardState(pKeyBuffs))
            {
                return "";
            }

            var hkl = Win32.CurrentInputLanguageHandle();
            // Returns before touching the fields, leaving _lastIsDead set so the next keystroke
            // can still complete the composition.
            if (!isKeyDown && _lastIsDead)
            {
                return ""; 
            }
            // Scan code and flags are passed as 0; ToUnicodeEx returns -1 for a dead key and
            // otherwise the number of characters written.
            var chars = Win32.ToUnicodeEx(virtKey, 0, pKeyBuffs, pwBuff, pwBuff.Capacity, 0, hkl);

            var key = "";
            // Any count other than -1, 1 or 2, including 0, leaves key empty.
            switch (chars)
            {
                case -1:
                    isDead = true;
                    break;
                case 1:
                    key = pwBuff[0].ToString();
                    break;
                case 2:
                    key = pwBuff.ToString().Substring(0, 2);
                    break;
            }

            // Example: a dead accent press sets both fields; the next letter press enters here,
            // returns its text and clears both, so a third key is handled fresh. A second dead key
            // right after a dead key also lands here and clears the state instead of being
            // recorded.
            if (_lastVKCode != 0 && _lastIsDead) //Checking for "dead key",for deleting last key
            {
                _lastVKCode = 0;
                _lastIsDead = false;
                return key;
            }

            _lastVKCode = virtKey;
            _lastIsDead = isDead;

            return key;
        }

        /// <summary>
        /// Translates against _viewerKeyState into a 20-character buffer. Several characters, or
        /// one while no dead key is pending, are returned with control codes remapped. Zero
        /// triggers the retry without modifiers, -1 on a press arms _allowProcessCharEvent, and
        /// anything else returns empty.
        /// </summary>
        private ICollection<char> GetUnicodeChars(ushort virtKey, ModifiersState modifiers, bool down)
        {
            var ustr = new StringBuilder(20);
            var hkl = Win32.CurrentInputLanguageHandle();
            var count = Win32.ToUnicodeEx(virtKey, 0, _viewerKeyState, ustr, ustr.Capacity, 0, hkl);
            // The first call's count only decides whether a second call is made; the second call's
            // count and buffer are the ones used.
            if (count > 0)
            {
                count = Win32.ToUnicodeEx(virtKey, 0, _viewerKeyState, ustr, ustr.Capacity, 0, hkl);
            }
            
            // && binds tighter than ||, so this means (count 1 and no dead key pending) or count
            // above 1. Example: a count of 1 with _allowProcessCharEvent set falls through to the
            // empty result, leaving that character to ProcessCharEvent.
            if (count == 1 && !_allowProcessCharEvent || count > 1)
            {
                var ucsSymbols = new List<char>(count);
                for (var i = 0; i < count; i++)
                {
                    var ucsSymbol = GetCharFromCtrlSymbol(ustr[i], modifiers);
                    ucsSymbols.Add(ucsSymbol);
                }
                return ucsSymbols;
            }

            if (count == 0)
            { //null buffer returned, non-printable key fixup
                char res;
                if (TryTranslateNotPrintableToUnicode(virtKey, hkl, out res))
                {
                    return new[] { res };
                }
            }
            else if(count == -1 && down) //ToUnicodeEx return negative count when we click dead key
            { // If any keys were returned, they can be safely ignored
                _allowProcessCharEvent = true;
            }

            return new char[0];
        }

        /// <summary>
        /// Fixes bugs with converting of no printable characters to unicode
        /// </summary>
        /// <param name="virtKey"></param>
        /// <param name="currentLayout"></param>
        /// <param name="res"></param>
        /// <returns></returns>
        private bool TryTranslateNotPrintableToUnicode(ushort virtKey, IntPtr currentLayout, out char res)
        {
            var ustr = new StringBuilder(20);
            // Retries with a copy of _serverKeyState in which every Ctrl and Alt entry is cleared;
            // Shift stays, and this table has no Caps Lock bit. Only a one-character result
            // counts; otherwise res is '\0' and false is returned.
            var noModifiersServerTable = GetServerStateWithoutModifiers();
            var charsTranslated = Win32.ToUnicodeEx(virtKey, 0, noModifiersServerTable, ustr, ustr.Capacity, 0, currentLayout);
            var isTranslated = (charsTranslated == 1);
            res = isTranslated ? ustr[0] : '\0';
            return isTranslated;
        }

        /// <summary>
        /// Only the low byte indexes the tables, so 0x141 lands on 0x41. Caps Lock is refreshed on
        /// every event so ToUnicodeEx sees its current toggle, and the server table gets no Caps
        /// entry.
        /// </summary>
        private void UpdateKeyStates(ushort virtKey, bool down)
        {
            //Update for viewer
            _viewerKeyState[virtKey & 0xFF] = (byte)(down ? 0x80 : 0);
            _viewerKeyState[(int)VirtualKeyStates.VK_CAPITAL] = (byte)(Win32.CapsLock ? 0x01 : 0);

            //Update for server
            _serverKeyState[virtKey & 0xFF] = (byte)(down ? 0x80 : 0);
        }

        /// <summary>
        /// Applies only when Ctrl is held without Alt and the symbol is below 0x20. Codes 1 to 26
        /// without Shift get 96 added (0x01 becomes 'a'). All others get 64 added: with Shift 0x01
        /// becomes 'A', and 0x1B becomes '[' and 0x00 becomes '@'. Anything else is returned
        /// unchanged.
        /// </summary>
        private char GetCharFromCtrlSymbol(char ctrlSymbol, ModifiersState modifiers)
        {
            if (modifiers.OnlyCtrlPressed)
            {
                if (ctrlSymbol < 0x20)
                {
                    if (ctrlSymbol >= 1 && ctrlSymbol <= 26 && !modifiers.ShiftPressed)
                    {
                        ctrlSymbol = Convert.ToChar(ctrlSymbol + 96);
                    }
                    else
                    {
                        ctrlSymbol = Convert.ToChar(ctrlSymbol + 64);
                    }
                }
            }
            return ctrlSymbol;
        }

        /// <summary>
        /// Built from _serverKeyState, so it reflects keys this processor has recorded, not the
        /// live OS state.
        /// </summary>
        private ModifiersState GetModifiersState()
        {
            var ctrlIsPressed = IsPressed(VirtualKeyStates.VK_CONTROL)
                                || IsPressed(VirtualKeyStates.VK_RCONTROL) || IsPressed(VirtualKeyStates.VK_LCONTROL);
            var altIsPressed = IsPressed(VirtualKeyStates.VK_MENU)
                               || IsPressed(VirtualKeyStates.VK_RMENU) || IsPressed(VirtualKeyStates.VK_LMENU);
            var shiftIsPressed = IsPressed(VirtualKeyStates.VK_SHIFT)
                                 || IsPressed(VirtualKeyStates.VK_RSHIFT);
            return new ModifiersState(ctrlIsPressed, altIsPressed, shiftIsPressed);
        }

        /// <summary>
        /// Returns a copy with all six Ctrl and Alt entries cleared, leaving _serverKeyState itself
        /// unchanged.
        /// </summary>
        private byte[] GetServerStateWithoutModifiers()
        {
            var noModifiers = new byte[256];
            Array.Copy(_serverKeyState, noModifiers, noModifiers.Length);
            noModifiers[(int)VirtualKeyStates.VK_RCONTROL] = 0;
            noModifiers[(int)VirtualKeyStates.VK_LCONTROL] = 0;
            noModifiers[(int)VirtualKeyStates.VK_CONTROL] = 0;
            noModifiers[(int)VirtualKeyStates.VK_RMENU] = 0;
            noModifiers[(int)VirtualKeyStates.VK_LMENU] = 0;
            noModifiers[(int)VirtualKeyStates.VK_MENU] = 0;
            return noModifiers;
        }

        /// <summary>
        /// Characters without a keysym mapping are dropped; mapped ones are sent as an immediate
        /// press and then a release, without updating either key table.
        /// </summary>
        private void ProcessChar(char charCode)
        {
            uint keySym;
            if (Keymap.UnicodeCharToKeySym(charCode, out keySym))
            {
                SendKeySymEvent((ushort) keySym, true);
                SendKeySymEvent((ushort) keySym, false);
            }
        }

        /// <summary>
        /// Reads the OS keyboard state and, for nine Ctrl, Alt and Shift codes, sends a press or
        /// release wherever it differs from what was recorded, then updates both tables to match.
        /// Nothing happens if GetKeyboardState fails.
        /// </summary>
        public void ProcessFocusRestoration()
        {
            var newLocalState = new byte[256];
            if (Win32.GetKeyboardState(newLocalState))
            {
                CheckAndSendDiff((byte)VirtualKeyStates.VK_CONTROL, newLocalState[(int)VirtualKeyStates.VK_CONTROL]);
                CheckAndSendDiff((byte)VirtualKeyStates.VK_RCONTROL, newLocalState[(int)VirtualKeyStates.VK_RCONTROL]);
                CheckAndSendDiff((byte)VirtualKeyStates.VK_LCONTROL, newLocalState[(int)VirtualKeyStates.VK_LCONTROL]);
                CheckAndSendDiff((byte)VirtualKeyStates.VK_MENU, newLocalState[(int)VirtualKeyStates.VK_MENU]);
                CheckAndSendDiff((byte)VirtualKeyStates.VK_LMENU, newLocalState[(int)VirtualKeyStates.VK_LMENU]);
                CheckAndSendDiff((byte)VirtualKeyStates.VK_RMENU, newLocalState[(int)VirtualKeyStates.VK_RMENU]);
                CheckAndSendDiff((byte)VirtualKeyStates.VK_SHIFT, newLocalState[(int)VirtualKeyStates.VK_SHIFT]);
                CheckAndSendDiff((byte)VirtualKeyStates.VK_RSHIFT, newLocalState[(int)VirtualKeyStates.VK_RSHIFT]);
                CheckAndSendDiff((byte)VirtualKeyStates.VK_LSHIFT, newLocalState[(int)VirtualKeyStates.VK_LSHIFT]);
            }
        }

        /// <summary>
        /// Forces the same modifier codes plus both Win keys to up. A release is sent only for keys
        /// recorded as down, so a second call in a row sends nothing.
        /// </summary>
        public void ProcessFocusLoss()
        {
            CheckAndSendDiff((byte)VirtualKeyStates.VK_CONTROL, 0);
            CheckAndSendDiff((byte)VirtualKeyStates.VK_RCONTROL, 0);
            CheckAndSendDiff((byte)VirtualKeyStates.VK_LCONTROL, 0);
            CheckAndSendDiff((byte)VirtualKeyStates.VK_MENU, 0);
            CheckAndSendDiff((byte)VirtualKeyStates.VK_LMENU, 0);
            CheckAndSendDiff((byte)VirtualKeyStates.VK_RMENU, 0);
            CheckAndSendDiff((byte)VirtualKeyStates.VK_SHIFT, 0);
            CheckAndSendDiff((byte)VirtualKeyStates.VK_RSHIFT, 0);
            CheckAndSendDiff((byte)VirtualKeyStates.VK_LSHIFT, 0);
            CheckAndSendDiff((byte)VirtualKeyStates.VK_LWIN, 0);
            CheckAndSendDiff((byte)VirtualKeyStates.VK_RWIN, 0);

        }

        /// <summary>
        /// Sends releases for eight left and right modifier keysyms unconditionally and straight to
        /// the sender. This skips the Scroll Lock Alt-to-Meta swap and leaves the recorded key
        /// tables unchanged.
        /// </summary>
        internal void SendUnpressControlKeys()
        {
            _rfbKeySender.SendKeyboardEvent(false, (uint)KeySym.XK_Shift_L);
            _rfbKeySender.SendKeyboardEvent(false, (uint)KeySym.XK_Control_L);
            _rfbKeySender.SendKeyboardEvent(false, (uint)KeySym.XK_Meta_L);
            _rfbKeySender.SendKeyboardEvent(false, (uint)KeySym.XK_Alt_L);
            _rfbKeySender.SendKeyboardEvent(false, (uint)KeySym.XK_Shift_R);
            _rfbKeySender.SendKeyboardEvent(false, (uint)KeySym.XK_Control_R);
            _rfbKeySender.SendKeyboardEvent(false, (uint)KeySym.XK_Meta_R);
            _rfbKeySender.SendKeyboardEvent(false, (uint)KeySym.XK_Alt_R);
        }

        /// <summary>
        /// As in SendLeftAlt and SendLeftWin, downFlag 1 means press and any other value means
        /// release; these helpers don't touch the key tables.
        /// </summary>
        internal void SendLeftCtrl(byte downFlag)
        {
            SendKeySymEvent(KeySym.XK_Control_L, downFlag == 1);
        }

        internal void SendLeftAlt(byte downFlag)
        {
            SendKeySymEvent(KeySym.XK_Alt_L, downFlag == 1);
        }

        /// <summary>
        /// Sends a complete chord: Ctrl down, Esc down and up, then Ctrl up, so no key is left held
        /// afterwards.
        /// </summary>
        internal void SendCtrlEsc()
        {
            SendKeySymEvent(KeySym.XK_Control_L, true);
            SendKeySymEvent(KeySym.XK_Escape, true);
            SendKeySymEvent(KeySym.XK_Escape, false);
            SendKeySymEvent(KeySym.XK_Control_L, false);
        }

        internal void SendLeftWin(byte downFlag)
        {
            SendKeySymEvent(KeySym.XK_Super_L, downFlag == 1);
        }

        /// <summary>
        /// Win and Shift keys recorded as down are released first so they are not held during the
        /// chord, then pressed again in reverse order afterwards. ReleaseModifier leaves the table
        /// as it is, so RestoreModifier presses the same keys again.
        /// </summary>
        internal void SendCtrlAltDel()
        {
            ReleaseModifier(VirtualKeyStates.VK_RWIN);
            ReleaseModifier(VirtualKeyStates.VK_LWIN);
            ReleaseModifier(VirtualKeyStates.VK_SHIFT);
            ReleaseModifier(VirtualKeyStates.VK_RSHIFT);

            SendKeySymEvent(KeySym.XK_Control_L, true);
            SendKeySymEvent(KeySym.XK_Alt_L, true);
            SendKeySymEvent(KeySym.XK_Delete, true);
            SendKeySymEvent(KeySym.XK_Delete, false);
            SendKeySymEvent(KeySym.XK_Alt_L, false);
            SendKeySymEvent(KeySym.XK_Control_L, false);

            RestoreModifier(VirtualKeyStates.VK_RSHIFT);
            RestoreModifier(VirtualKeyStates.VK_SHIFT);
            RestoreModifier(VirtualKeyStates.VK_LWIN);
            RestoreModifier(VirtualKeyStates.VK_RWIN);
        }
        #region Processing modifiers

        private void ClearKeyState()
        {
            _viewerKeyState.Initialize();
            _serverKeyState.Initialize();
        }

        private void ReleaseModifier(VirtualKeyStates modifier)
        {
            ReleaseModifier((byte)modifier);
        }

        /// <summary>
        /// Sends a release only for a key recorded as down and leaves its table entry set;
        /// RestoreModifier relies on that to know which keys to press again.
        /// </summary>
        private void ReleaseModifier(byte modifier)
        {
            if (IsPressed(modifier))
            {
                uint keySym;
                Keymap.VirtualCodeToKeySym(out keySym, modifier);
                SendKeySymEvent((ushort)keySym, false);
            }
        }

        private void RestoreModifier(VirtualKeyStates modifier)
        {
            RestoreModifier((byte)modifier);
        }

        /// <summary>
        /// Mirror of ReleaseModifier: sends a press for a key that is still recorded as down.
        /// </summary>
        private void RestoreModifier(byte modifier)
        {
            if (IsPressed(modifier))
            {
                uint keySym;
                Keymap.VirtualCodeToKeySym(out keySym, modifier);
                SendKeySymEvent((ushort)keySym, true);
            }
        }

        /// <summary>
        /// Covers the generic, left and right Ctrl and Alt codes; each one recorded as down sends
        /// its own mapped keysym release.
        /// </summary>
        private void ReleaseModifiers()
        {
            ReleaseModifier(VirtualKeyStates.VK_CONTROL);
            ReleaseModifier(VirtualKeyStates.VK_RCONTROL);
            ReleaseModifier(VirtualKeyStates.VK_LCONTROL);
            ReleaseModifier(VirtualKeyStates.VK_MENU);
            ReleaseModifier(VirtualKeyStates.VK_RMENU);
            ReleaseModifier(VirtualKeyStates.VK_LMENU);
        }

        private void RestoreModifiers()
        {
            RestoreModifier(VirtualKeyStates.VK_CONTROL);
            RestoreModifier(VirtualKeyStates.VK_RCONTROL);
            RestoreModifier(VirtualKeyStates.VK_LCONTROL);
            RestoreModifier(VirtualKeyStates.VK_MENU);
            RestoreModifier(VirtualKeyStates.VK_RMENU);
            RestoreModifier(VirtualKeyStates.VK_LMENU);
        }

        private bool IsPressed(VirtualKeyStates virtKey)
        {
            return IsPressed((byte)virtKey);
        }

        /// <summary>
        /// Any nonzero entry counts as pressed; this table only ever holds 0x80 or 0.
        /// </summary>
        private bool IsPressed(byte virtKey)
        {
            return (_serverKeyState[virtKey] != 0);
        }


        /// <summary>
        /// Compare state that got from Win32.GetKeyboardState with local and send diff to view if they doesn't match
        /// </summary>
        /// <param name="virtKey">Virtual key code</param>
        /// <param name="state">State that got from Win32.GetKeyboardState</param>
        private void CheckAndSendDiff(byte virtKey, byte state)
        {
            bool newKeyState = (state & 0x80) != 0;
            bool oldKeyState = (_serverKeyState[virtKey] & 0x80) != 0;
            // Both tables are overwritten from the high bit alone, even when nothing is sent; for
            // example, a state of 0x81 counts as down.
            _serverKeyState[virtKey] = (byte)(newKeyState ? 0x80 : 0);
            _viewerKeyState[virtKey] = (byte)(newKeyState ? 0x80 : 0);
            if (newKeyState != oldKeyState)
            {                
                uint keySym;
                Keymap.VirtualCodeToKeySym(out keySym, virtKey);
                SendKeySymEvent((ushort)keySym, newKeyState);
            }
        }

        #endregion

        private void SendKeySymEvent(KeySym rfbKeySym, bool down)
        {
            SendKeySymEvent((ushort) rfbKeySym, down);
        }

        /// <summary>
        /// The propose of this wrapper is to change rfb keycode, because viewer doesn't distinguish this modifiers.
        /// </summary>
        /// <param name="rfbKeySym"></param>
        /// <param name="down">Flag of key state (if true — key is pressed)</param>
        private void SendKeySymEvent(ushort rfbKeySym, bool down)
        {
            // With Scroll Lock toggled on, left and right Alt keysyms go out as Meta; every other
            // keysym, and every key while Scroll Lock is off, passes unchanged.
            if (Win32.ScrollLock)
            {
                if (rfbKeySym == (ushort) KeySym.XK_Alt_L)
                {
                    rfbKeySym = (ushort) KeySym.XK_Meta_L;
                }
                else if (rfbKeySym == (ushort) KeySym.XK_Alt_R)
                {
                    rfbKeySym = (ushort) KeySym.XK_Meta_R;
                }
            }
            _rfbKeySender.SendKeyboardEvent(down, rfbKeySym);
        }
    }
}

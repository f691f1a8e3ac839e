/*
 * Holds a KeyEventsProcessor that is created when a sender is given and dropped by ResetSender,
 * and the public send and focus methods forward to it only when IsReadyForSend holds. Key codes
 * and press state are turned into the processor's lParam-style flags, where 0 means press and
 * 0x80000000 means release. Once registered, the low-level hook feeds the keys it takes to the
 * same processor and swallows them. The hook is removed by UnregisterLLHook, Dispose or
 * finalization.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.InteropServices;

namespace GalreRo.RemoteCoreSDK.Viewer.Input.Keyboard
{
    /// <summary>
    /// Sends local keyboard input to an IRFBKeyEventsSender. It can also install a global low-level
    /// hook that captures navigation keys and the Win key before the OS handles them. While no
    /// sender is set, or while IsBlocked is true, every Send method does nothing and the hook
    /// passes all keys on.
    /// </summary>
    public class KeyboardControllerBase : IDisposable
    {
        /// <summary>
        /// Passed to every KeyEventsProcessor this controller creates, including those made later
        /// by SetSender.
        /// </summary>
        private readonly bool _wpfMode;

        /// <summary>
        /// Null until a sender is supplied and again after ResetSender; replacing it discards all
        /// key state the old processor had recorded.
        /// </summary>
        private KeyEventsProcessor _keyEventsProcessor;

        private IntPtr _hHook = IntPtr.Zero;

        /// <summary>
        /// Kept in a field so the delegate stays reachable for as long as the native hook may call
        /// it.
        /// </summary>
        private Win32.HookProc _proc;

        /// <summary>
        /// Static, so it is shared by every instance in the process; it is updated only while the
        /// hook runs with a ready processor.
        /// </summary>
        private static bool _winPressed;


        private bool _isDisposed;

        private bool _isBlocked = false;

        private bool IsReadyForSend
        {
            get { return _keyEventsProcessor != null && !_isBlocked; }
        }

        /// <summary>
        /// Throws rather than returning null, so derived classes get InvalidOperationException when
        /// no sender is set and also while the controller is blocked.
        /// </summary>
        protected IKeyEventsProcessor EventsProcessor
        {
            get
            {
                if (!IsReadyForSend)
                {
                    throw new InvalidOperationException("One needs to set sender before getting of EventsProcessor!");
                }
                return _keyEventsProcessor;
            }
        }

        public KeyboardControllerBase(bool wpfMode = false)
        {
            _wpfMode = wpfMode;
        }

        public KeyboardControllerBase(IRFBKeyEventsSender sender, bool wpfMode = false)
        {
            _wpfMode = wpfMode;
            _keyEventsProcessor = new KeyEventsProcessor(sender, wpfMode);
        }

        /// <summary>
        /// Runs Dispose(false), which still removes the native hook.
        /// </summary>
        ~KeyboardControllerBase()
        {
            Dispose(false);
        }

        public bool IsLowLevelHookRegistered
        {
            get { return _hHook != IntPtr.Zero; }
        }

        public bool IsBlocked
        {
            get
            {
                return _isBlocked;
            }
            set
            {
                _isBlocked = value;
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// _isDisposed makes repeated calls do nothing; the hook is removed whether disposing is
        /// true or false, and the processor is left in place.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (_isDisposed) return;

            _isDisposed = true;
            if (_hHook != IntPtr.Zero)
            {
                Win32.UnhookWindowsHookEx(_hHook);

                _hHook = IntPtr.Zero;
            }
        }

        /// <summary>
        /// Each call builds a fresh processor, so keys recorded as pressed under the previous
        /// sender are forgotten, and no releases are sent for them.
        /// </summary>
        public void SetSender(IRFBKeyEventsSender sender)
        {
            if (sender == null)
            {
                throw new ArgumentNullException("sender");
            }
            _keyEventsProcessor = new KeyEventsProcessor(sender, _wpfMode);
        }

        public void ResetSender()
        {
            _keyEventsProcessor = null;
        }

        /// <summary>
        /// Only the low byte of keyCode is kept (0x1A0 becomes 0xA0), and no extended-key flag is
        /// passed, so Ctrl and Alt are never turned into their right-hand codes on this path.
        /// </summary>
        public void SendKeyEvent(int keyCode, bool isDown)
        {
            if (IsReadyForSend)
            {
                EventsProcessor.ProcessKeyEvent((byte)(keyCode & 0xFF), isDown ? 0 : 0x80000000);
            }
        }

        public void SendCharEvent(char charCode)
        {
            if (IsReadyForSend)
            {
                EventsProcessor.ProcessCharEvent(charCode);
            }
        }

        public void UnpressControlKeys()
        {
            if (IsReadyForSend)
            {
                _keyEventsProcessor.SendUnpressControlKeys();
            }
        }

        public void FocusRestoration()
        {
            if (IsReadyForSend)
            {
                _keyEventsProcessor.ProcessFocusRestoration();
            }
        }

        public void FocusLoss()
        {
            if (IsReadyForSend)
            {
                _keyEventsProcessor.ProcessFocusLoss();
            }
        }

        public void SendLeftCtrl(byte downFlag)
        {
            if (IsReadyForSend)
            {
                _keyEventsProcessor.SendLeftCtrl(downFlag);
            }
        }

        public void SendLeftAlt(byte downFlag)
        {
            if (IsReadyForSend)
            {
                _keyEventsProcessor.SendLeftAlt(downFlag);
            }
        }

        public void SendCtrlEsc()
        {
            if (IsReadyForSend)
            {
                _keyEventsProcessor.SendCtrlEsc();
            }
        }

        public void SendLeftWin(byte downFlag)
        {
            if (IsReadyForSend)
            {
                _keyEventsProcessor.SendLeftWin(downFlag);
            }
        }

        public void SendCAD()
        {
            if (IsReadyForSend)
            {
                _keyEventsProcessor.SendCtrlAltDel();
            }
        }

        /// <summary>
        /// Does nothing if a hook is already registered. On failure the handle stays zero, so
        /// IsLowLevelHookRegistered stays false and a later call can try again.
        /// </summary>
        public void RegisterLLHook()
        {
            if (_hHook == IntPtr.Zero)
            {
                Trace.TraceInformation("Trying to register LL keyboard hook.");
                _proc = LowLevelKeyboardHook;
                _hHook = RegisterLowLevelHook(_proc);
                if (_hHook == IntPtr.Zero)
                {
                    Trace.TraceError("SetWindowsHookEx Failed");
                    return;
                }
                Trace.TraceInformation("LL Hook has registered succefully.");
            }
        }

        private IntPtr RegisterLowLevelHook(Win32.HookProc hook)
        {
            // Module handle zero and thread id 0 request a hook on every thread of the desktop, as
            // low-level keyboard hooks work.
            return Win32.SetWindowsHookEx(WH_KEYBOARD_LL, hook, IntPtr.Zero, 0);
        }

        /// <summary>
        /// The handle is cleared even when UnhookWindowsHookEx fails, so neither this method nor
        /// Dispose will try again.
        /// </summary>
        public void UnregisterLLHook()
        {
            if (_hHook != IntPtr.Zero)
            {
                Trace.TraceInformation("Trying to unregister LL keyboard hook.");
                if (!Win32.UnhookWindowsHookEx(_hHook))
                {
                    Trace.TraceWarning("UnhookWindowsHookEx Failed");
                }
                else
                {
                    Trace.TraceInformation("LL Hokk unregistered succefully.");
                }
                _hHook = IntPtr.Zero;
            }
        }

        /// <summary>
        /// While not ready, it passes every event on untouched. Otherwise keys in ControlKeys and
        /// taken Win keys go to the processor and are swallowed, and everything else goes to the
        /// next hook.
        /// </summary>
        private IntPtr LowLevelKeyboardHook(Int32 nCode, IntPtr wParam, IntPtr lParam)
        {
            if (!IsReadyForSend)
            {
                return Win32.CallNextHookEx(_hHook, nCode, wParam, lParam);
            }

            var struc = (KBDLLHOOKSTRUCT)Marshal.PtrToStructure(lParam, typeof (KBDLLHOOKSTRUCT));

            // The WM_SYSKEYDOWN and WM_SYSKEYUP messages cover keys pressed while Alt is held, so
            // Tab in Alt+Tab still counts.
            var isKeyDown = ((WPARAM)(int) wParam == WPARAM.WM_KEYDOWN || (WPARAM)(int) wParam == WPARAM.WM_SYSKEYDOWN);
            bool isKeyUp = ((WPARAM)(int) wParam == WPARAM.WM_KEYUP || (WPARAM)(int) wParam == WPARAM.WM_SYSKEYUP);

            // A negative nCode, or any other message type, goes straight to CallNextHookEx.
            if (nCode >= 0 && (isKeyDown || isKeyUp))
            {
                var isWinKey = (struc.vkCode == (int)VirtualKeyStates.VK_RWIN || struc.vkCode == (int)VirtualKeyStates.VK_LWIN);
                // A Win release is taken as well when its press was, so the remote Win key is let go.
                var isWinTaken = isWinKey && (isKeyDown || _winPressed);
                if (isWinKey)
                {
                    // One flag serves both Win keys, so a left press followed by a right release
                    // still counts as taken.
                    _winPressed = isKeyDown;
                }

                if ((ControlKeys.BinarySearch((VirtualKeyStates)struc.vkCode) >= 0) || isWinTaken)
                {
                    // Same convention as ProcessKeyEvent: 0x80000000 for a release, 0 for a press.
                    var downFlag = isKeyUp ? 0x80000000 : 0;
                    _keyEventsProcessor.ProcessKeyEvent((ushort)struc.vkCode, downFlag);

                    //This lines block default Microsoft key combinations like alt+tab etc.
                    return (IntPtr)1;
                }
            }

            return Win32.CallNextHookEx(_hHook, nCode, wParam, lParam);
        }

        private const int WH_KEYBOARD_LL = 13;

        /// <summary>
        /// These values are the Win32 message ids that the hook receives in wParam.
        /// </summary>
        private enum WPARAM
        {
            WM_KEYDOWN = 0x100,
            WM_KEYUP = 0x101,
            WM_SYSKEYDOWN = 0x104,
            WM_SYSKEYUP = 0x105
        };

        [Flags]
        private enum KBDLLHOOKSTRUCTFlags : uint
        {
            KEYEVENTF_EXTENDEDKEY = 0x0001,
            KEYEVENTF_KEYUP = 0x0002,
            KEYEVENTF_UNICODE = 0x0004,
            KEYEVENTF_SCANCODE = 0x0008,
        }

        // ReSharper disable once InconsistentNaming
        [StructLayout(LayoutKind.Sequential)]
        private struct KBDLLHOOKSTRUCT
        {
            /// <summary>
            /// Field order and sizes follow the Win32 KBDLLHOOKSTRUCT layout, which PtrToStructure
            /// depends on.
            /// </summary>
            public readonly int vkCode;
            public readonly int scanCode;
            public readonly KBDLLHOOKSTRUCTFlags flags;
            public readonly int time;
            public readonly IntPtr dwExtraInfo;
        }

        #region Key Codes

        /// <summary>
        /// Navigation, editing, Tab, Enter and Esc keys that the hook takes from the OS while
        /// ready; the hook looks them up with BinarySearch.
        /// </summary>
        private static readonly List<VirtualKeyStates> ControlKeys = new List<VirtualKeyStates>()
            {
                VirtualKeyStates.VK_TAB,
                VirtualKeyStates.VK_RETURN,
                VirtualKeyStates.VK_HOME,
                VirtualKeyStates.VK_PRIOR,
                VirtualKeyStates.VK_NEXT,
                VirtualKeyStates.VK_END,
                VirtualKeyStates.VK_INSERT,
                VirtualKeyStates.VK_DELETE,
                VirtualKeyStates.VK_LEFT,
                VirtualKeyStates.VK_UP,
                VirtualKeyStates.VK_RIGHT,
                VirtualKeyStates.VK_DOWN,
                VirtualKeyStates.VK_ESCAPE
            };

        static KeyboardControllerBase()
        {
            // BinarySearch only works on an ascending list, so the list is sorted once here,
            // before any instance can register the hook.
            ControlKeys.Sort();
        }

        #endregion
    }
}

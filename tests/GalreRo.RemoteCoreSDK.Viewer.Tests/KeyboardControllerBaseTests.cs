using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using GalreRo.RemoteCoreSDK.Viewer.Input.Keyboard;
using Xunit;

namespace GalreRo.RemoteCoreSDK.Viewer.Tests
{
    /// <summary>
    /// Runs KeyboardControllerBase on the user32 stand-in (stubs/user32.c), whose keyboard is
    /// process-wide: the tests of this one class run one after another.
    /// </summary>
    public class KeyboardControllerBaseTests : IDisposable
    {
        private const int Shift = 0x10, Ctrl = 0x11, Alt = 0x12, Left = 0x25, LeftWin = 0x5B, F1 = 0x70, ScrollLock = 0x91;
        private const int Five = 0x35, KeyA = 0x41, KeyC = 0x43, KeyE = 0x45, AcuteDeadKey = 0xDE;

        [DllImport("user32.dll")]
        private static extern IntPtr PlayKey(uint vk, bool down);

        [DllImport("user32.dll")]
        private static extern void ResetKeyboard();

        private class RecordingSender : IRFBKeyEventsSender
        {
            public readonly List<(bool, uint)> Events = new List<(bool, uint)>();

            public void SendKeyboardEvent(bool down, uint keySym)
            {
                Events.Add((down, keySym));
            }
        }

        private readonly RecordingSender _sender = new RecordingSender();
        private readonly KeyboardControllerBase _keyboard;

        public KeyboardControllerBaseTests()
        {
            ResetKeyboard();
            _keyboard = new KeyboardControllerBase(_sender);
        }

        public void Dispose()
        {
            _keyboard.Dispose();
            ResetKeyboard();
        }

        private static (bool, uint) Down(uint keySym) => (true, keySym);

        private static (bool, uint) Up(uint keySym) => (false, keySym);

        private void Tap(int keyCode)
        {
            _keyboard.SendKeyEvent(keyCode, true);
            _keyboard.SendKeyEvent(keyCode, false);
        }

        private void AssertSent(params (bool, uint)[] expected)
        {
            Assert.Equal(expected, _sender.Events);
            _sender.Events.Clear();
        }

        [Fact]
        public void KeysWithAKeysymOfTheirOwnAreSentAsIt()
        {
            Tap(F1);
            Tap(Left);
            Tap(Shift);
            AssertSent(Down(0xFFBE), Up(0xFFBE), Down(0xFF51), Up(0xFF51), Down(0xFFE1), Up(0xFFE1));
        }

        [Fact]
        public void CharacterKeysGoThroughTheLayoutWithTheModifiersHeld()
        {
            Tap(KeyA);
            AssertSent(Down(0x61), Up(0x61));

            _keyboard.SendKeyEvent(Shift, true);
            Tap(KeyA);
            _keyboard.SendKeyEvent(Shift, false);
            AssertSent(Down(0xFFE1), Down(0x41), Up(0x41), Up(0xFFE1));

            _keyboard.SendKeyEvent(Ctrl, true);
            Tap(KeyC);
            Tap(Five);
            AssertSent(Down(0xFFE3), Down(0x63), Up(0x63), Down(0x35), Up(0x35));
        }

        [Fact]
        public void AltGrCharacterIsSentWithCtrlAndAltReleasedAroundIt()
        {
            _keyboard.SendKeyEvent(Ctrl, true);
            _keyboard.SendKeyEvent(Alt, true);
            _sender.Events.Clear();

            _keyboard.SendKeyEvent(Five, true);
            AssertSent(Up(0xFFE3), Up(0xFFE9), Down(0x20AC), Down(0xFFE3), Down(0xFFE9));
        }

        [Fact]
        public void AltGoesOutAsMetaWhileScrollLockIsOn()
        {
            PlayKey(ScrollLock, true);
            PlayKey(ScrollLock, false);

            _keyboard.SendKeyEvent(Alt, true);
            AssertSent(Down(0xFFE7));
        }

        [Fact]
        public void DeadKeyLetsOneComposedCharacterThrough()
        {
            Tap(AcuteDeadKey);
            Tap(KeyE);
            AssertSent();

            _keyboard.SendCharEvent('é');
            AssertSent(Down(0xE9), Up(0xE9));

            _keyboard.SendCharEvent('é');
            AssertSent();
        }

        [Fact]
        public void WpfModeTranslatesWithTheLiveKeyboardState()
        {
            var wpfKeyboard = new KeyboardControllerBase(true);
            wpfKeyboard.SetSender(_sender);
            PlayKey(Shift, true);

            wpfKeyboard.SendKeyEvent(KeyA, true);
            _keyboard.SendKeyEvent(KeyA, true);
            AssertSent(Down(0x41), Down(0x61));
        }

        [Fact]
        public void SpecialSequencesAreSentWhole()
        {
            _keyboard.SendKeyEvent(Shift, true);
            _sender.Events.Clear();
            _keyboard.SendCAD();
            AssertSent(Up(0xFFE1), Down(0xFFE3), Down(0xFFE9), Down(0xFFFF), Up(0xFFFF), Up(0xFFE9), Up(0xFFE3),
                Down(0xFFE1));

            _keyboard.SendCtrlEsc();
            AssertSent(Down(0xFFE3), Down(0xFF1B), Up(0xFF1B), Up(0xFFE3));

            _keyboard.SendLeftCtrl(1);
            _keyboard.SendLeftCtrl(0);
            _keyboard.SendLeftAlt(1);
            _keyboard.SendLeftAlt(0);
            _keyboard.SendLeftWin(1);
            _keyboard.SendLeftWin(0);
            AssertSent(Down(0xFFE3), Up(0xFFE3), Down(0xFFE9), Up(0xFFE9), Down(0xFFEB), Up(0xFFEB));

            _keyboard.UnpressControlKeys();
            AssertSent(Up(0xFFE1), Up(0xFFE3), Up(0xFFE7), Up(0xFFE9), Up(0xFFE2), Up(0xFFE4), Up(0xFFE8), Up(0xFFEA));
        }

        [Fact]
        public void FocusLossReleasesHeldModifiersAndRestorationPressesTheKeyboardsOwn()
        {
            _keyboard.SendKeyEvent(Ctrl, true);
            _keyboard.SendKeyEvent(Shift, true);
            _sender.Events.Clear();

            _keyboard.FocusLoss();
            AssertSent(Up(0xFFE3), Up(0xFFE1));

            PlayKey(Alt, true);
            _keyboard.FocusRestoration();
            AssertSent(Down(0xFFE9));
        }

        [Fact]
        public void NothingIsSentWhileBlockedOrWithoutSender()
        {
            _keyboard.IsBlocked = true;
            Tap(F1);
            _keyboard.SendCAD();
            AssertSent();

            _keyboard.IsBlocked = false;
            _keyboard.ResetSender();
            Tap(F1);
            _keyboard.FocusLoss();
            AssertSent();

            Assert.Throws<ArgumentNullException>(() => _keyboard.SetSender(null));
        }

        [Fact]
        public void LowLevelHookSwallowsNavigationAndWinKeysOnly()
        {
            _keyboard.RegisterLLHook();
            Assert.True(_keyboard.IsLowLevelHookRegistered);

            Assert.Equal((IntPtr)1, PlayKey(Left, true));
            Assert.Equal((IntPtr)1, PlayKey(LeftWin, true));
            Assert.Equal(IntPtr.Zero, PlayKey(KeyA, true));
            Assert.Equal((IntPtr)1, PlayKey(LeftWin, false));
            AssertSent(Down(0xFF51), Down(0xFFEB), Up(0xFFEB));

            _keyboard.UnregisterLLHook();
            Assert.False(_keyboard.IsLowLevelHookRegistered);
            Assert.Equal(IntPtr.Zero, PlayKey(Left, true));

            _keyboard.RegisterLLHook();
            _keyboard.Dispose();
            Assert.False(_keyboard.IsLowLevelHookRegistered);
            PlayKey(Left, false);
            AssertSent();
        }
    }
}

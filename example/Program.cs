using System;
using System.Globalization;
using GalreRo.RemoteCoreSDK.Viewer.Input.Keyboard;

namespace GalreRo.RemoteCoreSDK.Viewer.Example
{
    /// <summary>
    /// Plays virtual-key codes given in hex (+XX presses only, -XX releases only) through
    /// KeyboardControllerBase and prints the RFB key events it sends.
    /// </summary>
    internal class Program
    {
        private class PrintingSender : IRFBKeyEventsSender
        {
            public void SendKeyboardEvent(bool down, uint keySym)
            {
                Console.WriteLine("{0} 0x{1:x}", down ? "down" : "up", keySym);
            }
        }

        private static void Main(string[] args)
        {
            using (var keyboard = new KeyboardControllerBase(new PrintingSender()))
            {
                foreach (var arg in args)
                {
                    var code = arg.StartsWith("+") || arg.StartsWith("-") ? arg.Substring(1) : arg;
                    int keyCode;
                    if (!int.TryParse(code, NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out keyCode))
                    {
                        Console.Error.WriteLine("Not a hex virtual-key code: {0}", arg);
                        continue;
                    }
                    if (!arg.StartsWith("-"))
                    {
                        keyboard.SendKeyEvent(keyCode, true);
                    }
                    if (!arg.StartsWith("+"))
                    {
                        keyboard.SendKeyEvent(keyCode, false);
                    }
                }
            }
        }
    }
}

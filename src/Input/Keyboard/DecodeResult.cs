/*
 * Result of decoding one key event: the keysyms to send, whether they came from character
 * translation, and whether the key went down.
 */
using System.Collections.Generic;

namespace GalreRo.RemoteCoreSDK.Viewer.Input.Keyboard
{
    internal class DecodeResult
    {
        public DecodeResult(ICollection<ushort> rfbSymbols, bool isUnicode, bool down)
        {
            RfbSymbols = rfbSymbols;
            IsUnicode = isUnicode;
            IsKeyDown = down;
        }

        public ICollection<ushort> RfbSymbols { get; }

        public bool IsUnicode { get; }

        public bool IsKeyDown { get; }
    }
}

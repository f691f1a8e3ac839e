/*
 * Maps a keysym to a one-byte virtual key code; the enum-based constructor narrows the keysym to
 * 16 bits before storing it in the uint field.
 */
namespace GalreRo.RemoteCoreSDK.Viewer.Input.Keyboard
{
    internal struct KS2VKEntry
    {
        internal uint KeySym;
        internal byte VKCode;

        internal KS2VKEntry(KeySym keySym, VirtualKeyStates vkCode)
        {
            KeySym = (ushort)keySym;
            VKCode = (byte)vkCode;
        }

        internal KS2VKEntry(uint keySym, byte vkCode)
        {
            KeySym = keySym;
            VKCode = vkCode;
        }
    }
}

/*
 * Maps a one-byte virtual key code to a keysym, the reverse of KS2VKEntry; the enum-based
 * constructor likewise keeps only the keysym's low 16 bits.
 */
namespace GalreRo.RemoteCoreSDK.Viewer.Input.Keyboard
{
    internal struct VK2KSEntry
    {
        internal byte VKCode;
        internal uint KeySym;

        internal VK2KSEntry(VirtualKeyStates vkCode, KeySym keySym)
        {
            VKCode = (byte)vkCode;
            KeySym = (ushort)keySym;
        }

        internal VK2KSEntry(byte vkCode, uint keySym)
        {
            VKCode = vkCode;
            KeySym = keySym;
        }
    }
}

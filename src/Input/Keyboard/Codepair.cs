/*
 * Pairs two 16-bit values, Keysym and Ucs, which the constructor sets together.
 */
namespace GalreRo.RemoteCoreSDK.Viewer.Input.Keyboard
{
    internal struct Codepair
    {
        internal ushort Keysym;
        internal ushort Ucs;

        internal Codepair(ushort keysym, ushort ucs)
        {
            Keysym = keysym;
            Ucs = ucs;
        }
    }
}

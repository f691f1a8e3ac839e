namespace GalreRo.RemoteCoreSDK.Viewer.Input.Keyboard
{
    /// <summary>
    /// Sends RFB key events to the server; the viewer's connection implements it.
    /// </summary>
    public interface IRFBKeyEventsSender
    {
        void SendKeyboardEvent(bool down, uint keySym);
    }
}

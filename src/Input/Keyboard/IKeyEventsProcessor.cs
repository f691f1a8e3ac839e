namespace GalreRo.RemoteCoreSDK.Viewer.Input.Keyboard
{
    /// <summary>
    /// Turns local key and character events into RFB key events.
    /// </summary>
    public interface IKeyEventsProcessor
    {
        void ProcessKeyEvent(ushort virtKey, uint addKeyData);

        void ProcessCharEvent(char charCode);
    }
}

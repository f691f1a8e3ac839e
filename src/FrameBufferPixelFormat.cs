namespace GalreRo.RemoteCoreSDK.Viewer
{
    /// <summary>
    /// Pixel format of the remote frame buffer.
    /// </summary>
    public class FrameBufferPixelFormat
    {
        public FrameBufferPixelFormat(int bitsPerPixel)
        {
            BitsPerPixel = bitsPerPixel;
        }

        public int BitsPerPixel { get; private set; }
    }
}

using System.Drawing;

namespace GalreRo.RemoteCoreSDK.Viewer.Drawing
{
    /// <summary>
    /// The remote frame buffer: its size and pixel format.
    /// </summary>
    public class FrameBuffer
    {
        public FrameBuffer(Size size, FrameBufferPixelFormat pixelFormat)
        {
            Size = size;
            PixelFormat = pixelFormat;
        }

        public Size Size { get; private set; }

        public FrameBufferPixelFormat PixelFormat { get; private set; }
    }
}

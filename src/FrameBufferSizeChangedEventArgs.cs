/*
 * Event data for a new frame buffer size, built from a Size, from a width and height, or from
 * those plus a bit depth or a full pixel format. Width and Height are read through NewSize, and
 * when a pixel format is given, BitsPerPixel is copied from it.
 */
using System;
using System.Drawing;

namespace GalreRo.RemoteCoreSDK.Viewer
{
    public class FrameBufferSizeChangedEventArgs : EventArgs
    {
        #region Constructors (4)

        /// <summary>
        /// The constructors that take no bit depth or pixel format leave BitsPerPixel at 0 and
        /// FrameBufferPixelFormat at its default.
        /// </summary>
        public FrameBufferSizeChangedEventArgs(Size size)
        {
            NewSize = size;
        }

        public FrameBufferSizeChangedEventArgs(int width, int height)
        {
            NewSize = new Size(width, height);
        }

        public FrameBufferSizeChangedEventArgs(int width, int height, int bitsPerPixel)
        {
            BitsPerPixel = bitsPerPixel;
            NewSize = new Size(width, height);
        }

        public FrameBufferSizeChangedEventArgs(int width, int height, FrameBufferPixelFormat frameBufferPixelFormat)
        {
            FrameBufferPixelFormat = frameBufferPixelFormat;
            BitsPerPixel = frameBufferPixelFormat.BitsPerPixel;
            NewSize = new Size(width, height);
        }

        #endregion

        #region Properties (7)

        public int BitsPerPixel { get; private set; }

        public FrameBufferPixelFormat FrameBufferPixelFormat { get; set; }

        public Size NewSize { get; private set; }

        public int Width { get { return NewSize.Width; } }

        public int Height { get { return NewSize.Height; } }
        /// <summary>
        /// Reports Format32bppRgb no matter what BitsPerPixel or FrameBufferPixelFormat hold.
        /// </summary>
        public System.Drawing.Imaging.PixelFormat CurrentPixelFormat
        {
            get
            {
                return System.Drawing.Imaging.PixelFormat.Format32bppRgb;
            }
        }

        #endregion Properties
    }
}

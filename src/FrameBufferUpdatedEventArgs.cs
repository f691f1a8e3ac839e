/*
 * Event data pairing a FrameBuffer with a Rectangle named as its updated area; the constructor
 * sets both once, and handlers can only read them.
 */
using System;
using System.Drawing;
using GalreRo.RemoteCoreSDK.Viewer.Drawing;

namespace GalreRo.RemoteCoreSDK.Viewer
{
    public class FrameBufferUpdatedEventArgs : EventArgs
    {
        #region Fields (2)

        public FrameBuffer RemoteFrameBuffer { get; private set; }
        public Rectangle UpdatedRectangle { get; private set; }

        #endregion Fields

        #region Constructors (1)

        public FrameBufferUpdatedEventArgs(FrameBuffer remoteFrameBuffer, Rectangle updatedRectangle)
        {
            RemoteFrameBuffer = remoteFrameBuffer;
            UpdatedRectangle = updatedRectangle;
        }

        #endregion
    }
}

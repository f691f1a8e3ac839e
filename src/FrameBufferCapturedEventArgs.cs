/*
 * Event data that hands a FrameBuffer to handlers; whatever the constructor receives is kept in
 * RemoteFrameBuffer, which handlers cannot replace.
 */
using System;
using GalreRo.RemoteCoreSDK.Viewer.Drawing;

namespace GalreRo.RemoteCoreSDK.Viewer
{
    public class FrameBufferCapturedEventArgs : EventArgs
    {
        #region Constructors (1)

        public FrameBufferCapturedEventArgs(FrameBuffer remoteFrameBuffer)
        {
            RemoteFrameBuffer = remoteFrameBuffer;
        }

        #endregion

        #region Properties (1)

        public FrameBuffer RemoteFrameBuffer { get; private set; }

        #endregion Properties
    }
}

/*
 * Event data holding a disconnection message, which the constructor sets once and handlers can
 * only read.
 */
using System;

namespace GalreRo.RemoteCoreSDK.Viewer
{
    public class DisconnectedEventArgs : EventArgs
    {
        public DisconnectedEventArgs(String message)
        {
            Message = message;
        }

        public String Message { get; private set; }
    }
}

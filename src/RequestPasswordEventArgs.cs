/*
 * Event data with a writable Password that starts null, so a handler can supply a value through
 * it.
 */
using System;
using GalreRo.RemoteCoreSDK.Viewer.Protocol;

namespace GalreRo.RemoteCoreSDK.Viewer
{
    public class RequestPasswordEventArgs : EventArgs
    {
        #region Constructors (1)

        public RequestPasswordEventArgs()
        {
        }

        #endregion

        #region Properties (1)

        public String Password { get; set; }

        #endregion Properties
    }
}

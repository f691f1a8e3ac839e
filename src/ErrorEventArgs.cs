/*
 * Event data holding an error message string; the constructor stores it as given, and handlers can
 * only read it.
 */
using System;

namespace GalreRo.RemoteCoreSDK.Viewer
{
    public class ErrorEventArgs : EventArgs
    {
        #region Constructors (1)

        public ErrorEventArgs(String message)
        {
            Message = message;
        }

        #endregion Constructors

        #region Properties (1)

        public String Message { get; private set; }

        #endregion Properties
    }
}

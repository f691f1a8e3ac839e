/*
 * General exception for the viewer core, carrying a message and, through the second constructor,
 * the inner exception that caused it.
 */
using System;

namespace GalreRo.RemoteCoreSDK.Viewer
{
    public class ViewerCoreException : Exception
    {
        #region Constructors (2)

        public ViewerCoreException(String message)
            : base(message)
        {
        }

        public ViewerCoreException(String message, Exception innerException)
            : base(message, innerException)
        {
        }

        #endregion
    }
}

/*
 * Event data carrying one text string, which the constructor sets once and handlers can only read.
 */
using System;

namespace GalreRo.RemoteCoreSDK.Viewer
{
    public class CutTextEventArgs : EventArgs
    {
        #region Constructors (1)

        public CutTextEventArgs(String text)
        {
            Text = text;
        }

        #endregion

        #region Properties (1)

        public String Text { get; private set; }

        #endregion Properties
    }
}

using GalreRo.RemoteCoreSDK.Viewer.Input.Keyboard;

namespace GalreRo.RemoteCoreSDK.Viewer.Input
{
    #region Documentation for doxygen

    /// <summary>
    /// Contains <see cref="GalreRo.RemoteCoreSDK.Viewer.Input"/> classes for 
    /// <a href="http://en.wikipedia.org/wiki/RFB_Protocol">RFB</a> 
    /// (<a href="http://www.realvnc.com/support/rfbtext.html">Remote framebuffer Protocol</a>, part of the 
    /// <a href="http://www.realvnc.com/">VNC</a> system of remote control over network)
    /// </summary>
    class NamespaceDoc
    {
    }

    #endregion
}

namespace GalreRo.RemoteCoreSDK.Viewer
{
    public enum AuthErrorType
    {
        AuthCanceled,
        AuthUnknownType
    }

    /// <summary>
    /// Base authentication error; subclasses record which kind of failure it was in _type.
    /// </summary>
    public class AuthentificationException : ViewerCoreException
    {
        protected AuthErrorType _type;

        public AuthentificationException()
            : base("Authentication failed.")
        {
        }
    }
}

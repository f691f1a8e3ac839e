/*
 * Exception for a cancelled authentication; it sets the inherited _type to
 * AuthErrorType.AuthCanceled.
 */
namespace GalreRo.RemoteCoreSDK.Viewer
{
    public class AuthenticationCanceledException : AuthentificationException
    {
        public AuthenticationCanceledException() : base()
        {
            _type = AuthErrorType.AuthCanceled;
        }
    }
}

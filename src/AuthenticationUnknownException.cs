/*
 * Exception for an authentication failure of unknown kind; its constructor sets the inherited
 * _type to AuthUnknownType.
 */
using System;

namespace GalreRo.RemoteCoreSDK.Viewer
{
    public class AuthenticationUnknownException : AuthentificationException
    {
        public AuthenticationUnknownException(String message)
            : base()
        {
            _type = AuthErrorType.AuthUnknownType;
        }
    }
}

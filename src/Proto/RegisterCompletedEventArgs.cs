/*
 * Hands a finished register call's LoginResult to its handler and to the CallCompletedEventArgs
 * base; Response calls RaiseExceptionIfNecessary before returning it, and HasResponse is true only
 * when the result is not null.
 */
namespace Proto
{
    using System;

    public class RegisterCompletedEventArgs : CallCompletedEventArgs
    {
        private LoginResult response;
        public RegisterCompletedEventArgs(LoginResult response, Exception exception, bool cancelled, object userState) : base(response, exception, cancelled, userState)
        {
            this.response = response;
        }
        public LoginResult Response
        {
            get
            {
                this.RaiseExceptionIfNecessary();
                return this.response;
            }
        }
        public override bool HasResponse
        {
            get { return (this.response != null); }
        }
    }
}

/*
 * Carries the result of an account-info change call to its completion handler, keeping the
 * LoginResult typed while the base class holds it together with any exception, cancellation flag
 * and caller state.
 */
namespace Proto
{
	using System;
    using Google.ProtocolBuffers;
    using Google.ProtocolBuffers.Descriptors;
    using Google.ProtocolBuffers.DescriptorProtos;
    using Google.ProtocolBuffers.Serialization;

    public class ChangeAccountInfoCompletedEventArgs : CallCompletedEventArgs
    {
        private LoginResult response;
        public ChangeAccountInfoCompletedEventArgs(LoginResult response, Exception exception, bool cancelled, object userState) : base(response, exception, cancelled, userState)
        {
            this.response = response;
        }
        public LoginResult Response
        {
            get
            {
                // The base check runs before the result is handed out.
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

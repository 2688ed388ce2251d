/*
 * Completion data for an Android registration call; its result is a LoginResult, the same type the
 * login calls return, stored both in the base class and in a typed field here.
 */
namespace Proto
{
	using System;
    using Google.ProtocolBuffers;
    using Google.ProtocolBuffers.Descriptors;
    using Google.ProtocolBuffers.DescriptorProtos;
    using Google.ProtocolBuffers.Serialization;

    public class RegisterAndroidCompletedEventArgs : CallCompletedEventArgs
    {
        private LoginResult response;
        public RegisterAndroidCompletedEventArgs(LoginResult response, Exception exception, bool cancelled, object userState) : base(response, exception, cancelled, userState)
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
            // True only when a non-null result was given to the constructor.
            get { return (this.response != null); }
        }
    }
}

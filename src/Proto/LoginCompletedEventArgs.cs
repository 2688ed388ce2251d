/*
 * Holds the LoginResult of a login call for its completed handler, sharing exception, cancellation
 * and caller state through the base class.
 */
namespace Proto
{
	using System;
	using Google.ProtocolBuffers;
	using Google.ProtocolBuffers.Descriptors;
	using Google.ProtocolBuffers.DescriptorProtos;
	using Google.ProtocolBuffers.Serialization;

	public class LoginCompletedEventArgs : CallCompletedEventArgs
	{
		private LoginResult response;
		public LoginCompletedEventArgs (LoginResult response, Exception exception, bool cancelled, object userState) : base (response, exception, cancelled, userState)
		{
			this.response = response;
		}

		public LoginResult Response {
			get {
				// Reading Response goes through the base check first, unlike HasResponse.
				this.RaiseExceptionIfNecessary ();
				return this.response;
			}
		}

		public override bool HasResponse {
			get { return (this.response != null); }
		}
	}
}

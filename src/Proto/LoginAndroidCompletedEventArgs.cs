/*
 * Completion data for an Android login call: the LoginResult is passed to the base class and also
 * kept here so Response can return it typed.
 */
namespace Proto
{
	using System;
	using Google.ProtocolBuffers;
	using Google.ProtocolBuffers.Descriptors;
	using Google.ProtocolBuffers.DescriptorProtos;
	using Google.ProtocolBuffers.Serialization;

	public class LoginAndroidCompletedEventArgs : CallCompletedEventArgs
	{
		private LoginResult response;
		public LoginAndroidCompletedEventArgs (LoginResult response, Exception exception, bool cancelled, object userState) : base (response, exception, cancelled, userState)
		{
			this.response = response;
		}

		public LoginResult Response {
			get {
				this.RaiseExceptionIfNecessary ();
				return this.response;
			}
		}

		public override bool HasResponse {
			// Does not run the base check; a null response gives false.
			get { return (this.response != null); }
		}
	}
}

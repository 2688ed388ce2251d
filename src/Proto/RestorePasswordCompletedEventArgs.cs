/*
 * Carries a RestoreResult from a password-restore call to its handler, with the exception,
 * cancellation flag and caller state kept by the base class.
 */
namespace Proto {
	using System;
	using Google.ProtocolBuffers;
	using Google.ProtocolBuffers.Descriptors;
	using Google.ProtocolBuffers.DescriptorProtos;
	using Google.ProtocolBuffers.Serialization;

	public class RestorePasswordCompletedEventArgs : CallCompletedEventArgs {
		private RestoreResult response;
		public RestorePasswordCompletedEventArgs (RestoreResult response, Exception exception, bool cancelled, object userState) : base (response, exception, cancelled, userState)
		{
			this.response = response;
		}

		public RestoreResult Response {
			get {
				// Runs the base check before returning the stored result.
				this.RaiseExceptionIfNecessary ();
				return this.response;
			}
		}

		public override bool HasResponse {
			get { return (this.response != null); }
		}
	}
}

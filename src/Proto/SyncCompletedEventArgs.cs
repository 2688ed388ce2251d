/*
 * Completion data for a sync call: the SyncResult goes to the base class with error, cancellation
 * and user state, and a typed reference stays here.
 */
namespace Proto
{
	using System;
    using Google.ProtocolBuffers;
    using Google.ProtocolBuffers.Descriptors;
    using Google.ProtocolBuffers.DescriptorProtos;
    using Google.ProtocolBuffers.Serialization;

    public class SyncCompletedEventArgs : CallCompletedEventArgs
    {
        private SyncResult response;
        public SyncCompletedEventArgs(SyncResult response, Exception exception, bool cancelled, object userState) : base(response, exception, cancelled, userState)
        {
            this.response = response;
        }
        public SyncResult Response
        {
            get
            {
                this.RaiseExceptionIfNecessary();
                return this.response;
            }
        }
        public override bool HasResponse
        {
            // Skips the base check, so a handler can test for a result before reading Response.
            get { return (this.response != null); }
        }
    }
}

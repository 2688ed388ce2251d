/*
 * Carries the outcome of a finished verify call: the typed LicenseResult, plus the error,
 * cancellation flag and user state forwarded to CallCompletedEventArgs.
 */
using System;
using System.Xml.Serialization;
namespace Proto {
    public class VerifyCompletedEventArgs : CallCompletedEventArgs {
        private LicenseResult response;
        
        public VerifyCompletedEventArgs(LicenseResult response, Exception exception, bool cancelled, object userState) : 
                base(response, exception, cancelled, userState) {
            this.response = response;
        }
        
        public LicenseResult Response {
            get {
                this.RaiseExceptionIfNecessary();
                return this.response;
            }
        }
        
        public override bool HasResponse {
            // Reports only whether a result object is present, without running the base check that
            // Response performs.
            get {
                return (this.response != null);
            }
        }
    }
}

/*
 * Wraps the outcome of a finished license-info call: the typed LicenseInfoResult, plus the error,
 * cancellation flag and user state handed to the base CallCompletedEventArgs.
 */
using System;
using System.Xml.Serialization;
namespace Proto {
    public class GetLicenseInfoCompletedEventArgs : CallCompletedEventArgs {
        private LicenseInfoResult response;
        
        public GetLicenseInfoCompletedEventArgs(LicenseInfoResult response, Exception exception, bool cancelled, object userState) : 
                base(response, exception, cancelled, userState) {
            this.response = response;
        }
        
        public LicenseInfoResult Response {
            get {
                this.RaiseExceptionIfNecessary();
                return this.response;
            }
        }
        
        public override bool HasResponse {
            get {
                // Tells only whether a result object arrived, and skips the base check that
                // Response runs first.
                return (this.response != null);
            }
        }
    }
}

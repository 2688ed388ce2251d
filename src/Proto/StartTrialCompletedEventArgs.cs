/*
 * Holds the outcome of a completed start-trial call: the typed LicenseResult, plus the error,
 * cancellation flag and user state passed through to CallCompletedEventArgs.
 */
using System;
using System.Xml.Serialization;
namespace Proto {
    public class StartTrialCompletedEventArgs : CallCompletedEventArgs {
        private LicenseResult response;
        
        public StartTrialCompletedEventArgs(LicenseResult response, Exception exception, bool cancelled, object userState) : 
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
            // This is true only when the constructor received a non-null result, and reading it
            // never triggers the base check.
            get {
                return (this.response != null);
            }
        }
    }
}

/*
 * Packages the outcome of a completed share-bonus call: a typed ShareBonusResult, alongside the
 * exception, cancellation flag and caller state given to the base CallCompletedEventArgs.
 */
using System;
using System.Xml.Serialization;
namespace Proto {
    public class UseShareBonusCompletedEventArgs : CallCompletedEventArgs {
        private ShareBonusResult response;
        
        public UseShareBonusCompletedEventArgs(ShareBonusResult response, Exception exception, bool cancelled, object userState) : 
                base(response, exception, cancelled, userState) {
            this.response = response;
        }
        
        public ShareBonusResult Response {
            get {
                // Reading the result goes through the base RaiseExceptionIfNecessary before the
                // stored value is returned.
                this.RaiseExceptionIfNecessary();
                return this.response;
            }
        }
        
        public override bool HasResponse {
            get {
                return (this.response != null);
            }
        }
    }
}

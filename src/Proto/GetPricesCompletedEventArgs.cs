/*
 * Carries the outcome of a completed price call: a typed PriceResult, along with the exception,
 * cancellation flag and caller state that go to CallCompletedEventArgs.
 */
using System;
using System.Xml.Serialization;
namespace Proto {
    public class GetPricesCompletedEventArgs : CallCompletedEventArgs {
        private PriceResult response;
        
        public GetPricesCompletedEventArgs(PriceResult response, Exception exception, bool cancelled, object userState) : 
                base(response, exception, cancelled, userState) {
            this.response = response;
        }
        
        public PriceResult Response {
            get {
                // The base class's RaiseExceptionIfNecessary runs before the stored PriceResult is
                // handed back.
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

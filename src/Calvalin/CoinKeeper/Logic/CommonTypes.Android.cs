/*
 * Android-side callback holders, completion delegates and a fixed ISecurityKey. ConfirmState and
 * ConfirmAndroidState each carry one callback to run when the matching confirm call completes.
 */
using System.Collections.Generic;
using Google.ProtocolBuffers;
using Proto;
using Calvalin.CoinKeeper.Logic.License;
using Calvalin.Droid.BillingV3;

namespace Calvalin.CoinKeeper.Logic
{
    public class ConfirmState {
		public ConfirmCompletedDelegate Callback { get; set; }
	}

	public class ConfirmAndroidState {
		public ConfirmAndroidCompletedDelegate Callback { get; set; }
	}
	
	public delegate void ChangeAccountInfoCompletedEventHandler(ChangeAccountInfoCompletedEventArgs e);

	/// <summary>
	/// Hands over currencies as a map from a string key to a decimal value.
	/// </summary>
	public delegate void CurrencyUpdateCompletedEventHandler(Dictionary<string, decimal> currencies);

    public delegate void ConfirmAndroidCompletedDelegate(ConfirmAndroidCompletedEventArgs e);
	public delegate void ConfirmCompletedDelegate(ConfirmProtoCompletedEventArgs e);
    
	public delegate void GetAvailablePurchaseOffersCompletedDelegate(GetAvailablePurchaseOffersCompletedEventArgs e);

    /// <summary>
    /// The constructor is private, so Instance is the only AndroidKey; both properties return fixed
    /// Base64 text and compute nothing.
    /// </summary>
    public class AndroidKey : ISecurityKey {
		AndroidKey()
		{
		
		}

        public string PublicKeyExponent { get { return "AQAB"; } }
        public string PublicKeyModulus
        {
            get
            {
                return @"p6340BNzismmb/n98sTcYfNEmmzNGumdWnK1e7NNWntM6mjZMnQaVZ9HiJKmMgtn69dAU4gaMVUW
                        ACDsuup1GBxN8dLgDbtR26M0u1jf1G8AQehcKfqxqSYzxKquXXotffdYsJPpjseZbi96Y7j47kz9
                        CjNP3y1BzjJNTWQUx9fc9e2Bpsi0GtqJ8porPBuIGTjcCnlKM14tIv6YlHtECW1L1wcOBkoj/5li
                        I1nhlYDth/DNXg1OY11JqIIP1fO2vQPtKEpdtcTBTjmB9M45O1N8K/shTcMntFjwVTpL0hRd+eaN
                        1bUjpMvrhFik0VcF/ZNN6Hn0Coqe+ey18dLosQ==";
            }
        }

        public static AndroidKey Instance = new AndroidKey();
    }
}

// Stands in for Android's android.telephony.TelephonyManager: only the device id.
using System;
using System.Security.Cryptography;
using System.Text;

namespace Android.Telephony
{
    public class TelephonyManager
    {
        /// <summary>
        /// A 15-digit number, like a phone's IMEI, derived from the machine name so that it stays
        /// the same across runs on one machine.
        /// </summary>
        public string DeviceId
        {
            get
            {
                using (var md5 = MD5.Create())
                {
                    var hash = md5.ComputeHash(Encoding.UTF8.GetBytes(Environment.MachineName));
                    return (BitConverter.ToUInt64(hash, 0) % 1000000000000000UL).ToString("D15");
                }
            }
        }
    }
}

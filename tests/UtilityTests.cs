using System;
using System.IO;
using System.Text;
using Calvalin.CoinKeeper.Logic.Utils;
using CoinKeeper;
using Xunit;

namespace Calvalin.Tests
{
    public class UtilityTests
    {
        [Fact]
        public void SynchronizationLogWritesOnlyWhileTransactionLoggingIsEnabled()
        {
            var logic = TestLogic.Create().Logic;
            var file = Path.Combine(TestLogic.Documents, "coinkeeper.log");
            // Deleting the file first means the existence check after "before" shows that nothing
            // was written while logging was off.
            File.Delete(file);
            // The email shows up in each entry's account prefix.
            logic.SettingsService.EmailForSync = "me@example.com";

            logic.Logger.Debug("before");
            Assert.False(File.Exists(file));
            logic.SettingsService.IsTransactionLoggingEnabled = true;
            logic.Logger.Debug("sync", 5);
            logic.SettingsService.IsTransactionLoggingEnabled = false;
            logic.Logger.Debug("after");

            // Only the "sync" call is logged, with account, message and argument joined by
            // separators and a trailing newline.
            var expected = "account - me@example.com    //    sync    //    5 // \n " + Environment.NewLine;
            Assert.Equal(expected, File.ReadAllText(file));
            Assert.Equal(expected, logic.Logger.GetLog());
        }

        [Fact]
        public void UrlEncodeKeepsLettersDigitsDashAndUnderscoreAndEscapesEveryOtherByte()
        {
            // Space becomes "+", while "é" becomes its two UTF-8 bytes, C3 and A9, each escaped.
            Assert.Equal("Az09-_+%2E%7E%2F%26%3D%2B%0A%C3%A9", UrlEncoder.UrlEncode("Az09-_ .~/&=+\né", Encoding.UTF8));
        }

        [Fact]
        public void ObfuscatedStringsAreBase64OfUtf8AndDecodeBack()
        {
            Assert.Equal("YWJj", StringObfuscator.GetEncodedData("abc"));
            Assert.Equal("0Y8g4oKs", StringObfuscator.GetEncodedData("я €"));
            Assert.Equal("я €", StringObfuscator.GetDecodedData(StringObfuscator.GetEncodedData("я €")));
            // Invalid base64 input throws FormatException instead of returning a value.
            Assert.Throws<FormatException>(() => StringObfuscator.GetDecodedData("not base64!"));
        }
    }
}

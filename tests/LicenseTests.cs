/*
 * Tests the licence manager on installs that have no licence: the initial flags, an immediate
 * cancelled verification, and a share-bonus request the server refuses. The constructor touches
 * TestLogic.Server so the shared test server exists before any test talks to it.
 */
using System;
using System.Threading;
using Calvalin.CoinKeeper.Data;
using Calvalin.CoinKeeper.Logic;
using Calvalin.CoinKeeper.Logic.License;
using Proto;
using Xunit;

namespace Calvalin.Tests
{
    public class LicenseTests
    {
        public LicenseTests()
        {
            _ = TestLogic.Server;
        }

        [Fact]
        public void AFreshInstallHasNoValidLicence()
        {
            var logic = TestLogic.Started();
            var license = logic.LicenseManager;
            // Without a licence this setting does not hold: reading it back gives Never.
            logic.SettingsService.BackupType = BackupTypesEnum.AfterEverySave;

            Assert.False(license.HasLicense);
            Assert.False(license.IsValid);
            Assert.Equal(LicenseType.Trial, license.LicenseType);
            Assert.False(license.IsShareBonusAvailable);
            Assert.False(license.IsValidForSync);
            Assert.Equal(BackupTypesEnum.Never, logic.SettingsService.BackupType);
        }

        [Fact]
        public void VerifyWithoutALicenceAnswersAtOnceAsCancelled()
        {
            var license = TestLogic.Create().Logic.LicenseManager;
            VerifyCompletedEventArgs verified = null;

            // The callback must run synchronously, since the result is read right after the call
            // without waiting.
            license.VerifyAsync(e => verified = e);

            Assert.True(verified.Cancelled);
            Assert.False(ResponseValidator.IsValid(verified));
        }

        [Fact]
        public void ARefusedShareBonusReportsAnErrorAndMarksTheBonusRequested()
        {
            var logic = TestLogic.Create().Logic;
            var done = new ManualResetEvent(false);
            var result = Result.OK;

            logic.LicenseManager.UseShareBonusAsync(r =>
            {
                result = r;
                done.Set();
            });

            // The refusal arrives asynchronously, so the test waits up to 20 seconds.
            Assert.True(done.WaitOne(TimeSpan.FromSeconds(20)));
            Assert.Equal(Result.Error, result);
            // The Requested status may be stored after the callback has run, hence the separate
            // spin wait.
            Assert.True(SpinWait.SpinUntil(() => logic.SettingsService.ShareBonusStatus == ShareBonusStatusEnum.Requested, TimeSpan.FromSeconds(5)));
            Assert.False(logic.LicenseManager.IsValid);
        }
    }
}

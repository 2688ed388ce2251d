/*
 * Tests round-trips of the protocol buffer messages and the conversions between the app's Category
 * and Transaction objects and their proto forms. Two static fixtures fill the checked fields with
 * awkward values: a non-ASCII name, an empty parent uid and note, UTC dates, a fractional limit
 * and a long.MaxValue timestamp. The tests serialise and parse whole messages and convert objects
 * to proto and back. A final test checks that CallCompletedEventArgs reads the Result field out of
 * every reply type.
 */
using System;
using System.Linq;
using Calvalin.CoinKeeper.Data;
using Calvalin.CoinKeeper.Logic;
using Calvalin.CoinKeeper.Logic.License;
using Google.ProtocolBuffers;
using Proto;
using Xunit;

namespace Calvalin.Tests
{
    public class ProtoTests
    {
        /// <summary>
        /// The empty ParentUid is kept so the test can check that an empty string is left unset in
        /// the proto.
        /// </summary>
        private static readonly Category Goal = new Category
        {
            Uid = "goal-1",
            ParentUid = "",
            Name = "Car «new»",
            CategoryType = CategoryTypesEnum.Goal,
            Icon = "car",
            Order = 7,
            CurrencyId = "EUR",
            CreatedDate = new DateTime(2014, 3, 1),
            GoalClosedDate = new DateTime(2014, 9, 30, 0, 0, 0, DateTimeKind.Utc),
            GoalClosed = true,
            LimitAmount = 1234.5m,
            CreatedTimestamp = 635000000000000000,
            Timestamp = 635000000000000001,
            DeletedWithTransactions = true
        };

        private static readonly Transaction Payment = new Transaction
        {
            Uid = "t-1",
            SourceUid = "cash",
            DestinationUid = "goal-1",
            Date = new DateTime(2014, 5, 2, 0, 0, 0, DateTimeKind.Utc),
            TransactionType = TransactionTypesEnum.SavingFromAccount,
            Note = "",
            SourceAmount = 12.25m,
            DestinationAmount = 10.5m,
            DefaultAmount = 12.25m,
            RecurringType = RecuringTypesEnum.Monthly,
            RecurringTransactionUid = "r-1",
            CreatedTimestamp = 1,
            Timestamp = long.MaxValue,
            Deleted = true
        };

        [Fact]
        public void MessagesOfEachShapeSurviveTheirEncoding()
        {
            // A negative timestamp, the same category added twice and DateTime.MaxValue ticks test
            // the encoding's limits.
            var sync = SyncResult.CreateBuilder().SetResult(Result.LicenseNotFound).SetLastSyncTimestamp(-5)
                .AddCategories(Goal.ToProto()).AddCategories(Goal.ToProto()).AddTransactions(Payment.ToProto())
                .SetSettings(SettingsProto.CreateBuilder().SetDurationOfPeriod(3).SetPeriodStartsAt(DateTime.MaxValue.Ticks).Build()).Build();
            var licence = LicenseResult.CreateBuilder().SetResult(Result.LicenseNotFound).SetLicense(ByteString.CopyFrom(new byte[] { 0, 1, 255 })).Build();
            var info = LicenseInfo.CreateBuilder().SetDeviceUId("d").SetStartTimestamp(1).SetExpireTimestamp(2).SetLicenseType(LicenseType.SixMonthly).SetIsSynced(true).Build();
            var items = ConfirmAndroidResult.CreateBuilder()
                .AddItems(AndroidResultItem.CreateBuilder().SetTransactionId("a").SetResult(Result.Error).Build())
                .AddItems(AndroidResultItem.CreateBuilder().SetTransactionId("b").SetResult(Result.OK).Build()).Build();

            var syncBack = SyncResult.ParseFrom(sync.ToByteArray());
            var licenceBack = LicenseResult.ParseFrom(licence.ToByteArray());
            var infoBack = LicenseInfo.ParseFrom(info.ToByteArray());
            var itemsBack = ConfirmAndroidResult.ParseFrom(items.ToByteArray());

            // Message equality after parsing covers every field, and the following checks pin down
            // individual values.
            Assert.Equal(sync, syncBack);
            Assert.Equal(-5, syncBack.LastSyncTimestamp);
            Assert.Equal("Car «new»", syncBack.CategoriesList[1].Name);
            // The decimal limit 1234.5 is compared to the double 1234.5, so the proto field holds
            // a floating-point value.
            Assert.Equal(1234.5, syncBack.CategoriesList[1].LimitAmount);
            Assert.True(syncBack.CategoriesList[1].GoalClosed);
            Assert.Equal(long.MaxValue, syncBack.TransactionsList[0].Timestamp);
            Assert.Equal(DateTime.MaxValue.Ticks, syncBack.Settings.PeriodStartsAt);
            Assert.Equal(new byte[] { 0, 1, 255 }, licenceBack.License.ToByteArray());
            Assert.Equal(Result.LicenseNotFound, licenceBack.Result);
            Assert.Equal(LicenseType.SixMonthly, infoBack.LicenseType);
            Assert.Equal("a:Error b:OK", string.Join(" ", itemsBack.ItemsList.Select(i => i.TransactionId + ":" + i.Result)));
            // Protobuf matches fields by number and skips unknown ones, so SyncResult bytes parse
            // as a RestoreResult with the same Result.
            Assert.Equal(Result.LicenseNotFound, RestoreResult.ParseFrom(sync.ToByteArray()).Result);
        }

        [Fact]
        public void CategoriesAndTransactionsComeBackFromTheirProto()
        {
            var category = Goal.ToProto().ToObject();
            var transaction = Payment.ToProto().ToObject();

            Assert.False(Goal.ToProto().HasParentUId);
            // ToString equality serves as a whole-object comparison after the round trip.
            Assert.Equal(Goal.ToString(), category.ToString());
            Assert.Equal(Goal.CreatedDate, category.CreatedDate);
            Assert.Equal(Goal.GoalClosedDate, category.GoalClosedDate);
            Assert.Equal(Goal.CreatedTimestamp, category.CreatedTimestamp);
            Assert.True(category.DeletedWithTransactions);
            Assert.Equal(Payment.ToString(), transaction.ToString());
            Assert.Equal("r-1", transaction.RecurringTransactionUid);
            Assert.Equal(Payment.Timestamp, transaction.Timestamp);
            // An empty note is left unset in the proto, like the empty parent uid.
            Assert.False(Payment.ToProto().HasNote);
            // A proto carrying only a uid converts with GoalClosedDate defaulting to the current
            // local time.
            Assert.InRange(CategoryProto.CreateBuilder().SetUId("x").BuildPartial().ToObject().GoalClosedDate, DateTime.Now.AddMinutes(-1), DateTime.Now);
        }

        [Fact]
        public void AFailedReplyCarriesItsResultIntoTheCallArguments()
        {
            // Each reply type carries a different failing Result, so a mix-up between types would
            // show in the comparison below.
            var replies = new IMessageLite[]
            {
                LoginResult.CreateBuilder().SetResult(Result.WrongCredential).Build(),
                RestoreResult.CreateBuilder().SetResult(Result.EmailNotExists).Build(),
                SyncResult.CreateBuilder().SetResult(Result.InvalidSessionKey).Build(),
                LicenseResult.CreateBuilder().SetResult(Result.LicenseNotFound).Build(),
                PriceResult.CreateBuilder().SetResult(Result.IncompatibleVersion).Build(),
                ShareBonusResult.CreateBuilder().SetResult(Result.ShareBonusAlreadyTaken).Build(),
                LicenseInfoResult.CreateBuilder().SetResult(Result.InvalidDeviceUId).Build(),
                ConfirmResult.CreateBuilder().SetResult(Result.Error).Build(),
                GetAvailablePurchaseOffersResult.CreateBuilder().SetResult(Result.InvalidLocale).Build()
            };

            var results = replies.Select(r => new CallCompletedEventArgs(r, null, false, null).Result);

            Assert.Equal(new[] { Result.WrongCredential, Result.EmailNotExists, Result.InvalidSessionKey, Result.LicenseNotFound, Result.IncompatibleVersion, Result.ShareBonusAlreadyTaken, Result.InvalidDeviceUId, Result.Error, Result.InvalidLocale }, results.ToArray());
        }
    }
}

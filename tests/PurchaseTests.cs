/*
 * Checks the purchase service calls and the JSON form of offers and payment info. Each
 * asynchronous call becomes a plain return value through Await. Await's lambda hands the service
 * callback a done delegate, and that delegate receives the completed event args. Every test builds
 * its own logic through TestLogic.Create.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Calvalin.CoinKeeper.Logic;
using Calvalin.CoinKeeper.Protocol;
using Proto;
using Xunit;
using static Calvalin.Tests.TestLogic;

namespace Calvalin.Tests
{
    public class PurchaseTests
    {
        /// <summary>
        /// Shared offer used by every test here. Price is kept in hundredths: the JSON test reads
        /// 199 back as DollarPrice 1.99.
        /// </summary>
        private static readonly PurchaseOffer Month = new PurchaseOffer
        {
            PurchaseId = 1,
            Category = OfferCategory.LicenseAndSync,
            Name = "1 month",
            Description = "Licence and sync for one month",
            Price = 199,
            PromoFlags = PromoFlags.Highlight | PromoFlags.Sale,
            GooglePlayProductId = "license_month",
            Order = 1
        };

        public PurchaseTests()
        {
            // The value is discarded, so reading the property only runs whatever its getter does,
            // before any test touches the service.
            _ = TestLogic.Server;
        }

        [Theory]
        [InlineData(OfferCategory.IconPack, "icon_pack")]
        public void OffersOfTheRequestedCategoryAreListed(OfferCategory category, string productIds)
        {
            var purchases = TestLogic.Create().Logic.PurchaseService;

            var offers = Await<GetAvailablePurchaseOffersCompletedEventArgs>(done => purchases.GetAvailablePurchaseOffers(category, e => done(e)));

            Assert.True(ResponseValidator.IsValid(offers));
            // The expected product ids are space-joined in the service's order, so one InlineData
            // string checks both content and order.
            Assert.Equal(productIds, string.Join(" ", offers.Response.OffersList.Select(o => o.GooglePlayProductId)));
            // OfferCategory.None acts as a wildcard here, so any offer category passes for it.
            Assert.All(offers.Response.OffersList, o => Assert.True(category == OfferCategory.None || o.Category == (int)category));
        }

        [Fact]
        public void ConfirmsAreReportedUnpaid()
        {
            var purchases = TestLogic.Create().Logic.PurchaseService;
            // Two purchases of the same offer that differ only in signature and data, so each
            // should get its own result item.
            var bought = new List<PurchaseData> { new PurchaseData(Month, "sig1", "data1"), new PurchaseData(Month, "sig2", "data2") };

            var confirm = Await<ConfirmProtoCompletedEventArgs>(done => purchases.Confirm(Month, e => done(e)));
            var confirmAndroid = Await<ConfirmAndroidCompletedEventArgs>(done => purchases.ConfirmAndroid(bought, e => done(e)));

            Assert.Equal(Result.Error, confirm.Result);
            Assert.False(ResponseValidator.IsValid(confirm));
            Assert.Equal(new[] { Result.Error, Result.Error }, confirmAndroid.Response.ItemsList.Select(i => i.Result).ToArray());
            // Guid.Parse throws on a malformed id, so this also checks that both ids are Guids;
            // Distinct shows the two differ.
            Assert.Equal(2, confirmAndroid.Response.ItemsList.Select(i => Guid.Parse(i.TransactionId)).Distinct().Count());
        }

        [Fact]
        public void OffersAndPaymentInfoTravelAsJson()
        {
            var metaInfo = new PaymentMetaInfo(Month, "anna@example.com");

            Assert.Equal(Month, PurchaseOffer.FromJSON(Month.ToJSON()));
            Assert.Contains("\"Price\":199", Month.ToJSON());
            Assert.Equal(1.99m, Month.DollarPrice);
            // Only Email and PurchaseId are written, in that order, which lets the exact string be
            // compared.
            Assert.Equal("{\"Email\":\"anna@example.com\",\"PurchaseId\":1}", metaInfo.ToJSON());
            Assert.Equal(metaInfo, PaymentMetaInfo.FromJSON(metaInfo.ToJSON()));
            // Cut-off JSON and plain text both come back as null instead of throwing.
            Assert.Null(PurchaseOffer.FromJSON("{\"Price\":"));
            Assert.Null(PaymentMetaInfo.FromJSON("not json"));
        }
    }
}

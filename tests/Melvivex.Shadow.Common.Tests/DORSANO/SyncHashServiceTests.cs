/*
 * Checks that SyncHashService hashes a TransportVendorPayment by Amount but not by CurrencyCode,
 * by hashing one payment, changing a field and comparing.
 */
using DORSANO.Sync.Contracts;
using DORSANO.Sync.Contracts.Hashing;
using Xunit;

namespace Melvivex.Shadow.Common.Tests.DORSANO
{
    public class SyncHashServiceTests
    {
        [Fact]
        public void Hash_follows_hashed_fields_and_ignores_HashIgnore_fields()
        {
            var service = new SyncHashService();
            var payment = new TransportVendorPayment { PayToTheOrderOf = "Acme", Amount = 10m, CurrencyCode = "USD" };
            var original = service.GetHash(payment);

            payment.CurrencyCode = "CAD";
            Assert.Equal(original, service.GetHash(payment));

            // CurrencyCode stays CAD here, so only the Amount change from 10 to 11 can account for
            // the different hash.
            payment.Amount = 11m;
            Assert.NotEqual(original, service.GetHash(payment));
        }
    }
}

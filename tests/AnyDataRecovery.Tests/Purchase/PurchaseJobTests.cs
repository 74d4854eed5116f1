using System.Collections.Generic;
using System.Linq;
using IxdeNia.Helpers.Context;
using IxdeNia.Models;
using IxdeNia.Services;
using Xunit;

namespace AnyDataRecovery.Tests.Purchase
{
    /// <summary>
    /// The purchase services of 001 against the purchase-server stand-in.
    /// </summary>
    public class PurchaseJobTests : IClassFixture<PurchaseServerFixture>
    {
        private readonly PurchaseServerFixture _server;

        public PurchaseJobTests(PurchaseServerFixture server)
        {
            _server = server;
        }

        [Fact]
        public void CombosAreParsed()
        {
            List<Combo> combos = ProductComboServer.GetInstance()._getCombos;

            Assert.Equal(4, combos.Count);
            Combo recommended = Assert.Single(combos, c => c.Recommend == 1);
            Assert.Equal(102, recommended.Id);
            Assert.Equal(new[] { 1, 2 }, recommended.PaymentMethods.Select(p => p.Type));
        }

        [Fact]
        public void VerificationCodeErrorStatusAndMessageAreKept()
        {
            Assert.False(PhoneVerifyCodeServer.GetInstance("12345")._getVerifyCodeSuccess);
            Assert.Equal("401", PhoneVerifyCodeServer._serverStatusCode);
            Assert.Equal("invalid phone", PhoneVerifyCodeServer._massage);
        }

        [Fact]
        public void OrderIsCreatedRefreshedAndPollStaysUnpaid()
        {
            Combo combo = ProductComboServer.GetInstance()._getCombos.First(c => c.Recommend == 1);
            Assert.True(PhoneVerifyCodeServer.GetInstance("13800138001")._getVerifyCodeSuccess);
            string code = _server.LastSmsCode("13800138001");

            Assert.False(BuyProductcComboServer.GetInstance(combo, "13800138001", code == "000000" ? "000001" : "000000")._isBuyComboSuccess);
            Assert.Equal("1002", BuyProductcComboServer._serverStatusCode);

            Assert.True(BuyProductcComboServer.GetInstance(combo, "13800138001", code)._isBuyComboSuccess);
            ShoppingCart cart = BuyProductcComboServer._shoppingCart;
            Assert.Equal("399.00", cart.Amount);
            Assert.StartsWith("data:image/png;base64,", cart.Body);

            // QR refresh: the stored parameters are sent again without the SMS code
            Assert.True(BuyProductcComboServer.GetInstance(new Combo(), "", "", "", false)._isBuyComboSuccess);
            Assert.NotEqual(cart.Token, BuyProductcComboServer._shoppingCart.Token);

            PayYesOrderDetailSever poll = PayYesOrderDetailSever.GetInstance(cart.Token);
            Assert.Equal("200", poll.StatusCode);
            Assert.Null(PayYesOrderDetailSever.OrderInformation);
            Assert.Equal("1004", PayYesOrderDetailSever.GetInstance("no-such-token").StatusCode);
        }

        [Fact]
        public void QueryStringIsEscaped()
        {
            var parameters = new Dictionary<string, string> { { "g[42]", "1" }, { "phone", "138 00" } };

            Assert.Equal("?g%5B42%5D=1&phone=138%2000", AidedBase.GetHttpPatamenter(parameters));
            Assert.Equal("", AidedBase.GetHttpPatamenter(new Dictionary<string, string>()));
        }
    }
}

/*
 * Checks how failures reach the caller: missing parameters throw InvalidParamException before any
 * request is sent, while a wrong secret, an unknown transaction or a closed port come back as
 * responses with success false and an error code.
 */
namespace VallaVo.Tests
{
    using System.Collections.Generic;
    using System.Net;
    using System.Net.Sockets;
    using System.Threading.Tasks;
    using Xunit;

    [Collection("api")]
    public class ErrorTests
    {
        [Fact]
        public async Task MissingRequiredParameterThrowsBeforeAnyRequest()
        {
            var order = ServiceTests.NewOrder();
            order.Remove("amount");
            var charge = ChargesTests.CardCharge();
            charge.Remove("source");

            await Assert.ThrowsAsync<InvalidParamException>(() => ObsaNix.Customers().Create(new Dictionary<string, object> { { "name", "Ana Ruiz" } }));
            await Assert.ThrowsAsync<InvalidParamException>(() => ObsaNix.Charges().Create(charge));
            await Assert.ThrowsAsync<InvalidParamException>(() => new OrderService().Post(order));
            // Only a limit and no offset is given; the test expects the library to reject this
            // pair before sending anything.
            await Assert.ThrowsAsync<InvalidParamException>(() => ObsaNix.Customers().List(new Dictionary<string, string> { { "limit", "1" } }));
            await Assert.ThrowsAsync<InvalidParamException>(() => new PaymentService().Create(new Dictionary<string, object> { { "reference", "T-9" } }));
        }

        [Fact]
        public async Task WrongSecretGetsTheServersError()
        {
            // ApiSecret is static and shared by the whole collection, so the finally block
            // restores the fixture's secret; without it, every later test would get 401.
            ObsaNix.ApiSecret = "wrong";
            try
            {
                var response = await ObsaNix.Customers().List();

                Assert.False(response.success);
                Assert.Equal("unauthorized", response.error.code);
            }
            finally
            {
                ObsaNix.ApiSecret = StandInFixture.Secret;
            }
        }

        [Fact]
        public async Task UnknownTransactionFails()
        {
            var response = await ObsaNix.Charges().Retreive("no-such-transaction");

            Assert.False(response.success);
            Assert.Equal("not_found", response.error.code);
        }

        [Fact]
        public async Task NothingListeningGivesCommunicationException()
        {
            // Binding to port 0 lets the OS choose a free port; stopping the listener right away
            // leaves nothing listening there, so the connection is refused.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            var apiBase = ObsaNix.ApiBase;
            ObsaNix.ApiBase = "http://127.0.0.1:" + port + "/";
            try
            {
                var response = await ObsaNix.Charges().List();

                Assert.False(response.success);
                // A refused connection is expected as a response whose error code is
                // "CommunicationException", not as a thrown exception.
                Assert.Equal("CommunicationException", response.error.code);
            }
            finally
            {
                ObsaNix.ApiBase = apiBase;
            }
        }
    }
}

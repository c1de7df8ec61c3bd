/*
 * Covers locations, terminals, orders and terminal payments. Orders are posted, read, replaced,
 * deleted and read again, and the payment is then found among the charge operations. Most amounts
 * are sent as strings and read back as typed values.
 */
namespace VallaVo.Tests
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;
    using Xunit;

    [Collection("api")]
    public class ServiceTests
    {
        /// <summary>
        /// The figures agree: 3 × 83.50 = 250.50 for the item, and 250.50 − 20.00 discount = 230.50
        /// as the order amount. ErrorTests removes "amount" from this to get a missing-parameter
        /// case.
        /// </summary>
        internal static Dictionary<string, object> NewOrder()
        {
            return new Dictionary<string, object>
            {
                { "location", "loc_1" }, { "area", "Terraza" }, { "order_number", "17" }, { "order_table", "4" }, { "amount", "230.50" },
                { "items", new List<Dictionary<string, object>> { new Dictionary<string, object> { { "amount", "250.50" }, { "description", "Tacos" }, { "quantity", "3" }, { "unit_price", "83.50" } } } },
                { "discounts", new List<Dictionary<string, object>> { new Dictionary<string, object> { { "amount", "20.00" }, { "description", "Promo" } } } }
            };
        }

        [Fact]
        public async Task LocationsAndTerminalsAreListed()
        {
            var locations = await new LocationService().Get();
            var terminals = await new TerminalService().Get();

            Assert.True(locations.success);
            // Both counts of two depend on the entries in the server's data.json; every terminal
            // must point at one of the listed location ids.
            Assert.Equal(2, locations.result.Length);
            Assert.Equal(2, terminals.result.Length);
            Assert.All(terminals.result, terminal => Assert.Contains(terminal.location, locations.result.Select(location => location.id)));
        }

        [Fact]
        public async Task OrdersArePostedReadUpdatedAndDeleted()
        {
            var orders = new OrderService();
            var posted = await orders.Post(NewOrder());
            var id = posted.result.id;

            var read = await orders.Get(id);
            var list = await orders.Get();
            var update = NewOrder();
            // The id goes inside the body; the server keeps the id from the path and replaces the
            // whole stored order with the body.
            update["id"] = id;
            update["status"] = "paid";
            await orders.Put(update);
            var updated = await orders.Get(id);
            var deleted = await orders.Delete(id);
            var gone = await orders.Get(id);

            Assert.True(posted.success);
            // The amount "230.50" and quantity "3" were sent as strings and are read back as
            // decimal 230.50 and integer 3.
            Assert.Equal(230.50m, read.result.amount);
            Assert.Equal(3, Assert.Single(read.result.items).quantity);
            Assert.Equal("Promo", Assert.Single(read.result.discounts).description);
            Assert.Contains(id, list.result.Select(order => order.id));
            Assert.Equal("paid", updated.result.status);
            Assert.True(deleted.success);
            // The deleted order is gone from the server's list, so reading it again fails with
            // not_found.
            Assert.False(gone.success);
        }

        [Fact]
        public async Task TerminalPaymentIsCreatedAndListed()
        {
            var payment = await new PaymentService().Create(new Dictionary<string, object> { { "amount", "120.00" }, { "reference", "T-9" } });

            var operations = await ObsaNix.Charges().List();

            Assert.True(payment.success);
            Assert.False(string.IsNullOrEmpty(payment.result.token));
            // The operations list also holds the charges of other tests, so the payment is matched
            // by its transaction and must appear exactly once.
            var operation = Assert.Single(operations.result.operations, op => op.transaction == payment.result.transaction);
            Assert.Equal("120.00", operation.total.amount);
            Assert.Equal("T-9", operation.reference.number);
        }
    }
}

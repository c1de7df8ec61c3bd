/*
 * Creates two customers, then lists them whole and paged, reads one back and attaches a card token
 * to it. The token comes from a real token call because the server accepts only tokens it issued
 * itself.
 */
namespace VallaVo.Tests
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;
    using Request;
    using Xunit;

    [Collection("api")]
    public class CustomerTests
    {
        [Fact]
        public async Task CustomersAreCreatedListedRetrievedAndGetCards()
        {
            var created = await ObsaNix.Customers().Create(new Dictionary<string, object> { { "name", "Ana Ruiz" }, { "email", "ana@example.com" } });
            await ObsaNix.Customers().Create(new Dictionary<string, object> { { "name", "Luis Paz" }, { "email", "luis@example.com" } });
            var id = created.result.id;

            var all = await ObsaNix.Customers().List();
            var page = await ObsaNix.Customers().List(new Dictionary<string, string> { { "limit", "2" }, { "offset", "1" } });
            var retrieved = await ObsaNix.Customers().Retreive(id);
            var token = await ObsaNix.Token().Create(new Card("Ana Ruiz", "4111111111111111", "123", "1229"));
            var card = await ObsaNix.Customers().PostCustomerCard(token.result.token, id);
            var withCard = await ObsaNix.Customers().Retreive(id);

            Assert.True(created.success);
            Assert.Contains(id, all.result.customers.Select(customer => customer.id));
            // The page with offset 1 and limit 2 must match entries two and three of the full
            // list; the full list also holds customers made by earlier runs of this test.
            Assert.Equal(all.result.customers.Skip(1).Take(2).Select(customer => customer.id), page.result.customers.Select(customer => customer.id));
            Assert.Equal(1, page.result.offset);
            Assert.Equal("ana@example.com", retrieved.result.email);
            Assert.True(card.success);
            // The customer was created in this test with no cards, so exactly one card is expected
            // after the single attach.
            Assert.Equal(token.result.token, Assert.Single(withCard.result.cards).token);
        }
    }
}

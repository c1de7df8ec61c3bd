/*
 * Runs the library's charge calls against the server that StandInFixture starts: card tokens,
 * charges created captured or authorized, capture, void, paged listing, retrieval and reversal.
 * All test classes in the "api" collection share one server whose operations list only grows, so
 * each test finds its own charges by their transaction instead of by position or count.
 */
namespace VallaVo.Tests
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;
    using Request;
    using Xunit;

    [Collection("api")]
    public class ChargesTests
    {
        /// <summary>
        /// ErrorTests also uses this, removing "source" to get a missing-parameter case. With
        /// capture false the charge comes back authorized, which is the only status the server lets
        /// a later capture complete.
        /// </summary>
        internal static Dictionary<string, object> CardCharge(bool capture = true)
        {
            return new Dictionary<string, object>
            {
                { "amount", 150.00 },
                { "capture", capture },
                { "source", new Dictionary<string, object> { { "number", "4111111111111111" }, { "holder_name", "Ana Ruiz" }, { "cvv", "123" }, { "expiration", "1229" } } }
            };
        }

        [Fact]
        public async Task TokenCreatesCardToken()
        {
            var response = await ObsaNix.Token().Create(new Card("Ana Ruiz", "4111111111111111", "123", "1229"));

            Assert.True(response.success);
            Assert.False(string.IsNullOrEmpty(response.result.token));
        }

        [Fact]
        public async Task ChargeIsCapturedOrAuthorizedFromCardRecurrentOrToken()
        {
            var withMetadata = CardCharge();
            // The metadata is JSON text holding a newline and a tab; the test checks only that
            // such a charge is created and captured.
            withMetadata["metadata"] = "{\n\t\"order\": \"A-17\"\n}";
            var captured = await ObsaNix.Charges().Create(withMetadata);
            var authorized = await ObsaNix.Charges().Create(CardCharge(false));
            // "tok_1" was never issued by a token call, and only success is checked for this
            // charge and the recurrent one.
            var recurrent = await ObsaNix.Charges().Create(new Dictionary<string, object> { { "amount", 99 }, { "source", "rec_card_1" } });
            var token = await ObsaNix.Charges().Create(new Dictionary<string, object> { { "token", "tok_1" }, { "amount", 99 } });

            Assert.True(captured.success);
            Assert.Equal("captured", captured.result.status);
            Assert.False(string.IsNullOrEmpty(captured.result.transaction));
            Assert.Equal("authorized", authorized.result.status);
            Assert.True(recurrent.success);
            Assert.True(token.success);
        }

        [Fact]
        public async Task CaptureCapturesAnAuthorizedCharge()
        {
            var charge = await ObsaNix.Charges().Create(CardCharge(false));

            // The server writes the captured amount with two decimals in the invariant culture, so
            // 80.5f comes back as "80.50" and 42.25 as "42.25".
            var response = await ObsaNix.Charges().Capture(charge.result.transaction, new ChargesCaptureRequest { amount = 80.5f, reference = "R-80" });
            var authorized = await ObsaNix.Charges().Create(CardCharge(false));
            var fromDictionary = await ObsaNix.Charges().Capture(new Dictionary<string, object> { { "transaction", authorized.result.transaction }, { "amount", 42.25 }, { "reference", "R-42" } });

            Assert.True(response.success);
            Assert.Equal("captured", response.result.status);
            Assert.Equal("80.50", response.result.total.amount);
            Assert.Equal("R-80", response.result.reference.number);
            // Capture updates the authorized operation in place, so the transaction id stays the
            // same and no new operation is added.
            Assert.Equal(authorized.result.transaction, fromDictionary.result.transaction);
            Assert.Equal("captured", fromDictionary.result.status);
            Assert.Equal("42.25", fromDictionary.result.total.amount);
            Assert.Equal("R-42", fromDictionary.result.reference.number);
        }

        [Fact]
        public async Task VoidVoidsACharge()
        {
            var charge = await ObsaNix.Charges().Create(CardCharge());

            var response = await ObsaNix.Charges().Void(charge.result.transaction);

            Assert.True(response.success);
            // The operation is read back so the status is checked as stored on the server, not as
            // echoed by the void reply.
            Assert.Equal("void", (await ObsaNix.Charges().Retreive(charge.result.transaction)).result.status);
        }

        [Fact]
        public async Task OperationsAreListedPagedAndRetrieved()
        {
            var first = await ObsaNix.Charges().Create(CardCharge());
            var second = await ObsaNix.Charges().Create(CardCharge());

            var all = await ObsaNix.Charges().List();
            // xUnit runs the tests of one collection one at a time, so no operation is added
            // between the two List calls. With five operations, limit 2 and offset 1 give the
            // second and third, while total stays 5 because it counts the whole list.
            var page = await ObsaNix.Charges().List(new Dictionary<string, string> { { "limit", "2" }, { "offset", "1" } });
            var retrieved = await ObsaNix.Charges().Retreive(second.result.transaction);

            var transactions = all.result.operations.Select(operation => operation.transaction).ToList();
            Assert.Contains(first.result.transaction, transactions);
            Assert.Contains(second.result.transaction, transactions);
            Assert.Equal(all.result.total, page.result.total);
            Assert.Equal(transactions.Skip(1).Take(2), page.result.operations.Select(operation => operation.transaction));
            Assert.Equal(second.result.transaction, retrieved.result.transaction);
        }

        [Fact]
        public async Task ReversalReversesACapturedCharge()
        {
            // The charge is created with capture true, because the server refuses to reverse an
            // operation whose status is not captured.
            var charge = await ObsaNix.Charges().Create(CardCharge());

            var response = await ObsaNix.Charges().Reversal(charge.result.transaction);

            Assert.True(response.success);
            Assert.Equal("reversed", (await ObsaNix.Charges().Retreive(charge.result.transaction)).result.status);
        }
    }
}

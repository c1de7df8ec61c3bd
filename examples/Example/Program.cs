/*
 * Stores the API base, key and secret from the command line in static settings, then awaits a
 * fixed sequence of calls: create a customer, tokenize card details, attach that token to the
 * customer, create a charge and list charges. Each step's response goes through Print.
 */
namespace VallaVo
{
    using System;
    using System.Collections.Generic;
    using System.Threading.Tasks;
    using Request;
    using Response;

    class Program
    {
        static async Task Main(string[] args)
        {
            // Fewer than three arguments throws IndexOutOfRangeException here.
            ObsaNix.ApiBase = args[0];
            ObsaNix.ApiKey = args[1];
            ObsaNix.ApiSecret = args[2];

            var customer = await ObsaNix.Customers().Create(new Dictionary<string, object> { { "name", "Ana Ruiz" }, { "email", "ana@example.com" } });
            Print("customer", customer, customer.result?.id);

            var token = await ObsaNix.Token().Create(new Card("Ana Ruiz", "4111111111111111", "123", "1229"));
            Print("token", token, token.result?.token);

            // If an earlier step failed, its result is null and null is passed on.
            var card = await ObsaNix.Customers().PostCustomerCard(token.result?.token, customer.result?.id);
            Print("customer card", card, card.result?.token);

            var charge = await ObsaNix.Charges().Create(new Dictionary<string, object>
            {
                { "amount", 150.00 },
                { "description", "Example charge" },
                { "source", new Dictionary<string, object> { { "number", "4111111111111111" }, { "holder_name", "Ana Ruiz" }, { "cvv", "123" }, { "expiration", "1229" } } }
            });
            Print("charge", charge, charge.result?.transaction + " " + charge.result?.status);

            var operations = await ObsaNix.Charges().List();
            Print("operations", operations, operations.result?.total.ToString());
            // The empty-list fallback makes the loop run zero times when listing failed.
            foreach (var operation in operations.result?.operations ?? new List<Operation>())
            {
                Console.WriteLine("  " + operation.transaction + " " + operation.status);
            }
        }

        static void Print(string what, Response.Response response, string result)
        {
            // Shows the given result on success, otherwise the error code plus its message, or its
            // description when the message is null.
            Console.WriteLine(what + ": success=" + response.success + (response.success ? " " + result : " error=" + response.error?.code + " " + (response.error?.message ?? response.error?.description)));
        }
    }
}

/*
 * Fetches a single operation: the transaction id is appended as a path segment and the GET reply
 * is deserialized into ChargesResponse.
 */
namespace VallaVo
{
    using System;
    using System.Threading.Tasks;
    using Response;

    class ChargesRetreive : Client<ChargesResponse>
    {
        public const string URI = "/operations";
        public async Task<ChargesResponse> Retreive(string transaction)
        {
            var requestUrl = CreateRequest(URI) + "/" + transaction;
            return await MakeGetRequest(requestUrl);

        }

    }
}

/*
 * Lists operations with a GET to the operations path. Each dictionary entry becomes a query pair,
 * built by Client.CreateRequest.
 */
namespace VallaVo
{
    using System;
    using System.Collections.Generic;
    using System.Threading.Tasks;
    using Response;

    class ChargesList : Client<ChargesListResponse>
    {

        public const string URI = "/operations";

        public async Task<ChargesListResponse> List(Dictionary<string, string> parameters)
        {
            var requestUrl = CreateRequest(URI,parameters);
            return await MakeGetRequest(requestUrl);

        }

    }
}

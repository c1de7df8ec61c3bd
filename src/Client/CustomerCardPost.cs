/*
 * Adds a card token to a customer by sending a POST with a one-field JSON body to that customer's
 * cards path.
 */
using System;
using VallaVo.Response;
using System.Threading.Tasks;
namespace VallaVo
{
    class CustomerCardPost : Client<CustomerCardResponse>
    {
        public const string URI = "/customer";

        public async Task<CustomerCardResponse> Post(string token, string id)
        {
            // For id "c1" this is the CreateRequest("/customer") result followed by "/c1/cards".
            string requestUrl = CreateRequest(URI) + "/" + id + "/cards";
            string json = "{\"token\":\"" + token + "\"}";
            return await MakePostRequest(requestUrl, json);
        }
    }
}

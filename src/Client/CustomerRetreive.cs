/*
 * Fetches one customer by id with a GET request to the customer path, followed by "/" and the id.
 */
using System;
using System.Threading.Tasks;
using VallaVo.Response;

namespace VallaVo
{
    class CustomerRetreive : Client<CustomerResponse>
    {
        public const string URI = "/customer";

        public CustomerRetreive()
        {
        }

        public async Task<CustomerResponse> Retreive(string id)
        {
            string requestUrl = CreateRequest(URI) + "/" + id;
            return await MakeGetRequest(requestUrl);
        }
    }
}

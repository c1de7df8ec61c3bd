/*
 * Sends a GET to the order endpoint with no paging parameters and returns the parsed
 * OrderListResponse.
 */
using System.Threading.Tasks;
using VallaVo.Response;

namespace VallaVo
{
    class GetOrderList : Client<OrderListResponse>
    {
        public const string URI = "/order";

        public GetOrderList()
        {
        }
        public async Task<OrderListResponse> Get()
        {
            string requestUrl = CreateRequest(URI);
            return await MakeGetRequest(requestUrl);

        }
    }
}

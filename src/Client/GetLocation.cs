/*
 * Sends a GET to the location endpoint through the base Client and returns the parsed
 * LocationResponse.
 */
using System.Threading.Tasks;
using VallaVo.Response;
namespace VallaVo
{
    class GetLocation : Client<LocationResponse>
    {
        public const string URI = "/location";

        public GetLocation()
        {
        }
        public async Task<LocationResponse> Get()
        {            
            string requestUrl = CreateRequest(URI);
            return await MakeGetRequest(requestUrl);

        }
    }
}

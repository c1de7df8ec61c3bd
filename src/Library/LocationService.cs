/*
 * Each Get call builds a new GetLocation client and returns its awaited result.
 */
using System.Threading.Tasks;
using VallaVo.Response;
namespace VallaVo
{
    public class LocationService
    {
        public async Task<LocationResponse> Get()
        {
            GetLocation getLocation = new GetLocation();
            return await getLocation.Get();
        }
    }
}

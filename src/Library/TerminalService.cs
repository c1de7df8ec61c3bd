/*
 * Each Get call creates a new GetTerminal client and returns its awaited TerminalResponse.
 */
using System.Threading.Tasks;
using VallaVo.Response;
namespace VallaVo
{
    public class TerminalService
    {
        public async Task<TerminalResponse> Get()
        {
            GetTerminal getTerminal = new GetTerminal();
            return await getTerminal.Get();
        }
    }
}

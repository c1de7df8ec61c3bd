/*
 * Sends a GET to the terminal endpoint through the base Client and returns the parsed
 * TerminalResponse.
 */
using System;
using System.Threading.Tasks;
using VallaVo.Response;
namespace VallaVo
{
    class GetTerminal : Client<TerminalResponse>
    {
        public const string URI = "/terminal";

        public GetTerminal()
        {
        }
        public async Task<TerminalResponse> Get()
        {
            string requestUrl = CreateRequest(URI);
            return await MakeGetRequest(requestUrl);

        }
    }
}

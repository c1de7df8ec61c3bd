/*
 * Requests a reversal by sending a GET to the apply-reversal path with the id appended, and
 * returns the generic Response.
 */
namespace VallaVo
{

    using System;
    using System.Threading.Tasks;

    using Response;
    class ChargesReversal : Client<Response.Response>
    {
        public const string URI = "/operations/apply-reversal";
        public async Task<Response.Response> ApplyReversal(String id)
        {
            var requestUrl = CreateRequest(URI) + "/" + id;

            return await MakeGetRequest(requestUrl);

        }

    }
}

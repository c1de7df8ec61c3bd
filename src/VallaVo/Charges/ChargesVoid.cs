/*
 * Voids a card payment by putting the id into the void path, sending a DELETE with no body and
 * returning the generic Response.
 */
namespace VallaVo
{

    using System;
    using System.Threading.Tasks;

    using Response;
    class ChargesVoid : Client<Response.Response>
    {
        public const string URI = "/payment/card/{id}/void";
        public async Task<Response.Response> Void(String id)
        {
            var requestUrl = CreateRequest(URI.Replace("{id}", id));

            return await MakeDeleteRequest(requestUrl);
        }
    }

    
}

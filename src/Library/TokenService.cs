/*
 * Turns a Card into a token by delegating to a new TokenCreate client on every Create call.
 */
using System;
using System.Threading.Tasks;
using VallaVo.Request;
using VallaVo.Response;

namespace VallaVo
{
    public class TokenService
    {
        public async Task<TokenResponse> Create(Card card)
        {
            TokenCreate tokenCreate = new TokenCreate();
            return await tokenCreate.Create(card);
        }
    }
}

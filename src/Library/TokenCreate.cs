/*
 * Creates a card token with two layers of encryption. The card's JSON is encrypted by
 * AESEncryption under a key obtained from getRandomKey on each call, and that key is itself
 * encrypted by RsaEncryptWithPublic. Both ciphertexts are then posted together as a TokenRequest
 * to the token endpoint.
 */
using VallaVo.Util;
using System;
using System.Threading.Tasks;
using VallaVo.Request;
using VallaVo.Response;

namespace VallaVo
{
    class TokenCreate : Client<TokenResponse>
    {
        public const string URI = "/token";

        public TokenCreate()
        {
        }

        public async Task<TokenResponse> Create(Card card)
        {
            #region Encrypt
            string data = SerializeJSon(card);
            CryptoService cryptoService = new CryptoService();
            string key = cryptoService.getRandomKey();
            string cryptText = cryptoService.AESEncryption(data, key);
            // The plain key is not put into the request; only its encrypted form is sent, next to
            // the encrypted card data.
            string cryptKey = cryptoService.RsaEncryptWithPublic(key);

            TokenRequest tokenRQ = new TokenRequest();
            tokenRQ.key = cryptKey;
            tokenRQ.data = cryptText;
            #endregion
            string json = SerializeJSon(tokenRQ);
            string requestUrl = CreateRequest(URI);

            //Result
            return await MakePostRequest(requestUrl, json, null);
        }
    }
}

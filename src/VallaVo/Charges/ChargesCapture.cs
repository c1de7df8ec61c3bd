/*
 * Captures an already authorized card charge: it puts the id into the capture path, posts the
 * serialized capture request, and turns the card-payment reply into a ChargesResponse. Only
 * success, error and the nested operation carry over.
 */
namespace VallaVo
{
    using System.Threading.Tasks;
    using Request;
    using Response;

    class ChargesCapture : Client<PaymentCardResponse>
    {
        public const string URI = "/payment/card/{id}/capture";

        public async Task<ChargesResponse> Capture(string id, ChargesCaptureRequest request)
        {
            var requestUrl = CreateRequest(URI.Replace("{id}", id));
            var json = SerializeJSon(request);
            var response = await MakePostRequest(requestUrl, json);

            if (response != null)
            {
                var finalResponse = new ChargesResponse();
                finalResponse.success = response.success;
                finalResponse.error = response.error;
                if (response.result != null)
                {
                    // Only the operation is taken from the result; a null result leaves
                    // finalResponse.result unset.
                    finalResponse.result = response.result.operation;
                    
                }


                return finalResponse;
            }
            else {
                return null;
            }

        }

    }

}

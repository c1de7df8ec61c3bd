using System.Collections.Generic;
using System.Threading.Tasks;
using VallaVo.Request;
using VallaVo.Response;
namespace VallaVo
{
    class CreatePayment : Client<PaymentResponse>
    {
        public const string URI = "/payment";

        public CreatePayment()
        {
        }

        /// <summary>
        /// Mapping runs first, so a missing amount throws before any JSON or URL is built.
        /// </summary>
        public async Task<PaymentResponse> postPayment(Dictionary<string, object> parameters)
        {
            PaymentRequest paymentRQ = MapToPayment(parameters);

            string json = SerializeJSon(paymentRQ);
            string requestUrl = CreateRequest(URI);

            //Result
            return await MakePostRequest(requestUrl, json);
        }

        private PaymentRequest MapToPayment(Dictionary<string, object> parameters)
        {
            PaymentRequest paymentRQ = new PaymentRequest();

            // Only amount is required; every other key falls back to a default below.
            if (!parameters.ContainsKey("amount"))
            {
                throw new InvalidParamException("amount is required ");
            }

            paymentRQ.external = new External()
            {
                transaction = parameters.ContainsKey("transaction") ? parameters["transaction"].ToString() : "",
                application_key = parameters.ContainsKey("application_key") ? parameters["application_key"].ToString() : ""

            };

            paymentRQ.reference = new Reference()
            {
                number = parameters.ContainsKey("reference") ? parameters["reference"].ToString() : "",
                description = parameters.ContainsKey("description") ? parameters["description"].ToString() : ""
            };

            paymentRQ.tip = new Price()
            {
                amount = parameters.ContainsKey("tip") ? parameters["tip"].ToString() : "0",
                currency = "MXN"
            };

            paymentRQ.total = new Price()
            {
                amount = parameters.ContainsKey("amount") ? parameters["amount"].ToString() : "0",
                currency = "MXN"
            };

            paymentRQ.origin = new Origin();
            // The device comes from ObsaNix.UserAgent, never from the caller's parameters.
            paymentRQ.origin.device = ObsaNix.UserAgent;
            // Each value goes through ToString(), so a key present with a null value throws
            // NullReferenceException.
            paymentRQ.origin.ip = parameters.ContainsKey("ip") ? parameters["ip"].ToString() : "0";
            paymentRQ.origin.location = new Location()
            {
                latitude = parameters.ContainsKey("latitude") ? parameters["latitude"].ToString() : "0.000000",
                longitude = parameters.ContainsKey("longitude") ? parameters["longitude"].ToString() : "0.00000"
            };

            return paymentRQ;
        }
    }
}

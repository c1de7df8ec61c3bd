/*
 * Public entry point for charge operations. Each method creates a new endpoint object, awaits its
 * single call and returns the result, so nothing is kept between calls.
 */
namespace VallaVo
{

    using Newtonsoft.Json;
    using Newtonsoft.Json.Linq;
    using Request;
    using Response;
    using Util;
    using System;
    using System.Collections.Generic;
    using System.Threading.Tasks;

    public class ChargesService
    {

        /// <summary>
        /// Mapping errors such as InvalidParamException reach the caller as exceptions. Network and
        /// HTTP failures come back as a response object from Client.
        /// </summary>
        public async Task<ChargesResponse> Create(Dictionary<string, object> parameters)
        {
            ChargesCreate chargeCreate = new ChargesCreate();
            return await chargeCreate.Create(parameters);
        }

        public async Task<ChargesResponse> Capture(string transaction, ChargesCaptureRequest request)
        {
            ChargesCapture chargeCapture = new ChargesCapture();
            return await chargeCapture.Capture(transaction, request);
        }


        public async Task<Response.Response> Void(String transaction)
        {
            ChargesVoid chargeVoid = new ChargesVoid();
            return await chargeVoid.Void(transaction);
        }
        /// <summary>
        /// "transaction" is required, and a missing key throws KeyNotFoundException. "amount" goes
        /// through Convert.ToSingle and defaults to 0; "reference" defaults to null.
        /// </summary>
        public async Task<ChargesResponse> Capture(Dictionary<string, object> parameters)
        {
            return await Capture(parameters["transaction"].ToString(), new ChargesCaptureRequest()
            {
                amount = parameters.ContainsKey("amount") ? Convert.ToSingle(parameters["amount"]) : 0,
                reference = parameters.ContainsKey("reference") ? parameters["reference"].ToString() : null
            });
        }

        public async Task<ChargesListResponse> List()
        {
            // An empty dictionary is passed, not null, so the URL still gets a "?" with no pairs
            // after it.
            return await List(new Dictionary<string, string>());
        }
        public async Task<ChargesListResponse> List(Dictionary<string, string> parameters)
        {
            ChargesList chargesList = new ChargesList();
            return await chargesList.List(parameters);
        }

        public async Task<ChargesResponse> Retreive(string transaction)
        {
            ChargesRetreive chargesRetreive = new ChargesRetreive();
            return await chargesRetreive.Retreive(transaction);
        }
        public async Task<Response.Response> Reversal(String transaction)
        {
            ChargesReversal chargesReversal = new ChargesReversal();
            return await chargesReversal.ApplyReversal(transaction);
        }

    }
}

/*
 * Builds a customer from a parameter dictionary and posts it as JSON to the customer endpoint
 * through the base Client, returning the parsed CustomerResponse. MapToCustomer checks the
 * required keys before any URL or body is built, so a missing key throws before a request is made.
 */
using VallaVo.Request;
using VallaVo.Response;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace VallaVo
{
    class CustomerCreate : Client<CustomerResponse>
    {
        public const string URI = "/customer";
        public async Task<CustomerResponse> Create(Dictionary<string, object> parameters)
        {
            CustomerRequest customerRQ = MapToCustomer(parameters);

            //Result
            string requestUrl = CreateRequest(URI);
            string json = SerializeJSon(customerRQ);
            return await MakePostRequest(requestUrl, json, null);
        }

        private CustomerRequest MapToCustomer(Dictionary<string, object> parameters)
        {
            // Only the presence of the keys is checked; a key holding null passes here but then
            // throws NullReferenceException at ToString below.
            if (!parameters.ContainsKey("name"))
            {
                throw new InvalidParamException("Name is required ");
            }

            if (!parameters.ContainsKey("email"))
            {
                throw new InvalidParamException("Email is required ");
            }

            CustomerRequest customer = new CustomerRequest
            {
                name = parameters["name"].ToString(),
                email = parameters["email"].ToString()
            };
            return customer;
        }
    }
}

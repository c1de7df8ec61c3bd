/*
 * Fetches the customer list from the customer endpoint, either unpaged or with limit and offset
 * appended as a query string. The paged overload first maps the dictionary into the nested
 * Parameters holder, which throws if either key is missing, and then builds the URL by string
 * concatenation.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using VallaVo.Response;

namespace VallaVo
{
    class CustomerList : Client<CustomerListResponse>
    {
        public const string URI = "/customer";

        public async Task<CustomerListResponse> List()
        {
            string requestUrl = CreateRequest(URI);
            return await MakeGetRequest(requestUrl);
        }

        public async Task<CustomerListResponse> List(Dictionary<string, string> parameters)
        {
            Parameters pars = MapToParameters(parameters);
            // Values are appended exactly as given; for example, limit "10" and offset "20" give
            // the base URL followed by ?limit=10&offset=20.
            string requestUrl = CreateRequest(URI) + "?limit=" + pars.Limit + "&offset=" + pars.Offset;
            return await MakeGetRequest(requestUrl);
        }

        private Parameters MapToParameters(Dictionary<string, string> parameters)
        {
            if (!parameters.ContainsKey("limit"))
            {
                throw new InvalidParamException("Limit is required ");
            }

            if (!parameters.ContainsKey("offset"))
            {
                throw new InvalidParamException("Offset is required ");
            }

            Parameters parameter = new Parameters
            {
                Limit = parameters["limit"],
                Offset = parameters["offset"]
            };
            return parameter;
        }

        class Parameters
        {
            public string Limit { get; set; }
            public string Offset { get; set; }
        }
    }
}

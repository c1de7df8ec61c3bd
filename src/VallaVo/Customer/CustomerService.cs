/*
 * Exposes customer operations through one class. Each method builds a new helper object for its
 * operation, awaits that helper's call and returns the result unchanged. The class keeps no state
 * between calls.
 */
namespace VallaVo
{
    using System.Collections.Generic;
    using System.Threading.Tasks;
    using Response;
    using Request;

    public class CustomerService
    {
       
        public async Task<CustomerResponse> Create(Dictionary<string, object> parameters)
        {

            CustomerCreate customerCreate = new CustomerCreate();
            return await customerCreate.Create(parameters);

        }


        /// <summary>
        /// This overload passes no parameters; the overload below forwards a string-to-string
        /// dictionary to the same helper type.
        /// </summary>
        public async Task<CustomerListResponse> List() {
            CustomerList customerList = new CustomerList();
            return await customerList.List();
        
        }
        public async Task<CustomerListResponse> List(Dictionary<string, string> parameters)
        {
            CustomerList customerList = new CustomerList();
            return await customerList.List(parameters);

        }

        public async Task<CustomerResponse> Retreive(string id)
        {
            CustomerRetreive customerRetreive = new CustomerRetreive();
            return await customerRetreive.Retreive(id);
        }

        /// <summary>
        /// Both arguments are forwarded in the same order: token first, then id.
        /// </summary>
        public async Task<CustomerCardResponse> PostCustomerCard(string token, string id)
        {
            CustomerCardPost cardPost = new CustomerCardPost();
            return await cardPost.Post(token,id);
        }

    }
}

/*
 * Acts as the public entry point for payments: each Create call builds a new CreatePayment and
 * passes the parameter dictionary straight to its postPayment.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using VallaVo.Response;
namespace VallaVo
{
    public class PaymentService
    {
        public async Task<PaymentResponse> Create(Dictionary<string, object> parameters)
        {
            CreatePayment createPayment = new CreatePayment();

            return await createPayment.postPayment(parameters);
        }
    }
}

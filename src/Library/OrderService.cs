/*
 * Public facade for orders in which every method creates a new client for each call and forwards
 * to it: GetOrderList for the list, and GetOrder to get, delete, post or put a single order. The
 * class holds no state between calls, so its methods need no call order.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using VallaVo.Response;
namespace VallaVo
{
    public class OrderService
    {
        public async Task<OrderListResponse> Get()
        {
            GetOrderList getOrder = new GetOrderList();
            return await getOrder.Get();
        }

        public async Task<OrderResponse> Get(string order)
        {
            GetOrder getOrder = new GetOrder();
            return await getOrder.Get(order);
        }

        public async Task<OrderResponse> Delete(string order)
        {
            GetOrder getOrder = new GetOrder();
            return await getOrder.Delete(order);
        }

        public async Task<OrderResponse> Post(Dictionary<string, object> orderParams)
        {
            GetOrder getOrder = new GetOrder();
            return await getOrder.Post(orderParams);
        }

        public async Task<OrderResponse> Put(Dictionary<string, object> orderParams)
        {
            GetOrder getOrder = new GetOrder();
            return await getOrder.Put(orderParams);
        }
    }
}

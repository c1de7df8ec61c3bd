/*
 * Wraps the order endpoint: Get and Delete address one order by appending its identifier to the
 * path, Post creates an order, and Put sends an order to the path of the id key. Post and Put
 * first turn a loosely typed dictionary into an Order with MapToOrder or MapToOrderPut. These
 * check the required keys, parse the numbers and convert the optional item and discount lists; the
 * result is then serialized to JSON and sent through the base Client's request helpers. Validation
 * runs before any request is sent, so a missing key aborts with InvalidParamException.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using VallaVo.Response;
using System;

namespace VallaVo
{
    class GetOrder : Client<OrderResponse>
    {
        public const string URI = "/order";

        public GetOrder()
        {
        }
        /// <summary>
        /// The identifier goes into the path as given; for example, "abc" gives the order URL
        /// followed by /abc.
        /// </summary>
        public async Task<OrderResponse> Get(string order)
        {
            string requestUrl = CreateRequest(URI) + "/" + order;
            return await MakeGetRequest(requestUrl);

        }

        /// <summary>
        /// The path carries no id here; the whole order built by MapToOrder travels in the JSON
        /// body.
        /// </summary>
        public async Task<OrderResponse> Post(Dictionary<string, object> orderParams)
        {
            string requestUrl = CreateRequest(URI);
            string json = SerializeJSon(MapToOrder(orderParams));
            return await MakePostRequest(requestUrl, json);

        }

        public async Task<OrderResponse> Put(Dictionary<string, object> orderParams)
        {
            // Mapping runs first, so a missing id throws InvalidParamException before the next
            // line reads parameters["id"], which would otherwise throw KeyNotFoundException.
            Order order = MapToOrderPut(orderParams);
            string requestUrl = CreateRequest(URI) + "/" + orderParams["id"].ToString(); 
            string json = SerializeJSon(order);
            return await MakePutRequest(requestUrl, json);
        }

        /// <summary>
        /// Uses the same URL shape as Get, with the identifier appended to the path.
        /// </summary>
        public async Task<OrderResponse> Delete(string order)
        {
            string requestUrl = CreateRequest(URI) + "/" + order;
            return await MakeDeleteRequest(requestUrl);
        }

        /// <summary>
        /// Checks the five required keys in this order and reports only the first one missing. Only
        /// key presence is tested, so a null value later throws at ToString.
        /// </summary>
        private Order MapToOrder(Dictionary<string, object> parameters)
        {

            if (!parameters.ContainsKey("location"))
            {
                throw new InvalidParamException("Location is requered");
            }
            if (!parameters.ContainsKey("area"))
            {
                throw new InvalidParamException("area is requered");
            }
            if (!parameters.ContainsKey("order_number"))
            {
                throw new InvalidParamException("order_number is requered");
            }
            if (!parameters.ContainsKey("order_table"))
            {
                throw new InvalidParamException("order_table is requered");
            }
            if (!parameters.ContainsKey("amount"))
            {
                throw new InvalidParamException("amount is requered");
            }

            // Every value is copied as a string except amount. For example, an amount given as int
            // 25 or as string "25" becomes decimal 25 through ToString and then decimal.Parse,
            // which follows the current culture's number format.
            Order order = new Order
            {
                location = parameters["location"].ToString(),
                area = parameters["area"].ToString(),
                order_number = parameters["order_number"].ToString(),
                order_table = parameters["order_table"].ToString(),
                amount = decimal.Parse(parameters["amount"].ToString())
            };

            // The items value must be a List of Dictionary<string, object>. The as cast yields
            // null for any other type, and the foreach then throws NullReferenceException.
            if (parameters.ContainsKey("items"))
            {
                List<Dictionary<string, object>> items = parameters["items"] as List<Dictionary<string, object>>;
                List<ItemPost> itemsToSend = new List<ItemPost>();
                // Each item needs the amount, description, quantity and unit_price keys, and a
                // missing one throws KeyNotFoundException. Quantity is parsed as int, so "2.5"
                // throws FormatException.
                foreach (Dictionary<string, object> item in items)
                {
                    itemsToSend.Add(
                       new ItemPost
                       {
                           amount = decimal.Parse(item["amount"].ToString()),
                           description = item["description"].ToString(),
                           quantity = int.Parse(item["quantity"].ToString()),
                           unit_price = decimal.Parse(item["unit_price"].ToString()),
                       }
                   );
                }
                // When the items key is absent, order.items is left at whatever the Order type
                // gives it by default.
                order.items = itemsToSend;
            }

            if (parameters.ContainsKey("discounts"))
            {
                // The same cast rule as for items applies: the value must be a List of
                // Dictionary<string, object>.
                List<Dictionary<string, object>> discounts = parameters["discounts"] as List<Dictionary<string, object>>;
                List<Discount> discountsToSend = new List<Discount>();
                foreach (Dictionary<string, object> discount in discounts)
                {
                    // A discount amount stays a string, unlike the order and item amounts, which
                    // are parsed to decimal.
                    discountsToSend.Add(
                       new Discount
                       {
                           amount = discount["amount"].ToString(),
                           description = discount["description"].ToString(),
                       }
                   );
                }
                order.discounts = discountsToSend;
            }

            return order;
        }



        /// <summary>
        /// Works like MapToOrder but also requires the id and status keys and copies them into the
        /// Order. Id is checked first, so it is the error reported when several keys are missing.
        /// </summary>
        private Order MapToOrderPut(Dictionary<string, object> parameters)
        {
            if (!parameters.ContainsKey("id"))
            {
                throw new InvalidParamException("id is requered");
            }
            if (!parameters.ContainsKey("location"))
            {
                throw new InvalidParamException("Location is requered");
            }
            if (!parameters.ContainsKey("area"))
            {
                throw new InvalidParamException("area is requered");
            }
            if (!parameters.ContainsKey("order_number"))
            {
                throw new InvalidParamException("order_number is requered");
            }
            if (!parameters.ContainsKey("order_table"))
            {
                throw new InvalidParamException("order_table is requered");
            }
            if (!parameters.ContainsKey("amount"))
            {
                throw new InvalidParamException("amount is requered");
            }
            if (!parameters.ContainsKey("status"))
            {
                throw new InvalidParamException("status is requered");
            }

            Order order = new Order
            {
                id = parameters["id"].ToString(),
                location = parameters["location"].ToString(),
                area = parameters["area"].ToString(),
                order_number = parameters["order_number"].ToString(),
                order_table = parameters["order_table"].ToString(),
                amount = decimal.Parse(parameters["amount"].ToString()),
                status = parameters["status"].ToString(),
            };

            // Items and discounts are converted exactly as in MapToOrder, with the same cast and
            // key rules.
            if (parameters.ContainsKey("items"))
            {
                List<Dictionary<string, object>> items = parameters["items"] as List<Dictionary<string, object>>;
                List<ItemPost> itemsToSend = new List<ItemPost>();
                foreach (Dictionary<string, object> item in items)
                {
                    itemsToSend.Add(
                       new ItemPost
                       {
                           amount = decimal.Parse(item["amount"].ToString()),
                           description = item["description"].ToString(),
                           quantity = int.Parse(item["quantity"].ToString()),
                           unit_price = decimal.Parse(item["unit_price"].ToString()),
                       }
                   );
                }
                order.items = itemsToSend;
            }

            if (parameters.ContainsKey("discounts"))
            {
                List<Dictionary<string, object>> discounts = parameters["discounts"] as List<Dictionary<string, object>>;
                List<Discount> discountsToSend = new List<Discount>();
                foreach (Dictionary<string, object> discount in discounts)
                {
                    discountsToSend.Add(
                       new Discount
                       {
                           amount = discount["amount"].ToString(),
                           description = discount["description"].ToString(),
                       }
                   );
                }
                order.discounts = discountsToSend;
            }

            return order;
        }
    }
}

/*
 * Data contracts for order replies: OrderResponse holds one Order and OrderListResponse holds a
 * list, both under a "result" key. Order carries money as decimal and its items as ItemPost
 * entries, while Item holds the same four keys as strings and Order does not refer to it.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace VallaVo.Response
{
    [DataContract]
    public class OrderResponse : Response
    {
        /// <summary>
        /// No Name is given, so the wire key is the property name "result", matching the other
        /// wrappers.
        /// </summary>
        [DataMember]
        public Order result { get; set; }        
    }

    [DataContract]
    public class OrderListResponse : Response
    {
        [DataMember]
        public List<Order> result { get; set; }        
    }


    [DataContract]
    public class Order
    {
        [DataMember(Name = "id")]
        public string id { get; set; }
        [DataMember(Name = "location")]
        public string location { get; set; }
        [DataMember(Name = "area")]
        public string area { get; set; }
        [DataMember(Name = "order_number")]
        public string order_number { get; set; }
        [DataMember(Name = "order_table")]
        public string order_table { get; set; }
        [DataMember(Name = "amount")]
        public decimal amount { get; set; }
        [DataMember(Name = "status")]
        public string status { get; set; }
        /// <summary>
        /// Items are typed as ItemPost, so quantity is read as an int and unit_price and amount as
        /// decimal.
        /// </summary>
        [DataMember(Name = "items")]
        public List<ItemPost> items { get; set; }
        [DataMember(Name = "discounts")]
        public List<Discount> discounts { get; set; }
    }

    /// <summary>
    /// Item mirrors ItemPost's keys but keeps every value as a string.
    /// </summary>
    [DataContract]
    public class Item
    {
        [DataMember(Name = "quantity")]
        public string quantity { get; set; }
        [DataMember(Name = "description")]
        public string description { get; set; }
        [DataMember(Name = "unit_price")]
        public string unit_price { get; set; }
        [DataMember(Name = "amount")]
        public string amount { get; set; }
    }
    [DataContract]
    public class ItemPost
    {
        [DataMember(Name = "quantity")]
        public int quantity { get; set; }
        [DataMember(Name = "description")]
        public string description { get; set; }
        [DataMember(Name = "unit_price")]
        public decimal unit_price { get; set; }
        [DataMember(Name = "amount")]
        public decimal amount { get; set; }
    }
}

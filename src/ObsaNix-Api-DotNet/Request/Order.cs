/*
 * Order contract with location, area, order number and table, a decimal total amount, and lists of
 * Item and Discount entries.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace VallaVo.Request
{
    [DataContract]
    public class Order
    {
        [DataMember(Name = "location")]
        public string location { get; set; }

        [DataMember(Name = "area")]
        public string area { get; set; }

        [DataMember(Name = "order_number")]
        public string order_number { get; set; }

        [DataMember(Name = "order_table")]
        public string order_table { get; set; }

        /// <summary>
        /// A decimal, while each Item amount is a string; nothing here sums the items into this
        /// total.
        /// </summary>
        [DataMember(Name = "amount")]
        public decimal amount { get; set; }

        /// <summary>
        /// Both lists are null until assigned, so they need a null check before iterating.
        /// </summary>
        [DataMember(Name = "items")]
        public List<Item> items { get; set; }

        [DataMember(Name = "discounts")]
        public List<Discount> discounts { get; set; }
    }
}

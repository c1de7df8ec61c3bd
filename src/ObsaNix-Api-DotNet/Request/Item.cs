/*
 * One order line with quantity, description, unit price and amount, all strings, so nothing here
 * checks that amount equals quantity times unit price.
 */
using System.Runtime.Serialization;

namespace VallaVo.Request
{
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
}

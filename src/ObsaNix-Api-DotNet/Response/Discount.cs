/*
 * Discount with a description and an amount held as a string, not a number.
 */
using System.Runtime.Serialization;

namespace VallaVo.Response
{
    [DataContract]
    public class Discount
    {
        [DataMember(Name = "description")]
        public string description { get; set; }

        [DataMember(Name = "amount")]
        public string amount { get; set; }
    }
}

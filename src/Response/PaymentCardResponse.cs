/*
 * Defines the data contract for a card payment reply: result holds an operation read from the JSON
 * field named recipe, plus a token string.
 */
using System.Runtime.Serialization;

namespace VallaVo.Response
{
    [DataContract]
    public class PaymentCardResponse : Response
    {
        [DataMember(Name = "result")]
        public PaymentCardResult result { get; set; }
    }

    [DataContract]
    public class PaymentCardResult
    {
        [DataMember(Name = "recipe")]
        public Operation operation { get; set; }
        [DataMember(Name = "token")]
        public string token { get; set; }
    }
}

/*
 * Payment reply contract: result carries a token and a transaction string, alongside the success
 * and error fields inherited from Response.
 */
using System.Runtime.Serialization;

namespace VallaVo.Response
{
    [DataContract]
    public class PaymentResponse : Response
    {
        [DataMember(Name = "result")]
        public PaymentResult result { get; set; }
    }
    [DataContract]
    public class PaymentResult
    {
        [DataMember(Name = "token")]
        public string token { get; set; }
        [DataMember(Name = "transaction")]
        public string transaction { get; set; }
    }
}

/*
 * Data contracts for charge results: ChargesResponse wraps a single Operation, and
 * ChargesListResponse wraps a ChargesResult holding a total and the list of operations. Operation
 * reuses the request-side Reference, Card and Price types, so changing those shapes affects both
 * directions.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace VallaVo.Response
{
    [DataContract]
    public class ChargesResponse : Response
    {
        [DataMember(Name = "result")]
        public Operation result { get; set; }
    }
    [DataContract]
    public class ChargesListResponse : Response
    {
        [DataMember(Name = "result")]
        public ChargesResult result { get; set; }
    }

    [DataContract]
    public class ChargesResult
    {
        /// <summary>
        /// Read as sent; it is not derived from operations.Count.
        /// </summary>
        [DataMember(Name = "total")]
        public int total { get; set; }
        [DataMember(Name = "operations")]
        public List<Operation> operations { get; set; }
    }

    [DataContract]
    public class Operation
    {
        [DataMember(Name = "transaction")]
        public string transaction { get; set; }
        [DataMember(Name = "timestamp")]
        public string timestamp { get; set; }
        [DataMember(Name = "payment_method")]
        public string payment_method { get; set; }
        [DataMember(Name = "authorization_code")]
        public string authorization_code { get; set; }
        [DataMember(Name = "status")]
        public string status { get; set; }
        [DataMember(Name = "reference")]
        public VallaVo.Request.Reference reference { get; set; }
        [DataMember(Name = "card")]
        public VallaVo.Request.Card card { get; set; }
        /// <summary>
        /// Here total is a Price object, unlike ChargesResult.total, which is an int count.
        /// </summary>
        [DataMember(Name = "total")]
        public VallaVo.Request.Price total { get; set; }
        [DataMember(Name = "type")]
        public string type { get; set; }
        [DataMember(Name = "url")]
        public string url { get; set; }   

    }
}

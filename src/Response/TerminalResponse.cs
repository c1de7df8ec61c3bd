/*
 * Terminal reply contract: result is an array of terminals, each described by id, label,
 * ip_address, port, status, uuid and location strings.
 */
using System.Runtime.Serialization;

namespace VallaVo.Response
{
    [DataContract]
    public class TerminalResponse : Response
    {
        [DataMember(Name = "result")]
        public TerminalResult[] result {get; set;}
    }
    [DataContract]
    public class TerminalResult
    {
        [DataMember(Name = "id")]
        public string id { get; set;}
        [DataMember(Name = "label")]
        public string label { get; set; }
        [DataMember(Name = "ip_address")]
        public string ip_address { get; set; }
        /// <summary>
        /// Port is kept as a string, so callers must parse it before using it as a number.
        /// </summary>
        [DataMember(Name = "port")]
        public string port { get; set; } 
        [DataMember(Name = "status")]
        public string status { get; set; } 
        [DataMember(Name = "uuid")]
        public string uuid { get; set; } 
        [DataMember(Name = "location")]
        public string location { get; set; }
    }
}

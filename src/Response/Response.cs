/*
 * Base reply shape inherited by each *Response wrapper: a success flag plus an error with code,
 * message and description strings.
 */
using System.Runtime.Serialization;

namespace VallaVo.Response
{
    [DataContract]
    public class Response
    {
        [DataMember(Name = "success")]
        public bool success { get; set; }
        /// <summary>
        /// When the JSON has no "error" key, this stays null.
        /// </summary>
        [DataMember(Name = "error")]
        public Error error { get; set; }
    }

    [DataContract]
    public class Error
    {
        [DataMember(Name = "code")]
        public string code { get; set; }
        [DataMember(Name = "message")]
        public string message { get; set; }
        [DataMember(Name = "description")]
        public string description { get; set; }
    }
}

/*
 * Location reply contract: result is an array of entries, each with id, name and status strings.
 */
using System.Runtime.Serialization;

namespace VallaVo.Response
{
    [DataContract]
    public class LocationResponse : Response
    {
        /// <summary>
        /// Deserialized as a fixed-size array rather than a List.
        /// </summary>
        [DataMember(Name = "result")]
        public LocationResult[] result {get; set;}
    }

    [DataContract]
    public class LocationResult
    {
        [DataMember(Name = "id")]
        public string id { get; set; }
        [DataMember(Name = "name")]
        public string name {get; set;}
        [DataMember(Name = "status")]
        public string status { get; set; }
    }
}

/*
 * Card details carried as plain strings, with wire names matching the property names. A card can
 * be built empty and filled property by property, or built through the four-argument constructor.
 */
using System;
using System.Runtime.Serialization;

namespace VallaVo.Request
{
    [DataContract]
    public class Card
    {
        /// <summary>
        /// Leaves every field null.
        /// </summary>
        public Card()
        {
        }

        /// <summary>
        /// Sets only holder_name, number, cvv and expiration; type, raw, exp_month, exp_year and
        /// label stay null until assigned.
        /// </summary>
        public Card(String holder_name, String number, String cvv, String expiration)
        {
            this.holder_name = holder_name;
            this.number = number;
            this.cvv = cvv;
            this.expiration = expiration;
        }

        [DataMember(Name = "holder_name")]
        public String holder_name { set; get; }

        [DataMember(Name = "type")]
        public String type { set; get; }

        [DataMember(Name = "number")]
        public String number { set; get; }

        [DataMember(Name = "raw")]
        public String raw { set; get; }

        /// <summary>
        /// Stored separately from exp_month and exp_year; nothing here derives one from the others
        /// or keeps them consistent.
        /// </summary>
        [DataMember(Name = "expiration")]
        public String expiration { set; get; }

        [DataMember(Name = "exp_month")]
        public String exp_month { set; get; }

        [DataMember(Name = "exp_year")]
        public String exp_year { set; get; }

        [DataMember(Name = "cvv")]
        public String cvv { set; get; }

        [DataMember(Name = "label")]
        public String label { set; get; }
    }
}

/*
 * Holds process-wide static settings read by every Client request: credentials, live or sandbox
 * selection, base URL, API version and a user-agent JSON string. Its factory methods return a new
 * service object on each call. Because everything is static, a change affects all later requests
 * in the process.
 */
using System.Net.Cache;
using System;

namespace VallaVo
{
    public sealed class ObsaNix
    {

        public static string ApiKey { get; set; }

        public static string ApiSecret { get; set; }

        public static bool LiveMode { get; set; } = false;

        public const string ApiVersion = "v1";

        public const string SdkVersion = "0.1.2";


        private static string apiBase;

        public static string ApiBase
        {
            // An explicitly set base always wins. Otherwise LiveMode is checked on every read to
            // pick the live or sandbox host, so toggling it later still takes effect.
            get {return apiBase ?? ((LiveMode)? "https://api.obsanix.com/" : "https://sandbox-api.obsanix.com/"); }
            set { apiBase = value; }
        }

        public static string UserAgent
        {
            get
            {

                var hostName = Environment.MachineName;
                var operatingSystem = Environment.OSVersion.ToString();
                var runtimeVersion = Environment.Version.ToString();
                // Placeholders are filled by successive Replace calls, then every single quote
                // becomes a double quote, which yields JSON such as {"language":"C#",...}.
                return ("{'language':'{0}','version':'{1}', 'name':'{2}',  'sdk_version':'{3}', 'os_version':'{4}','api_version':'{5}'}")
                        .Replace("{0}", "C#")
                        .Replace("{1}", runtimeVersion)
                        .Replace("{2}", hostName)
                        .Replace("{3}", ObsaNix.SdkVersion)
                        .Replace("{4}", operatingSystem)
                        .Replace("{5}", ObsaNix.ApiVersion)
                        .Replace("'", "\"");

            }
        }

        public static ChargesService Charges()
        {
            return new ChargesService();
        }
        public static CustomerService Customers()
        {
            return new CustomerService();
        }
        public static TokenService Token()
        {
            return new TokenService();
        }
        
    }
}

/*
 * Generic base for the endpoint classes. It builds URLs from the static ObsaNix settings, sends
 * GET, POST, PUT or DELETE through HttpWebRequest, and reads the reply body into E with
 * DataContractJsonSerializer. Each send method uses Basic auth built from ApiKey:ApiSecret unless
 * a non-empty bearer token is passed as connection. Failures inside the send are caught and turned
 * into an E. An HTTP error's body is deserialized as is; with no response, a fixed JSON with
 * success false and error code CommunicationException is deserialized instead.
 */
namespace VallaVo
{
    using Newtonsoft.Json;
    using Newtonsoft.Json.Linq;
    using VallaVo.Request;
    using Response;
    using VallaVo.Util;
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Net;
    using System.Runtime.Serialization.Json;
    using System.Text;
    using System.Threading.Tasks;

     /// <summary>
     /// E is the single type used for success bodies, HTTP error bodies and the fallback error, so
     /// it must accept all three shapes.
     /// </summary>
     abstract class Client<E>
     {
        #region requests
        /// <summary>
        /// Passing null means no query string is added at all.
        /// </summary>
        protected string CreateRequest(string uri)
        {
            return CreateRequest(uri, null);

        }

        /// <summary>
        /// With uri "/operations" and {"limit":"10"} the result is ApiBase +
        /// "v1/operations?limit=10&amp;". Pairs are joined without URL encoding, and any non-null
        /// dictionary adds "?" even when empty.
        /// </summary>
        protected string CreateRequest(string uri, Dictionary<string,string> parameters)
        {

            var requestUrl = ObsaNix.ApiBase + ObsaNix.ApiVersion + uri;


            if (parameters != null)
            {
                requestUrl += "?";
                foreach (var param in parameters)
                {
                    requestUrl = requestUrl + param.Key + "=" + param.Value + "&";


                }
            }
            return requestUrl;



        }

        protected async Task<E> MakeGetRequest(string requestUrl)
        {

            return await MakeGetRequest(requestUrl, null);
        }
        /// <summary>
        /// A null or empty connection selects Basic credentials, and anything else is sent as a
        /// bearer token.
        /// </summary>
        protected async Task<E> MakeGetRequest(string requestUrl,string connection)
        {
            try
            {
               
                // This sets the protocol on the process-wide ServicePointManager, so it also
                // applies to every later request in the process.
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
               
                HttpWebRequest request = WebRequest.Create(requestUrl) as HttpWebRequest;
                string authorization;
                if (String.IsNullOrEmpty(connection)) {
                    // Unlike the POST and PUT paths, null credentials are not written back here;
                    // concatenation treats a null as empty, so the header comes out the same.
                    authorization = "Basic " + Base64Encode(ObsaNix.ApiKey + ":" + ObsaNix.ApiSecret);
                }
                else
                {
                    authorization = "Bearer " + connection;
                }
                request.Headers["Authorization"] = authorization;
                request.Headers["X-User-Agent"] = ObsaNix.UserAgent;
                request.Method = "GET";
                request.Accept = "application/json; charset=utf-8";
                request.ContentType = "application/json";
                // 25000 ms, so a server that doesn't answer within 25 seconds ends in a
                // WebException with no response, handled below.
                request.Timeout = 25000;
                WebResponse resp;
                try
                {
                    resp = await request.GetResponseAsync();
                    using (var streamReader = new StreamReader(resp.GetResponseStream()))
                    {
                        var result = streamReader.ReadToEnd();
                        

                        return DeserializeJSon(result);


                    }
                }
                catch (Exception e)
                {
                    
                    // Rethrown so that the outer catches classify it: a WebException yields the
                    // server's error body or the fallback, and anything else yields the fallback.
                    throw e;
                }
            }
            catch (WebException ex)
            {
                Console.WriteLine(ex.Message);
                // A timeout, refused connection or name lookup failure leaves no response body to
                // read, so the fixed CommunicationException JSON is deserialized instead.
                if (ex.Response == null)
                {
                    return DeserializeJSon("{\"success\":false,\"error\":{\"code\":\"CommunicationException\",\"description\":\"Hubo un problema al realizar la conexión con ObsaNix\"}}");
                }
                // HttpWebRequest throws WebException for non-success status codes with the
                // response attached. Its body is read and deserialized like a success reply, so
                // the server's error JSON reaches the caller as E.
                using (var streamReader = new StreamReader(ex.Response.GetResponseStream()))
                {
                    var result = streamReader.ReadToEnd();
                   
                    return DeserializeJSon(result);


                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);

                // A success body that fails to deserialize also ends up here, because it is
                // rethrown from the inner block, and is replaced by the fallback error.
                return DeserializeJSon("{\"success\":false,\"error\":{\"code\":\"CommunicationException\",\"description\":\"Hubo un problema al realizar la conexión con ObsaNix\"}}");
            }

        }

        protected async Task<E> MakePostRequest(string requestUrl,string json){

            return await MakePostRequest(requestUrl, json, null);
        }

        /// <summary>
        /// Same auth choice and error handling as MakeGetRequest, but it writes a JSON body and
        /// sets no timeout of its own.
        /// </summary>
        protected async Task<E> MakePostRequest(string requestUrl, string json ,string connection)
        {

            try
            {
               
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
                
                HttpWebRequest request = WebRequest.Create(requestUrl) as HttpWebRequest;
                string authorization;
                if (String.IsNullOrEmpty(connection))
                {
                    // These assignments change the shared static properties, so later requests on
                    // any path see "" instead of null.
                    if (ObsaNix.ApiKey == null) ObsaNix.ApiKey = "";
                    if (ObsaNix.ApiSecret == null) ObsaNix.ApiSecret = "";
                    authorization = "Basic " + Base64Encode(ObsaNix.ApiKey + ":" + ObsaNix.ApiSecret);
                }
                else {
                    authorization = "Bearer " + connection;
                }
                request.Headers["Authorization"] = authorization;
                request.Headers["X-User-Agent"] = ObsaNix.UserAgent;
                request.Method = "POST";
                request.Accept = "application/json";
                request.ContentType = "application/json";
                // Disposing the writer closes the request stream, so the whole body is sent before
                // the response is awaited. StreamWriter writes UTF-8 by default.
                using (var streamWriter = new StreamWriter(await request.GetRequestStreamAsync()))
                {
                    streamWriter.Write(json);
                }

                var resp = await request.GetResponseAsync();
                using (var streamReader = new StreamReader(resp.GetResponseStream()))
                {
                    var result = streamReader.ReadToEnd();
                    
                    return DeserializeJSon(result);


                }
                

            }

            catch (WebException ex)
            {
                Console.WriteLine(ex.Message);
                if (ex.Response == null)
                {
                    return DeserializeJSon("{\"success\":false,\"error\":{\"code\":\"CommunicationException\",\"description\":\"Hubo un problema al realizar la conexión con ObsaNix\"}}");
                }
                using (var streamReader = new StreamReader(ex.Response.GetResponseStream()))
                {
                    var result = streamReader.ReadToEnd();
                    
                    return DeserializeJSon(result);


                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);

                return DeserializeJSon("{\"success\":false,\"error\":{\"code\":\"CommunicationException\",\"description\":\"Hubo un problema al realizar la conexión con ObsaNix\"}}");

            }
        }
        protected async Task<E> MakePutRequest(string requestUrl, string json)
        {

            return await MakePutRequest(requestUrl, json,null);
        }

        /// <summary>
        /// Same flow as MakePostRequest with method PUT; it does not set the TLS protocol itself
        /// and relies on whatever ServicePointManager already holds.
        /// </summary>
        protected async Task<E> MakePutRequest(string requestUrl, string json,string connection)
        {

            try
            {
                HttpWebRequest request = WebRequest.Create(requestUrl) as HttpWebRequest;
                string authorization;
                if (String.IsNullOrEmpty(connection))
                {
                    if (ObsaNix.ApiKey == null) ObsaNix.ApiKey = "";
                    if (ObsaNix.ApiSecret == null) ObsaNix.ApiSecret = "";
                    authorization = "Basic "+Base64Encode(ObsaNix.ApiKey + ":" + ObsaNix.ApiSecret);
                }
                else
                {
                    authorization = "Bearer " + connection;
                }
                request.Headers["Authorization"] = authorization;
                request.Headers["X-User-Agent"] = ObsaNix.UserAgent;
                request.Method = "PUT";
                request.Accept = "application/json";
                request.ContentType = "application/json";
                using (var streamWriter = new StreamWriter(await request.GetRequestStreamAsync()))
                {
                    streamWriter.Write(json);
                }

                var resp = await request.GetResponseAsync();
                using (var streamReader = new StreamReader(resp.GetResponseStream()))
                {
                    var result = streamReader.ReadToEnd();
                    
                    return DeserializeJSon(result);


                }
            }

            catch (WebException ex)
            {
                Console.WriteLine(ex.Message);
                if (ex.Response == null)
                {
                    return DeserializeJSon("{\"success\":false,\"error\":{\"code\":\"CommunicationException\",\"description\":\"Hubo un problema al realizar la conexión con ObsaNix\"}}");
                }
                using (var streamReader = new StreamReader(ex.Response.GetResponseStream()))
                {
                    var result = streamReader.ReadToEnd();
                    
                    return DeserializeJSon(result);


                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                return DeserializeJSon("{\"success\":false,\"error\":{\"code\":\"CommunicationException\",\"description\":\"Hubo un problema al realizar la conexión con ObsaNix\"}}");

            }
        }

        protected async Task<E> MakeDeleteRequest(string requestUrl)
        {

            return await MakeDeleteRequest(requestUrl, null);
        }
        /// <summary>
        /// Sends DELETE with no body and the same 25-second timeout as GET. Error handling matches
        /// the other send methods.
        /// </summary>
        protected async Task<E> MakeDeleteRequest(string requestUrl ,string connection)
        {

            try
            {
                HttpWebRequest request = WebRequest.Create(requestUrl) as HttpWebRequest;
                string authorization;
                if (String.IsNullOrEmpty(connection))
                {
                    authorization = "Basic " + Base64Encode(ObsaNix.ApiKey + ":" + ObsaNix.ApiSecret);
                }
                else
                {
                    authorization = "Bearer " + connection;
                }
                request.Headers["Authorization"] = authorization;

                request.Headers["X-User-Agent"] = ObsaNix.UserAgent;
                request.Method = "DELETE";
                request.Accept = "application/json; charset=utf-8";
                request.ContentType = "application/json";
                request.Timeout = 25000;

               
                var resp = await request.GetResponseAsync();
                using (var streamReader = new StreamReader(resp.GetResponseStream()))
                {
                    var result = streamReader.ReadToEnd();
                   
                    return DeserializeJSon(result);


                }
            }
            catch (WebException ex)
            {
                Console.WriteLine(ex.Message);
                if (ex.Response == null)
                {
                    return DeserializeJSon("{\"success\":false,\"error\":{\"code\":\"CommunicationException\",\"description\":\"Hubo un problema al realizar la conexión con ObsaNix\"}}");
                }
                using (var streamReader = new StreamReader(ex.Response.GetResponseStream()))
                {
                    var result = streamReader.ReadToEnd();
                    
                    return DeserializeJSon(result);


                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                return DeserializeJSon("{\"success\":false,\"error\":{\"code\":\"CommunicationException\",\"description\":\"Hubo un problema al realizar la conexión con ObsaNix\"}}");

            }
        }


        /// <summary>
        /// The text is encoded as UTF-8 and read into E by DataContractJsonSerializer, which throws
        /// on malformed or mismatched JSON.
        /// </summary>
        protected E DeserializeJSon(string jsonString)
        {

            DataContractJsonSerializer deserializer = new DataContractJsonSerializer(typeof(E));
            MemoryStream ms = new MemoryStream(Encoding.UTF8.GetBytes(jsonString));
            return (E)deserializer.ReadObject(ms);

        }

        /// <summary>
        /// The stream is rewound to position 0 before reading; without that, ReadToEnd would start
        /// at the end and return an empty string. The reader's default UTF-8 matches the
        /// serializer's output.
        /// </summary>
        public static string SerializeJSon<T>(T t)
        {
            MemoryStream ms = new MemoryStream();
            DataContractJsonSerializer serializer = new DataContractJsonSerializer(typeof(T));
            serializer.WriteObject(ms, t);
            ms.Position = 0;
            StreamReader sr = new StreamReader(ms);
            return sr.ReadToEnd();
        }
        #endregion

        #region base64
        /// <summary>
        /// Encodes the UTF-8 bytes as Base64 for the Basic header: "k:s" becomes "azpz".
        /// </summary>
        public string Base64Encode(string plainText)
        {
            var plainTextBytes = System.Text.Encoding.UTF8.GetBytes(plainText);
            return System.Convert.ToBase64String(plainTextBytes);
        }

        #endregion
    }
}

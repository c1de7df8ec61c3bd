/*
 * Builds and sends a card charge from a loose dictionary. The dictionary is checked and mapped
 * into a ChargeCreateRequest, serialized, and merged with any entries outside a fixed known-key
 * list. The merged JSON is encrypted with a fresh random key through CryptoService, and that key
 * is encrypted through RsaEncryptWithPublic. Both ciphertexts go into a PaymentCardRequest, whose
 * metadata marker is then swapped for the raw metadata text. A capture value of false routes the
 * post to the authorize path, and the reply's operation, or a new Operation carrying the returned
 * token, becomes the ChargesResponse.
 */
namespace VallaVo
{
    using Newtonsoft.Json;
    using Newtonsoft.Json.Linq;
    using Request;
    using Response;
    using Util;
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Threading.Tasks;

    class ChargesCreate : Client<PaymentCardResponse>
    {

        public const string URI = "/payment/card";

        private Dictionary<string,object> RemoveObsaNixKeys(Dictionary<string, object> parameters)
        {
            var clone = new Dictionary<string, object>(parameters);

            var possibleKeys = new[] { "reference", "description", "amount", "latitude", "longitude","connect_account","connect_type","connect_fees","source", "cvv", "holder_name", "expiration", "number", "type", "metadata" };
            foreach (var key in possibleKeys)
            {
                clone.Remove(key);

            }
            return clone;

            
        }

        /// <summary>
        /// The first argument must parse as a JSON object ("{}" is enough). Json.NET Merge lets a
        /// leftover value replace a typed property of the same name, merges nested objects, appends
        /// arrays because of Concat, and by default skips null leftovers. The result is compact
        /// text.
        /// </summary>
        private string ConcatJsonAndDictionary(string json, Dictionary<string, object> parameters)
        {
            var regularParams = RemoveObsaNixKeys(parameters);
            string jsonString = JsonConvert.SerializeObject(regularParams, Newtonsoft.Json.Formatting.Indented);
            
            JObject objectJson = JObject.Parse(json);
            JObject returnObject = JObject.Parse(jsonString);

            var mergeSettings = new JsonMergeSettings
           {
               MergeArrayHandling = MergeArrayHandling.Concat

           };
        
            objectJson.Merge(returnObject,mergeSettings);


            string returnString = objectJson.ToString(Newtonsoft.Json.Formatting.None);
            return returnString;
        }


        /// <summary>
        /// Exceptions from mapping, such as InvalidParamException for a missing amount or source,
        /// are written to Debug output and rethrown to the caller.
        /// </summary>
        public async Task<ChargesResponse> Create(Dictionary<string, object> parameters)
        {

            try {
                var data = string.Empty;
                ChargeCreateRequest cardPaymentRQ = MapToCardPayment(parameters);

                // With a "token" key the mapped request is empty and is not serialized, so the
                // encrypted body holds only the leftover entries, including token itself.
                if (parameters.ContainsKey("token"))
                {
                    data = "{}";
                }
                else
                {
                    data = SerializeJSon(cardPaymentRQ);
                }
                Debug.WriteLine("-------------------Create");

                data = ConcatJsonAndDictionary(data, parameters);

                var cryptoService = new CryptoService();

                // A new key is drawn on every call, and the same key value goes to both encryption
                // steps, so the two ciphertexts stay paired.
                string key = cryptoService.getRandomKey();

                Debug.WriteLine("-------------------GUID EN CHARGES");


                string cryptText = cryptoService.AESEncryption(data, key);


                string cryptKey = cryptoService.RsaEncryptWithPublic(key);

                PaymentCardRequest paymentCardRQ = new PaymentCardRequest();

                paymentCardRQ.key = cryptKey;
                paymentCardRQ.data = cryptText;


               
                // The marker makes the serializer write metadata as a quoted string that can be
                // found in the JSON text afterwards.
                if (parameters.ContainsKey("metadata"))
                {
                    paymentCardRQ.metadata = "%MTD%";
                }
                Debug.WriteLine("-------------------termina llaves");
                var json = SerializeJSon(paymentCardRQ);

                if (parameters.ContainsKey("metadata"))
                {
                    // The quoted marker is swapped for the value's ToString text with tabs and
                    // newlines removed, so it lands unquoted. The text must already be JSON, e.g.
                    // a JObject's ToString.
                    string metadata = parameters["metadata"].ToString().Replace("\t", "").Replace("\n", "");
                    json = json.Replace("\"%MTD%\"", metadata);
                }
               
                var finalUri = URI;
                // Only a boxed bool false matches; the string "false" or any other value keeps the
                // plain capture path.
                if (parameters.ContainsKey("capture") && parameters["capture"].Equals(false))
                {
                    finalUri = finalUri + "/authorize";
                }
                var requestUrl = CreateRequest(finalUri);
                Debug.WriteLine("-------------------Post");
                var response = await MakePostRequest(requestUrl, json);


                if (response != null)
                {
                    var finalResponse = new ChargesResponse();
                    finalResponse.success = response.success;
                    finalResponse.error = response.error;
                    if (response.result != null)
                    {
                        finalResponse.result = response.result.operation;
                        // When the result has no operation, a new Operation is built with the
                        // reply's token as its transaction, so callers still get an identifier.
                        if (response.result.operation == null)
                        {
                            finalResponse.result = new Operation();
                            finalResponse.result.transaction = response.result.token;
                        }
                    }


                    return finalResponse;


                }
                else
                {
                    return null;
                }

            }
            catch (Exception e) {
                Debug.WriteLine(e.Message);
                throw e;
            }

        }


        /// <summary>
        /// Same flow as the single-argument Create, except that it always serializes the mapped
        /// request and has no catch block. A "token" key therefore sends a serialized empty
        /// ChargeCreateRequest instead of "{}", and exceptions surface without Debug logging.
        /// </summary>
        public async Task<ChargesResponse> Create(Dictionary<string, object> parameters, bool disperse)
        {
            

            ChargeCreateRequest cardPaymentRQ = MapToCardPayment(parameters);
             
            var data = SerializeJSon(cardPaymentRQ);
            data = ConcatJsonAndDictionary(data, parameters);
            

            CryptoService cryptoService = new CryptoService();

            String key = cryptoService.getRandomKey();


            string cryptText = cryptoService.AESEncryption(data, key);


            string cryptKey = cryptoService.RsaEncryptWithPublic(key);

            PaymentCardRequest paymentCardRQ = new PaymentCardRequest();

            paymentCardRQ.key = cryptKey;
            paymentCardRQ.data = cryptText;

           

            if (parameters.ContainsKey("metadata"))
            {
                paymentCardRQ.metadata = "%MTD%";
            }
            
            var json = SerializeJSon(paymentCardRQ);
            if (parameters.ContainsKey("metadata"))
            {
                string metadata = parameters["metadata"].ToString().Replace("\t", "").Replace("\n", "");
                json = json.Replace("\"%MTD%\"", metadata);
            }

            var finalUri = URI;
            if (parameters.ContainsKey("capture") && parameters["capture"].Equals(false))
            {
                finalUri = finalUri + "/authorize";
            }
            var requestUrl = CreateRequest(finalUri);

            var response = await MakePostRequest(requestUrl, json);

            if (response != null)
            {
                var finalResponse = new ChargesResponse();
                finalResponse.success = response.success;
                finalResponse.error = response.error;
                if (response.result != null)
                {
                    finalResponse.result = response.result.operation;
                    if (response.result.operation == null)
                    {
                        finalResponse.result = new Operation();
                        finalResponse.result.transaction = response.result.token;
                    }
                }


                return finalResponse;


            }
            else
            {
                return null;
            }

            
        }

        /// <summary>
        /// With "token" present no checks run and an empty request is returned. Otherwise amount
        /// and source are required, and payment and total are mapped before MapToSource rejects a
        /// badly typed source.
        /// </summary>
        private ChargeCreateRequest MapToCardPayment(Dictionary<string, object> parameters)
        {
           
            if (parameters.ContainsKey("token")) {
               
               
                return new ChargeCreateRequest();

            } else {
               

                if (!parameters.ContainsKey("amount"))
                {
                    throw new InvalidParamException("amount is required ");
                }
               

                if (!parameters.ContainsKey("source"))
                {
                    throw new InvalidParamException("source is required ad should be Dictionary");
                }


                var cardPayment = new ChargeCreateRequest()
                {
                    payment = MapToPayment(parameters),
                    total = MapToPrice(parameters ),


                };
                MapToSource(cardPayment, parameters);
              return cardPayment;
            }
        }


        /// <summary>
        /// Missing keys get fixed defaults: reference "", description " ", ip "0", latitude
        /// "0.000000", longitude "0.00000", amount "0". Currency is always MXN and the tip is
        /// always 0.00. Values become text with ToString, so an amount of 150 becomes "150".
        /// </summary>
        private PaymentRequest MapToPayment(Dictionary<string, object> parameters)
        {
            PaymentRequest payment = new PaymentRequest();
            payment.external = new External()
            {
                transaction = " "
            };
            payment.reference = new Reference()
            {
                number = (parameters.ContainsKey("reference")) ? parameters["reference"].ToString() : "",
                description = (parameters.ContainsKey("description")) ? parameters["description"].ToString() : " "
            };
            payment.tip = new Price()
            {
                amount = "0.00",
                currency = "MXN"
            };
            payment.total = new Price()
            {
                amount = parameters.ContainsKey("amount") ? parameters["amount"].ToString() : "0",
                currency = "MXN"
            };
            payment.origin = new Origin();
            payment.origin.device = ObsaNix.UserAgent;
            payment.origin.ip = (parameters.ContainsKey("ip")) ? parameters["ip"].ToString() : "0";
            
            
            
            payment.origin.location = new Location()
            {
                latitude = (parameters.ContainsKey("latitude")) ? parameters["latitude"].ToString() : "0.000000",
                longitude = (parameters.ContainsKey("longitude")) ? parameters["longitude"].ToString() : "0.00000"
            };

            // Dispersal data is built only when "connect_account" is present; connect_type and
            // connect_fees are optional and are read only then.
            if (parameters.ContainsKey("connect_account")) {
                payment.disperse = new Disperse()
                {
                    user_affiliated = parameters["connect_account"].ToString()
                };
                if (parameters.ContainsKey("connect_type")) {
                    payment.disperse.type = parameters["connect_type"].ToString();
                }

                if (parameters.ContainsKey("connect_fees")) {


                    // connect_fees is read only as List<Dictionary<string, object>>. Each entry
                    // needs account, amount, reference and description keys, or the indexer throws
                    // KeyNotFoundException. Amount goes through Convert.ToDecimal, so a double
                    // 12.5 becomes 12.5m.
                    var connectFees = parameters["connect_fees"] as List<Dictionary<string, object>>;
                    List<DisperseUser> users = new List<DisperseUser>();
                    foreach (var item in connectFees) {

                        users.Add(new DisperseUser() { user = item["account"].ToString(), fee = Convert.ToDecimal(item["amount"]), reference = item["reference"].ToString(),description=item["description"].ToString() });
                    
                    
                    
                    }
                    payment.disperse.users = users.ToArray();
                
                }

            }
            return payment;
        }

        private void MapToSource(ChargeCreateRequest chargeRequest, Dictionary<string, object> parameters)
        {
            if (!parameters.ContainsKey("source"))
            {
                throw new InvalidParamException("Parameter 'source' is required");
            }
            // A string source is stored as recurrent. The dictionary form must be exactly
            // Dictionary<string, object>, so a Dictionary<string, string> falls to the exception
            // below.
            if (parameters["source"] is String) {
                chargeRequest.recurrent =(String) parameters["source"];
            } else if (parameters["source"] is Dictionary<string, object>) {

                Card card = MapToCard((Dictionary<string, object>)parameters["source"]);
                Ecommerce ecommerce = MapToEcommerce((Dictionary<string, object>)parameters["source"]);

                chargeRequest.card = card;
                chargeRequest.ecommerce = ecommerce;

                // ip is taken from the top-level parameters, not from the source dictionary, and
                // defaults to "" here but to "0" in MapToPayment.
                ecommerce.ip = parameters.ContainsKey("ip") ? parameters["ip"].ToString() : "";
           }
           else
            {
                throw new InvalidParamException("Parameter 'source' must be 'string' or 'Dictionary<string, object>'");
            }
        }

        /// <summary>
        /// Every missing key becomes an empty string, and the number is written into both number
        /// and raw.
        /// </summary>
        private Card MapToCard(Dictionary<string, object> source)
        {
            Card card = new Card();
            card.cvv = source.ContainsKey("cvv") ? source["cvv"].ToString() : "";
            card.holder_name = source.ContainsKey("holder_name") ? source["holder_name"].ToString() : "";
            card.expiration = source.ContainsKey("expiration") ? source["expiration"].ToString() : "";
            card.number = source.ContainsKey("number") ? source["number"].ToString() : "";
            card.raw = source.ContainsKey("number") ? source["number"].ToString() : "";

            card.type = source.ContainsKey("type") ? source["type"].ToString() : "";
            return card;
        }

        /// <summary>
        /// Reads the same source dictionary as MapToCard but fills only cvv, holderName, expiration
        /// and raw, with "" for any missing key.
        /// </summary>
        private Ecommerce MapToEcommerce(Dictionary<string, object> source)
        {
            Ecommerce card = new Ecommerce();
            card.cvv = source.ContainsKey("cvv") ? source["cvv"].ToString() : "";
            card.holderName = source.ContainsKey("holder_name") ? source["holder_name"].ToString() : "";
            card.expiration = source.ContainsKey("expiration") ? source["expiration"].ToString() : "";

            card.raw = source.ContainsKey("number") ? source["number"].ToString() : "";


            return card;
        }

        /// <summary>
        /// Gives the same amount text as payment.total in MapToPayment, with currency fixed to MXN.
        /// </summary>
        private Price MapToPrice(Dictionary<string, object> parameters)
        {
            Price price = new Price();
            price.amount = parameters.ContainsKey("amount") ? parameters["amount"].ToString() : "0";
            price.currency = "MXN";

            return price;
        }

    }
}

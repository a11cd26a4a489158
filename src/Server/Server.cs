/*
 * Sends game requests to a remote backend and unpacks the replies into dictionaries. Each public
 * call builds a JsonRequest, serializes it, posts it through the private string overload and
 * deserializes the reply. A network failure comes back as a synthesized response with Status -2.
 * The handlers report through the shared static Status and Error properties, so callers read them
 * after each call. Status 1 means success, and Error is written only on failure, so it keeps older
 * text after a success.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Net;
using System.Collections.Specialized;
using myJson;

namespace Server
{
    class Server
    {
        public static string Error { get; private set; }
        public static int Status { get; private set; }
        private static string serverPassword = "SERVER_PASSWORD_PLACEHOLDER";

        private Server()
        {
        }

        /// <summary>
        /// Posts the JSON as a single form field and returns the body as UTF-8 text. The endpoint
        /// comes from the GAME_SERVER_URL environment variable when it is set, and from a built-in
        /// address otherwise. A WebException becomes serialized JSON with Status -2 and the
        /// exception message, so the caller always deserializes the result the same way.
        /// </summary>
        private static string sendRequest(string jsonString)
        {
            try
            {
                using (WebClient client = new WebClient())
                {
                    string adress = System.Environment.GetEnvironmentVariable("GAME_SERVER_URL") ?? "https://game-backend.example/beta2fast/RPG_Server/";
                    var formData = new NameValueCollection();
                    formData["request78bt"] = jsonString;
                    var responseBytes = client.UploadValues(adress, formData);

                    return System.Text.Encoding.UTF8.GetString(responseBytes);
                }
            }
            catch (WebException e)
            {
                var errorResponse = new JsonResponse
                {
                    Status = -2,
                    Error = e.Message,
                    VType = string.Empty,
                    Values_prop = null
                };
                return Json.SerializeObject(errorResponse);
            }
        }

        /// <summary>
        /// The server password, and the username when it is not empty, go through Identifier.encode
        /// with SHA256; an empty username is sent as an empty string. Page and Option travel as
        /// their enum member names.
        /// </summary>
        public static JsonResponse sendRequest(Page page, Option option, object values, string username = "")
        {
            var request = new JsonRequest
            {
                ConnectPassword = Identifier.encode(IdentifierType.SHA256, serverPassword),
                UserName = (username != string.Empty ? Identifier.encode(IdentifierType.SHA256, username) : string.Empty),
                Data =
                    {
                        Page = page.ToString(),
                        Option = option.ToString(),
                        Values = values,
                    }
            };
            var jsonString = Json.SerializeObject(request);
            var jsonResult = sendRequest(jsonString);
            
            return getStringResponseToObject(jsonResult);
        }

        private static JsonResponse getStringResponseToObject(string jsonString)
        {
            return Json.DeserializeObject(jsonString);
        }

        

        /// <summary>
        /// On Status 1 all four ref outputs are replaced. Values_prop2 must hold at least two
        /// dictionaries: index 0 becomes the stats and index 1 the face. On any other status the
        /// ref arguments are left untouched.
        /// </summary>
        public static void Character_handler(string characterName, string userName, string mySwitch, ref Dictionary<string, string> valuesOfCharacter, ref Dictionary<string, string> valuesOfStat, ref Dictionary<string, string> valuesOfFace, ref Dictionary<string, string> actionPointTimer, Dictionary<string, string> dictionary = null)
        {
            Dictionary<string, string> characterData = new Dictionary<string, string>();
            characterData.Add("charactername", characterName);
            characterData.Add("myswitch", mySwitch);

            if (dictionary != null)
            {
                // Union removes only identical key/value pairs, so dictionary may repeat
                // charactername or myswitch only with the same value; otherwise ToDictionary
                // throws on the duplicate key.
                characterData = characterData.Union(dictionary).ToDictionary(k => k.Key, v => v.Value);
            }

            var result = sendRequest(Page.CharacterFast, Option.handler, characterData, userName);

            if (result.Status == 1)
            {
                valuesOfCharacter = result.Values_prop as Dictionary<string, string>;
                var temp = result.Values_prop2 as List<Dictionary<string, string>>;
                valuesOfStat = temp[0];
                valuesOfFace = temp[1];
                actionPointTimer = result.Values_prop3 as Dictionary<string, string>;
            }
            else
            {
                Error = result.Error;
            }
            Status = result.Status;
        }

        /// <summary>
        /// An inventoryId of -1 means none, and any other value is added as the inventoryid field.
        /// On Status 1 the three ref outputs are replaced with the response's typed values.
        /// </summary>
        public static void Inventory_handler(string characterName, string userName, string mySwitch, ref Dictionary<string, Dictionary<string, string>> itemsOfWear, ref List<Dictionary<string, string>> itemsOfInventory, ref Dictionary<string, string> goldAndDungeonCoin, int inventoryId = -1)
        {
            Dictionary<string, string> characterData = new Dictionary<string, string>();
            characterData.Add("charactername", characterName);
            characterData.Add("myswitch", mySwitch);
            if (inventoryId != -1)
            {
                characterData.Add("inventoryid", inventoryId.ToString());
            }

            var result = sendRequest(Page.InventoryFast, Option.handler, characterData, userName);
            
            if (result.Status == 1)
            {
                itemsOfWear = result.Values_prop as Dictionary<string, Dictionary<string, string>>;
                itemsOfInventory = result.Values_prop2 as List<Dictionary<string, string>>;
                goldAndDungeonCoin = result.Values_prop3 as Dictionary<string, string>;
            }
            else
            {
                Error = result.Error;
            }
            Status = result.Status;
        }

        /// <summary>
        /// If either field is empty, the request carries null values instead of credentials.
        /// Otherwise the password is encoded with PRIME_UTF8 and the username with SHA256 before
        /// sending.
        /// </summary>
        public static Dictionary<string,string> Login_check(string userName, string password)
        {
            List<string> characterData = null;

            if (userName != string.Empty && password != string.Empty)
            {
                password = Identifier.encode(IdentifierType.PRIME_UTF8, password);
                userName = Identifier.encode(IdentifierType.SHA256, userName);
                characterData = new List<string> { userName, password };
            }

            var result = sendRequest(Page.Login, Option.check, characterData);

            // Status is recorded before branching, so it is current on both success and failure.
            Status = result.Status;
            if (result.Status == 1)
            {
                var temp = result.Values_prop as Dictionary<string, string>;
                // The success response must contain a UserName key, and its value is run through
                // Identifier.decodeSHA256 before the dictionary is returned.
                temp["UserName"] = Identifier.decodeSHA256(temp["UserName"]);
                return temp;
            }
            else
            {
                Error = result.Error;
                return null;
            }
        }
    }
}

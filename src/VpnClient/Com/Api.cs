/*
 * Calls the web API with plain GET requests and turns the JSON replies into model objects. Login
 * hashes the password with MD5, signs the username and hash with HMAC-MD5, and sends all three as
 * query parameters. GetNas fetches the server list. Both return 0 on success and -1 on failure,
 * with the reason in errMsg.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace VpnClient.Com
{
    public class Api
    {
        /// <summary>
        /// Evaluated on every use, so the VPN_API_URL environment variable overrides the built-in
        /// default. The value needs a trailing slash because endpoint names are appended directly.
        /// </summary>
        private static string BaseUrl => Environment.GetEnvironmentVariable("VPN_API_URL") ?? "http://vpn.example/api/";

        public static int Login(string userName, string password, out LoginResp loginResp, out string errMsg)
        {
            loginResp = null;
            errMsg = string.Empty;

            password = Crypt.MD5(password);

            // The signature covers the hashed password, the same value that is sent in the query.
            var sign = Crypt.HmacMD5(string.Format("username={0}&password={1}", userName, password), "YOUR_SIGN_KEY");
            var url = string.Format(BaseUrl + "user_get_app.php?username={0}&password={1}&sign={2}", userName, password, sign);
            
            int statusCode = HttpHelper.HttpGet(url, out var json);
            // A -1 from HttpHelper covers connection failures and HTTP error statuses alike. The
            // exception text placed in json is dropped in favour of the fixed network-error
            // message.
            if (statusCode != -1 && !string.IsNullOrEmpty(json))
            {
                try
                {
                    // A reply whose message field is a plain string cannot fill LoginMessageResp,
                    // so this throws and the error shape below is tried.
                    loginResp = JsonConvert.DeserializeObject<LoginResp>(json);
                    return 0;
                }
                catch (Exception)
                {
                    loginResp = null;

                    try
                    {
                        var loginErrorResp = JsonConvert.DeserializeObject<LoginErrorResp>(json);
                        errMsg = loginErrorResp.message;

                        return -1;
                    }
                    catch (Exception ex)
                    {
                        errMsg = ex.Message;
                        return -1;
                    }
                    
                }
            }
            else
            {
                errMsg = "网络异常";

                return -1;
            }
        }

        public static int GetNas(out string errMsg, out List<NasModel> nas)
        {
            errMsg = string.Empty;
            nas = null;

            var url = BaseUrl + "getnas.php";

            int statusCode = HttpHelper.HttpGet(url, out var json);
            if (statusCode != -1 && !string.IsNullOrEmpty(json))
            {
                try
                {
                    // A body of literal null deserializes to a null list, and the method still
                    // returns 0.
                    nas = JsonConvert.DeserializeObject<List<NasModel>>(json);
                        
                    return 0;
                }
                catch (Exception ex)
                {
                    errMsg = ex.Message;
                    return -1;
                }
            }
            else
            {
                errMsg = "网络异常";

                return -1;
            }
        }
    }
}

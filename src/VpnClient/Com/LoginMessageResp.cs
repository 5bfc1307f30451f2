/*
 * Account details inside a successful login reply; Json.NET fills each field from the JSON key of
 * the same name.
 */
namespace VpnClient.Com
{
    public class LoginMessageResp
    {
        public string username = string.Empty;
        public string sessions = string.Empty;
        public string expiration = string.Empty;
        public string createdon = string.Empty;
        public string line = string.Empty;
    }
}

/*
 * One server entry from the GetNas reply; each field keeps its empty-string default when the JSON
 * omits that key.
 */
namespace VpnClient.Com
{
    public class NasModel
    {
        public string id = string.Empty;
        public string type = string.Empty;
        public string pro = string.Empty;
        public string city = string.Empty;
        public string isp = string.Empty;
        public string hostname = string.Empty;
        public string load = string.Empty;
        public string status = string.Empty;
    }
}

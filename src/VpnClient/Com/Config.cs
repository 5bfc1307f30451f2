/*
 * Holds a user name and a password, both defaulting to empty strings.
 */
namespace VpnClient.Com
{
    public class Config
    {
        public string UserName = "";
        public string Password = "";
    }
}

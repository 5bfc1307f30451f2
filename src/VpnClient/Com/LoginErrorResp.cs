/*
 * Shape of a failed login reply; Api.Login passes its message on through errMsg.
 */
namespace VpnClient.Com
{
    public class LoginErrorResp
    {
        public string code = string.Empty;
        public string message = string.Empty;
    }
}

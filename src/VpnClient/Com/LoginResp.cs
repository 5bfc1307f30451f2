/*
 * Top-level shape of a successful login reply, with the account details nested under message.
 */
namespace VpnClient.Com
{
    public class LoginResp
    {
        public string code = string.Empty;
        public LoginMessageResp message = new LoginMessageResp();
    }
}

using VpnClient.Com;
using Xunit;

namespace VpnClient.Tests
{
    public class LoginTests
    {
        [Fact]
        public void LoginAnswersTheAccountOrTheServersMessage()
        {
            Assert.Equal(0, Api.Login("test", "123456", out var loginResp, out var errMsg));
            Assert.Equal("2", loginResp.message.sessions);
            Assert.Equal("2027-12-31 23:59:59", loginResp.message.expiration);

            Assert.Equal(-1, Api.Login("test", "wrong", out loginResp, out errMsg));
            Assert.Null(loginResp);
            Assert.Equal("用户名或密码错误", errMsg);
        }
    }
}

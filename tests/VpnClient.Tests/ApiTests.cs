/*
 * Calls the login and line-list API against a test server and checks both its answers and the
 * network-error path. The second test points VPN_API_URL at a dead port and restores the variable
 * afterwards.
 */
using System;
using VpnClient.Com;
using Xunit;

namespace VpnClient.Tests
{
    public class ApiTests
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

        [Fact]
        public void ServerDownIsANetworkError()
        {
            var url = Environment.GetEnvironmentVariable("VPN_API_URL");
            // Nothing normally listens on loopback port 1, so both calls fail before any server
            // message. The assertions hold only if Api reads this variable on each call.
            Environment.SetEnvironmentVariable("VPN_API_URL", "http://127.0.0.1:1/api/");
            try
            {
                Assert.Equal(-1, Api.GetNas(out var errMsg, out var nas));
                Assert.Equal("网络异常", errMsg);
                Assert.Null(nas);
                Assert.Equal(-1, Api.Login("test", "123456", out var loginResp, out errMsg));
                Assert.Equal("网络异常", errMsg);
            }
            finally
            {
                // Setting a null value removes the variable again if it was unset before the test.
                Environment.SetEnvironmentVariable("VPN_API_URL", url);
            }
        }
    }
}

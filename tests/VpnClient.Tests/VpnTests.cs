/*
 * Builds Vpn objects directly and dials through the RAS library, checking the printed entry
 * description for each protocol and encryption choice. For SSTP it also checks that the server's
 * certificate is installed before the dial. OpenVPN must be refused without a dial.
 */
using System;
using System.IO;
using System.Security.Cryptography.X509Certificates;
using DotRas;
using VpnClient.Com;
using Xunit;

namespace VpnClient.Tests
{
    public class VpnTests
    {
        /// <summary>
        /// Dials, waits for the line, hangs up, and gives what the RAS stand-in printed of the dial.
        /// </summary>
        private static string Dial(Vpn vpn)
        {
            var output = new StringWriter();
            var console = Console.Out;
            Console.SetOut(output);
            try
            {
                // Connect returns once the dial has started. The connection opens on a background
                // thread, so the handle is polled until it is active.
                Assert.True(vpn.Connect(out var errMsg), errMsg);
                var handle = vpn.rasHandle;
                MainWindow.Until(() => RasConnection.GetActiveConnectionByHandle(handle) != null);
                vpn.Disconnect();
                // Disconnect must hang up before returning, since the handle is checked right
                // after it.
                Assert.Null(RasConnection.GetActiveConnectionByHandle(handle));
            }
            finally
            {
                Console.SetOut(console);
            }
            return output.ToString();
        }

        [Fact]
        public void L2tpWithoutTheIpsecKey()
        {
            var vpn = new Vpn("127.0.0.1", "NorvaRo", "test", "123456", VpnProtocol.L2TP, false, EncryptionT.OPTIONAL);
            Assert.Contains("phone number 127.0.0.1, L2tpOnly, device WAN Miniport (L2TP), encryption Optional, pre-shared key not used", Dial(vpn));
        }

        [Fact]
        public void SstpInstallsTheServersCertificateFirst()
        {
            // Fetches the certificate the server on port 4438 presents and confirms it is not yet
            // in the machine's Root store. After the SSTP dial, exactly one copy must be there.
            var served = CertHelper.LoadFromTcpHost("127.0.0.1", 4438);
            var store = new X509Store(StoreName.Root, StoreLocation.LocalMachine);
            store.Open(OpenFlags.ReadOnly);
            Assert.Empty(store.Certificates.Find(X509FindType.FindByThumbprint, served.Thumbprint, false));

            var vpn = new Vpn("127.0.0.1", "NorvaRo", "test", "123456", VpnProtocol.SSTP, false, EncryptionT.NONE);
            // The SSTP phone number carries the port, ":4438", which the dial splits off to
            // connect.
            Assert.Contains("phone number 127.0.0.1:4438, SstpOnly, device WAN Miniport (SSTP), encryption None", Dial(vpn));

            store = new X509Store(StoreName.Root, StoreLocation.LocalMachine);
            store.Open(OpenFlags.ReadOnly);
            Assert.Single(store.Certificates.Find(X509FindType.FindByThumbprint, served.Thumbprint, false));
        }

        [Fact]
        public void OpenVpnIsRefused()
        {
            var vpn = new Vpn("127.0.0.1", "NorvaRo", "test", "123456", VpnProtocol.OPENVPN, false, EncryptionT.NONE);
            Assert.False(vpn.Connect(out var errMsg));
            Assert.Equal("暂不支持的连接类型", errMsg);
            // The refusal comes before any dial, so no handle is ever assigned.
            Assert.Null(vpn.rasHandle);
        }
    }
}

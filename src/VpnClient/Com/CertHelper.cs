/*
 * Fetches the certificate a TLS server presents and adds it to a Windows certificate store.
 * LoadFromTcpHost completes a client handshake with a callback that accepts any certificate, so it
 * returns the server's certificate even when the chain does not validate. Install then writes that
 * certificate, by default into the local machine's trusted root store.
 */
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Cryptography.X509Certificates;

namespace VpnClient.Com
{
    public class CertHelper
    {
        public static void Install(X509Certificate2 certificate, StoreName storeName = StoreName.Root, StoreLocation storeLocation = StoreLocation.LocalMachine)
        {
            var store = new X509Store(storeName, storeLocation);

            store.Open(OpenFlags.ReadWrite);
            store.Add(certificate);
            store.Close();
        }

        /// <summary>
        /// Загружает сертификат с указанного ip хоста
        /// </summary>
        public static X509Certificate2 LoadFromTcpHost(string hostName, int tcpPort)
        {
            using (var tcpClient = new TcpClient())
            {
                tcpClient.Connect(hostName, tcpPort);
                using (var sslStream = new SslStream(tcpClient.GetStream(), false, ValidateServerCertificate, null))
                {
                    sslStream.AuthenticateAsClient(hostName);
                    return new X509Certificate2(sslStream.RemoteCertificate);
                }
            }
        }

        public static bool ValidateServerCertificate(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors sslPolicyErrors)
        {
            return true;
        }
    }
}

/*
 * Manages one VPN connection through Windows RAS using the DotRas library. A Vpn holds the server,
 * entry name, credentials, protocol and encryption choice. Connect rewrites the entry of that name
 * in the all-users phonebook to match these settings, first installing the server's certificate
 * for SSTP, and then starts an asynchronous dial. Disconnect uses rasDialer and rasHandle, both
 * set by Connect, to cancel the dial or hang up, and then deletes the entry. Init clears leftovers
 * by hanging up active connections with a given entry name and removing that entry.
 */
using DotRas;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Security.Cryptography.X509Certificates;

namespace VpnClient.Com
{
    public class Vpn
    {
        /// <summary>
        /// Created anew by each Connect call. Disconnect dereferences it without a null check, so
        /// Connect must have run first.
        /// </summary>
        public RasDialer rasDialer;
        /// <summary>
        /// Handle returned by DialAsync; Disconnect uses it to find the live connection and hang it
        /// up.
        /// </summary>
        public RasHandle rasHandle;

        private string ServerIP = string.Empty;
        /// <summary>
        /// Name of the phonebook entry that Connect creates and dials and that Disconnect deletes.
        /// </summary>
        private string AdapterName = string.Empty;
        private string UserName = string.Empty;
        private string Password = string.Empty;
        private VpnProtocol Protocol = VpnProtocol.NULL;
        /// <summary>
        /// Used as the client pre-shared key only when Protocol is L2TP and UsedIpsec is true.
        /// </summary>
        private string PreSharedKey = "YOUR_PRE_SHARED_KEY";
        //默认sstp端口号
        private int SSTPPort = 4438;
        /// <summary>
        /// 是否使用安全加密
        /// 当连接l2tp时true表示使用L2TP IPSEC加密
        /// </summary>
        private bool UsedIpsec = false;
        //加密方式
        private EncryptionT EncryptionT = EncryptionT.NONE;

        /// <summary>
        /// Every parameter has an empty or NULL default. A Vpn left with VpnProtocol.NULL is
        /// rejected by Connect as an unsupported type.
        /// </summary>
        public Vpn(
            string serverIp = "", string adapterName = "", string userName = "", string password = "", VpnProtocol protocol = VpnProtocol.NULL, bool usedIpsec = false, EncryptionT encryptionT = EncryptionT.NONE)
        {
            InitVpnParameters(serverIp, adapterName, 
                userName, password, protocol, usedIpsec, encryptionT);
        }
        /// <summary>
        /// Настройка параметров vpn
        /// </summary>
        public void InitVpnParameters(string serverIP, string adapterName,
            string userName, string passWord, VpnProtocol protocol, bool usedIpsec, EncryptionT encryptionT)
        {
            ServerIP = serverIP;
            AdapterName = adapterName;
            UserName = userName;
            Password = passWord;
            Protocol = protocol;
            UsedIpsec = usedIpsec;
            EncryptionT = encryptionT;
        }
        /// <summary>
        /// Запуск vpn соединения
        /// </summary>
        [Obsolete]
        public bool Connect(out string errMsg)
        {
            errMsg = "";
            try
            {
                // Each call replaces the previous dialer, so an earlier dial is no longer
                // reachable through this field.
                rasDialer = new RasDialer();
                using (RasPhoneBook allUsersPhoneBook = new RasPhoneBook())
                {
                    allUsersPhoneBook.Open(RasPhoneBook.GetPhoneBookPath(RasPhoneBookType.AllUsers));

                    // Any existing entry of this name is removed first, so the new settings
                    // replace it instead of colliding with it on Add.
                    if (allUsersPhoneBook.Entries.Contains(AdapterName))
                    {
                        allUsersPhoneBook.Entries.Remove(AdapterName);
                    }
                    RasEntry entry;
                    if (Protocol == VpnProtocol.PPTP)
                    {
                        // Each protocol pairs its dialing strategy with the RAS VPN device looked
                        // up by the tag (PPTP), (L2TP) or (SSTP).
                        entry = RasEntry.CreateVpnEntry(AdapterName,
                        ServerIP, RasVpnStrategy.PptpOnly, RasDevice.GetDeviceByName("(PPTP)",
                        RasDeviceType.Vpn));
                    }
                    else if (Protocol == VpnProtocol.L2TP)
                    {
                        entry = RasEntry.CreateVpnEntry(AdapterName,
                        ServerIP, RasVpnStrategy.L2tpOnly, RasDevice.GetDeviceByName("(L2TP)",
                        RasDeviceType.Vpn));
                    }
                    else if (Protocol == VpnProtocol.SSTP)
                    {
                        //下载并导入sstp证书
                        var certificate = CertHelper.LoadFromTcpHost(ServerIP, SSTPPort);
                        if (certificate != null)
                        {
                            CertHelper.Install(certificate);
                        }
                        else
                        {
                            errMsg = "SSTP证书下载失败";
                            return false;
                        }

                        // SSTP entries dial ServerIP followed by :4438 when SSTPPort keeps its
                        // default.
                        entry = RasEntry.CreateVpnEntry(AdapterName,
                        $"{ServerIP}:{SSTPPort}", RasVpnStrategy.SstpOnly, RasDevice.GetDeviceByName("(SSTP)",
                        RasDeviceType.Vpn));
                    }
                    else
                    {
                        errMsg = "暂不支持的连接类型";
                        return false;
                    }
                    // Any EncryptionT value outside the four named ones leaves the entry's default
                    // encryption unchanged.
                    if (EncryptionT == EncryptionT.NONE)
                    {
                        entry.EncryptionType = RasEncryptionType.None;
                    }
                    else if (EncryptionT == EncryptionT.OPTIONAL)
                    {
                        entry.EncryptionType = RasEncryptionType.Optional;
                    }
                    else if (EncryptionT == EncryptionT.REQUIRE)
                    {
                        entry.EncryptionType = RasEncryptionType.Require;
                    }
                    else if (EncryptionT == EncryptionT.REQUIREMAX)
                    {
                        entry.EncryptionType = RasEncryptionType.RequireMax;
                    }

                    // The options and credentials below are changed after the entry joins the
                    // phonebook, which is why entry.Update is called afterwards.
                    allUsersPhoneBook.Entries.Add(entry);

                    entry.Options.PreviewDomain = false;
                    entry.Options.ShowDialingProgress = false;
                    entry.Options.PromoteAlternates = false;
                    entry.Options.DoNotNegotiateMultilink = false;

                    // Plain L2TP and the other protocols dial without a pre-shared key.
                    if (Protocol == VpnProtocol.L2TP && UsedIpsec)
                    {
                        entry.Options.UsePreSharedKey = true;
                        entry.UpdateCredentials(RasPreSharedKey.Client, PreSharedKey);
                    }
                    entry.Update();

                    rasDialer.EntryName = AdapterName;
                    rasDialer.PhoneBookPath = RasPhoneBook.GetPhoneBookPath(RasPhoneBookType.AllUsers);
                    rasDialer.Credentials = new NetworkCredential(UserName, Password);
                }

                // DialAsync returns once dialing starts, so true means the dial began, not that
                // the link is up.
                rasHandle = rasDialer.DialAsync();

                return true;
            }
            catch (Exception ex)
            {
                // Any failure, such as a certificate download error or a missing RAS device, is
                // reported through errMsg with a false result.
                errMsg = ex.Message;
             
                return false;
            }
        }

        [Obsolete]
        public void Init(string adapterName)
        {
            // Hangs up every active connection whose entry name equals adapterName and then
            // removes that phonebook entry, so a later Connect starts with no connection and no
            // entry.
            var connections = RasConnection.GetActiveConnections();
            if (connections != null && connections.Count > 0)
            {
                for (int i = 0; i < connections.Count; i++)
                {
                    var connection = connections[i];

                    if (connection.EntryName == adapterName)
                    {
                        if (connection.Handle != null)
                        {
                            var currentConnection = RasConnection.GetActiveConnectionByHandle(connection.Handle);
                            if (currentConnection != null)
                            {
                                currentConnection.HangUp();
                            }
                        }
                    }
                }
            }

            using (RasPhoneBook allUsersPhoneBook = new RasPhoneBook())
            {
                allUsersPhoneBook.Open(RasPhoneBook.GetPhoneBookPath(RasPhoneBookType.AllUsers));

                if (allUsersPhoneBook.Entries.Contains(adapterName))
                {
                    allUsersPhoneBook.Entries.Remove(adapterName);
                }
            }
        }
        /// <summary>
        /// Разрыв vpn соединения
        /// </summary>
        [Obsolete]
        public void Disconnect()
        {
            // A dial still in progress is cancelled. Otherwise the connection found by rasHandle
            // is hung up, and the hang-up is skipped when the handle is null or no longer active.
            if (rasDialer.IsBusy)
            {
                rasDialer.DialAsyncCancel();
            }
            else
            {
                if (rasHandle != null)
                {
                    var connection = RasConnection.GetActiveConnectionByHandle(rasHandle);
                    if (connection != null)
                    {
                        connection.HangUp();
                    }
                }
            }

            // The entry is removed in every case, so the next Connect creates it again.
            using (RasPhoneBook allUsersPhoneBook = new RasPhoneBook())
            {
                allUsersPhoneBook.Open(RasPhoneBook.GetPhoneBookPath(RasPhoneBookType.AllUsers));

                if (allUsersPhoneBook.Entries.Contains(AdapterName))
                {
                    allUsersPhoneBook.Entries.Remove(AdapterName);
                }
            }
        }

        public void Dispose()
        {
            // Clears the connection settings and the pre-shared key but leaves rasDialer,
            // rasHandle, UsedIpsec and EncryptionT as they are. Because Protocol becomes NULL, a
            // later Connect reports an unsupported type.
            ServerIP = string.Empty;
            AdapterName = string.Empty;
            UserName = string.Empty;
            Password = string.Empty;
            Protocol = VpnProtocol.NULL;
            PreSharedKey = string.Empty;
        }
    }
}

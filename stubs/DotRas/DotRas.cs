// Stand-in for the DotRas library and the Windows Remote Access Service (RAS) it wraps, which this
// machine lacks. The phone book lives in memory for the process; a dial opens a TCP connection to the
// entry's server and holds it as the active connection until it is hung up or the server closes it.
// Only the members that src/VpnClient calls.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace DotRas
{
    public enum RasPhoneBookType { AllUsers }

    public enum RasVpnStrategy { PptpOnly, L2tpOnly, SstpOnly }

    public enum RasDeviceType { Vpn }

    public enum RasEncryptionType { None, Optional, Require, RequireMax }

    public enum RasPreSharedKey { Client }

    public class RasPhoneBook : IDisposable
    {
        private static readonly Dictionary<string, RasEntryCollection> PhoneBooks = new Dictionary<string, RasEntryCollection>();

        public RasEntryCollection Entries { get; private set; }

        /// <summary>
        /// Where Windows keeps the all-users phone book.
        /// </summary>
        public static string GetPhoneBookPath(RasPhoneBookType phoneBookType)
        {
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Microsoft", "Network", "Connections", "Pbk", "rasphone.pbk");
        }

        /// <summary>
        /// Unlike DotRas, which reads the phone book file at this path, the stub returns an
        /// in-memory collection shared by every opener of the same path. The collection starts
        /// empty on first use and never touches the file.
        /// </summary>
        public void Open(string phoneBookPath)
        {
            Entries = Get(phoneBookPath);
        }

        public void Dispose()
        {
        }

        internal static RasEntryCollection Get(string phoneBookPath)
        {
            lock (PhoneBooks)
            {
                if (!PhoneBooks.TryGetValue(phoneBookPath, out var entries))
                {
                    entries = new RasEntryCollection();
                    PhoneBooks.Add(phoneBookPath, entries);
                }
                return entries;
            }
        }
    }

    public class RasEntryCollection
    {
        private readonly List<RasEntry> entries = new List<RasEntry>();

        public bool Contains(string name)
        {
            return Find(name) != null;
        }

        public bool Remove(string name)
        {
            lock (entries)
            {
                return entries.RemoveAll(e => string.Equals(e.Name, name, StringComparison.OrdinalIgnoreCase)) > 0;
            }
        }

        public void Add(RasEntry item)
        {
            lock (entries)
            {
                entries.Add(item);
            }
        }

        internal RasEntry Find(string name)
        {
            lock (entries)
            {
                return entries.Find(e => string.Equals(e.Name, name, StringComparison.OrdinalIgnoreCase));
            }
        }
    }

    public class RasEntryOptions
    {
        public bool PreviewDomain { get; set; }
        public bool ShowDialingProgress { get; set; }
        public bool PromoteAlternates { get; set; }
        public bool DoNotNegotiateMultilink { get; set; }
        public bool UsePreSharedKey { get; set; }
    }

    public class RasEntry
    {
        internal string Name;
        internal string PhoneNumber;
        internal RasVpnStrategy VpnStrategy;
        internal RasDevice Device;
        internal string PreSharedKey;

        public RasEncryptionType EncryptionType { get; set; }

        public RasEntryOptions Options { get; } = new RasEntryOptions();

        public static RasEntry CreateVpnEntry(string name, string phoneNumber, RasVpnStrategy vpnStrategy, RasDevice device)
        {
            return new RasEntry { Name = name, PhoneNumber = phoneNumber, VpnStrategy = vpnStrategy, Device = device };
        }

        /// <summary>
        /// The stub only keeps the key on this entry object and always reports success, whereas
        /// DotRas hands the pre-shared key to RAS to store.
        /// </summary>
        public bool UpdateCredentials(RasPreSharedKey preSharedKey, string value)
        {
            PreSharedKey = value;
            return true;
        }

        /// <summary>
        /// The phone book holds this very object, so there is nothing more to write.
        /// </summary>
        public bool Update()
        {
            return true;
        }

        internal string Describe(string userName)
        {
            return string.Format("entry {0}, phone number {1}, {2}, device {3}, encryption {4}, pre-shared key {5}, user {6}",
                Name, PhoneNumber, VpnStrategy, Device.Name, EncryptionType,
                Options.UsePreSharedKey && !string.IsNullOrEmpty(PreSharedKey) ? "used" : "not used", userName);
        }
    }

    public class RasDevice
    {
        /// <summary>
        /// The VPN devices a Windows machine has.
        /// </summary>
        private static readonly string[] VpnDevices = { "WAN Miniport (PPTP)", "WAN Miniport (L2TP)", "WAN Miniport (SSTP)", "WAN Miniport (IKEv2)" };

        internal string Name;

        /// <summary>
        /// Unlike DotRas, which asks Windows for the installed devices, the stub searches a fixed
        /// list by case-insensitive substring, so "PPTP" gives "WAN Miniport (PPTP)" and an
        /// unmatched name gives null.
        /// </summary>
        public static RasDevice GetDeviceByName(string name, RasDeviceType deviceType)
        {
            var found = VpnDevices.FirstOrDefault(d => d.IndexOf(name, StringComparison.OrdinalIgnoreCase) >= 0);
            return found == null ? null : new RasDevice { Name = found };
        }
    }

    public class RasHandle
    {
    }

    public class RasDialer
    {
        /// <summary>
        /// The connection being opened; null when no dial is in progress.
        /// </summary>
        private volatile TcpClient dialing;

        public string EntryName { get; set; }
        public string PhoneBookPath { get; set; }
        public NetworkCredential Credentials { get; set; }

        public bool IsBusy => dialing != null;

        /// <summary>
        /// Where RAS negotiates the tunnel and authenticates with Credentials, the stub only opens
        /// a plain TCP connection on a background thread and uses the credentials just to print the
        /// user name. It raises no dial-completed or state events, so a failed connect is silent.
        /// </summary>
        public RasHandle DialAsync()
        {
            var entry = RasPhoneBook.Get(PhoneBookPath).Find(EntryName);
            if (entry == null)
            {
                throw new InvalidOperationException("The phone book holds no entry named " + EntryName + ".");
            }
            var userName = Credentials?.UserName;
            Console.WriteLine("RAS dial: " + entry.Describe(userName));

            var host = entry.PhoneNumber;
            int port;
            if (entry.VpnStrategy == RasVpnStrategy.SstpOnly)
            {
                var colon = host.LastIndexOf(':');
                port = colon < 0 ? 443 : int.Parse(host.Substring(colon + 1));
                host = colon < 0 ? host : host.Substring(0, colon);
            }
            else
            {
                port = entry.VpnStrategy == RasVpnStrategy.PptpOnly ? 1723 : 1701;
            }

            var handle = new RasHandle();
            var client = new TcpClient();
            dialing = client;
            new Thread(() =>
            {
                var opened = false;
                try
                {
                    client.Connect(host, port);
                    opened = true;
                }
                catch (Exception)
                {
                    client.Close();
                }
                lock (this)
                {
                    if (dialing != client)
                    {
                        // Cancelled while the connection was being opened.
                        client.Close();
                        return;
                    }
                    dialing = null;
                }
                if (opened)
                {
                    RasConnection.Open(entry, userName, handle, client);
                }
            }) { IsBackground = true }.Start();
            return handle;
        }

        public void DialAsyncCancel()
        {
            lock (this)
            {
                dialing?.Close();
                dialing = null;
            }
        }
    }

    public class RasConnection
    {
        private static readonly List<RasConnection> Active = new List<RasConnection>();

        private readonly RasEntry entry;
        private readonly string userName;
        private readonly TcpClient client;

        private RasConnection(RasEntry entry, string userName, RasHandle handle, TcpClient client)
        {
            this.entry = entry;
            this.userName = userName;
            this.client = client;
            Handle = handle;
        }

        public string EntryName => entry.Name;

        public RasHandle Handle { get; }

        public static ReadOnlyCollection<RasConnection> GetActiveConnections()
        {
            lock (Active)
            {
                return Active.ToList().AsReadOnly();
            }
        }

        public static RasConnection GetActiveConnectionByHandle(RasHandle handle)
        {
            lock (Active)
            {
                return Active.Find(c => c.Handle == handle);
            }
        }

        public void HangUp()
        {
            Close("hang-up");
        }

        /// <summary>
        /// Makes the connection active, then waits on the dialing thread until the server closes it.
        /// </summary>
        internal static void Open(RasEntry entry, string userName, RasHandle handle, TcpClient client)
        {
            var connection = new RasConnection(entry, userName, handle, client);
            lock (Active)
            {
                Active.Add(connection);
            }
            RasConnectionWatcher.Raise(connection, true);

            var buffer = new byte[256];
            try
            {
                var stream = client.GetStream();
                while (stream.Read(buffer, 0, buffer.Length) > 0)
                {
                }
            }
            catch (Exception)
            {
            }
            connection.Close("dropped");
        }

        private void Close(string what)
        {
            lock (Active)
            {
                if (!Active.Remove(this))
                {
                    return;
                }
            }
            client.Close();
            Console.WriteLine("RAS " + what + ": " + entry.Describe(userName));
            RasConnectionWatcher.Raise(this, false);
        }
    }

    public class RasConnectionEventArgs : EventArgs
    {
        public RasConnectionEventArgs(RasConnection connection)
        {
            Connection = connection;
        }

        public RasConnection Connection { get; }
    }

    public class RasConnectionWatcher
    {
        private static readonly List<RasConnectionWatcher> Watching = new List<RasConnectionWatcher>();

        public event EventHandler<RasConnectionEventArgs> Connected;
        public event EventHandler<RasConnectionEventArgs> Disconnected;

        public bool EnableRaisingEvents
        {
            get
            {
                lock (Watching)
                {
                    return Watching.Contains(this);
                }
            }
            set
            {
                lock (Watching)
                {
                    Watching.Remove(this);
                    if (value)
                    {
                        Watching.Add(this);
                    }
                }
            }
        }

        internal static void Raise(RasConnection connection, bool connected)
        {
            RasConnectionWatcher[] watchers;
            lock (Watching)
            {
                watchers = Watching.ToArray();
            }
            foreach (var watcher in watchers)
            {
                (connected ? watcher.Connected : watcher.Disconnected)?.Invoke(watcher, new RasConnectionEventArgs(connection));
            }
        }
    }
}

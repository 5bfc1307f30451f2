/*
 * Logs in with the user name and password given as the two arguments. On failure it shows the
 * error text and exits; otherwise it stores the account on static Main properties and runs the
 * main window.
 */
using System;
using System.Windows.Forms;
using VpnClient.Com;

namespace VpnClient
{
    static class Program
    {
        /// <summary>
        /// VpnClient.exe USER PASSWORD: logs in, then opens the main window.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            if (Api.Login(args[0], args[1], out var loginResp, out var errMsg) == -1)
            {
                MessageBox.Show(null, errMsg, "提示", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // These statics are set before the window is constructed. The password is the typed
            // argument, while the user name, sessions and expiration come from the server's reply.
            Window.Main.UserName = loginResp.message.username;
            Window.Main.Password = args[1];
            Window.Main.Sessions = loginResp.message.sessions;
            Window.Main.Expiration = loginResp.message.expiration;

            Application.Run(new Window.Main());
        }
    }
}

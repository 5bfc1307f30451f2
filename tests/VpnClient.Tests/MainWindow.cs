using System;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using VpnClient.Com;
using VpnClient.Window;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace VpnClient.Tests
{
    /// <summary>
    /// A Main made as the start makes it (logged in as the stand-in's user), shown on a UI thread of
    /// its own, and reached by reflection. Closed after each test.
    /// </summary>
    public abstract class MainWindow : IDisposable
    {
        protected readonly Main form;

        /// <param name="apiUrl">Where the window finds the account API while it loads, when not the stand-in.</param>
        protected MainWindow(string apiUrl = null)
        {
            // Main's static fields as a new process has them.
            typeof(Main).TypeInitializer.Invoke(null, null);
            Assert.Equal(0, Api.Login("test", "123456", out var loginResp, out _));
            Main.UserName = loginResp.message.username;
            Main.Password = "123456";
            Main.Sessions = loginResp.message.sessions;
            Main.Expiration = loginResp.message.expiration;

            var url = Environment.GetEnvironmentVariable("VPN_API_URL");
            Environment.SetEnvironmentVariable("VPN_API_URL", apiUrl ?? url);
            Main main = null;
            var shown = new ManualResetEventSlim();
            var ui = new Thread(() =>
            {
                main = new Main();
                main.Shown += (s, e) => shown.Set();
                Application.Run(main);
            });
            ui.SetApartmentState(ApartmentState.STA);
            ui.Start();
            Assert.True(shown.Wait(30000));
            Environment.SetEnvironmentVariable("VPN_API_URL", url);
            form = main;
        }

        public void Dispose()
        {
            Ui(() =>
            {
                // A MessageBox that a failing test left open.
                foreach (var box in Application.OpenForms.Cast<Form>().Where(f => f != form).ToArray())
                {
                    box.Close();
                }
                Field<DotRas.RasConnectionWatcher>("rasConnWatcher").EnableRaisingEvents = false;
                Field<System.Windows.Forms.Timer>("AutoConnTimer").Stop();
                form.Close();
            });
            new Vpn().Init("NorvaRo");
        }

        protected T Ui<T>(Func<T> func) => (T)form.Invoke(func);

        protected void Ui(Action action) => form.Invoke(action);

        protected T Field<T>(string name) => (T)typeof(Main).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static).GetValue(form);

        protected string Text(string control) => Ui(() => Field<Control>(control).Text);

        protected ListView LvLines => Field<ListView>("LvLines");

        /// <summary>
        /// Runs a handler of Main's on the UI thread.
        /// </summary>
        protected void Handle(string handler, object sender = null, EventArgs e = null)
        {
            Ui(() => typeof(Main).GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new[] { sender, e ?? EventArgs.Empty }));
        }

        /// <summary>
        /// Runs an action that shows a MessageBox, answers it, and gives its text.
        /// </summary>
        protected string Answer(Action action, DialogResult reply = DialogResult.OK)
        {
            var running = form.BeginInvoke(action);
            Form box = null;
            Until(() => (box = Ui(() => Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "MessageBoxForm"))) != null);
            var text = (string)box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(box);
            Ui(() => box.DialogResult = reply);
            form.EndInvoke(running);
            return text;
        }

        public static void Until(Func<bool> condition)
        {
            var watch = Stopwatch.StartNew();
            while (!condition())
            {
                Assert.True(watch.ElapsedMilliseconds < 15000, "timed out");
                Thread.Sleep(50);
            }
        }

        protected void Connected()
        {
            Until(() => Text("BtnConnect") == "断开");
            Assert.Equal("状态：已连接", Text("LabelVPNStatus"));
        }

        protected void Disconnected()
        {
            Until(() => Text("BtnConnect") == "连接");
            Assert.Equal("状态：未连接", Text("LabelVPNStatus"));
        }

        /// <summary>
        /// Selects a row as a click on it does.
        /// </summary>
        protected void Pick(int row)
        {
            Ui(() =>
            {
                LvLines.Items[row].Focused = true;
                LvLines.Items[row].Selected = true;
            });
            Handle("LvLines_SelectedIndexChanged");
        }
    }
}

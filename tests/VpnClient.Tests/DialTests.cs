/*
 * Drives the main window's connect button, radios and check boxes through the MainWindow base
 * helpers. The results are checked through what the RAS library prints for each dial and through
 * its list of active connections. Each reconnect or timed dial is told apart by the new rasHandle
 * the form's Vpn object gets.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using DotRas;
using VpnClient.Com;
using VpnClient.Window;
using Xunit;

namespace VpnClient.Tests
{
    public class DialTests : MainWindow
    {
        /// <summary>
        /// Each dial gives the Vpn a fresh handle, so comparing handles shows whether a redial
        /// happened.
        /// </summary>
        private RasHandle CurrentHandle() => Field<Vpn>("VPN").rasHandle;

        /// <summary>
        /// Clicks 连接 without waiting, so that a MessageBox it shows holds up no test.
        /// </summary>
        private void Click() => form.BeginInvoke(new Action(() => Handle("BtnConnect_Click")));

        /// <summary>
        /// Setting Checked in code raises no Click event, so the click handler is called explicitly
        /// afterwards.
        /// </summary>
        private void Check(string box, bool value)
        {
            Ui(() => Field<CheckBox>(box).Checked = value);
            Handle(box + "_Click");
        }

        /// <summary>
        /// Closes every line the provider stand-in holds.
        /// </summary>
        private static void DropLines()
        {
            // Sends SIGUSR1 to the process whose id is in VPN_SERVER_PID. Each open connection
            // then reads end of stream and closes as dropped, raising Disconnected.
            Process.Start("kill", "-USR1 " + Environment.GetEnvironmentVariable("VPN_SERVER_PID")).WaitForExit();
        }

        [Fact]
        public void ProtocolAndEncryptionRadiosSetTheNextDial()
        {
            // Every dial's description is printed to the console, so it is captured here and
            // restored in finally for the tests that follow.
            var output = new StringWriter();
            var console = Console.Out;
            Console.SetOut(output);
            try
            {
                Ui(() =>
                {
                    Field<RadioButton>("RbPPTP").Checked = true;
                    Field<RadioButton>("RbEncryptRequire").Checked = true;
                });
                Click();
                Connected();
                Assert.Contains("phone number 127.0.0.1, PptpOnly, device WAN Miniport (PPTP), encryption Require, pre-shared key not used, user test", output.ToString());
                Click();
                Disconnected();

                // Choosing L2TP asks whether to use the IPsec pre-shared key. Answering Yes is why
                // the next dial reports "pre-shared key used".
                Assert.Equal("是否启用ipsec共享密钥？", Answer(() => Field<RadioButton>("RbL2TP").Checked = true, DialogResult.Yes));
                Ui(() => Field<RadioButton>("RbEncryptMax").Checked = true);
                Click();
                Connected();
                Assert.Contains("L2tpOnly, device WAN Miniport (L2TP), encryption RequireMax, pre-shared key used", output.ToString());
            }
            finally
            {
                Console.SetOut(console);
            }
        }

        [Fact]
        public void ConnectDialsARandomActiveTickedLine()
        {
            Main.ListSelectIDS.AddRange(new[] { 3, 5 });
            Click();
            Connected();
            Assert.Equal("5", Main.Nas.id);
            Assert.Equal("江苏 南京 移动", Text("TbServerName"));
            Assert.Equal("NorvaRo", RasConnection.GetActiveConnectionByHandle(CurrentHandle()).EntryName);
        }

        [Fact]
        public void DisconnectHangsUp()
        {
            Click();
            Connected();
            var handle = CurrentHandle();
            Click();
            Disconnected();
            Assert.Null(RasConnection.GetActiveConnectionByHandle(handle));
        }

        [Fact]
        public void ADroppedLineIsDialedAgainOnlyWithReconnectTicked()
        {
            Click();
            Connected();
            DropLines();
            Disconnected();
            // Gives a wrongly started redial time to appear before asserting that nothing is
            // connected.
            System.Threading.Thread.Sleep(500);
            Assert.Empty(RasConnection.GetActiveConnections());

            Check("CbReConn", true);
            Click();
            Connected();
            var first = CurrentHandle();
            DropLines();
            // Polls until the dropped line has been replaced by a new handle with a live
            // connection.
            Until(() => CurrentHandle() != first && RasConnection.GetActiveConnectionByHandle(CurrentHandle()) != null);
            Connected();

            // The user's own 断开 is not dialed again.
            Click();
            Disconnected();
            System.Threading.Thread.Sleep(500);
            Assert.Empty(RasConnection.GetActiveConnections());
            Check("CbReConn", false);
        }

        [Fact]
        public void TimedRedialDialsAtOnceThenEveryInterval()
        {
            Ui(() => Field<NumericUpDown>("AutoConnValue").Value = 1);
            Check("CbAutoConn", true);
            // Ticking timed redial dials at once, so a handle exists without any click.
            var first = CurrentHandle();
            Assert.NotNull(first);
            Connected();
            Until(() => CurrentHandle() != first && RasConnection.GetActiveConnectionByHandle(CurrentHandle()) != null);
            Check("CbAutoConn", false);

            // A timed dial that fails gives the button back.
            Click();
            Disconnected();
            // OpenVPN is refused by Vpn.Connect, so the timed dial fails and the button must read
            // 连接 again rather than stay in progress.
            Ui(() => Field<RadioButton>("RbOPENVPN").Checked = true);
            Check("CbAutoConn", true);
            Assert.Equal("连接", Text("BtnConnect"));
            Check("CbAutoConn", false);
        }

        [Fact]
        public void ADialThatNeverConnectsTimesOutAfter31Ticks()
        {
            Pick(5);
            Assert.Equal("127.0.0.2", Main.Nas.hostname);
            var texts = Ui(() =>
            {
                // The counter is reset and every tick runs inside one UI call. After 30 ticks the
                // button still reads 连接中..., and the 31st gives up and restores 连接.
                Main.BtnConnTimeOut = 0;
                Handle("BtnConnect_Click");
                for (int i = 0; i < 30; i++)
                {
                    Handle("TimerBtnConn_Tick");
                }
                var before = Field<Button>("BtnConnect").Text;
                Handle("TimerBtnConn_Tick");
                return new[] { before, Field<Button>("BtnConnect").Text };
            });
            Assert.Equal(new[] { "连接中...", "连接" }, texts);
            Assert.Empty(RasConnection.GetActiveConnections());
        }

        [Fact]
        public void ConnectRefusesWithoutLogInLineOrActiveLine()
        {
            Main.UserName = "";
            Assert.Equal("请先登录", Answer(() => Handle("BtnConnect_Click")));
            Main.UserName = "test";

            Main.Nas = null;
            Assert.Equal("请先选择一条线路", Answer(() => Handle("BtnConnect_Click")));

            Pick(2);
            Assert.Equal("当前线路不可用，请重新选择", Answer(() => Handle("BtnConnect_Click")));
            Assert.Equal("连接", Text("BtnConnect"));
            Assert.Empty(RasConnection.GetActiveConnections());
        }
    }
}

/*
 * Runs the main window of a dial-up VPN client built on DotRas: it loads server lines through
 * Api.GetNas, shows them in a virtual ListView, and dials the chosen line, or a random checked
 * one, through the Vpn wrapper under a single phonebook entry name. Handlers share state through
 * static fields: the current line in Nas, the checked line IDs in ListSelectIDS, the protocol and
 * encryption choices, and the reconnect and auto-dial flags. BtnConnect.Text doubles as the
 * connection state, moving through 连接, 连接中..., 断开 and 断开中.... The RasConnectionWatcher events and
 * the one-second TimerBtnConn move it back. Main_Load prepares the VPN entry, the list, the
 * watcher and the auto-dial timer before any dial.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using VpnClient.Com;
using System.Runtime.InteropServices;
using DotRas;
using System.Diagnostics;
using System.Collections.Generic;
namespace VpnClient.Window
{
    public class Main : System.Windows.Forms.Form
    {
        /// <summary>
        /// Win32 message and command values used by the drag handler; SC_MOVE plus HTCAPTION gives
        /// 0xF012, the system-command value that starts a caption-style window drag.
        /// </summary>
        public const int WM_SYSCOMMAND = 0x0112;
        public const int SC_MOVE = 0xF010;
        public const int HTCAPTION = 0x0002;

        /// <summary>
        /// Ends any mouse capture held by this thread, so the window manager can take the mouse for
        /// the move that follows.
        /// </summary>
        [DllImport("user32.dll")]
        public static extern bool ReleaseCapture();

        /// <summary>
        /// Declared with a bool return and int parameters; it is used only by
        /// main_panel_Panel1_MouseDown to send the drag command.
        /// </summary>
        [DllImport("user32.dll")]
        public static extern bool SendMessage(IntPtr hwnd, int wMsg, int wParam, int lParam);

        /// <summary>
        /// Last line list accepted from the server; every lookup from a row's ID back to its model
        /// goes through NasModels.Find, so it must hold every row that LvNas can show.
        /// </summary>
        private static List<NasModel> NasModels = null;
        /// <summary>
        /// Rows the virtual list serves by index; InitNas rebuilds it from the full list,
        /// TbSearch_TextChanged replaces it with a filtered subset, and after each change
        /// VirtualListSize is set to its Count.
        /// </summary>
        private static List<ListViewItem> LvNas = new List<ListViewItem>();

        /// <summary>
        /// These are read here but assigned elsewhere; an empty UserName or Password stops every
        /// dial path, and Expiration must be text that Convert.ToDateTime accepts, since Main_Load
        /// formats it.
        /// </summary>
        public static string UserName = string.Empty;
        public static string Password = string.Empty;
        public static string Sessions = string.Empty;
        public static string Expiration = string.Empty;
        public static string SelectLineID = string.Empty;
        /// <summary>
        /// Line the next dial uses; list selection, the first-row default and the random pick from
        /// checked lines all overwrite it, and RasConnWatcher_Connected reads it to show the
        /// connected server.
        /// </summary>
        public static NasModel Nas = null;
        /// <summary>
        /// Set only by the watcher events, so it follows the RAS state rather than the button;
        /// BtnClose_Click asks for confirmation only while it is true.
        /// </summary>
        public static bool VPNConn = false; //VPNConn连接状态
        /// <summary>
        /// IDs of checked rows; it drives the random choice when dialing and lets InitNas restore
        /// check marks after a rebuild. Entries are NasModel.id passed through Convert.ToInt32, so
        /// ids must be numeric text.
        /// </summary>
        public static List<int> ListSelectIDS = new List<int>();
        /// <summary>
        /// These defaults match the radio buttons checked in InitializeComponent, where Checked is
        /// set before the CheckedChanged handlers are attached, so no handler runs at startup and
        /// no IPsec question is asked.
        /// </summary>
        public static bool UsedIpsec = false;
        public static EncryptionT EncryptionT = EncryptionT.NONE;
        public static VpnProtocol protocol = VpnProtocol.L2TP;

        public static bool ReConn = false;//断线重连
        public static bool AutoConn = false;//自动重拨
        /// <summary>
        /// Seconds between auto-dial passes; AutoConnTimer.Interval is this value times 1000, so
        /// the default 60 gives 60000 ms.
        /// </summary>
        public static int ConnValue = 60;//自动重拨间隔
        private Timer AutoConnTimer = new Timer();
        /// <summary>
        /// Set and cleared only inside HandleTime.
        /// </summary>
        public static bool AutoConning = false;
        /// <summary>
        /// Seconds the button has shown 连接中..., counted by TimerBtnConn_Tick and cleared on any
        /// tick when the button shows other text.
        /// </summary>
        public static int BtnConnTimeOut = 0;

        /// <summary>
        /// Created with empty parameters; Main_Load and HandleTime call Init with the entry name,
        /// every dial calls InitVpnParameters just before Connect, and the watcher handlers store
        /// the live connection handle in rasHandle.
        /// </summary>
        private Vpn VPN = new Vpn("", "", "", "", VpnProtocol.NULL, false, EncryptionT.NONE);
        /// <summary>
        /// Reports RAS connections coming up and going down; both handlers filter on the entry name
        /// and change controls only through Invoke.
        /// </summary>
        private RasConnectionWatcher rasConnWatcher = new RasConnectionWatcher();
        //构造函数
        public Main()
        {
            //初始化控件
            InitializeComponent();
        }

        /// <summary>
        /// 执行Dos命令
        /// </summary>
        private static string ExecuteCmd(string strInput)
        {
            // Runs a command line in a hidden cmd.exe and returns whatever it wrote to standard
            // output.
            Process p = new Process();
            p.StartInfo.FileName = "cmd.exe";
            p.StartInfo.UseShellExecute = false;
            p.StartInfo.RedirectStandardInput = true;
            p.StartInfo.RedirectStandardOutput = true;
            p.StartInfo.RedirectStandardError = true;
            p.StartInfo.CreateNoWindow = true; //启动进程时不显示窗口

            p.Start();//启动程序

            //向cmd窗口写入命令 
            p.StandardInput.WriteLine(strInput + " &exit");
            // The line just written ends in &exit, so cmd quits after the command and closes its
            // output; ReadToEnd below returns only then, and WaitForExit follows once the process
            // is done.
            p.StandardInput.AutoFlush = true;
            //获取cmd窗口的输出信息  
            string output = p.StandardOutput.ReadToEnd();//如果还没有输出数据，此代码将阻塞
            //直到cmd窗口不再写入任何的信息
            p.WaitForExit();//等待进程退出  
            p.Close();
            return output;

        }



        /// <summary>
        /// Hover feedback for the custom title-bar buttons: the enclosing panels turn red or faint
        /// white on enter and go back to transparent on leave.
        /// </summary>
        private void BtnClose_MouseEnter(object sender, EventArgs e)
        {
            BtnClosePanel.BackColor = Color.Red;
        }
        private void BtnMin_MouseEnter(object sender, EventArgs e)
        {
            // Alpha 40 of 255 gives a faint white tint over the dark title bar.
            BtnMinPanel.BackColor = Color.FromArgb(40, 255, 255, 255);
        }

        private void BtnClose_MouseLeave(object sender, EventArgs e)
        {
            BtnClosePanel.BackColor = Color.Transparent;
        }
        private void BtnMin_MouseLeave(object sender, EventArgs e)
        {
            BtnMinPanel.BackColor = Color.Transparent;
        }

        [Obsolete]
        private void BtnClose_Click(object sender, EventArgs e)
        {
            // Confirmation is asked only while a VPN connection is up; answering No leaves the
            // window and the connection as they are.
            if (VPNConn)
            {
                if (MessageBox.Show(null, "关闭拨号器将断开连接，是否继续？", "提示", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    // The finally block hides the tray icon and ends the process whether
                    // Disconnect succeeds or throws, after any error box has been closed.
                    try
                    {
                        VPN.Disconnect();
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(null, ex.Message, "提示", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    finally
                    {
                        NotifyIcon.Visible = false;
                        Environment.Exit(0);
                    }
                }
            }
            else
            {
                NotifyIcon.Visible = false;
                Environment.Exit(0);
            }

        }
        //mainPanel主界面拖动功能
        private void main_panel_Panel1_MouseDown(object sender, MouseEventArgs e)
        {

            // The form has no border or caption, so a press on the title strip drops mouse capture
            // and sends SC_MOVE plus HTCAPTION, letting Windows move the window as if its caption
            // were dragged.
            ReleaseCapture();
            SendMessage(this.Handle, WM_SYSCOMMAND, SC_MOVE + HTCAPTION, 0);
        }

        /// <summary>
        /// 从服务器获取可用Nas
        /// </summary>
        private void InitNas()
        {
            // When GetNas returns -1 or no list, NasModels and LvNas stay as they were; an empty
            // list replaces NasModels but leaves the old LvNas rows in place.
            string msg;
            List<NasModel> arr = null;
            int Online = Api.GetNas(out msg, out arr);
            if (Online != -1 && arr != null)
            {
                NasModels = arr;
                if (arr.Count > 0)
                {
                    LvNas = new List<ListViewItem>();
                    for (int i = 0; i < arr.Count; i++)
                    {
                        // A new ListViewItem already holds one empty subitem for its own text,
                        // under the blank checkbox column, so the ID added next is SubItems[1],
                        // location [2], load [3] and status [4]; other handlers read the ID at
                        // index 1.
                        ListViewItem lvi = new ListViewItem();


                        // Check marks come from ListSelectIDS rather than the server, so lines
                        // checked before a refresh stay checked if their ID is still listed.
                        if (ListSelectIDS.Contains(Convert.ToInt32(NasModels[i].id)))
                        {
                            lvi.Checked = true;
                        }
                        else
                        {
                            lvi.Checked = false;
                        }

                        lvi.SubItems.Add(arr[i].id);
                        // Location joins pro, city and isp with spaces; a load of 35 shows as 35%,
                        // and status "1" shows 正常 while any other value shows 维护.
                        lvi.SubItems.Add(string.Format("{0} {1} {2}", arr[i].pro, arr[i].city, arr[i].isp));
                        lvi.SubItems.Add(string.Format("{0}%", NasModels[i].load));
                        lvi.SubItems.Add(arr[i].status == "1" ? "正常" : "维护");
                        LvNas.Add(lvi);
                    }
                }
            }
        }

        private void InitLvLines()
        {
            // Builds five columns and turns on virtual mode, where rows are not stored in Items
            // but fetched by index through RetrieveVirtualItem.
            ColumnHeader ColumnHeader1 = new ColumnHeader();
            ColumnHeader ColumnHeader2 = new ColumnHeader();
            ColumnHeader ColumnHeader3 = new ColumnHeader();
            ColumnHeader ColumnHeader4 = new ColumnHeader();
            ColumnHeader ColumnHeader5 = new ColumnHeader();
            // The first column has no title and is 28 pixels wide to leave room for the checkbox.
            ColumnHeader1.Text = "";
            ColumnHeader1.DisplayIndex = 0;
            ColumnHeader1.Width = 28;
            ColumnHeader2.Text = "ID";
            ColumnHeader2.TextAlign = HorizontalAlignment.Center;
            ColumnHeader2.DisplayIndex = 1;
            ColumnHeader2.Width = 40;
            ColumnHeader3.Text = "线路";
            ColumnHeader3.TextAlign = HorizontalAlignment.Center;
            ColumnHeader3.DisplayIndex = 2;
            ColumnHeader3.Width = 120;
            ColumnHeader4.Text = "负载";
            ColumnHeader4.TextAlign = HorizontalAlignment.Center;
            ColumnHeader4.DisplayIndex = 3;
            ColumnHeader4.Width = 50;
            ColumnHeader5.Text = "状态";
            ColumnHeader5.TextAlign = HorizontalAlignment.Center;
            ColumnHeader5.DisplayIndex = 4;
            ColumnHeader5.Width = 70;


            // Columns are added as ID, line, load, status to match the subitem order.
            LvLines.Columns.AddRange(new ColumnHeader[]{ColumnHeader1,
			ColumnHeader2,
			ColumnHeader3,
			ColumnHeader4,
            ColumnHeader5});

            LvLines.View = System.Windows.Forms.View.Details;
            // Check state lives on the LvNas items themselves; LvLines_MouseClick toggles it and
            // keeps ListSelectIDS in step.
            LvLines.CheckBoxes = true;
            LvLines.VirtualMode = true;
            LvLines.RetrieveVirtualItem += LvLines_RetrieveVirtualItem;
            // No rows until InitNas has built LvNas from the server's list.
            LvLines.VirtualListSize = LvNas.Count;
            // Each item's Checked is flipped twice, ending as it was, and the list area is
            // invalidated so the rows repaint with their check state.
            foreach (ListViewItem item in LvNas)
            {

                item.Checked = !item.Checked;
                item.Checked = !item.Checked;
                LvLines.Invalidate(LvLines.Bounds);
            }
        }

        void LvLines_RetrieveVirtualItem(object sender, RetrieveVirtualItemEventArgs e)
        {
            // With no rows loaded, e.Item is left unset.
            if (LvNas == null || LvNas.Count == 0)
            {
                return;
            }
            e.Item = LvNas[e.ItemIndex];
        }

        /// <summary>
        /// Runs once the form loads: flushes the DNS cache, initializes the VPN entry, shows
        /// account info, loads the lines, preselects the first row, then wires the watcher and the
        /// auto-dial timer.
        /// </summary>
        [Obsolete]
        private void Main_Load(object sender, EventArgs e)
        {
            //清空dns缓存
            ExecuteCmd("ipconfig /flushdns");

            VPN.Init("NorvaRo");

            // The expiration is shown in 24-hour yyyy-MM-dd HH:mm:ss form.
            LabPersonInfo.Text = string.Format(" 账户名称：{0}    最大连接：{1}    到期时间：{2}", UserName, Sessions, Convert.ToDateTime(Expiration).ToString("yyyy-MM-dd HH:mm:ss"));

            //初始化线路
            InitNas();
            InitLvLines();
            // In virtual mode Items[0] is served by RetrieveVirtualItem, so this is LvNas[0]; its
            // ID in SubItems[1] becomes Nas unless Nas already has that ID.
            if (LvLines.Items.Count > 0)
            {
                LvLines.HideSelection = false;
                LvLines.Items[0].Selected = true;
                string ID = LvLines.Items[0].SubItems[1].Text;
                if (Nas != null && Nas.id == ID)
                {
                    return;
                }
                Nas = NasModels.Find(s => s.id == ID);
                
                TbServerName.Text = string.Format("{0} {1} {2}", Nas.pro, Nas.city, Nas.isp);
                
            }

            //VPN连接监视
            rasConnWatcher.Connected += RasConnWatcher_Connected;
            // Both events are subscribed before EnableRaisingEvents turns them on.
            rasConnWatcher.Disconnected += new EventHandler<RasConnectionEventArgs>(rasConnWatcher_Disconnected);
            rasConnWatcher.EnableRaisingEvents = true;


            // The timer gets its handler and interval here but starts only from CbAutoConn_Click.
            AutoConnTimer.Tick += new EventHandler( HandleTime);
            AutoConnTimer.Interval = ConnValue * 1000; //间隔时间
            
             

        }

        /// <summary>
        /// Auto-dial pass, run by AutoConnTimer and once directly when auto-dial is switched on. It
        /// refetches the lines, picks a random checked line with status "1" if one exists,
        /// otherwise keeps the current Nas, and dials without showing any message box.
        /// </summary>
        [Obsolete]
        private void HandleTime(object sender, EventArgs e)
        {
            
            // Both callers run on the UI thread, where Invoke runs the delegate at once, so the
            // button shows 自动拨号... before dialing starts.
            this.Invoke(new EventHandler((s, a) => { BtnConnect.Text = "自动拨号..."; }));
               // AutoConning and the button text must be reset on every exit path below; while
               // AutoConning is true, the Disconnected handler will not redial.
               AutoConning = true;
               try
               {
                   VPN.Init("NorvaRo");
                   // The random choice applies only when some lines are checked; with none, the
                   // dial uses whatever Nas the list selection set.
                   if (ListSelectIDS.Count > 0)
                   { 
                       List<NasModel> arr = null;
                       string msg = "";
                       
                       Api.GetNas(out msg, out arr);
                       if (arr != null && arr.Count > 0 && ListSelectIDS.Exists(id => arr.Exists(s => s.id == id.ToString() && s.status == "1")))
                       {
                           while (true)
                           {
                               NasModel find = arr.Find(s => s.id == ListSelectIDS[new Random().Next(0, ListSelectIDS.Count)].ToString()&&s.status=="1");
                               if (find != null)
                               {
                                   Nas = find;
                                   break;
                               }
                           }
                       } 
                   }
                   if (Nas != null)
                   {
                       if (string.IsNullOrEmpty(UserName) || string.IsNullOrEmpty(Password))
                       {
                           AutoConning = false;
                           BtnConnect.Text = "连接";
                           return;
                          
                       }
                       
                       // Parameters are read from the current static choices on each pass, so
                       // protocol or encryption changes take effect on the next tick.
                       VPN.InitVpnParameters(Nas.hostname, "NorvaRo", UserName,
                       Password, protocol, UsedIpsec, EncryptionT);
                       try
                       {
                           string msg = "";
                           if (!VPN.Connect(out msg))
                           {
                               AutoConning = false;
                               BtnConnect.Text = "连接";
                               return;
                           }
                           // As after a click on 连接: the Connected handler sets "断开", or
                           // TimerBtnConn puts "连接" back after the timeout.
                           BtnConnect.Text = "连接中...";
                       }
                       catch (Exception)
                       {
                           AutoConning = false; 
                           BtnConnect.Text = "连接";
                           return;
                       }

                   }
                   else
                   {
                       // No line is known, so nothing is dialed and the button returns to 连接.
                       BtnConnect.Text = "连接";
                   }
               }
               catch (Exception)
               {
                   AutoConning = false; 
                   BtnConnect.Text = "连接";
                   return;
               }
               // Normal end of a pass, whether a Connect was started or no line was available.
               AutoConning = false;
            }

        //vpn连接断开后执行 
        [Obsolete]
        void rasConnWatcher_Disconnected(object sender, RasConnectionEventArgs e)
        {
            // Only the connection with this client's entry name is handled; other RAS connections
            // are ignored.
            if (e.Connection.EntryName== "NorvaRo")
            {
                VPNConn = false;
                VPN.rasHandle = e.Connection.Handle;
                // "断开中..." means the user clicked 断开, so the line is not dialed again.
                bool byUser = false;
                // Control.Invoke waits for the delegate to finish, so byUser is set before the
                // redial check below reads it.
                this.Invoke(new EventHandler((s, a) =>
                {
                    byUser = BtnConnect.Text == "断开中...";
                    BtnConnect.Text = "连接";
                    LabelVPNStatus.Text = "状态：未连接"; 

                }));

                // A redial needs ReConn on, no auto-dial pass running and a drop not caused by the
                // user; it then also needs credentials and a current Nas with status "1", and
                // every failure ends without a message.
                if (ReConn&&!AutoConning&&!byUser)
                {
                    if (string.IsNullOrEmpty(UserName) || string.IsNullOrEmpty(Password))
                    {
                        
                        return;

                    }
                    if (Nas == null)
                    {
                        return;
                    }

                    if (Nas.status != "1") return;
                   
                        // The same line and options as before are dialed again; on success the
                        // Connected handler updates the button.
                        VPN.InitVpnParameters(Nas.hostname, "NorvaRo", UserName,
                    Password, protocol, UsedIpsec, EncryptionT);
                        try
                        {
                            string msg = "";
                            if (!VPN.Connect(out msg))
                            {
                                return;
                            }
                        }
                        catch (Exception)
                        {
                            return;
                        }
                        
                    
                }
                
            } 
        }
        //vpn连接成功后执行 
        void RasConnWatcher_Connected(object sender, RasConnectionEventArgs e)
        {
            // Marks the connection up, keeps its handle, and on the UI thread sets the button to
            // 断开, which makes the next click a disconnect.
            if (e.Connection.EntryName == "NorvaRo")
            {
                VPNConn = true;
                VPN.rasHandle = e.Connection.Handle;
                this.Invoke(new EventHandler((s, a) =>
                {
                    BtnConnect.Text = "断开";
                    LabelVPNStatus.Text = "状态：已连接";
                    // Nas is read here, so the line chosen at dial time is the one displayed.
                    TbServerName.Text = string.Format("{0} {1} {2}", Nas.pro, Nas.city, Nas.isp);

                }));
                   
            } 
        }

        //刷新线路列表
        private void 刷新ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Refresh reloads the whole list from the server even while a search filter is typed,
            // then resizes the virtual list to the new row count.
            InitNas();
            LvLines.VirtualListSize = LvNas.Count;
            LvLines.Invalidate();

            foreach (ListViewItem item in LvNas)
            {

                item.Checked = !item.Checked;
                item.Checked = !item.Checked;
                LvLines.Invalidate(LvLines.Bounds);
            }
        }

        /// <summary>
        /// Restores the window from the tray and hides the tray icon; 打开主界面 does the same.
        /// </summary>
        private void NotifyIcon_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            this.Show();

            WindowState = FormWindowState.Normal;
            NotifyIcon.Visible = false;
        }

        /// <summary>
        /// Minimizing hides the form instead of changing WindowState, then shows the tray icon with
        /// its menu and a balloon tip with timeout 1000.
        /// </summary>
        private void BtnMin_Click(object sender, EventArgs e)
        {


            this.Hide();
            NotifyIcon.Visible = true;
            NotifyIcon.ContextMenuStrip = cmsNotify;
            NotifyIcon.ShowBalloonTip(1000);
        }

        private void 打开主界面ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.Show();
            WindowState = FormWindowState.Normal;
            NotifyIcon.Visible = false;
        }

        private void 退出ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Exits at once without calling Disconnect, unlike the title-bar close button.
            Environment.Exit(0);
        }

        /// <summary>
        /// Maps the focused row back to its model through the ID in SubItems[1]; choosing the line
        /// already in Nas changes nothing. Any exception thrown while mapping returns early and
        /// skips the repaint.
        /// </summary>
        private void LvLines_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                if (LvLines.Items.Count > 0 && LvLines.FocusedItem != null)
                {
                    string ID = LvLines.FocusedItem.SubItems[1].Text;
                    if (Nas != null && Nas.id == ID)
                    {
                        return;
                    }
                    Nas = NasModels.Find(s => s.id == ID);
                    TbServerName.Text = string.Format("{0} {1} {2}", Nas.pro, Nas.city, Nas.isp);
                }
            }
            catch (Exception)
            {
                return;
            }
            LvLines.Invalidate();
        }

        [Obsolete]
        private void BtnConnect_Click(object sender, EventArgs e)
        {
            // The button text picks the action: 连接 dials, 断开 disconnects, and clicks while it
            // shows 连接中... or 断开中... do nothing. After a successful Connect the text stays 连接中...
            // until RasConnWatcher_Connected sets 断开 or TimerBtnConn_Tick restores 连接.
            if (BtnConnect.Text == "连接")
            {
                BtnConnect.Text = "连接中...";

                if (string.IsNullOrEmpty(UserName) || string.IsNullOrEmpty(Password))
                {
                    MessageBox.Show(null, "请先登录", "提示", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    BtnConnect.Enabled = true;
                    BtnConnect.Text = "连接";
                    return;
                }

                // With checked lines, the random pick used by HandleTime replaces the clicked
                // line; if none of them has status "1", the clicked line is kept and checked
                // below.
                if (ListSelectIDS.Count > 0)
                {
                    List<NasModel> arr = null;
                    string msg = "";

                    Api.GetNas(out msg, out arr);
                    if (arr != null && arr.Count > 0 && ListSelectIDS.Exists(id => arr.Exists(s => s.id == id.ToString() && s.status == "1")))
                    {
                        while (true)
                        {
                            NasModel find = arr.Find(s => s.id == ListSelectIDS[new Random().Next(0, ListSelectIDS.Count)].ToString() && s.status == "1");
                            if (find != null)
                            {
                                Nas = find;
                                break;
                            }
                        }
                    }
                }

                if (Nas == null)
                {
                    MessageBox.Show(null, "请先选择一条线路", "提示", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    BtnConnect.Enabled = true;
                    BtnConnect.Text = "连接";
                    return;
                }

                if (Nas.status != "1")
                {
                    MessageBox.Show(null, "当前线路不可用，请重新选择", "提示", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    BtnConnect.Enabled = true;
                    BtnConnect.Text = "连接";
                    return;
                }
                    VPN.InitVpnParameters(Nas.hostname, "NorvaRo", UserName,
                    Password, protocol, UsedIpsec, EncryptionT);
                    try
                    {
                        string msg = "";
                        if (!VPN.Connect(out msg))
                        {
                            MessageBox.Show(null, msg, "提示", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            BtnConnect.Text = "连接";
                            return;
                        }
 
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(null, ex.Message, "提示", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        BtnConnect.Text = "连接";
                        GC.Collect();
                        return;
                    }
 
            }
            else if (BtnConnect.Text == "断开")
            {
                try
                {
                    // 断开中... is set before Disconnect so the Disconnected handler sees the drop as
                    // made by the user and does not redial; on failure the text goes back to 断开.
                    BtnConnect.Text = "断开中...";
                    VPN.Disconnect();

                }
                catch (Exception ex)
                {
                    MessageBox.Show(null, ex.Message, "提示", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    BtnConnect.Enabled = true;
                    BtnConnect.Text = "断开";
                    return;
                }

            }
        }

        /// <summary>
        /// Filters rows as the search text changes, keeping lines whose pro, city, isp or id
        /// contains the text as a case-sensitive substring; typing 1 keeps ids 1 and 12 and any
        /// line whose location contains 1.
        /// </summary>
        private void TbSearch_TextChanged(object sender, EventArgs e)
        {
            // Nothing happens before a non-empty list has loaded or while the box is disabled.
            if (NasModels != null && NasModels.Count > 0 && TbSearch.Enabled)
            {

                string v = TbSearch.Text;
                if (!string.IsNullOrEmpty(v))
                {
                    // Filtered rows are rebuilt from NasModels without a server call, with check
                    // marks again taken from ListSelectIDS.
                    LvNas = new List<ListViewItem>();
                    for (int i = 0; i < NasModels.Count; i++)
                    {
                        if (!NasModels[i].pro.Contains(v) && !NasModels[i].city.Contains(v) && !NasModels[i].isp.Contains(v) && !NasModels[i].id.Contains(v))
                        {
                            continue;
                        }
                        ListViewItem lvi = new ListViewItem();


                        if (ListSelectIDS.Contains(Convert.ToInt32(NasModels[i].id)))
                        {
                            lvi.Checked = true;
                        }
                        else
                        {
                            lvi.Checked = false;
                        }

                        lvi.SubItems.Add(NasModels[i].id);
                        lvi.SubItems.Add(string.Format("{0} {1} {2}", NasModels[i].pro, NasModels[i].city, NasModels[i].isp));
                        lvi.SubItems.Add(string.Format("{0}%", NasModels[i].load));
                        lvi.SubItems.Add(NasModels[i].status == "1" ? "正常" : "维护");

                        LvNas.Add(lvi);
                    }
                    LvLines.VirtualListSize = LvNas.Count;
                    LvLines.Invalidate();

                    foreach (ListViewItem item in LvNas)
                    {

                        item.Checked = !item.Checked;
                        item.Checked = !item.Checked;
                        LvLines.Invalidate(LvLines.Bounds);
                    }
                }
                else
                {
                    // Clearing the search reloads from the server and reselects the first row, as
                    // Main_Load does.
                    InitNas();
                    LvLines.VirtualListSize = LvNas.Count;
                    LvLines.Invalidate();

                    foreach (ListViewItem item in LvNas)
                    {

                        item.Checked = !item.Checked;
                        item.Checked = !item.Checked;
                        LvLines.Invalidate(LvLines.Bounds);
                    }

                    if (LvLines.Items.Count > 0)
                    {
                        LvLines.HideSelection = false;
                        LvLines.Items[0].Selected = true;
                        string ID = LvLines.Items[0].SubItems[1].Text;
                        if (Nas != null && Nas.id == ID)
                        {
                            return;
                        }
                        Nas = NasModels.Find(s => s.id == ID);
                        TbServerName.Text = string.Format("{0} {1} {2}", Nas.pro, Nas.city, Nas.isp);
                    }
                }
            }
        }

        /// <summary>
        /// A click less than 16 pixels right of the item's left edge counts as a click on its
        /// checkbox: it flips Checked and adds or removes the ID in ListSelectIDS. For an item
        /// starting at x 0, a click at x 10 toggles, while one at x 20 only selects.
        /// </summary>
        private void LvLines_MouseClick(object sender, MouseEventArgs e)
        {

            ListView lv = (ListView)sender;
            ListViewItem lvi = lv.GetItemAt(e.X, e.Y);
            if (lvi != null)
            {
                if (e.X < lvi.Bounds.Left + 16)
                {
                    lvi.Checked = !lvi.Checked;
                    if (lvi.Checked)
                    {
                        ListSelectIDS.Add(Convert.ToInt32(lvi.SubItems[1].Text));
                    }
                    else
                    {
                        // RemoveAll drops every copy of the ID, so one uncheck clears it even if
                        // it was added more than once.
                        ListSelectIDS.RemoveAll(s => s == Convert.ToInt32(lvi.SubItems[1].Text));
                    }
                    lv.Invalidate(lvi.Bounds);


                }
            }

        }

        /// <summary>
        /// Double-click brings ListSelectIDS in line with the row's current check state without
        /// flipping it, adding the ID only if absent.
        /// </summary>
        private void LvLines_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            ListView lv = (ListView)sender;
            ListViewItem lvi = lv.GetItemAt(e.X, e.Y);
            if (lvi != null)
            {
                if (lvi.Checked)
                {
                    if (!ListSelectIDS.Contains(Convert.ToInt32(lvi.SubItems[1].Text)))
                    {
                        ListSelectIDS.Add(Convert.ToInt32(lvi.SubItems[1].Text));
                    }
                }
                else
                {
                    ListSelectIDS.RemoveAll(s => s == Convert.ToInt32(lvi.SubItems[1].Text));
                }
                lv.Invalidate(lvi.Bounds);
            }
        }

        private void button1_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Each time L2TP becomes checked the user is asked about an IPsec pre-shared key and
        /// UsedIpsec follows the answer; choosing another protocol leaves UsedIpsec as it was.
        /// </summary>
        private void RbL2TP_CheckedChanged(object sender, EventArgs e)
        {
           
            if (RbL2TP.Checked)
            {
                if(MessageBox.Show(null, "是否启用ipsec共享密钥？", "提示", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    UsedIpsec = true;
                }else
                {
                    UsedIpsec = false;
                }
                
                protocol = VpnProtocol.L2TP;
            }
        }

        private void RbEncryptNone_CheckedChanged(object sender, EventArgs e)
        {
            // Each radio handler acts only when its button becomes checked, because CheckedChanged
            // also fires when a button is unchecked.
            if (RbEncryptNone.Checked)
            {

                EncryptionT = EncryptionT.NONE;
            }
        }

        private void RbEncryptOptional_CheckedChanged(object sender, EventArgs e)
        {
            if (RbEncryptOptional.Checked)
            {

                EncryptionT = EncryptionT.OPTIONAL;
            }
        }

        private void RbEncryptRequire_CheckedChanged(object sender, EventArgs e)
        {
            if (RbEncryptRequire.Checked)
            {

                EncryptionT = EncryptionT.REQUIRE;
            }
        }

        private void RbEncryptMax_CheckedChanged(object sender, EventArgs e)
        {
            if (RbEncryptMax.Checked)
            {
                EncryptionT = EncryptionT.REQUIREMAX;
            }
        }

        private void RbPPTP_CheckedChanged(object sender, EventArgs e)
        {
            if (RbPPTP.Checked)
            {
                protocol = VpnProtocol.PPTP;
            }
        }

        private void RbSSTP_CheckedChanged(object sender, EventArgs e)
        {
            if (RbSSTP.Checked)
            {
                protocol = VpnProtocol.SSTP;
            }
        }

        private void RbOPENVPN_CheckedChanged(object sender, EventArgs e)
        {
            if (RbOPENVPN.Checked)
            {
                protocol = VpnProtocol.OPENVPN;
            }
        }

        private void CbReConn_Click(object sender, EventArgs e)
        {
             // Click is handled rather than CheckedChanged, so only user clicks update ReConn.
             ReConn = CbReConn.Checked;
            
        }
        [Obsolete]
        private void CbAutoConn_Click(object sender, EventArgs e)
        {
            AutoConn = CbAutoConn.Checked;
            // Turning auto-dial on runs one pass at once, then the timer repeats it every
            // ConnValue seconds; turning it off stops later ticks but not a dial already started.
            if (AutoConn)
            {
                HandleTime(null, null);
                AutoConnTimer.Enabled = true;
                AutoConnTimer.Start();
            }
            else
            {
                AutoConnTimer.Enabled = false;
                AutoConnTimer.Stop(); 
            }
        }

        private void AutoConnValue_ValueChanged(object sender, EventArgs e)
        {
            ConnValue = Convert.ToInt32(AutoConnValue.Value);
            // Zero is skipped because a Forms timer rejects an interval below 1; the highest
            // value, 65535, gives 65535000 ms, which fits in an int.
            if (ConnValue > 0)
            {
                AutoConnTimer.Interval = ConnValue * 1000;
            }
            
        }

        private void LinkLabVps_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            Process.Start("http://pptp.vps-provider.example/");
        }

        private void LinkLabVpn_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            Process.Start("http://www.vpn-provider.example/");
        }

        private void 全选ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // ListSelectIDS is replaced by the IDs of the rows now in LvNas, so with a search
            // filter active only the matching lines stay in it.
            ListSelectIDS = new List<int>();
            foreach (ListViewItem item in LvNas)
            {
                item.Checked = true;
                ListSelectIDS.Add(Convert.ToInt32(item.SubItems[1].Text));
                LvLines.Invalidate(LvLines.Bounds);
            }
        }

        private void 反选ToolStripMenuItem_Click(object sender, EventArgs e)
        {

            // Flips every row in LvNas and adds or removes each ID to match its new state.
            foreach (ListViewItem item in LvNas)
            {
                item.Checked = !item.Checked;
                if (item.Checked)
                {
                    ListSelectIDS.Add(Convert.ToInt32(item.SubItems[1].Text));
                }
                else
                {
                    ListSelectIDS.RemoveAll(s => s == Convert.ToInt32(item.SubItems[1].Text));
                }
                LvLines.Invalidate(LvLines.Bounds);
            }

        }

        private void BtnQQ1_Click(object sender, EventArgs e)
        {
            Process.Start("http://wpa.qq.com/msgrd?v=3&uin=10000001&site=qq&menu=yes");
        }

        private void BtnQQ2_Click(object sender, EventArgs e)
        {
            Process.Start("http://wpa.qq.com/msgrd?v=3&uin=10000002&site=qq&menu=yes");
        }

        private void TimerBtnConn_Tick(object sender, EventArgs e)
        {
            // Runs every second from startup, as TimerBtnConn is enabled in InitializeComponent.
            // The counter rises while the button shows 连接中...; on the tick where it reaches 31 the
            // text goes back to 连接, and the next tick resets the counter.
            if(BtnConnect.Text== "连接中...")
            {
                System.Threading.Interlocked.Increment(ref BtnConnTimeOut);
                if (BtnConnTimeOut > 30)
                {
                    this.Invoke(new EventHandler((s, a) => { BtnConnect.Text = "连接"; }));
                    
                }
            }
            else
            {
                BtnConnTimeOut = 0;
            }

        }

        protected override void Dispose(bool disposing)
        {
            // The designer container holds the tray icon, both context menus and TimerBtnConn;
            // AutoConnTimer and the watcher are created outside it.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the borderless form: a 32-pixel dark strip in the split container's top panel
        /// holds the logo, title and custom minimize and close buttons and starts drags, while the
        /// lower panel holds the searchable line list on the left, connection settings on the right
        /// and a status bar at the bottom.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Main));
            this.MainPanel = new System.Windows.Forms.SplitContainer();
            this.PbLogo = new System.Windows.Forms.PictureBox();
            this.LabTitle = new System.Windows.Forms.Label();
            this.BtnMinPanel = new System.Windows.Forms.Panel();
            this.BtnMin = new System.Windows.Forms.PictureBox();
            this.BtnClosePanel = new System.Windows.Forms.Panel();
            this.BtnClose = new System.Windows.Forms.PictureBox();
            this.PanelRas = new System.Windows.Forms.Panel();
            this.GbRas = new System.Windows.Forms.GroupBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.label5 = new System.Windows.Forms.Label();
            this.LinkLabVpn = new System.Windows.Forms.LinkLabel();
            this.label4 = new System.Windows.Forms.Label();
            this.LinkLabVps = new System.Windows.Forms.LinkLabel();
            this.label3 = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.label2 = new System.Windows.Forms.Label();
            this.AutoConnValue = new System.Windows.Forms.NumericUpDown();
            this.CbAutoConn = new System.Windows.Forms.CheckBox();
            this.CbReConn = new System.Windows.Forms.CheckBox();
            this.GbEncrypt = new System.Windows.Forms.GroupBox();
            this.RbEncryptMax = new System.Windows.Forms.RadioButton();
            this.RbEncryptRequire = new System.Windows.Forms.RadioButton();
            this.RbEncryptOptional = new System.Windows.Forms.RadioButton();
            this.RbEncryptNone = new System.Windows.Forms.RadioButton();
            this.label1 = new System.Windows.Forms.Label();
            this.BtnConnect = new System.Windows.Forms.Button();
            this.GbProtocol = new System.Windows.Forms.GroupBox();
            this.RbOPENVPN = new System.Windows.Forms.RadioButton();
            this.RbSSTP = new System.Windows.Forms.RadioButton();
            this.RbL2TP = new System.Windows.Forms.RadioButton();
            this.RbPPTP = new System.Windows.Forms.RadioButton();
            this.TbServerName = new System.Windows.Forms.TextBox();
            this.LabelServerName = new System.Windows.Forms.Label();
            this.GbLines = new System.Windows.Forms.GroupBox();
            this.PanelLines = new System.Windows.Forms.Panel();
            this.PanelList = new System.Windows.Forms.Panel();
            this.LvLines = new System.Windows.Forms.ListView();
            this.cmsLvLines = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.全选ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.反选ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.刷新ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.PanelSearch = new System.Windows.Forms.Panel();
            this.LabelSearch = new System.Windows.Forms.Label();
            this.TbSearch = new System.Windows.Forms.TextBox();
            this.PanelStatus = new System.Windows.Forms.Panel();
            this.LabelVPNStatus = new System.Windows.Forms.Label();
            this.LabPersonInfo = new System.Windows.Forms.Label();
            this.NotifyIcon = new System.Windows.Forms.NotifyIcon(this.components);
            this.cmsNotify = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.打开主界面ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.退出ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.TimerBtnConn = new System.Windows.Forms.Timer(this.components);
            this.MainPanel.Panel1.SuspendLayout();
            this.MainPanel.Panel2.SuspendLayout();
            this.MainPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.PbLogo)).BeginInit();
            this.BtnMinPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.BtnMin)).BeginInit();
            this.BtnClosePanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.BtnClose)).BeginInit();
            this.PanelRas.SuspendLayout();
            this.GbRas.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.AutoConnValue)).BeginInit();
            this.GbEncrypt.SuspendLayout();
            this.GbProtocol.SuspendLayout();
            this.GbLines.SuspendLayout();
            this.PanelLines.SuspendLayout();
            this.PanelList.SuspendLayout();
            this.cmsLvLines.SuspendLayout();
            this.PanelSearch.SuspendLayout();
            this.PanelStatus.SuspendLayout();
            this.cmsNotify.SuspendLayout();
            this.SuspendLayout();
            // 
            // MainPanel
            // 
            this.MainPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.MainPanel.Location = new System.Drawing.Point(0, 0);
            this.MainPanel.Margin = new System.Windows.Forms.Padding(2);
            this.MainPanel.Name = "MainPanel";
            this.MainPanel.Orientation = System.Windows.Forms.Orientation.Horizontal;
            this.MainPanel.Panel1.BackColor = System.Drawing.Color.FromArgb(41, 50, 56);
            this.MainPanel.Panel1.Controls.Add(this.PbLogo);
            this.MainPanel.Panel1.Controls.Add(this.LabTitle);
            this.MainPanel.Panel1.Controls.Add(this.BtnMinPanel);
            this.MainPanel.Panel1.Controls.Add(this.BtnClosePanel);
            this.MainPanel.Panel1.ForeColor = System.Drawing.Color.White;
            this.MainPanel.Panel1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.main_panel_Panel1_MouseDown);
            this.MainPanel.Panel2.BackColor = System.Drawing.SystemColors.Control;
            this.MainPanel.Panel2.Controls.Add(this.PanelRas);
            this.MainPanel.Panel2.Controls.Add(this.GbLines);
            this.MainPanel.Panel2.Controls.Add(this.PanelStatus);
            this.MainPanel.Size = new System.Drawing.Size(641, 462);
            this.MainPanel.SplitterDistance = 32;
            this.MainPanel.SplitterWidth = 3;
            this.MainPanel.TabIndex = 1;
            this.MainPanel.TabStop = false;
            // 
            // PbLogo
            // 
            this.PbLogo.Image = ((System.Drawing.Image)(resources.GetObject("PbLogo.Image")));
            this.PbLogo.Location = new System.Drawing.Point(5, 7);
            this.PbLogo.Margin = new System.Windows.Forms.Padding(2);
            this.PbLogo.Name = "PbLogo";
            this.PbLogo.Size = new System.Drawing.Size(19, 19);
            this.PbLogo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.PbLogo.TabIndex = 5;
            this.PbLogo.TabStop = false;
            // 
            // LabTitle
            // 
            this.LabTitle.AutoSize = true;
            this.LabTitle.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.LabTitle.Location = new System.Drawing.Point(25, 11);
            this.LabTitle.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.LabTitle.Name = "LabTitle";
            this.LabTitle.Size = new System.Drawing.Size(95, 12);
            this.LabTitle.TabIndex = 6;
            this.LabTitle.Text = "阳光代理 v1.0.2";
            this.LabTitle.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // BtnMinPanel
            // 
            this.BtnMinPanel.Controls.Add(this.BtnMin);
            this.BtnMinPanel.Dock = System.Windows.Forms.DockStyle.Right;
            this.BtnMinPanel.Location = new System.Drawing.Point(563, 0);
            this.BtnMinPanel.Margin = new System.Windows.Forms.Padding(2);
            this.BtnMinPanel.Name = "BtnMinPanel";
            this.BtnMinPanel.Size = new System.Drawing.Size(39, 32);
            this.BtnMinPanel.TabIndex = 3;
            // 
            // BtnMin
            // 
            this.BtnMin.BackColor = System.Drawing.Color.Transparent;
            this.BtnMin.Image = global::VpnClient.Properties.Resources.img_min_default;
            this.BtnMin.Location = new System.Drawing.Point(8, 5);
            this.BtnMin.Margin = new System.Windows.Forms.Padding(2);
            this.BtnMin.Name = "BtnMin";
            this.BtnMin.Size = new System.Drawing.Size(21, 21);
            this.BtnMin.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.BtnMin.TabIndex = 0;
            this.BtnMin.TabStop = false;
            this.BtnMin.Click += new System.EventHandler(this.BtnMin_Click);
            this.BtnMin.MouseEnter += new System.EventHandler(this.BtnMin_MouseEnter);
            this.BtnMin.MouseLeave += new System.EventHandler(this.BtnMin_MouseLeave);
            // 
            // BtnClosePanel
            // 
            this.BtnClosePanel.Controls.Add(this.BtnClose);
            this.BtnClosePanel.Dock = System.Windows.Forms.DockStyle.Right;
            this.BtnClosePanel.Location = new System.Drawing.Point(602, 0);
            this.BtnClosePanel.Margin = new System.Windows.Forms.Padding(2);
            this.BtnClosePanel.Name = "BtnClosePanel";
            this.BtnClosePanel.Size = new System.Drawing.Size(39, 32);
            this.BtnClosePanel.TabIndex = 0;
            // 
            // BtnClose
            // 
            this.BtnClose.BackColor = System.Drawing.Color.Transparent;
            this.BtnClose.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("BtnClose.BackgroundImage")));
            this.BtnClose.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.BtnClose.Location = new System.Drawing.Point(8, 6);
            this.BtnClose.Margin = new System.Windows.Forms.Padding(2);
            this.BtnClose.Name = "BtnClose";
            this.BtnClose.Size = new System.Drawing.Size(21, 21);
            this.BtnClose.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.BtnClose.TabIndex = 0;
            this.BtnClose.TabStop = false;
            this.BtnClose.Click += new System.EventHandler(this.BtnClose_Click);
            this.BtnClose.MouseEnter += new System.EventHandler(this.BtnClose_MouseEnter);
            this.BtnClose.MouseLeave += new System.EventHandler(this.BtnClose_MouseLeave);
            // 
            // PanelRas
            // 
            this.PanelRas.Controls.Add(this.GbRas);
            this.PanelRas.Dock = System.Windows.Forms.DockStyle.Fill;
            this.PanelRas.Location = new System.Drawing.Point(342, 0);
            this.PanelRas.Margin = new System.Windows.Forms.Padding(2);
            this.PanelRas.Name = "PanelRas";
            this.PanelRas.Size = new System.Drawing.Size(299, 403);
            this.PanelRas.TabIndex = 2;
            // 
            // GbRas
            // 
            this.GbRas.Controls.Add(this.groupBox2);
            this.GbRas.Controls.Add(this.groupBox1);
            this.GbRas.Controls.Add(this.GbEncrypt);
            this.GbRas.Controls.Add(this.label1);
            this.GbRas.Controls.Add(this.BtnConnect);
            this.GbRas.Controls.Add(this.GbProtocol);
            this.GbRas.Controls.Add(this.TbServerName);
            this.GbRas.Controls.Add(this.LabelServerName);
            this.GbRas.Dock = System.Windows.Forms.DockStyle.Fill;
            this.GbRas.Location = new System.Drawing.Point(0, 0);
            this.GbRas.Margin = new System.Windows.Forms.Padding(2);
            this.GbRas.Name = "GbRas";
            this.GbRas.Padding = new System.Windows.Forms.Padding(2);
            this.GbRas.Size = new System.Drawing.Size(299, 403);
            this.GbRas.TabIndex = 0;
            this.GbRas.TabStop = false;
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.label5);
            this.groupBox2.Controls.Add(this.LinkLabVpn);
            this.groupBox2.Controls.Add(this.label4);
            this.groupBox2.Controls.Add(this.LinkLabVps);
            this.groupBox2.Controls.Add(this.label3);
            this.groupBox2.Location = new System.Drawing.Point(12, 245);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(266, 153);
            this.groupBox2.TabIndex = 12;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "联系我们";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(7, 57);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(131, 12);
            this.label5.TabIndex = 2;
            this.label5.Text = "代理大客户QQ：10000003";
            // 
            // LinkLabVpn
            // 
            this.LinkLabVpn.ActiveLinkColor = System.Drawing.Color.FromArgb(41, 50, 56);
            this.LinkLabVpn.AutoSize = true;
            this.LinkLabVpn.BackColor = System.Drawing.Color.Transparent;
            this.LinkLabVpn.DisabledLinkColor = System.Drawing.Color.FromArgb(41, 50, 56);
            this.LinkLabVpn.LinkColor = System.Drawing.Color.FromArgb(41, 50, 56);
            this.LinkLabVpn.Location = new System.Drawing.Point(220, 138);
            this.LinkLabVpn.Name = "LinkLabVpn";
            this.LinkLabVpn.Size = new System.Drawing.Size(47, 12);
            this.LinkLabVpn.TabIndex = 11;
            this.LinkLabVpn.TabStop = true;
            this.LinkLabVpn.Text = "VPS官网";
            this.LinkLabVpn.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.LinkLabVpn_LinkClicked);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(7, 39);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(95, 12);
            this.label4.TabIndex = 1;
            this.label4.Text = "客服QQ：10000001";
            // 
            // LinkLabVps
            // 
            this.LinkLabVps.ActiveLinkColor = System.Drawing.Color.FromArgb(41, 50, 56);
            this.LinkLabVps.AutoSize = true;
            this.LinkLabVps.DisabledLinkColor = System.Drawing.Color.FromArgb(41, 50, 56);
            this.LinkLabVps.LinkColor = System.Drawing.Color.FromArgb(41, 50, 56);
            this.LinkLabVps.Location = new System.Drawing.Point(161, 138);
            this.LinkLabVps.Name = "LinkLabVps";
            this.LinkLabVps.Size = new System.Drawing.Size(53, 12);
            this.LinkLabVps.TabIndex = 10;
            this.LinkLabVps.TabStop = true;
            this.LinkLabVps.Text = "PPTP官网";
            this.LinkLabVps.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.LinkLabVps_LinkClicked);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(7, 21);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(95, 12);
            this.label3.TabIndex = 0;
            this.label3.Text = "客服QQ：10000002";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.AutoConnValue);
            this.groupBox1.Controls.Add(this.CbAutoConn);
            this.groupBox1.Controls.Add(this.CbReConn);
            this.groupBox1.Location = new System.Drawing.Point(8, 149);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(269, 49);
            this.groupBox1.TabIndex = 9;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "其它设置";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(246, 21);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(17, 12);
            this.label2.TabIndex = 3;
            this.label2.Text = "秒";
            // 
            // AutoConnValue
            // 
            this.AutoConnValue.Location = new System.Drawing.Point(193, 17);
            this.AutoConnValue.Maximum = new decimal(new int[] { 65535, 0, 0, 0 });
            this.AutoConnValue.Name = "AutoConnValue";
            this.AutoConnValue.Size = new System.Drawing.Size(49, 21);
            this.AutoConnValue.TabIndex = 2;
            this.AutoConnValue.Value = new decimal(new int[] { 60, 0, 0, 0 });
            this.AutoConnValue.ValueChanged += new System.EventHandler(this.AutoConnValue_ValueChanged);
            // 
            // CbAutoConn
            // 
            this.CbAutoConn.AutoSize = true;
            this.CbAutoConn.Location = new System.Drawing.Point(85, 20);
            this.CbAutoConn.Name = "CbAutoConn";
            this.CbAutoConn.Size = new System.Drawing.Size(108, 16);
            this.CbAutoConn.TabIndex = 1;
            this.CbAutoConn.Text = "自动重拨，间隔";
            this.CbAutoConn.UseVisualStyleBackColor = true;
            this.CbAutoConn.Click += new System.EventHandler(this.CbAutoConn_Click);
            // 
            // CbReConn
            // 
            this.CbReConn.AutoSize = true;
            this.CbReConn.Location = new System.Drawing.Point(7, 21);
            this.CbReConn.Name = "CbReConn";
            this.CbReConn.Size = new System.Drawing.Size(72, 16);
            this.CbReConn.TabIndex = 0;
            this.CbReConn.Text = "断线重连";
            this.CbReConn.UseVisualStyleBackColor = true;
            this.CbReConn.Click += new System.EventHandler(this.CbReConn_Click);
            // 
            // GbEncrypt
            // 
            this.GbEncrypt.Controls.Add(this.RbEncryptMax);
            this.GbEncrypt.Controls.Add(this.RbEncryptRequire);
            this.GbEncrypt.Controls.Add(this.RbEncryptOptional);
            this.GbEncrypt.Controls.Add(this.RbEncryptNone);
            this.GbEncrypt.Location = new System.Drawing.Point(8, 96);
            this.GbEncrypt.Margin = new System.Windows.Forms.Padding(2);
            this.GbEncrypt.Name = "GbEncrypt";
            this.GbEncrypt.Padding = new System.Windows.Forms.Padding(2);
            this.GbEncrypt.Size = new System.Drawing.Size(271, 47);
            this.GbEncrypt.TabIndex = 8;
            this.GbEncrypt.TabStop = false;
            this.GbEncrypt.Text = "数据加密";
            // 
            // RbEncryptMax
            // 
            this.RbEncryptMax.AutoSize = true;
            this.RbEncryptMax.Location = new System.Drawing.Point(197, 18);
            this.RbEncryptMax.Margin = new System.Windows.Forms.Padding(2);
            this.RbEncryptMax.Name = "RbEncryptMax";
            this.RbEncryptMax.Size = new System.Drawing.Size(71, 16);
            this.RbEncryptMax.TabIndex = 3;
            this.RbEncryptMax.Text = "最大强度";
            this.RbEncryptMax.UseVisualStyleBackColor = true;
            this.RbEncryptMax.CheckedChanged += new System.EventHandler(this.RbEncryptMax_CheckedChanged);
            // 
            // RbEncryptRequire
            // 
            this.RbEncryptRequire.AutoSize = true;
            this.RbEncryptRequire.Location = new System.Drawing.Point(133, 18);
            this.RbEncryptRequire.Margin = new System.Windows.Forms.Padding(2);
            this.RbEncryptRequire.Name = "RbEncryptRequire";
            this.RbEncryptRequire.Size = new System.Drawing.Size(47, 16);
            this.RbEncryptRequire.TabIndex = 2;
            this.RbEncryptRequire.Text = "需要";
            this.RbEncryptRequire.UseVisualStyleBackColor = true;
            this.RbEncryptRequire.CheckedChanged += new System.EventHandler(this.RbEncryptRequire_CheckedChanged);
            // 
            // RbEncryptOptional
            // 
            this.RbEncryptOptional.AutoSize = true;
            this.RbEncryptOptional.Location = new System.Drawing.Point(69, 18);
            this.RbEncryptOptional.Margin = new System.Windows.Forms.Padding(2);
            this.RbEncryptOptional.Name = "RbEncryptOptional";
            this.RbEncryptOptional.Size = new System.Drawing.Size(47, 16);
            this.RbEncryptOptional.TabIndex = 1;
            this.RbEncryptOptional.Text = "可选";
            this.RbEncryptOptional.UseVisualStyleBackColor = true;
            this.RbEncryptOptional.CheckedChanged += new System.EventHandler(this.RbEncryptOptional_CheckedChanged);
            // 
            // RbEncryptNone
            // 
            this.RbEncryptNone.AutoSize = true;
            this.RbEncryptNone.Checked = true;
            this.RbEncryptNone.Location = new System.Drawing.Point(5, 19);
            this.RbEncryptNone.Margin = new System.Windows.Forms.Padding(2);
            this.RbEncryptNone.Name = "RbEncryptNone";
            this.RbEncryptNone.Size = new System.Drawing.Size(59, 16);
            this.RbEncryptNone.TabIndex = 0;
            this.RbEncryptNone.TabStop = true;
            this.RbEncryptNone.Text = "不允许";
            this.RbEncryptNone.UseVisualStyleBackColor = true;
            this.RbEncryptNone.CheckedChanged += new System.EventHandler(this.RbEncryptNone_CheckedChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(62, 45);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(0, 12);
            this.label1.TabIndex = 6;
            // 
            // BtnConnect
            // 
            this.BtnConnect.BackColor = System.Drawing.Color.FromArgb(41, 50, 56);
            this.BtnConnect.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.BtnConnect.Font = new System.Drawing.Font("宋体", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.BtnConnect.ForeColor = System.Drawing.Color.White;
            this.BtnConnect.Location = new System.Drawing.Point(7, 206);
            this.BtnConnect.Margin = new System.Windows.Forms.Padding(2);
            this.BtnConnect.Name = "BtnConnect";
            this.BtnConnect.Size = new System.Drawing.Size(270, 33);
            this.BtnConnect.TabIndex = 4;
            this.BtnConnect.Text = "连接";
            this.BtnConnect.UseVisualStyleBackColor = false;
            this.BtnConnect.Click += new System.EventHandler(this.BtnConnect_Click);
            // 
            // GbProtocol
            // 
            this.GbProtocol.Controls.Add(this.RbOPENVPN);
            this.GbProtocol.Controls.Add(this.RbSSTP);
            this.GbProtocol.Controls.Add(this.RbL2TP);
            this.GbProtocol.Controls.Add(this.RbPPTP);
            this.GbProtocol.Location = new System.Drawing.Point(7, 45);
            this.GbProtocol.Margin = new System.Windows.Forms.Padding(2);
            this.GbProtocol.Name = "GbProtocol";
            this.GbProtocol.Padding = new System.Windows.Forms.Padding(2);
            this.GbProtocol.Size = new System.Drawing.Size(271, 47);
            this.GbProtocol.TabIndex = 2;
            this.GbProtocol.TabStop = false;
            this.GbProtocol.Text = "类型";
            // 
            // RbOPENVPN
            // 
            this.RbOPENVPN.AutoSize = true;
            this.RbOPENVPN.Enabled = false;
            this.RbOPENVPN.Location = new System.Drawing.Point(197, 18);
            this.RbOPENVPN.Margin = new System.Windows.Forms.Padding(2);
            this.RbOPENVPN.Name = "RbOPENVPN";
            this.RbOPENVPN.Size = new System.Drawing.Size(65, 16);
            this.RbOPENVPN.TabIndex = 3;
            this.RbOPENVPN.Text = "OPENVPN";
            this.RbOPENVPN.UseVisualStyleBackColor = true;
            this.RbOPENVPN.Visible = false;
            this.RbOPENVPN.CheckedChanged += new System.EventHandler(this.RbOPENVPN_CheckedChanged);
            // 
            // RbSSTP
            // 
            this.RbSSTP.AutoSize = true;
            this.RbSSTP.Location = new System.Drawing.Point(133, 18);
            this.RbSSTP.Margin = new System.Windows.Forms.Padding(2);
            this.RbSSTP.Name = "RbSSTP";
            this.RbSSTP.Size = new System.Drawing.Size(47, 16);
            this.RbSSTP.TabIndex = 2;
            this.RbSSTP.Text = "SSTP";
            this.RbSSTP.UseVisualStyleBackColor = true;
            this.RbSSTP.CheckedChanged += new System.EventHandler(this.RbSSTP_CheckedChanged);
            // 
            // RbL2TP
            // 
            this.RbL2TP.AutoSize = true;
            this.RbL2TP.Checked = true;
            this.RbL2TP.Location = new System.Drawing.Point(69, 18);
            this.RbL2TP.Margin = new System.Windows.Forms.Padding(2);
            this.RbL2TP.Name = "RbL2TP";
            this.RbL2TP.Size = new System.Drawing.Size(47, 16);
            this.RbL2TP.TabIndex = 1;
            this.RbL2TP.TabStop = true;
            this.RbL2TP.Text = "L2TP";
            this.RbL2TP.UseVisualStyleBackColor = true;
            this.RbL2TP.CheckedChanged += new System.EventHandler(this.RbL2TP_CheckedChanged);
            // 
            // RbPPTP
            // 
            this.RbPPTP.AutoSize = true;
            this.RbPPTP.Location = new System.Drawing.Point(5, 19);
            this.RbPPTP.Margin = new System.Windows.Forms.Padding(2);
            this.RbPPTP.Name = "RbPPTP";
            this.RbPPTP.Size = new System.Drawing.Size(47, 16);
            this.RbPPTP.TabIndex = 0;
            this.RbPPTP.Text = "PPTP";
            this.RbPPTP.UseVisualStyleBackColor = true;
            this.RbPPTP.CheckedChanged += new System.EventHandler(this.RbPPTP_CheckedChanged);
            // 
            // TbServerName
            // 
            this.TbServerName.Enabled = false;
            this.TbServerName.Location = new System.Drawing.Point(62, 16);
            this.TbServerName.Margin = new System.Windows.Forms.Padding(2);
            this.TbServerName.Name = "TbServerName";
            this.TbServerName.Size = new System.Drawing.Size(215, 21);
            this.TbServerName.TabIndex = 1;
            // 
            // LabelServerName
            // 
            this.LabelServerName.AutoSize = true;
            this.LabelServerName.Location = new System.Drawing.Point(5, 20);
            this.LabelServerName.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.LabelServerName.Name = "LabelServerName";
            this.LabelServerName.Size = new System.Drawing.Size(53, 12);
            this.LabelServerName.TabIndex = 0;
            this.LabelServerName.Text = "服务器名";
            // 
            // GbLines
            // 
            this.GbLines.Controls.Add(this.PanelLines);
            this.GbLines.Dock = System.Windows.Forms.DockStyle.Left;
            this.GbLines.Location = new System.Drawing.Point(0, 0);
            this.GbLines.Margin = new System.Windows.Forms.Padding(2);
            this.GbLines.Name = "GbLines";
            this.GbLines.Padding = new System.Windows.Forms.Padding(2);
            this.GbLines.Size = new System.Drawing.Size(342, 403);
            this.GbLines.TabIndex = 1;
            this.GbLines.TabStop = false;
            this.GbLines.Text = "线路（单击选择线路，多线路随机请勾选，右键全选/反选）";
            // 
            // PanelLines
            // 
            this.PanelLines.Controls.Add(this.PanelList);
            this.PanelLines.Controls.Add(this.PanelSearch);
            this.PanelLines.Dock = System.Windows.Forms.DockStyle.Fill;
            this.PanelLines.Location = new System.Drawing.Point(2, 16);
            this.PanelLines.Margin = new System.Windows.Forms.Padding(2);
            this.PanelLines.Name = "PanelLines";
            this.PanelLines.Size = new System.Drawing.Size(338, 385);
            this.PanelLines.TabIndex = 1;
            // 
            // PanelList
            // 
            this.PanelList.Controls.Add(this.LvLines);
            this.PanelList.Dock = System.Windows.Forms.DockStyle.Fill;
            this.PanelList.Location = new System.Drawing.Point(0, 25);
            this.PanelList.Margin = new System.Windows.Forms.Padding(2);
            this.PanelList.Name = "PanelList";
            this.PanelList.Size = new System.Drawing.Size(338, 360);
            this.PanelList.TabIndex = 1;
            // 
            // LvLines
            // 
            this.LvLines.BackColor = System.Drawing.Color.White;
            this.LvLines.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.LvLines.ContextMenuStrip = this.cmsLvLines;
            this.LvLines.Dock = System.Windows.Forms.DockStyle.Fill;
            this.LvLines.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.LvLines.FullRowSelect = true;
            this.LvLines.GridLines = true;
            this.LvLines.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.LvLines.HideSelection = false;
            this.LvLines.Location = new System.Drawing.Point(0, 0);
            this.LvLines.Margin = new System.Windows.Forms.Padding(2);
            this.LvLines.Name = "LvLines";
            this.LvLines.Size = new System.Drawing.Size(338, 360);
            this.LvLines.TabIndex = 0;
            this.LvLines.UseCompatibleStateImageBehavior = false;
            this.LvLines.SelectedIndexChanged += new System.EventHandler(this.LvLines_SelectedIndexChanged);
            this.LvLines.MouseClick += new System.Windows.Forms.MouseEventHandler(this.LvLines_MouseClick);
            this.LvLines.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.LvLines_MouseDoubleClick);
            // 
            // cmsLvLines
            // 
            this.cmsLvLines.BackColor = System.Drawing.Color.White;
            this.cmsLvLines.ImageScalingSize = new System.Drawing.Size(24, 24);
            this.cmsLvLines.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.全选ToolStripMenuItem,
            this.反选ToolStripMenuItem,
            this.刷新ToolStripMenuItem});
            this.cmsLvLines.Name = "cmsLvLines";
            this.cmsLvLines.Size = new System.Drawing.Size(176, 70);
            // 
            // 全选ToolStripMenuItem
            // 
            this.全选ToolStripMenuItem.Name = "全选ToolStripMenuItem";
            this.全选ToolStripMenuItem.ShortcutKeys = System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.A;
            this.全选ToolStripMenuItem.Size = new System.Drawing.Size(175, 22);
            this.全选ToolStripMenuItem.Text = "全选";
            this.全选ToolStripMenuItem.Click += new System.EventHandler(this.全选ToolStripMenuItem_Click);
            // 
            // 反选ToolStripMenuItem
            // 
            this.反选ToolStripMenuItem.Name = "反选ToolStripMenuItem";
            this.反选ToolStripMenuItem.ShortcutKeys = System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Shift | System.Windows.Forms.Keys.I;
            this.反选ToolStripMenuItem.Size = new System.Drawing.Size(175, 22);
            this.反选ToolStripMenuItem.Text = "反选";
            this.反选ToolStripMenuItem.Click += new System.EventHandler(this.反选ToolStripMenuItem_Click);
            // 
            // 刷新ToolStripMenuItem
            // 
            this.刷新ToolStripMenuItem.Name = "刷新ToolStripMenuItem";
            this.刷新ToolStripMenuItem.Size = new System.Drawing.Size(175, 22);
            this.刷新ToolStripMenuItem.Text = "刷新列表";
            this.刷新ToolStripMenuItem.Click += new System.EventHandler(this.刷新ToolStripMenuItem_Click);
            // 
            // PanelSearch
            // 
            this.PanelSearch.Controls.Add(this.LabelSearch);
            this.PanelSearch.Controls.Add(this.TbSearch);
            this.PanelSearch.Dock = System.Windows.Forms.DockStyle.Top;
            this.PanelSearch.Location = new System.Drawing.Point(0, 0);
            this.PanelSearch.Margin = new System.Windows.Forms.Padding(2);
            this.PanelSearch.Name = "PanelSearch";
            this.PanelSearch.Size = new System.Drawing.Size(338, 25);
            this.PanelSearch.TabIndex = 0;
            // 
            // LabelSearch
            // 
            this.LabelSearch.AutoSize = true;
            this.LabelSearch.Location = new System.Drawing.Point(3, 6);
            this.LabelSearch.Name = "LabelSearch";
            this.LabelSearch.Size = new System.Drawing.Size(53, 12);
            this.LabelSearch.TabIndex = 3;
            this.LabelSearch.Text = "线路搜索";
            // 
            // TbSearch
            // 
            this.TbSearch.ForeColor = System.Drawing.Color.Black;
            this.TbSearch.Location = new System.Drawing.Point(56, 1);
            this.TbSearch.Margin = new System.Windows.Forms.Padding(2);
            this.TbSearch.Name = "TbSearch";
            this.TbSearch.Size = new System.Drawing.Size(253, 21);
            this.TbSearch.TabIndex = 2;
            this.TbSearch.TextChanged += new System.EventHandler(this.TbSearch_TextChanged);
            // 
            // PanelStatus
            // 
            this.PanelStatus.BackColor = System.Drawing.Color.FromArgb(41, 50, 56);
            this.PanelStatus.Controls.Add(this.LabelVPNStatus);
            this.PanelStatus.Controls.Add(this.LabPersonInfo);
            this.PanelStatus.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.PanelStatus.Location = new System.Drawing.Point(0, 403);
            this.PanelStatus.Margin = new System.Windows.Forms.Padding(2);
            this.PanelStatus.Name = "PanelStatus";
            this.PanelStatus.Size = new System.Drawing.Size(641, 24);
            this.PanelStatus.TabIndex = 0;
            // 
            // LabelVPNStatus
            // 
            this.LabelVPNStatus.Dock = System.Windows.Forms.DockStyle.Right;
            this.LabelVPNStatus.ForeColor = System.Drawing.Color.White;
            this.LabelVPNStatus.Location = new System.Drawing.Point(541, 0);
            this.LabelVPNStatus.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.LabelVPNStatus.Name = "LabelVPNStatus";
            this.LabelVPNStatus.Size = new System.Drawing.Size(100, 24);
            this.LabelVPNStatus.TabIndex = 1;
            this.LabelVPNStatus.Text = "状态：未连接";
            this.LabelVPNStatus.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // LabPersonInfo
            // 
            this.LabPersonInfo.BackColor = System.Drawing.Color.Transparent;
            this.LabPersonInfo.Dock = System.Windows.Forms.DockStyle.Fill;
            this.LabPersonInfo.ForeColor = System.Drawing.Color.White;
            this.LabPersonInfo.Location = new System.Drawing.Point(0, 0);
            this.LabPersonInfo.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.LabPersonInfo.Name = "LabPersonInfo";
            this.LabPersonInfo.Size = new System.Drawing.Size(641, 24);
            this.LabPersonInfo.TabIndex = 0;
            this.LabPersonInfo.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // NotifyIcon
            // 
            this.NotifyIcon.BalloonTipIcon = System.Windows.Forms.ToolTipIcon.Info;
            this.NotifyIcon.BalloonTipText = "转至后台运行";
            this.NotifyIcon.BalloonTipTitle = "阳光代理";
            this.NotifyIcon.Icon = ((System.Drawing.Icon)(resources.GetObject("NotifyIcon.Icon")));
            this.NotifyIcon.Text = "阳光代理";
            this.NotifyIcon.Visible = true;
            this.NotifyIcon.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.NotifyIcon_MouseDoubleClick);
            // 
            // cmsNotify
            // 
            this.cmsNotify.ImageScalingSize = new System.Drawing.Size(24, 24);
            this.cmsNotify.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.打开主界面ToolStripMenuItem,
            this.退出ToolStripMenuItem});
            this.cmsNotify.Name = "cmsNotify";
            this.cmsNotify.Size = new System.Drawing.Size(137, 48);
            // 
            // 打开主界面ToolStripMenuItem
            // 
            this.打开主界面ToolStripMenuItem.Name = "打开主界面ToolStripMenuItem";
            this.打开主界面ToolStripMenuItem.Size = new System.Drawing.Size(136, 22);
            this.打开主界面ToolStripMenuItem.Text = "打开主界面";
            this.打开主界面ToolStripMenuItem.Click += new System.EventHandler(this.打开主界面ToolStripMenuItem_Click);
            // 
            // 退出ToolStripMenuItem
            // 
            this.退出ToolStripMenuItem.Name = "退出ToolStripMenuItem";
            this.退出ToolStripMenuItem.Size = new System.Drawing.Size(136, 22);
            this.退出ToolStripMenuItem.Text = "退出";
            this.退出ToolStripMenuItem.Click += new System.EventHandler(this.退出ToolStripMenuItem_Click);
            // 
            // TimerBtnConn
            // 
            this.TimerBtnConn.Enabled = true;
            this.TimerBtnConn.Interval = 1000;
            this.TimerBtnConn.Tick += new System.EventHandler(this.TimerBtnConn_Tick);
            // 
            // Main
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(641, 462);
            this.Controls.Add(this.MainPanel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(2);
            this.Name = "Main";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "阳光代理";
            this.Load += new System.EventHandler(this.Main_Load);
            this.MainPanel.Panel1.ResumeLayout(false);
            this.MainPanel.Panel1.PerformLayout();
            this.MainPanel.Panel2.ResumeLayout(false);
            this.MainPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.PbLogo)).EndInit();
            this.BtnMinPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.BtnMin)).EndInit();
            this.BtnClosePanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.BtnClose)).EndInit();
            this.PanelRas.ResumeLayout(false);
            this.GbRas.ResumeLayout(false);
            this.GbRas.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.AutoConnValue)).EndInit();
            this.GbEncrypt.ResumeLayout(false);
            this.GbEncrypt.PerformLayout();
            this.GbProtocol.ResumeLayout(false);
            this.GbProtocol.PerformLayout();
            this.GbLines.ResumeLayout(false);
            this.PanelLines.ResumeLayout(false);
            this.PanelList.ResumeLayout(false);
            this.cmsLvLines.ResumeLayout(false);
            this.PanelSearch.ResumeLayout(false);
            this.PanelSearch.PerformLayout();
            this.PanelStatus.ResumeLayout(false);
            this.cmsNotify.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Controls created with this container are disposed in Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.SplitContainer MainPanel;
        private System.Windows.Forms.Panel BtnClosePanel;
        private System.Windows.Forms.PictureBox BtnClose;
        private System.Windows.Forms.Panel PanelStatus;
        private System.Windows.Forms.GroupBox GbLines;
        /// <summary>
        /// After InitLvLines it runs in virtual mode, so reading Items goes through LvNas.
        /// </summary>
        private System.Windows.Forms.ListView LvLines;
        private System.Windows.Forms.ContextMenuStrip cmsLvLines;
        private System.Windows.Forms.ToolStripMenuItem 刷新ToolStripMenuItem;
        private System.Windows.Forms.Label LabPersonInfo;
        private System.Windows.Forms.Panel BtnMinPanel;
        private System.Windows.Forms.PictureBox BtnMin;
        private System.Windows.Forms.NotifyIcon NotifyIcon;
        private System.Windows.Forms.ContextMenuStrip cmsNotify;
        private System.Windows.Forms.ToolStripMenuItem 打开主界面ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 退出ToolStripMenuItem;
        private System.Windows.Forms.PictureBox PbLogo;
        private System.Windows.Forms.Label LabTitle;
        private System.Windows.Forms.Panel PanelRas;
        private System.Windows.Forms.GroupBox GbRas;
        private System.Windows.Forms.Label LabelServerName;
        private System.Windows.Forms.TextBox TbServerName;
        private System.Windows.Forms.GroupBox GbProtocol;
        private System.Windows.Forms.RadioButton RbL2TP;
        private System.Windows.Forms.RadioButton RbPPTP;
        private System.Windows.Forms.RadioButton RbSSTP;
        private System.Windows.Forms.RadioButton RbOPENVPN;
        /// <summary>
        /// Its Text is the connection state read by BtnConnect_Click, the watcher handlers and
        /// TimerBtnConn_Tick.
        /// </summary>
        private System.Windows.Forms.Button BtnConnect;
        private System.Windows.Forms.Label LabelVPNStatus;
        private System.Windows.Forms.Panel PanelLines;
        private System.Windows.Forms.Panel PanelSearch;
        private System.Windows.Forms.Panel PanelList;
        private System.Windows.Forms.TextBox TbSearch;
        private System.Windows.Forms.Label LabelSearch;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.GroupBox GbEncrypt;
        private System.Windows.Forms.RadioButton RbEncryptMax;
        private System.Windows.Forms.RadioButton RbEncryptRequire;
        private System.Windows.Forms.RadioButton RbEncryptOptional;
        private System.Windows.Forms.RadioButton RbEncryptNone;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.CheckBox CbReConn;
        private System.Windows.Forms.CheckBox CbAutoConn;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.NumericUpDown AutoConnValue;
        private System.Windows.Forms.LinkLabel LinkLabVps;
        private System.Windows.Forms.LinkLabel LinkLabVpn;
        private System.Windows.Forms.ToolStripMenuItem 全选ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 反选ToolStripMenuItem;
        /// <summary>
        /// Enabled with a 1000 ms interval in InitializeComponent; it times the dial wait shown as
        /// 连接中....
        /// </summary>
        private System.Windows.Forms.Timer TimerBtnConn;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label5;
    }
}

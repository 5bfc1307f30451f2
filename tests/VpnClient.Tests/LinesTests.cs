/*
 * Checks the main window's line list: loading, selecting a row, ticking boxes, and the invert and
 * select-all menu items. It also covers refresh, search filtering, and minimising to the tray.
 * Ticks are compared both on the rows and in Main.ListSelectIDS, which must always agree. The last
 * class starts the window with the API unreachable.
 */
using System.Linq;
using System.Windows.Forms;
using VpnClient.Window;
using Xunit;

namespace VpnClient.Tests
{
    public class LinesTests : MainWindow
    {
        /// <summary>
        /// Skip(1) drops the item's own text, so a row reads id, name, load, status.
        /// </summary>
        private string[] Row(int row) => Ui(() => LvLines.Items[row].SubItems.Cast<ListViewItem.ListViewSubItem>().Skip(1).Select(s => s.Text).ToArray());

        private ListViewItem[] Rows() => Ui(() => Enumerable.Range(0, LvLines.Items.Count).Select(i => LvLines.Items[i]).ToArray());

        /// <summary>
        /// Column 1 holds the line id, so this yields the ids of the ticked rows in list order.
        /// </summary>
        private int[] Ticked() => Rows().Where(i => i.Checked).Select(i => int.Parse(i.SubItems[1].Text)).ToArray();

        /// <summary>
        /// Builds a left click x pixels from the row's left edge at mid-height. At x 5 it lands on
        /// the check box; at x 20 it lands past it.
        /// </summary>
        private void Mouse(string handler, int row, int x = 5)
        {
            var bounds = Ui(() => LvLines.Items[row].Bounds);
            Handle(handler, LvLines, new MouseEventArgs(MouseButtons.Left, 1, bounds.Left + x, bounds.Top + bounds.Height / 2, 0));
        }

        private void ClickBox(int row, int x = 5) => Mouse("LvLines_MouseClick", row, x);

        [Fact]
        public void LoadListsTheLinesAndSelectsTheFirst()
        {
            Assert.Equal(6, Ui(() => LvLines.Items.Count));
            Assert.Equal(new[] { "1", "广东 广州 电信", "35%", "正常" }, Row(0));
            Assert.Equal(new[] { "3", "北京 北京 移动", "0%", "维护" }, Row(2));
            Assert.True(Ui(() => LvLines.Items[0].Selected));
            Assert.Equal("广东 广州 电信", Text("TbServerName"));
            Assert.Equal("1", Main.Nas.id);
            Assert.Equal(" 账户名称：test    最大连接：2    到期时间：2027-12-31 23:59:59", Text("LabPersonInfo"));
        }

        [Fact]
        public void PickingARowMakesItTheLine()
        {
            Pick(3);
            Assert.Equal("4", Main.Nas.id);
            Assert.Equal("四川 成都 电信", Text("TbServerName"));
        }

        [Fact]
        public void TicksAndListSelectIdsAgree()
        {
            ClickBox(1);
            Assert.Equal(new[] { 2 }, Ticked());
            Assert.Equal(new[] { 2 }, Main.ListSelectIDS);
            // A click past the box must leave the tick and ListSelectIDS unchanged.
            ClickBox(1, 20);
            Assert.Equal(new[] { 2 }, Main.ListSelectIDS);
            ClickBox(1);
            Assert.Empty(Ticked());
            Assert.Empty(Main.ListSelectIDS);

            // Mono ticks the box itself and raises only the double-click.
            Ui(() => LvLines.Items[2].Checked = true);
            Mouse("LvLines_MouseDoubleClick", 2);
            Assert.Equal(new[] { 3 }, Main.ListSelectIDS);
            Ui(() => LvLines.Items[2].Checked = false);
            Mouse("LvLines_MouseDoubleClick", 2);
            Assert.Empty(Main.ListSelectIDS);

            ClickBox(0);
            Handle("反选ToolStripMenuItem_Click");
            Assert.Equal(new[] { 2, 3, 4, 5, 12 }, Ticked());
            Assert.Equal(new[] { 2, 3, 4, 5, 12 }, Main.ListSelectIDS.OrderBy(i => i));

            Handle("全选ToolStripMenuItem_Click");
            Assert.Equal(new[] { 1, 2, 3, 4, 5, 12 }, Ticked());
            Assert.Equal(new[] { 1, 2, 3, 4, 5, 12 }, Main.ListSelectIDS);
        }

        [Fact]
        public void RefreshRefetchesTheListKeepingTicks()
        {
            ClickBox(4);
            Ui(() => Field<TextBox>("TbSearch").Text = "浙江");
            Assert.Equal(1, Ui(() => LvLines.Items.Count));

            Handle("刷新ToolStripMenuItem_Click");
            Assert.Equal(6, Ui(() => LvLines.Items.Count));
            Assert.Equal(new[] { 5 }, Ticked());
        }

        [Fact]
        public void SearchFiltersKeepingTicksAndEmptyTextReloads()
        {
            ClickBox(3);
            Pick(3);
            var search = Field<TextBox>("TbSearch");

            Ui(() => search.Text = "电信");
            Assert.Equal(new[] { "1", "4" }, Rows().Select(i => i.SubItems[1].Text));
            Assert.Equal(new[] { 4 }, Ticked());
            // No line name contains "12", so the search also matches the id column.
            Ui(() => search.Text = "12");
            Assert.Equal(new[] { "12", "湖北 武汉 联通", "5%", "正常" }, Row(0));
            Assert.Equal(1, Ui(() => LvLines.Items.Count));

            Ui(() => search.Text = "");
            Assert.Equal(6, Ui(() => LvLines.Items.Count));
            Assert.Equal(new[] { 4 }, Ticked());
            Assert.True(Ui(() => LvLines.Items[0].Selected));
            Assert.Equal("1", Main.Nas.id);
            Assert.Equal("广东 广州 电信", Text("TbServerName"));
        }

        [Fact]
        public void MinimiseGoesToTheTrayAndTheTrayBringsItBack()
        {
            var icon = Field<NotifyIcon>("NotifyIcon");
            // Minimising hides the form and shows the tray icon. Both the menu item and a
            // double-click on the icon restore the form and hide the icon again.
            Handle("BtnMin_Click");
            Assert.False(Ui(() => form.Visible));
            Assert.True(icon.Visible);

            Handle("打开主界面ToolStripMenuItem_Click");
            Assert.True(Ui(() => form.Visible));
            Assert.False(icon.Visible);

            Handle("BtnMin_Click");
            Handle("NotifyIcon_MouseDoubleClick", icon, new MouseEventArgs(MouseButtons.Left, 2, 0, 0, 0));
            Assert.True(Ui(() => form.Visible));
            Assert.False(icon.Visible);
        }
    }

    public class ServerDownAtLoadTests : MainWindow
    {
        public ServerDownAtLoadTests() : base("http://127.0.0.1:1/api/")
        {
        }

        [Fact]
        public void TheWindowLoadsWithNoLinesAndRefreshListsThemOnceTheServerAnswers()
        {
            Assert.Equal(0, Ui(() => LvLines.Items.Count));
            Assert.Null(Main.Nas);
            // The RAS watcher is already on even though the load failed, so connection events do
            // not depend on a successful line load.
            Assert.True(Field<DotRas.RasConnectionWatcher>("rasConnWatcher").EnableRaisingEvents);

            Handle("刷新ToolStripMenuItem_Click");
            Assert.Equal(6, Ui(() => LvLines.Items.Count));
        }
    }
}

using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using CallaFen;
using Xunit;

namespace Tests
{
    /// <summary>
    /// 004 items: text paging/scrolling (MyTextBox) and re-editing an entry (TextEditor), a table with
    /// merged cells (MyTable), clock/countdown and lunar date (TimerItem, ChineseCalendar), the notice
    /// caption (NotifyItem), the copy window picking and mirroring another program's window (frmCapture,
    /// LspCopyBox), and the Tools menu.
    /// </summary>
    public class ItemTests : PlayerTest
    {
        static readonly Color Key = Color.FromArgb(255, 1, 1, 1);

        // RTF as TextEditor hands it to the item: typed into an editor box, then read back.
        internal static string EditorRtf(string text, float size)
        {
            using (MyTextBox ed = new MyTextBox())
            {
                ed.ForeColor = Color.White;
                ed.CreateControl();
                ed.Text = text;
                ed.SelectAll();
                ed.SelectionFont = new Font("DejaVu Sans", size, FontStyle.Bold);
                return ed.Rtf;
            }
        }

        static int Pos(MyTextBox tb)
        {
            return (int)typeof(MyTextBox).GetField("_pos", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(tb);
        }

        // Counts pixels of a GDIDC that are neither black nor the colour key (or those that which picks).
        internal static int Lit(GDIDC dc, Rectangle r, Func<Color, bool> which = null)
        {
            string fn = Path.Combine(Path.GetTempPath(), "itemtests_" + Guid.NewGuid().ToString("N") + ".png");
            try
            {
                dc.SaveToFile(fn);
                int n = 0;
                using (Bitmap b = new Bitmap(fn))
                    for (int y = r.Top; y < r.Bottom; y++)
                        for (int x = r.Left; x < r.Right; x++)
                            if (which != null ? which(b.GetPixel(x, y)) : b.GetPixel(x, y).GetBrightness() > 0.5f)
                                n++;
                return n;
            }
            finally
            {
                File.Delete(fn);
            }
        }

        [Fact]
        public void MultiLineText_PagesByWholeLinesAndWraps()
        {
            using (MyTextBox tb = new MyTextBox())
            {
                tb.Width = 256;
                tb.Height = 110;
                tb.bMultiline = true;
                tb.BgColor = Key;
                tb.Rtf = EditorRtf("one\ntwo\nthree\nfour\nfive", 20);
                tb.ResetPos();
                tb.DrawBuf();
                GDIDC dc = new GDIDC();
                dc.CreateBitmap(256, 110);
                tb.DrawToDC(dc);
                Assert.True(Lit(dc, new Rectangle(0, 0, 256, 110)) > 0);

                // Each page starts at a line top, so a page is a whole number of lines high.
                List<int> starts = new List<int>();
                while (!tb.NextPage())
                {
                    starts.Add(Pos(tb));
                    Assert.True(starts.Count < 10);
                }
                Assert.True(starts.Count >= 1);
                for (int i = 1; i < starts.Count; i++)
                    Assert.Equal(starts[0] * (i + 1), starts[i]);
                // A line that would be cut at the bottom starts the next page instead.
                Assert.True(starts[0] < 110);
                Assert.Equal(0, Pos(tb));
            }
        }

        [Fact]
        public void SingleLineText_ScrollsByWidthAndNoSpaceWraps()
        {
            using (MyTextBox tb = new MyTextBox())
            {
                tb.Width = 70;
                tb.Height = 16;
                tb.bMultiline = false;
                tb.bNoSpace = true;
                tb.BgColor = Key;
                tb.Rtf = EditorRtf("Single-line scrolling notice over the whole screen", 8);
                tb.ResetPos();
                Assert.False(tb.NextPage());
                Assert.Equal(70, Pos(tb));
                int guard = 0, before = Pos(tb);
                while (!tb.NextPage())
                {
                    before = Pos(tb);
                    Assert.True(++guard < 20);
                }
                // No space between the end and the start again: the step goes on past the end of the text.
                int width = ((Bitmap)typeof(MyTextBox).GetField("_buf", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(tb)).Width;
                Assert.Equal(before + 70 - width, Pos(tb));
            }
            using (MyTextBox tb = new MyTextBox())
            {
                // A new text entry has no RTF yet.
                tb.Rtf = null;
                Assert.Equal("", tb.Text);
                tb.Rtf = "plain";
                Assert.Equal("plain", tb.Text);
            }
        }

        [Fact]
        public void TextEditor_EntryOpenedAgainKeepsItsFormatting()
        {
            TextItemItem item = new TextItemItem();
            item.Rtf = EditorRtf("Bold yellow", 16).Replace("\\red255\\green255\\blue255", "\\red255\\green255\\blue0");
            // Edit on an entry: the editor opens with the entry's RTF and writes it back on close.
            using (TextEditor ed = new TextEditor(item))
            {
                ed.Show();
                Application.DoEvents();
                ed.Close();
            }
            Assert.Contains("\\fs32", item.Rtf);
            Assert.Contains("\\b\\", item.Rtf);
            Assert.Contains("\\red255\\green255\\blue0;", item.Rtf);
        }

        [Fact]
        public void Table_MergedCellIsDrawnAcrossColumns()
        {
            using (MyTable table = new MyTable())
            {
                table.Width = 330;
                table.Height = 120;
                TableItemItem item = new TableItemItem();
                item.ColumnCount = 5;
                item.Widths = new List<int> { 64, 64, 64, 64, 64 };
                item.Heights = new List<int> { 20, 20, 20 };
                item.Rows.Add("<5|<|a|");    // cell texts that begin like a tag
                // The form GetRowText writes: value, its tags, then '|', for each cell.
                string merged = "|MERGED|<X3,1,0,0,MERGED>|MERGED|<X3,1,1,0,MERGED>|MERGED|<X3,1,2,0,MERGED>||";
                item.Rows.Add(merged);
                item.Rows.Add("|");
                item.GridColor = Color.Blue;
                item.LockColumn = 3;
                System.Xml.Serialization.XmlSerializer xml = new System.Xml.Serialization.XmlSerializer(typeof(TableItemItem));
                StringWriter saved = new StringWriter();
                xml.Serialize(saved, item);
                Assert.Equal(3, ((TableItemItem)xml.Deserialize(new StringReader(saved.ToString()))).LockColumn);
                item.SetTable(table);

                DataGridViewTextBoxCellEx owner = (DataGridViewTextBoxCellEx)table[1, 1];
                Assert.Equal(3, owner.ColumnSpan);
                Assert.Same(owner, ((DataGridViewTextBoxCellEx)table[2, 1]).OwnerCell);
                Assert.Same(owner, ((DataGridViewTextBoxCellEx)table[3, 1]).OwnerCell);
                Assert.Null(((DataGridViewTextBoxCellEx)table[4, 1]).OwnerCell);
                Assert.Equal(merged, table.GetRowText(1));
                Assert.Equal(new object[] { "<5", "<", "a" }, new[] { table[0, 0].Value, table[1, 0].Value, table[2, 0].Value });

                GDIDC dc = new GDIDC();
                dc.CreateBitmap(330, 120);
                table.DrawToDC(dc);
                // The text is centred over the three columns, so it reaches into the middle one.
                Assert.True(Lit(dc, new Rectangle(2 + 64 + 64 + 4, 24, 56, 18)) > 0);
            }
        }

        [Fact]
        public void Clock_LunarDateOfKnownDaysAndCorrection()
        {
            ChineseCalendar c = new ChineseCalendar();
            c.setGregorian(2024, 2, 10);
            Assert.Equal("甲辰(龙)年", c.getChineseYearString());
            Assert.Equal("正月初一", c.getChineseDateString());
            c.setGregorian(2023, 3, 22);
            Assert.Equal("闰二月初一", c.getChineseDateString());
            c.setGregorian(2026, 12, 13);
            Assert.Equal("丙午(马)年", c.getChineseYearString());
            Assert.Equal("冬月初五", c.getChineseDateString());
            c.setGregorian(2023, 3, 21);
            Assert.Equal("二月三十", c.getChineseDateString());
            c.setGregorian(2023, 4, 19);
            Assert.Equal("闰二月廿九", c.getChineseDateString());
            c.setGregorian(1800, 1, 1);
            Assert.Equal("", c.getChineseYearString());

            // Clock correction (frmZzsj): every shown time moves by zzTime - twTime.
            TimerItem t = new TimerItem();
            t.twTime = new DateTime(2026, 1, 1, 12, 0, 0);
            t.zzTime = new DateTime(2026, 1, 1, 12, 0, 30);
            double ahead = (t.GetZzTime() - DateTime.Now).TotalSeconds;
            Assert.InRange(ahead, 29, 31);

            // the default red captions come back red from the saved programme
            System.Xml.Serialization.XmlSerializer xml = new System.Xml.Serialization.XmlSerializer(typeof(TimerItem));
            StringWriter saved = new StringWriter();
            xml.Serialize(saved, t);
            TimerItem back = (TimerItem)xml.Deserialize(new StringReader(saved.ToString()));
            Assert.Equal(Color.Red.ToArgb(), back.CaptionFontColor.ToArgb());
        }

        [Fact]
        public void Notice_ScrollsAcrossThenStopsAfterItsLoops()
        {
            NotifyItem n = new NotifyItem();
            n.Width = 200;
            n.Rtf = "NOTICE";
            n.EffectTime = "4";
            n.StayTime = "0";
            n.LoopNum = 2;
            n.Play();
            Assert.True(n.Playing);
            FieldInfo pos = typeof(NotifyItem).GetField("_pos", BindingFlags.NonPublic | BindingFlags.Instance);
            Assert.Equal(200, (int)pos.GetValue(n));
            n.Tick();
            Assert.Equal(196, (int)pos.GetValue(n));
            int ticks = 1;
            while (n.Playing && ticks < 1000)
            {
                n.Tick();
                ticks++;
            }
            Assert.False(n.Playing);
            Assert.InRange(ticks, 2 * 50, 2 * 200 / 4 + 100);
        }

        /// <summary>Whether the copy window's picking screen is open and shown on the display (mapped, so it gets the mouse).</summary>
        static bool PickingScreenShown()
        {
            try
            {
                frmCapture f = Application.OpenForms.OfType<frmCapture>().FirstOrDefault(x => x.Visible);
                if (f == null)
                    return false;
                Process p = Process.Start(new ProcessStartInfo("xwininfo", "-id " + f.Handle) { UseShellExecute = false, RedirectStandardOutput = true });
                string info = p.StandardOutput.ReadToEnd();
                p.WaitForExit();
                return info.Contains("IsViewable");
            }
            catch (InvalidOperationException)
            {
                return false;                           // the list of forms changed while it was read
            }
        }

        [Fact]
        public void CopyWindow_AnotherProgramsWindowPicked_Mirrored_StartedWhenNotRunning()
        {
            MainForm mf = Open();
            Process app = null;
            try
            {
                Click(mf, "NormalPageClick");
                foreach (KeyValuePair<string, Type> kv in mf.PlayTypes)
                    if (kv.Value == typeof(LspCopyBox))
                        Click(mf, "AddItemClick", new ToolStripMenuItem(kv.Key));      // 添加项目菜单: 复制窗口
                LspCopyBox cb = (LspCopyBox)mf.LEDs[0].GetLED().Pages[0].Items[0];
                mf.Select(cb);
                cb.DestType = new List<string>(LspCopyBox.dictCBDestType.Keys)[1];    // 来源: 窗口

                // 另一个程序的红色窗口 (wish); 多数工具包把进程号写进 _NET_WM_PID, Tk 不写, 这里代它写
                ProcessStartInfo si = new ProcessStartInfo("wish");
                si.UseShellExecute = false;
                si.RedirectStandardInput = true;
                app = Process.Start(si);
                app.StandardInput.WriteLine("wm title . TkWin; wm geometry . 200x100+600+300; . configure -bg red");
                app.StandardInput.Flush();
                IntPtr h = IntPtr.Zero;
                for (int i = 0; i < 50 && (h = WinApi.FindWindow("TkWin")) == IntPtr.Zero; i++)
                    Thread.Sleep(100);
                Process.Start("xprop", "-id " + h + " -f _NET_WM_PID 32c -set _NET_WM_PID " + app.Id).WaitForExit();

                // 选择窗口: 选择画面盖住屏幕后, 用户把鼠标移到那个窗口上点一下 (选择画面吞掉 WM_TIMER, 在另一个线程上等它)
                new Thread(() =>
                {
                    for (int i = 0; i < 200 && !PickingScreenShown(); i++)
                        Thread.Sleep(50);
                    Process.Start("xdotool", "mousemove 650 340 mousemove 700 350 click 1").WaitForExit();
                }).Start();
                Click(mf, "btnCBGetOtherWnd_Click");
                Assert.Equal("TkWin", cb.DestWndName);
                Assert.Equal(app.ProcessName, cb.destProName);

                cb.Open();                                                  // 程序在运行: 找到窗口, 复制它的像素
                GDIDC dc = new GDIDC();
                dc.CreateBitmap(cb.Width, cb.Height);
                cb.Draw(dc);
                Assert.True(Lit(dc, new Rectangle(0, 0, cb.Width, cb.Height), c => c.R > 200 && c.G < 60) > cb.Width * cb.Height / 2);

                app.Kill();
                app.WaitForExit();
                cb.Open();                                                  // 程序没在运行: 启动它
                Process[] started = Process.GetProcessesByName(cb.destProName);
                Assert.Single(started);
                started[0].Kill();
            }
            finally
            {
                if (app != null && !app.HasExited)
                    app.Kill();
            }
        }

        [Fact]
        public void ToolsMenu_NewWordAndExcelDocuments_StartsTheAccessories()
        {
            MainForm mf = Open();
            string dir = Servers.NewTempDir(), log = Path.Combine(dir, "lsp-wintools.log");
            string path = Environment.GetEnvironmentVariable("PATH"), tmpdir = Environment.GetEnvironmentVariable("TMPDIR");
            // launch/ puts the accessories' stand-ins on PATH, as Windows has them on its own; they log their start in TMPDIR
            Environment.SetEnvironmentVariable("PATH", Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../stubs/WinTools")) + ":" + path);
            Environment.SetEnvironmentVariable("TMPDIR", dir);
            try
            {
                Click(mf, "miTool_Word_Click");                             // 新 Word 文档, 页面和屏一样大
                Assert.Equal(new Size(mf.LEDs[0].Width, mf.LEDs[0].Height), FindForm("Document1 - Word").ClientSize);
                Click(mf, "miTool_Excel_Click");
                Assert.NotNull(FindForm("Sheet1 - Excel"));
                Click(mf, "miTool_Paint_Click");
                Click(mf, "miTool_Notepad_Click");
                Click(mf, "miTool_Calc_Click");
                string[] started = new string[0];
                for (int i = 0; i < 50 && started.Length < 3; i++, Thread.Sleep(100))
                    started = File.Exists(log) ? File.ReadAllLines(log) : started;
                Assert.Equal(new[] { "calc.exe", "mspaint.exe", "notepad.exe" }, started.Select(l => l.Split(' ')[1]).OrderBy(n => n));
            }
            finally
            {
                Environment.SetEnvironmentVariable("PATH", path);
                Environment.SetEnvironmentVariable("TMPDIR", tmpdir);
                Directory.Delete(dir, true);
                foreach (string t in new[] { "Document1 - Word", "Sheet1 - Excel" })
                    if (FindForm(t) != null)
                        FindForm(t).Dispose();
            }
        }

        static Form FindForm(string title)
        {
            return Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Text == title);
        }
    }
}

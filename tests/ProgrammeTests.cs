using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using CallaFen;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The player's programmes: new/open/save and the save prompt through MainForm's own menu handlers, editing and
    /// copying pages and items in the page tree, playing and stopping, a page's item order, the frame LED.Draw
    /// composes and the transition effects' frames.
    /// </summary>
    public class ProgrammeTests : PlayerTest
    {
        readonly string dir = Path.Combine(Path.GetTempPath(), "prog_" + Guid.NewGuid().ToString("N"));

        public ProgrammeTests() { Directory.CreateDirectory(dir); }
        public override void Dispose() { base.Dispose(); Directory.Delete(dir, true); }

        /// <summary>A new page with a clock on it, added through the page and item menus.</summary>
        static Page AddPageWithClock(MainForm mf)
        {
            Click(mf, "NormalPageClick");
            Get<ContextMenuStrip>(mf, "AddPlayMenu").Items[4].PerformClick();
            return mf.LEDs[0].GetCurrentPage();
        }

        static TreeView Tree(MainForm mf) { return Get<TreeView>(mf, "PageList"); }

        // A programme saved through File > Save comes back through File > Open after File > New emptied the screen.
        [Fact]
        public void NewSaveOpenThroughMenus()
        {
            MainForm mf = Open();
            AddPageWithClock(mf).Length = "7";
            string file = Path.Combine(dir, "p.lsp");
            Answer(file);
            Click(mf, "SaveMenu_Click");
            Click(mf, "menuNewPrg_Click");
            Assert.Empty(mf.LEDs[0].GetLED().Pages);
            Answer(file);
            Click(mf, "OpenLed_Click");
            Page p = Assert.Single(mf.LEDs[0].GetLED().Pages);
            Assert.Equal("7", p.Length);
            Assert.IsType<TimerItem>(Assert.Single(p.Items));
        }

        // Closing the player with an unsaved programme asks to save it, and Yes saves it where the user says.
        [Fact]
        public void ExitAsksToSaveNewProgramme()
        {
            MainForm mf = Open();
            AddPageWithClock(mf);
            string file = Path.Combine(dir, "exit.lsp");
            Answer(DialogResult.Yes, file);
            mf.Close();
            Assert.Contains("TimerItem", File.ReadAllText(file));
        }

        // Copy and paste of a page, then of an item, through the page tree's buttons.
        [Fact]
        public void CopyPastePageAndItem()
        {
            MainForm mf = Open();
            Page page = AddPageWithClock(mf);
            Tree(mf).SelectedNode = Tree(mf).Nodes[0];
            Click(mf, "btnCopyItem_Click");
            Click(mf, "btnPasteItem_Click");
            List<Page> pages = mf.LEDs[0].GetLED().Pages;
            Assert.Equal(new[] { page.Name, page.Name + "(Copy)" }, pages.ConvertAll(p => p.Name));
            Assert.IsType<TimerItem>(Assert.Single(pages[1].Items));

            Tree(mf).SelectedNode = Tree(mf).Nodes[0].Nodes[0];
            Click(mf, "btnCopyItem_Click");
            Click(mf, "btnPasteItem_Click");
            Assert.Equal(new[] { page.Items[0].Name, page.Items[0].Name + "(Copy)" }, page.Items.ConvertAll(i => i.Name));
        }

        // An edit in the page panel goes to the selected page only, not to the page selected before it.
        [Fact]
        public void PanelEditLandsInSelectedPageOnly()
        {
            MainForm mf = Open();
            Page first = AddPageWithClock(mf), second = AddPageWithClock(mf);
            string name = first.Name;
            Tree(mf).SelectedNode = Tree(mf).Nodes[0];
            Tree(mf).SelectedNode = Tree(mf).Nodes[1];
            Get<TextBox>(mf, "Page_Name").Text = "Second";
            mf.ValidateChildren();
            Assert.Equal("Second", second.Name);
            Assert.Equal(name, first.Name);
        }

        // A playing screen keeps its page when the page tree is refilled (a screen tab click).
        [Fact]
        public void PlayingScreenKeepsItsPageWhenTreeIsRefilled()
        {
            MainForm mf = Open();
            AddPageWithClock(mf);
            AddPageWithClock(mf);
            Tree(mf).SelectedNode = Tree(mf).Nodes[0];
            Click(mf, "PlayMenu_Click");
            Page playing = mf.LEDs[0].GetCurrentPage();
            Click(mf, "LEDTab_SelectedIndexChanged");
            Assert.Same(playing, mf.LEDs[0].GetCurrentPage());
        }

        // Stop all returns every screen to editing, also when the current page has no items.
        [Fact]
        public void StopAllStopsScreenWithEmptyPage()
        {
            MainForm mf = Open();
            Click(mf, "NormalPageClick");
            Click(mf, "btnPlayAll_Click");
            Click(mf, "btnStopAll_Click");
            Assert.False(mf.LEDs[0].Playing);
        }

        // Z-order moves keep the page's item list (the drawing order) as the menu says.
        [Fact]
        public void PageItemOrderFollowsMoves()
        {
            Page page = new Page();
            FileItem a = new FileItem { Name = "a" }, b = new FileItem { Name = "b" }, c = new FileItem { Name = "c" };
            page.AddPlayItem(a); page.AddPlayItem(b); page.AddPlayItem(c);
            Func<string> order = () => string.Join("", page.Items.ConvertAll(i => i.Name));

            page.SendToBack(c); Assert.Equal("cab", order());
            page.MoveUp(c); Assert.Equal("acb", order());
            page.BringToFront(a); Assert.Equal("cba", order());
            page.MoveDown(b); Assert.Equal("bca", order());
            page.MoveDown(b); Assert.Equal("bca", order());     // already at the back
            // the hit test picks the topmost item under the point
            c.Left = 300;
            a.Left = 0; a.Top = 0; a.Width = 10; a.Height = 10;
            b.Left = 0; b.Top = 0; b.Width = 50; b.Height = 50;
            Assert.Same(a, page.Select(new Point(5, 5), true));
            Assert.Same(b, page.Select(new Point(20, 20), true));
            Assert.Null(page.Select(new Point(200, 200), true));
        }

        // LED.Draw composes the page background, the page's items and the global page's
        // items into one frame.
        [Fact]
        public void LedDrawFrameHoldsBackgroundAndItems()
        {
            LED led = new LED();
            Page page = new Page { BgColor = Color.Blue };
            page.AddPlayItem(new FileItem { BgColor = Color.Red, Left = 10, Top = 20, Width = 30, Height = 12 });
            led.Pages.Add(page);
            led.GlobalPage = new Page();
            led.GlobalPage.AddPlayItem(new FileItem { BgColor = Color.Lime, Left = 50, Top = 0, Width = 14, Height = 8 });
            led.SelectPage(page);

            GDIDC dc = new GDIDC();
            dc.CreateBitmap(64, 48);
            led.Draw(dc);
            string file = Path.Combine(dir, "frame.png");
            dc.SaveToFile(file);
            dc.Dispose();
            using (Bitmap bmp = new Bitmap(file))
            {
                Assert.Equal(Color.Blue.ToArgb(), bmp.GetPixel(2, 2).ToArgb());
                Assert.Equal(Color.Red.ToArgb(), bmp.GetPixel(10, 20).ToArgb());
                Assert.Equal(Color.Red.ToArgb(), bmp.GetPixel(39, 31).ToArgb());
                Assert.Equal(Color.Blue.ToArgb(), bmp.GetPixel(40, 32).ToArgb());
                Assert.Equal(Color.Lime.ToArgb(), bmp.GetPixel(55, 4).ToArgb());
            }
        }

        // Every transition effect moves from the old picture to the new one in a bounded
        // number of ticks, showing a mixed frame on the way.
        [Fact]
        public void EachEffectRunsFromOldToNewPicture()
        {
            const int w = 32, h = 24, half = w * h / 2;
            GDIDC oldDc = new GDIDC(), newDc = new GDIDC(), buf = new GDIDC();
            oldDc.CreateBitmap(w, h); oldDc.Clear(Color.Black);
            newDc.CreateBitmap(w, h); newDc.Clear(Color.Blue); newDc.FillRect(Color.Red, 0, 0, w / 2, h);
            buf.CreateBitmap(w, h);
            string file = Path.Combine(dir, "e.png");
            foreach (KeyValuePair<string, Type> kv in Effect.Effects)
            {
                Effect eff = (Effect)Activator.CreateInstance(kv.Value);
                eff.SetSize(w, h);
                eff.reset(oldDc);
                bool mixed = false, done = false;
                // as the player does it: draw the frame, then advance the effect
                for (int ticks = 0; ticks < 1000; ticks++)
                {
                    buf.Clear(Color.Black);
                    eff.refresh(buf, newDc);
                    buf.SaveToFile(file);
                    int red = Count(file, Color.Red), blue = Count(file, Color.Blue);
                    if (done)
                    {
                        Assert.True(red == half && blue == half, kv.Key + ": last frame " + red + " red, " + blue + " blue");
                        break;
                    }
                    mixed |= red != half || blue != half;
                    done = eff.tick();
                }
                Assert.True(done, kv.Key + " did not end");
                Assert.True(mixed, kv.Key + " showed no frame between the pictures");
                eff.Dispose();
            }
            oldDc.Dispose(); newDc.Dispose(); buf.Dispose();
        }

        static int Count(string file, Color c)
        {
            int n = 0;
            using (Bitmap bmp = new Bitmap(file))
                for (int y = 0; y < bmp.Height; y++)
                    for (int x = 0; x < bmp.Width; x++)
                        if (bmp.GetPixel(x, y).ToArgb() == c.ToArgb())
                            n++;
            return n;
        }
    }
}

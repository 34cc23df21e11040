using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Xml.Serialization;
using CallaFen;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The player's programmes (issue 7): the .lsp and leds.cfg files as MainForm writes and reads
    /// them (XmlSerializer of LED and of List&lt;LEDWindow&gt;), a page's item order, the frame
    /// LED.Draw composes and the transition effects' frames.
    /// </summary>
    public class ProgrammeTests : IDisposable
    {
        readonly string dir = Path.Combine(Path.GetTempPath(), "prog_" + Guid.NewGuid().ToString("N"));

        public ProgrammeTests() { Directory.CreateDirectory(dir); }
        public void Dispose() { Servers.ClosePlayers(); Directory.Delete(dir, true); }

        static T RoundTrip<T>(T obj, string file)
        {
            XmlSerializer xs = new XmlSerializer(typeof(T));
            using (FileStream fs = new FileStream(file, FileMode.Create))
                xs.Serialize(fs, obj);
            using (FileStream fs = new FileStream(file, FileMode.Open))
                return (T)xs.Deserialize(fs);
        }

        // Jobs 1, 2, 5: a programme of a global page and a page with an image file item is saved as
        // .lsp and read back with its pages, items and properties.
        [Fact]
        public void ProgrammeSavedAndOpenedKeepsPagesItemsAndProperties()
        {
            string eff = new List<string>(Effect.Effects.Keys)[1];
            LED led = new LED();
            led.GlobalPage = new Page { Name = "G" };
            Page page = new Page { Name = "Intro", Length = "7", WaitComplete = true, BgColor = Color.Blue };
            FileItem item = new FileItem { Name = "Pic", Left = 46, Top = 5, Width = 80, Height = 60, BgColor = Color.Red };
            item.Items.Add(new ImageFileItem { FileName = "/tmp/a.jpg", EffectName = eff, StayTime = "3" });
            page.Items.Add(item);
            led.Pages.Add(page);

            LED back = RoundTrip(led, Path.Combine(dir, "p.lsp"));

            Assert.Equal("G", back.GlobalPage.Name);
            Page p = Assert.Single(back.Pages);
            Assert.Equal(new object[] { "Intro", "7", true, Color.Blue.ToArgb() },
                new object[] { p.Name, p.Length, p.WaitComplete, p.BgColor.ToArgb() });
            FileItem f = Assert.IsType<FileItem>(Assert.Single(p.Items));
            Assert.Equal(new object[] { "Pic", 46, 5, 80, 60, Color.Red.ToArgb() },
                new object[] { f.Name, f.Left, f.Top, f.Width, f.Height, f.BgColor.ToArgb() });
            ImageFileItem img = Assert.IsType<ImageFileItem>(Assert.Single(f.Items));
            Assert.Equal(new object[] { "/tmp/a.jpg", eff, "3" },
                new object[] { img.FileName, img.EffectName, img.StayTime });
        }

        // Job 3: the screens' position, size, rotation and lock survive leds.cfg.
        [Fact]
        public void LedWindowsSavedInLedsCfgComeBack()
        {
            List<LEDWindow> list = new List<LEDWindow>
            {
                new LEDWindow { Name = "LED1", Left = 0, Top = 0, Width = 256, Height = 192 },
                new LEDWindow { Name = "LED2", Left = 300, Top = 40, Width = 128, Height = 64, Degree = 90, Locked = true },
            };
            List<LEDWindow> back = RoundTrip(list, Path.Combine(dir, "leds.cfg"));
            Assert.Equal(2, back.Count);
            LEDWindow w = back[1];
            Assert.Equal(new object[] { "LED2", 300, 40, 128, 64, 90, true },
                new object[] { w.Name, w.Left, w.Top, w.Width, w.Height, w.Degree, w.Locked });
        }

        // Jobs 8, 9: z-order moves keep the page's item list (the drawing order) as the menu says.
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

        // Jobs 4, 22: LED.Draw composes the page background, the page's items and the global page's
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

        // Job 22: every transition effect moves from the old picture to the new one in a bounded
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

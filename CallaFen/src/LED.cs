using System;
using System.Collections.Generic;
using System.Drawing;
using System.Xml.Serialization;

namespace CallaFen
{
    /// <summary>
    /// 一个显示屏的节目：.lsp 文件的根（LED/GlobalPage、LED/Pages）。
    /// 全局页的项目画在每一页的上面；播放时各页按顺序循环。
    /// </summary>
    public class LED : BindItem
    {
        public Page GlobalPage;
        public List<Page> Pages = new List<Page>();
        [XmlIgnore]
        public LEDWindow ledwindow;
        [XmlIgnore]
        public NotifyItem notify;
        [XmlIgnore]
        public bool playing;

        private Page _page;

        private PlayForm GetPlayer()
        {
            return ledwindow != null ? ledwindow.GetPlayer() : null;
        }

        /// <summary>
        /// 记下当前页并交给播放窗口；全局页未打开时一并打开，好让它的项目显示出来。
        /// </summary>
        public void SelectPage(Page page)
        {
            _page = page;
            PlayForm player = GetPlayer();
            if (player != null)
                player.page = page;
            // The global page is opened with the first page selected after a player exists, unless
            // it is itself the selected page.
            if (GlobalPage != null && GlobalPage != page && !GlobalPage.IsOpened && player != null)
            {
                GlobalPage.SetForm(null, player);
                GlobalPage.Open();
            }
        }

        private void StartPage(Page page)
        {
            if (ledwindow != null)
            {
                // With a single page, NextPage restarts that same page, so it is closed first and
                // the reselect opens it again.
                if (ledwindow.GetCurrentPage() == page)
                    page.Close();
                ledwindow.SelectPage(page);
            }
            else
            {
                // With no window, the page is selected and opened directly.
                SelectPage(page);
                page.Open();
            }
            page.Play();
        }

        public override void Play()
        {
            base.Play();
            playing = true;
            // With no pages, only the global page plays.
            if (Pages.Count > 0)
                StartPage(Pages[0]);
            if (GlobalPage != null)
            {
                if (!GlobalPage.IsOpened)
                {
                    GlobalPage.SetForm(null, GetPlayer());
                    GlobalPage.Open();
                }
                GlobalPage.Play();
            }
        }

        public override void Stop()
        {
            base.Stop();
            playing = false;
            if (GlobalPage != null)
                GlobalPage.Stop();
            foreach (Page page in Pages)
            {
                // Idle pages are skipped.
                if (page.state != State.Idle)
                    page.Stop();
            }
            // After stopping, the last selected page is shown again.
            if (_page != null)
                _page.Show();
        }

        private void NextPage()
        {
            if (Pages.Count == 0)
                return;
            // IndexOf gives -1 when _page is null or not in the list, so playback starts at index
            // 0. With 3 pages, index 2 wraps to 0.
            int i = Pages.IndexOf(_page);
            StartPage(Pages[(i + 1) % Pages.Count]);
        }

        /// <summary>
        /// 每个效果定时器周期调用一次：推进页面，换页，推进通知字幕，然后重画并发送一帧。
        /// </summary>
        public override void Tick()
        {
            if (playing)
            {
                // While playing, the global page is ticked before the current page. It never
                // counts toward page completion.
                if (GlobalPage != null && GlobalPage != _page)
                    GlobalPage.Tick();
                if (_page != null)
                {
                    _page.Tick();
                    // A global page selected as _page never advances to the next page.
                    if (_page != GlobalPage && _page.IsComplete())
                        NextPage();
                }
            }
            else
            {
                if (_page != null)
                    _page.Tick();
                if (GlobalPage != null && GlobalPage != _page)
                    GlobalPage.Tick();
            }
            // Runs whether or not pages are playing.
            if (notify != null && notify.Playing)
                notify.Tick();

            PlayForm player = GetPlayer();
            if (player != null && !player.IsDisposed)
                player.Draw();
        }

        /// <summary>
        /// 合成一帧：当前页背景、当前页项目、全局页项目。
        /// </summary>
        public void Draw(GDIDC dc)
        {
            // Read once, so the background, the items and the global-page check all use the same
            // page.
            Page page = _page;
            if (page != null)
            {
                page.DrawBackground(dc);
                page.DrawItems(dc);
            }
            else
            {
                dc.Clear(Color.Black);
            }
            // Drawn last, so global items appear over every page.
            if (GlobalPage != null && GlobalPage != page)
                GlobalPage.DrawItems(dc);
        }

        public override void Del()
        {
            if (GlobalPage != null)
            {
                GlobalPage.Close();
                GlobalPage.Del();
            }
            foreach (Page page in Pages)
            {
                // Each page is closed before it is deleted.
                page.Close();
                page.Del();
            }
        }
    }
}

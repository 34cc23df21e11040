/*
 * Drives playback and program editing for the LED windows shown as tabs. Play, pause and stop
 * enable or disable the menus and buttons as mirror-image sets. They act on _led, the LEDWindow
 * for the selected tab, which LEDTab_SelectedIndexChanged closes, unbinds and replaces. Moving or
 * removing pages and items changes the LED model and the PageList tree together, so both must stay
 * in the same order. Also handles the settings dialog, which reopens network sending and writes
 * the device name to the registry, plus language switching with a restart, schedule saving, and a
 * poll of a named shared-memory block whose first byte carries a command code.
 */
using System;
using System.IO;
using System.Text;
using System.Data;
using System.Drawing;
using System.Drawing.Imaging;
using System.Xml.Serialization;
using System.Web.Services.Protocols;
using System.Web;
using System.Collections.Generic;
using System.Security.Principal;
using Infralution.Localization;
using Microsoft.Office.Interop.Excel;
using Microsoft.Office.Interop.Word;
using System.Windows.Forms;

using System.ServiceProcess;
using System.Security.Cryptography;

namespace CallaFen
{
	/// <summary>
	/// 节目制作主窗口
	/// </summary>
	public partial class MainForm : System.Windows.Forms.Form
	{
        /// <summary>
        /// Only acts when the player window is TopMost and its rectangle contains this form's
        /// top-left corner. The first position that fits wins: below the player if its bottom plus
        /// 16 px is still inside the work area, else to its right, else at the work area's left
        /// edge if the player leaves more than 16 px there, else at the top edge. Example: work
        /// area bottom 1040, player top 0 and height 600, so 616 &lt; 1040 and Top becomes 600. If
        /// no case fits, the form is not moved.
        /// </summary>
        public void AdjustMyPosition(PlayForm aPlayer)
        {
            if (aPlayer.TopMost)
            {
                System.Drawing.Rectangle rt = new System.Drawing.Rectangle(aPlayer.Left, aPlayer.Top, aPlayer.Width, aPlayer.Height);
                // Only the corner point is tested, so a form that overlaps the player but has its
                // top-left corner outside it is left where it is.
                if(rt.Contains(new System.Drawing.Point(this.Left ,this.Top)))//如果被窗口“盖住了”

                {
                    //窗口盖住时。会停在右下角

                    int player_Bottom = aPlayer.Top + aPlayer.Height;
                    int player_Right = aPlayer.Left + aPlayer.Width;
                    if (player_Bottom + 16 < Screen.FromControl(this).WorkingArea.Bottom)
                    {
                        this.Top = player_Bottom;
                    }
                    else if (player_Right + 16 < Screen.FromControl(this).WorkingArea.Right)
                    {
                        this.Left = player_Right;
                    }
                    else if (aPlayer.Left > (Screen.FromControl(this).WorkingArea.Left  + 16))
                    {
                        this.Left = Screen.FromControl(this).WorkingArea.Left;
                    }
                    else if (aPlayer.Top > Screen.FromControl(this).WorkingArea.Top + 16)
                    {
                        this.Top = Screen.FromControl(this).WorkingArea.Top;
                    }
                }
            }
        }

        /// <summary>
        /// A null sender means a call from code rather than a click; in that case the recording
        /// button's enabled state is left alone.
        /// </summary>
        private void PlayMenu_Click(object sender, System.EventArgs e)
        {
            //打开节目预览窗口
            PageList.Enabled = false;
            PageTool.Enabled = false;
            PlayMenu.Enabled = false;
            PauseMenu.Enabled = true;
            StopMenu.Enabled = true;

            btnPlay.Enabled = false;
            btnPause.Enabled = true;
            btnStop.Enabled = true;

            menuSetup.Enabled = false;

            if (sender != null)
            {
                tsbVRRec.Enabled = false;
            }

            // Effects are given the timer interval so their timing matches how often
            // EffectTimer_Tick advances the LEDs.
            Effect.Ticknum = EffectTimer.Interval;

            // A window that is not paused has its current page closed and playback started from
            // Play. A paused window is passed to Pause instead, and its current page is not
            // closed.
            if (!_led.Pauseing)
            {
                if (_led.GetCurrentPage() != null)
                {
                    _led.GetCurrentPage().Close();
                }
                _led.Play();
            }
            else
            {
                _led.Pause();
            }
            // Runs after playback starts so the form can move out from under the player window if
            // that window is now on top.
            AdjustMyPosition(_led.GetPlayer());	

            // bAllPlay stays true only if no LED window is idle; with an empty LEDs list it also
            // stays true. The editor stays expanded (btnEditPrg checked) while any window is idle,
            // unless a recording is running.
            bool bAllPlay = true;
            foreach (LEDWindow led in LEDs)
            {
                if (led.Playing == false)
                {
                    bAllPlay = false;
                    break;
                }
            }

            if (!bRecing)
            {
                btnEditPrg.Checked = !bAllPlay;
                BackImage.BringToFront();
            }
        }
        /// <summary>
        /// Removes the entry from the model (Page or FileItem), from CurrentFileList and from
        /// FileList. It then selects the item that slid into the same index, or the new last item.
        /// Example: three entries, remove index 2, count becomes 2, which is not greater than 2, so
        /// index 1 is selected. An emptied list is left with no selection.
        /// </summary>
        private void RemoveButton_Click(object sender, System.EventArgs e)
        {
            //从节目列表中删除
            if (FileList.SelectedIndex >= 0)
            {
                int idx = FileList.SelectedIndex;
                Page page = Selected as Page;
                if (page != null)
                {
                    page.Remove();
                }
                FileItem item = Selected as FileItem;
                if (item != null)
                {
                    item.Remove();
                }
                CurrentFileList.RemoveAt(FileList.SelectedIndex);
                FileList.Items.RemoveAt(FileList.SelectedIndex);
                if (FileList.Items.Count > idx)
                {
                    FileList.SelectedIndex = idx;
                    return;
                }
                if (FileList.Items.Count >= 1)
                {
                    FileList.SelectedIndex = FileList.Items.Count - 1;
                }
            }
        }
        /// <summary>
        /// The model object is moved first through Page.Up or FileItem.Up; the FileList string is
        /// then moved one slot to match. The idx &gt; 0 guard keeps the first entry in place.
        /// </summary>
        private void UpStripButton_Click(object sender, System.EventArgs e)
        {
            //节目上移
            int idx = FileList.SelectedIndex;
            if (idx > 0)
            {
                Page page = Selected as Page;
                if (page != null)
                {
                    page.Up();
                }
                else
                {
                    FileItem item = Selected as FileItem;
                    if (item != null)
                    {
                        item.Up();
                    }
                }
                // FileList entries are read back as strings, so the list must hold only strings.
                string file = (string)FileList.Items[idx];
                FileList.Items.RemoveAt(idx);
                FileList.Items.Insert(idx - 1, file);
                idx--;
                if (idx < 0)
                {
                    idx = 0;
                }
                // Set before SelectedIndex changes, so the flag is already true when a
                // selection-change handler runs for this move.
                this.bIsUpDown = true;
                FileList.SelectedIndex = idx;
            }
        }

        /// <summary>
        /// The guard limits idx to 0 through Count-2, so the last entry and an empty selection (-1)
        /// are left alone.
        /// </summary>
        private void DownButton_Click(object sender, System.EventArgs e)
        {
            //节目下移
            int idx = FileList.SelectedIndex;
            if (idx >= 0 && idx < FileList.Items.Count - 1)
            {
                Page page = Selected as Page;
                if (page != null)
                {
                    page.Down();
                }
                else
                {
                    FileItem item = Selected as FileItem;
                    if (item != null)
                    {
                        item.Down();
                    }
                }
                string file = (string)FileList.Items[idx];
                FileList.Items.RemoveAt(idx);
                FileList.Items.Insert(idx + 1, file);
                idx++;
                if (idx > FileList.Items.Count - 1)
                {
                    idx = FileList.Items.Count - 1;
                }
                this.bIsUpDown = true;
                FileList.SelectedIndex = idx;
            }
        }
        /// <summary>
        /// The timer is stopped while the LEDs advance and started again at the end, so a slow tick
        /// cannot overlap the next one. Paused windows are skipped.
        /// </summary>
        private void EffectTimer_Tick(object sender, System.EventArgs e)
        {
            EffectTimer.Stop();

            foreach (LEDWindow led in LEDs)
            {
                if (!led.Pauseing)
                {
                    led.GetLED().Tick();
                }
                
            }
			
			// The elapsed-time label is only updated while recording without network send.
			if(bRecing && !lspcfg.EnableNetSend)
			{
				TimeSpan ts=System.DateTime.Now.Subtract(tRecStart);
				// The parts of the TimeSpan are summed into seconds. Example: 1 min 5 s 300 ms
				// gives 60 + 5 + 0.3 = 65.3, shown with at most one decimal as "65.3 秒".
				lblRecTime.Text = (ts.Hours*3600f + ts.Minutes*60f + ts.Seconds + ts.Milliseconds/1000f).ToString("###0.# 秒");
			}
            EffectTimer.Start();
        }
        /// <summary>
        /// Only acts while the current window plays. Stop stays enabled, so a paused window can
        /// still be stopped; Play becomes the way back.
        /// </summary>
        private void PauseMenuItem_Click(object sender, System.EventArgs e)
        {
            //进入暂停状态
            if (_led.Playing)
            {
                PlayMenu.Enabled = true;
                PauseMenu.Enabled = false;
                btnPlay.Enabled = true;
                btnPause.Enabled = false;
                _led.Pause();
            }
        }
        
		/// <summary>
		/// The popup opens just below PageTool, 4 px from its left edge; AddPlay_Click uses 28 px
		/// so it sits under its own button.
		/// </summary>
		private void AddPage_Click(object sender, System.EventArgs e)
		{
            //点击增加新页面按钮
            PageTypeMenu.Show(PageTool, new System.Drawing.Point(4, PageTool.Height));
        }

		private void AddPlay_Click(object sender, System.EventArgs e)
		{
            //点击增加新节目按钮
            AddPlayMenu.Show(PageTool, new System.Drawing.Point(28, PageTool.Height));
        }

        private void AddLEDButton_Click(object sender, System.EventArgs e)
        {
            AddLEDWindow();
        }

        /// <summary>
        /// An index of 0 only reselects the first tab, so the first tab is never removed here.
        /// Other indexes remove the tab and select the one before it. LEDs itself is not changed
        /// here.
        /// </summary>
        public void RemoveLEDTab(int index)
        {
            if (index > 0)
            {
                LEDTab.TabPages.RemoveAt(index);
                LEDTab.SelectedIndex = index - 1;
            }
            else
            {
                LEDTab.SelectedIndex = 0;
            }
        }
        /// <summary>
        /// The outgoing window is cleaned up before _led is replaced. If it is idle, its selection
        /// is cleared and it is repainted. Then CloseLED and Unbind detach it from the editor.
        /// </summary>
        private void LEDTab_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (_led != null)
            {
                if (!_led.Playing)
                {
                    _led.GetPlayer().SelectItem(null);
                    _led.GetPlayer().Invalidate();
                }
                CloseLED();
                _led.Unbind();
            }
            // The tab index is used as the LEDs index, so tab order and LEDs order must match.
            _led = LEDs[LEDTab.SelectedIndex];    
            PageList.Enabled = !_led.Playing;
			PageTool.Enabled = !_led.Playing;
            PlayMenu.Enabled = !_led.Playing;
            PauseMenu.Enabled = _led.Playing;
            StopMenu.Enabled = _led.Playing;

            btnPlay.Enabled = !_led.Playing;
            btnPause.Enabled = _led.Playing;
            btnStop.Enabled = _led.Playing;
            OpenLED();
            if (_led.Playing)
            {
                BackImage.BringToFront();
            }
        }
		/// <summary>
		/// The node's Tag becomes the selection through Select. A Page turns the current page's
		/// item state on. DVD and video-input items are opened. Any other item turns the item state
		/// off and shows the page. The current page must be non-null in the Page and default
		/// branches.
		/// </summary>
		private void PageList_AfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e)
		{
            Select(e.Node.Tag as BindItem);

            if (Selected is Page)
            {
                _led.GetCurrentPage().SetItemState(true);

            }
            else if (Selected is DVDItem)
            {
                //打開DVD或CD
                (Selected as DVDItem).Open();
            }
            else if (Selected is VideoInputItem)
            {
                (Selected as VideoInputItem).Open();
            }
            else
            {
                _led.GetCurrentPage().SetItemState(false);
                _led.GetCurrentPage().Show();
            }
		}
		
		private void Page_WaitComplete_CheckedChanged(object sender, System.EventArgs e)
		{
			// When the page waits for its content to finish, a fixed length has no effect, so the
			// length box is disabled.
			if(Page_WaitComplete.Checked)
			{
				Page_Length.Enabled = false;
			}
			else
			{
				Page_Length.Enabled = true;
			}
		}

        /// <summary>
        /// Saves the chosen device index on the selected video-input item, then refills both source
        /// combos from the item's lists, which are read after DeviceIndex is set. A stored source
        /// index is only restored when it lies inside its list; otherwise the combo keeps no
        /// selection. Null lists leave the combo empty.
        /// </summary>
        private void VideoDevice_List_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            VideoInputItem item = Selected as VideoInputItem;

            if (item != null)
            {
                item.DeviceIndex = VideoDevice_List.SelectedIndex;
                cbbVideoSrc.Items.Clear();
                if (item.lstVideoSrc != null)
                {
                    foreach (string s in item.lstVideoSrc)
                    {
                        cbbVideoSrc.Items.Add(s);
                    }
                    if (item.VideoSrcIndex >= 0 && item.VideoSrcIndex < item.lstVideoSrc.Count)
                    {
                        cbbVideoSrc.SelectedIndex = item.VideoSrcIndex;
                    }
                }

                cbbAudioSrc.Items.Clear();
                if (item.lstAudioSrc != null)
                {
                    foreach (string s in item.lstAudioSrc)
                    {
                        cbbAudioSrc.Items.Add(s);
                    }
                    if (item.AudioSrcIndex >= 0 && item.AudioSrcIndex < item.lstAudioSrc.Count)
                    {
                        cbbAudioSrc.SelectedIndex = item.AudioSrcIndex;
                    }
                }
            }       
        }

        /// <summary>
        /// Undoes PlayMenu_Click's control states, expands the editor and stops only the current
        /// LED window. The settings menu is re-enabled only when no LED window is still playing.
        /// </summary>
        private void StopMenu_Click(object sender, System.EventArgs e)
        {
            PauseMenu.Text = ZjStr.str_ctrl_Pause;

            PageList.Enabled = true;
			PageTool.Enabled = true;
            PauseMenu.Enabled = false;
            StopMenu.Enabled = false;
            PlayMenu.Enabled = true;

            btnPause.Enabled = false;
            btnStop.Enabled = false;
            btnPlay.Enabled = true;

            btnEditPrg.Checked = true;
            if (tsbVRRec.Visible)
            {
                tsbVRRec.Enabled = true;
            }

            _led.Stop();

            bool bIdle = true;
            foreach (LEDWindow led in LEDs)
            {
                if (led.Playing)
                {
                    bIdle = false;
                    break;
                }
            }
            menuSetup.Enabled = bIdle;

            // Looks for the tree node of the current page and selects its first item node. If that
            // node is already selected, setting SelectedNode again would not raise AfterSelect, so
            // the item state is turned off and the selection is unbound and bound by hand.
            foreach (TreeNode node1 in PageList.Nodes)
            {
                Page tp = node1.Tag as Page;
                if (tp != null && tp.Equals(_led.GetCurrentPage()) && node1.Nodes.Count > 0)
                {
                    if (PageList.SelectedNode == node1.Nodes[0])
                    {
                        _led.GetCurrentPage().SetItemState(false);
                        Selected.Unbind();
                        Bind(Selected);
                    }
                    else
                    {
                        PageList.SelectedNode = node1.Nodes[0];
                    }
                    break;
                }
            }
            
        }

        /// <summary>
        /// Public entry point for stopping; it runs the stop handler with null sender and args.
        /// </summary>
        public void StopPlay()
        {
            this.StopMenu_Click(null, null);
        }

        /// <summary>
        /// The chosen mode is found by comparing the combo text with localized strings, so it
        /// depends on the UI language. Each mode shows the file and timer panels plus one panel for
        /// that mode. Any other text leaves the panels unchanged.
        /// </summary>
        private void Timer_ShowMode_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            BackImage.BringToFront();

            if (Timer_ShowMode.Text == ZjStr.str_Timer_Angle)
            {
                List<Panel> lPanel = new List<Panel>();
                lPanel.Add(panel_File); lPanel.Add(panel_Timer); lPanel.Add(panel_TimerA);
                ShowPanel(lPanel);
            }
            else if (Timer_ShowMode.Text == ZjStr.str_Timer_Digital)
            {
                List<Panel> lPanel = new List<Panel>();
                lPanel.Add(panel_File); lPanel.Add(panel_Timer); lPanel.Add(panel_TimerD);
                ShowPanel(lPanel);
            }
            else if (Timer_ShowMode.Text == ZjStr.str_Timer_Countdown)
            {
                List<Panel> lPanel = new List<Panel>();
                lPanel.Add(panel_File); lPanel.Add(panel_Timer); lPanel.Add(panel_TimerCd);
                ShowPanel(lPanel);
            }

            // The binding is written back at once instead of waiting for validation, so the data
            // source gets the new mode right away. The sender must be a Control.
            foreach (Binding binding in (sender as Control).DataBindings)
            {
                binding.WriteValue();
            }
        }
		
		/// <summary>
		/// A Page is taken out of the LED model: if it is the global page, GlobalPage is cleared;
		/// otherwise it is removed from Pages. The LED selection and the player's page are then
		/// cleared and the player repainted. Any other selection is removed from the current page's
		/// item list. OpenLED runs at the end in both cases.
		/// </summary>
		private void RemovePlay_Click(object sender, System.EventArgs e)
		{
			if(Selected != null)
			{
				Page page = Selected as Page;
				if(page != null)
				{
					if(_led.GetLED().GlobalPage == page)
					{
						_led.GetLED().GlobalPage = null;
					}
					else
					{
						_led.GetLED().Pages.Remove(Selected as Page);
					}
					
					_led.SelectPage(null);
					page.GetPlayer().page = null;
					page.GetPlayer().Refresh();
					Select(null);
				}
				else
				{
					_led.GetCurrentPage().Items.Remove(Selected as PlayItem);
					Select(null);
				}
				OpenLED();
			}
		}

		/// <summary>
		/// Playback is stopped first. If IsNewPrg reports this LED's program, the user is asked:
		/// Yes saves, Cancel aborts with nothing cleared, and No discards.
		/// </summary>
		private void menuNewPrg_Click(object sender, System.EventArgs e)
		{//"新建节目"
            if (this._led.Playing)
            {
                StopMenu_Click(null, null);
            }

            if (_led != null)
            {
                if(IsNewPrg(GetLedIndex()))
                {
                    DialogResult result = MessageBox.Show(ZjStr.str_Msg_NewPrg, ZjStr.str_Title_QuitSave, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
                    if (result == DialogResult.Yes)
                    {
                        this.SaveMenu_Click(null, null);
                    }
                    else if (result == DialogResult.Cancel)
                    {
                        return;
                    }
                }

                // The global page and all pages are closed before the collections are cleared,
                // then the player loses its page and the screen is blanked.
                LED led = _led.GetLED();
                _led.Stop();
                if (led.GlobalPage != null)
                {
                    led.GlobalPage.Close();
                }
                led.GlobalPage = null;
                foreach (Page page in led.Pages)
                {
                    page.Close();
                }
                led.Pages.Clear();
                led.SelectPage(null);
                _led.GetPlayer().page = null;
                _led.GetPlayer().ClearScreen();
            }
            // The stored file name for this LED index is cleared, so the new program has no file
            // until it is saved.
            lspcfg.PlayFileName[GetLedIndex()] = "";
            
            PageList.Nodes.Clear();
            BackImage.BringToFront();
        }

        /// <summary>
        /// Writes each binding at once on every keystroke, so the bound caption follows the text
        /// box immediately.
        /// </summary>
        private void Timer_Caption_TextChanged(object sender, System.EventArgs e)
        {
            foreach (Binding binding in ((Control)sender).DataBindings)
            {
                binding.WriteValue();
            }
        }

        /// <summary>
        /// Same as the caption handler: the date value is pushed to the data source as soon as it
        /// changes.
        /// </summary>
        private void Timer_DjsDate_ValueChanged(object sender, System.EventArgs e)
        {
            foreach (Binding binding in ((Control)sender).DataBindings)
            {
                binding.WriteValue();
            }
        }
        /// <summary>
        /// Calls Remove on the selection, trying TextItem, then SLTextItem, then TableItem, with
        /// the first match winning. It then drops the selected row from TextList. With no row
        /// selected, nothing happens.
        /// </summary>
        private void btnRemoveText_Click(object sender, EventArgs e)
        {
            if (TextList.SelectedIndex >= 0)
            {
                TextItem item = Selected as TextItem;
                if (item != null)
                {
                    item.Remove();
                }
                else
                {
                    SLTextItem slitem = Selected as SLTextItem;
                    if (slitem != null)
                    {
                        slitem.Remove();
                    }
                    else
                    {
                        TableItem tableitem = Selected as TableItem;
                        if (tableitem != null)
                        {
                            tableitem.Remove();
                        }
                    }
                    
                    
                }
                TextList.Items.RemoveAt(TextList.SelectedIndex);
            }
        }

        /// <summary>
        /// Only top-level nodes are searched, because pages sit at the root of PageList; the first
        /// node tagged with the page is renamed.
        /// </summary>
        public void ChangePageName(Page page)
        {
            foreach (TreeNode node in PageList.Nodes)
            {
                if (node.Tag == page)
                {
                    node.Text = page.Name;
                    break;
                }
            }
        }
        /// <summary>
        /// Finds the node of the item's parent page, then the child node tagged with the item, and
        /// renames it. If either is missing, nothing changes.
        /// </summary>
        public void ChangeItemName(PlayItem item)
        {
            Page page = item.GetParent();
            foreach (TreeNode node in PageList.Nodes)
            {
                if (node.Tag == page)
                {
                    foreach (TreeNode node2 in node.Nodes)
                    {
                        if (node2.Tag == item)
                        {
                            node2.Text = item.Name;
                            return;
                        }
                    }
                }
            }
        }
		//页面上移
		private void btnItemUp_Click(object sender, System.EventArgs e)
		{
			// A page is moved one place earlier in both led.Pages and the root of PageList. The
			// global page is never moved, and the first page stays first. Any other selection is
			// handed to AdjustItem.
			if(Selected!=null)
			{	
				Page page;
				page = Selected as Page;
				if(page != null)
				{
					LED led = _led.GetLED();
					if(led.GlobalPage != page)
					{
						int idx = led.Pages.IndexOf(page);
						if(idx > 0)
						{
							led.Pages.RemoveAt(idx);
							led.Pages.Insert(idx-1, page);
							// The tree index is looked up from the selected node, not reused from
							// Pages, so the selected node must be this page's root node.
							TreeNode node = PageList.SelectedNode;
							idx = PageList.Nodes.IndexOf(node);
							PageList.Nodes.RemoveAt(idx);
							PageList.Nodes.Insert(idx-1, node);
							PageList.SelectedNode = node;	
						}
					}
				}
				else
				{
                    AdjustItem(Selected as PlayItem, MoveDirection.Up);
                    
				}
			}
		}

        /// <summary>
        /// Directions used by AdjustItem; Top and Bottom move an item to the ends of its page's
        /// list.
        /// </summary>
        public enum MoveDirection
        {
            Top,
            Up,
            Down,
            Bottom
        }


        /// <summary>
        /// Finds the tree node for the item's page and then the item's node. It moves the item in
        /// page.Items and the child node in the tree to the same new position. The index from
        /// page.Items is also used for the tree, so the two must be in the same order. Example:
        /// four items, the item at index 2 moved Down is removed and inserted at index 3. Up at
        /// index 0 and Down at the last index return at once. Top and Bottom at an end put the item
        /// back where it was.
        /// </summary>
        public void AdjustItem(PlayItem item, MainForm.MoveDirection direction)
        {
            //注意这个子函数的参数设置都为pageitem的子函数专用,参数1为当前项目,参数2 为移动的方向,可选择 up down top bottom 四种方式
            //do nothing if item is null            
            if (item==null)
                return ;
         
            Page page=item.GetParent();
            foreach (TreeNode node in PageList.Nodes)
            {               
                if (node.Tag ==page)
                {
                    foreach (TreeNode node2 in node.Nodes)
                    {
                        if (node2.Tag == item)
                        {
                            int index = page.Items.IndexOf(item);

                            if ((index == 0 && direction==MoveDirection.Up) ||
                                (index == page.Items.Count - 1 &&direction==MoveDirection.Down))//处于第一位或最后一位不能动了
                                return;
                           
                            page.Items.RemoveAt(index);//in pageitems
                            // The node is removed by index rather than by reference, which relies
                            // on tree order matching page.Items.
                            node.Nodes.RemoveAt(index);//in treeview

                            if (direction == MoveDirection.Up)
                            {
                                 page.Items.Insert(index - 1, item);
                                 node.Nodes.Insert(index - 1, node2);                                
                            }
                            else if (direction == MoveDirection.Down)
                            {
                                 page.Items.Insert(index + 1, item);
                                 node.Nodes.Insert(index + 1, node2);                                
                            }
                            else if (direction == MoveDirection.Top)
                            {
                                 page.Items.Insert(0, item);
                                 node.Nodes.Insert(0, node2);                                
                            }
                            else if (direction == MoveDirection.Bottom)
                            {
                                 page.Items.Add(item);
                                 node.Nodes.Add(node2);                                
                            }

                            // The moved node is reselected only while the page's item state is
                            // off, the state PageList_AfterSelect sets when an item rather than a
                            // page is selected.
                            if (!page.GetItemState())
                            {
                                PageList.SelectedNode = node2;
                            }
                            return;
                        }
                    }
                }
            }
        }
		//页面下移
		private void btnItemDown_Click(object sender, System.EventArgs e)
		{
			// Mirror of btnItemUp_Click. idx <= Count-2 keeps the last page in place. Example:
			// three pages, idx 1 moves to 2, while idx 2 fails 2 <= 1.
			if(Selected!=null)
			{
				Page page;
				page = Selected as Page;
				if(page != null)
				{
					LED led = _led.GetLED();
					if(led.GlobalPage != page)
					{
						int idx = led.Pages.IndexOf(page);
						if(idx <= led.Pages.Count-2)
						{
							led.Pages.RemoveAt(idx);
							led.Pages.Insert(idx+1, page);
							TreeNode node = PageList.SelectedNode;
							idx = PageList.Nodes.IndexOf(node);
							PageList.Nodes.RemoveAt(idx);
							PageList.Nodes.Insert(idx+1, node);
							PageList.SelectedNode = node;											
						}	
					}
				}
				else
				{
                    AdjustItem(Selected as PlayItem, MoveDirection.Down);
				}
			}
		}
		
		/// <summary>
		/// The notify item and its form are created once and reused on later clicks; the main form
		/// is handed to the notify form before every Show.
		/// </summary>
		private void NotifyMenu_Click(object sender, System.EventArgs e)
		{
			if(notify == null)
			{
				notify = new NotifyItem();
			}
			if(notiform == null)
			{
                notiform = new NotifyForm(notify);
			}
            notiform.SetMainForm(this);
			notiform.Show();
		}
		/// <summary>
		/// Tries SLTextItem, then TextItem, then TableItem for the selection. Each branch checks
		/// that the TextList row index lies within the item's Items before opening a modal editor
		/// on that entry. Text editors get a default font text, white color and the entry's
		/// background image. After the table editor closes, the table item is refreshed to show the
		/// edits.
		/// </summary>
		private void EditTextButton_Click(object sender, System.EventArgs e)
		{
            SLTextItem slitem = Selected as SLTextItem;
            if (slitem != null)
            {//单行走动字幕编辑窗口
                if (TextList.SelectedIndex >= 0 && TextList.SelectedIndex < slitem.Items.Count)
                {
                    TextEditor edit = new TextEditor(slitem.Items[TextList.SelectedIndex]);
                    edit.FontText = ZjStr.str_Songti12;
                    edit.FontColor = Color.White;
                    edit.Text_BgImage.Text = slitem.Items[TextList.SelectedIndex].BgImage;

                    edit.ShowDialog();
                }
            }
            else
            {
                TextItem item = Selected as TextItem;
                if (item != null)
                {//常规文本编辑窗口
                    if (TextList.SelectedIndex >= 0 && TextList.SelectedIndex < item.Items.Count)
                    {

                        TextEditor edit = new TextEditor(item.Items[TextList.SelectedIndex]);
                        edit.FontText = ZjStr.str_Songti12;
                        edit.FontColor = Color.White;
                        edit.Text_BgImage.Text = item.Items[TextList.SelectedIndex].BgImage;
                        edit.ShowDialog();
                    }
                }
                else
                {
                    TableItem tableitem = Selected as TableItem;
                    if (tableitem != null)
                    {
                        //表格编辑窗口				
                        if (TextList.SelectedIndex >= 0 && TextList.SelectedIndex < tableitem.Items.Count)
                        {
                            TableEdit edit = new TableEdit(tableitem.Items[TextList.SelectedIndex]);

                            edit.ShowDialog();
                            tableitem.Refresh();
                        }
                    }
                }
            }
		}

        private void 软件设置ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Scheduling and network traffic are stopped before the dialog opens. The processor
            // thread is joined so nothing is sending while settings change.
            timerSchedule.Enabled = false;
            if (lspcfg.EnableNetSend)
                this.net.close();

            if (processor != null)
            {
                if (processor.bConnected || processor.ftpConnected)
                {
                    processor.Stop();
                    if (net_thread != null)
                        net_thread.Join();
                }
            }

            LspConfig cfg = new LspConfig();
            // The main state marks that LED setup is open; the finally block resets it and
            // disposes the dialog even if the dialog throws.
            try
            {
                iMyMainStatu = MyMainState.msLEDSet;
                cfg.mainform = this;
                cfg.lspcfg = lspcfg;

                if (cfg.ShowDialog() == DialogResult.OK)
                {
                    // The edited configuration is only adopted on OK; Cancel keeps the old lspcfg.
                    lspcfg = cfg.lspcfg;
                }
            }
            finally
            {
                iMyMainStatu = MyMainState.msIdle;
                cfg.mainform = null;
                cfg.Dispose();
            }

            // The play-all and stop-all buttons are only shown when there is more than one LED
            // window.
            btnPlayAll.Visible = btnStopAll.Visible = LEDs.Count > 1;
            //save setup

            SaveCfg();

            cbbCB_DestLedName.Items.Clear();
            //set led window top most
            foreach (LEDWindow led in LEDs)
            {
                led.GetPlayer().TopMost = lspcfg.TopMostPlayWnd;
                cbbCB_DestLedName.Items.Add(led.Name);
            }

            if (lspcfg.EnableNetSend && lspcfg.NetDevice != "")
            {
                try
                {
                    this.net.open(lspcfg.NetDevice);
                    //多屏时自动选择屏幕大小
                    //驱动使用rpcap:// device,所以要把系统注册表中写成这个值
                    string myname = this.net.devices[lspcfg.NetDevice].Name;
                    if (!myname.StartsWith("rpcap://"))
                    {
                        myname = "rpcap://" + myname;
                    }
                    Microsoft.Win32.RegistryKey Key0;
                    Microsoft.Win32.RegistryKey Key1;
                    Microsoft.Win32.RegistryKey Key2;
                    // Writable keys under LocalMachine need elevated rights; the access and
                    // security exceptions are caught below.
                    Key1 = Microsoft.Win32.Registry.LocalMachine.OpenSubKey("SOFTWARE", true);
                    Key2 = Key1.OpenSubKey("TXLED", true);
                    Key0 = Key2.OpenSubKey("TXC", true);
                    if (Key0 != null)
                    {
                        Key0.SetValue("DeviceName", myname);
                        Key0.Close();
                    }
                }
                catch (UnauthorizedAccessException ex)
                {
                    // A registry permission error only shows a message; network send stays enabled
                    // because the device was already opened.
                    MessageBox.Show(ZjStr.strErr_WriteReg + "(" + ex.Message + ")", ZjStr.strErr, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                catch (System.Security.SecurityException ex)
                {
                    MessageBox.Show(ZjStr.strErr_WriteReg + "(" + ex.Message + ")", ZjStr.strErr, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                catch
                {
                    // Any other failure, including a missing registry key level, turns network
                    // send off and clears the device.
                    ShowErr(ZjStr.strErr_Winpcap);
                    lspcfg.EnableNetSend = false;
                    lspcfg.NetDevice = "";
                }
            }

            timerSchedule.Enabled = true;

            if (lspcfg.EnableRemoteCtrl)
            {
                StartConnet();
            }

            // The toolbar is set up for one of three modes: hub recording (its menu entries need
            // network send), video recording, or neither, with all recording controls hidden.
            if (lspcfg.HubRecEnabled)
            {
                tsbVRRec.Visible = true;
                tsbVRStop.Visible = true;

                tsbVRRec.ToolTipText = ZjStr.str_HubRecStart;
                tsbVRStop.ToolTipText = ZjStr.str_HubRecStop;
                if (lspcfg.EnableNetSend)
                {
                    miHubRec.Visible = true;
                    miHubRecSplit.Visible = true;
                }
                else
                {
                    miHubRec.Visible = false;
                    miHubRecSplit.Visible = false;
                }
            }
            else if (lspcfg.VREnabled)
            {
                miHubRec.Visible = false;
                miHubRecSplit.Visible = false;
                tssVR.Visible = true;
                tsbVRRec.Visible = true;
                tsbVRStop.Visible = true;

                tsbVRRec.ToolTipText = ZjStr.str_VidRecStart;
                tsbVRStop.ToolTipText = ZjStr.str_HubRecStop;
            }
            else
            {
                miHubRec.Visible = false;
                miHubRecSplit.Visible = false;
                tssVR.Visible = false;
                tsbVRStop.Visible = false;
                tsbVRRec.Visible = false;
            }
        }

        private void btnDispalyPlayWnd_Click(object sender, EventArgs e)
        {
            // The config flag follows the button. Checked hides every player window and unchecked
            // shows them again.
            lspcfg.NoDisplayOnNetSend = btnDispalyPlayWnd.Checked;

            if (btnDispalyPlayWnd.Checked)//nodisplay On net send
            {
                foreach (LEDWindow led in LEDs)
                {
                    led.GetPlayer().Hide();
                }
            }
            else
            {
                foreach (LEDWindow led in LEDs)
                {
                    led.GetPlayer().Show();
                }
            }

        }

        private void btnEditPrg_CheckStateChanged(object sender, EventArgs e)
        {
            // Checked gives the full 505 × 402 editor; unchecked shrinks the form to the 328 × 77
            // control strip.
            if (btnEditPrg.Checked)
            {//编辑节目项
                this.Height = 402;
                this.Width = 505;
            }
            else
            {
                this.Height = 77;
                this.Width = 328;
            }
        }

        private void miEN_Click(object sender, EventArgs e)
        {
            // The clicked item's Name selects the culture. Any item other than the three named
            // ones selects English, so sender must be a ToolStripMenuItem.
            if ((sender as ToolStripMenuItem).Name == "miCHS")
            {
                CultureManager.ApplicationUICulture = new System.Globalization.CultureInfo("zh-CN");
            }
            else if ((sender as ToolStripMenuItem).Name == "miCHT")
            {
                CultureManager.ApplicationUICulture = new System.Globalization.CultureInfo("zh-TW");
            }
            else if ((sender as ToolStripMenuItem).Name == "miLngRussian")
            {
                CultureManager.ApplicationUICulture = new System.Globalization.CultureInfo("ru");
            }
            else
            {
                CultureManager.ApplicationUICulture = new System.Globalization.CultureInfo("en");
            }
            // The culture name is saved so the choice can be applied after the restart below.
            lspcfg.Mylanguage = CultureManager.ApplicationUICulture.Name;

            MessageBox.Show(ZjStr.str_Msg_Restart);

            BackImage.Left = 200;
            BackImage.Top = LEDTab.Top + LEDTab.Height;
            BackImage.BringToFront();

            // CloseAll runs before Application.Restart so windows are shut down first.
            CloseAll();
            System.Windows.Forms.Application.Restart();
        }

        /// <summary>
        /// Both region names and the zh-CHS/zh-Hans style names count for each Chinese menu;
        /// Russian and English match on the two-letter language code.
        /// </summary>
        private void UpdateLanguageMenus()
        {
            System.Globalization.CultureInfo c = CultureManager.ApplicationUICulture;
            miCHS.Checked = (c.Name == "zh-CN"
                || c.Name == "zh-CHS"
                || c.Name == "zh-Hans"
                || c.Name == "zh-SG");
            miCHT.Checked = (c.Name == "zh-TW"
                || c.Name == "zh-CHT"
                || c.Name == "zh-Hant"
                || c.Name == "zh-HK"
                || c.Name == "zh-MO");
            miLngRussian.Checked = c.TwoLetterISOLanguageName == "ru";

            miEN.Checked = c.TwoLetterISOLanguageName == "en";
        }
        private void cultureManager_UICultureChanged(System.Globalization.CultureInfo newCulture)
        {
            this.UpdateLanguageMenus();
        }

        private void menuExit_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// The schedule timer is off while the dialog is open and is turned back on whatever the
        /// result.
        /// </summary>
        private void miSchedule_Click(object sender, EventArgs e)
        {
            timerSchedule.Enabled = false;

            frmSchedule fsc = new frmSchedule();
            fsc.sche = SCHE;
            fsc.chkScheduleEnabled.Checked = lspcfg.EnabledSchedule;
            if (fsc.ShowDialog() == DialogResult.OK)
            {
                // On OK the whole SCHE list is serialized as XML, with FileMode.Create replacing
                // any earlier file, and the enabled flag is copied to lspcfg.
                FileStream fs = new FileStream(SchFile, FileMode.Create, FileAccess.Write, FileShare.Read);
                XmlSerializer streamSerializer = new XmlSerializer(typeof(List<MySchedule>));
                
                streamSerializer.Serialize(fs, SCHE);
                fs.Dispose();

                lspcfg.EnabledSchedule = fsc.chkScheduleEnabled.Checked;

            }
            fsc.Dispose();
            timerSchedule.Enabled = true;
        }

        private void CheckTxcStatus()
        {
            // A non-zero result from Open means the named block could not be opened, and nothing
            // is done.
            if(TxcMem.Open("TXLED_TXConfig_WindEye_FileMap", 0) !=0)
            {
                return;
            }
            try
            {
                // The hub error flag is cleared on each successful open and set again only by code
                // 255 below.
                bHubErr = false;
                byte[] mem = new byte[256];
                int Id = TxcMem.Read(ref mem, 0, 256);
                // Byte 0 holds a command code, with 0 meaning none pending; byte 1 and on hold its
                // arguments.
                if (Id == 0 && mem[0] != 0)
                {
                    // Codes 3 and 4 pass the boolean in byte 1 to the network object and mirror it
                    // on a menu check; byte 1 is then zeroed for the write-back.
                    if (mem[0] == 3)
                    {
                        bLastCmdIs9 = false;
                        bool bVal = mem[1] == 1;
                        this.net.LedClr(bVal);
                        miTXClr.Checked = bVal;
                        mem[1] = 0;
                    }
                    else if (mem[0] == 4)
                    {
                        bLastCmdIs9 = false;
                        bool bVal = mem[1] == 1;//是否锁定控制卡
                        this.net.LedLock(bVal);
                        miTXLock.Checked = bVal;
                        mem[1] = 0;
                    }
                    else if (mem[0] == 1 || mem[0] == 2)
                    {//settxcip settxhubip
                        // Codes 1 and 2 close and reopen the network with fresh hub data, resizing
                        // the LED windows first if configured. This is skipped when the previous
                        // command was 9, since that command already loaded hub data.
                        if (!bLastCmdIs9)
                        {
                            this.net.close();
                            if (lspcfg.AutoAdjLedWindow)
                                this.SetLedWindowsVsReg();
                            this.net.GetTXHubData();
                            this.net.open(lspcfg.NetDevice);
                        }

                        bLastCmdIs9 = false;
                    }
                    else if (mem[0] == 5)
                    {
                        bLastCmdIs9 = false;
                        bHubRecEn = true;
                    }
                    else if (mem[0] == 6)
                    {
                        bLastCmdIs9 = false;
                        this.net.close();
                    }
                    else if (mem[0] == 7)
                    {
                        bLastCmdIs9 = false;
                        this.net.open(lspcfg.NetDevice);
                    }
                    else if (mem[0] == 8)
                    {//set tcsocket setup    						
                        // Code 8 with byte 1 equal to 1 turns network send on and reads a device
                        // name. Its length is in byte 2 and its bytes start at byte 3. Example:
                        // byte 2 = 4 reads bytes 3 to 6. A length that runs past 256 bytes throws
                        // and lands in the empty catch.
                        if (mem[1] == 1)
                        {
                            lspcfg.EnableNetSend = true;
                            byte[] tmp1 = new byte[256];
                            int len = mem[2];
                            for (int t = 3; t < 3+len; t++)
                            {
                                tmp1[t - 3] = mem[t];
                            }
                            string devname = Encoding.Default.GetString(tmp1, 0, len);
                            lspcfg.NetDevice = devname;
                            TxcComm = false;
                        }
                        else
                        {
                            TxcComm = true;
                        }
                    }
                    else if (mem[0] == 9)
                    {//R11M_16g
                        bLastCmdIs9 = true;
                        byte[] tmp1 = new byte[256];
                        // Code 9 has its length in byte 1 and its text from byte 2. Example:
                        // "abc,TX-R11M-16G" gives "TX-R11M-16G" after the comma and "abc" before
                        // it. That text turns hub recording on and video recording off, and the
                        // part before the comma goes to GetTXHubData.
                        int len = mem[1];
                        for (int t = 2; t < 2+len; t++)
                        {
                            tmp1[t - 2] = mem[t];
                        }
                        string s = Encoding.Default.GetString(tmp1, 0, len);
                        string ss = s.Substring(s.IndexOf(',') + 1);

                        if (ss == "TX-R11M-16G")
                        {
                            lspcfg.HubRecEnabled = true;

                            lspcfg.VREnabled = false;

                            tsbVRRec.Visible = true;
                            tsbVRStop.Visible = true;

                            tsbVRRec.ToolTipText = ZjStr.str_HubRecStart;
                            tsbVRStop.ToolTipText = ZjStr.str_HubRecStop;
                            if (lspcfg.EnableNetSend)
                            {
                                miHubRec.Visible = true;
                                miHubRecSplit.Visible = true;
                            }
                            else
                            {
                                miHubRec.Visible = false;
                                miHubRecSplit.Visible = false;
                            }
                        }
                        // Text without a comma makes IndexOf return -1, so Remove throws. The
                        // catch then swallows it, and the write-back below is skipped, leaving
                        // byte 0 set.
                        s = s.Remove(s.IndexOf(','));
                        this.net.GetTXHubData(s);
                        SetLedWindowVsNet();                       
                    }
                    else if (mem[0] == 255)
                    {
                        bLastCmdIs9 = false;
                        bHubErr = true;
                    }

                    // Byte 0 is cleared and the first two bytes are written back, so the same
                    // command is not handled again on the next poll.
                    mem[0] = 0;
                    TxcMem.Write(mem, 0, 2);                    
                }
                
            }
            catch
            {
                
            }
            finally
            {
                // The block is closed in finally on every path past a successful open, including
                // one where an exception was swallowed.
                TxcMem.Close();
            }
        }
	}
}

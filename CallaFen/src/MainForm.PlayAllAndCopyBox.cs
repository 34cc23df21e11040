/*
 * Main form handlers for starting and stopping playback on every LED window, for choosing a copy
 * box's destination, and for raising the player windows when the application regains focus.
 * Play-all and stop-all flip the same set of menu items and buttons in opposite directions, so a
 * control added to one needs adding to the other. The copy-box handlers act only when Selected is
 * an LspCopyBox and write the chosen LED, window or rectangle back into it. appFocus is cleared on
 * Deactivate and set again on the next Activated, after the players are brought to the front.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;


namespace CallaFen
{
    public partial class MainForm : Form
    {
        public static lspcfgfile lspcfg = null;
        /// <summary>
        /// Application base directory from the current AppDomain, read once when the class is first
        /// used.
        /// </summary>
        public static string myAppPath = AppDomain.CurrentDomain.SetupInformation.ApplicationBase;
        public static Dictionary<SchCommand, string> SchCmds = new Dictionary<SchCommand, string>();
        public static bool bRecing = false;
        public static long pauseTime = 0L;

        private delegate void CheckHubCallback();
        private delegate void InvokeDelegate();

        public enum MyMainState
        {
            msPrgEdit, msLEDSet, msPlaying, msIdle
        }

        /// <summary>
        /// Laid out sequentially to match the Win32 COPYDATASTRUCT used with WM_COPYDATA; lpData is
        /// marshalled as a null-terminated ANSI string, and cbData carries the data size in bytes.
        /// </summary>
        [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential)]
        public struct COPYDATASTRUCT
        {
            public IntPtr dwData;
            public int cbData;
            [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPStr)]
            public string lpData;
        }


        private void btnPlayAll_Click(object sender, EventArgs e)
        {
            // Effects derive their step size from Ticknum, so copying the timer interval here,
            // before any window plays, ties the step count to it; an interval of 40 and a width of
            // 640 give steps of 17.
            Effect.Ticknum = EffectTimer.Interval;

            foreach (LEDWindow led in LEDs)
            {
                SelectLEDWindow(led);
                // A paused window only has Pause called on it; any other window first closes its
                // current page, if one is open, and then plays.
                if (!led.Pauseing)
                {
                    if (led.GetCurrentPage() != null)
                    {
                        led.GetCurrentPage().Close();
                    }
                    led.Play();
                }
                else
                {
                    led.Pause();
                }
                AdjustMyPosition(led.GetPlayer());
            }
            btnEditPrg.Checked = false;
            PageList.Enabled = false;
            PageTool.Enabled = false;
            PlayMenu.Enabled = false;
            PauseMenu.Enabled = true;
            StopMenu.Enabled = true;
            btnPlay.Enabled = false;
            btnPause.Enabled = true;
            btnStop.Enabled = true;
            menuSetup.Enabled = false;
            btnPlayAll.Enabled = false;
            btnStopAll.Enabled = true;
            tsbVRRec.Enabled = false;
            this.BackImage.BringToFront();
        }

        private void btnStopAll_Click(object sender, EventArgs e)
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
            tsbVRRec.Enabled = true;
            btnPlayAll.Enabled = true;
            btnStopAll.Enabled = false;
            // Every window is stopped before the page tree selection is restored below.
            foreach (LEDWindow led in LEDs)
            {
                led.Stop();
            }
            menuSetup.Enabled = true;
            Page p;
            if (_led != null)
            {
                // Looks for the tree node whose Tag is the selected window's current page and
                // selects its first child node, if the page has one.
                foreach (TreeNode m in PageList.Nodes)
                {
                    p = m.Tag as Page;
                    if ((p != null) && p.Equals(_led.GetCurrentPage()) && m.Nodes.Count > 0)
                    {
                        // Assigning the node that is already selected produces no new selection,
                        // so in that case the item state and binding are refreshed by hand.
                        if (PageList.SelectedNode == m.Nodes[0])
                        {
                            _led.GetCurrentPage().SetItemState(false);
                            Selected.Unbind();
                            Bind(Selected);
                        }
                        else
                        {
                            PageList.SelectedNode = m.Nodes[0];
                        }
                        break;
                    }
                }
            }
        }


        private void cbbCB_DestType_SelectedIndexChanged(object sender, EventArgs e)
        {
            if ((Selected != null) && (Selected is LspCopyBox))
            {
                LspCopyBox cb = Selected as LspCopyBox;

                // The destination list is rebuilt each time and leaves out the LED window that
                // owns this copy box, compared by Name.
                cbbCB_DestLedName.Items.Clear();
                foreach (LEDWindow led in LEDs)
                {
                    if (led.Name != cb.GetParent().bindled.ledwindow.Name)
                        cbbCB_DestLedName.Items.Add(led.Name);
                }

                // Branches on the copy box's DestType: an LED destination enables only the LED
                // list, a window destination only the window name and its picker, and any other
                // value the rectangle fields and their picker.
                if (cb.DestType == ZjStr.str_CBDT_led)
                {
                    cbbCB_DestLedName.Enabled = true;
                    edtCB_DestWndName.Enabled = false;
                    btnCBGetOtherWnd.Enabled = false;
                    edtCB_DestX.Enabled = false;
                    edtCB_DestY.Enabled = false;
                    edtCB_DestW.Enabled = false;
                    edtCB_DestH.Enabled = false;
                    btnCBGetRect.Enabled = false;
                }
                else if (cb.DestType == ZjStr.str_CBDT_wnd)
                {
                    cbbCB_DestLedName.Enabled = false;
                    edtCB_DestWndName.Enabled = true;
                    btnCBGetOtherWnd.Enabled = true;
                    edtCB_DestX.Enabled = false;
                    edtCB_DestY.Enabled = false;
                    edtCB_DestW.Enabled = false;
                    edtCB_DestH.Enabled = false;
                    btnCBGetRect.Enabled = false;
                }
                else
                {
                    cbbCB_DestLedName.Enabled = false;
                    edtCB_DestWndName.Enabled = false;
                    btnCBGetOtherWnd.Enabled = false;
                    edtCB_DestX.Enabled = true;
                    edtCB_DestY.Enabled = true;
                    edtCB_DestW.Enabled = true;
                    edtCB_DestH.Enabled = true;
                    btnCBGetRect.Enabled = true;
                }
            }
        }

        private void btnCBGetOtherWnd_Click(object sender, EventArgs e)
        {
            if ((Selected == null) || !(Selected is LspCopyBox)) return;
            LspCopyBox cb = Selected as LspCopyBox;
            
            frmCapture fcp = new frmCapture();
            fcp.bCaptureWnd = true;
            fcp.TopMost = true;
            // bCancel starts true, so a dialog closed without a choice counts as cancelled.
            fcp.bCancel = true;
            fcp.destWndHandle = IntPtr.Zero;
            fcp.ShowDialog();
            

            if (!fcp.bCancel)
            {
                // The copy box's own player window is refused as a destination.
                if (fcp.destWndHandle == cb.GetParent().GetPlayer().Handle)
                {
                    MessageBox.Show(ZjStr.str_CB_LEDErr, ZjStr.str_Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    fcp.Dispose();
                    return;
                }
                cb.destHandle = fcp.destWndHandle;
                // GetWindowText fills at most 100 characters and returns how many it copied; 0 or
                // less leaves the name empty.
                string strWnd= new string('\0', 100);
                int strCount = WinApi.GetWindowText(cb.destHandle, strWnd, 100);
                if (strCount <= 0)
                {
                    cb.DestWndName = "";
                }
                else
                {
                    cb.DestWndName = strWnd.Substring(0, strCount);
                }
                int process_id = 0;
                WinApi.GetWindowThreadProcessId(cb.destHandle, out process_id);
                if (process_id != 0)
                {
                    System.Diagnostics.Process pro = System.Diagnostics.Process.GetProcessById(process_id);
                    cb.destProName = pro.ProcessName;
                    // The window counts as the process's main window when its trimmed title
                    // matches the process's main window title.
                    if (pro.MainWindowTitle.Trim() == cb.DestWndName.Trim())
                        cb.destIsMainWnd = true;
                    else
                        cb.destIsMainWnd = false;
                    // MainModule throws for processes that cannot be inspected; after the warning,
                    // the path and name are cleared.
                    try
                    {
                        cb.DestAppPath = pro.MainModule.FileName;
                    }
                    catch
                    {
                        MessageBox.Show(ZjStr.str_CB_WndErr, ZjStr.str_Unsuccessful, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        cb.DestAppPath = "";
                        cb.DestWndName = "";
                    }
                }
                // The captured rectangle is stored only when an application path is known; if the
                // process id was 0, the path keeps whatever value it held before.
                if(!string.IsNullOrEmpty(cb.DestAppPath))
                    cb.DestRect = fcp.destRect;
            }
            fcp.Dispose();
        }

        private void btnCBGetRect_Click(object sender, EventArgs e)
        {
            if ((Selected == null) || !(Selected is LspCopyBox)) return;
            LspCopyBox cb = Selected as LspCopyBox;

            frmCapture fcp = new frmCapture();
            // Rectangle-only capture; the result is stored only if the dialog was not cancelled.
            fcp.bCaptureWnd = false;
            fcp.bCancel = true;
            fcp.ShowDialog();
            if (!fcp.bCancel)
            {
                cb.DestRect = fcp.destRect;
            }
            fcp.Dispose();
        }

        private void cbbCB_DestLedName_SelectedIndexChanged(object sender, EventArgs e)
        {

        }

        private void MainForm_Activated(object sender, EventArgs e)
        {
            // appFocus limits raising the players to once per activation; Deactivate clears it so
            // the next activation raises them again.
            if (!appFocus)
            {
                foreach (LEDWindow led in LEDs)
                {
                    led.GetPlayer().BringToFront();
                }
                appFocus = true;
            }
        }

        private void MainForm_Enter(object sender, EventArgs e)
        {
            
        }

        private void MainForm_Deactivate(object sender, EventArgs e)
        {
            appFocus = false;
        }
    }
}

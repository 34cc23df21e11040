/*
 * Plays a PowerPoint presentation by automating PowerPoint through COM interop rather than by
 * returning a control, so Open yields null. Load starts PowerPoint and opens FileName read-only
 * with no document window. It applies the timing and entry effect to every slide, writes two slide
 * show options under the Office version key in the current user's registry, and runs the show. The
 * SlideShowBegin handler sizes and places the show window from the width, height, left and top
 * fields. The SlideShowEnd handler calls Close, which quits PowerPoint and deletes those registry
 * values, and state reads Playing from just before the show runs until Close.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using Microsoft.Win32;
using NetManager;
using System.Xml.Serialization;
using PPt = Microsoft.Office.Interop.PowerPoint;

namespace CallaFen
{
    public class PptFileItem : FileItemBase
    {
        /// <summary>
        /// Seconds each slide stays up before advancing, copied to every slide's transition in
        /// Load. With the default 10 and bAdvanceOnTime true, a slide moves on after 10 seconds.
        /// </summary>
        int _AdvanceTime = 10;
        public int AdvanceTime
        {
            get { return _AdvanceTime; }
            set { _AdvanceTime = value; }
        }
        bool _bAdvanceOnTime = true;
        public bool bAdvanceOnTime
        {
            get { return _bAdvanceOnTime; }
            set { _bAdvanceOnTime = value; }
        }
        /// <summary>
        /// Entry effect code, held as one of the values of ppEntryEffect. The default 2 maps to the
        /// str_pptEff_Custom name, and Load then leaves the slides' effects untouched.
        /// </summary>
        int _pptEff = 2;
        public static Dictionary<string, int> ppEntryEffect = new Dictionary<string, int>()
        {
            {ZjStr.str_Null, 0},
            {ZjStr.str_Eff_Suiji, 1},
            {ZjStr.str_pptEff_Custom, 2}
        };       
        
        /// <summary>
        /// The getter scans the dictionary for the key whose value equals _pptEff, so an unmatched
        /// code yields an empty string. The setter indexes the dictionary directly, so a name
        /// outside its three keys throws KeyNotFoundException and leaves _pptEff unchanged.
        /// </summary>
        public string entryEffect
        {
            get
            {
                string ret = "";
                foreach (KeyValuePair<string, int> kv in ppEntryEffect)
                {
                    if (kv.Value == _pptEff)
                        ret = kv.Key;
                }

                return ret;
            }
            set
            {
                _pptEff = ppEntryEffect[value];
            }
        }
        /// <summary>
        /// COM objects held between Load and Close; objWnd is set only by the SlideShowBegin
        /// handler.
        /// </summary>
        PPt.Application app;        
        PPt.SlideShowWindow objWnd;
        PPt.Presentations objPresSet;        
        PPt.Presentation objPres;                
        PPt.Slides objSlides;        
        PPt.SlideShowTransition objSST;
        PPt.SlideShowSettings objSSS;        
        PPt.SlideRange objSldRng;                
        /// <summary>
        /// Show window geometry applied when the show begins; the default size is 256 by 192.
        /// </summary>
        public int height=192;
        public int width=256;
        public int left;
        public int top;
        /// <summary>
        /// bNoSupport is true when the Office Assistant could be read and switched off. Close turns
        /// the Assistant back on only if it was on before Load.
        /// </summary>
        bool bAssistantOn;
        bool bNoSupport;
        public int PlayFrmIndex;
        public override Control Open()
        {
            return base.Open();
        }
        
        string ver = "";
        /// <summary>
        /// 启动 PowerPoint, 打开文稿并开始放映. 放映窗口在 objApp_SlideShowBegin 里放到播放窗口上,
        /// 放完时 objApp_SlideShowEnd 把状态复位并关闭 PowerPoint.
        /// </summary>
        public override bool Load()
        {
            // A second Load first shuts down the PowerPoint instance left by the previous one.
            if (app != null)
                Close();
            try
            {
                app = new PPt.Application();
                ver = app.Version;
                try
                {
                    // 放映时关掉 Office 助手, Close 时按原状态恢复
                    bAssistantOn = app.Assistant.On;
                    app.Assistant.On = false;
                    bNoSupport = true;
                }
                catch
                {
                    bNoSupport = false;
                }
                app.SlideShowBegin += new PPt.EApplication_SlideShowBeginEventHandler(objApp_SlideShowBegin);
                app.SlideShowEnd += new PPt.EApplication_SlideShowEndEventHandler(objApp_SlideShowEnd);
                objPresSet = app.Presentations;
                objPres = objPresSet.Open(this.FileName, Microsoft.Office.Core.MsoTriState.msoTrue,
                    Microsoft.Office.Core.MsoTriState.msoFalse, Microsoft.Office.Core.MsoTriState.msoFalse);
                objSlides = objPres.Slides;
                // Range() with no arguments spans all slides, so the transition settings below
                // reach each slide.
                objSldRng = objSlides.Range();
                objSST = objSldRng.SlideShowTransition;
                objSST.AdvanceOnTime = _bAdvanceOnTime ? Microsoft.Office.Core.MsoTriState.msoTrue : Microsoft.Office.Core.MsoTriState.msoFalse;
                objSST.AdvanceTime = _AdvanceTime;
                // 0 无切换效果, 1 随机, 2 用文稿自己的
                if (_pptEff == 0)
                    objSST.EntryEffect = (int)PPt.PpEntryEffect.ppEffectNone;
                else if (_pptEff == 1)
                    objSST.EntryEffect = (int)PPt.PpEntryEffect.ppEffectRandom;
                // 放完不停在黑屏上, 也不显示菜单按钮; Close 时删除这两项
                RegistryKey rk = Registry.CurrentUser.CreateSubKey(string.Format("Software\\Microsoft\\Office\\{0}\\PowerPoint\\Options", this.ver));
                rk.SetValue("SSEndOnBlankSlide", 0, RegistryValueKind.DWord);
                rk.SetValue("SSMenuButton", 0, RegistryValueKind.DWord);
                rk.Close();
                objSSS = objPres.SlideShowSettings;
                state = State.Playing;
                objSSS.Run();
            }
            catch
            {
                // Any failure along the way quits the partly started instance, resets state and
                // reports false.
                if (app != null)
                    Close();
                state = State.Idle;
                return false;
            }
            return true;
        }
        public void Close()
        {
            state = State.Idle;            
            // Exit the view only while a show window is known.
            if (objWnd != null)
            {
                objWnd.View.Exit();
                objWnd = null;
            }
            if (bNoSupport && bAssistantOn)
            {                
                app.Assistant.On = true;
                app.Assistant.Visible = false;
            }
            try
            {                
                if (app != null)
                {                                        
                    // Presentations is one-based and closing one removes it, so the loop counts
                    // down from Count to keep each index valid. Errors while closing or quitting
                    // are ignored.
                    for (int i = app.Presentations.Count; i > 0; i--)
                    {
                        app.Presentations[i].Close();
                    }
                    app.Quit();
                }
            }
            catch { }
            objSSS = null;
            objWnd = null; objPres = null; app = null;
            GC.Collect();
            RegistryKey rk = null;
            try
            {
                // Opened writable so the two values written by Load can be removed. DeleteValue
                // throws when a value is missing, and the catch then only closes the key, so if
                // the first delete fails the second is not attempted.
                rk = Registry.CurrentUser.OpenSubKey(string.Format("Software\\Microsoft\\Office\\{0}\\PowerPoint\\Options", this.ver), true);
                if (rk != null)
                {
                    rk.DeleteValue("SSEndOnBlankSlide");
                    rk.DeleteValue("SSMenuButton");
                    rk.Close();
                }
            }
            catch
            {
                if (rk != null)
                    rk.Close();
            }
        }
        /// <summary>
        /// Clears objWnd before calling Close, so Close does not try to exit a show that has
        /// already ended.
        /// </summary>
        private void objApp_SlideShowEnd(Microsoft.Office.Interop.PowerPoint.Presentation Pres)
        {
            objWnd = null;
            state = State.Idle;            
            Close();
        }

        /// <summary>
        /// Extension pattern and label for this file type.
        /// </summary>
        public static string Ext() { return "*.ppt;*.pptx"; }
        public static string Describe() { return "MS PowerPoint File"; }

        PlayForm playform;
        public void SetPlayFrm(PlayForm pf)
        {
            playform = pf;
        }
        delegate void SetPlayFormZOrder(int hWnd);
        /// <summary>
        /// Places playform directly below the window hWnd in the Z order while keeping its position
        /// and size. Calls from another thread are re-sent to playform's UI thread with Invoke, and
        /// SetPlayFrm must have been called first.
        /// </summary>
        public void SetPlyFmZOrder(int hWnd)
        {
            if (playform.InvokeRequired)
            {
                playform.Invoke(new SetPlayFormZOrder(SetPlyFmZOrder), hWnd);
                return;
            }
            WinApi.SetWindowPos(playform.Handle, hWnd, playform.Left, playform.Top, playform.Width, playform.Height,
                 WinApi.SWP_NOMOVE | WinApi.SWP_NOSIZE | WinApi.SWP_NOREPOSITION | WinApi.SWP_NOOWNERZORDER);  
        }
        private void objApp_SlideShowBegin(Microsoft.Office.Interop.PowerPoint.SlideShowWindow Wn)
        {
            objWnd = Wn;
            try
            {
                objWnd.Width = width;
                objWnd.Height = height;
                // An insert-after value of -1 makes the show window topmost in Win32 SetWindowPos,
                // and the window is placed at left and top.
                WinApi.SetWindowPos((IntPtr)objWnd.HWND, -1,
                    left, top, width, height, 0x41);                
            }
            catch
            {
                throw;
            }
        }
    }
}

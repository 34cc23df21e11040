/*
 * Shows a .swf movie in a Flash ActiveX control and decides when its playback counts as finished.
 * Open creates the control, hooks its ready-state event and adds it to the container from
 * _parent.GetParent(). Load then assigns the movie and restarts the timer, so Open must run first.
 * When the control reports ready state 4, the handler stores the total frame count and marks the
 * item as Playing. IsPlayEnd judges the end either by frames left or by seconds since Load, chosen
 * by _endFlag.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using System.Xml.Serialization;
using AxShockwaveFlashObjects;

namespace CallaFen
{
    /// <summary>
    /// Falsh Banner子项
    /// </summary>
    public class FlashFileItem : FileItemBase
    {
        /// <summary>
        /// End-mode code: 0 means the end is judged by frames left, any other value means it is
        /// judged by elapsed seconds. The endFlag property maps it to and from the display strings.
        /// </summary>
        private int _endFlag= 1;
        /// <summary>
        /// In frame mode, the number of frames still to play at which the movie counts as ended. In
        /// time mode, the number of seconds after Load.
        /// </summary>
        private int _endValue= 10;
        private AxShockwaveFlash flash_box;
        /// <summary>
        /// Stays 0 until ready state 4 arrives. While it is 0, frame-mode IsPlayEnd keeps returning
        /// false.
        /// </summary>
        public int framecount=0;
        /// <summary>
        /// Start of the time-mode countdown. Load resets it.
        /// </summary>
        private DateTime tStartPlay = DateTime.Now;
        /// <summary>
        /// Maps each end-mode display string to its _endFlag code. The endFlag setter indexes this
        /// table directly, so a string not in it throws KeyNotFoundException.
        /// </summary>
        public static Dictionary<string, int> dcEndFlag = new
            Dictionary<string, int>()
            {
                {ZjStr.str_FlashMode1, 0},
                {ZjStr.str_FlashMode2, 1},
            };
        /// <summary>
        /// 跳出方式
        /// </summary>
        public string endFlag
        {
            get
            {
                // Only code 0 reads back as the first mode; every other code reads as the second.
                if (this._endFlag == 0)
                {
                    return ZjStr.str_FlashMode1;
                }
                else
                {
                    return ZjStr.str_FlashMode2;
                }
            }
            set
            {
                this._endFlag = FlashFileItem.dcEndFlag[value];
                // Switching to time mode with a limit of 1 or less resets the limit to 10 seconds.
                // For example, endValue 0 becomes 10. Frame mode keeps small values.
                if (this._endFlag == 1 && _endValue <= 1)
                {
                    this._endValue = 10;
                }
            }
        }
        /// <summary>
        /// 播放帧数或时间长短
        /// </summary>
        public int endValue
        {
            get
            {
                return this._endValue;
            }
            set
            {
                this._endValue = value;
            }
        }
        /// <summary>
        /// 打开方法覆盖
        /// </summary>
        /// <returns></returns>
        public override Control Open()
        {
            flash_box = new AxShockwaveFlash();
            ((System.ComponentModel.ISupportInitialize)(this.flash_box)).BeginInit();
            this.flash_box.OnReadyStateChange += new AxShockwaveFlashObjects._IShockwaveFlashEvents_OnReadyStateChangeEventHandler(this.flash_box_OnReadyStateChange);
            // Open itself attaches the control to the grandparent container, not the caller.
            this._parent.GetParent().AddControl(this.flash_box);
            return flash_box;
        }
        private void flash_box_OnReadyStateChange(object sender, AxShockwaveFlashObjects._IShockwaveFlashEvents_OnReadyStateChangeEvent e)
        {
            switch (e.newState)
            {
                // Only state 4 is handled; every other ready-state change is ignored.
                case 4:
                    this.framecount = this.flash_box.TotalFrames;
                    state = BindItem.State.Playing;
                    break;
            }
        }
        /// <summary>
        /// 动画是否播放完毕
        /// </summary>
        /// <returns></returns>
        public bool IsPlayEnd()
        {
            // Before Open there is no control to wait for, so the item counts as ended.
            if (this.flash_box == null)
            {
                return true;
            }
            bool ret = false;
            if (_endFlag == 0)
            {
                // Example: framecount 120 and endValue 10 end playback once CurrentFrame reaches
                // 110. The framecount > 0 test stops an early end while the total is still
                // unknown.
                ret = framecount > 0 && (framecount - this.flash_box.CurrentFrame()) <= endValue;
            }
            else
            {
                // Example: with endValue 10, this turns true 10 seconds after Load set tStartPlay.
                ret = DateTime.Now.Subtract(tStartPlay).TotalSeconds >= endValue;
            }
            return ret;
        }
        /// <summary>
        /// Flash文档载入完成
        /// </summary>
        /// <returns></returns>
        public override bool Load()
        {
            // When the file is missing, nothing is assigned but Load still returns true.
            if (this.flash_box != null && File.Exists(this.FileName))
            {
                this.flash_box.ScaleMode = 2;
                this.flash_box.AllowFullScreen = "true";//放大播放如何处理
                this.flash_box.Movie = this.FileName;
                this.flash_box.Loop = false;
                this.flash_box.Menu = false;
                // Time mode counts from the moment the movie is assigned, not from Open.
                this.tStartPlay = DateTime.Now;
            }
            return true;
        }
        /// <summary>
        /// 此用户控件支持的文件类型
        /// </summary>
        /// <returns></returns>
        public static new string Ext()
        {
            // Pattern for the file-open filter. The new modifier hides the base class's static
            // Ext.
            return "*.swf";
        }
        public static new string Describe()
        {
            return ZjStr.str_FileFilter_Flash;
        }
    }
}

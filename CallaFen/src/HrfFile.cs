/*
 * Keeps a playlist of image and media items, plays them in turn, and tracks the list's total frame
 * count and play time. ReCountFrame adds up frames and time from the items. Select unbinds every
 * item and then opens and plays the chosen one. Tick moves Selected forward once the media box has
 * stopped or Process finishes a page run, and wraps to the first item in Looping state. Selected,
 * control, effect and stay_time are shared by Select, Tick and Process.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;

namespace CallaFen
{
    public class HrfFile : FileItem
    {
        public bool bRecEnd = true;
        private long _PlayFrm = 0;
        /// <summary>
        /// The text form of _PlayFrm. The setter parses the trimmed text only when it differs from
        /// the stored value. Unparsable or null text is caught and sets the value to 0, so " 120 "
        /// gives 120 and "abc" gives 0.
        /// </summary>
        public String PlayFrm
        {
            get 
            {
                return _PlayFrm.ToString();
            }
            set
            {
                try {
                    if (_PlayFrm.ToString() != value.Trim()) {
                        _PlayFrm = Int64.Parse(value.Trim());
                    }
                }
                catch {
                    _PlayFrm = 0;
                }
            }
        }

        private long _SendFrm = 0;
        /// <summary>
        /// Returns the raw count without the string round trip of SendFrm.
        /// </summary>
        public long GetSendFrm()
        {
            return _SendFrm;
        }
        /// <summary>
        /// Follows the same parse rules as PlayFrm: trimmed input, and 0 for unparsable or null
        /// text.
        /// </summary>
        public String SendFrm
        {
            get {
                return _SendFrm.ToString();
            }
            set{
                try {
                    if (_SendFrm.ToString() != value.Trim())
                    {
                        _SendFrm = Int64.Parse(value.Trim());
                    }
                }
                catch {
                    _SendFrm = 0;
                }
            }
        }
        private long _SendTm = 0;
        public long SendTm
        {
            get
            {
                return _SendTm;
            }
            set
            {
                if (_SendTm != value)
                {
                    _SendTm = value;
                }
            }
        }
        public string strSendTm
        {
            get{ return SendTimeStr();}
        }
        /// <summary>
        /// Converts SendTm ticks to H:MM:SS, dropping fractional seconds and never wrapping hours
        /// at 24. For example, 37,230,000,000 ticks is 3723 s, which gives hours 1, remainder 123,
        /// minutes 2, seconds 3, so "1:02:03".
        /// </summary>
        public String SendTimeStr()
        { 
            long hours, minutes, seconds;
            long slen = (SendTm / TimeSpan.TicksPerSecond);
            hours = (slen / (60 * 60));
            slen = slen % (60 * 60);
            minutes = (slen / 60);
            seconds = (slen % 60);
            return String.Format("{0}:{1:00}:{2:00}", hours, minutes, seconds);
        }
        /// <summary>
        /// Rebuilds both totals from scratch. Each image counts as one frame plus its stay time.
        /// Media adds its play length and 25 frames per whole second, so 10.5 s gives 250 frames.
        /// Items of any other type add nothing. Refresh is called only after both totals are final.
        /// </summary>
        public void ReCountFrame()
        {
            _SendTm = 0;
            _SendFrm = 0;
            foreach (FileItemBase item in Items)
            {
                ImageFileItem img = item as ImageFileItem;
                if (img != null)
                {
                    _SendFrm++;
                    _SendTm += img.tmStayTime;
                }
                else
                {
                    MediaFileItem media = item as MediaFileItem;
                    if (media != null)
                    {
                        _SendTm += media._PlayLen;
                        _SendFrm += (media._PlayLen / TimeSpan.TicksPerSecond) * 25;
                    }
                }
            }
            Refresh();
        }
        /// <summary>
        /// Order here sets the order of the filter groups. Each type needs public static Ext and
        /// Describe methods that return strings, or GetMethod returns null and the Invoke call
        /// throws.
        /// </summary>
        static List<Type> FileTypeList = new List<Type>()
        {
            typeof(MediaFileItem),
            typeof(ImageFileItem)
        };
        public FileItemBase SelectItem;
        /// <summary>
        /// Starts from the ZjStr.str_FileFilter_All text and adds every extension followed by ";".
        /// It then adds a "|Describe|Ext" pair for each type, giving one combined group plus one
        /// group per type.
        /// </summary>
        public static String GetFileFilter()
        {
            System.Reflection.MethodInfo method;
            System.Text.StringBuilder str = new System.Text.StringBuilder(ZjStr.str_FileFilter_All);
            foreach (Type type in FileTypeList)
            {
                method = type.GetMethod("Ext");
                str.Append((String)method.Invoke(null, null));
                str.Append(";");
            }
            foreach (Type type in FileTypeList)
            {
                method = type.GetMethod("Describe");
                str.Append("|");
                str.Append((String)method.Invoke(null, null));
                str.Append("|");
                method = type.GetMethod("Ext");
                str.Append((String)method.Invoke(null, null));
            }
            return str.ToString();
        }

        /// <summary>
        /// Does nothing on an empty list. Every image and media item is unbound first, so only the
        /// newly opened item is bound. A negative index stops a media box and records the index
        /// without opening anything.
        /// </summary>
        public override void Select(int index)
        {
            if (Items.Count == 0)
            {
                return;
            }
            foreach (FileItemBase item in Items)
            {
                if (item is ImageFileItem)
                {
                    (item as ImageFileItem).Unbind();
                }
                else if (item is MediaFileItem)
                {
                    (item as MediaFileItem).Unbind();
                }
            }
            if (index < 0)
            {
                if (control is MyMediaBox)
                {
                    (control as MyMediaBox).Stop();
                }
                Selected = index;
            }
            else
            {
                Selected = index;
                Open();
                SelectItem = CurrentItem;
                // The item is played only if Selected is still non-negative after Open.
                if (Selected >= 0)
                {
                    Items[Selected].Play();
                }
            }
        }
        /// <summary>
        /// Toggles between play and pause while the media box is running and before endpos;
        /// otherwise it stops the box. Controls that are not a MyMediaBox are ignored.
        /// </summary>
        public override void Pause()
        {
            MyMediaBox box = control as MyMediaBox;
            if (box != null)
            {
                if (!box.bStop && box.GetCurrentPos() < box.endpos)
                {
                    if ((control as MyMediaBox).state == MyMediaBox.VideoState.vsPause)
                    {
                        (control as MyMediaBox).Play();
                    }
                    else
                    {
                        (control as MyMediaBox).Pause();
                    }
                }
                else
                {
                    box.Stop();
                }
            }
        }
        public override void Tick()
        {
            // Reviewing processes the current item again without ever advancing.
            if (state == BindItem.State.Reviewing)
            {
                if (Selected >= 0)
                {
                    Process(Items[Selected]);
                }
                else
                {
                    return;
                }
            }
            else
            {
                if (Selected >= 0)
                {
                    // A media box advances only on bStop, and the && short-circuit keeps Process
                    // from being called for it. Other controls advance when Process returns true.
                    if ((control is MyMediaBox && (control as MyMediaBox).bStop) || (!(control is MyMediaBox) && Process(Items[Selected])))
                    {
                        // Past the last item, as when Selected 2 of 3 becomes 3, the buffer is
                        // cleared, the state becomes Looping and playback restarts at 0.
                        if (++Selected == Items.Count)
                        {
                            gdi_buf_dc.Clear(BgColor);
                            state = BindItem.State.Looping;
                            Selected = 0;
                        }
                        Select(Selected);
                    }
                }
                else
                {
                    return;
                }
            }
        }
        /// <summary>
        /// Returns true only when the stay time has elapsed, the control is a MyDrawControl and
        /// NextPage returns true; the item is stopped first. When NextPage returns false, the
        /// effect and stay timer restart, the image is saved and false is returned.
        /// </summary>
        private bool Process(EffectItem item)
        {
            bool ret = false;
            // 与 PlayItem._process 一样, 切换特效走完后才计停留时间 (否则特效停在第一步, 图片不显示)
            if (effect != null && !effect.tick())
            {
                return false;
            }
            // Each call adds 0.04 in StayTime's units, so a StayTime of "2" needs about 50 calls.
            stay_time += 0.04F;
            float t = 0.0F;
            try
            {
                // Unparsable or null StayTime is caught and rewritten as "0", so the stay counts
                // as already elapsed.
                t = float.Parse(item.StayTime);
            }
            catch
            {
                t = 0.0F;
                item.StayTime = "0";
            }
            if (stay_time >= t)
            {
                MyDrawControl ws = control as MyDrawControl;
                if (ws != null)
                {
                    if (!ws.NextPage())
                    {
                        if (effect != null)
                        {
                            effect.reset(gdi_buf_dc);
                        }
                        stay_time = 0;
                        this.SaveImage();
                    }
                    else
                    {
                        item.Stop();
                        return true;
                    }
                }
            }
            return ret;
        }
    }
}

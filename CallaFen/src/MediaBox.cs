/*
 * Defines the playable elements that a player page holds. Media positions and lengths are in
 * 100-nanosecond DirectShow units. MediaFileItem drives a MyMediaBox for one video file and keeps
 * its length, current position and a start/end play range. TextItemItem carries the style of one
 * text entry. SLTextItem, TextItem and FileItem each keep a list and a Selected index: Open builds
 * the control for the selected entry, Select sets the index, opens and plays it, and Tick advances
 * when the entry reports it is done, wrapping to 0 and switching to Looping. WebItem,
 * VideoInputItem and DVDItem each host one browser, capture or DVD control.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.Drawing;
using System.IO;

using DirectShowLib;
using System.Xml.Serialization;

namespace CallaFen
{
    /// <summary>
    /// One video file entry inside a FileItem. Open must run before Load, because Load and the mute
    /// and loop settings work on the MyMediaBox that Open creates.
    /// </summary>
    public class MediaFileItem : FileItemBase
    {
        /// <summary>
        /// Created by Open and null until then, so the setters check it before forwarding.
        /// </summary>
        MyMediaBox media_box;
        /// <summary>
        /// Length in 100-ns units, copied from the media box at the end of Load. It is 0 until
        /// then, which is why the StartPos setter can fall back to 0 during deserialization.
        /// </summary>
        long _videolen;
        long _CurrentPos;
        [XmlIgnore]
        public int videostate
        {
            get
            {
                // Only the playing state maps to 1. Stopped, and any other state such as paused,
                // reads as 0.
                if ( media_box.state == MyMediaBox.VideoState.vsStop )
                {
                    return 0;
                }
                else if ( media_box.state == MyMediaBox.VideoState.vsPlaying )
                {
                    return 1;
                }
                return 0;
            }
        }

        [XmlIgnore]
        public string videolen
        {
            get { return VideoTimeString(_videolen); }
        }

        public long GetVideoLen()
        {
            return _videolen;
        }
        
        [XmlIgnore]
        public long LCurrentPos
        {
            get { return _CurrentPos; }
            // The assignment to CurrentPos discards its value and only triggers Refresh. StrCurPos
            // is updated after that Refresh call, so the refresh still sees the previous string.
            set { _CurrentPos = value; CurrentPos = (int)(_CurrentPos / 10000000); StrCurPos = VideoTimeString(_CurrentPos); }
        }

        [XmlIgnore]
        public int CurrentPos
        {
            // Truncates to whole seconds: 25,900,000 units gives 2.
            get { return (int)(_CurrentPos / 10000000); }
            set { Refresh(); }            
        }
        string StrCurPos;
        [XmlIgnore]
        public string sCurrentpos
        {
            get { return StrCurPos; }
        }

        /// <summary>
        /// Only forwards the seek to the media box. _CurrentPos changes later, when something
        /// assigns LCurrentPos.
        /// </summary>
        public void SetCurrentPos(long iPos)
        {
            if (media_box != null)
                media_box.SetCurrentPos(iPos);
        }

        long _StartPos;
        long _EndPos;
        [XmlAttribute]
        public long StartPos
        {
            get { return _StartPos; }
            // An end before the new start is replaced by the whole video length, and the play
            // length is recomputed. With start 50 s, end 30 s and a length of 120 s, the end
            // becomes 120 s and _PlayLen 70 s. Before Load, _videolen is 0, so the end becomes 0
            // until EndPos is set.
            set { _StartPos = value;  if ( _EndPos < _StartPos ) _EndPos = _videolen; _PlayLen = _EndPos - _StartPos; }
        }

        [XmlAttribute]
        public long EndPos
        {
            get { return _EndPos; }
            // A start at or after the new end is reset to 0. With start 90 s and a new end of 60
            // s, the start becomes 0 and _PlayLen 60 s.
            set { _EndPos = value;  if ( _StartPos >= _EndPos ) _StartPos = 0; _PlayLen = _EndPos - _StartPos; }
        }
        
        int _loop = 1;
        public int loop
        {
            get { return _loop; }
            // Forwards to the media box only when the value changes and a box exists. Otherwise
            // the value is applied in Load.
            set { if ( value != _loop ) { _loop = value; if ( media_box != null ) media_box.loop = _loop; } }
        }

        [XmlIgnore]
        public long _PlayLen;

        [XmlIgnore]
        public string PlayLen
        {
            get { return VideoTimeString(_PlayLen); }            
        }

        bool _Mute;

        public bool Mute
        {
            get
            {
                return _Mute;
            }
            // Stored even without a media box; Load copies it into the box's isMute.
            set { _Mute = value;  if ( media_box != null ) media_box.SetMute(_Mute); }
        }

        private string VideoTimeString(long videotime)
        {
            long hour, min, second;
            // Converts 100-ns units to whole seconds first. 37,230,000,000 units gives 3723 s,
            // which splits into 1 hour, 2 minutes and 3 seconds, formatted "1:02:03". Hours are
            // not wrapped at 24.
            videotime = (videotime / 10000000);

            hour = videotime / 3600;

            min = (videotime - hour * 3600) / 60;

            second = videotime - hour * 3600 - min * 60;

            return string.Format("{0}:{1:00}:{2:00}", hour, min, second);
        }

        public override Control Open()
        {
            // Each call builds a fresh box, and the previous one is no longer referenced here. The
            // box takes the parent's transparency key.
            media_box = new MyMediaBox();
            media_box.color_key = _parent.color_key;
            return media_box;
                        
        }
        
        public string PlayRangeStr()
        {
            string str_range = VideoTimeString(StartPos) + " - " + VideoTimeString(EndPos);
            return str_range;
        }

        public override bool Load()
        {
            // A missing file counts as success without touching the box, so the caller gets no
            // signal that nothing loaded.
            if (!File.Exists(FileName))
            {
                return true;
            }
            media_box.isMute = _Mute;
            media_box.loop = loop;
            // EndPos 0 means no saved range. The file is loaded first and the item adopts the
            // box's own start and end. StartPos is assigned before EndPos so that the EndPos
            // setter has the final say on the range.
            if (EndPos == 0)
            {
                media_box.Load(FileName);
                StartPos = media_box.startpos;
                EndPos = media_box.endpos;
            }
            else
            {
                // With a saved range, it is pushed into the box before Load so that the load uses
                // it.
                media_box.startpos = StartPos;
                media_box.endpos = EndPos;
                media_box.Load(FileName);
            }
            // Taken after Load so that videolen and PlayRangeStr reflect the loaded file.
            _videolen = media_box.videolen;
            media_box.Show();
            return true;
        }

        public override void Play()
        {
            if ( media_box == null )
                return;
            
            base.Play();
            // A null media_control means the file has not been loaded yet, so Load runs before
            // playing.
            if ( media_box.media_control == null )
            {
                Load();
            }
            media_box.Play();
        }

        public static string Ext()
        {
            // A semicolon-separated pattern list that FileItem reads by reflection, both for the
            // dialog filter and for matching extensions in Add.
            return "*.wmv;*.avi;*.mp4;*.mpg;*.mpa;*.mpe;*.mpeg;*.rm;*.rmvb;*.vob;*.dat;*.asf;*.mkv;*.ts;*.mov;*.flv;*.m2ts;*.tp";
        }

        public static string Describe()
        {
            return ZjStr.str_FileFilter_Video;
        }

    }

    /// <summary>
    /// Style and content of one text entry shown by SLTextItem or TextItem. Each property setter
    /// pushes the change to the owning PlayItem through Refresh when a parent is set.
    /// </summary>
    public class TextItemItem : EffectItem
    {
        RichTextBox edit_box;
        /// <summary>
        /// Not serialized itself; BgColorHtml carries it to XML. Setting it also recolors the
        /// attached editor and redraws the parent.
        /// </summary>
        [XmlIgnore]
        public Color BgColor
        {
            get { return _BgColor; }
            set
            {
                _BgColor = value;
                if (edit_box != null)
                    edit_box.BackColor = _BgColor;

                if (_parent != null)
                    _parent.Refresh();
            }

        }
        [XmlAttribute("BgColor")]
        public string BgColorHtml
        {
            // Stores the color as an HTML color string through ColorTranslator. The setter only
            // writes the field, so deserialization does not touch the editor or the parent.
            get { return ColorTranslator.ToHtml(_BgColor); }
            set { _BgColor = ColorTranslator.FromHtml(value); }
        }

        /// <summary>
        /// The default equals the color_key that SLTextItem and TextItem set in Open.
        /// </summary>
        Color _BgColor = Color.FromArgb(255, 1, 1, 1);

        string _BgImage = "";
        [XmlAttribute]
        public string BgImage
        {
            get { return _BgImage; }
            set
            {
                _BgImage = value;
                if ( _parent != null )
                {
                    // The image is applied with the current _BgMode. The BgMode setter does not
                    // re-apply anything, so set BgMode before BgImage if both change.
                    _parent.SetBackground(_BgImage, _BgMode);
                    _parent.Refresh();
                }
            }
        }

        string _BgMode = ZjStr.str_Imgmode_Pingpu;

		[XmlAttribute]
        public string BgMode
        {
            get { return _BgMode; }
            set { _BgMode = value; }
        }

        string _Rtf;
        [XmlAttribute]
        public string Rtf
        {
            get { return _Rtf; }
            set { _Rtf = value; if (_parent != null) _parent.Refresh(); }
        }

        bool _NoSpace;
        [XmlAttribute]
        public bool NoSpace
        {
            get { return _NoSpace; }
            set { _NoSpace = value; if (_parent != null) _parent.Refresh(); }
        }

        string _MColorMode= ZjStr.str_Null;
        [XmlAttribute]
        public string MColorMode
        {
            get { return _MColorMode; }
            set { _MColorMode = value; if (_parent != null) _parent.Refresh(); }
        }

        bool _Outline;
        [XmlAttribute]
        public bool Outline
        {
            get { return _Outline; }
            set { _Outline = value; if (_parent != null) _parent.Refresh(); }
        }

        bool _Kongge;
        [XmlAttribute]
        public bool Kongge
        {
            get { return _Kongge; }
            set { _Kongge = value; if (_parent != null) _parent.Refresh(); }
        }
        /// <summary>
        /// Registers the editor whose BackColor follows BgColor. Without this call, BgColor changes
        /// reach only the parent.
        /// </summary>
        public void SetEditor(RichTextBox box)
        {
            edit_box = box;
        }
        public PlayItem GetParent()
        {
            return _parent;
        }
        
    }

    /// <summary>
    /// Single-line text window that shows its entries one after another on a MyTextBox. An empty
    /// list leaves Selected at -1, and nothing is drawn beyond the base behavior.
    /// </summary>
    public class SLTextItem : PlayItem
    {
        /// <summary>
        /// Index into Items, or -1 when nothing is selected. Remove, Close and an empty list all
        /// reset it to -1.
        /// </summary>
        int Selected = -1;
        public List<TextItemItem> Items = new List<TextItemItem>();
        public SLTextItem()
        {
            Name = ZjStr.str_PT_DanhangWenben;
            _Left = 0;
            _Top = 0;
            _Width = 256;
            _Height = 16;
        }

        public override void Refresh()
        {
            base.Refresh();
            // Stops after the base refresh when the list is empty, so Items[Selected] is never
            // read on an empty list.
            if ( Items.Count == 0 )
                return;
            MyTextBox tb = control as MyTextBox;
            if (Selected >= 0)
            {
                // When transparent, both the GDI buffer and the text box are filled with
                // color_key. Otherwise the selected entry's own background is used.
                if ( Transparent )
                {
                    tb.BgColor = color_key;
                    gdi_buf_dc.Clear(color_key);
                }
                else
                {
                    gdi_buf_dc.Clear(Items[Selected].BgColor);
                    tb.BgColor = Items[Selected].BgColor;
                }
                tb.BackColor = tb.BgColor;
                // The entry is handed to the text box before the background image and text mask
                // are applied, and SaveImage then captures the composed buffer.
                tb.SetItem(Items[Selected]);
                SetBackground(Items[Selected].BgImage, Items[Selected].BgMode);
                SetTextMask(Items[Selected].MColorMode);
                SaveImage();
                Parent.Refresh();
            }
        }
        public override void Open()
        {

            // Opaque (1,1,1) is the transparency key used by Refresh when Transparent is set.
            color_key = Color.FromArgb(255,1,1,1);
            if (control == null)
            {
                control = new MyTextBox();
            }
            control.Width = Width;
            control.Height = Height;
            // Falls back to the first entry when items exist and none is selected, and to -1 when
            // the list is empty.
            if (Selected == -1 && Items.Count > 0 )
            {
                Selected = 0;
            }
            if ( Items.Count == 0 )
                Selected = -1;
            // A single NoSpace entry that is already playing is not rebuilt, so repeated Select
            // calls from Tick do not restart it. If an effect exists and its tick returns false,
            // Open returns with nothing reset. Otherwise the stay time and effect are reset and
            // the image is saved.
            if ( Items.Count == 1 && Items[0].NoSpace )
            {
                if ( Items[0].state == State.Looping || Items[0].state == State.Playing )
                {
                    if ( effect != null )
                        if ( !effect.tick() )
                            return;
                    stay_time = 0.0f;
                    if (effect != null)
                        effect.reset(gdi_buf_dc);
                    SaveImage();
                    return;
                }
            }


            (control as MyTextBox).bMultiline = false;
            (control as MyTextBox).bNoSpace = false;
            if (Selected >= 0)
            {                
                Items[Selected].SetParent(this);
                // NoSpace is honored only when the window has exactly one entry; with more entries
                // it stays false.
                if (Items.Count == 1)
                    (control as MyTextBox).bNoSpace = Items[Selected].NoSpace;
                Refresh();
                // EffectTime is parsed with float.Parse in the current culture, so a non-numeric
                // string throws here.
                SetEffect(Items[Selected].EffectName, float.Parse(Items[Selected].EffectTime));
            }
            stay_time = 0.0f;
            if (effect != null)
                effect.reset(gdi_buf_dc);
        }

        public override void Remove()
        {
            if (Selected >= 0 && Selected < Items.Count)
            {
                // After removal nothing is selected. Close then refreshes the page.
                Items.RemoveAt(Selected);
                Selected = -1;
                Close();
            }
        }
        public override void Up()
        {
            int ss = Selected;

            // Moves the selected entry one place earlier and keeps it selected. With Selected 2,
            // the entry ends at index 1 and Selected becomes 1. Index 0, or no selection, is a
            // no-op.
            if (Selected > 0 && Selected < Items.Count)
            {
                TextItemItem citem = Items[Selected];
                Items.RemoveAt(Selected);
                Selected--;
                Items.Insert(Selected, citem);

                ss--;
                if (ss < 0)
                    ss = 0;
                Selected = ss;
            }
        }

        public override void Down()
        {
            int ss = Selected;
            // Moves the selected entry one place later. The last entry and -1 are no-ops. With 4
            // entries and Selected 1, the entry ends at index 2 and Selected becomes 2.
            if (Selected >= 0 && Selected < Items.Count - 1)
            {
                TextItemItem citem = Items[Selected];
                Items.RemoveAt(Selected);
                Selected++;
                Items.Insert(Selected, citem);

                ss++;
                if (ss > Items.Count - 1)
                    ss = Items.Count - 1;
                Selected = ss;
            }
        }

        public override void Play()
        {
            // Starts the first entry before the base state changes to playing.
            Select(0);
            base.Play();
        }

        public override void Stop()
        {
            // Stops only the selected entry. Other entries keep whatever state they had.
            if ( Items.Count > 0 && Selected >= 0 )
                Items[Selected].Stop();
            base.Stop();
        }
        public override void Close()
        {
            base.Close();
            // Clears the selection after the base close, then redraws through GetParent().
            Selected = -1;
            GetParent().Refresh();
        }

        public override void Select(int index)
        {
            // Open runs first, so the control and effect are ready before the entry starts. It
            // also replaces -1 with 0 when entries exist.
            Selected = index;
            Open();
                
            
            // Skips restarting a single NoSpace entry that is already playing or looping.
            if ( Items.Count == 1 && Items[0].NoSpace )
            {
                if ( Items[0].state == State.Playing || Items[0].state == State.Looping )
                {
                   return;
                }
            }
            if (Selected >= 0 && Items.Count > 0)
            {
                Items[Selected].Play();
            }
        }

        public override void Tick()
        {
            // In the Binding state, a finished entry is replayed in place instead of advancing.
            if ( state == State.Binding )
			{
                if ( Selected >= 0 )
                    if ( _process(Items[Selected]) )
                    {
                        Select(Selected);
                    }
            }
            else
            {
                if (Selected >= 0)
                    if (_process(Items[Selected]))
                    {
                        // Advances to the next entry. At the end it wraps to 0 and marks the
                        // window Looping. For 3 entries, finishing index 2 makes Selected 3, which
                        // equals Count and becomes 0.
                        Selected++;
                        if (Selected == Items.Count)
                        {
                            state = State.Looping;
                            Selected = 0;
                            // If the parent reports completion, the wrapped entry is not
                            // restarted. Selected stays 0 without Select being called.
                            if ( Parent.IsComplete() )
                                return;
                        }
                        Select(Selected);
                    }
            }
            
        }
    }

    /// <summary>
    /// Multi-line rich-text window. It follows the same list and selection rules as SLTextItem, but
    /// renders through the text box's Rtf and DrawBuf and always runs the base Open.
    /// </summary>
    public class TextItem : PlayItem
    {
        int Selected = -1;
        public List<TextItemItem> Items = new List<TextItemItem>();
        public TextItem()
        {
            Name = ZjStr.str_PT_WenbenChuang;
            _Left = 0;
            _Top = 0;
            _Width = 256;
            _Height = 192;
        }

        public override void Refresh()
        {
            base.Refresh();
            if ( Items.Count == 0 )
                return;
            
            // Loads the entry's Rtf, chooses the key or the entry's background, resets the scroll
            // position and redraws the buffer. SaveImage then captures the result.
            if (Selected >= 0)
            {
                (control as MyTextBox).Rtf = Items[Selected].Rtf;
                if (!Transparent)
                {
                    (control as MyTextBox).BgColor = Items[Selected].BgColor;
                }
                else
                {
                    (control as MyTextBox).BgColor = color_key;
                }
                (control as MyTextBox).BackColor = (control as MyTextBox).BgColor;
                (control as MyTextBox).ResetPos();
                (control as MyTextBox).DrawBuf();
                SetBackground(Items[Selected].BgImage, Items[Selected].BgMode);
                SaveImage();
                Parent.Refresh();
            }
        }
        public override void Open()
        {
            color_key = Color.FromArgb(255,1,1,1);
            if (control == null)
            {
                control = new MyTextBox();
            }
            control.Width = Width;
            control.Height = Height;
            (control as MyTextBox).bNoSpace = false;
            (control as MyTextBox).bMultiline = true;
            // Defaults the selection to 0 when entries exist and to -1 when the list is empty,
            // before anything reads Items[Selected].
            if (Selected == -1 && Items.Count > 0)
            {
                Selected = 0;
            }
            if (Items.Count == 0)
                Selected = -1;
            if (Selected >= 0)
            {
                Items[Selected].SetParent(this);
                Refresh();
                // float.Parse uses the current culture and throws on an EffectTime that is not
                // numeric.
                SetEffect(Items[Selected].EffectName, float.Parse(Items[Selected].EffectTime));
            }
            base.Open();
        }

        public override void Remove()
        {
            if (Selected >= 0 && Selected < Items.Count)
            {
                Items.RemoveAt(Selected);
                Selected = -1;
                Close();
            }
        }
        public override void Up()
        {
            int ss = Selected;

            // Moves the selected entry up one place and keeps it selected. Selected 2 becomes 1,
            // and 0 is left as it is.
            if (Selected > 0 && Selected < Items.Count)
            {
                TextItemItem citem = Items[Selected];
                Items.RemoveAt(Selected);
                Selected--;
                Items.Insert(Selected, citem);

                ss--;
                if (ss < 0)
                    ss = 0;
                Selected = ss;
            }
        }

        public override void Down()
        {
            int ss = Selected;
            // Moves the selected entry down one place. The last index and -1 are left as they are.
            if (Selected >= 0 && Selected < Items.Count - 1)
            {
                TextItemItem citem = Items[Selected];
                Items.RemoveAt(Selected);
                Selected++;
                Items.Insert(Selected, citem);

                ss ++;
                if (ss > Items.Count - 1)
                    ss = Items.Count - 1;
                Selected = ss;
            }
        }
        
        public override void Play()
        {
            Select(0);
            base.Play();
        }

        public override void Close()
        {
            base.Close();
            Selected = -1;
            GetParent().Refresh();
        }

        public override void Select(int index)
        {            
            // Unlike SLTextItem, the entry starts playing before Open rebuilds the view. A -1
            // index is passed to Open, which replaces it with 0 but does not play that entry.
            Selected = index;
            if (Selected >= 0 && Items.Count > 0)
            {
                Items[Selected].Play();
            }
            Open();
        }

        public override void Tick()
        {
            // The explicit empty-list guard keeps Items[Selected] from being read on an empty
            // list.
            if (Items.Count == 0)
                return;

            if ( state == State.Binding )
			{
                if ( Selected >= 0 )
                    if ( _process(Items[Selected]) )
                    {
                        Select(Selected);
                    }
            }
            else
            {
                if (Selected >= 0)
                    if (_process(Items[Selected]))
                    {
                        // After the last entry, the window becomes Looping. If the parent is
                        // complete, Close resets Selected to -1 and ends playback of this window;
                        // otherwise it wraps to entry 0 and keeps cycling.
                        Selected++;
                        if (Selected == Items.Count)
                        {
                            state = State.Looping;
                            if ( Parent.IsComplete() )
                            {
                                Close();
                                return;
                            }
                            else
                                Selected = 0;
                        }
                        Select(Selected);
                    }
            }
            
        }
    }

    /// <summary>
    /// Browser window placed at Left/Top. Each Open disposes any earlier control, creates a new
    /// MyWebBox and points it at a fixed start page.
    /// </summary>
    public class WebItem : PlayItem
    {
        public WebItem()
        {
            Name = ZjStr.str_PT_Liulanqi;
            _Left = 100;
            _Top = 100;
            _Width = 200;
            _Height = 100;
        }
        public override void Open()
        {
            if ( control != null )
                control.Dispose();
            control = new MyWebBox();
            control.Left = Left;
            control.Top = Top;

            control.Width = Width;
            control.Height = Height;
            (control as MyWebBox).Url = new Uri("http://www.sina.com.cn");            
        }

    }
    
    /// <summary>
    /// Live capture window on a MyMediaBox. It is built once, then paused and resumed across Close
    /// and Open. Device, source pins and channel are applied to the control whenever it exists.
    /// </summary>
    public class VideoInputItem : PlayItem
    {
        public VideoInputItem()
        {
            Name = ZjStr.str_PT_ShipinShuru;
            _Left = 0;
            _Top = 0;
            _Width = 256;
            _Height = 192;
            _DeviceIndex = -1;
        }

        /// <summary>
        /// The control is disposed from the finalizer only when it reports that no cross-thread
        /// invoke is needed; otherwise it is left as it is.
        /// </summary>
        ~VideoInputItem()
        {
            if (control != null && !control.InvokeRequired)
                control.Dispose();
        }
        int _DeviceIndex;
        private int _ViedoSrcIndex = -1;
        private int _AudioSrcIndex = -1;
        /// <summary>
        /// Filled only after a successful device load. The source-index setters route pins only
        /// while these lists are non-null.
        /// </summary>
        [XmlIgnore]
        public List<string> lstVideoSrc;
        [XmlIgnore]
        public List<string> lstAudioSrc;

        public int DeviceIndex
        {
            get { return _DeviceIndex; }
            set 
            { 
                _DeviceIndex = value;
                // Loads the device only when the index is within the capture-device array and a
                // control exists. Otherwise the value is only stored, as during deserialization,
                // and Open loads it later. A load result of 0 refreshes the video (true) and audio
                // (false) source lists.
                if ( _DeviceIndex >= 0 && _DeviceIndex < MyMediaBox.GetCaptureDevice().Length && control != null )
                {
                    MyMediaBox mb = control as MyMediaBox;
                    int iret = mb.Load(_DeviceIndex);
                    if ( iret == 0 )
                    {
                        lstVideoSrc = MyMediaBox.GetVideoInSrcList(true);
                        lstAudioSrc = MyMediaBox.GetVideoInSrcList(false);
                    }
                }
            }
        }

        public int VideoSrcIndex
        {
            get { return _ViedoSrcIndex; }
            set 
            { 
                _ViedoSrcIndex = value;
                if ( control != null && lstVideoSrc!=null)
                {
                    MyMediaBox mb = control as MyMediaBox;
                    mb.RouteVPin(_ViedoSrcIndex);
                }
            }
        }

        public int AudioSrcIndex
        {
            get { return _AudioSrcIndex; }
            set 
            { 
                _AudioSrcIndex = value;
                if (control != null && lstAudioSrc!=null)
                {
                    MyMediaBox mb = control as MyMediaBox;
                    mb.RouteAPin(_AudioSrcIndex);
                }
            }
        }

        int _TvIndex;
        public int TvIndex
        {
            get { return _TvIndex; }
            set 
            { 
                // Retunes only on a change, so assigning the current channel again does nothing.
                if ( _TvIndex != value )
                {
                    _TvIndex = value;
                    if (control != null) (control as MyMediaBox).SetChannel(_TvIndex);
                }
            }
        }
        /// <summary>
        /// Returns 0 when the tuner dialog was shown, and -1 when it failed or there is no control
        /// yet.
        /// </summary>
        public int ShowTunerDlg(IntPtr hwn)
        {
            if (control != null)
            {
                if ((control as MyMediaBox).ShowTunerPinDialog(hwn))
                {
                    return 0;
                }
                return -1;
            }
            return -1;
        }

        int _MinChannel;
        int _MaxChannel;
        /// <summary>
        /// Writes the tuner's range, cached in the fields, when the query returns 0. With no
        /// control or a failed query, both outputs are 0.
        /// </summary>
        public void GetChannelMinMax(out int imin, out int imax)
        {
            if ( control != null )
            {
                if ((control as MyMediaBox).GetMaxMinChannel(out _MinChannel, out _MaxChannel) == 0)
                {
                    imin = _MinChannel;
                    imax = _MaxChannel;
                }
                else
                {
                    imin = 0;
                    imax = 0;
                }
            }
            else
            {
                imin = 0;
                imax = 0;
            }
        }

        private bool _inited = false;
        public override void Open()
        {
            // The first Open stops and disposes any old control, builds a new one and loads the
            // stored device if one is set. Later Opens reuse it, reroute the stored source pins
            // and resume playback.
            if ( !_inited )
            {
                if (control != null)
                {
                    MyMediaBox mb = control as MyMediaBox;
                    if ( mb != null )
                    {
                        mb.Stop();
                    }

                    control.Dispose();
                }

                control = new MyMediaBox();
                control.Left = Left;
                control.Top = Top;


                control.Width = Width;
                control.Height = Height;
                if (_DeviceIndex >= 0)
                    (control as MyMediaBox).Load(_DeviceIndex);
                _inited = true;
            }
            else
            {
                MyMediaBox mb = control as MyMediaBox;
                mb.RouteVPin(VideoSrcIndex);
                mb.RouteAPin(AudioSrcIndex);
                (control as MyMediaBox).Play();
            }
            
            control.Show();
        }
        /// <summary>
        /// Pauses and hides without disposing, so the next Open takes the resume path.
        /// </summary>
        public override void Close()
        {
            if (control != null)
            {
                (control as MyMediaBox).Pause();
                control.Hide();
            }
        }
        public override void Select(int index)
        {
            Open();
        }
        public override void Tick()
        {
            // Outside Binding, the window closes once the parent page reports completion.
            if ( state != State.Binding )
            {
                if ( Parent.IsComplete() )
                    Close();
            }
        }
        public override void Play()
        {
            base.Play();
            Open();
        }
    }
 
    /// <summary>
    /// DVD window on a MyMediaBox. The disc graph is built on the first Open after construction or
    /// Close, and later calls only play and show it.
    /// </summary>
    public class DVDItem : PlayItem
    {
        private bool _inited = false;
        public DVDItem()
        {
            Name = ZjStr.str_PT_Dvd;
            _Left = 0;
            _Top = 0;
            _Width = 256;
            _Height = 192;
        }
        public override void Open()
        {
            // The Opened flag makes repeated Open calls no-ops while the window stays open.
            if (Opened)
                return;
            Opened = true;
            // Stops and disposes any earlier control before LoadDVD builds a new one.
            if ( !_inited )
            {
                if ( control != null )
                {
                    (control as MyMediaBox).Stop();                    
                    control.Dispose();
                    control = null;
                }
                
                control = new MyMediaBox();
                control.Left = Left;
                control.Top = Top;


                control.Width = Width;
                control.Height = Height;
                (control as MyMediaBox).LoadDVD();
                _inited = true;
            }
            (control as MyMediaBox).Play();
            control.Show();
        }

        public override void Play()
        {
            // Open already starts playback on its first run; the explicit Play covers the case
            // where Open returned early.
            Open();
            if ( control is MyMediaBox )
                (control as MyMediaBox).Play();
            base.Play();
        }

        public override void Pause()
        {
            if ( control is MyMediaBox )
            {
                // Acts as a toggle based on the state before base.Pause runs: a paused item
                // resumes and any other state pauses.
                if ( state == State.Pausing )
                {
                    (control as MyMediaBox).Play();
                }
                else
                {
                    (control as MyMediaBox).Pause();
                }
            }
            base.Pause();
        }
        public override void Close()
        {
            // Clearing _inited makes the next Open rebuild the control and reload the disc.
            _inited = false;
            base.Close();
        }

        public override void Select(int index)
        {
            Open();
        }
    }

    /// <summary>
    /// Plays a list of mixed files in one window. Each entry is a FileItemBase subclass chosen from
    /// the file extension. Open tears down the previous entry's control and builds the control for
    /// the selected, existing file. Tick moves to the next entry when the current one has finished.
    /// </summary>
    public class FileItem : PlayItem
    {
        /// <summary>
        /// The entry whose control is currently shown. It is null before the first Open, after
        /// Close, and when the selected file is missing.
        /// </summary>
        protected FileItemBase CurrentItem;

        bool _allImageSameOpt;
        public bool allImageSameOpt
        {
            get { return _allImageSameOpt; }
            // Only stores the flag. setAllImageSameOpt is what copies settings to the images.
            set { if ( value != _allImageSameOpt ) _allImageSameOpt = value; }
        }

        public void setAllImageSameOpt( bool en, ImageFileItem cImg )
        {
            // When enabling, every other image copies cImg's effect, effect time, stay time and
            // display mode, so cImg must not be null if the list holds another image. Every
            // image's sameOpt is set to the new flag. Disabling only clears the flags and keeps
            // the copied values.
            _allImageSameOpt = en;
            foreach (FileItemBase item in Items)
            {
                if (item is ImageFileItem)
                {
                    ImageFileItem img = item as ImageFileItem;
                    if (_allImageSameOpt && img != cImg)
                    {
                        img.EffectName = cImg.EffectName;
                        img.EffectTime = cImg.EffectTime;
                        img.StayTime = cImg.StayTime;
                        img.DisplayMode = cImg.DisplayMode;
                    }
                    img.sameOpt = _allImageSameOpt;
                }
            }
        }

        /// <summary>
        /// The order matters: Add creates the first type whose pattern list contains the extension.
        /// </summary>
        static List<System.Type> FileTypeList = new List<System.Type>(new System.Type[]{
                                typeof(TextFileItem),                              
                                typeof(WordFileItem),
                                typeof(MediaFileItem),
                                typeof(ImageFileItem),
                                typeof(FlashFileItem),
                                typeof(PptFileItem),                               
							});
        /// <summary>
        /// Builds a dialog filter. First comes the all-files description followed by every type's
        /// patterns joined with ';' plus "*.gif". Then, for each type, "|description|patterns" is
        /// appended. For example, a type describing "Video" with "*.wmv;*.avi" adds
        /// "|Video|*.wmv;*.avi". Only ImageFileItem's group gets ";*.gif".
        /// </summary>
        public static string GetFilter()
        {
            System.Reflection.MethodInfo mi;

            StringBuilder zj_str = new StringBuilder();
            zj_str.Append(ZjStr.str_FileFilter_All);
            
            foreach (System.Type cls in FileTypeList)
            {
                mi = cls.GetMethod("Ext");
                zj_str.Append((string)mi.Invoke(null, null));
                zj_str.Append(";");
            }
            zj_str.Append(";*.gif");
            foreach (System.Type cls in FileTypeList)
            {
                mi = cls.GetMethod("Describe");
                zj_str.Append("|");
                zj_str.Append((string)mi.Invoke(null, null));
                zj_str.Append("|");
                mi = cls.GetMethod("Ext");

                zj_str.Append((string)mi.Invoke(null, null));
                if (cls == typeof(ImageFileItem))
                    zj_str.Append(";*.gif");
            }
            return zj_str.ToString();
        }
        public override void Add(string file_name)
        {
            // The extension is lower-cased with its dot, for example ".mp4". The match is a
            // substring search in the pattern string, so ".mp4" is found in "*.mp4". Here ".gif"
            // is added to MediaFileItem's list, so a GIF becomes a MediaFileItem unless an earlier
            // type already matches. An extension no type lists adds nothing.
            string ext = System.IO.Path.GetExtension(file_name).ToLower();
            System.Reflection.MethodInfo mi;
            string str;
            foreach (System.Type cls in FileTypeList)
            {
                mi = cls.GetMethod("Ext");
                str = (string)mi.Invoke(null, null);
                if (cls == typeof(MediaFileItem))
                    str += ";*.gif";
                if (str.IndexOf(ext) >= 0)
                {
                    FileItemBase item = System.Activator.CreateInstance(cls) as FileItemBase;
                    item.FileName = file_name;
                    // The new entry becomes the selection and starts playing at once.
                    Items.Add(item);
                    Selected = Items.Count - 1;
                    item.Play(); 
                    return;
                }
            }

        }

        public override void Play()
        {
            // Resumes the media control, then marks every entry Playing before the base state
            // change.
            if ( control is MyMediaBox )
                (control as MyMediaBox).Play();
            if (Items.Count > 0)
            {
                foreach (FileItemBase item in Items)
                {
                    item.state = State.Playing;
                }
            }
            base.Play();
        }

        public override void Stop()
        {
            if ( control is MyMediaBox )
                (control as MyMediaBox).Stop();
            if (Items.Count > 0 )
            {
                foreach (FileItemBase item in Items)
                {
                    // PowerPoint entries are closed on stop. Every entry returns to Idle.
                    if ( item is PptFileItem )                    
                        (item as PptFileItem).Close();                    
                    item.state = State.Idle;
                }
            }
            base.Stop();
        }

        public override void Pause()
        {
            if ( control is MyMediaBox )
            {
                // Decides by the state before base.Pause: a paused window resumes and any other
                // state pauses. Flash is paused with Stop.
                if ( state == State.Pausing )
                {
                    (control as MyMediaBox).Play();
                }
                else
                {
                    (control as MyMediaBox).Pause();
                }
            }

            if (control is AxShockwaveFlashObjects.AxShockwaveFlash)
            {
                if (state == State.Pausing)
                {
                    (control as AxShockwaveFlashObjects.AxShockwaveFlash).Play();
                }
                else
                {
                    (control as AxShockwaveFlashObjects.AxShockwaveFlash).Stop();
                }
            }
            base.Pause();
        }
        public override void Select(int index)
        {
            // An empty list leaves the selection untouched.
            if (Items.Count == 0)
                return;
            
            Selected = index;
            // Open may move Selected past missing files, so the entry played here is the one
            // actually opened.
            Open();
            
            if (Selected >= 0)
            {
                Items[Selected].Play();
            }

            // Only while binding in the editor, with the player not running and no recording
            // active, is the current entry bound into the main form's editor.
            if (bBinding && !Parent.GetPlayer().Playing && !MainForm.bRecing)
            {
                // 编辑时选中的仍是文件列表的那一行, 即使 Open 跳过了已不在磁盘上的文件: 删除/上移/下移对的是它
                Selected = index;
                Parent.GetMain().Bind(CurrentItem);
            }
        }
        
        public override void Remove()
        {
            if (Selected >= 0 && Selected < Items.Count)
            {
                // The removed entry is unbound before it leaves the list. Close then unbinds the
                // rest and clears the selection.
                BindItem bi = Items[Selected];
                if (bi != null)
                {
                    bi.Unbind();
                }
                Items.RemoveAt(Selected);
                Close();
            }
        }

        public override void Up()
        {
            int ss = Selected;
            
            // Moves the selected file one place up and keeps it selected. Selected 3 becomes 2,
            // and 0 is left unchanged.
            if (Selected > 0 && Selected < Items.Count )
            {
                FileItemBase citem = Items[Selected];
                Items.RemoveAt(Selected);
                Selected--;
                Items.Insert(Selected, citem);

                ss--;
                if (ss < 0)
                    ss = 0;
                Selected = ss;
            }
        }

        public override void Down()
        {
            int ss = Selected;
            // Moves the selected file one place down. The last index and -1 are left unchanged.
            if (Selected >= 0 && Selected < Items.Count - 1)
            {
                FileItemBase citem = Items[Selected];
                Items.RemoveAt(Selected);
                Selected++;
                Items.Insert(Selected, citem);

                ss++;
                if (ss > Items.Count - 1)
                    ss = Items.Count - 1;
                Selected = ss;
            }
        }

        public List<FileItemBase> Items = new List<FileItemBase>();

        protected int Selected = -1;        
        public FileItem()
        {
            Name = ZjStr.str_PT_WenjianChuang;
            _Left = 0;
            _Top = 0;
            _Width = 256;
            _Height = 192;
        }

		public override void Unbind()
        {
			// Does nothing unless the window is bound. After the base unbind, the selected entry
			// is unbound as well.
			if ( !bBinding )
				return;
            
			base.Unbind();

            if ( Selected >= 0 )
            {
                BindItem bi = Items[Selected];
                if (bi != null)
                {
                    bi.Unbind();
                }
            }
		}

		public override void Bind(List<Panel> panels)
        {
            base.Bind(panels);
		}

        public override void Open()
        {
            // Color.FromArgb(1,1,1) is opaque, so the key matches the one the text windows use.
            color_key = Color.FromArgb(1, 1, 1);
            if ( Selected < 0 && Items.Count > 0 )
            {
                Selected = 0;
            }

            if ( Items.Count > 0 && Selected >= 0 )
            {
                // Tears down the previous entry before switching. It unbinds, closes PowerPoint,
                // stops media or Flash, disposes any image and effect, disposes the control and
                // saves the cleared image. The control steps run only when a control exists.
                if ( CurrentItem != null )
                {
                    CurrentItem.Unbind();
                    if ( CurrentItem is PptFileItem )
                        (CurrentItem as PptFileItem).Close();
                    if ( control != null )
                    {
                        if ( control is MyMediaBox )
                            (control as MyMediaBox).Stop();
                        if ( control is AxShockwaveFlashObjects.AxShockwaveFlash )
                            (control as AxShockwaveFlashObjects.AxShockwaveFlash).Stop();
                        if ( control is MyImageBox )
                        {
                            if ( (control as MyImageBox).Image != null )
                            {
                                (control as MyImageBox).Image.Dispose();
                            (control as MyImageBox).Image = null;
                            }
                        }
                        if ( effect != null )
                        {
                            effect.Dispose();
                            effect = null;
                        }
                        control.Dispose();
                        control = null;
                        SaveImage();
                    }
                }
                // Skips entries whose file is missing. Running past the end wraps to entry 0 and
                // takes it without checking it. With 3 entries, Selected 1, and files 1 and 2
                // missing, Selected goes to 2, then 3, then wraps to 0. Entries before the
                // starting index are not checked.
                while (true)
                {
                    CurrentItem = Items[Selected];
                    if (!File.Exists(CurrentItem.FileName))
                    {
                        Selected++;
                        if (Selected >= Items.Count)
                        {
                            Selected = 0;
                            CurrentItem = Items[Selected];
                            break;
                        }
                    }
                    else
                        break;
                }


                CurrentItem.SetParent(this);
                // The entry's Open returns the control to host. A null result is the PowerPoint
                // case below.
                control = CurrentItem.Open();
                if (control != null)
                {
                    MyTextBox tb = control as MyTextBox;
                    // Text and web controls take the transparency key or the window's BgColor, the
                    // same choice the text windows make.
                    if (tb != null)
                    {
                        if (Transparent)
                        {
                            tb.BgColor = color_key;
                        }
                        else
                        {
                            tb.BgColor = BgColor;
                        }
                        tb.BackColor = tb.BgColor;
                    
                    }
                    else
                    {
                        MyWebBox wb = control as MyWebBox;
                        if ( wb != null )
                        {
                            if (Transparent)
                            {
                                wb.BgColor = color_key;
                            }
                            else
                            {
                                wb.BgColor = BgColor;
                            }
                        }
                    }

                    control.Left = Left;
                    control.Top = Top;


                    control.Width = Width;
                    control.Height = Height;
                }
                else
                {
                    // A PowerPoint entry is positioned over the player instead. Left and top are
                    // scaled by 96/DPI and the size by 72/DPI. At 96 DPI, Left 100 stays 100 and
                    // Width 256 becomes 192. At 120 DPI, Left 100 becomes 80.
                    PptFileItem pptfile = CurrentItem as PptFileItem;
                    if ( pptfile != null )
                    {
                        PlayForm player = GetParent().GetPlayer();
                        pptfile.SetPlayFrm(player);
                        Graphics g = Graphics.FromHwnd(player.Handle);
                        pptfile.left = (int)((player.Left + Left) * 96f / g.DpiX);
                        pptfile.top = (int)((player.Top + Top) * 96f / g.DpiY);
                        pptfile.width = (int)(Width * 72f / g.DpiX);
                        pptfile.height = (int)(Height * 72f / g.DpiY);
                        g.Dispose();
                    }
                }
                // The file is checked again because the wrap-around entry was never checked. A
                // missing file leaves CurrentItem null, which skips the finishing block below.
                if (File.Exists(CurrentItem.FileName))
                {
                    CurrentItem.Load();
                }
                else
                    CurrentItem = null;
            }
            
                  
            // Resets scrolling for text and web content, starts Flash, captures the image, redraws
            // the page and only then runs the base Open.
            if (CurrentItem != null)
            {
                if (control is MyTextBox)
                    (control as MyTextBox).ResetPos();
                else if (control is MyWebBox)
                {
                    if ((control as MyWebBox).Document != null && (control as MyWebBox).Document.Body != null)
                        (control as MyWebBox).Document.Body.ScrollTop = 0;
                }

                if (control is AxShockwaveFlashObjects.AxShockwaveFlash)
                {
                    (control as AxShockwaveFlashObjects.AxShockwaveFlash).Play();
                }
                SaveImage();
                if (Parent != null) Parent.Refresh();
                base.Open();
            }

        }

        public override void Close()
        {
            // Unbinds every entry. Only the current one is stopped or closed.
            foreach (FileItemBase fb in Items)
            {
                fb.Unbind();
            }
            if (CurrentItem != null)
            {
                if (control != null && control is MyMediaBox)
                    (control as MyMediaBox).Stop();
                PptFileItem pptfile = CurrentItem as PptFileItem;
                if ( pptfile != null )
                    pptfile.Close();
                CurrentItem = null;
            }
            
            base.Close();
            // Clears the selection after the base close, so the next Open starts again from entry
            // 0.
            Selected = -1;
            GetParent().Refresh();
        }

        public override void Tick()
        {
            // In the Binding state, a finished entry is reopened in place.
            if ( state == State.Binding )
			{
                if ( Selected >= 0 )
                    if ( _process(Items[Selected]) )
                    {
                        Select(Selected);
                    }
            }
            else
            {
                // A media entry counts as finished when its box reports bStop or isLoop. Any other
                // entry asks _process. After the last entry, the buffer is cleared to the key or
                // BgColor and the window becomes Looping. If the parent is complete, Selected is
                // set to 0 without reopening; otherwise entry 0 is selected and played.
                if (Selected >= 0)
                if ((control is MyMediaBox && ((control as MyMediaBox).bStop || (control as MyMediaBox).isLoop))
                    || (!(control is MyMediaBox) && _process(Items[Selected])))
                {
                    Selected++;
                    if (Selected == Items.Count)
                    {
                        state = State.Looping;
                        if ( Transparent )
                        {
                            gdi_buf_dc.Clear(color_key);
                        }
                        else
                        {
                            gdi_buf_dc.Clear(BgColor);
                        }

                        if (Parent.IsComplete())
                        {
                            Selected = 0;
                            return;
                        }
                        else
                            Selected = 0;
                    }
                    Select(Selected);
                }
            }
            
        }
    }
}

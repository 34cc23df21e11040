using System;
using System.Xml.Serialization;

namespace CallaFen
{
    /// <summary>
    /// 子项基类：出现效果、效果时间、停留时间及所属的播放窗口。
    /// FileItemBase、TextItemItem、TableItemItem 由此派生。
    /// </summary>
    public class EffectItem : BindItem
    {
        protected PlayItem _parent;
        protected string _EffectName = ZjStr.str_Eff_Suiji;
        protected string _EffectTime = "1";
        protected string _StayTime = "5";

        /// <summary>
        /// 出现效果；播放窗口已打开时立即换用新效果。
        /// </summary>
        [XmlAttribute]
        public string EffectName
        {
            get { return _EffectName; }
            set
            {
                _EffectName = value;
                ApplyEffect();
            }
        }

        /// <summary>
        /// 效果速度，文本形式保存（与面板的数字框绑定）。
        /// </summary>
        [XmlAttribute]
        public string EffectTime
        {
            get { return _EffectTime; }
            set
            {
                _EffectTime = value;
                ApplyEffect();
            }
        }

        /// <summary>
        /// 停留时间（秒），文本形式保存。
        /// </summary>
        [XmlAttribute]
        public virtual string StayTime
        {
            get { return _StayTime; }
            set { _StayTime = value; }
        }

        private void ApplyEffect()
        {
            // When there is no parent, or the item is idle, the value is only stored.
            if (_parent == null || state == State.Idle)
                return;
            float speed;
            // A time that does not parse as a float is stored but not applied.
            if (float.TryParse(_EffectTime, out speed))
                _parent.SetEffect(_EffectName, speed);
        }

        public void SetParent(PlayItem parent)
        {
            _parent = parent;
        }

        /// <summary>
        /// 文件类型过滤串；文件子项用 new 隐藏它们，FileItem.GetFilter 通过反射读取。
        /// </summary>
        public static string Ext()
        {
            return "";
        }

        public static string Describe()
        {
            return "";
        }
    }
}

/*
 * Base for effect items backed by a file. The XmlInclude attributes let XML serialization handle
 * the six listed subclasses, and unless overridden Open returns no control and Load reports
 * success.
 */
using Microsoft.Win32;
using System.Windows.Forms;
using NetManager;
using System.Xml.Serialization;

namespace CallaFen
{
    [XmlInclude(typeof(WordFileItem))]
    [XmlInclude(typeof(ImageFileItem))]
    [XmlInclude(typeof(MediaFileItem))]
    [XmlInclude(typeof(PptFileItem))]
    [XmlInclude(typeof(FlashFileItem))]
    [XmlInclude(typeof(TextFileItem))]
    public class FileItemBase:EffectItem
    {
        public string FileName { get; set; }
        public virtual Control Open() { return null; }
        public virtual bool Load() { return true; }
    }
}

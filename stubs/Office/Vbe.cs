// 代替 Office 的 VBA 工程互操作 (Microsoft.Vbe.Interop): 文档的 VBA 工程、加入标准模块、从文件读入模块代码.
// 代码只被保存, 不会执行.
using System.Collections.Generic;
using System.IO;

namespace Microsoft.Vbe.Interop
{
    public enum vbext_ComponentType { vbext_ct_StdModule = 1 }

    public class VBProject
    {
        private VBComponents _components = new VBComponents();
        public VBComponents VBComponents { get { return _components; } }
    }

    public class VBComponents
    {
        internal List<VBComponent> list = new List<VBComponent>();
        /// <summary>
        /// ComponentType is ignored here; VBA creates a component of that type.
        /// </summary>
        public VBComponent Add(vbext_ComponentType ComponentType)
        {
            VBComponent c = new VBComponent();
            list.Add(c);
            return c;
        }
    }

    public class VBComponent
    {
        private CodeModule _code = new CodeModule();
        public CodeModule CodeModule { get { return _code; } }
    }

    public class CodeModule
    {
        internal List<string> lines = new List<string>();
        /// <summary>
        /// 读入模块文件; 文件不存在时出错
        /// </summary>
        public void AddFromFile(string FileName)
        {
            lines.AddRange(File.ReadAllLines(FileName));
        }
    }
}

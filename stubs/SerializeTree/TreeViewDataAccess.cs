// 替代品：代替外部库 SerializeTree 中的 TreeViewDataAccess（不在NuGet上），
// 只实现LspRCServer调用的SaveTreeViewData/LoadTreeViewData。
// 树节点的文字、名称、图标序号、勾选和展开状态以XML保存到文件。
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace SerializeTree
{
    public class TreeNodeData
    {
        [XmlAttribute] public string Text;
        [XmlAttribute] public string Name;
        [XmlAttribute] public int ImageIndex;
        [XmlAttribute] public int SelectedImageIndex;
        [XmlAttribute] public bool Checked;
        [XmlAttribute] public bool Expanded;
        public List<TreeNodeData> Nodes = new List<TreeNodeData>();
    }

    public static class TreeViewDataAccess
    {
        private static XmlSerializer xs = new XmlSerializer(typeof(List<TreeNodeData>));

        public static void SaveTreeViewData(TreeView treeView, string path)
        {
            List<TreeNodeData> list = new List<TreeNodeData>();
            foreach (TreeNode tn in treeView.Nodes) list.Add(ToData(tn));
            using (FileStream fs = new FileStream(path, FileMode.Create, FileAccess.Write, FileShare.Read))
                xs.Serialize(fs, list);
        }

        //读出的节点追加到treeView.Nodes末尾
        public static void LoadTreeViewData(TreeView treeView, string path)
        {
            List<TreeNodeData> list;
            using (FileStream fs = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read))
                list = (List<TreeNodeData>)xs.Deserialize(fs);
            List<TreeNode> expanded = new List<TreeNode>();
            foreach (TreeNodeData d in list)
            {
                //节点在加入TreeView前设好勾选，不触发AfterCheck
                treeView.Nodes.Add(ToNode(d, expanded));
            }
            foreach (TreeNode tn in expanded) tn.Expand();
        }

        private static TreeNodeData ToData(TreeNode tn)
        {
            TreeNodeData d = new TreeNodeData();
            d.Text = tn.Text;
            d.Name = tn.Name;
            d.ImageIndex = tn.ImageIndex;
            d.SelectedImageIndex = tn.SelectedImageIndex;
            d.Checked = tn.Checked;
            d.Expanded = tn.IsExpanded;
            foreach (TreeNode child in tn.Nodes) d.Nodes.Add(ToData(child));
            return d;
        }

        private static TreeNode ToNode(TreeNodeData d, List<TreeNode> expanded)
        {
            TreeNode tn = new TreeNode(d.Text, d.ImageIndex, d.SelectedImageIndex);
            tn.Name = d.Name;
            tn.Checked = d.Checked;
            foreach (TreeNodeData child in d.Nodes) tn.Nodes.Add(ToNode(child, expanded));
            if (d.Expanded) expanded.Add(tn);
            return tn;
        }
    }
}

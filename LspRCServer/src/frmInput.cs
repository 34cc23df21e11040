using System;
using System.Windows.Forms;

namespace LspRCServer
{
    /// <summary>
    /// 输入一个名称（组名、播放机名）
    /// </summary>
    public partial class frmInput : Form
    {
        /// <summary>
        /// lblName and edtValue are public so the caller can set the prompt and read the answer.
        /// </summary>
        public frmInput()
        {
            InitializeComponent();
        }
    }
}

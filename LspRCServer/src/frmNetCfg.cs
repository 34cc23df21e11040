using System;
using System.Windows.Forms;

namespace LspRCServer
{
    /// <summary>
    /// 网络参数设置（MainForm.btnConfig_Click填入并读回各控件）
    /// </summary>
    public partial class frmNetCfg : Form
    {
        public frmNetCfg()
        {
            InitializeComponent();
        }

        private void frmNetCfg_Load(object sender, EventArgs e)
        {
            //配置中的编码不在列表中时选第一项
            if (cbbEncoding.SelectedIndex < 0) cbbEncoding.SelectedIndex = 0;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            ushort port;
            // Both port boxes must parse as a ushort (0 to 65535). The parsed value is thrown away
            // here; only the text is read back.
            if (!ushort.TryParse(edtSvrPort.Text, out port) || !ushort.TryParse(edtFtpPort.Text, out port))
            {
                MessageBox.Show("端口应为0到65535之间的数字！", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            //所属用户是FTP文件名“用户_组_播放机”的第一段，不能为空或含下划线
            if (edtOwner.Text.Trim() == "" || edtOwner.Text.IndexOf('_') >= 0)
            {
                MessageBox.Show("所属用户不能为空，也不能含有“_”！", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            // Stored trimmed because the owner becomes the first underscore-separated field of FTP
            // file names.
            edtOwner.Text = edtOwner.Text.Trim();
            DialogResult = DialogResult.OK;
        }
    }
}

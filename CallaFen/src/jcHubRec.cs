using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace CallaFen
{
    /// <summary>
    /// 接收卡录像管理: 编辑要录入接收卡的图片/视频列表 (myFile), 统计帧数与时长,
    /// 在 frmView 中预览, 发送 (录入) 到接收卡。
    /// </summary>
    public class jcHubRec : Form
    {
        public jcHubRecView frmView;
        public MainForm mainform;
        public HrfFile myFile = new HrfFile();
        /// <summary>接收卡能存的最大帧数</summary>
        public long nMaxFrames;
        /// <summary>接收卡内存 (GB)</summary>
        public long RamSize;

        private ListBox lstFiles;
        private Button btnAdd;
        private Button btnRemove;
        private Button btnReview;
        private Button btnSend;
        private Button btnClose;
        private Label lblInfo;
        private System.Windows.Forms.Timer tmrReview;

        public jcHubRec()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 删除目录中的所有文件和子目录, 目录本身保留
        /// </summary>
        public static void EmptyDir(string dir)
        {
            if (!Directory.Exists(dir))
            {
                return;
            }
            foreach (string f in Directory.GetFiles(dir))
            {
                try
                {
                    File.SetAttributes(f, FileAttributes.Normal);
                    File.Delete(f);
                }
                catch
                {
                }
            }
            foreach (string d in Directory.GetDirectories(dir))
            {
                try
                {
                    Directory.Delete(d, true);
                }
                catch
                {
                }
            }
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(jcHubRec));
            this.lstFiles = new ListBox();
            this.btnAdd = new Button();
            this.btnRemove = new Button();
            this.btnReview = new Button();
            this.btnSend = new Button();
            this.btnClose = new Button();
            this.lblInfo = new Label();
            this.tmrReview = new System.Windows.Forms.Timer();
            this.SuspendLayout();

            this.lstFiles.Location = new Point(12, 12);
            this.lstFiles.Name = "lstFiles";
            this.lstFiles.Size = new Size(300, 200);
            this.lstFiles.HorizontalScrollbar = true;

            this.btnAdd.Location = new Point(320, 12);
            this.btnAdd.Size = new Size(75, 25);
            this.btnAdd.Name = "btnAdd";
            resources.ApplyResources(this.btnAdd, "btnAdd");
            this.btnAdd.Click += new EventHandler(this.btnAdd_Click);

            this.btnRemove.Location = new Point(320, 44);
            this.btnRemove.Size = new Size(75, 25);
            this.btnRemove.Name = "btnRemove";
            resources.ApplyResources(this.btnRemove, "btnRemove");
            this.btnRemove.Click += new EventHandler(this.btnRemove_Click);

            this.btnReview.Location = new Point(320, 76);
            this.btnReview.Size = new Size(75, 25);
            this.btnReview.Name = "btnReview";
            resources.ApplyResources(this.btnReview, "btnReview");
            this.btnReview.Click += new EventHandler(this.btnReview_Click);

            this.btnSend.Location = new Point(320, 108);
            this.btnSend.Size = new Size(75, 25);
            this.btnSend.Name = "btnSend";
            resources.ApplyResources(this.btnSend, "btnSend");
            this.btnSend.Click += new EventHandler(this.btnSend_Click);

            this.btnClose.DialogResult = DialogResult.Cancel;
            this.btnClose.Location = new Point(320, 187);
            this.btnClose.Size = new Size(75, 25);
            this.btnClose.Name = "btnClose";
            resources.ApplyResources(this.btnClose, "btnClose");

            this.lblInfo.Location = new Point(12, 218);
            this.lblInfo.Size = new Size(383, 36);
            this.lblInfo.Name = "lblInfo";

            // 与录像计时一致: 每帧 40 毫秒
            this.tmrReview.Interval = 40;
            this.tmrReview.Tick += new EventHandler(this.tmrReview_Tick);

            this.CancelButton = this.btnClose;
            this.ClientSize = new Size(407, 260);
            this.Controls.Add(this.lstFiles);
            this.Controls.Add(this.btnAdd);
            this.Controls.Add(this.btnRemove);
            this.Controls.Add(this.btnReview);
            this.Controls.Add(this.btnSend);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.lblInfo);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "jcHubRec";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            resources.ApplyResources(this, "$this");
            this.Load += new EventHandler(this.jcHubRec_Load);
            this.FormClosing += new FormClosingEventHandler(this.jcHubRec_FormClosing);
            this.ResumeLayout(false);
        }

        private void jcHubRec_Load(object sender, EventArgs e)
        {
            FillList();
        }

        private void FillList()
        {
            lstFiles.Items.Clear();
            foreach (FileItemBase item in myFile.Items)
            {
                lstFiles.Items.Add(Path.GetFileName(item.FileName));
                // 视频的长度在加入时读出 (未打开过的视频 EndPos 为 0), 帧数和时长才算得上它
                MediaFileItem media = item as MediaFileItem;
                if (media != null && media.EndPos == 0)
                    media.EndPos = MyMediaBox.ProbeDuration(item.FileName);
            }
            myFile.ReCountFrame();
            long frames = myFile.GetSendFrm();
            lblInfo.Text = string.Format("{0} / {1}    {2}", frames, nMaxFrames, myFile.SendTimeStr());
            // 超出接收卡容量时标红
            lblInfo.ForeColor = (nMaxFrames > 0 && frames > nMaxFrames) ? Color.Red : SystemColors.ControlText;
        }

        private void btnAdd_Click(object sender, EventArgs e)
        {
            OpenFileDialog dlg = new OpenFileDialog();
            dlg.Multiselect = true;
            dlg.Filter = HrfFile.GetFileFilter();
            if (dlg.ShowDialog(this) == DialogResult.OK)
            {
                foreach (string f in dlg.FileNames)
                {
                    myFile.Add(f);
                }
                FillList();
            }
            dlg.Dispose();
        }

        private void btnRemove_Click(object sender, EventArgs e)
        {
            int i = lstFiles.SelectedIndex;
            if (i < 0 || i >= myFile.Items.Count)
            {
                return;
            }
            StopReview();
            myFile.Items[i].Unbind();
            myFile.Items.RemoveAt(i);
            FillList();
        }

        private void btnReview_Click(object sender, EventArgs e)
        {
            if (tmrReview.Enabled)
            {
                StopReview();
                return;
            }
            if (myFile.Items.Count == 0 || frmView == null)
            {
                return;
            }
            try
            {
                myFile.state = BindItem.State.Playing;
                myFile.Select(lstFiles.SelectedIndex >= 0 ? lstFiles.SelectedIndex : 0);
                tmrReview.Start();
                btnReview.Text = ZjStr.str_Tingzhi;
            }
            catch (Exception ex)
            {
                StopReview();
                MessageBox.Show(ex.Message, ZjStr.str_Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void tmrReview_Tick(object sender, EventArgs e)
        {
            try
            {
                myFile.Tick();
                frmView.Draw();
            }
            catch
            {
                StopReview();
            }
        }

        private void StopReview()
        {
            if (tmrReview.Enabled)
            {
                tmrReview.Stop();
                myFile.Select(-1);
                myFile.state = BindItem.State.Idle;
            }
            new System.ComponentModel.ComponentResourceManager(typeof(jcHubRec)).ApplyResources(btnReview, "btnReview");
        }

        private void btnSend_Click(object sender, EventArgs e)
        {
            myFile.ReCountFrame();
            long frames = myFile.GetSendFrm();
            // 超出接收卡容量 (标红) 时不发送
            if (frames == 0 || mainform == null || (nMaxFrames > 0 && frames > nMaxFrames))
            {
                return;
            }
            btnSend.Enabled = false;
            long sent = SendToHub();
            btnSend.Enabled = true;
            MessageBox.Show(sent >= 0 ? ZjStr.str_HubRecEnd : ZjStr.str_RecordFails);
        }

        /// <summary>
        /// 把列表录入接收卡: 每张图片发一帧 (带停留秒数), 视频每秒 25 帧, 共 GetSendFrm 帧;
        /// 前后是 Txc11 的 -recs / -rece. 返回发出的帧数, 接收卡未应答时返回 -1
        /// </summary>
        public long SendToHub()
        {
            StopReview();
            myFile.ReCountFrame();
            Net net = mainform.net;
            mainform.PlayFormSend(false);
            if (!mainform.StartHubRec((int)RamSize + 3, 25))
            {
                mainform.PlayFormSend(true);
                return -1;
            }
            long sent = 0;
            myFile.state = BindItem.State.Reviewing;
            for (int i = 0; i < myFile.Items.Count; i++)
            {
                FileItemBase item = myFile.Items[i];
                myFile.Select(i);
                ImageFileItem img = item as ImageFileItem;
                if (img != null)
                {
                    // 特效和停留按帧走完 (不等真实时间; 每帧都画, 特效才一步步画上), 发出最后的画面, 停留由接收卡按秒数重复
                    for (int n = 0; n < 100000 && item.state != BindItem.State.Idle; n++)
                    {
                        frmView.Draw();
                        myFile.Tick();
                    }
                    frmView.Draw();
                    frmView.gdi_dc.Send(net, (ushort)(img.tmStayTime / TimeSpan.TicksPerSecond), 10);
                    sent++;
                }
                else
                {
                    MediaFileItem media = item as MediaFileItem;
                    // 与录像计时一样每帧发两次 (先带图像, 再只发帧头), 合 40 毫秒一帧
                    for (long n = (media._PlayLen / TimeSpan.TicksPerSecond) * 25; n > 0; n--)
                    {
                        myFile.Tick();
                        frmView.Draw();
                        frmView.gdi_dc.Send(net, 0, 10);
                        frmView.gdi_dc.Send(net, 0, 30);
                        sent++;
                    }
                }
            }
            myFile.Select(-1);
            myFile.state = BindItem.State.Idle;
            mainform.TxSetLed(string.Format("-rece {0} {1} {2} {3}", sent, 3, net.HubWidth, net.HubHeight), true);
            mainform.PlayFormSend(true);
            return sent;
        }

        private void jcHubRec_FormClosing(object sender, FormClosingEventArgs e)
        {
            StopReview();
        }
    }
}

using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace FtpGuarder
{
    /// <summary>
    /// 守护程序参数设置
    /// </summary>
    public class frmFtpGCfg : Form
    {
        /// <summary>
        /// Read on Load, where null means FGCfg defaults; replaced by a new object only when OK
        /// passes validation.
        /// </summary>
        public FGCfg config;

        /// <summary>
        /// Order matters: index + 1 is both the combo index and the value stored in nJhUpdate, 0
        /// meaning off.
        /// </summary>
        static readonly string[] UpdKinds = { "updMin", "updDay", "updWeek", "updMon" };
        static readonly string[] ClrKinds = { "clrDay", "clrWeek", "clrMon" };
        /// <summary>
        /// Index i is bit i of the weekday mask, Sunday first, as in DayOfWeek numbering.
        /// </summary>
        static readonly string[] WeekNames = { "日", "一", "二", "三", "四", "五", "六" };

        TextBox txtGrp1, txtGrp2, txtLed, txtLocal, txtLsp, txtHost, txtPort, txtUsr, txtPsw, txtUpdTime;
        ComboBox cbbEncoding, cbbUpd, cbbClr;
        CheckBox chkJh, chkUpdHour;
        NumericUpDown nudJh, nudUpd, nudClr;
        CheckBox[] chkUpdWeek = new CheckBox[7], chkClrWeek = new CheckBox[7];

        /// <summary>
        /// Top of the next row; Put places controls at y, and the Add helpers advance it by 28.
        /// </summary>
        int y;

        public frmFtpGCfg()
        {
            Text = "参数设置";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            StartPosition = FormStartPosition.CenterParent;

            txtGrp1 = AddText("所属用户：");
            txtGrp2 = AddText("分组：");
            txtLed = AddText("显示屏名称：");
            txtLocal = AddText("本地节目目录：");
            txtLsp = AddText("播放器路径：");
            txtHost = AddText("FTP服务器：");
            txtPort = AddText("FTP端口：");
            txtUsr = AddText("FTP用户名：");
            txtPsw = AddText("FTP密码：");
            txtPsw.PasswordChar = '*';
            cbbEncoding = AddCombo("FTP字符编码：", "GB2312", "UTF-8", "BIG5");
            // Editable, so any encoding name can be typed; btnOK_Click checks it with
            // Encoding.GetEncoding.
            cbbEncoding.DropDownStyle = ComboBoxStyle.DropDown;

            chkJh = Put(new CheckBox { Text = "守护播放器并发送状态，间隔(分钟)：" }, 10, 240);
            nudJh = Put(new NumericUpDown { Minimum = 1, Maximum = 1440 }, 250, 60);
            y += 28;

            cbbUpd = AddCombo("检查新节目：", "不检查", "按间隔", "每周指定几天", "每周一次", "每月一次");
            // Minimum stays 0 so loaded values fit; MakeSchedule rejects out-of-range values on
            // OK.
            nudUpd = Put(new NumericUpDown { Maximum = 9999 }, 110, 60);
            chkUpdHour = Put(new CheckBox { Text = "间隔按小时" }, 180, 100);
            Put(new Label { Text = "时间(H:mm:ss)：", TextAlign = ContentAlignment.MiddleRight }, 280, 100);
            txtUpdTime = Put(new TextBox(), 380, 70);
            y += 28;
            AddWeek(chkUpdWeek);

            cbbClr = AddCombo("清除垃圾文件：", "不清除", "每周指定几天", "每周一次", "每月一次");
            nudClr = Put(new NumericUpDown { Maximum = 31 }, 110, 60);
            y += 28;
            AddWeek(chkClrWeek);

            Put(new Label { Text = "间隔为分钟或小时数；每周一次填星期(0-6，0为周日)；每月一次填日期(1-31)。", AutoSize = true }, 10, 440);
            y += 28;
            Button btnOK = Put(new Button { Text = "确定" }, 290, 75);
            Button btnCancel = Put(new Button { Text = "取消", DialogResult = DialogResult.Cancel }, 375, 75);
            btnOK.Click += new EventHandler(btnOK_Click);
            AcceptButton = btnOK;
            CancelButton = btnCancel;
            ClientSize = new Size(470, y + 35);
            Load += new EventHandler(frmFtpGCfg_Load);
        }

        /// <summary>
        /// Places a control on the current row at x with width w. It does not advance y.
        /// </summary>
        T Put<T>(T c, int x, int w) where T : Control
        {
            c.Location = new Point(x, y);
            c.Width = w;
            Controls.Add(c);
            return c;
        }

        TextBox AddText(string label)
        {
            Put(new Label { Text = label, TextAlign = ContentAlignment.MiddleRight }, 10, 95);
            TextBox txt = Put(new TextBox(), 110, 340);
            y += 28;
            return txt;
        }

        ComboBox AddCombo(string label, params string[] items)
        {
            y += 2;
            Put(new Label { Text = label, TextAlign = ContentAlignment.MiddleRight }, 10, 95);
            ComboBox cbb = Put(new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList }, 110, 340);
            cbb.Items.AddRange(items);
            y += 28;
            return cbb;
        }

        void AddWeek(CheckBox[] chks)
        {
            for (int i = 0; i < 7; i++)
                chks[i] = Put(new CheckBox { Text = "周" + WeekNames[i] }, 110 + i * 48, 48);
            y += 28;
        }

        /// <summary>
        /// Parses field i; a missing or non-numeric field gives 0.
        /// </summary>
        static int Num(string[] ss, int i)
        {
            int n;
            return (ss.Length > i && int.TryParse(ss[i], out n)) ? n : 0;
        }

        static void SetNum(NumericUpDown nud, int n)
        {
            // Clamp, because the Value setter throws for an out-of-range saved value.
            nud.Value = Math.Max(nud.Minimum, Math.Min(nud.Maximum, n));
        }

        /// <summary>
        /// Bit i checks box i, e.g. mask 34 (bits 1 and 5) checks Monday and Friday.
        /// </summary>
        static void SetWeek(CheckBox[] chks, int mask)
        {
            for (int i = 0; i < 7; i++)
                chks[i].Checked = (mask & (1 << i)) != 0;
        }

        static int GetWeek(CheckBox[] chks)
        {
            int mask = 0;
            for (int i = 0; i < 7; i++)
                if (chks[i].Checked) mask |= 1 << i;
            return mask;
        }

        void frmFtpGCfg_Load(object sender, EventArgs e)
        {
            if (config == null) config = new FGCfg();
            txtGrp1.Text = config.grpName1;
            txtGrp2.Text = config.grpName2;
            txtLed.Text = config.LedName;
            txtLocal.Text = config.LocalPath;
            txtLsp.Text = config.LspPath;
            txtHost.Text = config.FtpHost;
            txtPort.Text = config.FtpPort;
            txtUsr.Text = config.FtpUsr;
            txtPsw.Text = config.FtpPsw;
            cbbEncoding.Text = config.ftpEncoding;
            chkJh.Checked = config.bJhStatus;
            SetNum(nudJh, config.nJhStatus);

            // The ?? guards against null, and Split always returns at least one element, so ss[0]
            // exists.
            string[] ss = (config.JhUpdate ?? "").Split('|');
            // An unknown kind makes IndexOf return -1, which selects index 0 (no check).
            cbbUpd.SelectedIndex = config.nJhUpdate > 0 ? Array.IndexOf(UpdKinds, ss[0]) + 1 : 0;
            // For updDay, field 1 is the weekday mask and not a count, so the spinner just shows
            // 1.
            SetNum(nudUpd, ss[0] == "updDay" ? 1 : Num(ss, 1));
            chkUpdHour.Checked = ss[0] == "updMin" && Num(ss, 2) != 0;
            // updMin stores an hour flag in field 2, not a time, so 3:00:00 is offered instead.
            txtUpdTime.Text = (ss[0] != "updMin" && ss.Length > 2) ? ss[2] : "3:00:00";
            SetWeek(chkUpdWeek, ss[0] == "updDay" ? Num(ss, 1) : 0);

            ss = (config.JhClear ?? "").Split('|');
            cbbClr.SelectedIndex = config.nJhClear > 0 ? Array.IndexOf(ClrKinds, ss[0]) + 1 : 0;
            // For clrDay, field 1 is the weekday mask; it goes to the check boxes, not the
            // spinner.
            SetNum(nudClr, ss[0] == "clrDay" ? 0 : Num(ss, 1));
            SetWeek(chkClrWeek, ss[0] == "clrDay" ? Num(ss, 1) : 0);
        }

        /// <summary>
        /// 按CheckUpdateTime的格式生成计划字符串，参数不合法时返回null
        /// </summary>
        static string MakeSchedule(string kind, int n, CheckBox[] week)
        {
            // Day kinds ignore n and use the mask from the ticked weekdays.
            if (kind.EndsWith("Day"))
                n = GetWeek(week);
            // Min and Day need n > 0 (at least one day ticked), Week needs a weekday 0-6, Mon
            // needs a date 1-31; e.g. updMon with 0 gives null.
            bool ok = kind.EndsWith("Min") ? n > 0 : kind.EndsWith("Day") ? n > 0
                : kind.EndsWith("Week") ? n <= 6 : (n >= 1 && n <= 31);
            return ok ? kind + "|" + n : null;
        }

        void btnOK_Click(object sender, EventArgs e)
        {
            ushort port;
            // Parsing as ushort enforces 0-65535 and normalises the saved text, e.g. "021" is
            // saved as "21".
            if (!ushort.TryParse(txtPort.Text.Trim(), out port))
            {
                MessageBox.Show("FTP端口必须是0-65535之间的数字。", Text);
                return;
            }

            try
            {
                // Throws for an unknown name; the result is discarded because only validity
                // matters.
                System.Text.Encoding.GetEncoding(cbbEncoding.Text.Trim());
            }
            catch
            {
                MessageBox.Show("不支持的FTP字符编码。", Text);
                return;
            }

            // An empty string means the schedule is off; null means invalid and is rejected below.
            string sUpd = "", sClr = "";
            if (cbbUpd.SelectedIndex > 0)
            {
                string kind = UpdKinds[cbbUpd.SelectedIndex - 1];
                sUpd = MakeSchedule(kind, (int)nudUpd.Value, chkUpdWeek);
                DateTime tm;
                // updMin gets the hour flag, e.g. updMin|2|1 means every 2 hours. Other kinds get
                // the time, e.g. "3:30" is stored as 3:30:00; an unparsable time invalidates the
                // whole schedule.
                if (kind == "updMin")
                {
                    if (sUpd != null) sUpd += chkUpdHour.Checked ? "|1" : "|0";
                }
                else if (sUpd != null && DateTime.TryParseExact(txtUpdTime.Text.Trim(), new string[] { "H:mm:ss", "H:mm" },
                    CultureInfo.InvariantCulture, DateTimeStyles.None, out tm))
                    sUpd += "|" + tm.ToString("H:mm:ss");
                else
                    sUpd = null;
            }
            if (cbbClr.SelectedIndex > 0)
                sClr = MakeSchedule(ClrKinds[cbbClr.SelectedIndex - 1], (int)nudClr.Value, chkClrWeek);
            if (sUpd == null || sClr == null)
            {
                MessageBox.Show("检查新节目或清除垃圾文件的计划设置不正确。", Text);
                return;
            }

            string sLocal = txtLocal.Text.Trim();
            // Keeps the FGCfg rule that LocalPath ends with a separator; either slash counts.
            if (!sLocal.EndsWith("\\") && !sLocal.EndsWith("/")) sLocal += System.IO.Path.DirectorySeparatorChar;

            // A fresh object, so config stays unchanged unless every check above passed.
            FGCfg cfg = new FGCfg();
            cfg.grpName1 = txtGrp1.Text.Trim();
            cfg.grpName2 = txtGrp2.Text.Trim();
            cfg.LedName = txtLed.Text.Trim();
            cfg.LocalPath = sLocal;
            cfg.LspPath = txtLsp.Text.Trim();
            cfg.FtpHost = txtHost.Text.Trim();
            cfg.FtpPort = port.ToString();
            cfg.FtpUsr = txtUsr.Text;
            cfg.FtpPsw = txtPsw.Text;
            cfg.ftpEncoding = cbbEncoding.Text.Trim();
            cfg.bJhStatus = chkJh.Checked;
            cfg.nJhStatus = (int)nudJh.Value;
            // The combo index is the nJhUpdate code, 0 meaning off.
            cfg.nJhUpdate = cbbUpd.SelectedIndex;
            cfg.JhUpdate = sUpd;
            cfg.nJhClear = cbbClr.SelectedIndex;
            cfg.JhClear = sClr;
            config = cfg;
            // This closes the dialog; btnOK has no preset DialogResult, so a failed check keeps
            // the dialog open.
            DialogResult = DialogResult.OK;
        }
    }
}

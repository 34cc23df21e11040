using System;
using System.Drawing;
using System.Windows.Forms;

namespace CallaFen
{
    /// <summary>
    /// 设置对话框中一个显示屏的位置、大小、旋转和锁定；控件按名称与 LEDWindow 绑定（LEDWindow.BindLEDSet）。
    /// </summary>
    public class fraLEDSet : UserControl
    {
        private NumericUpDown numX, numY, numW, numH, numRotate;
        private CheckBox chkEnbChange;

        public fraLEDSet(LEDWindow window)
        {
            // 两列排放, 放得进设置对话框中较矮的选项卡; 放不下时可滚动
            AutoScroll = true;
            bool zh = System.Globalization.CultureInfo.CurrentUICulture.Name.StartsWith("zh");
            numX = AddNum("numX", "X:", 0, 0, -32768, 32767);
            numY = AddNum("numY", "Y:", 0, 1, -32768, 32767);
            numW = AddNum("numW", zh ? "宽度:" : "Width:", 1, 0, 8, 32767);
            numH = AddNum("numH", zh ? "高度:" : "Height:", 1, 1, 8, 32767);
            numRotate = AddNum("numRotate", zh ? "旋转角度:" : "Rotation:", 2, 0, 0, 359);
            chkEnbChange = new CheckBox();
            chkEnbChange.Name = "chkEnbChange";
            chkEnbChange.Text = zh ? "锁定位置和大小" : "Lock position and size";
            chkEnbChange.AutoSize = true;
            chkEnbChange.Location = new Point(12 + 200, 12 + 2 * 28);
            Controls.Add(chkEnbChange);
            window.BindLEDSet(this);
        }

        private NumericUpDown AddNum(string name, string caption, int row, int col, int min, int max)
        {
            Label lbl = new Label();
            lbl.Text = caption;
            lbl.AutoSize = true;
            lbl.Location = new Point(12 + col * 200, 16 + row * 28);
            Controls.Add(lbl);
            NumericUpDown num = new NumericUpDown();
            num.Name = name;
            num.Minimum = min;
            num.Maximum = max;
            num.Location = new Point(90 + col * 200, 12 + row * 28);
            num.Width = 90;
            Controls.Add(num);
            return num;
        }
    }
}

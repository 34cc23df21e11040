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
            numX = AddNum("numX", "X:", 0, -32768, 32767);
            numY = AddNum("numY", "Y:", 1, -32768, 32767);
            numW = AddNum("numW", "宽度:", 2, 8, 32767);
            numH = AddNum("numH", "高度:", 3, 8, 32767);
            numRotate = AddNum("numRotate", "旋转角度:", 4, 0, 359);
            chkEnbChange = new CheckBox();
            chkEnbChange.Name = "chkEnbChange";
            chkEnbChange.Text = "锁定位置和大小";
            chkEnbChange.AutoSize = true;
            chkEnbChange.Location = new Point(12, 12 + 5 * 28);
            Controls.Add(chkEnbChange);
            window.BindLEDSet(this);
        }

        private NumericUpDown AddNum(string name, string caption, int row, int min, int max)
        {
            Label lbl = new Label();
            lbl.Text = caption;
            lbl.AutoSize = true;
            lbl.Location = new Point(12, 16 + row * 28);
            Controls.Add(lbl);
            NumericUpDown num = new NumericUpDown();
            num.Name = name;
            num.Minimum = min;
            num.Maximum = max;
            num.Location = new Point(100, 12 + row * 28);
            num.Width = 90;
            Controls.Add(num);
            return num;
        }
    }
}

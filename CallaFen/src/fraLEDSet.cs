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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(fraLEDSet));
            numX = AddNum(resources, "numX", "lblX", 0, 0, -32768, 32767);
            numY = AddNum(resources, "numY", "lblY", 0, 1, -32768, 32767);
            numW = AddNum(resources, "numW", "lblW", 1, 0, 8, 32767);
            numH = AddNum(resources, "numH", "lblH", 1, 1, 8, 32767);
            numRotate = AddNum(resources, "numRotate", "lblRotate", 2, 0, 0, 359);
            chkEnbChange = new CheckBox();
            chkEnbChange.Name = "chkEnbChange";
            resources.ApplyResources(chkEnbChange, "chkEnbChange");
            chkEnbChange.AutoSize = true;
            chkEnbChange.Location = new Point(12 + 200, 12 + 2 * 28);
            Controls.Add(chkEnbChange);
            window.BindLEDSet(this);
        }

        private NumericUpDown AddNum(System.ComponentModel.ComponentResourceManager resources, string name, string label, int row, int col, int min, int max)
        {
            Label lbl = new Label();
            lbl.Name = label;
            resources.ApplyResources(lbl, label);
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

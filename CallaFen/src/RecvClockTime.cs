/*
 * Enumerations for clock display options: which marks appear, the mark shape, and the clock style.
 */
using System.ComponentModel.Design;

using System.Windows.Forms;

namespace CallaFen {
    public enum ClockMarks {cmNone,cmFour,cmAll};
    public enum MarksStyle {
        mksLine,
        mksRect,
        mksCircle,
        mksCR,
        mksNumber
    };
    public enum ClockStyle {
        csDigital,
        csAnalog,
        csDaojishi
    };
}

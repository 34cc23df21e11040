/*
 * EnableWeek holds one bit per weekday, from Sunday 0x1 to Saturday 0x40, so days combine with
 * bitwise OR; SchCommand lists commands, with scNone = -1 meaning none.
 */
using System.Windows.Forms;

namespace CallaFen {
    public enum EnableWeek : uint {
        ewSunday = 0x1,ewMonday = 0x2,ewTuesday = 0x4,ewWednesday = 0x8,ewThursday = 0x10,ewFriday = 0x20, ewSaturday = 0x40
    }

    public enum SchCommand {
        scKaiping,
        scGuanping,
        scQingping,
        scQpHuifu,
        scBofang,
        scZanting,		
        scTingzhi,
        scQianyiJiemu,
        scLiangdu,
        scDuibidu,
        scSewen,
        scFanOn,
        scFanOff,
        scNone = -1
    }
}

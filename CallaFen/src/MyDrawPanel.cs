/*
 * Copies an image held by a GDIDC to the destination described by an LspCopyBox when DrawToDC is
 * called; the panel itself is only borderless and black. The item's DestType, mapped through
 * LspCopyBox.dictCBDestType, selects one of three branches: the destLed control, a window handle,
 * or a rectangle of the desktop. Each branch gets a device context, passes it to GDIDC.DrawTo, and
 * then releases it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
//
namespace CallaFen {
    public class MyDrawPanel : Panel, MyDrawControl {
        //实现MyDrawControl接口，定义输出GDIDC的方法
        private LspCopyBox item;
        public MyDrawPanel() {
            this.BorderStyle = BorderStyle.None;
            this.BackColor = Color.Black;
        }

        public MyDrawPanel(LspCopyBox aItem)
            : this() {
            item = aItem;
        }

        public void DrawToDC(GDIDC dc) {
            if (item == null) {
                return;
            }
            if (LspCopyBox.dictCBDestType[item.DestType] == LspCopyBox.cbDestType.cbtLedName) {
                if (item.destLed == null) {
                    return;
                }
                Graphics dnew = item.destLed.CreateGraphics();
                IntPtr newHDC = dnew.GetHdc();
                // DrawTo receives the item's size and destLed's full size, both starting at 0,0.
                dc.DrawTo(newHDC, 0, 0, item.Width, item.Height,
                    0, 0, item.destLed.Width, item.destLed.Height);
                // The HDC is released before the Graphics is disposed, which pairs it with GetHdc.
                dnew.ReleaseHdc(newHDC);
                dnew.Dispose();

            } else if (LspCopyBox.dictCBDestType[item.DestType] == LspCopyBox.cbDestType.cbtWindowName) {
                if (item.destHandle == IntPtr.Zero) {
                    return;
                }
                try {
                    Graphics dnew = Graphics.FromHwnd(item.destHandle);
                    IntPtr newHDC = dnew.GetHdc();
                    dc.DrawTo(newHDC, 0, 0, item.Width, item.Height,
                        0, 0, item.DestW, item.DestH);
                    dnew.ReleaseHdc(newHDC);
                    dnew.Dispose();
                } catch { }
            } else {
                // A destination narrower or shorter than 8 pixels is skipped; for example, 7x100
                // draws nothing.
                if (item.DestRect.Width < 8 || item.DestRect.Height < 8) {
                    return;
                }
                IntPtr hWnd = GdiApi.GetDesktopWindow();
                IntPtr hDC = GdiApi.GetDC(hWnd);
                // The desktop DC spans the whole screen, so DestX and DestY place the output in
                // screen coordinates.
                dc.DrawTo(hDC, 0, 0, item.Width, item.Height,
                    item.DestX, item.DestY, item.DestW, item.DestH);
                GdiApi.ReleaseDC(hWnd, hDC);
                GdiApi.DeleteObject(hWnd);
            }

        }

        public bool NextPage() {
            // Returns true in every case.
            return true;
        }
    }
}

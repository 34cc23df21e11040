/*
 * An internal interface pairing a call that renders onto a GDIDC with a boolean page-advance call.
 */
namespace CallaFen {
    internal interface MyDrawControl
    {
        void DrawToDC(GDIDC dc);
        bool NextPage();
    }
}

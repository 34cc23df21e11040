// Stand-in for the Win32Api constants class (Windows API values used with GdiApi).
namespace CallaFen
{
    public static class Win32Api
    {
        public const int SRCCOPY = 0x00CC0020;
        public const uint BI_RGB = 0;
    }
}

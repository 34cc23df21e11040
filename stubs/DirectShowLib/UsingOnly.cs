// 代替只在 using 里出现、没有用到任何类型的外部库命名空间: DirectShowLib.SBE (DirectShow 流缓冲),
// DShowNET.Device (DirectShow 设备枚举), GOGOStudio.Mpg123Library (mp3 解码). 空的命名空间声明即可.
namespace DirectShowLib.SBE
{
}

namespace DShowNET.Device
{
}

namespace GOGOStudio.Mpg123Library
{
}

// 代替只在 using 里出现、没有用到任何类型的外部库命名空间: ZTranslater (翻译), Seatech.Maintenance (维护).
// 空的命名空间声明即可.
namespace ZTranslater
{
}

namespace Seatech.Maintenance
{
}

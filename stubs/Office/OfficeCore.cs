// 代替 Office 公用库 (Microsoft.Office.Core) 里被调用的两个枚举.
namespace Microsoft.Office.Core
{
    public enum MsoFeatureInstall { msoFeatureInstallNone = 0 }
    public enum MsoEncoding { msoEncodingAutoDetect = 50001 }
}

namespace Microsoft.Office.Core
{
    /// <summary>
    /// Unlike Office, no msoCTrue, msoTriStateMixed or msoTriStateToggle here.
    /// </summary>
    public enum MsoTriState { msoFalse = 0, msoTrue = -1 }
}

// 代替件的公用部分 (不对应 Office 的任何类型): 读 Office 97-2003 的复合文档 (doc / xls),
// 取出 Word 文档的正文文字和 Excel 工作表的单元格文字, 供 Word / Excel 代替件打开旧格式文件.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Microsoft.Office.Core
{
    internal static class CompoundFile
    {
        internal static bool IsCompound(byte[] d)
        {
            return d.Length >= 512 && BitConverter.ToUInt64(d, 0) == 0xE11AB1A1E011CFD0;
        }

        /// <summary>
        /// 复合文档里的一个流; 没有时返回 null
        /// </summary>
        internal static byte[] Stream(byte[] d, string name)
        {
            int ss = 1 << BitConverter.ToUInt16(d, 0x1E);
            int mss = 1 << BitConverter.ToUInt16(d, 0x20);
            int cutoff = (int)BitConverter.ToUInt32(d, 0x38);
            // FAT 扇区表: 头部 109 项, 其余在 DIFAT 扇区链里
            List<int> fatSecs = new List<int>();
            for (int i = 0; i < 109; i++)
                fatSecs.Add(BitConverter.ToInt32(d, 0x4C + i * 4));
            int difat = BitConverter.ToInt32(d, 0x44);
            while (difat >= 0 && (difat + 1) * ss + ss <= d.Length)
            {
                int off = (difat + 1) * ss;
                for (int i = 0; i < ss / 4 - 1; i++)
                    fatSecs.Add(BitConverter.ToInt32(d, off + i * 4));
                difat = BitConverter.ToInt32(d, off + ss - 4);
            }
            List<int> fat = new List<int>();
            foreach (int s in fatSecs)
            {
                if (s < 0 || (s + 1) * ss + ss > d.Length)
                    continue;
                for (int i = 0; i < ss / 4; i++)
                    fat.Add(BitConverter.ToInt32(d, (s + 1) * ss + i * 4));
            }
            byte[] dir = Chain(d, fat, BitConverter.ToInt32(d, 0x30), ss, -1);
            byte[] root = null;
            for (int e = 0; e + 128 <= dir.Length; e += 128)
            {
                int nameLen = BitConverter.ToUInt16(dir, e + 0x40);
                string n = nameLen >= 2 ? Encoding.Unicode.GetString(dir, e, nameLen - 2) : "";
                int type = dir[e + 0x42];
                int start = BitConverter.ToInt32(dir, e + 0x74);
                int size = (int)BitConverter.ToUInt32(dir, e + 0x78);
                if (type == 5)
                {
                    root = Chain(d, fat, start, ss, size);
                    continue;
                }
                if (type != 2 || string.Compare(n, name, StringComparison.OrdinalIgnoreCase) != 0)
                    continue;
                if (size >= cutoff)
                    return Chain(d, fat, start, ss, size);
                // 小流在根目录的小扇区里
                List<int> minifat = new List<int>();
                byte[] mf = Chain(d, fat, BitConverter.ToInt32(d, 0x3C), ss, -1);
                for (int i = 0; i + 4 <= mf.Length; i += 4)
                    minifat.Add(BitConverter.ToInt32(mf, i));
                MemoryStream ms = new MemoryStream();
                for (int s = start; s >= 0 && s < minifat.Count && ms.Length < size; s = minifat[s])
                    ms.Write(root, s * mss, mss);
                byte[] ret = ms.ToArray();
                Array.Resize(ref ret, size);
                return ret;
            }
            return null;
        }

        private static byte[] Chain(byte[] d, List<int> fat, int start, int ss, int size)
        {
            MemoryStream ms = new MemoryStream();
            for (int s = start, n = 0; s >= 0 && s < fat.Count && n <= fat.Count; s = fat[s], n++)
            {
                if ((s + 1) * ss + ss > d.Length)
                    break;
                ms.Write(d, (s + 1) * ss, ss);
            }
            byte[] ret = ms.ToArray();
            if (size >= 0 && size < ret.Length)
                Array.Resize(ref ret, size);
            return ret;
        }

        /// <summary>
        /// Word 97-2003 文档的正文: 按文字块表 (Clx 里的 PlcPcd) 取出前 ccpText 个字符.
        /// 段落标记为换行, 单元格标记为制表符, 其余控制字符去掉.
        /// </summary>
        internal static string WordText(byte[] d)
        {
            byte[] wd = Stream(d, "WordDocument");
            if (wd == null || BitConverter.ToUInt16(wd, 0) != 0xA5EC)
                throw new IOException("Not a Word document.");
            bool table1 = (BitConverter.ToUInt16(wd, 0x0A) & 0x0200) != 0;
            byte[] tbl = Stream(d, table1 ? "1Table" : "0Table");
            int ccpText = BitConverter.ToInt32(wd, 0x4C);
            int fcClx = BitConverter.ToInt32(wd, 0x1A2);
            int lcbClx = BitConverter.ToInt32(wd, 0x1A6);
            int p = fcClx;
            while (p < fcClx + lcbClx && tbl[p] == 0x01)
                p += 3 + BitConverter.ToInt16(tbl, p + 1);
            if (tbl[p] != 0x02)
                throw new IOException("Word text table not found.");
            int lcb = BitConverter.ToInt32(tbl, p + 1);
            int n = (lcb - 4) / 12;
            int plc = p + 5;
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < n && sb.Length < ccpText; i++)
            {
                int cp0 = BitConverter.ToInt32(tbl, plc + i * 4);
                int cp1 = BitConverter.ToInt32(tbl, plc + (i + 1) * 4);
                uint fc = BitConverter.ToUInt32(tbl, plc + (n + 1) * 4 + i * 8 + 2);
                int count = Math.Min(cp1 - cp0, ccpText - sb.Length);
                if ((fc & 0x40000000) != 0)
                    sb.Append(Encoding.GetEncoding(1252).GetString(wd, (int)((fc & ~0x40000000u) / 2), count));
                else
                    sb.Append(Encoding.Unicode.GetString(wd, (int)fc, count * 2));
            }
            StringBuilder ret = new StringBuilder();
            foreach (char c in sb.ToString())
            {
                if (c == '\r' || c == '\v')
                    ret.Append('\n');
                else if (c == '\x07')
                    ret.Append('\t');
                else if (c == '\t' || c >= ' ')
                    ret.Append(c);
            }
            return ret.ToString();
        }

        /// <summary>
        /// Excel 97-2003 工作簿的第一张工作表: 名称和单元格文字 (共享字符串、文字、数值)
        /// </summary>
        internal static string[,] ExcelSheet(byte[] d, out string sheetName)
        {
            byte[] wb = Stream(d, "Workbook") ?? Stream(d, "Book");
            if (wb == null)
                throw new IOException("Not an Excel workbook.");
            sheetName = "Sheet1";
            List<string> sst = new List<string>();
            Dictionary<long, string> cells = new Dictionary<long, string>();
            int maxRow = -1, maxCol = -1, bof = 0;
            bool named = false;
            for (int p = 0; p + 4 <= wb.Length; )
            {
                int type = BitConverter.ToUInt16(wb, p);
                int len = BitConverter.ToUInt16(wb, p + 2);
                int r = p + 4;
                p = r + len;
                if (type == 0x0809 && ++bof > 2)
                    break; // 只读第一张工作表
                if (type == 0x0085 && !named)
                {
                    named = true;
                    int pos = r + 7;
                    sheetName = ReadString(wb, ref pos, wb[r + 6], null);
                }
                else if (type == 0x00FC)
                {
                    // 共享字符串表, 后面可能跟着 CONTINUE 记录
                    List<int> bounds = new List<int>();
                    int end = p;
                    while (end + 4 <= wb.Length && BitConverter.ToUInt16(wb, end) == 0x003C)
                    {
                        bounds.Add(end);
                        end += 4 + BitConverter.ToUInt16(wb, end + 2);
                    }
                    int count = BitConverter.ToInt32(wb, r + 4);
                    int pos = r + 8;
                    for (int i = 0; i < count && pos + 3 <= end; i++)
                    {
                        if (bounds.Contains(pos))
                            pos += 4;
                        int cch = BitConverter.ToUInt16(wb, pos);
                        pos += 2;
                        sst.Add(ReadString(wb, ref pos, cch, bounds));
                    }
                    p = end;
                }
                else if (bof == 2 && (type == 0x00FD || type == 0x0203 || type == 0x027E || type == 0x0204))
                {
                    int row = BitConverter.ToUInt16(wb, r), col = BitConverter.ToUInt16(wb, r + 2);
                    string v;
                    if (type == 0x00FD)
                    {
                        int idx = BitConverter.ToInt32(wb, r + 6);
                        v = idx < sst.Count ? sst[idx] : "";
                    }
                    else if (type == 0x0203)
                        v = BitConverter.ToDouble(wb, r + 6).ToString();
                    else if (type == 0x027E)
                        v = Rk(BitConverter.ToUInt32(wb, r + 6)).ToString();
                    else
                    {
                        int pos = r + 8;
                        v = ReadString(wb, ref pos, BitConverter.ToUInt16(wb, r + 6), null);
                    }
                    cells[((long)row << 16) | (uint)col] = v;
                    maxRow = Math.Max(maxRow, row);
                    maxCol = Math.Max(maxCol, col);
                }
            }
            string[,] ret = new string[maxRow + 1, maxCol + 1];
            foreach (KeyValuePair<long, string> kv in cells)
                ret[kv.Key >> 16, kv.Key & 0xFFFF] = kv.Value;
            return ret;
        }

        private static double Rk(uint rk)
        {
            double v = (rk & 2) != 0 ? (double)((int)rk >> 2) : BitConverter.Int64BitsToDouble((long)(rk & 0xFFFFFFFC) << 32);
            return (rk & 1) != 0 ? v / 100 : v;
        }

        /// <summary>
        /// BIFF8 字符串 (字符数已给出, pos 指向选项字节); 跨 CONTINUE 记录时每段重新读选项字节
        /// </summary>
        private static string ReadString(byte[] b, ref int pos, int cch, List<int> bounds)
        {
            byte opt = b[pos++];
            int rich = 0, ext = 0;
            if ((opt & 0x08) != 0) { rich = BitConverter.ToUInt16(b, pos); pos += 2; }
            if ((opt & 0x04) != 0) { ext = BitConverter.ToInt32(b, pos); pos += 4; }
            StringBuilder sb = new StringBuilder();
            while (sb.Length < cch)
            {
                int limit = b.Length;
                if (bounds != null)
                {
                    foreach (int bd in bounds)
                    {
                        if (bd >= pos) { limit = bd; break; }
                    }
                }
                bool wide = (opt & 0x01) != 0;
                int avail = (limit - pos) / (wide ? 2 : 1);
                int take = Math.Min(cch - sb.Length, avail);
                sb.Append(wide ? Encoding.Unicode.GetString(b, pos, take * 2) : Encoding.GetEncoding(28591).GetString(b, pos, take));
                pos += take * (wide ? 2 : 1);
                if (sb.Length < cch)
                {
                    if (limit >= b.Length)
                        break;
                    pos = limit + 4;
                    opt = b[pos++];
                }
            }
            pos += rich * 4 + ext;
            return sb.ToString();
        }
    }
}

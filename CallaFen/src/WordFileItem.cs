/*
 * Shows Word and Excel files by converting them to HTML through Office automation and displaying
 * the HTML in a MyWebBox. Load converts only when the file's last-write time has changed, choosing
 * Excel or Word by extension. Each converter starts a hidden Office instance and may enable VBA
 * project access in the user's registry. It then runs a colour macro from an imported module, or
 * recolours the document by hand, and saves HTML in the application folder. A failed conversion
 * clears the stored time so the next Load retries. DocumentCompleted marks the page ready and
 * scrolls it to the top.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.Word;
using Excel = Microsoft.Office.Interop.Excel;
using Microsoft.Win32;

namespace CallaFen
{
    /// <summary>
    /// WORD文档子项[ 文档文档支持（*.doc,*.docx）]
    /// </summary>
    public class WordFileItem : FileItemBase
    {
        /// <summary>
        /// Load命令完成标志
        /// </summary>
        private DateTime _last_write = new DateTime();
        /// <summary>
        /// Path of the HTML from the last successful conversion. Load navigates to it even when it
        /// skips conversion.
        /// </summary>
        private string _HTML_name = string.Empty;
        private MyWebBox web_box;
        /// <summary>
        /// Only the value 2 is tested. Once Word fails to start, this item never tries Word again
        /// and does not repeat the error box.
        /// </summary>
        private int FixWord=0;//0 尚未D操作 1 word有效 2无效
        /// <summary>
        /// Same rule as FixWord, but for starting Excel.
        /// </summary>
        private int FixExcel = 0;//0 尚未D操作 1 word有效 2无效
        /// <summary>
        /// 打开方法覆盖
        /// </summary>
        /// <returns></returns>
        public override Control Open()
        {
            web_box = new MyWebBox();
            web_box.Inverse = true;//反色处理
            // The handler re-arms bDocOk, which Load clears before each navigation.
            web_box.DocumentCompleted +=
                new WebBrowserDocumentCompletedEventHandler(web_box_DocumentCompleted);
            return web_box;
        }
        /// <summary>
        /// 文档必需加载完成才可以继续，否则滚屏不求值
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void web_box_DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
        {
            this.web_box.bDocOk = true;
            // Document or Body can be null, so the scroll reset is guarded. Each new page starts
            // at the top.
            if (this.web_box.Document != null && this.web_box.Document.Body != null)
                this.web_box.Document.Body.ScrollTop = 0;
            // The parent's SaveImage runs only once the HTML has finished loading.
            this._parent.SaveImage();
        }
        /// <summary>
        /// 加载doc文件
        /// </summary>
        /// <returns></returns>
        private bool LoadDocFile()
        {
            if (this.FixWord == 2)
                return false;
            ApplicationClass oWord = null;
            try
            {
                // Creating the Word COM object fails when Word is not available. The catch reports
                // this once and sets FixWord to 2.
                oWord = new ApplicationClass();//build in word
                oWord.Visible = false;
                // Alerts and feature-install prompts are turned off so the hidden instance does
                // not stop on a dialog nobody can see.
                oWord.DisplayAlerts = WdAlertLevel.wdAlertsNone;
                oWord.FeatureInstall = MsoFeatureInstall.msoFeatureInstallNone;
            }
            catch
            {
                MessageBox.Show(String.Format(ZjStr.strErr_NoWord, this.FileName), ZjStr.strErr,
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                this.FixWord = 2;
                return false;
            }


            //修正全局
            if (oWord != null && !MainForm.lspcfg.FixWord)
            {
                //信任
                string sEditionNumber = oWord.Version;//"14.0"  12.0";
                // The running Word's version picks the per-version Security key under HKCU. If the
                // key is absent, lspcfg.FixWord stays false and the manual recolouring below is
                // used.
                RegistryKey oSubKey = null;
                try
                {
                    oSubKey = Registry.CurrentUser.OpenSubKey(String.Format("Software\\Microsoft\\Office\\{0}\\Word\\Security", sEditionNumber));
                    if (oSubKey != null)
                    {
                        // A missing or non-integer AccessVBOM makes this cast throw. The catch
                        // only closes the key, and FixWord is left unchanged.
                        int value = (int)oSubKey.GetValue("AccessVBOM");
                        if (value == 1)
                        {
                            MainForm.lspcfg.FixWord = true;
                        }
                        else
                        {
                            oSubKey.SetValue("AccessVBOM", "1", RegistryValueKind.DWord);
                            MainForm.lspcfg.FixWord = true;
                        }
                        // The key is closed both here and in the catch.
                        oSubKey.Close();
                    }
                }
                catch
                {
                    if (oSubKey != null)
                    {
                        oSubKey.Close();
                    }
                }
            }

            //定义打开文档需要的变量
            Object oFormat = WdOpenFormat.wdOpenFormatAuto;
            // Documents.Open takes positional arguments, and the same few objects fill several
            // slots. Changing oReadOnly or oConfirmConversion therefore changes every slot that
            // reuses it, including those in the later SaveAs.
            Object oFile = this.FileName;
            Object oConfirmConversion = false;	//打开文件时不允许转换
            Object oReadOnly = true;	//只读方式打开
            Object Encoding = MsoEncoding.msoEncodingAutoDetect;//自动检测编码
            Object oDocDirection = WdDocumentDirection.wdLeftToRight;
            Object oPasswordDocument = "";
            Object oMissing = System.Type.Missing;
            try
            {
                //打开文档
                oWord.Documents.Open(ref oFile, ref oConfirmConversion, ref oReadOnly,
                    ref oConfirmConversion, ref oPasswordDocument, ref oPasswordDocument,
                    ref oReadOnly, ref oPasswordDocument, ref oPasswordDocument,
                    ref oFormat, ref Encoding, ref oReadOnly, ref oConfirmConversion, ref oDocDirection,
                    ref oReadOnly, ref oPasswordDocument);
                // The document just opened is taken as the active document.
                Document oDoc = oWord.ActiveDocument;
                if (MainForm.lspcfg.FixWord)
                {
                    try
                    {
                        // Needs VBA project access. The macro module is imported from ChgWdClr.bas
                        // in the startup folder, and LspFixColor is run through RunMacro. Any
                        // failure sets the shared FixWord to false, so this document and later
                        // ones use the manual path.
                        Microsoft.Vbe.Interop.VBComponent oModule = oDoc.VBProject.VBComponents.Add(Microsoft.Vbe.Interop.vbext_ComponentType.vbext_ct_StdModule);
                        oModule.CodeModule.AddFromFile(System.Windows.Forms.Application.StartupPath + "\\ChgWdClr.bas");
                        RunMacro(oWord, new object[] { "LspFixColor" });
                    }
                    catch
                    {
                        MainForm.lspcfg.FixWord = false;
                    }
                }
                // Also reached when the macro path failed just above, because the catch cleared
                // the flag.
                if (!MainForm.lspcfg.FixWord)
                {
                    // Only styles in use are examined. A font colour equal to either tested black
                    // value is set to wdColorWhite.
                    foreach (Microsoft.Office.Interop.Word.Style font in oDoc.Styles)
                    {
                        if (font.InUse)
                        {
                            // Repaints the main window on each style in use, while this loop keeps
                            // the UI thread busy.
                            _parent.GetParent().GetMain().Refresh();
                            //重置字体颜色为白色(黑色不透明理解为白色。)
                            if (font.Font.Color == WdColor.wdColorBlack || (int)font.Font.Color == -16777216 )
                            {
                                font.Font.Color = WdColor.wdColorWhite;
                            }
                        }
                    }
                    // Word collections are 1-based, so every loop runs from 1 to Count inclusive.
                    for (int iTableCount = 1; iTableCount <= oDoc.Tables.Count; iTableCount++)
                    {
                        Microsoft.Office.Interop.Word.Table oTable = oDoc.Tables[iTableCount];
                        for (int iCol = 1; iCol <= oTable.Columns.Count; iCol++)
                        {
                            for (int iRow = 1; iRow <= oTable.Rows.Count; iRow++)
                            {
                                Microsoft.Office.Interop.Word.Cell oCell;
                                try
                                {
                                    // Cell throws for a row and column pair with no cell, as in
                                    // tables with merged cells. Such pairs are skipped.
                                    oCell = oTable.Cell(iRow, iCol);
                                }
                                catch
                                {
                                    continue;
                                }
                                if (oCell != null)
                                {
                                    if (oCell.Borders[WdBorderType.wdBorderTop].Color == WdColor.wdColorBlack ||
                                        (int)oCell.Borders[WdBorderType.wdBorderTop].Color == -16777216 )
                                    {
                                        oCell.Borders[WdBorderType.wdBorderTop].Color = WdColor.wdColorWhite;
                                    }
                                    if (oCell.Borders[WdBorderType.wdBorderLeft].Color == WdColor.wdColorBlack ||
                                        (int)oCell.Borders[WdBorderType.wdBorderLeft].Color == -16777216 )
                                    {
                                        oCell.Borders[WdBorderType.wdBorderLeft].Color = WdColor.wdColorWhite;
                                    }
                                    if (oCell.Borders[WdBorderType.wdBorderRight].Color == WdColor.wdColorBlack ||
                                        (int)oCell.Borders[WdBorderType.wdBorderRight].Color == -16777216 )
                                    {
                                        oCell.Borders[WdBorderType.wdBorderRight].Color = WdColor.wdColorWhite;
                                    }
                                    // The inner horizontal and vertical borders are checked only
                                    // when the Borders collection reports them.
                                    if (oCell.Borders.HasHorizontal)
                                    {
                                        if (oCell.Borders[WdBorderType.wdBorderHorizontal].Color == WdColor.wdColorBlack ||
                                             (int)oCell.Borders[WdBorderType.wdBorderHorizontal].Color == -16777216 )
                                        {
                                            oCell.Borders[WdBorderType.wdBorderHorizontal].Color = WdColor.wdColorWhite;
                                        }
                                    }
                                    if (oCell.Borders[WdBorderType.wdBorderBottom].Color == WdColor.wdColorBlack ||
                                        (int)oCell.Borders[WdBorderType.wdBorderBottom].Color == -16777216)
                                    {
                                        oCell.Borders[WdBorderType.wdBorderBottom].Color = WdColor.wdColorWhite;
                                    }
                                    if (oCell.Borders[WdBorderType.wdBorderDiagonalDown].Color == WdColor.wdColorBlack ||
                                        (int)oCell.Borders[WdBorderType.wdBorderDiagonalDown].Color == -16777216 )
                                    {
                                        oCell.Borders[WdBorderType.wdBorderDiagonalDown].Color = WdColor.wdColorWhite;
                                    }
                                    if (oCell.Borders[WdBorderType.wdBorderDiagonalUp].Color == WdColor.wdColorBlack ||
                                        (int)oCell.Borders[WdBorderType.wdBorderDiagonalUp].Color == -16777216 )
                                    {
                                        oCell.Borders[WdBorderType.wdBorderDiagonalUp].Color = WdColor.wdColorWhite;
                                    }
                                    if (oCell.Borders.HasVertical)
                                    {
                                        if (oCell.Borders[WdBorderType.wdBorderVertical].Color == WdColor.wdColorBlack ||
                                             (int)oCell.Borders[WdBorderType.wdBorderVertical].Color == -16777216 )
                                        {
                                            oCell.Borders[WdBorderType.wdBorderVertical].Color = WdColor.wdColorWhite;
                                        }
                                    }
                                    //重置字体颜色为白色(黑色不透明理解为白色。)
                                    if (oCell.Range.Font.Color == WdColor.wdColorBlack ||
                                        (int)oCell.Range.Font.Color == -16777216)
                                    {
                                        // The cell's text colour is changed in the same way as the
                                        // style fonts.
                                        oCell.Range.Font.Color = WdColor.wdColorWhite;
                                    }
                                }
                            }
                        }
                    }
                }
                oDoc.Background.Fill.ForeColor.RGB = 0;
                oDoc.Background.Fill.Background();
                #region 文档保存为HTML格式
                // The HTML is named after the source file with ".html" added, in the application
                // base folder. For example, report.doc becomes report.doc.html.
                this._HTML_name = AppDomain.CurrentDomain.SetupInformation.ApplicationBase + Path.GetFileName(this.FileName) + ".html";
                oFile = this._HTML_name;
                oFormat = WdSaveFormat.wdFormatHTML;
                Object oLineEnd = WdLineEndingType.wdLSPS;

                oWord.ActiveDocument.SaveAs(ref oFile, ref oFormat, ref oConfirmConversion,
                      ref oPasswordDocument, ref oConfirmConversion,
                      ref oPasswordDocument, ref oConfirmConversion, ref oConfirmConversion,
                      ref oConfirmConversion, ref oConfirmConversion, ref oConfirmConversion,
                      ref Encoding, ref oConfirmConversion, ref oReadOnly, ref oLineEnd, ref oConfirmConversion);
                #endregion
                Object oDocSaveOptions = false;
                // Quits with SaveChanges false, so the recolouring reaches only the HTML copy and
                // never the file that was opened read-only.
                oWord.Quit(ref oDocSaveOptions, ref oMissing, ref oMissing);
            }
            catch
            {
                //关闭word的一切打开的文档
                oWord.Quit(ref oConfirmConversion, ref oMissing, ref oMissing);
                // Returning false makes Load clear _last_write, so the next Load converts again.
                return false;
            }
            return true;
        }
        /// <summary>
        /// Late-bound call to the Office Application's Run. The first array element is the macro
        /// name, and any further elements are its arguments.
        /// </summary>
        private void RunMacro(object oApp, object[] oRunArgs)
        {
            //oApp 要执行宏的word 或者excel
            //oRunArgs 要执行宏的名字、方法 + 和参数
            oApp.GetType().InvokeMember("Run", System.Reflection.BindingFlags.InvokeMethod, null, oApp, oRunArgs);
        }
        /// <summary>
        /// 加载Xls文件
        /// </summary>
        /// <returns></returns>
        private bool LoadXlsFile()
        {
            Excel.ApplicationClass oExcel = null;
            if (this.FixExcel == 2)
            {
                // Once Excel has failed to start in this item, conversion is skipped at once.
                return false;
            }
            try
            {
                // Same startup and failure handling as Word, recorded in FixExcel.
                oExcel = new Excel.ApplicationClass();//build in excel
                oExcel.Visible = false;
                oExcel.DisplayAlerts = false;
                oExcel.FeatureInstall = MsoFeatureInstall.msoFeatureInstallNone;
            }
            catch
            {
                MessageBox.Show(String.Format(ZjStr.strErr_NoExcel, this.FileName),
                    ZjStr.strErr, MessageBoxButtons.OK, MessageBoxIcon.Error);
                this.FixExcel = 2;
                return false;
            }

            //修正全局
            if (oExcel != null && !MainForm.lspcfg.FixExcel)
            {
                //信任
                string sEditionNumber = oExcel.Version; 
                RegistryKey oSubKey = null;
                try
                {
                    oSubKey = Registry.CurrentUser.OpenSubKey(String.Format("Software\\Microsoft\\Office\\{0}\\Excel\\Security", sEditionNumber));
                    if (oSubKey != null)
                    {
                        int value = (int)oSubKey.GetValue("AccessVBOM");
                        if (value == 1)
                        {
                            MainForm.lspcfg.FixExcel = true;
                        }
                        else
                        {
                            oSubKey.SetValue("AccessVBOM", "1", RegistryValueKind.DWord);
                            MainForm.lspcfg.FixExcel = true;
                        }
                        oSubKey.Close();
                    }
                }
                catch
                {
                    if (oSubKey != null)
                    {
                        oSubKey.Close();
                    }
                }
            }

            //定义打开文档需要的变量
            Object UpdateLinks = Excel.XlUpdateLinks.xlUpdateLinksUserSetting;
            // Passed for several positional slots of Workbooks.Open, so the workbook opens
            // editable rather than read-only.
            Object ReadOnly = false;
            Object IgnoreReadOnlyRecommended = true;
            Object CorruptLoad = Excel.XlCorruptLoad.xlNormalLoad;
            Object Format = 5;
            Object oPasswordDocument = "";
            Excel.XlPlatform Origin = Excel.XlPlatform.xlWindows;
            Excel.Workbook oDoc;
            // Excel colour values: 0x00FFFFFF is white and 0 is black.
            int _clHexNormColor = 0x00FFFFFF;
            int _clClor_STYLE = 0x00000000;
            Excel.Worksheet oSht;
            try
            {
                //opens workbook
                oExcel.Workbooks.Open(this.FileName, UpdateLinks, ReadOnly, Format, oPasswordDocument, oPasswordDocument,
                    IgnoreReadOnlyRecommended, Origin, oPasswordDocument, ReadOnly, ReadOnly, 0, true, false, CorruptLoad);
                oDoc = oExcel.ActiveWorkbook;
                // Only the first worksheet is recoloured and exported.
                oSht = (Excel.Worksheet)oDoc.Worksheets[1];
                if (MainForm.lspcfg.FixExcel)
                {
                    Microsoft.Vbe.Interop.VBComponent oModule = null;
                    try
                    {
                        oModule = oDoc.VBProject.VBComponents.Add(Microsoft.Vbe.Interop.vbext_ComponentType.vbext_ct_StdModule);
                        oModule.CodeModule.AddFromFile(System.Windows.Forms.Application.StartupPath + "\\ChgXlsClr.bas");
                        RunMacro(oExcel, new object[] { "LspFixColor" });
                    }
                    catch
                    {
                        MainForm.lspcfg.FixExcel = false;
                    }
                }
                if (!MainForm.lspcfg.FixExcel)
                {
                    // Loop bounds come from the UsedRange size, and Cells indexes are 1-based. The
                    // main window is repainted on every cell.
                    for (int i = 1; i <= oSht.UsedRange.Columns.Count; i++)
                    {
                        for (int j = 1; j <= oSht.UsedRange.Rows.Count; j++)
                        {
                            _parent.GetParent().GetMain().Refresh();
                            Excel.Range cell = (Excel.Range)oSht.Cells[j, i];
                            //背景色
                            if (cell.Interior.Color.ToString() == _clHexNormColor.ToString())
                            {
                                // A white fill becomes black, and black text becomes white.
                                cell.Interior.Color = _clClor_STYLE;
                            }
                            //字体颜色
                            if (cell.Font.Color.ToString () == _clClor_STYLE.ToString())
                            {
                                cell.Font.Color = _clHexNormColor;
                            }
                            //边框颜色重置,顶部
                            if (Convert.ToInt32(cell.Borders[Excel.XlBordersIndex.xlEdgeTop].LineStyle) != (int)Excel.XlLineStyle.xlLineStyleNone &&
                                cell.Borders[Excel.XlBordersIndex.xlEdgeTop].Color.ToString() == _clClor_STYLE.ToString())
                            {
                                cell.Borders[Excel.XlBordersIndex.xlEdgeTop].Color = _clHexNormColor;
                            }
                            //左
                            if (Convert.ToInt32(cell.Borders[Excel.XlBordersIndex.xlEdgeLeft].LineStyle) != (int)Excel.XlLineStyle.xlLineStyleNone &&
                              cell.Borders[Excel.XlBordersIndex.xlEdgeLeft].Color.ToString() == _clClor_STYLE.ToString())
                            {
                                cell.Borders[Excel.XlBordersIndex.xlEdgeLeft].Color = _clHexNormColor;
                            }
                            //右
                            if (Convert.ToInt32(cell.Borders[Excel.XlBordersIndex.xlEdgeRight].LineStyle) != (int)Excel.XlLineStyle.xlLineStyleNone &&
                             cell.Borders[Excel.XlBordersIndex.xlEdgeRight].Color.ToString() == _clClor_STYLE.ToString())
                            {
                                cell.Borders[Excel.XlBordersIndex.xlEdgeRight].Color = _clHexNormColor;
                            }
                            //底
                            if (Convert.ToInt32(cell.Borders[Excel.XlBordersIndex.xlEdgeBottom].LineStyle) != (int)Excel.XlLineStyle.xlLineStyleNone &&
                                cell.Borders[Excel.XlBordersIndex.xlEdgeBottom].Color.ToString() == _clClor_STYLE.ToString())
                            {
                                cell.Borders[Excel.XlBordersIndex.xlEdgeBottom].Color = _clHexNormColor;
                            }
                            if (Convert.ToInt32(cell.Borders[Excel.XlBordersIndex.xlDiagonalDown].LineStyle) != (int)Excel.XlLineStyle.xlLineStyleNone &&
                                cell.Borders[Excel.XlBordersIndex.xlDiagonalDown].Color.ToString() == _clClor_STYLE.ToString())
                            {
                                cell.Borders[Excel.XlBordersIndex.xlDiagonalDown].Color = _clHexNormColor;
                            }
                            if (Convert.ToInt32(cell.Borders[Excel.XlBordersIndex.xlDiagonalUp].LineStyle) != (int)Excel.XlLineStyle.xlLineStyleNone &&
                                cell.Borders[Excel.XlBordersIndex.xlDiagonalUp].Color.ToString() == _clClor_STYLE.ToString())
                            {
                                cell.Borders[Excel.XlBordersIndex.xlDiagonalUp].Color = _clHexNormColor;
                            }
                        }
                    }
                }
                #region 文档保存为HTML格式
                this._HTML_name = AppDomain.CurrentDomain.SetupInformation.ApplicationBase + Path.GetFileName(this.FileName) + ".html";
                Object oFileFormat = Excel.XlFileFormat.xlHtml;
                Object oEncoding = MsoEncoding.msoEncodingAutoDetect;
                Object oVisualLayoutType = Excel.XlTextVisualLayoutType.xlTextVisualLTR;

                //以下为Excel HTML保存的处理方式
                object HtmlType = "1";
                // The major version is read from the Version text. For example, "14.0" gives 14. A
                // version without a dot makes IndexOf return -1, so Substring throws and the
                // method returns false.
                string sVersion = oExcel.Version;
                object sSheetName = oSht.Name;
                sVersion = sVersion.Substring(0, sVersion.IndexOf('.'));
                int iVersion = int.Parse(sVersion);
                //EXCEL 2000及以上版本保存处理
                if (iVersion >= 9)
                {
                    // From major version 9 on, the first sheet is published as static HTML through
                    // PublishObjects. Publish(true) then writes the file.
                    oDoc.PublishObjects.Add(Excel.XlSourceType.xlSourceSheet, this._HTML_name, sSheetName, sSheetName, Excel.XlHtmlType.xlHtmlStatic, HtmlType, oPasswordDocument);
                    oDoc.PublishObjects[1].Publish(true);
                }
                else
                {
                    //其他版本直接另存为HTML
                    oSht.SaveAs(this._HTML_name, oFileFormat, oPasswordDocument, oPasswordDocument,
                               false, false, false, oEncoding, oVisualLayoutType, false);
                }
                #endregion
                // DisplayAlerts is off, so Quit does not stop on a prompt.
                oExcel.Quit();
            }
            catch
            {
                oExcel.Quit();
                return false;
            }
            return true;
        }
        /// <summary>
        /// Word文档载入完成
        /// </summary>
        /// <returns></returns>
        public override bool Load()
        {
            // Stays true when the file has not changed, so the existing HTML is shown again.
            bool lbry = true;
            if (web_box != null && File.Exists(this.FileName))
            {
                // Marked not ready until DocumentCompleted fires for the new page.
                web_box.bDocOk = false;
                FileInfo fi = new FileInfo(this.FileName);
                // A new item starts with a default DateTime, so its first Load always converts. A
                // later Load of an unchanged file skips Office entirely.
                if (fi.LastWriteTime != _last_write)
                {
                    this._last_write = fi.LastWriteTime;
                    // The finally block below restores the normal cursor even when a converter
                    // throws.
                    this._parent.GetParent().GetMain().Cursor = Cursors.WaitCursor;
                    //文档对像转换处理开始---------------------------------
                    try
                    {
                        //根据.doc.后缀名自动匹配载入WORD.或者excel.等等操作
                        if (fi.Extension.ToUpper() == ".XLS" || fi.Extension.ToUpper() == ".XLSX")
                        {
                            //Excel File Type
                            lbry = this.LoadXlsFile();
                        }
                        else
                        {
                            // The extension test ignores case, and every extension other than .xls
                            // or .xlsx goes to Word.
                            lbry = this.LoadDocFile();
                        }
                    }
                    finally
                    {
                        this._parent.GetParent().GetMain().Cursor = Cursors.Default;
                    }
                    if (!lbry)
                    {
                        // Forgetting the time makes the next Load try the conversion again.
                        this._last_write = new DateTime();
                    }
                    //文档对像转换处理完成---------------------------------
                }
                if (lbry)
                {
                    // An absolute path becomes a file URI, which the browser loads.
                    this.web_box.Url = new Uri(this._HTML_name);
                    // A transparent parent uses its color_key as the background; otherwise the
                    // parent's BgColor is used.
                    if (_parent.Transparent)
                    {
                        web_box.BgColor = _parent.color_key;
                    }
                    else
                    {
                        web_box.BgColor = _parent.BgColor;                        
                    }
                    // Document can still be null right after Url is set, so the back colour is set
                    // only when it exists.
                    if (web_box.Document != null)
                        web_box.Document.BackColor = web_box.BgColor;
                    //文档载入完成
                    this._parent.SetEffect(this._EffectName, float.Parse(this._EffectTime));
                }
            }
            else
            {
                // False only when there is no browser or the file is missing. A failed conversion
                // still returns true.
                return false;
            }
            return true;
        }
        /// <summary>
        /// 此用户控件支持的文件类型
        /// </summary>
        /// <returns></returns>
        public static new string Ext()
        {
            // Pattern for the file-open filter, covering both the Word and the Excel extensions.
            return "*.doc;*.docx;*.xls;*.xlsx";
        }
        public static new string Describe()
        {
            return ZjStr.str_FileFilter_Word;
        }
    }
}

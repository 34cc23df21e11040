namespace CallaFen {
    using System;
    
    
    public partial class MainForm : System.Windows.Forms.Form {
        
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            this.MainMenu = new System.Windows.Forms.MenuStrip();
            this.menuFile = new System.Windows.Forms.ToolStripMenuItem();
            this.menuNewPrg = new System.Windows.Forms.ToolStripMenuItem();
            this.menuOpenPrg = new System.Windows.Forms.ToolStripMenuItem();
            this.menuSavePro = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.menuExit = new System.Windows.Forms.ToolStripMenuItem();
            this.DemoMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.PlayMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.PauseMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.StopMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
            this.NotifyMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem3 = new System.Windows.Forms.ToolStripSeparator();
            this.miBackPlay = new System.Windows.Forms.ToolStripMenuItem();
            this.miRemoteLed = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem6 = new System.Windows.Forms.ToolStripSeparator();
            this.显示屏控制ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.开启电源ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.关闭电源ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem7 = new System.Windows.Forms.ToolStripSeparator();
            this.miTXClr = new System.Windows.Forms.ToolStripMenuItem();
            this.miTXLock = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.风扇1ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.风扇2ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.miHubRecSplit = new System.Windows.Forms.ToolStripSeparator();
            this.miHubRec = new System.Windows.Forms.ToolStripMenuItem();
            this.menuTools = new System.Windows.Forms.ToolStripMenuItem();
            this.miTool_Word = new System.Windows.Forms.ToolStripMenuItem();
            this.miTool_Excel = new System.Windows.Forms.ToolStripMenuItem();
            this.miTool_Paint = new System.Windows.Forms.ToolStripMenuItem();
            this.miTool_Notepad = new System.Windows.Forms.ToolStripMenuItem();
            this.miTool_Calc = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem5 = new System.Windows.Forms.ToolStripSeparator();
            this.测试工具ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.menuSetup = new System.Windows.Forms.ToolStripMenuItem();
            this.软件设置ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.miSchedule = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem4 = new System.Windows.Forms.ToolStripSeparator();
            this.miLedColor = new System.Windows.Forms.ToolStripMenuItem();
            this.miTxc09 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripSeparator();
            this.语言LanguageToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.miCHS = new System.Windows.Forms.ToolStripMenuItem();
            this.miCHT = new System.Windows.Forms.ToolStripMenuItem();
            this.miEN = new System.Windows.Forms.ToolStripMenuItem();
            this.miLngRussian = new System.Windows.Forms.ToolStripMenuItem();
            this.MainTool = new System.Windows.Forms.ToolStrip();
            this.btnNewPrg = new System.Windows.Forms.ToolStripButton();
            this.btnOpenPrg = new System.Windows.Forms.ToolStripButton();
            this.btnSavePrg = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.btnDispalyPlayWnd = new System.Windows.Forms.ToolStripButton();
            this.btnEditPrg = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.btnPlay = new System.Windows.Forms.ToolStripButton();
            this.btnPause = new System.Windows.Forms.ToolStripButton();
            this.btnStop = new System.Windows.Forms.ToolStripButton();
            this.btnPlayAll = new System.Windows.Forms.ToolStripButton();
            this.btnStopAll = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.btnBackDisplay = new System.Windows.Forms.ToolStripButton();
            this.btnLockLED = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton1 = new System.Windows.Forms.ToolStripButton();
            this.tssVR = new System.Windows.Forms.ToolStripSeparator();
            this.tsbVRRec = new System.Windows.Forms.ToolStripButton();
            this.tsbVRStop = new System.Windows.Forms.ToolStripButton();
            this.LEDTab = new System.Windows.Forms.TabControl();
            this.panel_Page = new System.Windows.Forms.Panel();
            this.Page_Length = new NumericTextBox();
            this.Page_BgMode = new MyComboBox();
            this.label5 = new System.Windows.Forms.Label();
            this.Page_BgImage = new FileNameButton();
            this.label4 = new System.Windows.Forms.Label();
            this.Page_BgColor = new ColorButton();
            this.label3 = new System.Windows.Forms.Label();
            this.Page_WaitComplete = new System.Windows.Forms.CheckBox();
            this.label2 = new System.Windows.Forms.Label();
            this.Page_Name = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.SoundProgress = new System.Windows.Forms.ProgressBar();
            this.label15 = new System.Windows.Forms.Label();
            this.PageTypeMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.NormalPage = new System.Windows.Forms.ToolStripMenuItem();
            this.GlobalPage = new System.Windows.Forms.ToolStripMenuItem();
            this.AddPlayMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.panel_File = new System.Windows.Forms.Panel();
            this.Item_Transparent = new MyCheckBox();
            this.Item_BorderColor = new ColorButton();
            this.Item_Border = new MyComboBox();
            this.label12 = new System.Windows.Forms.Label();
            this.Item_Height = new NumericTextBox();
            this.Item_Width = new NumericTextBox();
            this.label10 = new System.Windows.Forms.Label();
            this.label11 = new System.Windows.Forms.Label();
            this.Item_Top = new NumericTextBox();
            this.Item_Left = new NumericTextBox();
            this.label9 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.Item_Name = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.panel_Text = new System.Windows.Forms.Panel();
            this.Text_StayTime = new NumericTextBox();
            this.label52 = new System.Windows.Forms.Label();
            this.Text_TextFont = new MyFontPanel();
            this.label14 = new System.Windows.Forms.Label();
            this.Text_EffectTime = new NumericTextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.Text_EffectName = new MyComboBox();
            this.label13 = new System.Windows.Forms.Label();
            this.panel_FileList = new System.Windows.Forms.Panel();
            this.panel2 = new System.Windows.Forms.Panel();
            this.FileList = new System.Windows.Forms.ListBox();
            this.ShowFilePath = new System.Windows.Forms.CheckBox();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.AddButton = new System.Windows.Forms.ToolStripButton();
            this.RemoveButton = new System.Windows.Forms.ToolStripButton();
            this.UpStripButton = new System.Windows.Forms.ToolStripButton();
            this.DownButton = new System.Windows.Forms.ToolStripButton();
            this.panel_TextBox = new System.Windows.Forms.Panel();
            this.TextList = new System.Windows.Forms.ListBox();
            this.toolStrip2 = new System.Windows.Forms.ToolStrip();
            this.NewTextButton = new System.Windows.Forms.ToolStripButton();
            this.EditTextButton = new System.Windows.Forms.ToolStripButton();
            this.btnRemoveText = new System.Windows.Forms.ToolStripButton();
            this.btnTextUp = new System.Windows.Forms.ToolStripButton();
            this.btnTextDown = new System.Windows.Forms.ToolStripButton();
            this.panel_FileEdit = new System.Windows.Forms.Panel();
            this.label17 = new System.Windows.Forms.Label();
            this.panel_Image = new System.Windows.Forms.Panel();
            this.image_sameOpt = new MyCheckBox();
            this.Image_StayTime = new NumericTextBox();
            this.Image_DisplayMode = new MyComboBox();
            this.label21 = new System.Windows.Forms.Label();
            this.label19 = new System.Windows.Forms.Label();
            this.Image_EffectTime = new NumericTextBox();
            this.label20 = new System.Windows.Forms.Label();
            this.Image_EffectName = new MyComboBox();
            this.label18 = new System.Windows.Forms.Label();
            this.label22 = new System.Windows.Forms.Label();
            this.Image_ClearEffectName = new MyComboBox();
            this.Image_ClearEffectTime = new NumericTextBox();
            this.label23 = new System.Windows.Forms.Label();
            this.EffectTimer = new System.Windows.Forms.Timer(this.components);
            this.panel1 = new System.Windows.Forms.Panel();
            this.PageList = new System.Windows.Forms.TreeView();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.PageTool = new System.Windows.Forms.ToolStrip();
            this.AddPage = new System.Windows.Forms.ToolStripButton();
            this.AddPlay = new System.Windows.Forms.ToolStripButton();
            this.btnCopyItem = new System.Windows.Forms.ToolStripButton();
            this.btnPasteItem = new System.Windows.Forms.ToolStripButton();
            this.btnRemoveItem = new System.Windows.Forms.ToolStripButton();
            this.btnItemUp = new System.Windows.Forms.ToolStripButton();
            this.btnItemDown = new System.Windows.Forms.ToolStripButton();
            this.panel_VideoInput = new System.Windows.Forms.Panel();
            this.VideoDevice_List = new System.Windows.Forms.ComboBox();
            this.btnAutoTune = new System.Windows.Forms.Button();
            this.cbbTvChannel = new System.Windows.Forms.ComboBox();
            this.cbbAudioSrc = new System.Windows.Forms.ComboBox();
            this.cbbVideoSrc = new System.Windows.Forms.ComboBox();
            this.label26 = new System.Windows.Forms.Label();
            this.label25 = new System.Windows.Forms.Label();
            this.label28 = new System.Windows.Forms.Label();
            this.label55 = new System.Windows.Forms.Label();
            this.panel_Word = new System.Windows.Forms.Panel();
            this.Word_StayTime = new NumericTextBox();
            this.label29 = new System.Windows.Forms.Label();
            this.Word_EffectTime = new NumericTextBox();
            this.label30 = new System.Windows.Forms.Label();
            this.Word_EffectName = new MyComboBox();
            this.label31 = new System.Windows.Forms.Label();
            this.fileNameButton1 = new FileNameButton();
            this.panel_TimerCd = new System.Windows.Forms.Panel();
            this.Jishi_CaptionFont = new MyFontButton();
            this.jishi_Caption = new System.Windows.Forms.TextBox();
            this.label24 = new System.Windows.Forms.Label();
            this.Timer_DjsFont = new MyFontButton();
            this.Timer_NoMinus = new MyCheckBox();
            this.TimerDjs_DispSec = new MyCheckBox();
            this.TimerDjs_DispMin = new MyCheckBox();
            this.TimerDjs_DispHr = new MyCheckBox();
            this.TimerDjs_SingleLine = new MyCheckBox();
            this.TimerDjs_DispDay = new MyCheckBox();
            this.Timer_DjsTime = new System.Windows.Forms.DateTimePicker();
            this.Timer_DjsDate = new System.Windows.Forms.DateTimePicker();
            this.label47 = new System.Windows.Forms.Label();
            this.label46 = new System.Windows.Forms.Label();
            this.panel_TimerA = new System.Windows.Forms.Panel();
            this.Timer_ClockStyle = new MyComboBox();
            this.Timer_MarksNum = new MyComboBox();
            this.label48 = new System.Windows.Forms.Label();
            this.Timer_WeekFont = new MyFontButton();
            this.TimerA_DispWk = new MyCheckBox();
            this.Timer_DateFont = new MyFontButton();
            this.Timer_ShowCDate = new MyCheckBox();
            this.Timer_ShowDate = new MyCheckBox();
            this.Timer_colSecHand = new ColorButton();
            this.Timer_colMinHand = new ColorButton();
            this.Timer_colHrHand = new ColorButton();
            this.label45 = new System.Windows.Forms.Label();
            this.label44 = new System.Windows.Forms.Label();
            this.label43 = new System.Windows.Forms.Label();
            this.Timer_HrMkFont = new MyFontButton();
            this.label42 = new System.Windows.Forms.Label();
            this.Timer_MinStyle = new MyComboBox();
            this.label38 = new System.Windows.Forms.Label();
            this.Timer_MinYSize = new NumericTextBox();
            this.Timer_MinXSize = new NumericTextBox();
            this.label39 = new System.Windows.Forms.Label();
            this.label40 = new System.Windows.Forms.Label();
            this.Timer_colMin = new ColorButton();
            this.label41 = new System.Windows.Forms.Label();
            this.Timer_HrStyle = new MyComboBox();
            this.label37 = new System.Windows.Forms.Label();
            this.Timer_HrYSize = new NumericTextBox();
            this.Timer_HrXSize = new NumericTextBox();
            this.label36 = new System.Windows.Forms.Label();
            this.label35 = new System.Windows.Forms.Label();
            this.Timer_colHr = new ColorButton();
            this.label34 = new System.Windows.Forms.Label();
            this.panel_TimerD = new System.Windows.Forms.Panel();
            this.Timer_DispPm = new MyCheckBox();
            this.Timer_DispWk = new MyCheckBox();
            this.Timer_Disp0 = new MyCheckBox();
            this.Timer_IsNormalTimeFormat = new MyCheckBox();
            this.btnSetZzsj = new System.Windows.Forms.Button();
            this.Timer_zzsj = new MyCheckBox();
            this.Timer_ClockFont = new MyFontPanel();
            this.label33 = new System.Windows.Forms.Label();
            this.Timer_DispSec = new MyCheckBox();
            this.Timer_DispMin = new MyCheckBox();
            this.Timer_DispHr = new MyCheckBox();
            this.Timer_DispDay = new MyCheckBox();
            this.Timer_DispMon = new MyCheckBox();
            this.Timer_DispYear = new MyCheckBox();
            this.Timer_SingleLine = new MyCheckBox();
            this.Timer_Year2char = new MyCheckBox();
            this.Timer_TwelveHour = new MyCheckBox();
            this.Timer_DispCDay = new MyCheckBox();
            this.Timer_DispCMon = new MyCheckBox();
            this.Timer_DispCYear = new MyCheckBox();
            this.panel_Timer = new System.Windows.Forms.Panel();
            this.Timer_ShowMode = new System.Windows.Forms.ComboBox();
            this.Timer_CaptionFont = new MyFontButton();
            this.Timer_Caption = new System.Windows.Forms.TextBox();
            this.Timer_TimerOffset = new System.Windows.Forms.NumericUpDown();
            this.label32 = new System.Windows.Forms.Label();
            this.label49 = new System.Windows.Forms.Label();
            this.label50 = new System.Windows.Forms.Label();
            this.label51 = new System.Windows.Forms.Label();
            this.panel_DVD = new System.Windows.Forms.Panel();
            this.label16 = new System.Windows.Forms.Label();
            this.timerSchedule = new System.Windows.Forms.Timer(this.components);
            this.panel_MediaFile = new System.Windows.Forms.Panel();
            this.vd_loop = new NumericTextBox();
            this.label86 = new System.Windows.Forms.Label();
            this.vd_Mute = new MyCheckBox();
            this.button3 = new System.Windows.Forms.Button();
            this.btnSetEndPos = new System.Windows.Forms.Button();
            this.lblVideoPlaySec = new System.Windows.Forms.Label();
            this.btnSetStartPos = new System.Windows.Forms.Button();
            this.label54 = new System.Windows.Forms.Label();
            this.trc_CurrentPos = new System.Windows.Forms.TrackBar();
            this.lbl_sCurrentpos = new System.Windows.Forms.Label();
            this.label53 = new System.Windows.Forms.Label();
            this.label27 = new System.Windows.Forms.Label();
            this.lbl_videolen = new System.Windows.Forms.Label();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.label83 = new System.Windows.Forms.Label();
            this.label82 = new System.Windows.Forms.Label();
            this.btnCBGetOtherWnd = new System.Windows.Forms.Button();
            this.label80 = new System.Windows.Forms.Label();
            this.label79 = new System.Windows.Forms.Label();
            this.nud_Speed = new System.Windows.Forms.NumericUpDown();
            this.label60 = new System.Windows.Forms.Label();
            this.btnTestClose = new System.Windows.Forms.Button();
            this.chk_FullScreen = new System.Windows.Forms.CheckBox();
            this.cbb_iMonitor = new System.Windows.Forms.ComboBox();
            this.lblDisplay = new System.Windows.Forms.Label();
            this.label58 = new System.Windows.Forms.Label();
            this.btnColorTest = new System.Windows.Forms.Button();
            this.nud_tlSpace = new System.Windows.Forms.NumericUpDown();
            this.chk_LtRLine = new System.Windows.Forms.CheckBox();
            this.chk_LtLLine = new System.Windows.Forms.CheckBox();
            this.chk_LtVLine = new System.Windows.Forms.CheckBox();
            this.chk_LtHLine = new System.Windows.Forms.CheckBox();
            this.btnLineTest = new System.Windows.Forms.Button();
            this.chk_GtWhite = new System.Windows.Forms.CheckBox();
            this.chk_GtBlue = new System.Windows.Forms.CheckBox();
            this.chk_GtGreen = new System.Windows.Forms.CheckBox();
            this.chk_GtRed = new System.Windows.Forms.CheckBox();
            this.btnGrayTest = new System.Windows.Forms.Button();
            this.rbtn_UseDesktop = new System.Windows.Forms.RadioButton();
            this.rbtnBkColor = new System.Windows.Forms.RadioButton();
            this.btnPosTest = new System.Windows.Forms.Button();
            this.cbb_GrayLevel = new System.Windows.Forms.ComboBox();
            this.label56 = new System.Windows.Forms.Label();
            this.label59 = new System.Windows.Forms.Label();
            this.nud_tmHeight = new System.Windows.Forms.NumericUpDown();
            this.nud_tmWidth = new System.Windows.Forms.NumericUpDown();
            this.nud_tmTop = new System.Windows.Forms.NumericUpDown();
            this.nud_tmLeft = new System.Windows.Forms.NumericUpDown();
            this.chk_ShowModuleGrid = new System.Windows.Forms.CheckBox();
            this.label66 = new System.Windows.Forms.Label();
            this.label77 = new System.Windows.Forms.Label();
            this.edt_sAir1 = new System.Windows.Forms.TextBox();
            this.edt_sWind1 = new System.Windows.Forms.TextBox();
            this.edt_sTemp1 = new System.Windows.Forms.TextBox();
            this.edt_sWeather1 = new System.Windows.Forms.TextBox();
            this.label70 = new System.Windows.Forms.Label();
            this.btnCBGetRect = new System.Windows.Forms.Button();
            this.label85 = new System.Windows.Forms.Label();
            this.label84 = new System.Windows.Forms.Label();
            this.label81 = new System.Windows.Forms.Label();
            this.edtCB_DestX = new NumericTextBox();
            this.edtCB_DestH = new NumericTextBox();
            this.edtCB_DestY = new NumericTextBox();
            this.edtCB_DestWndName = new MyEditBox();
            this.cbbCB_DestType = new MyComboBox();
            this.cbtn_BkColor = new ColorButton();
            this.cbtn_FrColor = new ColorButton();
            this.cbb_sRefreshTime = new MyComboBox();
            this.chk_b3Day = new MyCheckBox();
            this.chk_bCity = new MyCheckBox();
            this.cbb_TextAlign = new MyComboBox();
            this.cbb_sCity = new MyComboBox();
            this.chk_bLifeInfo = new MyCheckBox();
            this.chk_bImage = new MyCheckBox();
            this.chk_bWebWeather = new MyCheckBox();
            this.chk_b1Line = new MyCheckBox();
            this.font_InfoFont = new MyFontButton();
            this.chk_bAir = new MyCheckBox();
            this.che_bWind = new MyCheckBox();
            this.chk_bTemp = new MyCheckBox();
            this.edtCB_DestW = new NumericTextBox();
            this.cbbCB_DestLedName = new MyComboBox();
            this.label69 = new System.Windows.Forms.Label();
            this.ppt_AdvanceTime = new System.Windows.Forms.NumericUpDown();
            this.panel_Test = new System.Windows.Forms.Panel();
            this.label65 = new System.Windows.Forms.Label();
            this.grpClr = new System.Windows.Forms.GroupBox();
            this.grpLn = new System.Windows.Forms.GroupBox();
            this.label57 = new System.Windows.Forms.Label();
            this.grpGray = new System.Windows.Forms.GroupBox();
            this.grpPos = new System.Windows.Forms.GroupBox();
            this.grpTm = new System.Windows.Forms.GroupBox();
            this.label64 = new System.Windows.Forms.Label();
            this.label63 = new System.Windows.Forms.Label();
            this.label62 = new System.Windows.Forms.Label();
            this.label61 = new System.Windows.Forms.Label();
            this.panel_Flash = new System.Windows.Forms.Panel();
            this.flash_endFlag = new MyComboBox();
            this.flash_endValue = new System.Windows.Forms.NumericUpDown();
            this.panel_Weather = new System.Windows.Forms.Panel();
            this.cbb_sRegion = new MyComboBox();
            this.label71 = new System.Windows.Forms.Label();
            this.label78 = new System.Windows.Forms.Label();
            this.font_CaptionFont = new MyFontButton();
            this.edt_Caption = new System.Windows.Forms.TextBox();
            this.panel_PowerPoint = new System.Windows.Forms.Panel();
            this.ppt_entryEffect = new MyComboBox();
            this.label68 = new System.Windows.Forms.Label();
            this.label67 = new System.Windows.Forms.Label();
            this.ppt_bAdvanceOnTime = new MyCheckBox();
            this.pnlRecord = new System.Windows.Forms.Panel();
            this.pnlRecHub = new System.Windows.Forms.Panel();
            this.prgbRec = new System.Windows.Forms.ProgressBar();
            this.lblRecProg = new System.Windows.Forms.Label();
            this.label75 = new System.Windows.Forms.Label();
            this.lblRecStatus = new System.Windows.Forms.Label();
            this.label74 = new System.Windows.Forms.Label();
            this.lblRecTime = new System.Windows.Forms.Label();
            this.label73 = new System.Windows.Forms.Label();
            this.lblRecMaxTime = new System.Windows.Forms.Label();
            this.label72 = new System.Windows.Forms.Label();
            this.pnlRecFile = new System.Windows.Forms.Panel();
            this.label76 = new System.Windows.Forms.Label();
            this.panel_CopyBox = new System.Windows.Forms.Panel();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.BackImage = new System.Windows.Forms.PictureBox();
            this.tmrRec = new System.Windows.Forms.Timer(this.components);
            this.cultureManager = new Infralution.Localization.CultureManager(this.components);
            this.MainMenu.SuspendLayout();
            this.MainTool.SuspendLayout();
            this.panel_Page.SuspendLayout();
            this.PageTypeMenu.SuspendLayout();
            this.panel_File.SuspendLayout();
            this.panel_Text.SuspendLayout();
            this.panel_FileList.SuspendLayout();
            this.panel2.SuspendLayout();
            this.toolStrip1.SuspendLayout();
            this.panel_TextBox.SuspendLayout();
            this.toolStrip2.SuspendLayout();
            this.panel_FileEdit.SuspendLayout();
            this.panel_Image.SuspendLayout();
            this.panel1.SuspendLayout();
            this.PageTool.SuspendLayout();
            this.panel_VideoInput.SuspendLayout();
            this.panel_Word.SuspendLayout();
            this.panel_TimerCd.SuspendLayout();
            this.panel_TimerA.SuspendLayout();
            this.panel_TimerD.SuspendLayout();
            this.panel_Timer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Timer_TimerOffset)).BeginInit();
            this.panel_DVD.SuspendLayout();
            this.panel_MediaFile.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.trc_CurrentPos)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nud_Speed)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nud_tlSpace)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nud_tmHeight)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nud_tmWidth)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nud_tmTop)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nud_tmLeft)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ppt_AdvanceTime)).BeginInit();
            this.panel_Test.SuspendLayout();
            this.grpClr.SuspendLayout();
            this.grpLn.SuspendLayout();
            this.grpGray.SuspendLayout();
            this.grpPos.SuspendLayout();
            this.grpTm.SuspendLayout();
            this.panel_Flash.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.flash_endValue)).BeginInit();
            this.panel_Weather.SuspendLayout();
            this.panel_PowerPoint.SuspendLayout();
            this.pnlRecord.SuspendLayout();
            this.pnlRecHub.SuspendLayout();
            this.pnlRecFile.SuspendLayout();
            this.panel_CopyBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.BackImage)).BeginInit();
            this.SuspendLayout();
            // 
            // MainMenu
            // 
            this.MainMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuFile,
            this.DemoMenu,
            this.menuTools,
            this.menuSetup});
            resources.ApplyResources(this.MainMenu, "MainMenu");
            this.MainMenu.Name = "MainMenu";
            // 
            // menuFile
            // 
            this.menuFile.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuNewPrg,
            this.menuOpenPrg,
            this.menuSavePro,
            this.toolStripSeparator1,
            this.menuExit});
            this.menuFile.Name = "menuFile";
            resources.ApplyResources(this.menuFile, "menuFile");
            // 
            // menuNewPrg
            // 
            this.menuNewPrg.Name = "menuNewPrg";
            resources.ApplyResources(this.menuNewPrg, "menuNewPrg");
            this.menuNewPrg.Click += new System.EventHandler(this.menuNewPrg_Click);
            // 
            // menuOpenPrg
            // 
            this.menuOpenPrg.Name = "menuOpenPrg";
            resources.ApplyResources(this.menuOpenPrg, "menuOpenPrg");
            this.menuOpenPrg.Click += new System.EventHandler(this.OpenLed_Click);
            // 
            // menuSavePro
            // 
            this.menuSavePro.Name = "menuSavePro";
            resources.ApplyResources(this.menuSavePro, "menuSavePro");
            this.menuSavePro.Click += new System.EventHandler(this.SaveMenu_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            // 
            // menuExit
            // 
            this.menuExit.Name = "menuExit";
            resources.ApplyResources(this.menuExit, "menuExit");
            this.menuExit.Click += new System.EventHandler(this.menuExit_Click);
            // 
            // DemoMenu
            // 
            this.DemoMenu.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.PlayMenu,
            this.PauseMenu,
            this.StopMenu,
            this.toolStripMenuItem1,
            this.NotifyMenu,
            this.toolStripMenuItem3,
            this.miBackPlay,
            this.miRemoteLed,
            this.toolStripMenuItem6,
            this.显示屏控制ToolStripMenuItem,
            this.miHubRecSplit,
            this.miHubRec});
            this.DemoMenu.Name = "DemoMenu";
            resources.ApplyResources(this.DemoMenu, "DemoMenu");
            // 
            // PlayMenu
            // 
            this.PlayMenu.Name = "PlayMenu";
            resources.ApplyResources(this.PlayMenu, "PlayMenu");
            this.PlayMenu.Click += new System.EventHandler(this.PlayMenu_Click);
            // 
            // PauseMenu
            // 
            resources.ApplyResources(this.PauseMenu, "PauseMenu");
            this.PauseMenu.Name = "PauseMenu";
            this.PauseMenu.Click += new System.EventHandler(this.PauseMenuItem_Click);
            // 
            // StopMenu
            // 
            resources.ApplyResources(this.StopMenu, "StopMenu");
            this.StopMenu.Name = "StopMenu";
            this.StopMenu.Click += new System.EventHandler(this.StopMenu_Click);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            resources.ApplyResources(this.toolStripMenuItem1, "toolStripMenuItem1");
            // 
            // NotifyMenu
            // 
            this.NotifyMenu.Name = "NotifyMenu";
            resources.ApplyResources(this.NotifyMenu, "NotifyMenu");
            this.NotifyMenu.Click += new System.EventHandler(this.NotifyMenu_Click);
            // 
            // toolStripMenuItem3
            // 
            this.toolStripMenuItem3.Name = "toolStripMenuItem3";
            resources.ApplyResources(this.toolStripMenuItem3, "toolStripMenuItem3");
            // 
            // miBackPlay
            // 
            this.miBackPlay.CheckOnClick = true;
            this.miBackPlay.Name = "miBackPlay";
            resources.ApplyResources(this.miBackPlay, "miBackPlay");
            this.miBackPlay.Click += new System.EventHandler(this.miBackPlay_Click);
            // 
            // miRemoteLed
            // 
            this.miRemoteLed.Name = "miRemoteLed";
            resources.ApplyResources(this.miRemoteLed, "miRemoteLed");
            this.miRemoteLed.Click += new System.EventHandler(this.miRemoteLed_Click);
            // 
            // toolStripMenuItem6
            // 
            this.toolStripMenuItem6.Name = "toolStripMenuItem6";
            resources.ApplyResources(this.toolStripMenuItem6, "toolStripMenuItem6");
            // 
            // 显示屏控制ToolStripMenuItem
            // 
            this.显示屏控制ToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.开启电源ToolStripMenuItem,
            this.关闭电源ToolStripMenuItem,
            this.toolStripMenuItem7,
            this.miTXClr,
            this.miTXLock,
            this.toolStripSeparator5,
            this.风扇1ToolStripMenuItem,
            this.风扇2ToolStripMenuItem});
            this.显示屏控制ToolStripMenuItem.Name = "显示屏控制ToolStripMenuItem";
            resources.ApplyResources(this.显示屏控制ToolStripMenuItem, "显示屏控制ToolStripMenuItem");
            // 
            // 开启电源ToolStripMenuItem
            // 
            this.开启电源ToolStripMenuItem.Name = "开启电源ToolStripMenuItem";
            resources.ApplyResources(this.开启电源ToolStripMenuItem, "开启电源ToolStripMenuItem");
            this.开启电源ToolStripMenuItem.Click += new System.EventHandler(this.开启电源ToolStripMenuItem_Click);
            // 
            // 关闭电源ToolStripMenuItem
            // 
            this.关闭电源ToolStripMenuItem.Name = "关闭电源ToolStripMenuItem";
            resources.ApplyResources(this.关闭电源ToolStripMenuItem, "关闭电源ToolStripMenuItem");
            this.关闭电源ToolStripMenuItem.Click += new System.EventHandler(this.关闭电源ToolStripMenuItem_Click);
            // 
            // toolStripMenuItem7
            // 
            this.toolStripMenuItem7.Name = "toolStripMenuItem7";
            resources.ApplyResources(this.toolStripMenuItem7, "toolStripMenuItem7");
            // 
            // miTXClr
            // 
            this.miTXClr.Name = "miTXClr";
            resources.ApplyResources(this.miTXClr, "miTXClr");
            this.miTXClr.Click += new System.EventHandler(this.miTXClr_Click);
            // 
            // miTXLock
            // 
            this.miTXLock.Name = "miTXLock";
            resources.ApplyResources(this.miTXLock, "miTXLock");
            this.miTXLock.Click += new System.EventHandler(this.miTXLock_Click);
            // 
            // toolStripSeparator5
            // 
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            resources.ApplyResources(this.toolStripSeparator5, "toolStripSeparator5");
            // 
            // 风扇1ToolStripMenuItem
            // 
            this.风扇1ToolStripMenuItem.Name = "风扇1ToolStripMenuItem";
            resources.ApplyResources(this.风扇1ToolStripMenuItem, "风扇1ToolStripMenuItem");
            this.风扇1ToolStripMenuItem.Tag = "1";
            this.风扇1ToolStripMenuItem.Click += new System.EventHandler(this.风扇1ToolStripMenuItem_Click);
            // 
            // 风扇2ToolStripMenuItem
            // 
            this.风扇2ToolStripMenuItem.Name = "风扇2ToolStripMenuItem";
            resources.ApplyResources(this.风扇2ToolStripMenuItem, "风扇2ToolStripMenuItem");
            this.风扇2ToolStripMenuItem.Tag = "2";
            this.风扇2ToolStripMenuItem.Click += new System.EventHandler(this.风扇1ToolStripMenuItem_Click);
            // 
            // miHubRecSplit
            // 
            this.miHubRecSplit.Name = "miHubRecSplit";
            resources.ApplyResources(this.miHubRecSplit, "miHubRecSplit");
            // 
            // miHubRec
            // 
            this.miHubRec.Name = "miHubRec";
            resources.ApplyResources(this.miHubRec, "miHubRec");
            this.miHubRec.Click += new System.EventHandler(this.miHubRec_Click);
            // 
            // menuTools
            // 
            this.menuTools.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.miTool_Word,
            this.miTool_Excel,
            this.miTool_Paint,
            this.miTool_Notepad,
            this.miTool_Calc,
            this.toolStripMenuItem5,
            this.测试工具ToolStripMenuItem});
            this.menuTools.Name = "menuTools";
            resources.ApplyResources(this.menuTools, "menuTools");
            // 
            // miTool_Word
            // 
            this.miTool_Word.Name = "miTool_Word";
            resources.ApplyResources(this.miTool_Word, "miTool_Word");
            this.miTool_Word.Click += new System.EventHandler(this.miTool_Word_Click);
            // 
            // miTool_Excel
            // 
            this.miTool_Excel.Name = "miTool_Excel";
            resources.ApplyResources(this.miTool_Excel, "miTool_Excel");
            this.miTool_Excel.Click += new System.EventHandler(this.miTool_Excel_Click);
            // 
            // miTool_Paint
            // 
            this.miTool_Paint.Name = "miTool_Paint";
            resources.ApplyResources(this.miTool_Paint, "miTool_Paint");
            this.miTool_Paint.Click += new System.EventHandler(this.miTool_Paint_Click);
            // 
            // miTool_Notepad
            // 
            this.miTool_Notepad.Name = "miTool_Notepad";
            resources.ApplyResources(this.miTool_Notepad, "miTool_Notepad");
            this.miTool_Notepad.Click += new System.EventHandler(this.miTool_Notepad_Click);
            // 
            // miTool_Calc
            // 
            this.miTool_Calc.Name = "miTool_Calc";
            resources.ApplyResources(this.miTool_Calc, "miTool_Calc");
            this.miTool_Calc.Click += new System.EventHandler(this.miTool_Calc_Click);
            // 
            // toolStripMenuItem5
            // 
            this.toolStripMenuItem5.Name = "toolStripMenuItem5";
            resources.ApplyResources(this.toolStripMenuItem5, "toolStripMenuItem5");
            // 
            // 测试工具ToolStripMenuItem
            // 
            this.测试工具ToolStripMenuItem.Name = "测试工具ToolStripMenuItem";
            resources.ApplyResources(this.测试工具ToolStripMenuItem, "测试工具ToolStripMenuItem");
            this.测试工具ToolStripMenuItem.Click += new System.EventHandler(this.测试工具ToolStripMenuItem_Click);
            // 
            // menuSetup
            // 
            this.menuSetup.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.软件设置ToolStripMenuItem,
            this.miSchedule,
            this.toolStripMenuItem4,
            this.miLedColor,
            this.miTxc09,
            this.toolStripMenuItem2,
            this.语言LanguageToolStripMenuItem});
            this.menuSetup.Name = "menuSetup";
            resources.ApplyResources(this.menuSetup, "menuSetup");
            // 
            // 软件设置ToolStripMenuItem
            // 
            this.软件设置ToolStripMenuItem.Name = "软件设置ToolStripMenuItem";
            resources.ApplyResources(this.软件设置ToolStripMenuItem, "软件设置ToolStripMenuItem");
            this.软件设置ToolStripMenuItem.Click += new System.EventHandler(this.软件设置ToolStripMenuItem_Click);
            // 
            // miSchedule
            // 
            this.miSchedule.Name = "miSchedule";
            resources.ApplyResources(this.miSchedule, "miSchedule");
            this.miSchedule.Click += new System.EventHandler(this.miSchedule_Click);
            // 
            // toolStripMenuItem4
            // 
            this.toolStripMenuItem4.Name = "toolStripMenuItem4";
            resources.ApplyResources(this.toolStripMenuItem4, "toolStripMenuItem4");
            // 
            // miLedColor
            // 
            this.miLedColor.Name = "miLedColor";
            resources.ApplyResources(this.miLedColor, "miLedColor");
            this.miLedColor.Click += new System.EventHandler(this.miLedColor_Click);
            // 
            // miTxc09
            // 
            this.miTxc09.Name = "miTxc09";
            resources.ApplyResources(this.miTxc09, "miTxc09");
            this.miTxc09.Click += new System.EventHandler(this.版屏控ToolStripMenuItem1_Click);
            // 
            // toolStripMenuItem2
            // 
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            resources.ApplyResources(this.toolStripMenuItem2, "toolStripMenuItem2");
            // 
            // 语言LanguageToolStripMenuItem
            // 
            this.语言LanguageToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.miCHS,
            this.miCHT,
            this.miEN,
            this.miLngRussian});
            this.语言LanguageToolStripMenuItem.Name = "语言LanguageToolStripMenuItem";
            resources.ApplyResources(this.语言LanguageToolStripMenuItem, "语言LanguageToolStripMenuItem");
            // 
            // miCHS
            // 
            this.miCHS.CheckOnClick = true;
            this.miCHS.Image = global::CallaFen.Properties.Resources.ChinaFlag16;
            this.miCHS.Name = "miCHS";
            resources.ApplyResources(this.miCHS, "miCHS");
            this.miCHS.Click += new System.EventHandler(this.miEN_Click);
            // 
            // miCHT
            // 
            this.miCHT.CheckOnClick = true;
            this.miCHT.Image = global::CallaFen.Properties.Resources.TaiwanFlag16;
            this.miCHT.Name = "miCHT";
            resources.ApplyResources(this.miCHT, "miCHT");
            this.miCHT.Click += new System.EventHandler(this.miEN_Click);
            // 
            // miEN
            // 
            this.miEN.CheckOnClick = true;
            this.miEN.Image = global::CallaFen.Properties.Resources.UKFlag16;
            this.miEN.Name = "miEN";
            resources.ApplyResources(this.miEN, "miEN");
            this.miEN.Click += new System.EventHandler(this.miEN_Click);
            // 
            // miLngRussian
            // 
            this.miLngRussian.CheckOnClick = true;
            this.miLngRussian.Image = global::CallaFen.Properties.Resources.RussiaFlag16;
            this.miLngRussian.Name = "miLngRussian";
            resources.ApplyResources(this.miLngRussian, "miLngRussian");
            this.miLngRussian.Click += new System.EventHandler(this.miEN_Click);
            // 
            // MainTool
            // 
            this.MainTool.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.MainTool.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btnNewPrg,
            this.btnOpenPrg,
            this.btnSavePrg,
            this.toolStripSeparator2,
            this.btnDispalyPlayWnd,
            this.btnEditPrg,
            this.toolStripSeparator3,
            this.btnPlay,
            this.btnPause,
            this.btnStop,
            this.btnPlayAll,
            this.btnStopAll,
            this.toolStripSeparator4,
            this.btnBackDisplay,
            this.btnLockLED,
            this.toolStripButton1,
            this.tssVR,
            this.tsbVRRec,
            this.tsbVRStop});
            resources.ApplyResources(this.MainTool, "MainTool");
            this.MainTool.Name = "MainTool";
            // 
            // btnNewPrg
            // 
            this.btnNewPrg.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnNewPrg.Image = ZjStr.bmpNew;
            resources.ApplyResources(this.btnNewPrg, "btnNewPrg");
            this.btnNewPrg.Name = "btnNewPrg";
            this.btnNewPrg.Click += new System.EventHandler(this.menuNewPrg_Click);
            // 
            // btnOpenPrg
            // 
            this.btnOpenPrg.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnOpenPrg.Image = ZjStr.bmpOpen;
            resources.ApplyResources(this.btnOpenPrg, "btnOpenPrg");
            this.btnOpenPrg.Name = "btnOpenPrg";
            this.btnOpenPrg.Click += new System.EventHandler(this.OpenLed_Click);
            // 
            // btnSavePrg
            // 
            this.btnSavePrg.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnSavePrg.Image = ZjStr.bmpSave;
            resources.ApplyResources(this.btnSavePrg, "btnSavePrg");
            this.btnSavePrg.Name = "btnSavePrg";
            this.btnSavePrg.Click += new System.EventHandler(this.SaveMenu_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
            // 
            // btnDispalyPlayWnd
            // 
            this.btnDispalyPlayWnd.CheckOnClick = true;
            this.btnDispalyPlayWnd.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnDispalyPlayWnd.Image = ZjStr.bmpDisplay;
            resources.ApplyResources(this.btnDispalyPlayWnd, "btnDispalyPlayWnd");
            this.btnDispalyPlayWnd.Name = "btnDispalyPlayWnd";
            this.btnDispalyPlayWnd.Click += new System.EventHandler(this.btnDispalyPlayWnd_Click);
            // 
            // btnEditPrg
            // 
            this.btnEditPrg.Checked = true;
            this.btnEditPrg.CheckOnClick = true;
            this.btnEditPrg.CheckState = System.Windows.Forms.CheckState.Checked;
            this.btnEditPrg.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnEditPrg.Image = ZjStr.bmpEdit;
            resources.ApplyResources(this.btnEditPrg, "btnEditPrg");
            this.btnEditPrg.Name = "btnEditPrg";
            this.btnEditPrg.CheckStateChanged += new System.EventHandler(this.btnEditPrg_CheckStateChanged);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            resources.ApplyResources(this.toolStripSeparator3, "toolStripSeparator3");
            // 
            // btnPlay
            // 
            this.btnPlay.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnPlay.Image = ZjStr.bmpPlay;
            resources.ApplyResources(this.btnPlay, "btnPlay");
            this.btnPlay.Name = "btnPlay";
            this.btnPlay.Click += new System.EventHandler(this.PlayMenu_Click);
            // 
            // btnPause
            // 
            this.btnPause.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.btnPause, "btnPause");
            this.btnPause.Image = ZjStr.bmpPause;
            this.btnPause.Name = "btnPause";
            this.btnPause.Click += new System.EventHandler(this.PauseMenuItem_Click);
            // 
            // btnStop
            // 
            this.btnStop.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.btnStop, "btnStop");
            this.btnStop.Image = ZjStr.bmpStop;
            this.btnStop.Name = "btnStop";
            this.btnStop.Click += new System.EventHandler(this.StopMenu_Click);
            // 
            // btnPlayAll
            // 
            this.btnPlayAll.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.btnPlayAll, "btnPlayAll");
            this.btnPlayAll.Name = "btnPlayAll";
            this.btnPlayAll.Click += new System.EventHandler(this.btnPlayAll_Click);
            // 
            // btnStopAll
            // 
            this.btnStopAll.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.btnStopAll, "btnStopAll");
            this.btnStopAll.Name = "btnStopAll";
            this.btnStopAll.Click += new System.EventHandler(this.btnStopAll_Click);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            resources.ApplyResources(this.toolStripSeparator4, "toolStripSeparator4");
            // 
            // btnBackDisplay
            // 
            this.btnBackDisplay.CheckOnClick = true;
            this.btnBackDisplay.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnBackDisplay.Image = ZjStr.bmpBakPlay;
            resources.ApplyResources(this.btnBackDisplay, "btnBackDisplay");
            this.btnBackDisplay.Name = "btnBackDisplay";
            this.btnBackDisplay.Click += new System.EventHandler(this.btnBackDisplay_Click);
            // 
            // btnLockLED
            // 
            this.btnLockLED.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnLockLED.Image = ZjStr.bmpLckDisp;
            resources.ApplyResources(this.btnLockLED, "btnLockLED");
            this.btnLockLED.Name = "btnLockLED";
            // 
            // toolStripButton1
            // 
            this.toolStripButton1.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButton1.Image = global::CallaFen.Properties.Resources.img0005;
            this.toolStripButton1.Name = "toolStripButton1";
            resources.ApplyResources(this.toolStripButton1, "toolStripButton1");
            // 
            // tssVR
            // 
            this.tssVR.Name = "tssVR";
            resources.ApplyResources(this.tssVR, "tssVR");
            // 
            // tsbVRRec
            // 
            this.tsbVRRec.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbVRRec.Image = global::CallaFen.Properties.Resources.VideoRec;
            resources.ApplyResources(this.tsbVRRec, "tsbVRRec");
            this.tsbVRRec.Name = "tsbVRRec";
            this.tsbVRRec.Click += new System.EventHandler(this.tsbVRRec_Click);
            // 
            // tsbVRStop
            // 
            this.tsbVRStop.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.tsbVRStop, "tsbVRStop");
            this.tsbVRStop.Image = global::CallaFen.Properties.Resources.VideoRecStop;
            this.tsbVRStop.Name = "tsbVRStop";
            this.tsbVRStop.Click += new System.EventHandler(this.tsbVRStop_Click);
            // 
            // LEDTab
            // 
            resources.ApplyResources(this.LEDTab, "LEDTab");
            this.LEDTab.Name = "LEDTab";
            this.LEDTab.SelectedIndex = 0;
            this.LEDTab.SelectedIndexChanged += new System.EventHandler(this.LEDTab_SelectedIndexChanged);
            // 
            // panel_Page
            // 
            this.panel_Page.Controls.Add(this.Page_Length);
            this.panel_Page.Controls.Add(this.Page_BgMode);
            this.panel_Page.Controls.Add(this.label5);
            this.panel_Page.Controls.Add(this.Page_BgImage);
            this.panel_Page.Controls.Add(this.label4);
            this.panel_Page.Controls.Add(this.Page_BgColor);
            this.panel_Page.Controls.Add(this.label3);
            this.panel_Page.Controls.Add(this.Page_WaitComplete);
            this.panel_Page.Controls.Add(this.label2);
            this.panel_Page.Controls.Add(this.Page_Name);
            this.panel_Page.Controls.Add(this.label1);
            this.panel_Page.Controls.Add(this.SoundProgress);
            this.panel_Page.Controls.Add(this.label15);
            resources.ApplyResources(this.panel_Page, "panel_Page");
            this.panel_Page.Name = "panel_Page";
            // 
            // Page_Length
            // 
            resources.ApplyResources(this.Page_Length, "Page_Length");
            this.Page_Length.Name = "Page_Length";
            // 
            // Page_BgMode
            // 
            this.Page_BgMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.Page_BgMode.FormattingEnabled = true;
            this.Page_BgMode.Items.AddRange(new object[] {
            resources.GetString("Page_BgMode.Items"),
            resources.GetString("Page_BgMode.Items1"),
            resources.GetString("Page_BgMode.Items2")});
            resources.ApplyResources(this.Page_BgMode, "Page_BgMode");
            this.Page_BgMode.Name = "Page_BgMode";
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // Page_BgImage
            // 
            this.Page_BgImage.Filter = "Файл изображения(*.bmp,*.jpg)|*.bmp;*.jpg;*.jpeg";
            resources.ApplyResources(this.Page_BgImage, "Page_BgImage");
            this.Page_BgImage.Name = "Page_BgImage";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // Page_BgColor
            // 
            this.Page_BgColor.Automatic = "Умолчание";
            this.Page_BgColor.Color = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            resources.ApplyResources(this.Page_BgColor, "Page_BgColor");
            this.Page_BgColor.MoreColors = "Больше цветов...";
            this.Page_BgColor.Name = "Page_BgColor";
            this.Page_BgColor.UseVisualStyleBackColor = true;
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // Page_WaitComplete
            // 
            resources.ApplyResources(this.Page_WaitComplete, "Page_WaitComplete");
            this.Page_WaitComplete.Name = "Page_WaitComplete";
            this.Page_WaitComplete.UseVisualStyleBackColor = true;
            this.Page_WaitComplete.CheckedChanged += new System.EventHandler(this.Page_WaitComplete_CheckedChanged);
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // Page_Name
            // 
            resources.ApplyResources(this.Page_Name, "Page_Name");
            this.Page_Name.Name = "Page_Name";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // SoundProgress
            // 
            resources.ApplyResources(this.SoundProgress, "SoundProgress");
            this.SoundProgress.Name = "SoundProgress";
            this.SoundProgress.Step = 1;
            // 
            // label15
            // 
            resources.ApplyResources(this.label15, "label15");
            this.label15.Name = "label15";
            // 
            // PageTypeMenu
            // 
            this.PageTypeMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.NormalPage,
            this.GlobalPage});
            this.PageTypeMenu.Name = "contextMenuStrip1";
            resources.ApplyResources(this.PageTypeMenu, "PageTypeMenu");
            // 
            // NormalPage
            // 
            this.NormalPage.Image = global::CallaFen.Properties.Resources.img0001;
            this.NormalPage.Name = "NormalPage";
            resources.ApplyResources(this.NormalPage, "NormalPage");
            this.NormalPage.Click += new System.EventHandler(this.NormalPageClick);
            // 
            // GlobalPage
            // 
            this.GlobalPage.Image = global::CallaFen.Properties.Resources.img0002;
            this.GlobalPage.Name = "GlobalPage";
            resources.ApplyResources(this.GlobalPage, "GlobalPage");
            this.GlobalPage.Click += new System.EventHandler(this.GlobalPage_Click);
            // 
            // AddPlayMenu
            // 
            this.AddPlayMenu.Name = "AddPlayMenu";
            resources.ApplyResources(this.AddPlayMenu, "AddPlayMenu");
            // 
            // panel_File
            // 
            this.panel_File.Controls.Add(this.Item_Transparent);
            this.panel_File.Controls.Add(this.Item_BorderColor);
            this.panel_File.Controls.Add(this.Item_Border);
            this.panel_File.Controls.Add(this.label12);
            this.panel_File.Controls.Add(this.Item_Height);
            this.panel_File.Controls.Add(this.Item_Width);
            this.panel_File.Controls.Add(this.label10);
            this.panel_File.Controls.Add(this.label11);
            this.panel_File.Controls.Add(this.Item_Top);
            this.panel_File.Controls.Add(this.Item_Left);
            this.panel_File.Controls.Add(this.label9);
            this.panel_File.Controls.Add(this.label8);
            this.panel_File.Controls.Add(this.Item_Name);
            this.panel_File.Controls.Add(this.label6);
            resources.ApplyResources(this.panel_File, "panel_File");
            this.panel_File.Name = "panel_File";
            // 
            // Item_Transparent
            // 
            resources.ApplyResources(this.Item_Transparent, "Item_Transparent");
            this.Item_Transparent.Name = "Item_Transparent";
            this.Item_Transparent.UseVisualStyleBackColor = true;
            // 
            // Item_BorderColor
            // 
            this.Item_BorderColor.Automatic = "умолчание";
            this.Item_BorderColor.Color = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            resources.ApplyResources(this.Item_BorderColor, "Item_BorderColor");
            this.Item_BorderColor.MoreColors = "Больше цветов...";
            this.Item_BorderColor.Name = "Item_BorderColor";
            this.Item_BorderColor.UseVisualStyleBackColor = true;
            // 
            // Item_Border
            // 
            this.Item_Border.FormattingEnabled = true;
            this.Item_Border.Items.AddRange(new object[] {
            resources.GetString("Item_Border.Items"),
            resources.GetString("Item_Border.Items1"),
            resources.GetString("Item_Border.Items2"),
            resources.GetString("Item_Border.Items3")});
            resources.ApplyResources(this.Item_Border, "Item_Border");
            this.Item_Border.Name = "Item_Border";
            // 
            // label12
            // 
            resources.ApplyResources(this.label12, "label12");
            this.label12.Name = "label12";
            // 
            // Item_Height
            // 
            resources.ApplyResources(this.Item_Height, "Item_Height");
            this.Item_Height.Name = "Item_Height";
            // 
            // Item_Width
            // 
            resources.ApplyResources(this.Item_Width, "Item_Width");
            this.Item_Width.Name = "Item_Width";
            // 
            // label10
            // 
            resources.ApplyResources(this.label10, "label10");
            this.label10.Name = "label10";
            // 
            // label11
            // 
            resources.ApplyResources(this.label11, "label11");
            this.label11.Name = "label11";
            // 
            // Item_Top
            // 
            resources.ApplyResources(this.Item_Top, "Item_Top");
            this.Item_Top.Name = "Item_Top";
            // 
            // Item_Left
            // 
            resources.ApplyResources(this.Item_Left, "Item_Left");
            this.Item_Left.Name = "Item_Left";
            // 
            // label9
            // 
            resources.ApplyResources(this.label9, "label9");
            this.label9.Name = "label9";
            // 
            // label8
            // 
            resources.ApplyResources(this.label8, "label8");
            this.label8.Name = "label8";
            // 
            // Item_Name
            // 
            resources.ApplyResources(this.Item_Name, "Item_Name");
            this.Item_Name.Name = "Item_Name";
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // panel_Text
            // 
            this.panel_Text.Controls.Add(this.Text_StayTime);
            this.panel_Text.Controls.Add(this.label52);
            this.panel_Text.Controls.Add(this.Text_TextFont);
            this.panel_Text.Controls.Add(this.label14);
            this.panel_Text.Controls.Add(this.Text_EffectTime);
            this.panel_Text.Controls.Add(this.label7);
            this.panel_Text.Controls.Add(this.Text_EffectName);
            this.panel_Text.Controls.Add(this.label13);
            resources.ApplyResources(this.panel_Text, "panel_Text");
            this.panel_Text.Name = "panel_Text";
            // 
            // Text_StayTime
            // 
            resources.ApplyResources(this.Text_StayTime, "Text_StayTime");
            this.Text_StayTime.Name = "Text_StayTime";
            // 
            // label52
            // 
            resources.ApplyResources(this.label52, "label52");
            this.label52.Name = "label52";
            // 
            // Text_TextFont
            // 
            this.Text_TextFont.FontText = null;
            resources.ApplyResources(this.Text_TextFont, "Text_TextFont");
            this.Text_TextFont.Name = "Text_TextFont";
            // 
            // label14
            // 
            resources.ApplyResources(this.label14, "label14");
            this.label14.Name = "label14";
            // 
            // Text_EffectTime
            // 
            resources.ApplyResources(this.Text_EffectTime, "Text_EffectTime");
            this.Text_EffectTime.Name = "Text_EffectTime";
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            // 
            // Text_EffectName
            // 
            this.Text_EffectName.FormattingEnabled = true;
            resources.ApplyResources(this.Text_EffectName, "Text_EffectName");
            this.Text_EffectName.Name = "Text_EffectName";
            // 
            // label13
            // 
            resources.ApplyResources(this.label13, "label13");
            this.label13.Name = "label13";
            // 
            // panel_FileList
            // 
            this.panel_FileList.Controls.Add(this.panel2);
            this.panel_FileList.Controls.Add(this.ShowFilePath);
            this.panel_FileList.Controls.Add(this.toolStrip1);
            resources.ApplyResources(this.panel_FileList, "panel_FileList");
            this.panel_FileList.Name = "panel_FileList";
            this.panel_FileList.Resize += new System.EventHandler(this.FileListPanel_Resize);
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.FileList);
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.Name = "panel2";
            // 
            // FileList
            // 
            this.FileList.FormattingEnabled = true;
            resources.ApplyResources(this.FileList, "FileList");
            this.FileList.Name = "FileList";
            this.FileList.SelectedIndexChanged += new System.EventHandler(this.FileList_SelectedIndexChanged);
            // 
            // ShowFilePath
            // 
            resources.ApplyResources(this.ShowFilePath, "ShowFilePath");
            this.ShowFilePath.Name = "ShowFilePath";
            this.ShowFilePath.UseVisualStyleBackColor = true;
            this.ShowFilePath.CheckedChanged += new System.EventHandler(this.ShowFilePath_CheckedChanged);
            // 
            // toolStrip1
            // 
            this.toolStrip1.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.AddButton,
            this.RemoveButton,
            this.UpStripButton,
            this.DownButton});
            resources.ApplyResources(this.toolStrip1, "toolStrip1");
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            // 
            // AddButton
            // 
            this.AddButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.AddButton.Image = ZjStr.bmpNewFile;
            resources.ApplyResources(this.AddButton, "AddButton");
            this.AddButton.Name = "AddButton";
            this.AddButton.Click += new System.EventHandler(this.AddButton_Click);
            // 
            // RemoveButton
            // 
            this.RemoveButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.RemoveButton.Image = ZjStr.bmpDelete;
            resources.ApplyResources(this.RemoveButton, "RemoveButton");
            this.RemoveButton.Name = "RemoveButton";
            this.RemoveButton.Click += new System.EventHandler(this.RemoveButton_Click);
            // 
            // UpStripButton
            // 
            this.UpStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.UpStripButton.Image = ZjStr.bmpUp;
            resources.ApplyResources(this.UpStripButton, "UpStripButton");
            this.UpStripButton.Name = "UpStripButton";
            this.UpStripButton.Click += new System.EventHandler(this.UpStripButton_Click);
            // 
            // DownButton
            // 
            this.DownButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.DownButton.Image = ZjStr.bmpDown;
            resources.ApplyResources(this.DownButton, "DownButton");
            this.DownButton.Name = "DownButton";
            this.DownButton.Click += new System.EventHandler(this.DownButton_Click);
            // 
            // panel_TextBox
            // 
            this.panel_TextBox.Controls.Add(this.TextList);
            this.panel_TextBox.Controls.Add(this.toolStrip2);
            resources.ApplyResources(this.panel_TextBox, "panel_TextBox");
            this.panel_TextBox.Name = "panel_TextBox";
            // 
            // TextList
            // 
            this.TextList.FormattingEnabled = true;
            resources.ApplyResources(this.TextList, "TextList");
            this.TextList.Name = "TextList";
            this.TextList.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.TextList_MouseDoubleClick);
            this.TextList.SelectedValueChanged += new System.EventHandler(this.TextList_SelectedValueChanged);
            // 
            // toolStrip2
            // 
            resources.ApplyResources(this.toolStrip2, "toolStrip2");
            this.toolStrip2.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip2.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.NewTextButton,
            this.EditTextButton,
            this.btnRemoveText,
            this.btnTextUp,
            this.btnTextDown});
            this.toolStrip2.Name = "toolStrip2";
            this.toolStrip2.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            // 
            // NewTextButton
            // 
            this.NewTextButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.NewTextButton.Image = ZjStr.bmpNewFile;
            resources.ApplyResources(this.NewTextButton, "NewTextButton");
            this.NewTextButton.Name = "NewTextButton";
            this.NewTextButton.Click += new System.EventHandler(this.NewTextButton_Click);
            // 
            // EditTextButton
            // 
            this.EditTextButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.EditTextButton.Image = ZjStr.bmpEdit;
            resources.ApplyResources(this.EditTextButton, "EditTextButton");
            this.EditTextButton.Name = "EditTextButton";
            this.EditTextButton.Click += new System.EventHandler(this.EditTextButton_Click);
            // 
            // btnRemoveText
            // 
            this.btnRemoveText.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnRemoveText.Image = ZjStr.bmpDelete;
            resources.ApplyResources(this.btnRemoveText, "btnRemoveText");
            this.btnRemoveText.Name = "btnRemoveText";
            this.btnRemoveText.Click += new System.EventHandler(this.btnRemoveText_Click);
            // 
            // btnTextUp
            // 
            this.btnTextUp.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnTextUp.Image = ZjStr.bmpUp;
            resources.ApplyResources(this.btnTextUp, "btnTextUp");
            this.btnTextUp.Name = "btnTextUp";
            this.btnTextUp.Click += new System.EventHandler(this.btnTextUp_Click);
            // 
            // btnTextDown
            // 
            this.btnTextDown.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnTextDown.Image = ZjStr.bmpDown;
            resources.ApplyResources(this.btnTextDown, "btnTextDown");
            this.btnTextDown.Name = "btnTextDown";
            this.btnTextDown.Click += new System.EventHandler(this.btnTextDown_Click);
            // 
            // panel_FileEdit
            // 
            this.panel_FileEdit.Controls.Add(this.label17);
            resources.ApplyResources(this.panel_FileEdit, "panel_FileEdit");
            this.panel_FileEdit.Name = "panel_FileEdit";
            // 
            // label17
            // 
            resources.ApplyResources(this.label17, "label17");
            this.label17.Name = "label17";
            // 
            // panel_Image
            // 
            this.panel_Image.Controls.Add(this.image_sameOpt);
            this.panel_Image.Controls.Add(this.Image_StayTime);
            this.panel_Image.Controls.Add(this.Image_DisplayMode);
            this.panel_Image.Controls.Add(this.label21);
            this.panel_Image.Controls.Add(this.label19);
            this.panel_Image.Controls.Add(this.Image_EffectTime);
            this.panel_Image.Controls.Add(this.label20);
            this.panel_Image.Controls.Add(this.Image_EffectName);
            this.panel_Image.Controls.Add(this.label18);
            this.panel_Image.Controls.Add(this.label22);
            this.panel_Image.Controls.Add(this.Image_ClearEffectName);
            this.panel_Image.Controls.Add(this.Image_ClearEffectTime);
            this.panel_Image.Controls.Add(this.label23);
            resources.ApplyResources(this.panel_Image, "panel_Image");
            this.panel_Image.Name = "panel_Image";
            // 
            // image_sameOpt
            // 
            resources.ApplyResources(this.image_sameOpt, "image_sameOpt");
            this.image_sameOpt.Name = "image_sameOpt";
            this.image_sameOpt.UseVisualStyleBackColor = true;
            // 
            // Image_StayTime
            // 
            resources.ApplyResources(this.Image_StayTime, "Image_StayTime");
            this.Image_StayTime.Name = "Image_StayTime";
            // 
            // Image_DisplayMode
            // 
            this.Image_DisplayMode.FormattingEnabled = true;
            this.Image_DisplayMode.Items.AddRange(new object[] {
            resources.GetString("Image_DisplayMode.Items"),
            resources.GetString("Image_DisplayMode.Items1"),
            resources.GetString("Image_DisplayMode.Items2")});
            resources.ApplyResources(this.Image_DisplayMode, "Image_DisplayMode");
            this.Image_DisplayMode.Name = "Image_DisplayMode";
            // 
            // label21
            // 
            resources.ApplyResources(this.label21, "label21");
            this.label21.Name = "label21";
            // 
            // label19
            // 
            resources.ApplyResources(this.label19, "label19");
            this.label19.Name = "label19";
            // 
            // Image_EffectTime
            // 
            resources.ApplyResources(this.Image_EffectTime, "Image_EffectTime");
            this.Image_EffectTime.Name = "Image_EffectTime";
            // 
            // label20
            // 
            resources.ApplyResources(this.label20, "label20");
            this.label20.Name = "label20";
            // 
            // Image_EffectName
            // 
            this.Image_EffectName.FormattingEnabled = true;
            resources.ApplyResources(this.Image_EffectName, "Image_EffectName");
            this.Image_EffectName.Name = "Image_EffectName";
            // 
            // label18
            // 
            resources.ApplyResources(this.label18, "label18");
            this.label18.Name = "label18";
            // 
            // label22
            // 
            resources.ApplyResources(this.label22, "label22");
            this.label22.Name = "label22";
            // 
            // Image_ClearEffectName
            // 
            this.Image_ClearEffectName.FormattingEnabled = true;
            resources.ApplyResources(this.Image_ClearEffectName, "Image_ClearEffectName");
            this.Image_ClearEffectName.Name = "Image_ClearEffectName";
            // 
            // Image_ClearEffectTime
            // 
            resources.ApplyResources(this.Image_ClearEffectTime, "Image_ClearEffectTime");
            this.Image_ClearEffectTime.Name = "Image_ClearEffectTime";
            // 
            // label23
            // 
            resources.ApplyResources(this.label23, "label23");
            this.label23.Name = "label23";
            // 
            // EffectTimer
            // 
            this.EffectTimer.Tick += new System.EventHandler(this.EffectTimer_Tick);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.PageList);
            this.panel1.Controls.Add(this.PageTool);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // PageList
            // 
            resources.ApplyResources(this.PageList, "PageList");
            this.PageList.ImageList = this.imageList1;
            this.PageList.Name = "PageList";
            this.PageList.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.PageList_AfterSelect);
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "img0001.png");
            this.imageList1.Images.SetKeyName(1, "img0002.png");
            this.imageList1.Images.SetKeyName(2, "img0003.png");
            this.imageList1.Images.SetKeyName(3, "img0010.png");
            this.imageList1.Images.SetKeyName(4, "img0011.png");
            this.imageList1.Images.SetKeyName(5, "img0012.png");
            this.imageList1.Images.SetKeyName(6, "img0013.png");
            this.imageList1.Images.SetKeyName(7, "img0015.png");
            this.imageList1.Images.SetKeyName(8, "img0009.png");
            this.imageList1.Images.SetKeyName(9, "img0006.png");
            this.imageList1.Images.SetKeyName(10, "weather.png");
            this.imageList1.Images.SetKeyName(11, "copybox.png");
            // 
            // PageTool
            // 
            resources.ApplyResources(this.PageTool, "PageTool");
            this.PageTool.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.PageTool.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.AddPage,
            this.AddPlay,
            this.btnCopyItem,
            this.btnPasteItem,
            this.btnRemoveItem,
            this.btnItemUp,
            this.btnItemDown});
            this.PageTool.Name = "PageTool";
            this.PageTool.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            // 
            // AddPage
            // 
            this.AddPage.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.AddPage.Image = ZjStr.bmpNewPage;
            resources.ApplyResources(this.AddPage, "AddPage");
            this.AddPage.Name = "AddPage";
            this.AddPage.Click += new System.EventHandler(this.AddPage_Click);
            // 
            // AddPlay
            // 
            this.AddPlay.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.AddPlay.Image = ZjStr.bmpNewItem;
            resources.ApplyResources(this.AddPlay, "AddPlay");
            this.AddPlay.Name = "AddPlay";
            this.AddPlay.Click += new System.EventHandler(this.AddPlay_Click);
            // 
            // btnCopyItem
            // 
            this.btnCopyItem.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.btnCopyItem, "btnCopyItem");
            this.btnCopyItem.Image = ZjStr.bmpCopy;
            this.btnCopyItem.Name = "btnCopyItem";
            this.btnCopyItem.Click += new System.EventHandler(this.btnCopyItem_Click);
            // 
            // btnPasteItem
            // 
            this.btnPasteItem.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.btnPasteItem, "btnPasteItem");
            this.btnPasteItem.Image = ZjStr.bmpPaste;
            this.btnPasteItem.Name = "btnPasteItem";
            this.btnPasteItem.Click += new System.EventHandler(this.btnPasteItem_Click);
            // 
            // btnRemoveItem
            // 
            this.btnRemoveItem.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnRemoveItem.Image = ZjStr.bmpDelete;
            resources.ApplyResources(this.btnRemoveItem, "btnRemoveItem");
            this.btnRemoveItem.Name = "btnRemoveItem";
            this.btnRemoveItem.Click += new System.EventHandler(this.RemovePlay_Click);
            // 
            // btnItemUp
            // 
            this.btnItemUp.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnItemUp.Image = ZjStr.bmpUp;
            resources.ApplyResources(this.btnItemUp, "btnItemUp");
            this.btnItemUp.Name = "btnItemUp";
            this.btnItemUp.Click += new System.EventHandler(this.btnItemUp_Click);
            // 
            // btnItemDown
            // 
            this.btnItemDown.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnItemDown.Image = ZjStr.bmpDown;
            resources.ApplyResources(this.btnItemDown, "btnItemDown");
            this.btnItemDown.Name = "btnItemDown";
            this.btnItemDown.Click += new System.EventHandler(this.btnItemDown_Click);
            // 
            // panel_VideoInput
            // 
            this.panel_VideoInput.Controls.Add(this.VideoDevice_List);
            this.panel_VideoInput.Controls.Add(this.btnAutoTune);
            this.panel_VideoInput.Controls.Add(this.cbbTvChannel);
            this.panel_VideoInput.Controls.Add(this.cbbAudioSrc);
            this.panel_VideoInput.Controls.Add(this.cbbVideoSrc);
            this.panel_VideoInput.Controls.Add(this.label26);
            this.panel_VideoInput.Controls.Add(this.label25);
            this.panel_VideoInput.Controls.Add(this.label28);
            this.panel_VideoInput.Controls.Add(this.label55);
            resources.ApplyResources(this.panel_VideoInput, "panel_VideoInput");
            this.panel_VideoInput.Name = "panel_VideoInput";
            // 
            // VideoDevice_List
            // 
            this.VideoDevice_List.FormattingEnabled = true;
            resources.ApplyResources(this.VideoDevice_List, "VideoDevice_List");
            this.VideoDevice_List.Name = "VideoDevice_List";
            this.VideoDevice_List.SelectedIndexChanged += new System.EventHandler(this.VideoDevice_List_SelectedIndexChanged);
            // 
            // btnAutoTune
            // 
            resources.ApplyResources(this.btnAutoTune, "btnAutoTune");
            this.btnAutoTune.Name = "btnAutoTune";
            this.btnAutoTune.UseVisualStyleBackColor = true;
            this.btnAutoTune.Click += new System.EventHandler(this.btnAutoTune_Click);
            // 
            // cbbTvChannel
            // 
            resources.ApplyResources(this.cbbTvChannel, "cbbTvChannel");
            this.cbbTvChannel.FormattingEnabled = true;
            this.cbbTvChannel.Name = "cbbTvChannel";
            this.cbbTvChannel.SelectedIndexChanged += new System.EventHandler(this.cbbTvChannel_SelectedIndexChanged);
            // 
            // cbbAudioSrc
            // 
            this.cbbAudioSrc.FormattingEnabled = true;
            resources.ApplyResources(this.cbbAudioSrc, "cbbAudioSrc");
            this.cbbAudioSrc.Name = "cbbAudioSrc";
            this.cbbAudioSrc.SelectedIndexChanged += new System.EventHandler(this.cbbAudioSrc_SelectedIndexChanged);
            // 
            // cbbVideoSrc
            // 
            this.cbbVideoSrc.FormattingEnabled = true;
            resources.ApplyResources(this.cbbVideoSrc, "cbbVideoSrc");
            this.cbbVideoSrc.Name = "cbbVideoSrc";
            this.cbbVideoSrc.SelectedIndexChanged += new System.EventHandler(this.cbbVideoSrc_SelectedIndexChanged);
            // 
            // label26
            // 
            resources.ApplyResources(this.label26, "label26");
            this.label26.Name = "label26";
            // 
            // label25
            // 
            resources.ApplyResources(this.label25, "label25");
            this.label25.Name = "label25";
            // 
            // label28
            // 
            resources.ApplyResources(this.label28, "label28");
            this.label28.Name = "label28";
            // 
            // label55
            // 
            resources.ApplyResources(this.label55, "label55");
            this.label55.Name = "label55";
            // 
            // panel_Word
            // 
            this.panel_Word.Controls.Add(this.Word_StayTime);
            this.panel_Word.Controls.Add(this.label29);
            this.panel_Word.Controls.Add(this.Word_EffectTime);
            this.panel_Word.Controls.Add(this.label30);
            this.panel_Word.Controls.Add(this.Word_EffectName);
            this.panel_Word.Controls.Add(this.label31);
            this.panel_Word.Controls.Add(this.fileNameButton1);
            resources.ApplyResources(this.panel_Word, "panel_Word");
            this.panel_Word.Name = "panel_Word";
            // 
            // Word_StayTime
            // 
            resources.ApplyResources(this.Word_StayTime, "Word_StayTime");
            this.Word_StayTime.Name = "Word_StayTime";
            // 
            // label29
            // 
            resources.ApplyResources(this.label29, "label29");
            this.label29.Name = "label29";
            // 
            // Word_EffectTime
            // 
            resources.ApplyResources(this.Word_EffectTime, "Word_EffectTime");
            this.Word_EffectTime.Name = "Word_EffectTime";
            // 
            // label30
            // 
            resources.ApplyResources(this.label30, "label30");
            this.label30.Name = "label30";
            // 
            // Word_EffectName
            // 
            this.Word_EffectName.FormattingEnabled = true;
            resources.ApplyResources(this.Word_EffectName, "Word_EffectName");
            this.Word_EffectName.Name = "Word_EffectName";
            // 
            // label31
            // 
            resources.ApplyResources(this.label31, "label31");
            this.label31.Name = "label31";
            // 
            // fileNameButton1
            // 
            this.fileNameButton1.Filter = null;
            resources.ApplyResources(this.fileNameButton1, "fileNameButton1");
            this.fileNameButton1.Name = "fileNameButton1";
            // 
            // panel_TimerCd
            // 
            this.panel_TimerCd.Controls.Add(this.Jishi_CaptionFont);
            this.panel_TimerCd.Controls.Add(this.jishi_Caption);
            this.panel_TimerCd.Controls.Add(this.label24);
            this.panel_TimerCd.Controls.Add(this.Timer_DjsFont);
            this.panel_TimerCd.Controls.Add(this.Timer_NoMinus);
            this.panel_TimerCd.Controls.Add(this.TimerDjs_DispSec);
            this.panel_TimerCd.Controls.Add(this.TimerDjs_DispMin);
            this.panel_TimerCd.Controls.Add(this.TimerDjs_DispHr);
            this.panel_TimerCd.Controls.Add(this.TimerDjs_SingleLine);
            this.panel_TimerCd.Controls.Add(this.TimerDjs_DispDay);
            this.panel_TimerCd.Controls.Add(this.Timer_DjsTime);
            this.panel_TimerCd.Controls.Add(this.Timer_DjsDate);
            this.panel_TimerCd.Controls.Add(this.label47);
            this.panel_TimerCd.Controls.Add(this.label46);
            resources.ApplyResources(this.panel_TimerCd, "panel_TimerCd");
            this.panel_TimerCd.Name = "panel_TimerCd";
            // 
            // Jishi_CaptionFont
            // 
            this.Jishi_CaptionFont.FontColor = System.Drawing.Color.White;
            this.Jishi_CaptionFont.FontText = "Arial,10";
            resources.ApplyResources(this.Jishi_CaptionFont, "Jishi_CaptionFont");
            this.Jishi_CaptionFont.Name = "Jishi_CaptionFont";
            this.Jishi_CaptionFont.UseVisualStyleBackColor = true;
            // 
            // jishi_Caption
            // 
            resources.ApplyResources(this.jishi_Caption, "jishi_Caption");
            this.jishi_Caption.Name = "jishi_Caption";
            this.jishi_Caption.TextChanged += new System.EventHandler(this.Timer_Caption_TextChanged);
            // 
            // label24
            // 
            resources.ApplyResources(this.label24, "label24");
            this.label24.Name = "label24";
            // 
            // Timer_DjsFont
            // 
            this.Timer_DjsFont.FontColor = System.Drawing.Color.White;
            this.Timer_DjsFont.FontText = "Arial,10";
            resources.ApplyResources(this.Timer_DjsFont, "Timer_DjsFont");
            this.Timer_DjsFont.Name = "Timer_DjsFont";
            this.Timer_DjsFont.UseVisualStyleBackColor = true;
            // 
            // Timer_NoMinus
            // 
            resources.ApplyResources(this.Timer_NoMinus, "Timer_NoMinus");
            this.Timer_NoMinus.Name = "Timer_NoMinus";
            this.Timer_NoMinus.UseVisualStyleBackColor = true;
            // 
            // TimerDjs_DispSec
            // 
            resources.ApplyResources(this.TimerDjs_DispSec, "TimerDjs_DispSec");
            this.TimerDjs_DispSec.Name = "TimerDjs_DispSec";
            this.TimerDjs_DispSec.UseVisualStyleBackColor = true;
            // 
            // TimerDjs_DispMin
            // 
            resources.ApplyResources(this.TimerDjs_DispMin, "TimerDjs_DispMin");
            this.TimerDjs_DispMin.Name = "TimerDjs_DispMin";
            this.TimerDjs_DispMin.UseVisualStyleBackColor = true;
            // 
            // TimerDjs_DispHr
            // 
            resources.ApplyResources(this.TimerDjs_DispHr, "TimerDjs_DispHr");
            this.TimerDjs_DispHr.Name = "TimerDjs_DispHr";
            this.TimerDjs_DispHr.UseVisualStyleBackColor = true;
            // 
            // TimerDjs_SingleLine
            // 
            resources.ApplyResources(this.TimerDjs_SingleLine, "TimerDjs_SingleLine");
            this.TimerDjs_SingleLine.Name = "TimerDjs_SingleLine";
            this.TimerDjs_SingleLine.UseVisualStyleBackColor = true;
            // 
            // TimerDjs_DispDay
            // 
            resources.ApplyResources(this.TimerDjs_DispDay, "TimerDjs_DispDay");
            this.TimerDjs_DispDay.Name = "TimerDjs_DispDay";
            this.TimerDjs_DispDay.UseVisualStyleBackColor = true;
            // 
            // Timer_DjsTime
            // 
            this.Timer_DjsTime.Format = System.Windows.Forms.DateTimePickerFormat.Time;
            resources.ApplyResources(this.Timer_DjsTime, "Timer_DjsTime");
            this.Timer_DjsTime.Name = "Timer_DjsTime";
            this.Timer_DjsTime.ShowUpDown = true;
            this.Timer_DjsTime.ValueChanged += new System.EventHandler(this.Timer_DjsDate_ValueChanged);
            // 
            // Timer_DjsDate
            // 
            resources.ApplyResources(this.Timer_DjsDate, "Timer_DjsDate");
            this.Timer_DjsDate.Name = "Timer_DjsDate";
            this.Timer_DjsDate.ValueChanged += new System.EventHandler(this.Timer_DjsDate_ValueChanged);
            // 
            // label47
            // 
            resources.ApplyResources(this.label47, "label47");
            this.label47.Name = "label47";
            // 
            // label46
            // 
            resources.ApplyResources(this.label46, "label46");
            this.label46.Name = "label46";
            // 
            // panel_TimerA
            // 
            this.panel_TimerA.Controls.Add(this.Timer_ClockStyle);
            this.panel_TimerA.Controls.Add(this.Timer_MarksNum);
            this.panel_TimerA.Controls.Add(this.label48);
            this.panel_TimerA.Controls.Add(this.Timer_WeekFont);
            this.panel_TimerA.Controls.Add(this.TimerA_DispWk);
            this.panel_TimerA.Controls.Add(this.Timer_DateFont);
            this.panel_TimerA.Controls.Add(this.Timer_ShowCDate);
            this.panel_TimerA.Controls.Add(this.Timer_ShowDate);
            this.panel_TimerA.Controls.Add(this.Timer_colSecHand);
            this.panel_TimerA.Controls.Add(this.Timer_colMinHand);
            this.panel_TimerA.Controls.Add(this.Timer_colHrHand);
            this.panel_TimerA.Controls.Add(this.label45);
            this.panel_TimerA.Controls.Add(this.label44);
            this.panel_TimerA.Controls.Add(this.label43);
            this.panel_TimerA.Controls.Add(this.Timer_HrMkFont);
            this.panel_TimerA.Controls.Add(this.label42);
            this.panel_TimerA.Controls.Add(this.Timer_MinStyle);
            this.panel_TimerA.Controls.Add(this.label38);
            this.panel_TimerA.Controls.Add(this.Timer_MinYSize);
            this.panel_TimerA.Controls.Add(this.Timer_MinXSize);
            this.panel_TimerA.Controls.Add(this.label39);
            this.panel_TimerA.Controls.Add(this.label40);
            this.panel_TimerA.Controls.Add(this.Timer_colMin);
            this.panel_TimerA.Controls.Add(this.label41);
            this.panel_TimerA.Controls.Add(this.Timer_HrStyle);
            this.panel_TimerA.Controls.Add(this.label37);
            this.panel_TimerA.Controls.Add(this.Timer_HrYSize);
            this.panel_TimerA.Controls.Add(this.Timer_HrXSize);
            this.panel_TimerA.Controls.Add(this.label36);
            this.panel_TimerA.Controls.Add(this.label35);
            this.panel_TimerA.Controls.Add(this.Timer_colHr);
            this.panel_TimerA.Controls.Add(this.label34);
            resources.ApplyResources(this.panel_TimerA, "panel_TimerA");
            this.panel_TimerA.Name = "panel_TimerA";
            // 
            // Timer_ClockStyle
            // 
            this.Timer_ClockStyle.FormattingEnabled = true;
            resources.ApplyResources(this.Timer_ClockStyle, "Timer_ClockStyle");
            this.Timer_ClockStyle.Name = "Timer_ClockStyle";
            // 
            // Timer_MarksNum
            // 
            this.Timer_MarksNum.FormattingEnabled = true;
            resources.ApplyResources(this.Timer_MarksNum, "Timer_MarksNum");
            this.Timer_MarksNum.Name = "Timer_MarksNum";
            // 
            // label48
            // 
            resources.ApplyResources(this.label48, "label48");
            this.label48.Name = "label48";
            // 
            // Timer_WeekFont
            // 
            this.Timer_WeekFont.FontColor = System.Drawing.Color.White;
            this.Timer_WeekFont.FontText = "Arial,10";
            resources.ApplyResources(this.Timer_WeekFont, "Timer_WeekFont");
            this.Timer_WeekFont.Name = "Timer_WeekFont";
            this.Timer_WeekFont.UseVisualStyleBackColor = true;
            // 
            // TimerA_DispWk
            // 
            resources.ApplyResources(this.TimerA_DispWk, "TimerA_DispWk");
            this.TimerA_DispWk.Name = "TimerA_DispWk";
            this.TimerA_DispWk.UseVisualStyleBackColor = true;
            // 
            // Timer_DateFont
            // 
            this.Timer_DateFont.FontColor = System.Drawing.Color.White;
            this.Timer_DateFont.FontText = "Arial,10";
            resources.ApplyResources(this.Timer_DateFont, "Timer_DateFont");
            this.Timer_DateFont.Name = "Timer_DateFont";
            this.Timer_DateFont.UseVisualStyleBackColor = true;
            // 
            // Timer_ShowCDate
            // 
            resources.ApplyResources(this.Timer_ShowCDate, "Timer_ShowCDate");
            this.Timer_ShowCDate.Name = "Timer_ShowCDate";
            this.Timer_ShowCDate.UseVisualStyleBackColor = true;
            // 
            // Timer_ShowDate
            // 
            resources.ApplyResources(this.Timer_ShowDate, "Timer_ShowDate");
            this.Timer_ShowDate.Name = "Timer_ShowDate";
            this.Timer_ShowDate.UseVisualStyleBackColor = true;
            // 
            // Timer_colSecHand
            // 
            this.Timer_colSecHand.Automatic = "Умолчание";
            this.Timer_colSecHand.Color = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            resources.ApplyResources(this.Timer_colSecHand, "Timer_colSecHand");
            this.Timer_colSecHand.MoreColors = "Больше цветов...";
            this.Timer_colSecHand.Name = "Timer_colSecHand";
            this.Timer_colSecHand.UseVisualStyleBackColor = true;
            // 
            // Timer_colMinHand
            // 
            this.Timer_colMinHand.Automatic = "Умолчание";
            this.Timer_colMinHand.Color = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            resources.ApplyResources(this.Timer_colMinHand, "Timer_colMinHand");
            this.Timer_colMinHand.MoreColors = "Больше цветов...";
            this.Timer_colMinHand.Name = "Timer_colMinHand";
            this.Timer_colMinHand.UseVisualStyleBackColor = true;
            // 
            // Timer_colHrHand
            // 
            this.Timer_colHrHand.Automatic = "Умолчание";
            this.Timer_colHrHand.Color = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            resources.ApplyResources(this.Timer_colHrHand, "Timer_colHrHand");
            this.Timer_colHrHand.MoreColors = "Больше цветов...";
            this.Timer_colHrHand.Name = "Timer_colHrHand";
            this.Timer_colHrHand.UseVisualStyleBackColor = true;
            // 
            // label45
            // 
            resources.ApplyResources(this.label45, "label45");
            this.label45.Name = "label45";
            // 
            // label44
            // 
            resources.ApplyResources(this.label44, "label44");
            this.label44.Name = "label44";
            // 
            // label43
            // 
            resources.ApplyResources(this.label43, "label43");
            this.label43.Name = "label43";
            // 
            // Timer_HrMkFont
            // 
            this.Timer_HrMkFont.FontColor = System.Drawing.Color.White;
            this.Timer_HrMkFont.FontText = "Arial,10";
            resources.ApplyResources(this.Timer_HrMkFont, "Timer_HrMkFont");
            this.Timer_HrMkFont.Name = "Timer_HrMkFont";
            this.Timer_HrMkFont.UseVisualStyleBackColor = true;
            // 
            // label42
            // 
            resources.ApplyResources(this.label42, "label42");
            this.label42.Name = "label42";
            // 
            // Timer_MinStyle
            // 
            this.Timer_MinStyle.FormattingEnabled = true;
            resources.ApplyResources(this.Timer_MinStyle, "Timer_MinStyle");
            this.Timer_MinStyle.Name = "Timer_MinStyle";
            // 
            // label38
            // 
            resources.ApplyResources(this.label38, "label38");
            this.label38.Name = "label38";
            // 
            // Timer_MinYSize
            // 
            resources.ApplyResources(this.Timer_MinYSize, "Timer_MinYSize");
            this.Timer_MinYSize.Name = "Timer_MinYSize";
            // 
            // Timer_MinXSize
            // 
            resources.ApplyResources(this.Timer_MinXSize, "Timer_MinXSize");
            this.Timer_MinXSize.Name = "Timer_MinXSize";
            // 
            // label39
            // 
            resources.ApplyResources(this.label39, "label39");
            this.label39.Name = "label39";
            // 
            // label40
            // 
            resources.ApplyResources(this.label40, "label40");
            this.label40.Name = "label40";
            // 
            // Timer_colMin
            // 
            this.Timer_colMin.Automatic = "Умолчание";
            this.Timer_colMin.Color = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            resources.ApplyResources(this.Timer_colMin, "Timer_colMin");
            this.Timer_colMin.MoreColors = "Больше цветов...";
            this.Timer_colMin.Name = "Timer_colMin";
            this.Timer_colMin.UseVisualStyleBackColor = true;
            // 
            // label41
            // 
            resources.ApplyResources(this.label41, "label41");
            this.label41.Name = "label41";
            // 
            // Timer_HrStyle
            // 
            this.Timer_HrStyle.FormattingEnabled = true;
            resources.ApplyResources(this.Timer_HrStyle, "Timer_HrStyle");
            this.Timer_HrStyle.Name = "Timer_HrStyle";
            // 
            // label37
            // 
            resources.ApplyResources(this.label37, "label37");
            this.label37.Name = "label37";
            // 
            // Timer_HrYSize
            // 
            resources.ApplyResources(this.Timer_HrYSize, "Timer_HrYSize");
            this.Timer_HrYSize.Name = "Timer_HrYSize";
            // 
            // Timer_HrXSize
            // 
            resources.ApplyResources(this.Timer_HrXSize, "Timer_HrXSize");
            this.Timer_HrXSize.Name = "Timer_HrXSize";
            // 
            // label36
            // 
            resources.ApplyResources(this.label36, "label36");
            this.label36.Name = "label36";
            // 
            // label35
            // 
            resources.ApplyResources(this.label35, "label35");
            this.label35.Name = "label35";
            // 
            // Timer_colHr
            // 
            this.Timer_colHr.Automatic = "Умолчание";
            this.Timer_colHr.Color = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            resources.ApplyResources(this.Timer_colHr, "Timer_colHr");
            this.Timer_colHr.MoreColors = "Больше цветов...";
            this.Timer_colHr.Name = "Timer_colHr";
            this.Timer_colHr.UseVisualStyleBackColor = true;
            // 
            // label34
            // 
            resources.ApplyResources(this.label34, "label34");
            this.label34.Name = "label34";
            // 
            // panel_TimerD
            // 
            this.panel_TimerD.Controls.Add(this.Timer_DispPm);
            this.panel_TimerD.Controls.Add(this.Timer_DispWk);
            this.panel_TimerD.Controls.Add(this.Timer_Disp0);
            this.panel_TimerD.Controls.Add(this.Timer_IsNormalTimeFormat);
            this.panel_TimerD.Controls.Add(this.btnSetZzsj);
            this.panel_TimerD.Controls.Add(this.Timer_zzsj);
            this.panel_TimerD.Controls.Add(this.Timer_ClockFont);
            this.panel_TimerD.Controls.Add(this.label33);
            this.panel_TimerD.Controls.Add(this.Timer_DispSec);
            this.panel_TimerD.Controls.Add(this.Timer_DispMin);
            this.panel_TimerD.Controls.Add(this.Timer_DispHr);
            this.panel_TimerD.Controls.Add(this.Timer_DispDay);
            this.panel_TimerD.Controls.Add(this.Timer_DispMon);
            this.panel_TimerD.Controls.Add(this.Timer_DispYear);
            this.panel_TimerD.Controls.Add(this.Timer_SingleLine);
            this.panel_TimerD.Controls.Add(this.Timer_Year2char);
            this.panel_TimerD.Controls.Add(this.Timer_TwelveHour);
            this.panel_TimerD.Controls.Add(this.Timer_DispCDay);
            this.panel_TimerD.Controls.Add(this.Timer_DispCMon);
            this.panel_TimerD.Controls.Add(this.Timer_DispCYear);
            resources.ApplyResources(this.panel_TimerD, "panel_TimerD");
            this.panel_TimerD.Name = "panel_TimerD";
            // 
            // Timer_DispPm
            // 
            resources.ApplyResources(this.Timer_DispPm, "Timer_DispPm");
            this.Timer_DispPm.Name = "Timer_DispPm";
            this.Timer_DispPm.UseVisualStyleBackColor = true;
            // 
            // Timer_DispWk
            // 
            resources.ApplyResources(this.Timer_DispWk, "Timer_DispWk");
            this.Timer_DispWk.Name = "Timer_DispWk";
            this.Timer_DispWk.UseVisualStyleBackColor = true;
            // 
            // Timer_Disp0
            // 
            resources.ApplyResources(this.Timer_Disp0, "Timer_Disp0");
            this.Timer_Disp0.Name = "Timer_Disp0";
            this.Timer_Disp0.UseVisualStyleBackColor = true;
            // 
            // Timer_IsNormalTimeFormat
            // 
            resources.ApplyResources(this.Timer_IsNormalTimeFormat, "Timer_IsNormalTimeFormat");
            this.Timer_IsNormalTimeFormat.Name = "Timer_IsNormalTimeFormat";
            this.Timer_IsNormalTimeFormat.UseVisualStyleBackColor = true;
            // 
            // btnSetZzsj
            // 
            resources.ApplyResources(this.btnSetZzsj, "btnSetZzsj");
            this.btnSetZzsj.Name = "btnSetZzsj";
            this.btnSetZzsj.UseVisualStyleBackColor = true;
            this.btnSetZzsj.Click += new System.EventHandler(this.btnSetZzsj_Click);
            // 
            // Timer_zzsj
            // 
            resources.ApplyResources(this.Timer_zzsj, "Timer_zzsj");
            this.Timer_zzsj.Name = "Timer_zzsj";
            this.Timer_zzsj.UseVisualStyleBackColor = true;
            // 
            // Timer_ClockFont
            // 
            this.Timer_ClockFont.FontText = null;
            resources.ApplyResources(this.Timer_ClockFont, "Timer_ClockFont");
            this.Timer_ClockFont.Name = "Timer_ClockFont";
            // 
            // label33
            // 
            resources.ApplyResources(this.label33, "label33");
            this.label33.Name = "label33";
            // 
            // Timer_DispSec
            // 
            resources.ApplyResources(this.Timer_DispSec, "Timer_DispSec");
            this.Timer_DispSec.Name = "Timer_DispSec";
            this.Timer_DispSec.UseVisualStyleBackColor = true;
            // 
            // Timer_DispMin
            // 
            resources.ApplyResources(this.Timer_DispMin, "Timer_DispMin");
            this.Timer_DispMin.Name = "Timer_DispMin";
            this.Timer_DispMin.UseVisualStyleBackColor = true;
            // 
            // Timer_DispHr
            // 
            resources.ApplyResources(this.Timer_DispHr, "Timer_DispHr");
            this.Timer_DispHr.Name = "Timer_DispHr";
            this.Timer_DispHr.UseVisualStyleBackColor = true;
            // 
            // Timer_DispDay
            // 
            resources.ApplyResources(this.Timer_DispDay, "Timer_DispDay");
            this.Timer_DispDay.Name = "Timer_DispDay";
            this.Timer_DispDay.UseVisualStyleBackColor = true;
            // 
            // Timer_DispMon
            // 
            resources.ApplyResources(this.Timer_DispMon, "Timer_DispMon");
            this.Timer_DispMon.Name = "Timer_DispMon";
            this.Timer_DispMon.UseVisualStyleBackColor = true;
            // 
            // Timer_DispYear
            // 
            resources.ApplyResources(this.Timer_DispYear, "Timer_DispYear");
            this.Timer_DispYear.Name = "Timer_DispYear";
            this.Timer_DispYear.UseVisualStyleBackColor = true;
            // 
            // Timer_SingleLine
            // 
            resources.ApplyResources(this.Timer_SingleLine, "Timer_SingleLine");
            this.Timer_SingleLine.Name = "Timer_SingleLine";
            this.Timer_SingleLine.UseVisualStyleBackColor = true;
            // 
            // Timer_Year2char
            // 
            resources.ApplyResources(this.Timer_Year2char, "Timer_Year2char");
            this.Timer_Year2char.Name = "Timer_Year2char";
            this.Timer_Year2char.UseVisualStyleBackColor = true;
            // 
            // Timer_TwelveHour
            // 
            resources.ApplyResources(this.Timer_TwelveHour, "Timer_TwelveHour");
            this.Timer_TwelveHour.Name = "Timer_TwelveHour";
            this.Timer_TwelveHour.UseVisualStyleBackColor = true;
            // 
            // Timer_DispCDay
            // 
            resources.ApplyResources(this.Timer_DispCDay, "Timer_DispCDay");
            this.Timer_DispCDay.Name = "Timer_DispCDay";
            this.Timer_DispCDay.UseVisualStyleBackColor = true;
            // 
            // Timer_DispCMon
            // 
            resources.ApplyResources(this.Timer_DispCMon, "Timer_DispCMon");
            this.Timer_DispCMon.Name = "Timer_DispCMon";
            this.Timer_DispCMon.UseVisualStyleBackColor = true;
            // 
            // Timer_DispCYear
            // 
            resources.ApplyResources(this.Timer_DispCYear, "Timer_DispCYear");
            this.Timer_DispCYear.Name = "Timer_DispCYear";
            this.Timer_DispCYear.UseVisualStyleBackColor = true;
            // 
            // panel_Timer
            // 
            this.panel_Timer.Controls.Add(this.Timer_ShowMode);
            this.panel_Timer.Controls.Add(this.Timer_CaptionFont);
            this.panel_Timer.Controls.Add(this.Timer_Caption);
            this.panel_Timer.Controls.Add(this.Timer_TimerOffset);
            this.panel_Timer.Controls.Add(this.label32);
            this.panel_Timer.Controls.Add(this.label49);
            this.panel_Timer.Controls.Add(this.label50);
            this.panel_Timer.Controls.Add(this.label51);
            resources.ApplyResources(this.panel_Timer, "panel_Timer");
            this.panel_Timer.Name = "panel_Timer";
            // 
            // Timer_ShowMode
            // 
            this.Timer_ShowMode.FormattingEnabled = true;
            resources.ApplyResources(this.Timer_ShowMode, "Timer_ShowMode");
            this.Timer_ShowMode.Name = "Timer_ShowMode";
            this.Timer_ShowMode.SelectedIndexChanged += new System.EventHandler(this.Timer_ShowMode_SelectedIndexChanged);
            // 
            // Timer_CaptionFont
            // 
            this.Timer_CaptionFont.FontColor = System.Drawing.Color.White;
            this.Timer_CaptionFont.FontText = "Arial,10";
            resources.ApplyResources(this.Timer_CaptionFont, "Timer_CaptionFont");
            this.Timer_CaptionFont.Name = "Timer_CaptionFont";
            this.Timer_CaptionFont.UseVisualStyleBackColor = true;
            // 
            // Timer_Caption
            // 
            resources.ApplyResources(this.Timer_Caption, "Timer_Caption");
            this.Timer_Caption.Name = "Timer_Caption";
            this.Timer_Caption.TextChanged += new System.EventHandler(this.Timer_Caption_TextChanged);
            // 
            // Timer_TimerOffset
            // 
            resources.ApplyResources(this.Timer_TimerOffset, "Timer_TimerOffset");
            this.Timer_TimerOffset.Maximum = new decimal(new int[] {
            13,
            0,
            0,
            0});
            this.Timer_TimerOffset.Minimum = new decimal(new int[] {
            12,
            0,
            0,
            -2147483648});
            this.Timer_TimerOffset.Name = "Timer_TimerOffset";
            // 
            // label32
            // 
            resources.ApplyResources(this.label32, "label32");
            this.label32.Name = "label32";
            // 
            // label49
            // 
            resources.ApplyResources(this.label49, "label49");
            this.label49.Name = "label49";
            // 
            // label50
            // 
            resources.ApplyResources(this.label50, "label50");
            this.label50.Name = "label50";
            // 
            // label51
            // 
            resources.ApplyResources(this.label51, "label51");
            this.label51.Name = "label51";
            // 
            // panel_DVD
            // 
            this.panel_DVD.Controls.Add(this.label16);
            resources.ApplyResources(this.panel_DVD, "panel_DVD");
            this.panel_DVD.Name = "panel_DVD";
            // 
            // label16
            // 
            resources.ApplyResources(this.label16, "label16");
            this.label16.Name = "label16";
            // 
            // timerSchedule
            // 
            this.timerSchedule.Interval = 1000;
            this.timerSchedule.Tick += new System.EventHandler(this.timerSchedule_Tick);
            // 
            // panel_MediaFile
            // 
            this.panel_MediaFile.Controls.Add(this.vd_loop);
            this.panel_MediaFile.Controls.Add(this.label86);
            this.panel_MediaFile.Controls.Add(this.vd_Mute);
            this.panel_MediaFile.Controls.Add(this.button3);
            this.panel_MediaFile.Controls.Add(this.btnSetEndPos);
            this.panel_MediaFile.Controls.Add(this.lblVideoPlaySec);
            this.panel_MediaFile.Controls.Add(this.btnSetStartPos);
            this.panel_MediaFile.Controls.Add(this.label54);
            this.panel_MediaFile.Controls.Add(this.trc_CurrentPos);
            this.panel_MediaFile.Controls.Add(this.lbl_sCurrentpos);
            this.panel_MediaFile.Controls.Add(this.label53);
            this.panel_MediaFile.Controls.Add(this.label27);
            this.panel_MediaFile.Controls.Add(this.lbl_videolen);
            resources.ApplyResources(this.panel_MediaFile, "panel_MediaFile");
            this.panel_MediaFile.Name = "panel_MediaFile";
            // 
            // vd_loop
            // 
            resources.ApplyResources(this.vd_loop, "vd_loop");
            this.vd_loop.Name = "vd_loop";
            // 
            // label86
            // 
            resources.ApplyResources(this.label86, "label86");
            this.label86.Name = "label86";
            // 
            // vd_Mute
            // 
            resources.ApplyResources(this.vd_Mute, "vd_Mute");
            this.vd_Mute.Name = "vd_Mute";
            this.vd_Mute.UseVisualStyleBackColor = true;
            // 
            // button3
            // 
            resources.ApplyResources(this.button3, "button3");
            this.button3.Name = "button3";
            this.toolTip1.SetToolTip(this.button3, resources.GetString("button3.ToolTip"));
            this.button3.UseVisualStyleBackColor = true;
            this.button3.Click += new System.EventHandler(this.button3_Click);
            // 
            // btnSetEndPos
            // 
            resources.ApplyResources(this.btnSetEndPos, "btnSetEndPos");
            this.btnSetEndPos.Name = "btnSetEndPos";
            this.toolTip1.SetToolTip(this.btnSetEndPos, resources.GetString("btnSetEndPos.ToolTip"));
            this.btnSetEndPos.UseVisualStyleBackColor = true;
            this.btnSetEndPos.Click += new System.EventHandler(this.btnSetEndPos_Click);
            // 
            // lblVideoPlaySec
            // 
            resources.ApplyResources(this.lblVideoPlaySec, "lblVideoPlaySec");
            this.lblVideoPlaySec.Name = "lblVideoPlaySec";
            // 
            // btnSetStartPos
            // 
            resources.ApplyResources(this.btnSetStartPos, "btnSetStartPos");
            this.btnSetStartPos.Name = "btnSetStartPos";
            this.toolTip1.SetToolTip(this.btnSetStartPos, resources.GetString("btnSetStartPos.ToolTip"));
            this.btnSetStartPos.UseVisualStyleBackColor = true;
            this.btnSetStartPos.Click += new System.EventHandler(this.btnSetStartPos_Click);
            // 
            // label54
            // 
            resources.ApplyResources(this.label54, "label54");
            this.label54.Name = "label54";
            // 
            // trc_CurrentPos
            // 
            resources.ApplyResources(this.trc_CurrentPos, "trc_CurrentPos");
            this.trc_CurrentPos.Maximum = 100;
            this.trc_CurrentPos.Name = "trc_CurrentPos";
            this.trc_CurrentPos.TickFrequency = 0;
            this.trc_CurrentPos.TickStyle = System.Windows.Forms.TickStyle.None;
            this.trc_CurrentPos.Scroll += new System.EventHandler(this.trc_CurrentPos_Scroll);
            this.trc_CurrentPos.MouseDown += new System.Windows.Forms.MouseEventHandler(this.trc_CurrentPos_MouseDown);
            this.trc_CurrentPos.MouseUp += new System.Windows.Forms.MouseEventHandler(this.trc_CurrentPos_MouseUp);
            // 
            // lbl_sCurrentpos
            // 
            resources.ApplyResources(this.lbl_sCurrentpos, "lbl_sCurrentpos");
            this.lbl_sCurrentpos.Name = "lbl_sCurrentpos";
            // 
            // label53
            // 
            resources.ApplyResources(this.label53, "label53");
            this.label53.Name = "label53";
            // 
            // label27
            // 
            resources.ApplyResources(this.label27, "label27");
            this.label27.Name = "label27";
            // 
            // lbl_videolen
            // 
            resources.ApplyResources(this.lbl_videolen, "lbl_videolen");
            this.lbl_videolen.Name = "lbl_videolen";
            // 
            // label83
            // 
            resources.ApplyResources(this.label83, "label83");
            this.label83.Name = "label83";
            this.toolTip1.SetToolTip(this.label83, resources.GetString("label83.ToolTip"));
            // 
            // label82
            // 
            resources.ApplyResources(this.label82, "label82");
            this.label82.Name = "label82";
            this.toolTip1.SetToolTip(this.label82, resources.GetString("label82.ToolTip"));
            // 
            // btnCBGetOtherWnd
            // 
            resources.ApplyResources(this.btnCBGetOtherWnd, "btnCBGetOtherWnd");
            this.btnCBGetOtherWnd.Name = "btnCBGetOtherWnd";
            this.toolTip1.SetToolTip(this.btnCBGetOtherWnd, resources.GetString("btnCBGetOtherWnd.ToolTip"));
            this.btnCBGetOtherWnd.UseVisualStyleBackColor = true;
            this.btnCBGetOtherWnd.Click += new System.EventHandler(this.btnCBGetOtherWnd_Click);
            // 
            // label80
            // 
            resources.ApplyResources(this.label80, "label80");
            this.label80.Name = "label80";
            this.toolTip1.SetToolTip(this.label80, resources.GetString("label80.ToolTip"));
            // 
            // label79
            // 
            resources.ApplyResources(this.label79, "label79");
            this.label79.Name = "label79";
            this.toolTip1.SetToolTip(this.label79, resources.GetString("label79.ToolTip"));
            // 
            // nud_Speed
            // 
            resources.ApplyResources(this.nud_Speed, "nud_Speed");
            this.nud_Speed.Maximum = new decimal(new int[] {
            5000,
            0,
            0,
            0});
            this.nud_Speed.Name = "nud_Speed";
            this.toolTip1.SetToolTip(this.nud_Speed, resources.GetString("nud_Speed.ToolTip"));
            this.nud_Speed.Value = new decimal(new int[] {
            500,
            0,
            0,
            0});
            this.nud_Speed.ValueChanged += new System.EventHandler(this.nud_tmLeft_ValueChanged);
            // 
            // label60
            // 
            resources.ApplyResources(this.label60, "label60");
            this.label60.Name = "label60";
            this.toolTip1.SetToolTip(this.label60, resources.GetString("label60.ToolTip"));
            // 
            // btnTestClose
            // 
            resources.ApplyResources(this.btnTestClose, "btnTestClose");
            this.btnTestClose.Name = "btnTestClose";
            this.toolTip1.SetToolTip(this.btnTestClose, resources.GetString("btnTestClose.ToolTip"));
            this.btnTestClose.UseVisualStyleBackColor = true;
            this.btnTestClose.Click += new System.EventHandler(this.btnTestClose_Click);
            // 
            // chk_FullScreen
            // 
            resources.ApplyResources(this.chk_FullScreen, "chk_FullScreen");
            this.chk_FullScreen.Name = "chk_FullScreen";
            this.toolTip1.SetToolTip(this.chk_FullScreen, resources.GetString("chk_FullScreen.ToolTip"));
            this.chk_FullScreen.UseVisualStyleBackColor = true;
            this.chk_FullScreen.CheckedChanged += new System.EventHandler(this.chk_LtHLine_CheckedChanged);
            // 
            // cbb_iMonitor
            // 
            this.cbb_iMonitor.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbb_iMonitor.FormattingEnabled = true;
            resources.ApplyResources(this.cbb_iMonitor, "cbb_iMonitor");
            this.cbb_iMonitor.Name = "cbb_iMonitor";
            this.toolTip1.SetToolTip(this.cbb_iMonitor, resources.GetString("cbb_iMonitor.ToolTip"));
            this.cbb_iMonitor.SelectedIndexChanged += new System.EventHandler(this.cbb_GrayLevel_SelectedIndexChanged);
            // 
            // lblDisplay
            // 
            resources.ApplyResources(this.lblDisplay, "lblDisplay");
            this.lblDisplay.Name = "lblDisplay";
            this.toolTip1.SetToolTip(this.lblDisplay, resources.GetString("lblDisplay.ToolTip"));
            this.lblDisplay.DoubleClick += new System.EventHandler(this.lblDisplay_DoubleClick);
            this.lblDisplay.Click += new System.EventHandler(this.lblDisplay_Click);
            // 
            // label58
            // 
            resources.ApplyResources(this.label58, "label58");
            this.label58.Name = "label58";
            this.toolTip1.SetToolTip(this.label58, resources.GetString("label58.ToolTip"));
            // 
            // btnColorTest
            // 
            resources.ApplyResources(this.btnColorTest, "btnColorTest");
            this.btnColorTest.Name = "btnColorTest";
            this.toolTip1.SetToolTip(this.btnColorTest, resources.GetString("btnColorTest.ToolTip"));
            this.btnColorTest.UseVisualStyleBackColor = true;
            this.btnColorTest.Click += new System.EventHandler(this.btnColorTest_Click);
            // 
            // nud_tlSpace
            // 
            resources.ApplyResources(this.nud_tlSpace, "nud_tlSpace");
            this.nud_tlSpace.Maximum = new decimal(new int[] {
            64,
            0,
            0,
            0});
            this.nud_tlSpace.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nud_tlSpace.Name = "nud_tlSpace";
            this.toolTip1.SetToolTip(this.nud_tlSpace, resources.GetString("nud_tlSpace.ToolTip"));
            this.nud_tlSpace.Value = new decimal(new int[] {
            8,
            0,
            0,
            0});
            this.nud_tlSpace.ValueChanged += new System.EventHandler(this.nud_tmLeft_ValueChanged);
            // 
            // chk_LtRLine
            // 
            resources.ApplyResources(this.chk_LtRLine, "chk_LtRLine");
            this.chk_LtRLine.Name = "chk_LtRLine";
            this.toolTip1.SetToolTip(this.chk_LtRLine, resources.GetString("chk_LtRLine.ToolTip"));
            this.chk_LtRLine.UseVisualStyleBackColor = true;
            this.chk_LtRLine.CheckedChanged += new System.EventHandler(this.chk_LtHLine_CheckedChanged);
            // 
            // chk_LtLLine
            // 
            resources.ApplyResources(this.chk_LtLLine, "chk_LtLLine");
            this.chk_LtLLine.Name = "chk_LtLLine";
            this.toolTip1.SetToolTip(this.chk_LtLLine, resources.GetString("chk_LtLLine.ToolTip"));
            this.chk_LtLLine.UseVisualStyleBackColor = true;
            this.chk_LtLLine.CheckedChanged += new System.EventHandler(this.chk_LtHLine_CheckedChanged);
            // 
            // chk_LtVLine
            // 
            resources.ApplyResources(this.chk_LtVLine, "chk_LtVLine");
            this.chk_LtVLine.Checked = true;
            this.chk_LtVLine.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chk_LtVLine.Name = "chk_LtVLine";
            this.toolTip1.SetToolTip(this.chk_LtVLine, resources.GetString("chk_LtVLine.ToolTip"));
            this.chk_LtVLine.UseVisualStyleBackColor = true;
            this.chk_LtVLine.CheckedChanged += new System.EventHandler(this.chk_LtHLine_CheckedChanged);
            // 
            // chk_LtHLine
            // 
            resources.ApplyResources(this.chk_LtHLine, "chk_LtHLine");
            this.chk_LtHLine.Checked = true;
            this.chk_LtHLine.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chk_LtHLine.Name = "chk_LtHLine";
            this.toolTip1.SetToolTip(this.chk_LtHLine, resources.GetString("chk_LtHLine.ToolTip"));
            this.chk_LtHLine.UseVisualStyleBackColor = true;
            this.chk_LtHLine.CheckedChanged += new System.EventHandler(this.chk_LtHLine_CheckedChanged);
            // 
            // btnLineTest
            // 
            resources.ApplyResources(this.btnLineTest, "btnLineTest");
            this.btnLineTest.Name = "btnLineTest";
            this.toolTip1.SetToolTip(this.btnLineTest, resources.GetString("btnLineTest.ToolTip"));
            this.btnLineTest.UseVisualStyleBackColor = true;
            this.btnLineTest.Click += new System.EventHandler(this.btnLineTest_Click);
            // 
            // chk_GtWhite
            // 
            resources.ApplyResources(this.chk_GtWhite, "chk_GtWhite");
            this.chk_GtWhite.Name = "chk_GtWhite";
            this.toolTip1.SetToolTip(this.chk_GtWhite, resources.GetString("chk_GtWhite.ToolTip"));
            this.chk_GtWhite.UseVisualStyleBackColor = true;
            this.chk_GtWhite.CheckedChanged += new System.EventHandler(this.chk_LtHLine_CheckedChanged);
            // 
            // chk_GtBlue
            // 
            resources.ApplyResources(this.chk_GtBlue, "chk_GtBlue");
            this.chk_GtBlue.Checked = true;
            this.chk_GtBlue.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chk_GtBlue.Name = "chk_GtBlue";
            this.toolTip1.SetToolTip(this.chk_GtBlue, resources.GetString("chk_GtBlue.ToolTip"));
            this.chk_GtBlue.UseVisualStyleBackColor = true;
            this.chk_GtBlue.CheckedChanged += new System.EventHandler(this.chk_LtHLine_CheckedChanged);
            // 
            // chk_GtGreen
            // 
            resources.ApplyResources(this.chk_GtGreen, "chk_GtGreen");
            this.chk_GtGreen.Checked = true;
            this.chk_GtGreen.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chk_GtGreen.Name = "chk_GtGreen";
            this.toolTip1.SetToolTip(this.chk_GtGreen, resources.GetString("chk_GtGreen.ToolTip"));
            this.chk_GtGreen.UseVisualStyleBackColor = true;
            this.chk_GtGreen.CheckedChanged += new System.EventHandler(this.chk_LtHLine_CheckedChanged);
            // 
            // chk_GtRed
            // 
            resources.ApplyResources(this.chk_GtRed, "chk_GtRed");
            this.chk_GtRed.Checked = true;
            this.chk_GtRed.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chk_GtRed.Name = "chk_GtRed";
            this.toolTip1.SetToolTip(this.chk_GtRed, resources.GetString("chk_GtRed.ToolTip"));
            this.chk_GtRed.UseVisualStyleBackColor = true;
            this.chk_GtRed.CheckedChanged += new System.EventHandler(this.chk_LtHLine_CheckedChanged);
            // 
            // btnGrayTest
            // 
            resources.ApplyResources(this.btnGrayTest, "btnGrayTest");
            this.btnGrayTest.Name = "btnGrayTest";
            this.toolTip1.SetToolTip(this.btnGrayTest, resources.GetString("btnGrayTest.ToolTip"));
            this.btnGrayTest.UseVisualStyleBackColor = true;
            this.btnGrayTest.Click += new System.EventHandler(this.btnGrayTest_Click);
            // 
            // rbtn_UseDesktop
            // 
            resources.ApplyResources(this.rbtn_UseDesktop, "rbtn_UseDesktop");
            this.rbtn_UseDesktop.Name = "rbtn_UseDesktop";
            this.toolTip1.SetToolTip(this.rbtn_UseDesktop, resources.GetString("rbtn_UseDesktop.ToolTip"));
            this.rbtn_UseDesktop.UseVisualStyleBackColor = true;
            this.rbtn_UseDesktop.CheckedChanged += new System.EventHandler(this.rbtn_UseDesktop_CheckedChanged);
            // 
            // rbtnBkColor
            // 
            resources.ApplyResources(this.rbtnBkColor, "rbtnBkColor");
            this.rbtnBkColor.Checked = true;
            this.rbtnBkColor.Name = "rbtnBkColor";
            this.rbtnBkColor.TabStop = true;
            this.toolTip1.SetToolTip(this.rbtnBkColor, resources.GetString("rbtnBkColor.ToolTip"));
            this.rbtnBkColor.UseVisualStyleBackColor = true;
            // 
            // btnPosTest
            // 
            resources.ApplyResources(this.btnPosTest, "btnPosTest");
            this.btnPosTest.Name = "btnPosTest";
            this.toolTip1.SetToolTip(this.btnPosTest, resources.GetString("btnPosTest.ToolTip"));
            this.btnPosTest.UseVisualStyleBackColor = true;
            this.btnPosTest.Click += new System.EventHandler(this.btnPosTest_Click);
            // 
            // cbb_GrayLevel
            // 
            this.cbb_GrayLevel.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbb_GrayLevel.FormattingEnabled = true;
            this.cbb_GrayLevel.Items.AddRange(new object[] {
            resources.GetString("cbb_GrayLevel.Items"),
            resources.GetString("cbb_GrayLevel.Items1"),
            resources.GetString("cbb_GrayLevel.Items2"),
            resources.GetString("cbb_GrayLevel.Items3"),
            resources.GetString("cbb_GrayLevel.Items4"),
            resources.GetString("cbb_GrayLevel.Items5")});
            resources.ApplyResources(this.cbb_GrayLevel, "cbb_GrayLevel");
            this.cbb_GrayLevel.Name = "cbb_GrayLevel";
            this.toolTip1.SetToolTip(this.cbb_GrayLevel, resources.GetString("cbb_GrayLevel.ToolTip"));
            this.cbb_GrayLevel.SelectedIndexChanged += new System.EventHandler(this.cbb_GrayLevel_SelectedIndexChanged);
            // 
            // label56
            // 
            resources.ApplyResources(this.label56, "label56");
            this.label56.Name = "label56";
            this.toolTip1.SetToolTip(this.label56, resources.GetString("label56.ToolTip"));
            // 
            // label59
            // 
            resources.ApplyResources(this.label59, "label59");
            this.label59.Name = "label59";
            this.toolTip1.SetToolTip(this.label59, resources.GetString("label59.ToolTip"));
            // 
            // nud_tmHeight
            // 
            resources.ApplyResources(this.nud_tmHeight, "nud_tmHeight");
            this.nud_tmHeight.Maximum = new decimal(new int[] {
            512,
            0,
            0,
            0});
            this.nud_tmHeight.Minimum = new decimal(new int[] {
            16,
            0,
            0,
            0});
            this.nud_tmHeight.Name = "nud_tmHeight";
            this.toolTip1.SetToolTip(this.nud_tmHeight, resources.GetString("nud_tmHeight.ToolTip"));
            this.nud_tmHeight.Value = new decimal(new int[] {
            64,
            0,
            0,
            0});
            this.nud_tmHeight.ValueChanged += new System.EventHandler(this.nud_tmLeft_ValueChanged);
            // 
            // nud_tmWidth
            // 
            resources.ApplyResources(this.nud_tmWidth, "nud_tmWidth");
            this.nud_tmWidth.Maximum = new decimal(new int[] {
            512,
            0,
            0,
            0});
            this.nud_tmWidth.Minimum = new decimal(new int[] {
            16,
            0,
            0,
            0});
            this.nud_tmWidth.Name = "nud_tmWidth";
            this.toolTip1.SetToolTip(this.nud_tmWidth, resources.GetString("nud_tmWidth.ToolTip"));
            this.nud_tmWidth.Value = new decimal(new int[] {
            64,
            0,
            0,
            0});
            this.nud_tmWidth.ValueChanged += new System.EventHandler(this.nud_tmLeft_ValueChanged);
            // 
            // nud_tmTop
            // 
            resources.ApplyResources(this.nud_tmTop, "nud_tmTop");
            this.nud_tmTop.Maximum = new decimal(new int[] {
            512,
            0,
            0,
            0});
            this.nud_tmTop.Minimum = new decimal(new int[] {
            256,
            0,
            0,
            -2147483648});
            this.nud_tmTop.Name = "nud_tmTop";
            this.toolTip1.SetToolTip(this.nud_tmTop, resources.GetString("nud_tmTop.ToolTip"));
            this.nud_tmTop.ValueChanged += new System.EventHandler(this.nud_tmLeft_ValueChanged);
            // 
            // nud_tmLeft
            // 
            resources.ApplyResources(this.nud_tmLeft, "nud_tmLeft");
            this.nud_tmLeft.Maximum = new decimal(new int[] {
            512,
            0,
            0,
            0});
            this.nud_tmLeft.Minimum = new decimal(new int[] {
            256,
            0,
            0,
            -2147483648});
            this.nud_tmLeft.Name = "nud_tmLeft";
            this.toolTip1.SetToolTip(this.nud_tmLeft, resources.GetString("nud_tmLeft.ToolTip"));
            this.nud_tmLeft.ValueChanged += new System.EventHandler(this.nud_tmLeft_ValueChanged);
            // 
            // chk_ShowModuleGrid
            // 
            resources.ApplyResources(this.chk_ShowModuleGrid, "chk_ShowModuleGrid");
            this.chk_ShowModuleGrid.Name = "chk_ShowModuleGrid";
            this.toolTip1.SetToolTip(this.chk_ShowModuleGrid, resources.GetString("chk_ShowModuleGrid.ToolTip"));
            this.chk_ShowModuleGrid.UseVisualStyleBackColor = true;
            this.chk_ShowModuleGrid.CheckedChanged += new System.EventHandler(this.chk_LtHLine_CheckedChanged);
            // 
            // label66
            // 
            resources.ApplyResources(this.label66, "label66");
            this.label66.Name = "label66";
            this.toolTip1.SetToolTip(this.label66, resources.GetString("label66.ToolTip"));
            // 
            // label77
            // 
            resources.ApplyResources(this.label77, "label77");
            this.label77.Name = "label77";
            this.toolTip1.SetToolTip(this.label77, resources.GetString("label77.ToolTip"));
            // 
            // edt_sAir1
            // 
            resources.ApplyResources(this.edt_sAir1, "edt_sAir1");
            this.edt_sAir1.Name = "edt_sAir1";
            this.toolTip1.SetToolTip(this.edt_sAir1, resources.GetString("edt_sAir1.ToolTip"));
            // 
            // edt_sWind1
            // 
            resources.ApplyResources(this.edt_sWind1, "edt_sWind1");
            this.edt_sWind1.Name = "edt_sWind1";
            this.toolTip1.SetToolTip(this.edt_sWind1, resources.GetString("edt_sWind1.ToolTip"));
            // 
            // edt_sTemp1
            // 
            resources.ApplyResources(this.edt_sTemp1, "edt_sTemp1");
            this.edt_sTemp1.Name = "edt_sTemp1";
            this.toolTip1.SetToolTip(this.edt_sTemp1, resources.GetString("edt_sTemp1.ToolTip"));
            // 
            // edt_sWeather1
            // 
            resources.ApplyResources(this.edt_sWeather1, "edt_sWeather1");
            this.edt_sWeather1.Name = "edt_sWeather1";
            this.toolTip1.SetToolTip(this.edt_sWeather1, resources.GetString("edt_sWeather1.ToolTip"));
            // 
            // label70
            // 
            resources.ApplyResources(this.label70, "label70");
            this.label70.Name = "label70";
            this.toolTip1.SetToolTip(this.label70, resources.GetString("label70.ToolTip"));
            // 
            // btnCBGetRect
            // 
            resources.ApplyResources(this.btnCBGetRect, "btnCBGetRect");
            this.btnCBGetRect.Name = "btnCBGetRect";
            this.toolTip1.SetToolTip(this.btnCBGetRect, resources.GetString("btnCBGetRect.ToolTip"));
            this.btnCBGetRect.UseVisualStyleBackColor = true;
            this.btnCBGetRect.Click += new System.EventHandler(this.btnCBGetRect_Click);
            // 
            // label85
            // 
            resources.ApplyResources(this.label85, "label85");
            this.label85.Name = "label85";
            this.toolTip1.SetToolTip(this.label85, resources.GetString("label85.ToolTip"));
            // 
            // label84
            // 
            resources.ApplyResources(this.label84, "label84");
            this.label84.Name = "label84";
            this.toolTip1.SetToolTip(this.label84, resources.GetString("label84.ToolTip"));
            // 
            // label81
            // 
            resources.ApplyResources(this.label81, "label81");
            this.label81.Name = "label81";
            this.toolTip1.SetToolTip(this.label81, resources.GetString("label81.ToolTip"));
            // 
            // edtCB_DestX
            // 
            resources.ApplyResources(this.edtCB_DestX, "edtCB_DestX");
            this.edtCB_DestX.Name = "edtCB_DestX";
            this.toolTip1.SetToolTip(this.edtCB_DestX, resources.GetString("edtCB_DestX.ToolTip"));
            // 
            // edtCB_DestH
            // 
            resources.ApplyResources(this.edtCB_DestH, "edtCB_DestH");
            this.edtCB_DestH.Name = "edtCB_DestH";
            this.toolTip1.SetToolTip(this.edtCB_DestH, resources.GetString("edtCB_DestH.ToolTip"));
            // 
            // edtCB_DestY
            // 
            resources.ApplyResources(this.edtCB_DestY, "edtCB_DestY");
            this.edtCB_DestY.Name = "edtCB_DestY";
            this.toolTip1.SetToolTip(this.edtCB_DestY, resources.GetString("edtCB_DestY.ToolTip"));
            // 
            // edtCB_DestWndName
            // 
            resources.ApplyResources(this.edtCB_DestWndName, "edtCB_DestWndName");
            this.edtCB_DestWndName.Name = "edtCB_DestWndName";
            this.edtCB_DestWndName.ReadOnly = true;
            this.toolTip1.SetToolTip(this.edtCB_DestWndName, resources.GetString("edtCB_DestWndName.ToolTip"));
            // 
            // cbbCB_DestType
            // 
            this.cbbCB_DestType.FormattingEnabled = true;
            resources.ApplyResources(this.cbbCB_DestType, "cbbCB_DestType");
            this.cbbCB_DestType.Name = "cbbCB_DestType";
            this.toolTip1.SetToolTip(this.cbbCB_DestType, resources.GetString("cbbCB_DestType.ToolTip"));
            this.cbbCB_DestType.SelectedIndexChanged += new System.EventHandler(this.cbbCB_DestType_SelectedIndexChanged);
            // 
            // cbtn_BkColor
            // 
            this.cbtn_BkColor.Automatic = "Умолчание";
            this.cbtn_BkColor.Color = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            resources.ApplyResources(this.cbtn_BkColor, "cbtn_BkColor");
            this.cbtn_BkColor.MoreColors = "Больше цветов...";
            this.cbtn_BkColor.Name = "cbtn_BkColor";
            this.toolTip1.SetToolTip(this.cbtn_BkColor, resources.GetString("cbtn_BkColor.ToolTip"));
            this.cbtn_BkColor.UseVisualStyleBackColor = true;
            // 
            // cbtn_FrColor
            // 
            this.cbtn_FrColor.Automatic = "Умолчание";
            this.cbtn_FrColor.Color = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            resources.ApplyResources(this.cbtn_FrColor, "cbtn_FrColor");
            this.cbtn_FrColor.MoreColors = "Больше цветов...";
            this.cbtn_FrColor.Name = "cbtn_FrColor";
            this.toolTip1.SetToolTip(this.cbtn_FrColor, resources.GetString("cbtn_FrColor.ToolTip"));
            this.cbtn_FrColor.UseVisualStyleBackColor = true;
            // 
            // cbb_sRefreshTime
            // 
            this.cbb_sRefreshTime.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbb_sRefreshTime.FormattingEnabled = true;
            resources.ApplyResources(this.cbb_sRefreshTime, "cbb_sRefreshTime");
            this.cbb_sRefreshTime.Name = "cbb_sRefreshTime";
            this.toolTip1.SetToolTip(this.cbb_sRefreshTime, resources.GetString("cbb_sRefreshTime.ToolTip"));
            // 
            // chk_b3Day
            // 
            resources.ApplyResources(this.chk_b3Day, "chk_b3Day");
            this.chk_b3Day.Name = "chk_b3Day";
            this.toolTip1.SetToolTip(this.chk_b3Day, resources.GetString("chk_b3Day.ToolTip"));
            this.chk_b3Day.UseVisualStyleBackColor = true;
            // 
            // chk_bCity
            // 
            resources.ApplyResources(this.chk_bCity, "chk_bCity");
            this.chk_bCity.Name = "chk_bCity";
            this.toolTip1.SetToolTip(this.chk_bCity, resources.GetString("chk_bCity.ToolTip"));
            this.chk_bCity.UseVisualStyleBackColor = true;
            // 
            // cbb_TextAlign
            // 
            this.cbb_TextAlign.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbb_TextAlign.FormattingEnabled = true;
            resources.ApplyResources(this.cbb_TextAlign, "cbb_TextAlign");
            this.cbb_TextAlign.Name = "cbb_TextAlign";
            this.toolTip1.SetToolTip(this.cbb_TextAlign, resources.GetString("cbb_TextAlign.ToolTip"));
            // 
            // cbb_sCity
            // 
            this.cbb_sCity.FormattingEnabled = true;
            resources.ApplyResources(this.cbb_sCity, "cbb_sCity");
            this.cbb_sCity.Name = "cbb_sCity";
            this.toolTip1.SetToolTip(this.cbb_sCity, resources.GetString("cbb_sCity.ToolTip"));
            // 
            // chk_bLifeInfo
            // 
            resources.ApplyResources(this.chk_bLifeInfo, "chk_bLifeInfo");
            this.chk_bLifeInfo.Name = "chk_bLifeInfo";
            this.toolTip1.SetToolTip(this.chk_bLifeInfo, resources.GetString("chk_bLifeInfo.ToolTip"));
            this.chk_bLifeInfo.UseVisualStyleBackColor = true;
            // 
            // chk_bImage
            // 
            resources.ApplyResources(this.chk_bImage, "chk_bImage");
            this.chk_bImage.Name = "chk_bImage";
            this.toolTip1.SetToolTip(this.chk_bImage, resources.GetString("chk_bImage.ToolTip"));
            this.chk_bImage.UseVisualStyleBackColor = true;
            // 
            // chk_bWebWeather
            // 
            resources.ApplyResources(this.chk_bWebWeather, "chk_bWebWeather");
            this.chk_bWebWeather.Name = "chk_bWebWeather";
            this.toolTip1.SetToolTip(this.chk_bWebWeather, resources.GetString("chk_bWebWeather.ToolTip"));
            this.chk_bWebWeather.UseVisualStyleBackColor = true;
            this.chk_bWebWeather.CheckStateChanged += new System.EventHandler(this.chk_bWebWeather_CheckStateChanged);
            // 
            // chk_b1Line
            // 
            resources.ApplyResources(this.chk_b1Line, "chk_b1Line");
            this.chk_b1Line.Name = "chk_b1Line";
            this.toolTip1.SetToolTip(this.chk_b1Line, resources.GetString("chk_b1Line.ToolTip"));
            this.chk_b1Line.UseVisualStyleBackColor = true;
            // 
            // font_InfoFont
            // 
            this.font_InfoFont.FontColor = System.Drawing.Color.White;
            this.font_InfoFont.FontText = "Arial,10";
            resources.ApplyResources(this.font_InfoFont, "font_InfoFont");
            this.font_InfoFont.Name = "font_InfoFont";
            this.toolTip1.SetToolTip(this.font_InfoFont, resources.GetString("font_InfoFont.ToolTip"));
            this.font_InfoFont.UseVisualStyleBackColor = true;
            // 
            // chk_bAir
            // 
            resources.ApplyResources(this.chk_bAir, "chk_bAir");
            this.chk_bAir.Name = "chk_bAir";
            this.toolTip1.SetToolTip(this.chk_bAir, resources.GetString("chk_bAir.ToolTip"));
            this.chk_bAir.UseVisualStyleBackColor = true;
            // 
            // che_bWind
            // 
            resources.ApplyResources(this.che_bWind, "che_bWind");
            this.che_bWind.Name = "che_bWind";
            this.toolTip1.SetToolTip(this.che_bWind, resources.GetString("che_bWind.ToolTip"));
            this.che_bWind.UseVisualStyleBackColor = true;
            // 
            // chk_bTemp
            // 
            resources.ApplyResources(this.chk_bTemp, "chk_bTemp");
            this.chk_bTemp.Name = "chk_bTemp";
            this.toolTip1.SetToolTip(this.chk_bTemp, resources.GetString("chk_bTemp.ToolTip"));
            this.chk_bTemp.UseVisualStyleBackColor = true;
            // 
            // edtCB_DestW
            // 
            resources.ApplyResources(this.edtCB_DestW, "edtCB_DestW");
            this.edtCB_DestW.Name = "edtCB_DestW";
            this.toolTip1.SetToolTip(this.edtCB_DestW, resources.GetString("edtCB_DestW.ToolTip"));
            // 
            // cbbCB_DestLedName
            // 
            this.cbbCB_DestLedName.FormattingEnabled = true;
            resources.ApplyResources(this.cbbCB_DestLedName, "cbbCB_DestLedName");
            this.cbbCB_DestLedName.Name = "cbbCB_DestLedName";
            this.toolTip1.SetToolTip(this.cbbCB_DestLedName, resources.GetString("cbbCB_DestLedName.ToolTip"));
            this.cbbCB_DestLedName.SelectedIndexChanged += new System.EventHandler(this.cbbCB_DestLedName_SelectedIndexChanged);
            // 
            // label69
            // 
            resources.ApplyResources(this.label69, "label69");
            this.label69.Name = "label69";
            // 
            // ppt_AdvanceTime
            // 
            resources.ApplyResources(this.ppt_AdvanceTime, "ppt_AdvanceTime");
            this.ppt_AdvanceTime.Maximum = new decimal(new int[] {
            600,
            0,
            0,
            0});
            this.ppt_AdvanceTime.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.ppt_AdvanceTime.Name = "ppt_AdvanceTime";
            this.ppt_AdvanceTime.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // panel_Test
            // 
            this.panel_Test.Controls.Add(this.label65);
            this.panel_Test.Controls.Add(this.nud_Speed);
            this.panel_Test.Controls.Add(this.label60);
            this.panel_Test.Controls.Add(this.btnTestClose);
            this.panel_Test.Controls.Add(this.chk_FullScreen);
            this.panel_Test.Controls.Add(this.cbb_iMonitor);
            this.panel_Test.Controls.Add(this.lblDisplay);
            this.panel_Test.Controls.Add(this.cbtn_BkColor);
            this.panel_Test.Controls.Add(this.cbtn_FrColor);
            this.panel_Test.Controls.Add(this.label58);
            this.panel_Test.Controls.Add(this.grpClr);
            this.panel_Test.Controls.Add(this.grpLn);
            this.panel_Test.Controls.Add(this.grpGray);
            this.panel_Test.Controls.Add(this.grpPos);
            this.panel_Test.Controls.Add(this.cbb_GrayLevel);
            this.panel_Test.Controls.Add(this.label56);
            this.panel_Test.Controls.Add(this.label59);
            this.panel_Test.Controls.Add(this.grpTm);
            resources.ApplyResources(this.panel_Test, "panel_Test");
            this.panel_Test.Name = "panel_Test";
            // 
            // label65
            // 
            resources.ApplyResources(this.label65, "label65");
            this.label65.Name = "label65";
            // 
            // grpClr
            // 
            this.grpClr.Controls.Add(this.btnColorTest);
            resources.ApplyResources(this.grpClr, "grpClr");
            this.grpClr.Name = "grpClr";
            this.grpClr.TabStop = false;
            // 
            // grpLn
            // 
            this.grpLn.Controls.Add(this.nud_tlSpace);
            this.grpLn.Controls.Add(this.label57);
            this.grpLn.Controls.Add(this.chk_LtRLine);
            this.grpLn.Controls.Add(this.chk_LtLLine);
            this.grpLn.Controls.Add(this.chk_LtVLine);
            this.grpLn.Controls.Add(this.chk_LtHLine);
            this.grpLn.Controls.Add(this.btnLineTest);
            resources.ApplyResources(this.grpLn, "grpLn");
            this.grpLn.Name = "grpLn";
            this.grpLn.TabStop = false;
            // 
            // label57
            // 
            resources.ApplyResources(this.label57, "label57");
            this.label57.Name = "label57";
            // 
            // grpGray
            // 
            this.grpGray.Controls.Add(this.chk_GtWhite);
            this.grpGray.Controls.Add(this.chk_GtBlue);
            this.grpGray.Controls.Add(this.chk_GtGreen);
            this.grpGray.Controls.Add(this.chk_GtRed);
            this.grpGray.Controls.Add(this.btnGrayTest);
            resources.ApplyResources(this.grpGray, "grpGray");
            this.grpGray.Name = "grpGray";
            this.grpGray.TabStop = false;
            // 
            // grpPos
            // 
            this.grpPos.Controls.Add(this.rbtn_UseDesktop);
            this.grpPos.Controls.Add(this.rbtnBkColor);
            this.grpPos.Controls.Add(this.btnPosTest);
            resources.ApplyResources(this.grpPos, "grpPos");
            this.grpPos.Name = "grpPos";
            this.grpPos.TabStop = false;
            // 
            // grpTm
            // 
            this.grpTm.Controls.Add(this.nud_tmHeight);
            this.grpTm.Controls.Add(this.nud_tmWidth);
            this.grpTm.Controls.Add(this.nud_tmTop);
            this.grpTm.Controls.Add(this.nud_tmLeft);
            this.grpTm.Controls.Add(this.label64);
            this.grpTm.Controls.Add(this.label63);
            this.grpTm.Controls.Add(this.label62);
            this.grpTm.Controls.Add(this.label61);
            this.grpTm.Controls.Add(this.chk_ShowModuleGrid);
            resources.ApplyResources(this.grpTm, "grpTm");
            this.grpTm.Name = "grpTm";
            this.grpTm.TabStop = false;
            // 
            // label64
            // 
            resources.ApplyResources(this.label64, "label64");
            this.label64.Name = "label64";
            // 
            // label63
            // 
            resources.ApplyResources(this.label63, "label63");
            this.label63.Name = "label63";
            // 
            // label62
            // 
            resources.ApplyResources(this.label62, "label62");
            this.label62.Name = "label62";
            // 
            // label61
            // 
            resources.ApplyResources(this.label61, "label61");
            this.label61.Name = "label61";
            // 
            // panel_Flash
            // 
            this.panel_Flash.Controls.Add(this.flash_endFlag);
            this.panel_Flash.Controls.Add(this.label66);
            this.panel_Flash.Controls.Add(this.flash_endValue);
            resources.ApplyResources(this.panel_Flash, "panel_Flash");
            this.panel_Flash.Name = "panel_Flash";
            // 
            // flash_endFlag
            // 
            this.flash_endFlag.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.flash_endFlag.FormattingEnabled = true;
            this.flash_endFlag.Items.AddRange(new object[] {
            resources.GetString("flash_endFlag.Items"),
            resources.GetString("flash_endFlag.Items1")});
            resources.ApplyResources(this.flash_endFlag, "flash_endFlag");
            this.flash_endFlag.Name = "flash_endFlag";
            // 
            // flash_endValue
            // 
            resources.ApplyResources(this.flash_endValue, "flash_endValue");
            this.flash_endValue.Name = "flash_endValue";
            // 
            // panel_Weather
            // 
            this.panel_Weather.Controls.Add(this.cbb_sRefreshTime);
            this.panel_Weather.Controls.Add(this.chk_b3Day);
            this.panel_Weather.Controls.Add(this.chk_bCity);
            this.panel_Weather.Controls.Add(this.cbb_TextAlign);
            this.panel_Weather.Controls.Add(this.label77);
            this.panel_Weather.Controls.Add(this.cbb_sCity);
            this.panel_Weather.Controls.Add(this.chk_bLifeInfo);
            this.panel_Weather.Controls.Add(this.cbb_sRegion);
            this.panel_Weather.Controls.Add(this.label71);
            this.panel_Weather.Controls.Add(this.label78);
            this.panel_Weather.Controls.Add(this.chk_bImage);
            this.panel_Weather.Controls.Add(this.edt_sAir1);
            this.panel_Weather.Controls.Add(this.edt_sWind1);
            this.panel_Weather.Controls.Add(this.edt_sTemp1);
            this.panel_Weather.Controls.Add(this.edt_sWeather1);
            this.panel_Weather.Controls.Add(this.chk_bWebWeather);
            this.panel_Weather.Controls.Add(this.chk_b1Line);
            this.panel_Weather.Controls.Add(this.font_InfoFont);
            this.panel_Weather.Controls.Add(this.chk_bAir);
            this.panel_Weather.Controls.Add(this.che_bWind);
            this.panel_Weather.Controls.Add(this.chk_bTemp);
            this.panel_Weather.Controls.Add(this.font_CaptionFont);
            this.panel_Weather.Controls.Add(this.edt_Caption);
            this.panel_Weather.Controls.Add(this.label70);
            resources.ApplyResources(this.panel_Weather, "panel_Weather");
            this.panel_Weather.Name = "panel_Weather";
            // 
            // cbb_sRegion
            // 
            this.cbb_sRegion.FormattingEnabled = true;
            resources.ApplyResources(this.cbb_sRegion, "cbb_sRegion");
            this.cbb_sRegion.Name = "cbb_sRegion";
            this.cbb_sRegion.SelectedValueChanged += new System.EventHandler(this.cbb_sRegion_SelectedValueChanged);
            // 
            // label71
            // 
            resources.ApplyResources(this.label71, "label71");
            this.label71.Name = "label71";
            // 
            // label78
            // 
            resources.ApplyResources(this.label78, "label78");
            this.label78.Name = "label78";
            // 
            // font_CaptionFont
            // 
            this.font_CaptionFont.FontColor = System.Drawing.Color.White;
            this.font_CaptionFont.FontText = "Arial,10";
            resources.ApplyResources(this.font_CaptionFont, "font_CaptionFont");
            this.font_CaptionFont.Name = "font_CaptionFont";
            this.font_CaptionFont.UseVisualStyleBackColor = true;
            // 
            // edt_Caption
            // 
            resources.ApplyResources(this.edt_Caption, "edt_Caption");
            this.edt_Caption.Name = "edt_Caption";
            // 
            // panel_PowerPoint
            // 
            this.panel_PowerPoint.Controls.Add(this.ppt_entryEffect);
            this.panel_PowerPoint.Controls.Add(this.label69);
            this.panel_PowerPoint.Controls.Add(this.label68);
            this.panel_PowerPoint.Controls.Add(this.ppt_AdvanceTime);
            this.panel_PowerPoint.Controls.Add(this.label67);
            this.panel_PowerPoint.Controls.Add(this.ppt_bAdvanceOnTime);
            resources.ApplyResources(this.panel_PowerPoint, "panel_PowerPoint");
            this.panel_PowerPoint.Name = "panel_PowerPoint";
            // 
            // ppt_entryEffect
            // 
            this.ppt_entryEffect.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ppt_entryEffect.FormattingEnabled = true;
            resources.ApplyResources(this.ppt_entryEffect, "ppt_entryEffect");
            this.ppt_entryEffect.Name = "ppt_entryEffect";
            // 
            // label68
            // 
            resources.ApplyResources(this.label68, "label68");
            this.label68.Name = "label68";
            // 
            // label67
            // 
            resources.ApplyResources(this.label67, "label67");
            this.label67.Name = "label67";
            // 
            // ppt_bAdvanceOnTime
            // 
            resources.ApplyResources(this.ppt_bAdvanceOnTime, "ppt_bAdvanceOnTime");
            this.ppt_bAdvanceOnTime.Name = "ppt_bAdvanceOnTime";
            this.ppt_bAdvanceOnTime.UseVisualStyleBackColor = true;
            // 
            // pnlRecord
            // 
            this.pnlRecord.Controls.Add(this.pnlRecHub);
            this.pnlRecord.Controls.Add(this.pnlRecFile);
            resources.ApplyResources(this.pnlRecord, "pnlRecord");
            this.pnlRecord.Name = "pnlRecord";
            // 
            // pnlRecHub
            // 
            this.pnlRecHub.Controls.Add(this.prgbRec);
            this.pnlRecHub.Controls.Add(this.lblRecProg);
            this.pnlRecHub.Controls.Add(this.label75);
            this.pnlRecHub.Controls.Add(this.lblRecStatus);
            this.pnlRecHub.Controls.Add(this.label74);
            this.pnlRecHub.Controls.Add(this.lblRecTime);
            this.pnlRecHub.Controls.Add(this.label73);
            this.pnlRecHub.Controls.Add(this.lblRecMaxTime);
            this.pnlRecHub.Controls.Add(this.label72);
            resources.ApplyResources(this.pnlRecHub, "pnlRecHub");
            this.pnlRecHub.Name = "pnlRecHub";
            // 
            // prgbRec
            // 
            resources.ApplyResources(this.prgbRec, "prgbRec");
            this.prgbRec.Name = "prgbRec";
            this.prgbRec.Style = System.Windows.Forms.ProgressBarStyle.Continuous;
            // 
            // lblRecProg
            // 
            resources.ApplyResources(this.lblRecProg, "lblRecProg");
            this.lblRecProg.Name = "lblRecProg";
            // 
            // label75
            // 
            resources.ApplyResources(this.label75, "label75");
            this.label75.Name = "label75";
            // 
            // lblRecStatus
            // 
            resources.ApplyResources(this.lblRecStatus, "lblRecStatus");
            this.lblRecStatus.Name = "lblRecStatus";
            // 
            // label74
            // 
            resources.ApplyResources(this.label74, "label74");
            this.label74.Name = "label74";
            // 
            // lblRecTime
            // 
            resources.ApplyResources(this.lblRecTime, "lblRecTime");
            this.lblRecTime.Name = "lblRecTime";
            // 
            // label73
            // 
            resources.ApplyResources(this.label73, "label73");
            this.label73.Name = "label73";
            // 
            // lblRecMaxTime
            // 
            resources.ApplyResources(this.lblRecMaxTime, "lblRecMaxTime");
            this.lblRecMaxTime.Name = "lblRecMaxTime";
            // 
            // label72
            // 
            resources.ApplyResources(this.label72, "label72");
            this.label72.Name = "label72";
            // 
            // pnlRecFile
            // 
            this.pnlRecFile.Controls.Add(this.label76);
            resources.ApplyResources(this.pnlRecFile, "pnlRecFile");
            this.pnlRecFile.Name = "pnlRecFile";
            // 
            // label76
            // 
            resources.ApplyResources(this.label76, "label76");
            this.label76.Name = "label76";
            // 
            // panel_CopyBox
            // 
            this.panel_CopyBox.Controls.Add(this.btnCBGetRect);
            this.panel_CopyBox.Controls.Add(this.edtCB_DestX);
            this.panel_CopyBox.Controls.Add(this.label85);
            this.panel_CopyBox.Controls.Add(this.label84);
            this.panel_CopyBox.Controls.Add(this.edtCB_DestH);
            this.panel_CopyBox.Controls.Add(this.edtCB_DestY);
            this.panel_CopyBox.Controls.Add(this.edtCB_DestW);
            this.panel_CopyBox.Controls.Add(this.label83);
            this.panel_CopyBox.Controls.Add(this.label82);
            this.panel_CopyBox.Controls.Add(this.cbbCB_DestLedName);
            this.panel_CopyBox.Controls.Add(this.label81);
            this.panel_CopyBox.Controls.Add(this.groupBox1);
            this.panel_CopyBox.Controls.Add(this.btnCBGetOtherWnd);
            this.panel_CopyBox.Controls.Add(this.edtCB_DestWndName);
            this.panel_CopyBox.Controls.Add(this.label80);
            this.panel_CopyBox.Controls.Add(this.label79);
            this.panel_CopyBox.Controls.Add(this.cbbCB_DestType);
            resources.ApplyResources(this.panel_CopyBox, "panel_CopyBox");
            this.panel_CopyBox.Name = "panel_CopyBox";
            // 
            // groupBox1
            // 
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // BackImage
            // 
            this.BackImage.Image = global::CallaFen.Properties.Resources.lspLogo;
            resources.ApplyResources(this.BackImage, "BackImage");
            this.BackImage.Name = "BackImage";
            this.BackImage.TabStop = false;
            // 
            // tmrRec
            // 
            this.tmrRec.Tick += new System.EventHandler(this.tmrRec_Tick);
            // 
            // cultureManager
            // 
            this.cultureManager.ManagedControl = this;
            this.cultureManager.UICultureChanged += new Infralution.Localization.CultureManager.CultureChangedHandler(this.cultureManager_UICultureChanged);
            // 
            // MainForm
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.panel_MediaFile);
            this.Controls.Add(this.BackImage);
            this.Controls.Add(this.panel_File);
            this.Controls.Add(this.panel_Image);
            this.Controls.Add(this.panel_TimerCd);
            this.Controls.Add(this.panel_TimerA);
            this.Controls.Add(this.panel_Test);
            this.Controls.Add(this.panel_TimerD);
            this.Controls.Add(this.LEDTab);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.MainTool);
            this.Controls.Add(this.MainMenu);
            this.Controls.Add(this.panel_TextBox);
            this.Controls.Add(this.panel_FileList);
            this.Controls.Add(this.panel_VideoInput);
            this.Controls.Add(this.panel_Page);
            this.Controls.Add(this.panel_Timer);
            this.Controls.Add(this.panel_Word);
            this.Controls.Add(this.panel_Text);
            this.Controls.Add(this.panel_FileEdit);
            this.Controls.Add(this.panel_DVD);
            this.Controls.Add(this.panel_Flash);
            this.Controls.Add(this.panel_PowerPoint);
            this.Controls.Add(this.panel_CopyBox);
            this.Controls.Add(this.pnlRecord);
            this.Controls.Add(this.panel_Weather);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.KeyPreview = true;
            this.MainMenuStrip = this.MainMenu;
            this.MaximizeBox = false;
            this.Name = "MainForm";
            this.Deactivate += new System.EventHandler(this.MainForm_Deactivate);
            this.Load += new System.EventHandler(this.MainForm_Load);
            this.Activated += new System.EventHandler(this.MainForm_Activated);
            this.Enter += new System.EventHandler(this.MainForm_Enter);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MainForm_FormClosing);
            this.MainMenu.ResumeLayout(false);
            this.MainMenu.PerformLayout();
            this.MainTool.ResumeLayout(false);
            this.MainTool.PerformLayout();
            this.panel_Page.ResumeLayout(false);
            this.panel_Page.PerformLayout();
            this.PageTypeMenu.ResumeLayout(false);
            this.panel_File.ResumeLayout(false);
            this.panel_File.PerformLayout();
            this.panel_Text.ResumeLayout(false);
            this.panel_Text.PerformLayout();
            this.panel_FileList.ResumeLayout(false);
            this.panel_FileList.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.panel_TextBox.ResumeLayout(false);
            this.panel_TextBox.PerformLayout();
            this.toolStrip2.ResumeLayout(false);
            this.toolStrip2.PerformLayout();
            this.panel_FileEdit.ResumeLayout(false);
            this.panel_FileEdit.PerformLayout();
            this.panel_Image.ResumeLayout(false);
            this.panel_Image.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.PageTool.ResumeLayout(false);
            this.PageTool.PerformLayout();
            this.panel_VideoInput.ResumeLayout(false);
            this.panel_VideoInput.PerformLayout();
            this.panel_Word.ResumeLayout(false);
            this.panel_Word.PerformLayout();
            this.panel_TimerCd.ResumeLayout(false);
            this.panel_TimerCd.PerformLayout();
            this.panel_TimerA.ResumeLayout(false);
            this.panel_TimerA.PerformLayout();
            this.panel_TimerD.ResumeLayout(false);
            this.panel_TimerD.PerformLayout();
            this.panel_Timer.ResumeLayout(false);
            this.panel_Timer.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Timer_TimerOffset)).EndInit();
            this.panel_DVD.ResumeLayout(false);
            this.panel_DVD.PerformLayout();
            this.panel_MediaFile.ResumeLayout(false);
            this.panel_MediaFile.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.trc_CurrentPos)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nud_Speed)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nud_tlSpace)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nud_tmHeight)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nud_tmWidth)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nud_tmTop)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nud_tmLeft)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ppt_AdvanceTime)).EndInit();
            this.panel_Test.ResumeLayout(false);
            this.panel_Test.PerformLayout();
            this.grpClr.ResumeLayout(false);
            this.grpLn.ResumeLayout(false);
            this.grpLn.PerformLayout();
            this.grpGray.ResumeLayout(false);
            this.grpGray.PerformLayout();
            this.grpPos.ResumeLayout(false);
            this.grpPos.PerformLayout();
            this.grpTm.ResumeLayout(false);
            this.grpTm.PerformLayout();
            this.panel_Flash.ResumeLayout(false);
            this.panel_Flash.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.flash_endValue)).EndInit();
            this.panel_Weather.ResumeLayout(false);
            this.panel_Weather.PerformLayout();
            this.panel_PowerPoint.ResumeLayout(false);
            this.panel_PowerPoint.PerformLayout();
            this.pnlRecord.ResumeLayout(false);
            this.pnlRecHub.ResumeLayout(false);
            this.pnlRecHub.PerformLayout();
            this.pnlRecFile.ResumeLayout(false);
            this.pnlRecFile.PerformLayout();
            this.panel_CopyBox.ResumeLayout(false);
            this.panel_CopyBox.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.BackImage)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}

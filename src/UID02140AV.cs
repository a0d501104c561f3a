/*
 * Drives one maintenance page for a record made of a code and a name: it builds the page's
 * controls, maps them to and from a UID02140AE entity, and renders a searchable grid of matching
 * rows. OnInit must run first: it reads the request's status data, creates the single
 * StreamContext that every helper shares, and assembles the panels, lookup, form, custom fields
 * and grid into oWindow. setValue copies control text into the entity, and getValue copies the
 * entity back into the controls and the panel. Render then builds the toolbar, turns the lookup
 * option and text into a grid filter, writes the view codes back into the status data and renders
 * the window.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;

using Ixlelin.Framework;
using Ixlelin.Framework.Business;
using Ixlelin.Framework.Util;
using Ixlelin.Framework.UI;

using System.Web.UI.WebControls;

using Dot.StreamObject;


namespace Ixlelin.UserPanel
{
	public class UID02140AV
	{
		#region 离线模式支持定义区！(全局)
		///*局部定义区*/
		
		/* 单文件 */
		private const string ZFILE_NAME = "UID02140AV";
		
		/* 产品版本 */
		/* MIN:永通楼宇intellignt building(缺省) EL:电梯行业(专用) */
		private const string IXLELIN_EDITION = "MIN";
		
		// WebForm表单
		private XForm oXForm;
		
		// 本文把StreamContext(数据流，1.7版)进行封装
		private StreamContext Trans;
		
		/* 元组-欧美之类就是简单字典 */					
		// 表C：本地栏位控件默认定义！
		private WebPanels objWebPanels = new WebPanels();
		
		/* 活动提醒事件数据结构 */
		private XEventArgs objXEventArgs = new XEventArgs();
		/// <summary>
		/// Gets Trans in OnInit and decides there whether the logon user sees the security and
		/// audit captions.
		/// </summary>
		private ZZDocsPermission _DocsPermission = new ZZDocsPermission();
		
		/// <summary>
		/// Per-request status dictionary, filled from the HttpContext in OnInit; Render writes the
		/// view codes back into it and then hands it to the window.
		/// </summary>
		private XStatus _STATUS_DATA           = new XStatus(); /* Web状态 */
		
		/// <summary>
		/// Holds the search text; Render only filters the grid when both this Text and
		/// _WebOption.Text are non-empty.
		/// </summary>
		private WebLookup _WebLookup           = new WebLookup();
		/// <summary>
		/// Holds the chosen search column; its entries are added in OnInit, and its Text picks one
		/// of the three filter cases in Render.
		/// </summary>
		private WebOption _WebOption           = new WebOption();
		
		/* 以下win部分代码适合于所有UI模块！无需修改，具有通用性！ */
		private Window oWindow                 = new Window();
		/// <summary>
		/// Replaced in Render by the button set the toolbar builds, before that set is added to the
		/// window.
		/// </summary>
		private WebBTNS objWebBTNS             = new WebBTNS();
		
		/// <summary>
		/// The grid named "Wxf"; OnInit configures it and adds it to the window, and Render sets
		/// its filter and processes it.
		/// </summary>
		private WebCellsPanel _WebCellsPanel   = new WebCellsPanel();
		
		
		/* 结束win部分代码适合于所有UI模块！无需修改，具有通用性！ */
		
			
		private WebCaption objPTERMTM_USECURITY_CODE1 = new WebCaption();
		private WebCaption objPTERMTM_USECURITY_CODE2 = new WebCaption();
		private WebCaption objPTERMTM_USECURITY_CODE3 = new WebCaption();
		private WebCaption objPTERMTM_USECURITY_CODE4 = new WebCaption();
		private WebCaption objPTERMTM_USECURITY_CODE5 = new WebCaption();
		private WebCaption objPTERMTM_USECURITY_CODE6 = new WebCaption();
		private WebCaption objPTERMTM_UZADD_DATE = new WebCaption();
		private WebCaption objPTERMTM_UZADD_USER = new WebCaption();
		private WebCaption objPTERMTM_UZCHG_DATE = new WebCaption();
		private WebCaption objPTERMTM_UZCHG_USER = new WebCaption();
		private WebCaption objPTERMTM_USECURITY_RIGHT = new WebCaption();
		/// <summary>
		/// Unlike the other captions, its text is set in Render from ZZVIEW_STAGEU_CODE, not by
		/// getValue.
		/// </summary>
		private WebCaption objPTERMTM_USTAGE_CODE = new WebCaption();
		/// <summary>
		/// Hidden field with Index 102002, which puts it after the code box (102000) and before the
		/// name box (103000).
		/// </summary>
		private WebHideBox objDATA_VFS_UXDIR_CODE = new WebHideBox();
		/// <summary>
		/// Its text is fixed to the page code in OnInit, and it is added to the form whatever the
		/// permission check returns.
		/// </summary>
		private WebCaption objPTERMTM_XUID_CODE = new WebCaption();
		
		/// <summary>
		/// Collects each custom-field control built in OnInit, in the order the definitions come
		/// back.
		/// </summary>
		private List<AComponent> _ZZCDFElect = new List<AComponent>();
		/// <summary>
		/// Handed to the window as Exceptions just before Render draws it.
		/// </summary>
		public List<LogisticException> Exceptions = new List<LogisticException>(); /* 迁移业务过程 */
		
		/* 权限控制-不属于动态UI无需定义 */
		private string _ATVT_CODE	= "";
		
		/* 单据数据状态定义  */
		private string UID_CODE    = "UID02140A";
		/// <summary>
		/// Set in OnInit from ZZGeneral.DbName() through the DbName property.
		/// </summary>
		private string _DbName     = "";
		/// <summary>
		/// Render builds its buttons from the entity's DATA_STATUS_CODE, not from this field.
		/// </summary>
		private string _DATA_STATUS_CODE = "NONE";
		private string _LOGON_LANG = "";
		/// <summary>
		/// Key into XLiveManagement, which OnInit uses to fetch LOGON_ID and, if needed,
		/// LOGON_LANG.
		/// </summary>
		private string _ZZLiveBlock = "";
		private string _ZZEventOpts = "";
		/// <summary>
		/// Read from the status data in OnInit and written back to it in Render, so the value
		/// carries over to the next request.
		/// </summary>
		private string _ZZVIEW_STATUS_CODE = "";
		private string _ZZVIEW_STAGEU_CODE = "";
		private string _ZZEventStatus = "";
		private string _ZZEventStage = "";
		private string _ZZEventArgs = "";
		private string _ZZLOGON_ID = "";
		/*数据字典编码及创建自己的类库*/
		private XConvert _Convert = new XConvert();
		/// <summary>
		/// Replaced by a fresh instance in OnInit before captions are loaded.
		/// </summary>
		private ZZCaptions _Captions = new ZZCaptions();
		
		/* 实体层定义 */
		private UID02140AE _UID02140AEntity = new UID02140AE();
		
		/* WebControl */
		private WebTextBox objPTERMTM_PTERM_CODE = new WebTextBox();
		/// <summary>
		/// Name box; OnInit gives it length 40, against 8 for the code box.
		/// </summary>
		private WebTextBox objPTERMTM_PTERM_NAME01 = new WebTextBox();
		
		
		#endregion
		
		/* 数据映射 */
		public void setValue()
		{
			// Post
			_UID02140AEntity.PTERM_CODE        = _Convert.ToString(objPTERMTM_PTERM_CODE.Text);
			// An empty IsPostBack means this is not a postback; this check needs _STATUS_DATA, so
			// OnInit must have run first.
			if ( _STATUS_DATA["IsPostBack"] == "" )
			{
				// 控件简单进行传值！实体类作为Controller实际不起作用
				if ( ZZGeneral.XRequest("lnk_"+"PTERMTM_PTERM_CODE") != "" )
				{
					// On a first request a non-empty lnk_PTERMTM_PTERM_CODE parameter wins over
					// the box, e.g. lnk_PTERMTM_PTERM_CODE=A001 sets PTERM_CODE to A001 whatever
					// the box holds.
					_UID02140AEntity.PTERM_CODE = ZZGeneral.XRequest("lnk_"+"PTERMTM_PTERM_CODE");
				}
			}
			// The name always comes from the box; it has no link override.
			_UID02140AEntity.PTERM_NAME01      = _Convert.ToString(objPTERMTM_PTERM_NAME01.Text);
		}
		
		/// <summary>
		/// Reverse of setValue: pushes entity values into the controls and stores the key in
		/// objWebPanels, which OnInit replaces, so this must run after OnInit.
		/// </summary>
		public void getValue()
		{
			// Don't remove this statement: ACTIVETAB reads the key back from the panel.
			objWebPanels["UID02140A", "XPTERM_CODE"] = _Convert.ToString(_UID02140AEntity.PTERM_CODE);
			objPTERMTM_PTERM_CODE.Text = _Convert.ToString(_UID02140AEntity.PTERM_CODE);
			objPTERMTM_PTERM_NAME01.Text = _Convert.ToString(_UID02140AEntity.PTERM_NAME01);
			// The security and audit captions take the entity strings directly, without _Convert;
			// they are filled even when the permission check kept them off the form.
			objPTERMTM_USECURITY_CODE1.Text = _UID02140AEntity.USECURITY_CODE1;
			objPTERMTM_USECURITY_CODE2.Text = _UID02140AEntity.USECURITY_CODE2;
			objPTERMTM_USECURITY_CODE3.Text = _UID02140AEntity.USECURITY_CODE3;
			objPTERMTM_USECURITY_CODE4.Text = _UID02140AEntity.USECURITY_CODE4;
			objPTERMTM_USECURITY_CODE5.Text = _UID02140AEntity.USECURITY_CODE5;
			objPTERMTM_USECURITY_CODE6.Text = _UID02140AEntity.USECURITY_CODE6;
			// The right is a number, so it is turned into text here.
			objPTERMTM_USECURITY_RIGHT.Text = _UID02140AEntity.USECURITY_RIGHT.ToString();
			// Audit fields: when and by whom the record was added and last changed.
			objPTERMTM_UZADD_DATE.Text = _UID02140AEntity.UZADD_DATE;
			objPTERMTM_UZADD_USER.Text = _UID02140AEntity.UZADD_USER;
			objPTERMTM_UZCHG_DATE.Text = _UID02140AEntity.UZCHG_DATE;
			objPTERMTM_UZCHG_USER.Text = _UID02140AEntity.UZCHG_USER;
		}
		
		/* 页面OnInit */
		public void OnInit(HttpContext objHttpContext)
		{
			// Reassigned here so the status keys and every helper below use the same page code.
			UID_CODE   = "UID02140A";
			// DbName must be set before the StreamContext below is created from it.
			DbName     = ZZGeneral.DbName();
			// The status data has to be initialised from the request before any key is read from
			// it.
			_STATUS_DATA.OnInit(objHttpContext);
			_STATUS_DATA["ZZXUID_CODE"]     = UID_CODE;
			_STATUS_DATA["ZZUSQL_CODE"]     = "QID02140A";
			// Event and view codes come from the status data, which Render writes back at the end
			// of the previous request.
			ZZEventOpts        = _STATUS_DATA["ZZEventOpts"];
			ZZLiveBlock        = _STATUS_DATA["ZZLiveBlock"];
			//设置语言
			LOGON_LANG         = _STATUS_DATA["LOGON_LANG"];  //取LIVE|session
			
			//设置Event状态！
			ZZEventStatus      = _STATUS_DATA["ZZEventStatus"];
			ZZEventStage       = _STATUS_DATA["ZZEventStage"];
			ZZEventArgs        = _STATUS_DATA["ZZEventArgs"];
			
			ZZVIEW_STATUS_CODE = _STATUS_DATA["ZZVIEW_STATUS_CODE"];
			ZZVIEW_STAGEU_CODE = _STATUS_DATA["ZZVIEW_STAGEU_CODE"];
			
			//数据设置！
			Trans              = new StreamContext(DbName);
			ZZTrace.Debug(ZFILE_NAME, "...123456...---"+ZZLiveBlock);
			//由XLiveManagement类进行控制
			XLiveManagement objLiveManagement = XLiveManagement.getInstance();
			objLiveManagement.DbName = DbName;
			// The logon ID read here is what the permission check uses when deciding on the
			// security captions.
			ZZLOGON_ID		   = objLiveManagement[ZZLiveBlock].getValue("LOGON_ID");
			// Language falls back to the session block only when the status data has none.
			if ( LOGON_LANG == "" )
			{
				LOGON_LANG     = objLiveManagement[ZZLiveBlock].getValue("LOGON_LANG");
			}
			_Convert.ZZLiveBlock   = ZZLiveBlock;
			_Convert.Trans         =  Trans;
			
			_Captions = new ZZCaptions();
			_Captions.DbName = DbName;
			
			_DocsPermission.Trans     = Trans;
			
			/* 数据库表创建表C权限参照表 */
			dbTab objdbTab   = new dbTab();
			objdbTab.UID_CODE   = UID_CODE;
			objdbTab.Trans      = Trans;
			// Create builds the panels for this page code, and they replace the instance from the
			// field initializer.
			objdbTab.Create();
			objWebPanels        = objdbTab.Panels;
			
			/* 面板loadData Part1 */
			oWindow.AddPanels(objWebPanels);
			oWindow.Trans         = Trans;
			oWindow.ZZLiveBlock   = ZZLiveBlock;
			oWindow.LOGON_LANG    = LOGON_LANG;            //给窗口控件传递语言！
			
			/*user defined config setting*/
			ZZSetting objZZSetting = new ZZSetting();
			objZZSetting.Trans = Trans;
			
			/* Load 界面文案 */
			_Captions.LoadCaption();
			
			/* Lookups */
			_WebOption.Name = "Txt_Quick_Field";
			_WebOption.STATUS_CODE = "VIEW";
			_WebOption.VIEW_STATUS_CODE = "VIEW";
			// When the setting is true, an any-column entry is added ahead of the column entries
			// and the option's status and stage are set to HIDDEN.
			Boolean bOldLookup = objZZSetting.getBoolean("ZZLOOKUP_ANY_COLUMN","YES");
			if ( bOldLookup )
                {
                    _WebOption.Add("ZZLOOKUP_ANY_COLUMN", _Captions.Caption(UID_CODE, "lbl_ZZLOOKUP_ANY_COLUMN"));
                    _WebOption.STATUS_CODE = "HIDDEN";
                    _WebOption.VIEW_STAGEU_CODE = "HIDDEN";
                }
			// Option keys use the TABLE.COLUMN form that Render also uses for its any-column
			// keyword list.
			_WebOption.Add("PTERMTM.PTERM_CODE", _Captions.Caption(UID_CODE, "lbl_PTERM_CODE"));
			_WebOption.Add("PTERMTM.PTERM_NAME01", _Captions.Caption(UID_CODE, "lbl_PTERM_NAME01"));
			
			// Lookup query code, given Trans and DbName before the lookup is added to the window.
			_WebLookup.UGET_CODE   = "QDD02140A";
			_WebLookup.Trans       = Trans;
			_WebLookup.DbName      = DbName;
			
			_WebLookup.XWebOption  = _WebOption;
			
			oWindow.AddLookUp(_WebLookup);
			
			//权限控制在ZZGeneral.DocsCheck方法无需定义！
			XOption objXOption = new XOption();
			objXOption.UID_CODE = UID_CODE;
			objXOption.Trans    = Trans;
			
			/* 设置联动属性 */
			XDepend objXDepend = new XDepend();
			objXDepend.UID_CODE = UID_CODE;
			objXDepend.Trans    = Trans;
			
			
			/* 自定义栏位[CDF:CustomDefined Field]动态UI创建 */
			ZZCDF objZZCDF = new ZZCDF();
			objZZCDF.UID_CODE = UID_CODE;
			objZZCDF.Trans    = Trans;
			
			/* WebForm */
			oXForm = new XForm();
			oXForm.UID_CODE    = UID_CODE;
			oXForm.DbName      = DbName;
			
			/* 本地栏位定义-表D */
			objPTERMTM_PTERM_CODE.Name = "Txt_"+"PTERMTM_PTERM_CODE";
			objPTERMTM_PTERM_CODE.OnBlurEvents = "";
			objPTERMTM_PTERM_CODE.Length = 8;
			objPTERMTM_PTERM_CODE.Height = 0;
			objPTERMTM_PTERM_CODE.Decimal_Point  = 0;
			objPTERMTM_PTERM_CODE.STATUS_CODE = "ADDNEW";
			
			objPTERMTM_PTERM_CODE.Compulsory = true;
			objPTERMTM_PTERM_CODE.Caption = _Captions.Caption(UID_CODE, "lbl_PTERM_CODE");
			objPTERMTM_PTERM_CODE.COLSPAN = 1;
			objPTERMTM_PTERM_CODE.ROWSPAN	= 1;
			// Index values set the order of the form's controls; custom fields take theirs from
			// ORDINAL, so they fall between or after these by value.
			objPTERMTM_PTERM_CODE.Index	   = 102000;
			objPTERMTM_PTERM_CODE.NEW_LINE = true;
			objPTERMTM_PTERM_CODE.NEW_CELL = true;
			objPTERMTM_PTERM_CODE.LINE_REVEAL = false;
			
			oXForm.AddObject(objPTERMTM_PTERM_CODE);
			objPTERMTM_PTERM_NAME01.Name = "Txt_"+"PTERMTM_PTERM_NAME01";
			objPTERMTM_PTERM_NAME01.OnBlurEvents = "";
			objPTERMTM_PTERM_NAME01.Length = 40;
			objPTERMTM_PTERM_NAME01.Height = 0;
			objPTERMTM_PTERM_NAME01.Decimal_Point  = 0;
			objPTERMTM_PTERM_NAME01.STATUS_CODE = "ADDNEW,UPDATE";
			
			objPTERMTM_PTERM_NAME01.Compulsory = true;
			objPTERMTM_PTERM_NAME01.Caption = _Captions.Caption(UID_CODE, "lbl_PTERM_NAME01");
			objPTERMTM_PTERM_NAME01.COLSPAN = 1;
			objPTERMTM_PTERM_NAME01.ROWSPAN	= 1;
			objPTERMTM_PTERM_NAME01.Index	   = 103000;
			objPTERMTM_PTERM_NAME01.NEW_LINE = true;
			objPTERMTM_PTERM_NAME01.NEW_CELL = true;
			objPTERMTM_PTERM_NAME01.LINE_REVEAL = false;
			
			oXForm.AddObject(objPTERMTM_PTERM_NAME01);
			/* 自定义栏位优先在表D下 */
			objZZCDF.Process();
			foreach (VContexts objVContexts in objZZCDF.ZZCDFS)
			{
				AComponent objCDFWeb;
				
				//按照字段类型自动创建
				if ( objVContexts.getValue("CDF_TP_CODE") == "D" )
				{
					objCDFWeb = new WebDateBox();
				}
				else
				if ( objVContexts.getValue("CDF_TP_CODE") == "L" )
				{
					objCDFWeb = new WebCheckBox();
				}
				else
				if ( objVContexts.getValue("CDF_TP_CODE") == "N" )
				{
					objCDFWeb = new WebFloatBox();
				}
				else
				{
					objCDFWeb = new WebTextBox();
				}
				
				objCDFWeb.Name = "Txt_CDF_" + objVContexts.getValue("CDF_CODE");
				objCDFWeb.Length = objVContexts.getInteger("CDF_LENGTH");
				objCDFWeb.Height = 1;
				objCDFWeb.Decimal_Point = objVContexts.getInteger("DECIMAL_POINT");
				
				objCDFWeb.STATUS_CODE = objVContexts.getValue("STATUS_CODE");
				
				// A nullable column makes the field optional, and a non-nullable one makes it
				// compulsory.
				objCDFWeb.Compulsory = !objVContexts.getBoolean("COLUMN_NULLABLE");
				// A non-empty LABEL_ID is looked up as a caption; otherwise the raw CDF_NAME01 is
				// shown.
				if ( objVContexts.getValue("LABEL_ID") != "" )
				{
					objCDFWeb.Caption = _Captions.Caption(UID_CODE, objVContexts.getValue("LABEL_ID"));
				}
				else
				{
					objCDFWeb.Caption = objVContexts.getValue("CDF_NAME01");
				}
				objCDFWeb.COLSPAN       = 1;
				objCDFWeb.ROWSPAN       = 1;
				objCDFWeb.Index         = objVContexts.getInteger("ORDINAL");
				
				objCDFWeb.NEW_LINE      = true;
				objCDFWeb.NEW_CELL      = true;
				objCDFWeb.LINE_REVEAL   = false;
				
				_ZZCDFElect.Add(objCDFWeb); /* 面板属性（约定）来源于表D,故表C不可设置是否可见属性 */
				oXForm.AddObject(objCDFWeb);
			}
			
			/* 自动布局-智能并布局反馈控制 */
			
				/* 动态UI权限--建立系统内部权限组制度 */
				if ( _DocsPermission.AccessRight(UID_CODE, ZZLOGON_ID, "SECURITY_CODE") )
				{
					// NEW_LINE on the odd codes pairs them on lines: 1 with 2, 3 with 4, 5 with 6.
					objPTERMTM_USECURITY_CODE1.NEW_LINE = true; 
					objPTERMTM_USECURITY_CODE1.Name = "Txt_"+"PTERMTM_USECURITY_CODE1"; 
					objPTERMTM_USECURITY_CODE1.Caption = _Captions.Caption(UID_CODE, "lbl_USECURITY_CODE1"); 
					oXForm.AuthObject(objPTERMTM_USECURITY_CODE1);
					
					objPTERMTM_USECURITY_CODE2.Name = "Txt_"+"PTERMTM_USECURITY_CODE2"; 
					objPTERMTM_USECURITY_CODE2.Caption = _Captions.Caption(UID_CODE, "lbl_USECURITY_CODE2"); 
					oXForm.AuthObject(objPTERMTM_USECURITY_CODE2);
					
					objPTERMTM_USECURITY_CODE3.NEW_LINE = true; 
					objPTERMTM_USECURITY_CODE3.Name = "Txt_"+"PTERMTM_USECURITY_CODE3"; 
					objPTERMTM_USECURITY_CODE3.Caption = _Captions.Caption(UID_CODE, "lbl_USECURITY_CODE3"); 
					oXForm.AuthObject(objPTERMTM_USECURITY_CODE3);
					
					objPTERMTM_USECURITY_CODE4.Name = "Txt_"+"PTERMTM_USECURITY_CODE4"; 
					objPTERMTM_USECURITY_CODE4.Caption = _Captions.Caption(UID_CODE, "lbl_USECURITY_CODE4"); 
					oXForm.AuthObject(objPTERMTM_USECURITY_CODE4);
					
					objPTERMTM_USECURITY_CODE5.NEW_LINE = true; 
					objPTERMTM_USECURITY_CODE5.Name = "Txt_"+"PTERMTM_USECURITY_CODE5"; 
					objPTERMTM_USECURITY_CODE5.Caption = _Captions.Caption(UID_CODE, "lbl_USECURITY_CODE5"); 
					oXForm.AuthObject(objPTERMTM_USECURITY_CODE5);
					
					objPTERMTM_USECURITY_CODE6.Name = "Txt_"+"PTERMTM_USECURITY_CODE6"; 
					objPTERMTM_USECURITY_CODE6.Caption = _Captions.Caption(UID_CODE, "lbl_USECURITY_CODE6"); 
					oXForm.AuthObject(objPTERMTM_USECURITY_CODE6);
					
					objPTERMTM_USECURITY_RIGHT.NEW_LINE = true; 
					objPTERMTM_USECURITY_RIGHT.Name = "Txt_"+"PTERMTM_USECURITY_RIGHT"; 
					objPTERMTM_USECURITY_RIGHT.Caption = _Captions.Caption(UID_CODE, "lbl_USECURITY_RIGHT"); 
					oXForm.AuthObject(objPTERMTM_USECURITY_RIGHT);
					
					// NEW_LINE false keeps the stage caption on the same line as the right
					// caption.
					objPTERMTM_USTAGE_CODE.NEW_LINE = false; 
					objPTERMTM_USTAGE_CODE.Name = "Txt_"+"PTERMTM_USTAGE_CODE"; 
					objPTERMTM_USTAGE_CODE.Caption = _Captions.Caption(UID_CODE, "lbl_USTAGE_CODE"); 
					oXForm.AuthObject(objPTERMTM_USTAGE_CODE);
					
					objPTERMTM_UZADD_DATE.NEW_LINE = true; 
					objPTERMTM_UZADD_DATE.Name = "Txt_"+"PTERMTM_UZADD_DATE"; 
					objPTERMTM_UZADD_DATE.Caption = _Captions.Caption(UID_CODE, "lbl_UZADD_DATE"); 
					oXForm.AuthObject(objPTERMTM_UZADD_DATE);
					
					objPTERMTM_UZADD_USER.Name = "Txt_"+"PTERMTM_UZADD_USER"; 
					objPTERMTM_UZADD_USER.Caption = _Captions.Caption(UID_CODE, "lbl_UZADD_USER"); 
					oXForm.AuthObject(objPTERMTM_UZADD_USER);
					
					objPTERMTM_UZCHG_DATE.NEW_LINE = true; 
					objPTERMTM_UZCHG_DATE.Name = "Txt_"+"PTERMTM_UZCHG_DATE"; 
					objPTERMTM_UZCHG_DATE.Caption = _Captions.Caption(UID_CODE, "lbl_UZCHG_DATE"); 
					oXForm.AuthObject(objPTERMTM_UZCHG_DATE);
					
					objPTERMTM_UZCHG_USER.Name = "Txt_"+"PTERMTM_UZCHG_USER"; 
					objPTERMTM_UZCHG_USER.Caption = _Captions.Caption(UID_CODE, "lbl_UZCHG_USER"); 
					oXForm.AuthObject(objPTERMTM_UZCHG_USER);
					
                }
				
				/* 动态UI权限控制 */
				
					objDATA_VFS_UXDIR_CODE.Name    = "Txt_DATA_VFS_UXDIR_CODE";
					// The hidden field is added for every user, outside the permission check.
					objDATA_VFS_UXDIR_CODE.Caption = _Captions.Caption(UID_CODE, "lbl_UXDIR_CODE");
					objDATA_VFS_UXDIR_CODE.NEW_CELL = true;
					objDATA_VFS_UXDIR_CODE.NEW_LINE = true;
					objDATA_VFS_UXDIR_CODE.Index    = 102002;
					objDATA_VFS_UXDIR_CODE.STATUS_CODE = "HIDDEN";
					oXForm.AddObject(objDATA_VFS_UXDIR_CODE);
				/* 动态UI权限控制 */
				
				    objPTERMTM_XUID_CODE.NEW_LINE = true;
					// The page-code caption is also added for every user, with the page code as
					// its fixed text.
					objPTERMTM_XUID_CODE.Name = "Txt_"+"PTERMTM_XUID_CODE";
					objPTERMTM_XUID_CODE.Caption = _Captions.Caption(UID_CODE, "lbl_XUID_CODE");
					objPTERMTM_XUID_CODE.Text = "UID02140A";
					oXForm.AuthObject(objPTERMTM_XUID_CODE);
			
			/* 设置表间联动关系 */
			objXDepend.Process();
			oXForm.AddXDepend(objXDepend.Depends);
			oWindow.AddWebForm(oXForm);
			
			//AddWebForm仅适合于表D输入，如果WxfByKeyWord=true则实际返回表N=QID02130A、UID02130A1(由表W定义)
			
			//控件属性设置！
			_WebCellsPanel.ZZMUKI_EDITION = IXLELIN_EDITION;
			// Grid setup: 15 rows a page, queried by QID02140A, in VIEW status by default.
			_WebCellsPanel.Name      = "Wxf";
			_WebCellsPanel.UID_CODE  = UID_CODE;				//表U编码
			_WebCellsPanel.USQL_CODE = "QID02140A";				//设定查询表N编码
			_WebCellsPanel.STATUS_CODE = "VIEW";				//默认控件状态
			_WebCellsPanel.IsRender  = true;					//是否自动创建控件
			_WebCellsPanel.DbName    = DbName;
			_WebCellsPanel.PageSize = 15;
			// The grid's OnInit runs after its properties are set; WxfLook_Up is set after OnInit.
			_WebCellsPanel.OnInit(objHttpContext);
			_WebCellsPanel.WxfLook_Up = true;     //有field="note_1"栏位,--此属性引发By Keyword问题解决
			
			// USQL_CODE was just set to a non-empty code, so the grid is added here.
			if ( _WebCellsPanel.USQL_CODE != "" )
			{
				oWindow.AddWxfPanel(_WebCellsPanel);
			}
				
			oWindow.DbName       = DbName;
			// The window's OnInit comes last, once all panels, lookup, form and grid have been
			// added to it.
			oWindow.OnInit(objHttpContext);
		}
		
		/* PageRender页面渲染 */
		public void Render(HtmlTextWriter objTextWriter)
		{
			/* 面板属性赋值 */
			objWebPanels.setValue(UID_CODE, "view_status", _WebCellsPanel.VIEW_STATUS);
			// The panel's stage entry is set from the view stage code read in OnInit.
			objWebPanels[UID_CODE, "stage"] = ZZVIEW_STAGEU_CODE;
				
			//*****************************
			/* 动态UI-BTN */
			dbToolbar objdbToolbar = new dbToolbar();
			// Buttons depend on the entity's data status, so the entity must be loaded before
			// Render; the result replaces objWebBTNS and is added to the window.
			objdbToolbar.BTNS_CODE = "BASIC;";
			objdbToolbar.UID_CODE = UID_CODE;
			objdbToolbar.Trans      = Trans;
			objdbToolbar.DATA_STATUS_CODE = _UID02140AEntity.DATA_STATUS_CODE;
			objdbToolbar.Process();
			objWebBTNS = objdbToolbar.XWebBTNS;
			
			ZZBTNS objOption_BTNS 		= new ZZBTNS();
			objOption_BTNS.BTNS_CODE    = "UID02140A_FUNS;Basic_VFS";
			objOption_BTNS.UID_CODE     = UID_CODE;
			objOption_BTNS.BTN_CLASS_CODE = "FUNS";		/* 指定附件按钮 */
			objOption_BTNS.Trans    	= Trans;
			objOption_BTNS.DATA_STATUS_CODE = _UID02140AEntity.DATA_STATUS_CODE;
			objOption_BTNS.Process();
			
			if ( objOption_BTNS.BTNS != null )
			{
			}
			
			ZZBTNS objPrint_BTNS 		= new ZZBTNS();
			objPrint_BTNS.BTNS_CODE     = "ADVANCE;UID02140A";
			objPrint_BTNS.UID_CODE      = UID_CODE;
			objPrint_BTNS.BTN_CLASS_CODE = "PRINT";		/* 按钮类别 */
			objPrint_BTNS.VIEW_STAGEU_CODE = ZZVIEW_STAGEU_CODE;
			objPrint_BTNS.Trans    		= Trans;
			objPrint_BTNS.DATA_STATUS_CODE = _UID02140AEntity.DATA_STATUS_CODE; /* 指定数据状态 */
			objPrint_BTNS.Process();
			
			if ( objPrint_BTNS.BTNS != null )
			{
			}
			
			//数据状态信息
				oWindow.AddToolBar(objWebBTNS);
			
			
			// The stage caption shows the current view stage.
			objPTERMTM_USTAGE_CODE.Text = ZZVIEW_STAGEU_CODE; /* 解决数据库需求的UT状态与表c事件交互 */
			// Writing the view codes back lets the next request read them in OnInit.
			_STATUS_DATA["ZZVIEW_STATUS_CODE"] = ZZVIEW_STATUS_CODE;
			_STATUS_DATA["ZZVIEW_STAGEU_CODE"] = ZZVIEW_STAGEU_CODE;
			
			oWindow.VIEW_STATUS_CODE = ZZVIEW_STATUS_CODE;
			oWindow.VIEW_STAGEU_CODE = ZZVIEW_STAGEU_CODE;
			
			//**控件创建后，有关控件属性的设置！**//
			_WebCellsPanel.Trans       = Trans;
			_WebCellsPanel.VIEW_STATUS_CODE = ZZVIEW_STATUS_CODE;
			_WebCellsPanel.VIEW_STAGEU_CODE = ZZVIEW_STAGEU_CODE;
			_WebCellsPanel.ZZEventArgs = ZZEventArgs;
			// The grid's pointer comes from the entity's PK_DATA.
			_WebCellsPanel.Pointer_Value = _UID02140AEntity.PK_DATA; /* 产生Xwhere */
			if ( _WebCellsPanel.USQL_CODE != "" )
			{
                // No filter is added unless both the option and the search text are non-empty.
                if( _WebOption.Text != "" && _WebLookup.Text != "" )
                {
                    string sKeywords = "";
					sKeywords += ";PTERMTM.PTERM_CODE";
					sKeywords += ";PTERMTM.PTERM_NAME01";
					ZZTrace.Error(ZFILE_NAME, "lookup_xxxxxx"+_WebOption.Text);
                    // An option containing ";" is used as the column list for an any-column
                    // search.
                    if ( _WebOption.Text.IndexOf(";") >= 0 )
                    {
                        _WebCellsPanel.AddXWhereClause("ZZLOOKUP_ANY_COLUMN", _WebOption.Text, _WebLookup.Text);
                    }
                    else
                    {
                        // The plain any-column entry searches both fixed columns, e.g. text "lift"
                        // matches ";PTERMTM.PTERM_CODE;PTERMTM.PTERM_NAME01"; any other option
                        // filters that one column, e.g. PTERMTM.PTERM_NAME01.
                        if ( _WebOption.Text == "ZZLOOKUP_ANY_COLUMN" )
                        {
                            _WebCellsPanel.AddXWhereClause("ZZLOOKUP_ANY_COLUMN", sKeywords, _WebLookup.Text);
                        }
                        else
                        {
                            _WebCellsPanel.AddXWhereClause("", _WebOption.Text, _WebLookup.Text);
                        }
                    }
                }
			}
			/* 此函数将由 Wxf 产生控件，与处理业务数据！ */
			_WebCellsPanel.Process();
			
			// Status data is handed over only after the grid is processed and the view codes are
			// written back.
			oWindow.WindowsStatus = _STATUS_DATA; /* 事件状态可以晚些赋值！ */
			oWindow.UID_CODE = "UID02140A";
			oWindow.Template = "";
			oWindow.Trans    = Trans;
			oWindow.Exceptions = Exceptions;
			// Writes the window, with its panels, toolbar, form and grid, to the HTML writer.
			oWindow.Render(objTextWriter);
		}
		
		
		#region 属性（封装数据）
		
		/* 数据实体 */
		public UID02140AE Entity
		{
			set
			{
				_UID02140AEntity = value;
			}
			get
			{
				return _UID02140AEntity;
			}
		}
		
		/* Web Controller */
		public string ZZLookup
		{
			set
			{
				// Sets the search text that Render reads, so it must be set before Render.
				_WebLookup.Text = value;
			}
			get
			{
				return _WebLookup.Text;
			}
		}
		
		public string ZZWebOption
		{
			set
			{
				// Sets the chosen option; a value containing ";" is taken as a column list in
				// Render.
				_WebOption.Text = value;
			}
			get
			{
				return _WebOption.Text;
			}
		}
		
		/* 查询表格 */
		public WebCellsPanel ZZWxfPanel
		{
			get
			{
				// Gives callers the grid that OnInit configures and Render filters.
				return _WebCellsPanel;
			}
		}
		
		/* WebPanels */
		public WebPanels ZZPanels
		{
			set
			{
				// OnInit replaces the panels with those built by dbTab, so a value set before
				// OnInit is lost.
				objWebPanels = value;
			}
			get
			{
				return objWebPanels;
			}
		}
		
		public string DbName
		{
			set
			{
				// Assigned by OnInit from ZZGeneral.DbName().
				_DbName = value;
			}
			get
			{
				return _DbName;
			}
		}
		
		public string ZZLiveBlock
		{
			set
			{
				// OnInit overwrites this from the status data.
				_ZZLiveBlock = value;
			}
			get
			{
				return _ZZLiveBlock;
			}
		}
		
		public string ZZLOGON_ID
		{
			set
			{
				// OnInit overwrites this from the live block, and the permission check uses it.
				_ZZLOGON_ID = value;
			}
			get
			{
				return _ZZLOGON_ID;
			}
		}
		
		public string ZZEventOpts
		{
			set
			{
				_ZZEventOpts = value;
			}
			get
			{
				return _ZZEventOpts;
			}
		}
		
		public string ZZVIEW_STATUS_CODE
		{
			set
			{
				// OnInit loads this from the status data, and Render saves it back, so a value set
				// between the two is what carries over.
				_ZZVIEW_STATUS_CODE = value;
			}
			get
			{
				return _ZZVIEW_STATUS_CODE;
			}
		}
		
		public string ZZVIEW_STAGEU_CODE
		{
			set
			{
				// Same as the status code; Render also copies it into the stage caption and the
				// panel.
				_ZZVIEW_STAGEU_CODE = value;
			}
			get
			{
				return _ZZVIEW_STAGEU_CODE;
			}
		}
		
		public string ZZEventStatus
		{
			set
			{
				_ZZEventStatus = value;
			}
			get
			{
				return _ZZEventStatus;
			}
		}
		
		public string ZZEventStage
		{
			set
			{
				_ZZEventStage = value;
			}
			get
			{
				return _ZZEventStage;
			}
		}
		
		public string ZZEventArgs
		{
			set
			{
				_ZZEventArgs = value;
			}
			get
			{
				return _ZZEventArgs;
			}
		}
		
		public string LOGON_LANG
		{
			set
			{
				_LOGON_LANG = value;
			}
			get
			{
				return _LOGON_LANG;
			}
		}
		
		public string ATVT_CODE
		{
			set
			{
				_ATVT_CODE = value;
			}
			get
			{
				return _ATVT_CODE;
			}
		}
        
        #region 绝密数据校验
        
        public string DATA_STATUS_CODE
        {
            set
            {
                // The toolbar in Render reads the entity's status, not this value.
                _DATA_STATUS_CODE = value;
            }
            get
            {
                return _DATA_STATUS_CODE;
            }
        }
		
		#endregion
		
		#endregion
	}
}

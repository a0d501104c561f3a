/*
 * Builds the HTML of a screen from form controls, a lookup box, a paged grid and a toolbar, and
 * keeps values for a user in the ASP.NET session. Window holds the parts: OnInit has each control
 * read its posted value, and Render writes one post form with status fields, toolbar buttons,
 * messages, lookup, form and grid. Every button is a submit whose formaction URL carries
 * ZZEventArgs and ZZEventStatus in its query string. The grid runs a ZZSQL-defined query through
 * ZZQLite and QueryRows into Wxf, keys each row by its primary-key columns, and Render writes one
 * page of it.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Web;
using System.Web.UI;
using Dot.StreamObject;
using Ixlelin.Framework.Util;
using Ixlelin.Framework.Cascade.UI.Web;
using Ixlelin.Framework.Cascade.UI.Web.Csgex;

namespace Ixlelin.Framework.UI
{
	/// <summary>A form control: it renders itself and reads its posted value by Name.</summary>
	public abstract class AComponent
	{
		public string Name { get; set; } = "";
		public string Text { get; set; } = "";
		public string Caption { get; set; } = "";
		public int Length { get; set; }
		public int Height { get; set; }
		public int Decimal_Point { get; set; }
		/// <summary>The view statuses in which the control is editable; "HIDDEN" hides it.</summary>
		public string STATUS_CODE { get; set; } = "";
		public bool Compulsory { get; set; }
		public int COLSPAN { get; set; }
		public int ROWSPAN { get; set; }
		public int Index { get; set; }
		public bool NEW_LINE { get; set; }
		public bool NEW_CELL { get; set; }
		public bool LINE_REVEAL { get; set; }

		/// <summary>True when the view status is in the ","-list; an empty view status is VIEW.</summary>
		public static bool InStatus(string cStatusCodes, string cView)
		{
			// Splits at commas without trimming, so "VIEW, EDIT" holds " EDIT" and does not match
			// EDIT; an empty view counts as VIEW.
			return Array.IndexOf(cStatusCodes.Split(','), cView == "" ? "VIEW" : cView) >= 0;
		}

		public static string Encode(string cText)
		{
			// Used for every value written inside a double-quoted attribute.
			return HttpUtility.HtmlAttributeEncode(cText);
		}

		public virtual void ReadPost(HttpRequest objRequest)
		{
			// A field absent from the request keeps its current Text rather than becoming empty.
			Text = objRequest[Name] ?? Text;
		}

		/// <summary>Writes the input; a read-only one still posts its value.</summary>
		public virtual void Render(HtmlTextWriter objWriter, bool bEditable)
		{
			Input(objWriter, "text", bEditable ? "" : " readonly");
		}

		protected void Input(HtmlTextWriter objWriter, string cType, string cMore)
		{
			// maxlength is written only for a positive Length; cMore is appended as given, so
			// callers encode anything inside it.
			objWriter.Write("<input type=\"" + cType + "\" name=\"" + Encode(Name) + "\" value=\"" + Encode(Text) + "\"" + (Length > 0 ? " maxlength=\"" + Length + "\"" : "") + cMore + ">");
		}
	}

	public class WebTextBox : AComponent
	{
		public string OnBlurEvents { get; set; } = "";

		public override void Render(HtmlTextWriter objWriter, bool bEditable)
		{
			Input(objWriter, "text", (bEditable ? "" : " readonly") + (OnBlurEvents != "" ? " onblur=\"" + Encode(OnBlurEvents) + "\"" : ""));
		}
	}

	public class WebDateBox : AComponent
	{
		public override void Render(HtmlTextWriter objWriter, bool bEditable)
		{
			Input(objWriter, "date", bEditable ? "" : " readonly");
		}
	}

	public class WebFloatBox : AComponent
	{
		public override void Render(HtmlTextWriter objWriter, bool bEditable)
		{
			Input(objWriter, "number", " step=\"any\"" + (bEditable ? "" : " readonly"));
		}
	}

	/// <summary>Checked is "YES".</summary>
	public class WebCheckBox : AComponent
	{
		public override void Render(HtmlTextWriter objWriter, bool bEditable)
		{
			// Checkboxes take no readonly, so a non-editable one cancels its clicks instead; it
			// posts "YES" only when checked.
			objWriter.Write("<input type=\"checkbox\" name=\"" + Encode(Name) + "\" value=\"YES\"" + (Text == "YES" ? " checked" : "") + (bEditable ? "" : " onclick=\"return false\"") + ">");
		}
	}

	/// <summary>Read-only text.</summary>
	public class WebCaption : AComponent
	{
		public override void Render(HtmlTextWriter objWriter, bool bEditable)
		{
			// The name goes into id rather than name, so a caption posts nothing, and Text is
			// HTML-encoded.
			objWriter.Write("<span id=\"" + Encode(Name) + "\">" + HttpUtility.HtmlEncode(Text) + "</span>");
		}
	}

	public class WebHideBox : AComponent
	{
		public override void Render(HtmlTextWriter objWriter, bool bEditable)
		{
			// Posts the value without showing it; bEditable plays no part.
			Input(objWriter, "hidden", "");
		}
	}

	/// <summary>The form: its fields in Index order, then the record-info fields.</summary>
	public class XForm
	{
		private List<AComponent> _Objects = new List<AComponent>();
		private List<AComponent> _AuthObjects = new List<AComponent>();
		public string UID_CODE { get; set; } = "";
		public string DbName { get; set; } = "";
		public List<VContexts> Depends = new List<VContexts>();

		public void AddObject(AComponent objComponent)
		{
			_Objects.Add(objComponent);
		}

		public void AuthObject(AComponent objComponent)
		{
			_AuthObjects.Add(objComponent);
		}

		public void AddXDepend(List<VContexts> objDepends)
		{
			Depends = objDepends;
		}

		public List<AComponent> Components
		{
			get
			{
				List<AComponent> objAll = new List<AComponent>(_Objects);
				// List.Sort is not stable, so controls with equal Index may come out in any order;
				// the record-info fields are appended after sorting and keep their added order.
				objAll.Sort((a, b) => a.Index.CompareTo(b.Index));
				objAll.AddRange(_AuthObjects);
				return objAll;
			}
		}

		public void Render(HtmlTextWriter objWriter, string cView)
		{
			List<AComponent> objAll = Components;
			List<AComponent> objShown = objAll.FindAll(c => c.STATUS_CODE != "HIDDEN");
			// Hidden controls are written first as hidden inputs outside the table, so their
			// values still post.
			foreach (AComponent objComponent in objAll.FindAll(c => c.STATUS_CODE == "HIDDEN"))
			{
				new WebHideBox { Name = objComponent.Name, Text = objComponent.Text }.Render(objWriter, false);
			}
			objWriter.Write("<table class=\"form\"><tr>");
			foreach (AComponent objComponent in objShown)
			{
				// NEW_LINE closes the table row and opens another; COLSPAN, ROWSPAN and the other
				// layout fields play no part here.
				if (objComponent.NEW_LINE)
				{
					objWriter.Write("</tr><tr>");
				}
				objWriter.Write("<th>" + HttpUtility.HtmlEncode(objComponent.Caption) + (objComponent.Compulsory ? " *" : "") + "</th><td>");
				// A control is editable only when the view status is in its STATUS_CODE list.
				objComponent.Render(objWriter, AComponent.InStatus(objComponent.STATUS_CODE, cView));
				objWriter.Write("</td>");
			}
			objWriter.Write("</tr></table>");
		}
	}

	/// <summary>The rows of ZZDEPEND for a screen.</summary>
	public class XDepend
	{
		public string UID_CODE { get; set; } = "";
		public StreamContext Trans { get; set; }
		public List<VContexts> Depends = new List<VContexts>();

		public void Process()
		{
			Depends = VContexts.Read(Trans, "SELECT * FROM ZZDEPEND WHERE UID_CODE = @p0", UID_CODE);
		}
	}

	/// <summary>The custom fields (ZZCDF) of a screen, in ORDINAL order.</summary>
	public class ZZCDF
	{
		public string UID_CODE { get; set; } = "";
		public StreamContext Trans { get; set; }
		public List<VContexts> ZZCDFS = new List<VContexts>();

		public void Process()
		{
			ZZCDFS = VContexts.Read(Trans, "SELECT * FROM ZZCDF WHERE UID_CODE = @p0 ORDER BY ORDINAL", UID_CODE);
		}
	}

	public class XOption
	{
		public string UID_CODE { get; set; } = "";
		public StreamContext Trans { get; set; }
	}

	/// <summary>The lookup's column: a hidden field while STATUS_CODE is HIDDEN, else a select.</summary>
	public class WebOption : AComponent
	{
		private List<string[]> _Options = new List<string[]>();
		public string VIEW_STATUS_CODE { get; set; } = "";
		public string VIEW_STAGEU_CODE { get; set; } = "";

		public void Add(string cValue, string cCaption)
		{
			_Options.Add(new string[] { cValue, cCaption });
		}

		public override void Render(HtmlTextWriter objWriter, bool bEditable)
		{
			// With no text the first option is taken and kept in Text, so the rendered value and
			// later reads agree.
			if (Text == "" && _Options.Count > 0)
			{
				Text = _Options[0][0];
			}
			if (STATUS_CODE == "HIDDEN")
			{
				// A hidden option still posts its value.
				Input(objWriter, "hidden", "");
				return;
			}
			objWriter.Write("<select name=\"" + Encode(Name) + "\">");
			foreach (string[] cOption in _Options)
			{
				// Selected only when the option's value equals Text exactly.
				objWriter.Write("<option value=\"" + Encode(cOption[0]) + "\"" + (cOption[0] == Text ? " selected" : "") + ">" + HttpUtility.HtmlEncode(cOption[1]) + "</option>");
			}
			objWriter.Write("</select>");
		}
	}

	/// <summary>The lookup box: its text, its column (XWebOption) and a button posting RETRIEVE;LOOKUP.</summary>
	public class WebLookup : AComponent
	{
		public string UGET_CODE { get; set; } = "";
		public StreamContext Trans { get; set; }
		public string DbName { get; set; } = "";
		public WebOption XWebOption { get; set; } = new WebOption();

		public WebLookup()
		{
			// The search text posts under "ZZLookup".
			Name = "ZZLookup";
		}

		public override void ReadPost(HttpRequest objRequest)
		{
			base.ReadPost(objRequest);
			// The select of columns reads its own posted value too.
			XWebOption.ReadPost(objRequest);
		}

		public void Render(HtmlTextWriter objWriter, string cAction, string cView)
		{
			// Editability follows the option's VIEW_STATUS_CODE list, not the lookup's own
			// STATUS_CODE.
			bool bActive = InStatus(XWebOption.VIEW_STATUS_CODE, cView);
			objWriter.Write("<div class=\"lookup\">");
			XWebOption.Render(objWriter, bActive);
			Input(objWriter, "search", bActive ? "" : " readonly");
			// Posts RETRIEVE;LOOKUP with status VIEW, which BaseAction.Process splits into
			// OnRetrieve("LOOKUP").
			Window.Button(objWriter, cAction, "Lookup", "RETRIEVE;LOOKUP", "VIEW", "", bActive);
			objWriter.Write("</div>");
		}
	}

	/// <summary>Values kept for a screen between requests: text by (uid, key), or a VContexts.</summary>
	public class WebPanels
	{
		private Dictionary<string, object> _Values = new Dictionary<string, object>();

		public string this[string cUID_CODE, string cKey]
		{
			get
			{
				object objValue;
				// Text and VContexts values share one dictionary: a stored VContexts read here
				// gives "", and getVContexts gives a new empty one for stored text.
				return _Values.TryGetValue(cUID_CODE + "|" + cKey, out objValue) ? objValue as string ?? "" : "";
			}
			// Null is stored as "" so reads never return null.
			set { _Values[cUID_CODE + "|" + cKey] = value ?? ""; }
		}

		public VContexts getVContexts(string cUID_CODE, string cKey)
		{
			object objValue;
			return _Values.TryGetValue(cUID_CODE + "|" + cKey, out objValue) ? objValue as VContexts ?? new VContexts() : new VContexts();
		}

		public void setValue(string cUID_CODE, string cKey, VContexts objValue)
		{
			_Values[cUID_CODE + "|" + cKey] = objValue;
		}
	}

	/// <summary>Hands back the WebPanels kept in the ASP.NET session (a new one where there is none).</summary>
	public class dbTab
	{
		public string UID_CODE { get; set; } = "";
		public StreamContext Trans { get; set; }
		public WebPanels Panels { get; set; } = new WebPanels();

		public void Create()
		{
			HttpContext objContext = HttpContext.Current;
			System.Web.SessionState.HttpSessionState objSession = objContext == null ? null : objContext.Session;
			// Outside a request or without session state a fresh WebPanels is used and nothing is
			// kept.
			Panels = (objSession == null ? null : objSession["WebPanels"] as WebPanels) ?? new WebPanels();
			if (objSession != null)
			{
				// Stored back so a newly made WebPanels is found on the next request.
				objSession["WebPanels"] = Panels;
			}
		}
	}

	/// <summary>The window's status values, read from the request and written back as hidden inputs.</summary>
	public class XStatus
	{
		public static readonly string[] KEYS = { "ZZLiveBlock", "LOGON_LANG", "ZZEventStatus", "ZZEventStage", "ZZEventArgs", "ZZEventOpts", "ZZVIEW_STATUS_CODE", "ZZVIEW_STAGEU_CODE", "IsPostBack" };
		public Dictionary<string, string> Values = new Dictionary<string, string>();

		public void OnInit(HttpContext objHttpContext)
		{
			foreach (string cKey in KEYS)
			{
				// Every key is present afterwards, with "" for those missing from the request.
				Values[cKey] = objHttpContext.Request[cKey] ?? "";
			}
		}

		public string this[string cKey]
		{
			get
			{
				string cValue;
				return Values.TryGetValue(cKey, out cValue) ? cValue : "";
			}
			set { Values[cKey] = value ?? ""; }
		}
	}

	/// <summary>Buttons: ZZBTNS rows (CAPTION, EVENT_ARGS, EVENT_STATUS, VIEW_STATUS_CODE, ...).</summary>
	public class WebBTNS
	{
		public List<VContexts> Buttons = new List<VContexts>();
	}

	/// <summary>The buttons of the ";"-listed sets that fit the class and the record's data status; BTNS is null when none does.</summary>
	public class ZZBTNS
	{
		public string BTNS_CODE { get; set; } = "";
		public string UID_CODE { get; set; } = "";
		public string BTN_CLASS_CODE { get; set; } = "";
		public StreamContext Trans { get; set; }
		public string DATA_STATUS_CODE { get; set; } = "";
		public string VIEW_STAGEU_CODE { get; set; } = "";
		public WebBTNS BTNS;

		public void Process()
		{
			WebBTNS objBTNS = new WebBTNS();
			// Each ";"-separated code runs its own query, so rows come out code by code, each in
			// ORDINAL order; an empty BTNS_CODE queries the code "".
			foreach (string cCode in BTNS_CODE.Split(';'))
			{
				foreach (VContexts objRow in VContexts.Read(Trans, "SELECT * FROM ZZBTNS WHERE BTNS_CODE = @p0 ORDER BY ORDINAL", cCode))
				{
					// An empty BTN_CLASS_CODE takes every class, and a row with empty
					// DATA_STATUS_CODE fits every data status: class "" and status NEW keep rows
					// whose status is "" or NEW.
					if ((BTN_CLASS_CODE == "" || objRow["BTN_CLASS_CODE"] == BTN_CLASS_CODE)
						&& (objRow["DATA_STATUS_CODE"] == "" || objRow["DATA_STATUS_CODE"] == DATA_STATUS_CODE))
					{
						objBTNS.Buttons.Add(objRow);
					}
				}
			}
			BTNS = objBTNS.Buttons.Count > 0 ? objBTNS : null;
		}
	}

	public class dbToolbar
	{
		public string BTNS_CODE { get; set; } = "";
		public string UID_CODE { get; set; } = "";
		public StreamContext Trans { get; set; }
		public string DATA_STATUS_CODE { get; set; } = "";
		public WebBTNS XWebBTNS = new WebBTNS();

		public void Process()
		{
			ZZBTNS objBTNS = new ZZBTNS { BTNS_CODE = BTNS_CODE, UID_CODE = UID_CODE, Trans = Trans, DATA_STATUS_CODE = DATA_STATUS_CODE };
			objBTNS.Process();
			// Falls back to an empty set so callers can walk Buttons without a null check.
			XWebBTNS = objBTNS.BTNS ?? new WebBTNS();
		}
	}

	/// <summary>The grid: the rows of query USQL_CODE with the where clauses added, PageSize a page, each row picking its record.</summary>
	public class WebCellsPanel
	{
		private List<string[]> _Clauses = new List<string[]>();
		public string ZZMUKI_EDITION { get; set; } = "";
		public string Name { get; set; } = "";
		public string UID_CODE { get; set; } = "";
		public string USQL_CODE { get; set; } = "";
		/// <summary>The view statuses in which the rows can be picked.</summary>
		public string STATUS_CODE { get; set; } = "";
		public bool IsRender { get; set; }
		public string DbName { get; set; } = "";
		public int PageSize { get; set; }
		public bool WxfLook_Up { get; set; }
		/// <summary>The grid's state: PAGE.</summary>
		public VContexts VIEW_STATUS { get; set; } = new VContexts();
		public StreamContext Trans { get; set; }
		public string VIEW_STATUS_CODE { get; set; } = "";
		public string VIEW_STAGEU_CODE { get; set; } = "";
		public string ZZEventArgs { get; set; } = "";
		/// <summary>The PK_DATA of the row to mark.</summary>
		public string Pointer_Value { get; set; } = "";
		public Wxf Wxf = new Wxf();

		/// <summary>Reads the posted page.</summary>
		public void OnInit(HttpContext objHttpContext)
		{
			// The field is named after the grid, so Name "grid" reads grid_PAGE; when it is absent
			// the stored page stays.
			string cPage = objHttpContext.Request[Name + "_PAGE"];
			if (cPage != null)
			{
				VIEW_STATUS["PAGE"] = cPage;
			}
		}

		public void AddXWhereClause(string cKind, string cColumns, string cValue)
		{
			// Clauses are kept raw and handed to ZZQLite only in Process, once the query has been
			// loaded.
			_Clauses.Add(new string[] { cKind, cColumns, cValue });
		}

		/// <summary>Runs the query into Wxf, as UID02140AM.Search does.</summary>
		public void Process()
		{
			ZZSQLStatement objStatement = new ZZSQLStatement { Trans = Trans, UID_CODE = UID_CODE };
			objStatement.Process(USQL_CODE);
			ZZQLite objQLite = objStatement.oZZQLite;
			foreach (string[] cClause in _Clauses)
			{
				objQLite.AddXWhereClause(cClause[0], cClause[1], cClause[2]);
			}
			// Make leaves the values on Trans, and the Open below takes them, so nothing else may
			// use the context between the two.
			objQLite.Make();
			QueryRows objRows = new QueryRows(Trans) { CommandText = objQLite.SQLStatement };
			objRows.Open();
			// One Wxf column is declared per mapping, by its Name, before any row is added.
			Wxf.XDeclareStart();
			objQLite.AttributeMappings.ForEach(Wxf.XDeclare);
			Wxf.XDeclareFinal();
			ZZCOLUMN objColumnInfo = new ZZCOLUMN { Trans = Trans };
			for (; !objRows.EOF; objRows.MoveNext())
			{
				List<string> objKeys = new List<string>();
				Wxf.AddNew();
				for (int i = 0; i < objQLite.AttributeMappings.Count; i++)
				{
					AttributeMapping objMapping = objQLite.AttributeMappings[i];
					// Matched by position: the i-th SELECT column feeds the i-th mapping.
					Wxf[objMapping.Name] = objRows[i];
					// The context caches each table's key, so only the first row queries it.
					objColumnInfo.getDefault(objMapping.TableName, objMapping.ColumnName);
					if (objColumnInfo.PK_COLUMN_BIT)
					{
						// Each key column gives the base64 of "COLUMN=value"; key columns A=1 and
						// B=2 give the encodings of "A=1" and "B=2" joined with "|", and a row
						// with no key column gets "".
						objKeys.Add(ZZGeneral.Base64Encoder(objMapping.ColumnName + "=" + objRows[i]));
					}
				}
				Wxf.PK_DATA = string.Join("|", objKeys);
				Wxf.Update();
			}
			objRows.Close();
		}

		public void Render(HtmlTextWriter objWriter, string cAction, ZZCaptions objCaptions)
		{
			if (!IsRender)
			{
				return;
			}
			DataTable objTable = Wxf.Table;
			// Rounds up and is at least 1: 25 rows with PageSize 10 give 3 pages, 0 rows give 1.
			int iPages = Math.Max(1, (objTable.Rows.Count + PageSize - 1) / PageSize);
			// The stored page is clamped into 1 to iPages and written back, so a posted page 7 of
			// 3 shows page 3.
			int iPage = Math.Min(Math.Max(VIEW_STATUS.getInteger("PAGE"), 1), iPages);
			VIEW_STATUS["PAGE"] = iPage.ToString();
			bool bActive = AComponent.InStatus(STATUS_CODE, VIEW_STATUS_CODE);
			objWriter.Write("<table class=\"grid\"><tr>");
			// Every column but the last is shown, headed by the caption of lbl_ plus the column's
			// name.
			for (int c = 0; c < objTable.Columns.Count - 1; c++)
			{
				objWriter.Write("<th>" + HttpUtility.HtmlEncode(objCaptions.Caption(UID_CODE, "lbl_" + objTable.Columns[c].ColumnName)) + "</th>");
			}
			objWriter.Write("</tr>");
			// Only the current page: page 2 of size 10 covers rows 10 to 19, fewer on the last
			// page.
			for (int r = (iPage - 1) * PageSize; r < Math.Min(iPage * PageSize, objTable.Rows.Count); r++)
			{
				DataRow objRow = objTable.Rows[r];
				// The row whose PK_DATA equals Pointer_Value is marked current.
				objWriter.Write(objRow["PK_DATA"].ToString() == Pointer_Value ? "<tr class=\"current\">" : "<tr>");
				for (int c = 0; c < objTable.Columns.Count - 1; c++)
				{
					objWriter.Write("<td>");
					if (c == 0)
					{
						// The first cell is a button posting RETRIEVE;PICKUP with the row's
						// PK_DATA in ZZEventOpts.
						Window.Button(objWriter, cAction, objRow[c].ToString(), "RETRIEVE;PICKUP", "VIEW", "&ZZEventOpts=" + HttpUtility.UrlEncode(objRow["PK_DATA"].ToString()), bActive);
					}
					else
					{
						objWriter.Write(HttpUtility.HtmlEncode(objRow[c].ToString()));
					}
					objWriter.Write("</td>");
				}
				objWriter.Write("</tr>");
			}
			objWriter.Write("</table><div class=\"pages\">");
			for (int p = 1; p <= iPages; p++)
			{
				// Each button carries its page number in the URL; the current page's is disabled,
				// and all are when the grid is not active.
				Window.Button(objWriter, cAction, p.ToString(), "RETRIEVE", "VIEW", "&" + Name + "_PAGE=" + p, bActive && p != iPage);
			}
			// Posts the current page too, so a submit from another button stays on it.
			objWriter.Write("<input type=\"hidden\" name=\"" + Name + "_PAGE\" value=\"" + iPage + "\"></div>");
		}
	}

	/// <summary>The page: one form holding the status, toolbar, messages, lookup, form fields and grid.</summary>
	public class Window
	{
		private List<WebPanels> _Panels = new List<WebPanels>();
		private WebLookup _LookUp;
		private XForm _WebForm;
		private WebCellsPanel _WxfPanel;
		private WebBTNS _ToolBar = new WebBTNS();
		private string _Action = "";
		public StreamContext Trans { get; set; }
		public string ZZLiveBlock { get; set; } = "";
		public string LOGON_LANG { get; set; } = "";
		public string DbName { get; set; } = "";
		public string VIEW_STATUS_CODE { get; set; } = "";
		public string VIEW_STAGEU_CODE { get; set; } = "";
		public XStatus WindowsStatus { get; set; } = new XStatus();
		public string UID_CODE { get; set; } = "";
		public string Template { get; set; } = "";
		public List<LogisticException> Exceptions { get; set; } = new List<LogisticException>();

		public void AddPanels(WebPanels objPanels) { _Panels.Add(objPanels); }
		public void AddLookUp(WebLookup objLookUp) { _LookUp = objLookUp; }
		public void AddWebForm(XForm objForm) { _WebForm = objForm; }
		public void AddWxfPanel(WebCellsPanel objPanel) { _WxfPanel = objPanel; }
		public void AddToolBar(WebBTNS objBTNS) { _ToolBar = objBTNS ?? new WebBTNS(); }

		/// <summary>Every control the window holds reads its posted value.</summary>
		public void OnInit(HttpContext objHttpContext)
		{
			// The request path is both the form's target and the base of every button URL.
			_Action = objHttpContext.Request.Path;
			if (_LookUp != null)
			{
				_LookUp.ReadPost(objHttpContext.Request);
			}
			if (_WebForm != null)
			{
				// Components returns a new list on each call, but it holds the same control
				// objects, so their Text is what changes.
				_WebForm.Components.ForEach(c => c.ReadPost(objHttpContext.Request));
			}
		}

		/// <summary>A submit button posting the form with its own event (formaction), disabled when not active.</summary>
		public static void Button(HtmlTextWriter objWriter, string cAction, string cCaption, string cEventArgs, string cEventStatus, string cMore, bool bActive)
		{
			string cUrl = cAction + "?ZZEventArgs=" + HttpUtility.UrlEncode(cEventArgs) + "&ZZEventStatus=" + HttpUtility.UrlEncode(cEventStatus) + cMore;
			objWriter.Write("<button type=\"submit\" formaction=\"" + AComponent.Encode(cUrl) + "\"" + (bActive ? "" : " disabled") + ">" + HttpUtility.HtmlEncode(cCaption) + "</button>");
		}

		public void Render(HtmlTextWriter objWriter)
		{
			ZZCaptions objCaptions = new ZZCaptions { DbName = DbName };
			// Captions are loaded afresh on each render through their own context.
			objCaptions.LoadCaption();
			// The title is the caption whose label equals the UID_CODE, else the UID_CODE itself.
			string cTitle = HttpUtility.HtmlEncode(objCaptions.Caption(UID_CODE, UID_CODE));
			objWriter.Write("<!DOCTYPE html><html><head><meta charset=\"utf-8\"><title>" + cTitle + "</title>"
				+ "<style>body{font-family:sans-serif}th{text-align:left}.errors{color:#b00}.grid td,.grid th{border-bottom:1px solid #ccc;padding:2px 8px}.current{background:#ffd}</style>"
				+ "</head><body><form method=\"post\" action=\"" + AComponent.Encode(_Action) + "\"><h1>" + cTitle + "</h1>");
			foreach (KeyValuePair<string, string> objStatus in WindowsStatus.Values)
			{
				// Status values carry over as hidden inputs, except the event fields, which come
				// from the button URL, and IsPostBack, written next as YES.
				if (objStatus.Key != "ZZEventArgs" && objStatus.Key != "ZZEventStatus" && objStatus.Key != "ZZEventOpts" && objStatus.Key != "IsPostBack")
				{
					objWriter.Write("<input type=\"hidden\" name=\"" + AComponent.Encode(objStatus.Key) + "\" value=\"" + AComponent.Encode(objStatus.Value) + "\">");
				}
			}
			objWriter.Write("<input type=\"hidden\" name=\"IsPostBack\" value=\"YES\"><div class=\"toolbar\">");
			foreach (VContexts objButton in _ToolBar.Buttons)
			{
				// Only buttons whose VIEW_STATUS_CODE list holds the window's view status are
				// written, and those always enabled.
				if (AComponent.InStatus(objButton["VIEW_STATUS_CODE"], VIEW_STATUS_CODE))
				{
					Button(objWriter, _Action, objButton["CAPTION"], objButton["EVENT_ARGS"], objButton["EVENT_STATUS"], "", true);
				}
			}
			objWriter.Write("</div><ul class=\"errors\">");
			foreach (LogisticException objException in Exceptions)
			{
				// Each message shows the caption of lbl_ plus the exception's Name, then its
				// Logistic and Refx text, encoded together.
				objWriter.Write("<li>" + HttpUtility.HtmlEncode(objCaptions.Caption(UID_CODE, "lbl_" + objException.Name) + ": " + objException.Logistic + " " + objException.Refx) + "</li>");
			}
			objWriter.Write("</ul>");
			// Lookup, form and grid are each optional and written in that order when set.
			if (_LookUp != null)
			{
				_LookUp.Render(objWriter, _Action, VIEW_STATUS_CODE);
			}
			if (_WebForm != null)
			{
				_WebForm.Render(objWriter, VIEW_STATUS_CODE);
			}
			if (_WxfPanel != null)
			{
				_WxfPanel.Render(objWriter, _Action, objCaptions);
			}
			objWriter.Write("</form></body></html>");
		}
	}
}

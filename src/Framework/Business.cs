/*
 * Supplies the request pipeline and the table-driven helpers that screens use: captions, rights,
 * settings, defaults, data permissions and configured queries. BaseAction takes each request, runs
 * OnInit, hands the action in ZZEventArgs to the matching virtual handler and renders the
 * response, with subclasses overriding the handlers. Most helpers query the StreamContext in Trans
 * through VContexts.Read with @p parameters, so Trans must be set before their first call.
 * ZZSQLStatement loads a query's columns into a ZZQLite, callers add where clauses, and Make
 * builds the SELECT and leaves its values on Trans.Parameters for the next QueryRows.Open to bind.
 */
using System.Collections.Generic;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using Dot.StreamObject;
using Ixlelin.Framework.Util;
using Ixlelin.Framework.Cascade.UI.Web.Csgex;

namespace Ixlelin.Framework
{
	/// <summary>The screens' captions, read once from ZZCAPTION through a context of its own.</summary>
	public class ZZCaptions
	{
		/// <summary>
		/// Keyed by UID_CODE and label joined with "|"; a later row with the same key overwrites an
		/// earlier one.
		/// </summary>
		private Dictionary<string, string> _Captions = new Dictionary<string, string>();
		public string DbName { get; set; } = "";

		public void LoadCaption()
		{
			// Opens a context of its own on DbName and closes it once every caption is in memory,
			// so LoadCaption must run before Caption or every lookup falls back to the label.
			StreamContext objTrans = new StreamContext(DbName);
			foreach (VContexts objRow in VContexts.Read(objTrans, "SELECT UID_CODE, LABEL_ID, CAPTION FROM ZZCAPTION"))
			{
				_Captions[objRow["UID_CODE"] + "|" + objRow["LABEL_ID"]] = objRow["CAPTION"];
			}
			objTrans.Close();
		}

		/// <summary>The caption, or the label itself when there is none.</summary>
		public string Caption(string cUID_CODE, string cLabel)
		{
			string cCaption;
			// With UID "A" and label "lbl_X" the key is "A|lbl_X"; a miss returns "lbl_X"
			// unchanged.
			return _Captions.TryGetValue(cUID_CODE + "|" + cLabel, out cCaption) ? cCaption : cLabel;
		}
	}
}

namespace Ixlelin.Framework.Business
{
	/// <summary>The start the host calls: one request runs OnInit, Process (the event's handler) and Render.</summary>
	public class BaseAction : IHttpHandler, IRequiresSessionState
	{
		public StreamContext Trans { get; set; }
		public string DbName { get; set; } = "";
		/// <summary>"ACTION" or "ACTION;DEFINED".</summary>
		public string ZZEventArgs { get; set; } = "";
		public string ZZVIEW_STATUS_CODE { get; set; } = "";

		/// <summary>
		/// False tells the host not to reuse the instance, so the per-request properties set during
		/// one request are not seen by another.
		/// </summary>
		public bool IsReusable
		{
			get { return false; }
		}

		public void ProcessRequest(HttpContext objHttpContext)
		{
			// OnInit fills the state that the handler reads, and Render writes only after the
			// handler has changed it.
			OnInit(objHttpContext);
			Process();
			HtmlTextWriter objTextWriter = new HtmlTextWriter(objHttpContext.Response.Output);
			Render(objTextWriter);
			objTextWriter.Flush();
		}

		public virtual void OnInit(HttpContext objHttpContext) { }
		public virtual void Render(HtmlTextWriter objTextWriter) { }
		public virtual void OnRetrieve(string cDefined_Code) { }
		public virtual void OnDefault() { }
		public virtual void OnAddNew() { }
		public virtual void OnUpdate() { }
		public virtual void OnDelete() { }
		public virtual void OnUserDef(string cAction_Code, string cDefined_Code) { }

		/// <summary>Hands the event to its handler; no action, no handler.</summary>
		public virtual void Process()
		{
			// Splits at the first ";" only: "RETRIEVE;PICKUP" gives action RETRIEVE and defined
			// PICKUP, "X;a;b" keeps "a;b" as the defined part, and a null or empty ZZEventArgs
			// gives one empty part.
			string[] cParts = (ZZEventArgs ?? "").Split(new char[] { ';' }, 2);
			string cDefined = cParts.Length > 1 ? cParts[1] : "";
			switch (cParts[0])
			{
				case "":
					break;
				case "RETRIEVE":
					OnRetrieve(cDefined);
					break;
				case "DEFAULT":
					OnDefault();
					break;
				case "ADDNEW":
					OnAddNew();
					break;
				case "UPDATE":
					OnUpdate();
					break;
				case "DELETE":
					OnDelete();
					break;
				// Any other action goes to OnUserDef; the match is case-sensitive, so "update"
				// lands here too.
				default:
					OnUserDef(cParts[0], cDefined);
					break;
			}
		}
	}

	public class BLogic
	{
		public StreamContext Trans { get; set; }
		public string ZZLiveBlock { get; set; } = "";
		public string ZZLOGON_ID { get; set; } = "";
	}

	public class ZZDocsPermission
	{
		public string ZZLiveBlock { get; set; } = "";
		public StreamContext Trans { get; set; }

		/// <summary>True when the user holds the right (ACCESS, ADDNEW, UPDATE, DELETE, SECURITY_CODE) on the screen.</summary>
		public bool AccessRight(string cUID_CODE, string cLOGON_ID, string cRIGHT_CODE)
		{
			// One matching ZZDOCSRIGHT row is enough to grant the right; no row means false.
			return VContexts.Read(Trans, "SELECT 1 FROM ZZDOCSRIGHT WHERE UID_CODE = @p0 AND LOGON_ID = @p1 AND RIGHT_CODE = @p2", cUID_CODE, cLOGON_ID, cRIGHT_CODE).Count > 0;
		}
	}

	public class ZZSetting
	{
		public string ZZLOGON_ID { get; set; } = "";
		public StreamContext Trans { get; set; }

		/// <summary>The user's setting, else the every-user one, else the fallback; YES is true.</summary>
		public bool getBoolean(string cSETTING_NAME, string cFallback)
		{
			// Reads both the user's row and the row with an empty LOGON_ID; descending order puts
			// the user's non-empty id before "", so for user U1 with both rows set, objRows[0] is
			// U1's.
			List<VContexts> objRows = VContexts.Read(Trans, "SELECT SETTING_VALUE FROM ZZSETTING WHERE SETTING_NAME = @p0 AND LOGON_ID IN (@p1, @p2) ORDER BY LOGON_ID DESC", cSETTING_NAME, ZZLOGON_ID, "");
			// Only YES in any letter case is true, so a fallback of "no" or "" gives false.
			return (objRows.Count > 0 ? objRows[0]["SETTING_VALUE"] : cFallback).ToUpper() == "YES";
		}
	}
}

namespace Ixlelin.Framework.Net
{
	/// <summary>The user's security codes and right on a table (ZZDATAAUTH), and the row limits they set.</summary>
	public class ZZDataPermission
	{
		public string ZZLiveBlock { get; set; } = "";
		public StreamContext Trans { get; set; }
		public string TABLE_NAME { get; set; } = "";
		public string ZZLOGON_ID { get; set; } = "";
		public VContexts ACCESS_AUTH = new VContexts();

		public void DataAccessRight()
		{
			List<VContexts> objRows = VContexts.Read(Trans, "SELECT * FROM ZZDATAAUTH WHERE LOGON_ID = @p0 AND TABLE_NAME = @p1", ZZLOGON_ID, TABLE_NAME);
			// The first row wins when several match; DataAccessRight must run before the condition
			// methods, or they use the empty VContexts set at construction.
			ACCESS_AUTH = objRows.Count > 0 ? objRows[0] : new VContexts();
		}

		public void AccessCondition(Condition objCondition)
		{
			// Adds a ceiling term: with a SECURITY_RIGHT of 3, rows whose ZSECURITY_RIGHT is 0 to
			// 3 stay.
			objCondition.Add("ZSECURITY_RIGHT", "<=", ACCESS_AUTH.getInteger("SECURITY_RIGHT"));
		}

		public void UpdateCondition(Condition objCondition)
		{
			// Updates apply the same ceiling as reads.
			AccessCondition(objCondition);
		}

		public void DeleteCondition(Condition objCondition)
		{
			AccessCondition(objCondition);
		}
	}
}

namespace Ixlelin.Framework.Cascade.UI
{
	public class ZZDefault
	{
		public string UID_CODE { get; set; } = "";
		public string ZZLiveBlock { get; set; } = "";
		public string ZZLOGON_ID { get; set; } = "";
		public StreamContext Trans { get; set; }

		/// <summary>The screen's default for the column (ZZDEFAULT), else the value given.</summary>
		public string getDefault(string cCOLUMN_NAME, string cValue)
		{
			// Takes the first ZZDEFAULT row for the screen and column; ZZLiveBlock and ZZLOGON_ID
			// play no part in the lookup.
			List<VContexts> objRows = VContexts.Read(Trans, "SELECT DEFAULT_VALUE FROM ZZDEFAULT WHERE UID_CODE = @p0 AND COLUMN_NAME = @p1", UID_CODE, cCOLUMN_NAME);
			return objRows.Count > 0 ? objRows[0]["DEFAULT_VALUE"] : cValue;
		}
	}
}

namespace Ixlelin.Framework.Cascade.UI.Web
{
	public class ZZCOLUMN
	{
		public StreamContext Trans { get; set; }
		public bool PK_COLUMN_BIT { get; set; }

		public void getDefault(string cTABLE_NAME, string cCOLUMN_NAME)
		{
			PK_COLUMN_BIT = Trans.PrimaryKeys(cTABLE_NAME).Contains(cCOLUMN_NAME);
		}
	}

	/// <summary>Reads a query's definition (ZZSQL rows) into oZZQLite.</summary>
	public class ZZSQLStatement
	{
		public StreamContext Trans { get; set; }
		public string UID_CODE { get; set; } = "";
		public string ZZLiveBlock { get; set; } = "";
		public int Restrict { get; set; }
		public ZZQLite oZZQLite;

		public void Process(string cUSQL_CODE)
		{
			// Each call makes a new ZZQLite, dropping any where clauses added to the previous one.
			oZZQLite = new ZZQLite();
			oZZQLite.Trans = Trans;
			oZZQLite.Restrict = Restrict;
			// ORDINAL order fixes the SELECT column order, and in Make the first mapping also
			// gives the FROM table and the ORDER BY column.
			foreach (VContexts objRow in VContexts.Read(Trans, "SELECT NAME, TABLE_NAME, COLUMN_NAME FROM ZZSQL WHERE USQL_CODE = @p0 ORDER BY ORDINAL", cUSQL_CODE))
			{
				// NAME is the name under which the grid stores this column's value.
				oZZQLite.AttributeMappings.Add(new AttributeMapping { TableName = objRow["TABLE_NAME"], ColumnName = objRow["COLUMN_NAME"], Name = objRow["NAME"] });
			}
		}
	}
}

namespace Ixlelin.Framework.Cascade.UI.Web.Csgex
{
	public class ZZHDKeyLib
	{
		public StreamContext Trans { get; set; }
	}

	/// <summary>A query's SELECT with its where clauses; Make leaves the values on Trans for the next QueryRows.</summary>
	public class ZZQLite
	{
		private List<Condition> _Clauses = new List<Condition>();
		public StreamContext Trans { get; set; }
		public int Restrict { get; set; }
		public List<AttributeMapping> AttributeMappings = new List<AttributeMapping>();
		public string SQLStatement { get; set; } = "";

		/// <summary>Kind "": the column contains the value; "ZZLOOKUP_ANY_COLUMN": any of the ";"-separated columns does.</summary>
		public void AddXWhereClause(string cKind, string cColumns, string cValue)
		{
			// A missing column list or empty value adds no clause, so blank lookup text filters
			// nothing.
			if (string.IsNullOrEmpty(cColumns) || string.IsNullOrEmpty(cValue))
			{
				return;
			}
			Condition objClause = new Condition();
			// Each column becomes an OR-ed sub-condition, so columns "CODE;NAME" with value "ab"
			// match rows where either contains ab.
			if (cKind == "ZZLOOKUP_ANY_COLUMN")
			{
				foreach (string cColumn in cColumns.Split(';'))
				{
					objClause.NewCondition().Expression(cColumn, cValue);
				}
			}
			else
			{
				// Any other kind, "" included, treats cColumns as one column name.
				objClause.Expression(cColumns, cValue);
			}
			_Clauses.Add(objClause);
		}

		public void Make()
		{
			List<object> objValues = new List<object>();
			List<string> objWheres = new List<string>();
			foreach (Condition objClause in _Clauses)
			{
				objWheres.Add(objClause.ToSql(objValues));
			}
			List<string> objColumns = AttributeMappings.ConvertAll(m => StreamContext.Quote(m.TableName + "." + m.ColumnName));
			// Mappings T.A and T.B, one clause on A with "x" and Restrict 50 give SELECT "T"."A",
			// "T"."B" FROM "T" WHERE (instr("A", @p0) > 0) ORDER BY "T"."A" LIMIT @p1, with values
			// x and 50.
			SQLStatement = "SELECT " + string.Join(", ", objColumns) + " FROM " + StreamContext.Quote(AttributeMappings[0].TableName)
				+ (objWheres.Count > 0 ? " WHERE " + string.Join(" AND ", objWheres) : "")
				+ " ORDER BY " + objColumns[0]
				+ (Restrict > 0 ? " LIMIT " + StreamContext.Param(objValues, Restrict) : "");
			// Replaces the context's list; QueryRows.Open takes and clears it, so a second Make
			// before that Open changes which values bind.
			Trans.Parameters = objValues;
		}
	}
}

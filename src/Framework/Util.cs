/*
 * Shared helpers for the screens and their tests. Query results pass through them mostly as
 * strings: VContexts turns each query row into case-insensitive name-to-value pairs, Wxf collects
 * result rows into a DataTable one row at a time, and Spliter parses key-value text such as a
 * Base64 row key. Absent or null values come back as "" from VContexts, Spliter, XRequest and
 * XConvert.ToString.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Configuration;
using System.Data;
using System.IO;
using System.Text;
using System.Web;
using Dot.StreamObject;

namespace Ixlelin.Framework.Util
{
	/// <summary>A business error: the field's Name, the message code Logistic and a reference Refx.</summary>
	public class LogisticException : Exception
	{
		public string Name { get; set; }
		public string Logistic { get; set; }
		public string Refx { get; set; }

		public LogisticException(string cName, string cLogistic) : this(cName, cLogistic, "")
		{
		}

		/// <summary>
		/// The base message reads "Name: Logistic", e.g. ("PTERM_CODE", "DataMiss") gives
		/// "PTERM_CODE: DataMiss"; callers that want only the code read Logistic.
		/// </summary>
		public LogisticException(string cName, string cLogistic, string cRefx) : base(cName + ": " + cLogistic)
		{
			Name = cName;
			Logistic = cLogistic;
			Refx = cRefx;
		}
	}

	/// <summary>Rows of a query in a DataTable, with each row's PK_DATA.</summary>
	public class Wxf
	{
		/// <summary>
		/// The row being filled is set by AddNew and joins Table only in Update, so using the
		/// indexer before the first AddNew throws NullReferenceException.
		/// </summary>
		private DataRow _Row;
		public DataTable Table = new DataTable("Wxf");

		/// <summary>
		/// Columns are declared in order: XDeclareStart, then one XDeclare per column, then
		/// XDeclareFinal. Starting again drops every column and row already built.
		/// </summary>
		public void XDeclareStart()
		{
			Table = new DataTable("Wxf");
		}

		public void XDeclare(AttributeMapping objAttributeMapping)
		{
			Table.Columns.Add(objAttributeMapping.Name, typeof(object));
		}

		public void XDeclareFinal()
		{
			Table.Columns.Add("PK_DATA", typeof(string));
		}

		public void AddNew()
		{
			_Row = Table.NewRow();
		}

		public object this[string cName]
		{
			get { return _Row[cName]; }
			set { _Row[cName] = value; }
		}

		public string PK_DATA
		{
			// An unset PK_DATA holds DBNull, whose ToString is "", so the getter gives "" rather
			// than throwing.
			get { return _Row["PK_DATA"].ToString(); }
			set { _Row["PK_DATA"] = value; }
		}

		public void Update()
		{
			Table.Rows.Add(_Row);
		}
	}

	public class ZZGeneral
	{
		public static string Base64Encoder(string cText)
		{
			return Convert.ToBase64String(Encoding.UTF8.GetBytes(cText));
		}

		/// <summary>The current request's value, "" without one.</summary>
		public static string XRequest(string cName)
		{
			HttpContext objContext = HttpContext.Current;
			// Request[name] searches the query string, form, cookies and server variables. Having
			// no HttpContext, as outside a request, and having no such value both give "".
			return objContext == null ? "" : objContext.Request[cName] ?? "";
		}

		private static string _DbName;

		/// <summary>The DbName setting, read once; a relative path is taken from the application's folder.</summary>
		public static string DbName()
		{
			// The first call stores the path and later calls return it, so changing the setting
			// afterwards has no effect. Path.Combine returns a rooted setting unchanged, and a
			// missing setting gives the base directory itself.
			return _DbName = _DbName ?? Path.Combine(AppDomain.CurrentDomain.BaseDirectory, ConfigurationManager.AppSettings["DbName"] ?? "");
		}
	}

	public class ZZTrace
	{
		public static bool IXLELIN_DEBUG_LOG = false;

		public static void Debug(string cFile, string cText)
		{
			if (IXLELIN_DEBUG_LOG)
			{
				System.Diagnostics.Trace.WriteLine(cFile + ": " + cText);
			}
		}

		public static void Error(string cFile, object objError)
		{
			System.Diagnostics.Trace.WriteLine(cFile + ": " + objError);
		}
	}

	public class Util
	{
		public static bool IsNullOrEmpty(string cText)
		{
			return string.IsNullOrEmpty(cText);
		}
	}

	public class XConvert
	{
		public string ZZLiveBlock { get; set; } = "";
		public StreamContext Trans { get; set; }

		public string ToString(string cText)
		{
			return cText ?? "";
		}

		/// <summary>"yyyy/MM/dd HH:mm:ss", "" for a date never set.</summary>
		public string ToDateTimeString(DateTime dDate)
		{
			// In a custom format, "/" and ":" stand for the current culture's date and time
			// separators, so "2026/01/05 09:00:00" comes out only where those are "/" and ":".
			return dDate == DateTime.MinValue ? "" : dDate.ToString("yyyy/MM/dd HH:mm:ss");
		}
	}

	/// <summary>One row of name to value.</summary>
	public class VContexts
	{
		private Dictionary<string, string> _Values = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

		public string this[string cName]
		{
			get { return getValue(cName); }
			set { _Values[cName] = value ?? ""; }
		}

		public string getValue(string cName)
		{
			string cValue;
			return _Values.TryGetValue(cName, out cValue) ? cValue : "";
		}

		public int getInteger(string cName)
		{
			int iValue;
			// Missing or non-numeric text gives 0, e.g. "50" gives 50 and "x" gives 0, so 0 can't
			// tell a stored zero from an absent value.
			return int.TryParse(getValue(cName), out iValue) ? iValue : 0;
		}

		public bool getBoolean(string cName)
		{
			return getValue(cName).ToUpper() == "YES";
		}

		/// <summary>The rows of a query, one VContexts a row.</summary>
		public static List<VContexts> Read(StreamContext objTrans, string cSql, params object[] objValues)
		{
			List<string> objNames = new List<string>();
			List<VContexts> objRows = new List<VContexts>();
			// objNames goes in empty, and each row's values are paired with it by position, so a
			// row gets as many entries as objNames holds after Query. Convert.ToString turns null
			// and DBNull into "".
			foreach (object[] objRow in objTrans.Query(cSql, new List<object>(objValues), 0, objNames))
			{
				VContexts objVContexts = new VContexts();
				for (int i = 0; i < objNames.Count; i++)
				{
					objVContexts[objNames[i]] = Convert.ToString(objRow[i]);
				}
				objRows.Add(objVContexts);
			}
			return objRows;
		}
	}

	public class XEventArgs
	{
		public string UDEF_CODE { get; set; } = "";
		public string Events { get; set; } = "";
		public string STATUS_CODE { get; set; } = "";
		public string Sender { get; set; } = "";
		public int Top { get; set; }
		public NameValueCollection Data = new NameValueCollection();
	}

	/// <summary>Splits text at Separator; each part (Base64-decoded with DecodeBase64) splits at its first Separatorb into key and value.</summary>
	public class Spliter
	{
		private string _Text;
		private Dictionary<string, string> _Values = new Dictionary<string, string>();
		public char Separator { get; set; } = '|';
		public char Separatorb { get; set; } = '=';
		public bool DecodeBase64 { get; set; }

		public Spliter(string cText)
		{
			_Text = cText ?? "";
		}

		public void Split()
		{
			_Values.Clear();
			foreach (string cPart in _Text.Split(Separator))
			{
				// Each part is decoded before the key split, so Base64 '=' padding never reaches
				// IndexOf, and '|' can't occur inside a Base64 part. A part that is not valid
				// Base64 makes FromBase64String throw FormatException.
				string cPair = DecodeBase64 ? Encoding.UTF8.GetString(Convert.FromBase64String(cPart)) : cPart;
				int i = cPair.IndexOf(Separatorb);
				if (i >= 0)
				{
					// The key ends at the first Separatorb and the value keeps the rest, e.g.
					// "A=1|B=x=y" gives A as "1" and B as "x=y". A part with no Separatorb is
					// dropped, and a repeated key keeps its last value.
					_Values[cPair.Substring(0, i)] = cPair.Substring(i + 1);
				}
			}
		}

		public string this[string cKey]
		{
			get
			{
				string cValue;
				return _Values.TryGetValue(cKey, out cValue) ? cValue : "";
			}
		}
	}
}

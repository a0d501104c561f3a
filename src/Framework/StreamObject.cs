/*
 * A small reflection-based mapper over SQLite: entity classes mark properties with
 * AttributeMapping, and StreamContext turns them into SELECT, INSERT, UPDATE and DELETE statements
 * with numbered @p parameters. Condition and CriteriaRetrieve build the where, order and limit
 * parts, appending each value to a shared list whose index becomes the parameter's name, so SQL
 * text and values are built together in one pass. QueryRows reads a whole result into memory at
 * Open and walks it afterwards. The Verified flag on entities decides whether SaveChanges updates
 * or inserts.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using Mono.Data.Sqlite;

namespace Dot.StreamObject
{
	/// <summary>Maps an entity's property to a column; Name is the field's name (the column when not set).</summary>
	[AttributeUsage(AttributeTargets.Property)]
	public class AttributeMapping : Attribute
	{
		private string _Name;
		public string TableName { get; set; } = "";
		public string ColumnName { get; set; } = "";
		public string Name
		{
			// An unset or null Name reads as ColumnName.
			get { return _Name ?? ColumnName; }
			set { _Name = value; }
		}
	}

	public class EntityObject
	{
		/// <summary>True once the row was read from (or written to) the database.</summary>
		public bool Verified { get; set; }
	}

	/// <summary>Terms AND-ed; the sub-conditions are OR-ed and that group is AND-ed with the terms.</summary>
	public class Condition
	{
		/// <summary>
		/// Each term is {column, operator}; its value sits at the same index in _Values, which is
		/// why Add writes both lists together.
		/// </summary>
		private List<string[]> _Terms = new List<string[]>();
		private List<object> _Values = new List<object>();
		private List<Condition> _Subs = new List<Condition>();

		public void Equals(string cColumn, object objValue) { Add(cColumn, "=", objValue); }
		public void GreaterThan(string cColumn, object objValue) { Add(cColumn, ">", objValue); }
		public void LessThan(string cColumn, object objValue) { Add(cColumn, "<", objValue); }
		/// <summary>The column contains the text.</summary>
		public void Expression(string cColumn, string cText) { Add(cColumn, "CONTAINS", cText); }

		public void Add(string cColumn, string cOperator, object objValue)
		{
			// An empty column drops the term together with its value, keeping the two lists
			// aligned.
			if (string.IsNullOrEmpty(cColumn))
			{
				return;
			}
			_Terms.Add(new string[] { cColumn, cOperator });
			_Values.Add(objValue);
		}

		public Condition NewCondition()
		{
			// The sub-condition is registered before it is returned, so terms added to it later
			// still reach ToSql.
			Condition objCondition = new Condition();
			_Subs.Add(objCondition);
			return objCondition;
		}

		/// <summary>The SQL of the condition ("" when it holds nothing); its values are appended to objValues.</summary>
		public string ToSql(List<object> objValues)
		{
			List<string> objParts = new List<string>();
			for (int i = 0; i < _Terms.Count; i++)
			{
				// Values enter the shared list in term order, so the third value added overall is
				// bound as @p2.
				string cParam = StreamContext.Param(objValues, _Values[i]);
				string cColumn = StreamContext.Quote(_Terms[i][0]);
				// CONTAINS becomes SQLite instr, a case-sensitive substring test; any other
				// operator is written as given between column and parameter.
				objParts.Add(_Terms[i][1] == "CONTAINS" ? "instr(" + cColumn + ", " + cParam + ") > 0" : cColumn + " " + _Terms[i][1] + " " + cParam);
			}
			List<string> objOrs = new List<string>();
			foreach (Condition objSub in _Subs)
			{
				string cSub = objSub.ToSql(objValues);
				// Empty sub-conditions are skipped so no "()" enters the OR group.
				if (cSub != "")
				{
					objOrs.Add(cSub);
				}
			}
			if (objOrs.Count > 0)
			{
				objParts.Add("(" + string.Join(" OR ", objOrs) + ")");
			}
			// Terms A = 1 and B > 2 with subs C and D give ("A" = @p0 AND "B" > @p1 AND (C OR D)),
			// each sub in its own parentheses.
			return objParts.Count == 0 ? "" : "(" + string.Join(" AND ", objParts) + ")";
		}
	}

	public class CriteriaRetrieve
	{
		/// <summary>
		/// NewCondition returns this same root every time, so repeated calls add to one AND-ed
		/// condition.
		/// </summary>
		private Condition _Condition = new Condition();
		public Type EntityType { get; set; }
		/// <summary>Rows at most; 0 reads all.</summary>
		public int Top { get; set; }
		public List<string> Orders = new List<string>();

		public CriteriaRetrieve(Type objType)
		{
			EntityType = objType;
		}

		/// <summary>The root condition.</summary>
		public Condition NewCondition()
		{
			return _Condition;
		}

		public void OrderBy(string cColumn, bool bAscending)
		{
			// Orders are quoted when added and joined in the order of the calls.
			Orders.Add(StreamContext.Quote(cColumn) + (bAscending ? " ASC" : " DESC"));
		}
	}

	/// <summary>Rows of a query, read at Open (the reader is closed at once) and walked with MoveNext.</summary>
	public class QueryRows
	{
		private StreamContext _Trans;
		private List<object[]> _Rows = new List<object[]>();
		private int _Index;
		public string CommandText { get; set; } = "";
		public int Top { get; set; }

		public QueryRows(StreamContext objTrans)
		{
			_Trans = objTrans;
		}

		/// <summary>Runs CommandText with the values that the last ZZQLite.Make left on the context.</summary>
		public void Open()
		{
			// Takes the values left by the last Make and resets the context's list, so a second
			// Open binds none.
			List<object> objValues = _Trans.Parameters;
			_Trans.Parameters = new List<object>();
			// Query copies the rows out and disposes its reader, so the connection is free for
			// other commands while these rows are walked.
			_Rows = _Trans.Query(CommandText, objValues, Top, null);
			_Index = 0;
		}

		public bool EOF
		{
			// True at once for an empty result; the indexer must not be read then.
			get { return _Index >= _Rows.Count; }
		}

		public object this[int i]
		{
			get { return _Rows[_Index][i]; }
		}

		public void MoveNext()
		{
			_Index++;
		}

		public void Close()
		{
			// Only clears the buffered rows; the context stays open.
			_Rows.Clear();
		}
	}

	/// <summary>One SQLite connection; Writeable opens one transaction, left uncommitted work is rolled back at Close.</summary>
	public class StreamContext
	{
		private SqliteConnection _Connection;
		private SqliteTransaction _Transaction;
		private Dictionary<string, List<string>> _PrimaryKeys = new Dictionary<string, List<string>>();
		/// <summary>Values of the last ZZQLite.Make, bound by the next QueryRows.Open.</summary>
		public List<object> Parameters = new List<object>();

		public StreamContext(string DbName)
		{
			_Connection = new SqliteConnection("Data Source=" + DbName + ";Default Timeout=30");
			// The connection opens here and stays open until Close.
			_Connection.Open();
		}

		public bool Writeable
		{
			get { return _Transaction != null; }
			set
			{
				// Setting false does nothing, and setting true again keeps the open transaction;
				// only Commit or RollBack ends it.
				if (value && _Transaction == null)
				{
					_Transaction = _Connection.BeginTransaction();
				}
			}
		}

		public void Commit()
		{
			if (_Transaction != null)
			{
				_Transaction.Commit();
				// Cleared so Writeable reads false and later commands run outside a transaction.
				_Transaction = null;
			}
		}

		public void RollBack()
		{
			if (_Transaction != null)
			{
				_Transaction.Rollback();
				_Transaction = null;
			}
		}

		public void Close()
		{
			// Work not committed before Close is rolled back.
			RollBack();
			_Connection.Close();
		}

		public static string Quote(string cName)
		{
			List<string> objParts = new List<string>();
			foreach (string cPart in cName.Split('.'))
			{
				// Quotes each dot-separated part and doubles embedded quotes: T.COL gives
				// "T"."COL", and a"b gives "a""b".
				objParts.Add("\"" + cPart.Replace("\"", "\"\"") + "\"");
			}
			return string.Join(".", objParts);
		}

		/// <summary>Adds a value to the list and gives its parameter's name.</summary>
		public static string Param(List<object> objValues, object objValue)
		{
			objValues.Add(objValue);
			// The name comes from the list's length after adding, so the n-th value is @p(n-1),
			// matching Command, which binds index i as @pi.
			return "@p" + (objValues.Count - 1);
		}

		/// <summary>Rows of a query (top 0 = all); the column names go into objNames when it is given.</summary>
		public List<object[]> Query(string cSql, List<object> objValues, int iTop, List<string> objNames)
		{
			List<object[]> objRows = new List<object[]>();
			using (SqliteCommand objCommand = Command(cSql, objValues))
			using (SqliteDataReader objReader = objCommand.ExecuteReader())
			{
				for (int i = 0; objNames != null && i < objReader.FieldCount; i++)
				{
					objNames.Add(objReader.GetName(i));
				}
				// iTop caps the rows read here, apart from any LIMIT in the SQL; 0 or less reads
				// every row.
				while ((iTop <= 0 || objRows.Count < iTop) && objReader.Read())
				{
					object[] objRow = new object[objReader.FieldCount];
					objReader.GetValues(objRow);
					objRows.Add(objRow);
				}
			}
			return objRows;
		}

		public int Execute(string cSql, List<object> objValues)
		{
			using (SqliteCommand objCommand = Command(cSql, objValues))
			{
				return objCommand.ExecuteNonQuery();
			}
		}

		private SqliteCommand Command(string cSql, List<object> objValues)
		{
			SqliteCommand objCommand = _Connection.CreateCommand();
			// Joins the open transaction when there is one, else the command runs outside any.
			objCommand.Transaction = _Transaction;
			objCommand.CommandText = cSql;
			for (int i = 0; i < objValues.Count; i++)
			{
				// Every value in the list is bound, whether or not the SQL uses it.
				objCommand.Parameters.AddWithValue("@p" + i, objValues[i]);
			}
			return objCommand;
		}

		/// <summary>The columns of the table's primary key, read once a context.</summary>
		public List<string> PrimaryKeys(string cTable)
		{
			List<string> objKeys;
			if (_PrimaryKeys.TryGetValue(cTable, out objKeys))
			{
				return objKeys;
			}
			objKeys = _PrimaryKeys[cTable] = new List<string>();
			foreach (object[] objRow in Query("PRAGMA table_info(" + Quote(cTable) + ")", new List<object>(), 0, null))
			{
				// In SQLite table_info, column 5 is pk, nonzero for key columns, and column 1 is
				// the column's name.
				if (Convert.ToInt32(objRow[5]) > 0)
				{
					objKeys.Add(objRow[1].ToString());
				}
			}
			return objKeys;
		}

		public List<T> RetrieveEntitys<T>(CriteriaRetrieve objCriteria) where T : EntityObject
		{
			// The cast throws when EntityType is not T.
			return Retrieve(objCriteria).ConvertAll(e => (T)e);
		}

		/// <summary>The first match, or null.</summary>
		public EntityObject RetrieveEntity(CriteriaRetrieve objCriteria)
		{
			// Overwrites the caller's Top with 1.
			objCriteria.Top = 1;
			List<EntityObject> objEntitys = Retrieve(objCriteria);
			return objEntitys.Count > 0 ? objEntitys[0] : null;
		}

		/// <summary>Reads the row with the entity's key into it.</summary>
		public EntityObject RetrieveEntity(EntityObject objEntity)
		{
			List<PropertyInfo> objProps = Mapped(objEntity.GetType());
			List<object> objValues = new List<object>();
			// The key values come from the entity's properties, so they must be set before the
			// call.
			string cSql = "SELECT " + Columns(objProps) + " FROM " + Quote(Table(objProps)) + " WHERE " + KeyWhere(objEntity, objProps, objValues);
			foreach (object[] objRow in Query(cSql, objValues, 1, null))
			{
				// When no row matches, the entity comes back unchanged and Verified keeps its
				// value.
				Fill(objEntity, objProps, objRow);
			}
			return objEntity;
		}

		/// <summary>Updates a row that was read, inserts otherwise.</summary>
		public void SaveChanges(EntityObject objEntity)
		{
			List<PropertyInfo> objProps = Mapped(objEntity.GetType());
			List<object> objValues = new List<object>();
			List<string> objSets = new List<string>();
			foreach (PropertyInfo objProp in objProps)
			{
				// Values are added in property order, the same order Columns uses, so INSERT
				// columns and values line up.
				objSets.Add(Param(objValues, objProp.GetValue(objEntity)));
			}
			string cSql;
			if (objEntity.Verified)
			{
				for (int i = 0; i < objSets.Count; i++)
				{
					objSets[i] = Quote(Mapping(objProps[i]).ColumnName) + " = " + objSets[i];
				}
				// Key values are appended after the SET values: three properties take @p0 to @p2
				// in SET and a one-column key takes @p3.
				cSql = "UPDATE " + Quote(Table(objProps)) + " SET " + string.Join(", ", objSets) + " WHERE " + KeyWhere(objEntity, objProps, objValues);
			}
			else
			{
				cSql = "INSERT INTO " + Quote(Table(objProps)) + " (" + Columns(objProps) + ") VALUES (" + string.Join(", ", objSets) + ")";
			}
			Execute(cSql, objValues);
			// From here on the entity counts as stored, so a second SaveChanges updates.
			objEntity.Verified = true;
		}

		public void DeleteEntity(EntityObject objEntity)
		{
			List<PropertyInfo> objProps = Mapped(objEntity.GetType());
			List<object> objValues = new List<object>();
			// Matches on the key columns only; other property values play no part.
			Execute("DELETE FROM " + Quote(Table(objProps)) + " WHERE " + KeyWhere(objEntity, objProps, objValues), objValues);
		}

		private List<EntityObject> Retrieve(CriteriaRetrieve objCriteria)
		{
			List<PropertyInfo> objProps = Mapped(objCriteria.EntityType);
			List<object> objValues = new List<object>();
			// The where values go first, so the LIMIT parameter added after them takes the next
			// number.
			string cWhere = objCriteria.NewCondition().ToSql(objValues);
			string cSql = "SELECT " + Columns(objProps) + " FROM " + Quote(Table(objProps))
				+ (cWhere == "" ? "" : " WHERE " + cWhere)
				+ (objCriteria.Orders.Count > 0 ? " ORDER BY " + string.Join(", ", objCriteria.Orders) : "")
				+ (objCriteria.Top > 0 ? " LIMIT " + Param(objValues, objCriteria.Top) : "");
			List<EntityObject> objEntitys = new List<EntityObject>();
			// Top 0 here since the LIMIT is already in the SQL.
			foreach (object[] objRow in Query(cSql, objValues, 0, null))
			{
				// EntityType needs a public parameterless constructor.
				EntityObject objEntity = (EntityObject)Activator.CreateInstance(objCriteria.EntityType);
				Fill(objEntity, objProps, objRow);
				objEntitys.Add(objEntity);
			}
			return objEntitys;
		}

		private static AttributeMapping Mapping(PropertyInfo objProp)
		{
			return (AttributeMapping)Attribute.GetCustomAttribute(objProp, typeof(AttributeMapping));
		}

		private static List<PropertyInfo> Mapped(Type objType)
		{
			// Only properties with AttributeMapping take part, and the order GetProperties gives
			// them sets the column order for SELECT, INSERT and Fill.
			return new List<PropertyInfo>(objType.GetProperties()).FindAll(p => Mapping(p) != null);
		}

		private static string Table(List<PropertyInfo> objProps)
		{
			// A type with no mapped property throws here.
			return Mapping(objProps[0]).TableName;
		}

		private static string Columns(List<PropertyInfo> objProps)
		{
			return string.Join(", ", objProps.ConvertAll(p => Quote(Mapping(p).ColumnName)));
		}

		private string KeyWhere(EntityObject objEntity, List<PropertyInfo> objProps, List<object> objValues)
		{
			List<string> objKeys = PrimaryKeys(Table(objProps));
			List<string> objParts = new List<string>();
			foreach (PropertyInfo objProp in objProps)
			{
				if (objKeys.Contains(Mapping(objProp).ColumnName))
				{
					objParts.Add(Quote(Mapping(objProp).ColumnName) + " = " + Param(objValues, objProp.GetValue(objEntity)));
				}
			}
			return string.Join(" AND ", objParts);
		}

		private static void Fill(EntityObject objEntity, List<PropertyInfo> objProps, object[] objRow)
		{
			for (int i = 0; i < objProps.Count; i++)
			{
				object objValue = objRow[i];
				// A NULL column leaves the property at its current value.
				if (objValue == null || objValue is DBNull)
				{
					continue;
				}
				Type objType = objProps[i].PropertyType;
				// Dates held as text are parsed with the invariant culture before conversion.
				if (objType == typeof(DateTime) && !(objValue is DateTime))
				{
					objValue = DateTime.Parse(objValue.ToString(), CultureInfo.InvariantCulture);
				}
				// Convert.ChangeType turns, for example, a long into the int of ZSECURITY_RIGHT; a
				// value it cannot convert throws.
				objProps[i].SetValue(objEntity, Convert.ChangeType(objValue, objType, CultureInfo.InvariantCulture));
			}
			// Marks the entity as read so the next SaveChanges updates it.
			objEntity.Verified = true;
		}
	}
}

/*
 * Describes one row of the PTERMTM table for StreamContext, which finds each property carrying an
 * AttributeMapping by reflection and reads, inserts, updates or deletes the row through those
 * columns.
 */
using System;
using Dot.StreamObject;

namespace Ixlelin.Entity
{
	/// <summary>
	/// One row of PTERMTM, the payment terms.
	/// </summary>
	public class PTERMTMEntity : EntityObject
	{
		/// <summary>
		/// StreamContext takes the table name from the first mapped property and the column list
		/// from all of them, so every mapping here names PTERMTM; strings start as "" so an entity
		/// never read saves empty text.
		/// </summary>
		[AttributeMapping( TableName="PTERMTM",  ColumnName="PTERM_CODE" )]
		public string PTERM_CODE { get; set; } = "";

		[AttributeMapping( TableName="PTERMTM",  ColumnName="PTERM_NAME01" )]
		public string PTERM_NAME01 { get; set; } = "";

		/// <summary>
		/// Fill parses a column value that is not already a DateTime with the invariant culture; a
		/// NULL column leaves the default value.
		/// </summary>
		[AttributeMapping( TableName="PTERMTM",  ColumnName="ZADD_DATE" )]
		public DateTime ZADD_DATE { get; set; }

		[AttributeMapping( TableName="PTERMTM",  ColumnName="ZADD_USER" )]
		public string ZADD_USER { get; set; } = "";

		[AttributeMapping( TableName="PTERMTM",  ColumnName="ZCHG_DATE" )]
		public DateTime ZCHG_DATE { get; set; }

		[AttributeMapping( TableName="PTERMTM",  ColumnName="ZCHG_USER" )]
		public string ZCHG_USER { get; set; } = "";

		[AttributeMapping( TableName="PTERMTM",  ColumnName="ZSECURITY_CODE1" )]
		public string ZSECURITY_CODE1 { get; set; } = "";

		[AttributeMapping( TableName="PTERMTM",  ColumnName="ZSECURITY_CODE2" )]
		public string ZSECURITY_CODE2 { get; set; } = "";

		[AttributeMapping( TableName="PTERMTM",  ColumnName="ZSECURITY_CODE3" )]
		public string ZSECURITY_CODE3 { get; set; } = "";

		[AttributeMapping( TableName="PTERMTM",  ColumnName="ZSECURITY_CODE4" )]
		public string ZSECURITY_CODE4 { get; set; } = "";

		[AttributeMapping( TableName="PTERMTM",  ColumnName="ZSECURITY_CODE5" )]
		public string ZSECURITY_CODE5 { get; set; } = "";

		[AttributeMapping( TableName="PTERMTM",  ColumnName="ZSECURITY_CODE6" )]
		public string ZSECURITY_CODE6 { get; set; } = "";

		/// <summary>
		/// ZZDataPermission.AccessCondition keeps only rows whose value here is at most the user's
		/// SECURITY_RIGHT.
		/// </summary>
		[AttributeMapping( TableName="PTERMTM",  ColumnName="ZSECURITY_RIGHT" )]
		public int ZSECURITY_RIGHT { get; set; }
	}
}

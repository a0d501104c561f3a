/*
 * Drives UID02140AM directly against the seeded database to pin down its record rules: browsing
 * order within the user's right, lookups, and how AddNew, Update, Delete, Verify and Search accept
 * or refuse input. Every call goes through Run, so a refused call is never committed. The row
 * counts after each refusal check this: 18 seed rows, and 19 after one accepted add.
 */
using System;
using System.Linq;
using Dot.StreamObject;
using Ixlelin.Framework.Util;
using Xunit;

namespace Ixlelin.UserPanel.Tests
{
	/// <summary>UID02140AM joined as UID02140AUI.Process joins it: one writable context, committed only without errors.</summary>
	public class UID02140AMTests : TestDb
	{
		/// <summary>
		/// Writeable is set before the model sees the context, and Commit runs only when the entity
		/// carries no exceptions. Close runs either way.
		/// </summary>
		private static UID02140AE Run(string cLOGON_ID, Func<UID02140AM, UID02140AE> objCall)
		{
			StreamContext objTrans = new StreamContext(Path);
			objTrans.Writeable = true;
			UID02140AM objModel = new UID02140AM { Trans = objTrans, ZZLiveBlock = "DEMO", ZZLOGON_ID = cLOGON_ID };
			objModel.Initialize();
			UID02140AE objEntity = objCall(objModel);
			if (objEntity.Exceptions.Count == 0)
			{
				objTrans.Commit();
			}
			objTrans.Close();
			return objEntity;
		}

		private static UID02140AE Retrieve(string cUDEF_CODE, string cCode, string cLOGON_ID = "ADMIN", string cP_DATA = "")
		{
			XEventArgs objArgs = new XEventArgs { UDEF_CODE = cUDEF_CODE };
			return Run(cLOGON_ID, m => m.Retrieves(objArgs, new UID02140AE { PTERM_CODE = cCode, P_DATA = cP_DATA }));
		}

		private static string Errors(UID02140AE objEntity)
		{
			return string.Join(",", objEntity.Exceptions.Select(e => e.Logistic));
		}

		[Fact]
		public void Retrieves_next_from_P_DATA_a_code_alone_and_within_the_users_right()
		{
			// With P_DATA "N90", NEXT gives P2N30, the record after N90, even though the code sent
			// is CIA.
			Assert.Equal("P2N30", Retrieve("NEXT", "CIA", "ADMIN", "N90").PTERM_CODE);
			// ZBOARD's right 90 is above ADMIN's 50, STG's 40 above GUEST's 10
			Assert.Equal("STG", Retrieve("LAST", "").PTERM_CODE);
			Assert.Equal("PRE50", Retrieve("LAST", "", "GUEST").PTERM_CODE);
			// An empty UDEF_CODE fetches the given code itself, and its add date comes back in the
			// "yyyy/MM/dd HH:mm:ss" form.
			UID02140AE objEntity = Retrieve("", "N30");
			Assert.Equal(new[] { "Net 30 days", "Verified", "2026/01/05 09:00:00", "ADMIN", "HQ" }, new[] { objEntity.PTERM_NAME01, objEntity.DATA_STATUS_CODE, objEntity.UZADD_DATE, objEntity.UZADD_USER, objEntity.USECURITY_CODE1 });
		}

		[Fact]
		public void Retrieves_reverse_order_and_blank_table()
		{
			// An ADMIN setting of ZZOrderByAsc = NO reverses the order, so FIRST gives STG, which
			// is last in ascending order.
			Exec("INSERT INTO ZZSETTING VALUES ('ADMIN', 'ZZOrderByAsc', 'NO')");
			Assert.Equal("STG", Retrieve("FIRST", "").PTERM_CODE);
			Assert.Equal("PRE50", Retrieve("NEXT", "STG").PTERM_CODE);
			Assert.Equal("STG", Retrieve("PREV", "PRE50").PTERM_CODE);
			Exec("DELETE FROM PTERMTM");
			Assert.Equal("DataBlank", Errors(Retrieve("LAST", "")));
		}

		[Fact]
		public void Retrieves_lookup_on_one_column_or_any_of_a_list()
		{
			Func<string, string, UID02140AE> objLookup = (cColumns, cText) =>
			{
				XEventArgs objArgs = new XEventArgs { UDEF_CODE = "LOOKUP" };
				objArgs.Data["LOOKUP_DATA"] = cText;
				objArgs.Data["LOOKUP_COLUMN_NAME"] = cColumns;
				return Run("ADMIN", m => m.Retrieves(objArgs, new UID02140AE()));
			};
			// A single named column is searched for the text, giving N07 for "days".
			Assert.Equal("N07", objLookup("PTERMTM.PTERM_NAME01", "days").PTERM_CODE);
			// A list led by ';' searches each listed column, so "N9" finds N90 by its code.
			Assert.Equal("N90", objLookup(";PTERMTM.PTERM_CODE;PTERMTM.PTERM_NAME01", "N9").PTERM_CODE);
			UID02140AE objNone = objLookup("PTERM_CODE", "advance");
			Assert.Equal(new[] { "", "Unproven", "" }, new[] { objNone.PTERM_CODE, objNone.DATA_STATUS_CODE, Errors(objNone) });
		}

		[Fact]
		public void AddNew_stores_stamps_and_security_or_refuses()
		{
			// The code is trimmed before storing, and the new row is stamped with the adding user
			// and that user's security codes and right.
			UID02140AE objEntity = Run("ADMIN", m => m.AddNew(new UID02140AE { PTERM_CODE = " N120 ", PTERM_NAME01 = "Net 120 days" }));
			Assert.Equal("Verified", objEntity.DATA_STATUS_CODE);
			VContexts objRow = Rows("SELECT * FROM PTERMTM WHERE PTERM_CODE = 'N120'").Single();
			Assert.Equal(new[] { "Net 120 days", "ADMIN", "HQ", "FIN", "50" }, new[] { objRow["PTERM_NAME01"], objRow["ZADD_USER"], objRow["ZSECURITY_CODE1"], objRow["ZSECURITY_CODE2"], objRow["ZSECURITY_RIGHT"] });
			Assert.True(DateTime.Now - DateTime.Parse(objRow["ZADD_DATE"]) < TimeSpan.FromMinutes(1));
			// A blank code with no name gives DataMiss twice, once for each field, and the call is
			// not committed.
			Assert.Equal("DataMiss,DataMiss", Errors(Run("ADMIN", m => m.AddNew(new UID02140AE { PTERM_CODE = " " }))));
			Assert.Equal(19, Rows("SELECT * FROM PTERMTM").Count);
		}

		[Fact]
		public void Update_refuses_unknown_hidden_incomplete_or_without_right()
		{
			Assert.Equal("DataNotFd", Errors(Run("ADMIN", m => m.Update(new UID02140AE { PTERM_CODE = "NONE", PTERM_NAME01 = "x" }))));
			// ZBOARD exists but lies above ADMIN's right, so it is reported as DataNotFd, just
			// like an unknown code.
			Assert.Equal("DataNotFd", Errors(Run("ADMIN", m => m.Update(new UID02140AE { PTERM_CODE = "ZBOARD", PTERM_NAME01 = "x" }))));
			Assert.Equal("DataMiss", Errors(Run("ADMIN", m => m.Update(new UID02140AE { PTERM_CODE = "N30" }))));
			Assert.Equal("NotUpdateRight", Errors(Run("GUEST", m => m.Update(new UID02140AE { PTERM_CODE = "N30", PTERM_NAME01 = "x" }))));
			Assert.Equal("Net 30 days", Rows("SELECT PTERM_NAME01 FROM PTERMTM WHERE PTERM_CODE = 'N30'").Single()["PTERM_NAME01"]);
		}

		[Fact]
		public void Delete_refuses_unknown_hidden_or_without_right()
		{
			Assert.Equal("DataNotFd", Errors(Run("ADMIN", m => m.Delete(new UID02140AE { PTERM_CODE = "NONE" }))));
			Assert.Equal("DataNotFd", Errors(Run("ADMIN", m => m.Delete(new UID02140AE { PTERM_CODE = "ZBOARD" }))));
			Assert.Equal("NotDeleteRight", Errors(Run("GUEST", m => m.Delete(new UID02140AE { PTERM_CODE = "N45" }))));
			Assert.Equal(18, Rows("SELECT * FROM PTERMTM").Count);
		}

		[Fact]
		public void Verify_on_a_list()
		{
			var objEntitys = Run("ADMIN", m => m.Verify(new[] { new UID02140AE { PTERM_CODE = "A", PTERM_NAME01 = "a" }, new UID02140AE { PTERM_NAME01 = "b" } }.ToList()).Last());
			// Only the last entity is inspected; it has no code and carries one error, named by
			// its field.
			Assert.Equal("PTERM_CODE:DataMiss", string.Join(",", objEntitys.Exceptions.Select(e => e.Name + ":" + e.Logistic)));
		}

		[Fact]
		public void Search_gives_the_query_rows_with_their_keys()
		{
			XEventArgs objArgs = new XEventArgs { Top = 10 };
			objArgs.Data["T1"] = "PTERMTM.PTERM_NAME01";
			objArgs.Data["V1"] = "Net 1";
			var objRows = Run("ADMIN", m => m.Search(objArgs, new UID02140AE())).Wxf.Table.Rows.Cast<System.Data.DataRow>();
			// Each row's PK_DATA is the Base64 of "PTERM_CODE=" plus its code, the same form the
			// screen tests send as ZZEventOpts to pick a record.
			Assert.Equal(new[] { "N10|Net 10 days|" + ZZGeneral.Base64Encoder("PTERM_CODE=N10"), "N14|Net 14 days|" + ZZGeneral.Base64Encoder("PTERM_CODE=N14"), "N15|Net 15 days|" + ZZGeneral.Base64Encoder("PTERM_CODE=N15") },
				objRows.Select(r => r["PTERM_CODE"] + "|" + r["PTERM_NAME01"] + "|" + r["PK_DATA"]));
			// Top + 1 rows, the last only telling that a next page exists
			Assert.Equal(16, Run("ADMIN", m => m.Search(new XEventArgs { Top = 15 }, new UID02140AE())).Wxf.Table.Rows.Count);
		}
	}
}

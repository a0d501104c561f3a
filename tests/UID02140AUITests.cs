/*
 * Runs the screen end to end. Each Post builds a request carrying a session block and the posted
 * fields, makes it HttpContext.Current, calls UID02140AUI.ProcessRequest and returns the rendered
 * HTML, which the tests read back with regular expressions. One session serves all posts within a
 * test, so the lookup text, grid page and current record carry over from post to post.
 */
using System.IO;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.SessionState;
using Ixlelin.Framework.Util;
using Xunit;

namespace Ixlelin.UserPanel.Tests
{
	/// <summary>The screen's jobs as the host runs them: UID02140AUI.ProcessRequest on a request, in one session.</summary>
	public class UID02140AUITests : TestDb
	{
		private HttpSessionStateContainer _Session = new HttpSessionStateContainer("test", new SessionStateItemCollection(), new HttpStaticObjectsCollection(), 20, true, HttpCookieMode.UseCookies, SessionStateMode.InProc, false);

		private string Post(string cQuery, string cLiveBlock = "DEMO")
		{
			StringWriter objOutput = new StringWriter();
			// All fields travel in the query string. ZZLiveBlock picks the signed-in session,
			// "DEMO" unless a test passes another block.
			HttpContext objContext = new HttpContext(new HttpRequest("UID02140A.ashx", "http://localhost/UID02140A.ashx", "ZZLiveBlock=" + cLiveBlock + "&" + cQuery), new HttpResponse(objOutput));
			SessionStateUtility.AddHttpSessionStateToContext(objContext, _Session);
			HttpContext.Current = objContext;
			new UID02140AUI().ProcessRequest(objContext);
			return objOutput.ToString();
		}

		private static string Value(string cHtml, string cName)
		{
			// The pattern needs name followed directly by value. No match yields "", so changed
			// markup looks like an empty field.
			return Regex.Match(cHtml, "name=\"" + cName + "\" value=\"([^\"]*)\"").Groups[1].Value;
		}

		private static string Code(string cHtml)
		{
			return Value(cHtml, "Txt_PTERMTM_PTERM_CODE");
		}

		private static string Pick(string cCode)
		{
			// The key is Base64, as in Search's PK_DATA, then URL-encoded, because Base64 can hold
			// '+', '/' and '=', which would otherwise alter the query.
			return "ZZEventArgs=RETRIEVE;PICKUP&ZZEventStatus=VIEW&ZZEventOpts=" + HttpUtility.UrlEncode(ZZGeneral.Base64Encoder("PTERM_CODE=" + cCode));
		}

		private static int GridRows(string cHtml)
		{
			// Each grid row carries one PICKUP button, so this counts rows; any other PICKUP text
			// on the page would be counted too.
			return Regex.Matches(cHtml, "PICKUP").Count;
		}

		[Fact]
		public void Opens_with_captions_toolbar_lookup_form_and_grid()
		{
			string cHtml = Post("");
			foreach (string cPart in new[] { "<title>Payment terms</title>", ">First</button>", ">New</button>", "name=\"ZZLookup\"", "Term code *", "Security code 1", "Early-payment discount</th><td><input type=\"checkbox\"", "Wxf_PAGE=2\">2</button>" })
			{
				Assert.Contains(cPart, cHtml);
			}
			// 15 rows on page 1 and 3 on page 2 make up the 18 seeded records.
			Assert.Equal(15, GridRows(cHtml));
			Assert.Equal(3, GridRows(Post("ZZEventArgs=RETRIEVE&ZZEventStatus=VIEW&Wxf_PAGE=2")));
		}

		[Fact]
		public void Browses_first_next_prev_last_with_the_ends()
		{
			Assert.Equal("CIA", Code(Post("ZZEventArgs=RETRIEVE;FIRST&ZZEventStatus=VIEW")));
			Assert.Equal("COD", Code(Post("ZZEventArgs=RETRIEVE;NEXT&ZZEventStatus=VIEW&Txt_PTERMTM_PTERM_CODE=CIA")));
			Assert.Equal("N90", Code(Post("ZZEventArgs=RETRIEVE;PREV&ZZEventStatus=VIEW&Txt_PTERMTM_PTERM_CODE=P2N30")));
			Assert.Equal("STG", Code(Post("ZZEventArgs=RETRIEVE;LAST&ZZEventStatus=VIEW")));
			// Moving past the last record reports DataEOF and keeps STG on screen; moving before
			// the first reports DataBOF.
			string cHtml = Post("ZZEventArgs=RETRIEVE;NEXT&ZZEventStatus=VIEW&Txt_PTERMTM_PTERM_CODE=STG");
			Assert.Contains("DataEOF", cHtml);
			Assert.Equal("STG", Code(cHtml));
			Assert.Contains("DataBOF", Post("ZZEventArgs=RETRIEVE;PREV&ZZEventStatus=VIEW&Txt_PTERMTM_PTERM_CODE=CIA"));
		}

		[Fact]
		public void Looks_up_in_any_column_or_a_chosen_one_and_filters_the_grid()
		{
			string cHtml = Post("ZZEventArgs=RETRIEVE;LOOKUP&ZZEventStatus=VIEW&Txt_Quick_Field=ZZLOOKUP_ANY_COLUMN&ZZLookup=advance");
			Assert.Equal(new[] { "CIA", "2" }, new[] { Code(cHtml), GridRows(cHtml).ToString() });
			// With the any-column setting off, the column is chosen from a select, and "N1" in the
			// code column matches N10, N14 and N15.
			Exec("UPDATE ZZSETTING SET SETTING_VALUE = 'NO' WHERE SETTING_NAME = 'ZZLOOKUP_ANY_COLUMN'");
			cHtml = Post("ZZEventArgs=RETRIEVE;LOOKUP&ZZEventStatus=VIEW&Txt_Quick_Field=PTERMTM.PTERM_CODE&ZZLookup=N1");
			Assert.Contains("<select name=\"Txt_Quick_Field\">", cHtml);
			Assert.Equal(new[] { "N10", "3" }, new[] { Code(cHtml), GridRows(cHtml).ToString() });
		}

		[Fact]
		public void Picks_a_record_from_the_grid()
		{
			string cHtml = Post(Pick("N45"));
			Assert.Equal(new[] { "N45", "Net 45 days" }, new[] { Code(cHtml), Value(cHtml, "Txt_PTERMTM_PTERM_NAME01") });
			Assert.Contains("<tr class=\"current\"><td><button type=\"submit\" formaction=\"/UID02140A.ashx?ZZEventArgs=RETRIEVE%3bPICKUP&amp;ZZEventStatus=VIEW&amp;ZZEventOpts=UFRFUk1fQ09ERT1ONDU%3d\">N45", cHtml);
		}

		[Fact]
		public void Coming_back_restores_lookup_page_and_record()
		{
			Post("ZZEventArgs=RETRIEVE;LOOKUP&ZZEventStatus=VIEW&Txt_Quick_Field=ZZLOOKUP_ANY_COLUMN&ZZLookup=e");
			Post(Pick("N30") + "&Txt_Quick_Field=ZZLOOKUP_ANY_COLUMN&ZZLookup=e&Wxf_PAGE=2");
			// ACTIVETAB posts nothing else, so the record, lookup text, column and page can only
			// come from the session.
			string cHtml = Post("ZZEventArgs=RETRIEVE;ACTIVETAB&ZZEventStatus=VIEW");
			Assert.Equal(new[] { "N30", "e", "ZZLOOKUP_ANY_COLUMN", "2" }, new[] { Code(cHtml), Value(cHtml, "ZZLookup"), Value(cHtml, "Txt_Quick_Field"), Value(cHtml, "Wxf_PAGE") });
			// a lookup with no column chosen keeps no column, not the text
			Post("ZZEventArgs=RETRIEVE;LOOKUP&ZZEventStatus=VIEW&ZZLookup=N6");
			cHtml = Post("ZZEventArgs=RETRIEVE;ACTIVETAB&ZZEventStatus=VIEW");
			Assert.Equal(new[] { "N60", "N6", "ZZLOOKUP_ANY_COLUMN" }, new[] { Code(cHtml), Value(cHtml, "ZZLookup"), Value(cHtml, "Txt_Quick_Field") });
		}

		[Fact]
		public void Adds_a_record_or_shows_why_not()
		{
			string cHtml = Post("ZZEventArgs=ADDNEW&ZZEventStatus=VIEW&ZZVIEW_STATUS_CODE=ADDNEW&Txt_PTERMTM_PTERM_CODE=N120&Txt_PTERMTM_PTERM_NAME01=Net+120+days");
			Assert.Equal(new[] { "N120", "VIEW" }, new[] { Code(cHtml), Value(cHtml, "ZZVIEW_STATUS_CODE") });
			Assert.Equal("ADMIN", Rows("SELECT ZADD_USER FROM PTERMTM WHERE PTERM_CODE = 'N120'")[0]["ZADD_USER"]);
			// A missing name is shown with the field's caption, and the screen stays in ADDNEW so
			// the user can correct it.
			cHtml = Post("ZZEventArgs=ADDNEW&ZZEventStatus=VIEW&ZZVIEW_STATUS_CODE=ADDNEW&Txt_PTERMTM_PTERM_CODE=N121");
			Assert.Contains("Term name: DataMiss", cHtml);
			Assert.Equal("ADDNEW", Value(cHtml, "ZZVIEW_STATUS_CODE"));
			// An existing code gives DataExist. Only N120 was added: 18 seed rows plus one.
			Assert.Contains("DataExist", Post("ZZEventArgs=ADDNEW&ZZEventStatus=VIEW&ZZVIEW_STATUS_CODE=ADDNEW&Txt_PTERMTM_PTERM_CODE=N30&Txt_PTERMTM_PTERM_NAME01=x"));
			Assert.Equal(19, Rows("SELECT * FROM PTERMTM").Count);
		}

		[Fact]
		public void Edits_then_saves_a_name()
		{
			// Retrieving with status UPDATE renders the name as an editable input with its length
			// limit.
			string cHtml = Post("ZZEventArgs=RETRIEVE&ZZEventStatus=UPDATE&Txt_PTERMTM_PTERM_CODE=N30");
			Assert.Contains("name=\"Txt_PTERMTM_PTERM_NAME01\" value=\"Net 30 days\" maxlength=\"40\">", cHtml);
			cHtml = Post("ZZEventArgs=UPDATE&ZZEventStatus=VIEW&ZZVIEW_STATUS_CODE=UPDATE&Txt_PTERMTM_PTERM_CODE=N30&Txt_PTERMTM_PTERM_NAME01=Thirty+net");
			// After saving, the page shows the user who made the change as read-only text.
			Assert.Contains("<span id=\"Txt_PTERMTM_UZCHG_USER\">ADMIN</span>", cHtml);
			Assert.Equal("Thirty net", Rows("SELECT PTERM_NAME01 FROM PTERMTM WHERE PTERM_CODE = 'N30'")[0]["PTERM_NAME01"]);
		}

		[Fact]
		public void Deletes_and_moves_to_the_next_record()
		{
			string cHtml = Post("ZZEventArgs=DELETE&ZZEventStatus=VIEW&Txt_PTERMTM_PTERM_CODE=N30");
			// After deleting N30, the screen moves on to N45.
			Assert.Equal("N45", Code(cHtml));
			Assert.Empty(Rows("SELECT * FROM PTERMTM WHERE PTERM_CODE = 'N30'"));
		}

		[Fact]
		public void New_fills_the_defaults()
		{
			string cHtml = Post("ZZEventArgs=DEFAULT&ZZEventStatus=ADDNEW&Txt_PTERMTM_PTERM_CODE=CIA&Txt_PTERMTM_PTERM_NAME01=Cash+in+advance");
			// DEFAULT replaces the posted name with a default but keeps the posted code, and the
			// screen stays in ADDNEW.
			Assert.Equal(new[] { "Net 30 days", "ADDNEW" }, new[] { Value(cHtml, "Txt_PTERMTM_PTERM_NAME01"), Value(cHtml, "ZZVIEW_STATUS_CODE") });
			Assert.Contains("name=\"Txt_PTERMTM_PTERM_CODE\" value=\"CIA\" maxlength=\"8\">", cHtml);
		}

		[Fact]
		public void Cancel_leaves_an_add()
		{
			string cHtml = Post("ZZEventArgs=RETRIEVE;CANCEL&ZZEventStatus=VIEW&ZZVIEW_STATUS_CODE=ADDNEW&Txt_PTERMTM_PTERM_CODE=NEW1");
			// Cancel leaves ADDNEW, stores nothing, and returns to the first record in VIEW.
			Assert.Equal(new[] { "CIA", "VIEW" }, new[] { Code(cHtml), Value(cHtml, "ZZVIEW_STATUS_CODE") });
			Assert.Empty(Rows("SELECT * FROM PTERMTM WHERE PTERM_CODE = 'NEW1'"));
		}

		[Fact]
		public void A_user_defined_action_reaches_UserDefine()
		{
			string cHtml = Post("ZZEventArgs=REVIEW;ALL&ZZEventStatus=REVIEWED&Txt_PTERMTM_PTERM_CODE=N30&Txt_PTERMTM_PTERM_NAME01=Net+30+days");
			// The status posted with a user-defined action comes back unchanged, and the record is
			// kept.
			Assert.Equal(new[] { "N30", "REVIEWED" }, new[] { Code(cHtml), Value(cHtml, "ZZVIEW_STATUS_CODE") });
		}

		[Fact]
		public void Rights_of_a_guest_and_an_unknown_block()
		{
			string cHtml = Post("ZZEventArgs=ADDNEW&ZZEventStatus=VIEW&ZZVIEW_STATUS_CODE=ADDNEW&Txt_PTERMTM_PTERM_CODE=G1&Txt_PTERMTM_PTERM_NAME01=x", "GUEST");
			Assert.Contains("NotAddnewRight", cHtml);
			// A guest is refused the add and is not shown the security fields; a block with no
			// session is refused all access.
			Assert.DoesNotContain("Security code 1", cHtml);
			Assert.Contains("NotAccessRight", Post("ZZEventArgs=RETRIEVE;FIRST&ZZEventStatus=VIEW", "NOBODY"));
			Assert.Equal(18, Rows("SELECT * FROM PTERMTM").Count);
		}
	}
}

// Stand-in for the sign-in service, which this program does not rebuild: a signed-in session is a row of
// ZZLIVE (LIVE_BLOCK, LOGON_ID, LOGON_LANG), put there by db/seed.sql. An unknown block gives an empty row,
// so its user has no rights.
using System.Collections.Generic;
using Dot.StreamObject;
using Ixlelin.Framework.Util;

namespace Ixlelin.Framework
{
	public class XLiveManagement
	{
		private static XLiveManagement _Instance = new XLiveManagement();
		public string DbName { get; set; } = "";

		public static XLiveManagement getInstance()
		{
			return _Instance;
		}

		public VContexts this[string cLiveBlock]
		{
			get
			{
				StreamContext objTrans = new StreamContext(DbName);
				List<VContexts> objRows = VContexts.Read(objTrans, "SELECT * FROM ZZLIVE WHERE LIVE_BLOCK = @p0", cLiveBlock);
				objTrans.Close();
				return objRows.Count > 0 ? objRows[0] : new VContexts();
			}
		}
	}
}

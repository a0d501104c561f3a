/*
 * Gives each test a database rebuilt from the schema and seed scripts, plus helpers that open a
 * separate context for each call to run or read SQL. All tests share one database file, which is
 * why the assembly runs them one at a time.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Dot.StreamObject;
using Ixlelin.Framework.Util;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Ixlelin.UserPanel.Tests
{
	/// <summary>A fresh database from db/schema.sql and db/seed.sql at the DbName setting, for each test.</summary>
	public class TestDb
	{
		public static string Path = ZZGeneral.DbName();

		public TestDb()
		{
			File.Delete(Path);
			Exec(File.ReadAllText(Dir("schema.sql")) + File.ReadAllText(Dir("seed.sql")));
		}

		private static string Dir(string cFile)
		{
			// Path here names the static field, so the System.IO class must be written in full.
			return System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, cFile);
		}

		public static void Exec(string cSql, params object[] objValues)
		{
			StreamContext objTrans = new StreamContext(Path);
			objTrans.Execute(cSql, new List<object>(objValues));
			objTrans.Close();
		}

		public static List<VContexts> Rows(string cSql, params object[] objValues)
		{
			StreamContext objTrans = new StreamContext(Path);
			List<VContexts> objRows = VContexts.Read(objTrans, cSql, objValues);
			objTrans.Close();
			return objRows;
		}
	}
}

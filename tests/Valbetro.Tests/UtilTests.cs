/*
 * xUnit tests that check four utility areas through their public behaviour: a map that holds
 * several values per key, a builder for INSERT, UPDATE and DELETE commands, file comparison and
 * search, and byte-size formatting. Each test builds its own inputs and stands alone. The file
 * test gets its files from TestFiles, which makes a fresh temporary folder and writes text files
 * into it.
 */
using System;
using System.Collections;
using System.Data;
using System.IO;
using System.Text.RegularExpressions;
using Util.Collections;
using Util.Data;
using Util.IO;
using Veldetix.Util.Formatting;
using Xunit;

namespace Valbetro.Tests
{
	public class UtilTests
	{
		[Fact]
		public void MultMapKeepsEveryValueOfAKeyAndDuplicatesOnlyWhenAllowed()
		{
			MultMap map = new MultMap();
			map.Add(1, "a", false);
			// With false as the last argument, this repeat of "a" is dropped. With true, as for
			// key 2, the repeat "c" is kept twice.
			map.Add(1, "a", false);
			map.Add(1, "b", false);
			map.Add(2, "c", true);
			map.Add(2, "c", true);

			Assert.Equal(new object[] { "a", "b" }, map[1].ToArray());
			Assert.Equal(new object[] { "c", "c" }, map[2].ToArray());
			Assert.Equal(2, map.Keys.Count);
			Assert.True(map.Contains(2));
			Assert.False(map.Contains(3));
			// The indexer returns null for an absent key rather than throwing.
			Assert.Null(map[3]);
			map.Clear();
			Assert.Empty(map.Keys);
		}

		[Fact]
		public void SqlHelperBuildsPositionalCommandsInFieldOrderWithEscapedNames()
		{
			SqlHelper helper = new SqlHelper(DataProviderName.OleDb);

			IDbCommand insert = helper.CreateInsertCommand("Pages", new string[] { "PageName", "Odd]Name" }, new object[] { "Main Menu", 7 }, false);
			// A closing bracket inside a name is doubled. OleDb placeholders are bare "?", so the
			// parameters must be in the same order as the fields.
			Assert.Equal("INSERT INTO [Pages] ([PageName],[Odd]]Name]) VALUES (?,?)", insert.CommandText.Trim());
			Assert.Equal("Main Menu", ((IDataParameter)insert.Parameters[0]).Value);
			Assert.Equal(7, ((IDataParameter)insert.Parameters[1]).Value);

			IDbCommand update = helper.CreateUpdateCommand("Pages", "PageName", "Old", new string[] { "Use", "Index" }, new object[] { true, "~x~" });
			// The SET list comes in the table's own order; each column's "?" takes its own value.
			MatchCollection columns = Regex.Matches(update.CommandText, @"\[(\w+)\] = \?");
			Assert.StartsWith("UPDATE [Pages] SET", update.CommandText);
			// The two spaces before WHERE are part of the expected text.
			Assert.EndsWith("WHERE  [PageName] = ? ", update.CommandText);
			Hashtable bound = new Hashtable();
			// Pairs each matched column with the parameter at the same index. This includes the
			// WHERE column, which the pattern also matches. If SET lists Index before Use, bound
			// maps Index to "~x~", Use to true and PageName to "Old".
			for (int i = 0; i < columns.Count; i++)
				bound[columns[i].Groups[1].Value] = Values(update)[i];
			Assert.Equal(true, bound["Use"]);
			Assert.Equal("~x~", bound["Index"]);
			Assert.Equal("Old", bound["PageName"]);

			IDbCommand delete = helper.CreateDeleteCommand("Pages", "PageName", "Old");
			Assert.Equal("DELETE FROM [Pages] WHERE [PageName] = ?", delete.CommandText.Trim());
			Assert.Equal(new object[] { "Old" }, Values(delete));

			// SqlClient names each placeholder after its field.
			SqlHelper sqlClient = new SqlHelper(DataProviderName.SqlClient);
			Assert.Equal("INSERT INTO [Pages] ([PageName]) VALUES (@PageName)", sqlClient.CreateInsertCommand("Pages", new string[] { "PageName" }, new object[] { "Main Menu" }, false).CommandText.Trim());
			Assert.Equal("UPDATE [Pages] SET [Use] = @Use WHERE  [PageName] = @PageName", sqlClient.CreateUpdateCommand("Pages", "PageName", "Old", new string[] { "Use" }, new object[] { true }).CommandText.Trim());
			Assert.Equal("DELETE FROM [Pages] WHERE [PageName] = @PageName", sqlClient.CreateDeleteCommand("Pages", "PageName", "Old").CommandText.Trim());
		}

		/// <summary>
		/// Copies parameter values in the order the collection holds them.
		/// </summary>
		private static object[] Values(IDbCommand command)
		{
			ArrayList values = new ArrayList();
			foreach (IDataParameter p in command.Parameters)
				values.Add(p.Value);
			return values.ToArray();
		}

		[Fact]
		public void FilesCompareBySizeThenContent()
		{
			string dir = TestFiles.NewFolder();
			FileInfo a = TestFiles.Write(dir, "a.txt", "same text");
			FileInfo b = TestFiles.Write(dir, "b.txt", "same text");
			FileInfo c = TestFiles.Write(dir, "c.txt", "SAME TEXT");
			FileInfo d = TestFiles.Write(dir, "d.txt", "other size");

			// "same text" is 9 bytes in both a and b, so they match. c has the same size but
			// different bytes. d is 10 bytes, so the size check alone decides.
			Assert.Equal(Find.SAME.Match, Find.CheckFiles(a, b));
			Assert.Equal(Find.SAME.NotSameSum, Find.CheckFiles(a, c));
			Assert.Equal(Find.SAME.NotSameSize, Find.CheckFiles(a, d));
			// FileSame returns an array, and only its first element is checked here.
			Assert.Equal(InodeStatic.Match.SameMd5sum, InodeStatic.FileSame(a, b)[0]);
			Assert.Equal(InodeStatic.Match.SameSize, InodeStatic.FileSame(a, c)[0]);
			Assert.Equal(InodeStatic.Match.NotSame, InodeStatic.FileSame(a, d)[0]);

			Find find = new Find();
			Directory.CreateDirectory(Path.Combine(dir, "sub"));
			// A second a.txt with the same content under sub makes FindIt see that file twice.
			TestFiles.Write(Path.Combine(dir, "sub"), "a.txt", "same text");
			find.FindIt(dir);
			Assert.Equal(Find.SAME.MultiFilesFound, find.IsInPath(a));
			Assert.Equal(Find.SAME.NotInDir, find.IsInPath(new FileInfo(Path.Combine(dir, "none.txt"))));
			Assert.Equal(Find.SAME.Match, find.IsInPath(b));
		}

		[Fact]
		public void FormatDataSizeSwitchesUnitsAtItsBounds()
		{
			// Checks both sides of each bound: 1023 stays in bytes and 1024 turns to KB. 999999 is
			// still KB, divided by 1024, and 1000000 turns to MB, divided by 1000000. Building the
			// expected text with ToString("F") keeps the current culture's decimal separator out
			// of the literal.
			Assert.Equal("1023 bytes", Format.FormatDataSize(1023));
			Assert.Equal((1024 / 1024.0).ToString("F") + " KB", Format.FormatDataSize(1024));
			Assert.Equal((999999 / 1024.0).ToString("F") + " KB", Format.FormatDataSize(999999));
			Assert.Equal((1000000 / 1000000.0).ToString("F") + " MB", Format.FormatDataSize(1000000));
		}
	}

	internal static class TestFiles
	{
		public static string NewFolder()
		{
			// The "N" format gives 32 hex digits with no dashes. Each call gets its own folder, so
			// runs never see each other's files.
			string dir = Path.Combine(Path.GetTempPath(), "valbetro-tests", Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(dir);
			return dir;
		}

		public static FileInfo Write(string dir, string name, string text)
		{
			string path = Path.Combine(dir, name);
			// WriteAllText writes UTF-8 with no byte-order mark. For ASCII text the file size
			// therefore equals the character count, which the size comparisons rely on.
			File.WriteAllText(path, text);
			return new FileInfo(path);
		}
	}
}

using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using Devart.SytaTor.Compare.Model;
using Xunit;

namespace BackEnd.Tests
{
	/// <summary>
	/// The schema comparison document: the rules its objects filter and its grouping rest on.
	/// </summary>
	public class CompareDocumentTests
	{
		private static FilterViewModel Row(string type, bool? isChecked, bool include, string rule)
		{
			return new FilterViewModel { Name = new FilterImagedValue(type), Checked = isChecked, Include = include, Filter = rule };
		}

		private static DataTable Objects(params string[][] rows)
		{
			DataTable table = new DataTable();
			foreach (string column in new[] { "ObjectType", "SourceObject", "TargetObject" })
				table.Columns.Add(column, typeof(string));
			foreach (string[] row in rows)
				table.Rows.Add(row[0], row[1], row[2]);
			return table;
		}

		[Fact]
		public void ObjectsFilterKeepsWhatItsRowsSay()
		{
			FiltersCollection filters = new FiltersCollection { Name = "Custom*" };
			filters.Add(Row(FiltersCollection.AllObjectTypes, null, false, "[SourceObject] LIKE 'bak_%'"));
			filters.Add(Row("Table", true, false, "[TargetObject] LIKE 'tmp%'"));
			filters.Add(Row("View", false, true, string.Empty));
			filters.Add(Row("Procedure", null, true, "[SourceObject] = 'keep'"));
			filters.Add(Row("Function", true, true, string.Empty));

			Assert.Equal("NOT ([SourceObject] LIKE 'bak_%') AND ([ObjectType] <> 'Table' OR NOT ([TargetObject] LIKE 'tmp%')) AND [ObjectType] <> 'View'"
				+ " AND ([ObjectType] <> 'Procedure' OR ([SourceObject] = 'keep'))", filters.Filter);

			DataTable table = Objects(
				new[] { "Table", "orders", "orders" }, new[] { "Table", "", "tmp_orders" }, new[] { "Table", "bak_orders", "" },
				new[] { "View", "names", "names" }, new[] { "Procedure", "keep", "" }, new[] { "Procedure", "drop_me", "drop_me" },
				new[] { "Function", "twice", "" }, new[] { "Event", "nightly", "nightly" });
			IEnumerable<string> kept = filters.Select(table).Select(r => (string)r["ObjectType"] + " " + r["SourceObject"] + r["TargetObject"]).OrderBy(s => s);
			Assert.Equal(new[] { "Event nightlynightly", "Function twice", "Procedure keep", "Table ordersorders" }, kept);

			// All rows checked and without rules: nothing is left out, and the grid gets no filter.
			FiltersCollection nothing = new FiltersCollection { Row(FiltersCollection.AllObjectTypes, true, true, string.Empty), Row("Table", true, true, null) };
			Assert.Equal(string.Empty, nothing.Filter);
			Assert.Equal(table.Rows.Count, nothing.Select(table).Count);
		}

		[Fact]
		public void ObjectsFilterFileKeepsItsRows()
		{
			FiltersCollection filters = new FiltersCollection { Name = "Custom*" };
			filters.Add(Row(FiltersCollection.AllObjectTypes, null, true, string.Empty));
			filters.Add(Row("Table", false, true, string.Empty));
			filters.Add(Row("View", null, false, "[SourceObject] LIKE 'v''%'"));
			string file = Path.Combine(Path.GetTempPath(), "backend_cmp_filter.scflt");
			try
			{
				FilterXmlSerializer.Serialize(file, filters);
				FiltersCollection read = FilterXmlSerializer.Deserialize(file);
				Assert.Equal(file, read.Name);
				Assert.True(read.Equals(filters));
				Assert.Equal(filters.Filter, read.Filter);
				read[2].Include = true;
				Assert.False(read.Equals(filters));
			}
			finally
			{
				File.Delete(file);
			}
		}
	}
}

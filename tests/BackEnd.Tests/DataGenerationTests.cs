/*
 * Tests for the MySQL data generators and their options. Each test builds a column description and
 * settings, wraps them in an options object, hands that to a generator and draws many values
 * through one context whose row index advances per row. Several option types need the provider
 * container, so Container starts the shell first, and TinyInt relies on that too. Seeds are fixed
 * so drawn sequences repeat, and the null share is set to zero wherever values are cast. The last
 * tests cover check-digit helpers, geometry text and binary forms, and saving and loading a
 * project document.
 */
using System;
using System.IO;
using System.Linq;
using Devart.Shell;
using Devart.SytaTor.DataGeneration;
using Devart.SytaTor.DataGeneration.Core.Generators;
using Devart.SytaTor.DataGeneration.Generators;
using Devart.SytaTor.DataGeneration.Generators.MySql;
using Devart.SytaTor.DataGeneration.Interfaces;
using Devart.SytaTor.DataGeneration.MySql;
using Devart.SytaTor.DataGeneration.MySql.Generators;
using Devart.SytaTor.DataGeneration.MySql.Options;
using Devart.SytaTor.DataGeneration.Options;
using Devart.SytaTor.DataGeneration.Serialization;
using Devart.SytaTor.DbObjects.MySql;
using Xunit;

namespace BackEnd.Tests
{
	public class DataGenerationTests
	{
		/// <summary>
		/// The MySQL container of a shell started behind the licence check (its data generator module registers the
		/// column-type helper).
		/// </summary>
		private static IIocContainer Container ()
		{
			ShellHost.Start("Ent");
			return ServiceManager.GetContainer(Devart.SytaTor.Constants.MySqlProviderId);
		}

		private static object[] Take (DataGenerator<short> generator, int count)
		{
			DgContext context = new DgContext();
			// One context is reused for all rows, with RowIndex set to the row number before each
			// call, so 2000 draws see indices 0 to 1999.
			return Enumerable.Range(0, count).Select(i => { context.RowIndex = i; return generator.Next(context); }).ToArray();
		}

		private static MySqlTinyIntegerGeneratorOptions TinyInt (bool unsigned, int precision = 4)
		{
			// Called only to start the shell; the returned container is not needed here.
			Container();
			DgColumn column = new DgColumn("age", new DgColumnType("tinyint", precision: precision) { Unsigned = unsigned });
			// Seed 7 fixes the sequence, and a zero null share keeps DBNull out, since the tests
			// cast every value to short.
			return new MySqlTinyIntegerGeneratorOptions(column, new DgSettings { Seed = 7, NullsPercentage = 0 });
		}

		[Fact]
		public void IntegersStayInTheColumnsRange ()
		{
			object[] signed = Take(new MySqlTinyIntegerGenerator(TinyInt(false)), 2000);
			Assert.All(signed, v => Assert.InRange((short)v, (short)-128, (short)127));
			// Besides staying in range, some value must be negative, so the signed half of the
			// range is really reached.
			Assert.Contains(signed, v => (short)v < 0);

			object[] unsigned = Take(new MySqlTinyIntegerGenerator(TinyInt(true)), 2000);
			Assert.All(unsigned, v => Assert.InRange((short)v, (short)0, (short)255));
			// Unsigned values run from 0 to 255, and some must exceed 127, so the upper half is
			// reached too.
			Assert.Contains(unsigned, v => (short)v > 127);

			// tinyint(1) is a boolean column.
			Assert.All(Take(new MySqlTinyIntegerGenerator(TinyInt(false, 1)), 200), v => Assert.InRange((short)v, (short)0, (short)1));
		}

		[Fact]
		public void AskedRangeIsKeptAndBothEndsComeUp ()
		{
			MySqlTinyIntegerGeneratorOptions options = TinyInt(true);
			options.MinValue = 10;
			options.MaxValue = 12;
			// With bounds 10 to 12, 300 draws must give all three values and nothing else, so both
			// inclusive ends are reachable.
			object[] values = Take(new MySqlTinyIntegerGenerator(options), 300);
			Assert.Equal(new short[] { 10, 11, 12 }, values.Cast<short>().Distinct().OrderBy(v => v));
		}

		[Fact]
		public void OneSeedGivesOneSequence ()
		{
			object[] first = Take(new MySqlTinyIntegerGenerator(TinyInt(false)), 100);
			object[] second = Take(new MySqlTinyIntegerGenerator(TinyInt(false)), 100);
			// Two generators built from equal options with seed 7 must give identical 100-value
			// sequences, and changing only the seed to 8 must change the sequence.
			Assert.Equal(first, second);

			MySqlTinyIntegerGeneratorOptions other = TinyInt(false);
			other.Seed = 8;
			Assert.NotEqual(first, Take(new MySqlTinyIntegerGenerator(other), 100));
		}

		[Fact]
		public void NullsComeInTheAskedShare ()
		{
			MySqlTinyIntegerGeneratorOptions options = TinyInt(false);
			options.NullsPercentage = 30;
			// 30% of 4000 rows is 1200 expected nulls, and the window of 1000 to 1400 allows for
			// random spread around it.
			int nulls = Take(new MySqlTinyIntegerGenerator(options), 4000).Count(v => v is DBNull);
			Assert.InRange(nulls, 1000, 1400);
		}

		[Fact]
		public void UniqueValuesRunOutWithAnError ()
		{
			MySqlTinyIntegerGeneratorOptions options = TinyInt(false, 1);
			options.IsUnique = true;
			MySqlTinyIntegerGenerator generator = new MySqlTinyIntegerGenerator(options);
			// A tinyint(1) column has only the values 0 and 1, so with uniqueness on, two draws
			// use them up and the third call must throw.
			Assert.Equal(2, Take(generator, 2).Distinct().Count());
			Assert.ThrowsAny<InvalidOperationException>(() => generator.Next(new DgContext()));
		}

		[Fact]
		public void StringsFitTheColumnsLength ()
		{
			DgColumn column = new DgColumn("name", new DgColumnType("varchar", length: 12));
			MySqlVarcharGeneratorOptions options = new MySqlVarcharGeneratorOptions(Container(), column);
			// MaxLength comes from the declared varchar length of 12.
			Assert.Equal(12, options.MaxLength);
			MySqlVarcharGenerator generator = new MySqlVarcharGenerator(options);
			string[] values = Enumerable.Range(0, 500).Select(i => (string)generator.Next(new DgContext())).ToArray();
			Assert.All(values, v => Assert.InRange(v.Length, 1, 12));
			// Values are 1 to 12 characters long and never end in a space.
			Assert.All(values, v => Assert.False(v.EndsWith(" ")));

			// TEXT takes up to 65535 characters whatever its declared length.
			Assert.Equal(65535, new MySqlVarcharGeneratorOptions(Container(), new DgColumn("t", new DgColumnType("text"))).MaxAllowedLength);
		}

		private static object[] Take<T> (DataGenerator<T> generator, int count)
		{
			DgContext context = new DgContext();
			// Same row-by-row drawing as above, for generators of any value type.
			return Enumerable.Range(0, count).Select(i => { context.RowIndex = i; return generator.Next(context); }).ToArray();
		}

		[Fact]
		public void DecimalsFitPrecisionAndScale ()
		{
			DgColumn column = new DgColumn("price", new DgColumnType("DECIMAL", precision: 5, scale: 2) { Unsigned = true });
			DecimalGeneratorOptions options = new DecimalGeneratorOptions(column, new DgSettings { NullsPercentage = 0 }) { Container = Container() };
			// Precision 5 with scale 2 leaves three integer digits, so the largest value is
			// 999.99, and the unsigned flag makes the lower bound 0.
			Assert.Equal(0m, options.MinValue);
			Assert.Equal(999.99m, options.MaxValue);
			object[] values = Take(new MySqlDecimalGenerator(options), 1000);
			Assert.All(values, v => Assert.InRange((decimal)v, 0m, 999.99m));
			Assert.All(values, v => Assert.Equal((decimal)v, Math.Round((decimal)v, 2)));
			// Every value has at most two decimals, and at least one has a nonzero second decimal,
			// so the full scale is used.
			Assert.Contains(values, v => (decimal)v != Math.Round((decimal)v, 1));
		}

		[Fact]
		public void DatesStayInTheirRange ()
		{
			MySqlDateGeneratorOptions options = new MySqlDateGeneratorOptions(new DgColumn("born", new DgColumnType("DATE")), new DgSettings { NullsPercentage = 0 });
			options.MinDate = new DateTime(2020, 2, 27);
			options.MaxDate = new DateTime(2020, 3, 1);
			object[] values = Take(new MySqlDateGenerator(options), 300);
			// 2020 is a leap year, so the range from 27 February to 1 March holds four days, 27,
			// 28, 29 and 1, and each of them must appear.
			Assert.Equal(new[] { 27, 28, 29, 1 }, values.Cast<DateTime>().Distinct().OrderBy(d => d).Select(d => d.Day));
			Assert.All(values, v => Assert.Equal(TimeSpan.Zero, ((DateTime)v).TimeOfDay));

			options.MinDate = new DateTime(2021, 1, 1);
			// A minimum after the maximum must make Validate report at least one problem.
			Assert.NotEmpty(options.Validate());
		}

		[Fact]
		public void EnumMembersComeByTheirWeights ()
		{
			IIocContainer container = Container();
			MySqlEnumGeneratorOptions options = new MySqlEnumGeneratorOptions { Container = container };
			options.Assign(new DgColumn("size", new DgColumnType("ENUM") { NativeType = MySqlColumnType.Parse("enum('S','M','L')") }), new DgSettings { NullsPercentage = 0 });
			// Members S, M and L get weights 10, 20 and 30, which total 60. Over 6000 draws S is
			// expected 1000 times and L 3000 times, and the asserted windows allow some spread.
			Assert.Equal(new[] { 10, 20, 30 }, options.Values.Select(v => v.Weight));
			var counts = Take(new MySqlEnumGenerator(options), 6000).GroupBy(v => (string)v).ToDictionary(g => g.Key, g => g.Count());
			Assert.InRange(counts["S"], 800, 1200);
			Assert.InRange(counts["L"], 2700, 3300);

			// A SET column draws each non-empty combination of its members.
			MySqlEnumGeneratorOptions set = new MySqlEnumGeneratorOptions { Container = container };
			set.Assign(new DgColumn("tags", new DgColumnType("SET") { NativeType = MySqlColumnType.Parse("set('a','b','c')") }), new DgSettings());
			// The seven combinations come in the order of a binary count with a as the lowest bit:
			// 1 is a, 2 is b, 3 is a,b, 4 is c, and so on up to 7 for a,b,c.
			Assert.Equal(new[] { "a", "b", "a,b", "c", "a,c", "b,c", "a,b,c" }, set.Values.Select(v => v.Value.ToString()));
		}

		[Fact]
		public void PatternsMakeMatchingText ()
		{
			IIocContainer container = Container();
			MySqlRegularExpressionGeneratorOptions options = new MySqlRegularExpressionGeneratorOptions { Container = container };
			options.Assign(new DgColumn("code", new DgColumnType("VARCHAR", 30)), new DgSettings { NullsPercentage = 0 });
			// A varchar column gets a default expression of uppercase letters and digits.
			Assert.Equal("[0-9A-Z]+", options.Expression);
			options.Expression = @"[A-C]{3}-\D\d{,2}(x|y$""0"")";
			// The test requires \D to yield a digit from 1 to 9 and {,2} to allow zero to two
			// repeats. The alternative whose end anchor is followed by more text must never be
			// chosen, so every value ends in x.
			Assert.All(Take(new MySqlStringRegularExpressionGenerator(options), 300), v => Assert.Matches(@"^[A-C]{3}-[1-9]\d{0,2}x$", (string)v));
			// Parse rejects an unclosed character class and an unclosed group with
			// ArgumentException.
			Assert.Throws<ArgumentException>(() => RegularExpressionGenerator.Parse("[a-"));
			Assert.Throws<ArgumentException>(() => RegularExpressionGenerator.Parse("(ab"));
		}

		[Fact]
		public void BytesAndGuidsFitTheirColumns ()
		{
			BinaryGeneratorOptions options = new BinaryGeneratorOptions(new DgColumn("b", new DgColumnType("VARBINARY", 6)), new DgSettings { NullsPercentage = 0 });
			Assert.All(Take(new BinaryGenerator(options), 300), v => Assert.InRange(((byte[])v).Length, 1, 6));
			VarbinaryMaxGeneratorOptions blob = new VarbinaryMaxGeneratorOptions(new DgColumn("b", new DgColumnType("BLOB")), new DgSettings());
			// VARBINARY(6) values are 1 to 6 bytes long, while a BLOB column gets a default
			// MaxLength of 1024.
			Assert.Equal(1024, blob.MaxLength);
			// Generated identifiers are lowercase text with version digit 4 and a variant digit of
			// 8, 9, a or b.
			Assert.All(Take(new UniqueidentifierGenerator(new StringGeneratorOptions(new DgColumn("u", new DgColumnType("UUID")), new DgSettings { NullsPercentage = 0 })), 100),
				v => Assert.Matches("^[0-9a-f]{8}-[0-9a-f]{4}-4[0-9a-f]{3}-[89ab][0-9a-f]{3}-[0-9a-f]{12}$", (string)v));
		}

		[Fact]
		public void CheckDigitsFollowTheirSchemes ()
		{
			// Each helper takes the payload without its check digit and returns that single digit,
			// and these pairs are fixed expectations.
			Assert.Equal(1, EAN13Generator.CheckDigit("400638133393"));
			Assert.Equal(0, CUSIPGenerator.CheckDigit("03783310"));
			Assert.Equal(8, CheckDigitGeneratorBase.LuhnCheckDigit("49015420323751"));
			Assert.Equal(9, IMOGenerator.CheckDigit("907472"));
		}

		[Theory]
		[InlineData("POINT(1 2)")]
		[InlineData("LINESTRING(0 0,1 1,2 3.5)")]
		[InlineData("POLYGON((0 0,4 0,4 4,0 0),(1 1,2 1,2 2,1 1))")]
		[InlineData("MULTIPOINT(1 2,3 4)")]
		[InlineData("MULTILINESTRING((0 0,1 1),(2 2,3 3))")]
		[InlineData("MULTIPOLYGON(((0 0,1 0,1 1,0 0)),((5 5,6 5,6 6,5 5)))")]
		[InlineData("GEOMETRYCOLLECTION(POINT(1 2),LINESTRING(0 0,1 1))")]
		public void GeometryWktAndWkbRoundTrip (string wkt)
		{
			int position = 0;
			// Parse takes its start position by reference, so it begins at 0. The text must come
			// back exactly as given, so ToString fixes spacing, commas and number forms such as
			// 3.5.
			Geometry geometry = Geometry.Parse(wkt, ref position);
			Assert.Equal(wkt, geometry.ToString());
			// The binary form must rebuild the same geometry, which shows in its text being
			// unchanged.
			Assert.Equal(wkt, Geometry.FromBinary(geometry.ToBinary()).ToString());
		}

		[Fact]
		public void BadGeometryIsRefused ()
		{
			int position = 0;
			// An unknown type keyword and a malformed binary buffer must both be refused with
			// ArgumentException.
			Assert.Throws<ArgumentException>(() => Geometry.Parse("CIRCLE(1 2)", ref position));
			Assert.Throws<ArgumentException>(() => Geometry.FromBinary(new byte[] { 1, 9, 0, 0, 0, 0, 0, 0, 0 }));
		}

		[Fact]
		public void ProjectDocumentRoundTrip ()
		{
			MySqlTinyIntegerGeneratorOptions options = TinyInt(true);
			options.MinValue = 3;
			options.MaxValue = 9;
			options.NullsPercentage = 5;
			DgDocument document = new DgDocument { Connection = "Server=localhost", Database = "shop" };
			document.Tables.Add(new DgDocumentTable { Name = "people", RowCount = 25 });
			// The generator is stored as the string form of its type's GUID, and its options
			// object is saved alongside it.
			document.Tables[0].Columns.Add(new DgDocumentColumn { Name = "age", DataType = "tinyint unsigned", Generator = typeof(MySqlTinyIntegerGenerator).GUID.ToString(), Options = options });
			MySqlEnumGeneratorOptions sizes = new MySqlEnumGeneratorOptions { Values = new System.Collections.Generic.List<WeightedListItem> { new WeightedListItem(new EnumItem { Name = "S", Checked = true }, 10) } };
			document.Tables[0].Columns.Add(new DgDocumentColumn { Name = "size", Generator = typeof(MySqlEnumGenerator).GUID.ToString(), Options = sizes });
			// This column has no generator id, so its options must round-trip on their own.
			document.Tables[0].Columns.Add(new DgDocumentColumn { Name = "born", Options = new MySqlDateGeneratorOptions { MinDate = new DateTime(2001, 2, 3) } });

			StringWriter text = new StringWriter();
			// Saving writes to text and loading reads that text back, so the loaded options must
			// return as the same concrete types with the same values.
			document.Save(text);
			DgDocument loaded = DgDocument.Load(new StringReader(text.ToString()));

			Assert.Equal("shop", loaded.Database);
			DgDocumentTable table = Assert.Single(loaded.Tables);
			Assert.Equal(25, table.RowCount);
			MySqlTinyIntegerGeneratorOptions loadedOptions = Assert.IsType<MySqlTinyIntegerGeneratorOptions>(table.Columns[0].Options);
			WeightedListItem size = Assert.Single(Assert.IsType<MySqlEnumGeneratorOptions>(table.Columns[1].Options).Values);
			Assert.Equal(10, size.Weight);
			Assert.Equal("S", Assert.IsType<EnumItem>(size.Value).Name);
			Assert.Equal(new DateTime(2001, 2, 3), Assert.IsType<MySqlDateGeneratorOptions>(table.Columns[2].Options).MinDate);
			Assert.Equal((short)3, loadedOptions.MinValue);
			Assert.Equal((short)9, loadedOptions.MaxValue);
			Assert.Equal(5, loadedOptions.NullsPercentage);
			// Text whose root is some other element is refused with InvalidDataException.
			Assert.Throws<InvalidDataException>(() => DgDocument.Load(new StringReader("<Other />")));
		}
	}
}

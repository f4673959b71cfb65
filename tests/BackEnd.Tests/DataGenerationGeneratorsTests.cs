/*
 * Tests the general data generators on their own, outside any project: each test builds options
 * for a column, makes the generator on them and draws many values through Take. It then checks
 * each value's pattern, range, check digit, share of outcomes or binary layout. Create follows the
 * registrator's path: it finds a generator type from the table, column name and type, then builds
 * its options and the generator. Options that need the MySQL container get it from Container,
 * which starts a shell first. Geometry generators give WKB byte arrays, which the tests read at
 * fixed offsets and turn into text with the preview formatter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Devart.Shell;
using Devart.SytaTor.DataGeneration;
using Devart.SytaTor.DataGeneration.Core.Common;
using Devart.SytaTor.DataGeneration.Core.Generators;
using Devart.SytaTor.DataGeneration.Exceptions;
using Devart.SytaTor.DataGeneration.GeneralGenerator;
using Devart.SytaTor.DataGeneration.Generators;
using Devart.SytaTor.DataGeneration.Generators.MySql;
using Devart.SytaTor.DataGeneration.Interfaces;
using Devart.SytaTor.DataGeneration.MySql;
using Devart.SytaTor.DataGeneration.MySql.Generators;
using Devart.SytaTor.DataGeneration.MySql.Generators.Base;
using Devart.SytaTor.DataGeneration.MySql.Options;
using Devart.SytaTor.DataGeneration.Options;
using Xunit;

namespace BackEnd.Tests
{
	/// <summary>
	/// The rules of the general generators (lists, two-valued columns, passwords, identification numbers, text) and
	/// how the registrator picks them by a column's type and name.
	/// </summary>
	public class DataGenerationGeneratorsTests
	{
		/// <summary>
		/// A null share of 0 makes every draw a value, which the casts, patterns and counts below
		/// rely on.
		/// </summary>
		private static readonly DgSettings NoNulls = new DgSettings { NullsPercentage = 0 };

		/// <summary>
		/// One context is reused for every draw, with RowIndex set to 0, 1, 2 and so on before each
		/// Next; ToArray makes all the draws at once and in that order, so a unique generator's
		/// state is spent before the caller checks it.
		/// </summary>
		private static object[] Take<T> (DataGenerator<T> generator, int count)
		{
			DgContext context = new DgContext();
			return Enumerable.Range(0, count).Select(i => { context.RowIndex = i; return generator.Next(context); }).ToArray();
		}

		/// <summary>
		/// The MySQL container of a shell started behind the licence check (its data generator module registers the
		/// column-type helper).
		/// </summary>
		private static IIocContainer Container ()
		{
			// The started shell is used only for its effect; the container returned is the one
			// registered under the MySQL provider id.
			ShellHost.Start("Ent");
			return ServiceManager.GetContainer(Devart.SytaTor.Constants.MySqlProviderId);
		}

		/// <summary>
		/// Returns null when the registrator finds no generator for the column; otherwise the
		/// options are made with NoNulls and a null last argument, and the generator is made on
		/// them.
		/// </summary>
		private static object Create (string table, string column, DgColumnType type)
		{
			Container();
			MySqlDataGeneratorRegistrator registrator = new MySqlDataGeneratorRegistrator();
			DgColumn dgColumn = new DgColumn(column, type);
			Type generatorType = registrator.FindGenerator(table, dgColumn);
			return generatorType == null ? null : registrator.CreateGenerator(generatorType, registrator.CreateOptions(generatorType, dgColumn, NoNulls, null));
		}

		[Fact]
		public void ColumnNamesChooseTheGeneralGenerators ()
		{
			DgColumnType varchar = new DgColumnType("varchar", 40);
			// The column name decides: user_password, IBAN in capitals, isbn, isbn13, card_number
			// and ip_address each pick their own generator for the same VARCHAR(40) type.
			Assert.IsType<MySqlPasswordGenerator>(Create("users", "user_password", varchar));
			Assert.IsType<MySqlIbanGenerator>(Create("accounts", "IBAN", varchar));
			Assert.IsType<MySqlISBNGenerator>(Create("books", "isbn", varchar));
			Assert.IsType<MySqlISBN13Generator>(Create("books", "isbn13", varchar));
			Assert.IsType<MySqlCreditCardGenerator>(Create("payments", "card_number", varchar));
			Assert.IsType<MySqlIP4AddressGenerator>(Create("hits", "ip_address", varchar));
			// A zip column in a table named addresses does not get the IPv4 generator; a null
			// result also passes this assert.
			Assert.IsNotType<MySqlIP4AddressGenerator>(Create("addresses", "zip", varchar));
			Assert.IsType<MySqlBoolGenerator>(Create("users", "active", new DgColumnType("bool")));

			// Every made value is a password of the default 8 to 16 characters.
			object password = ((DataGenerator<string>)Create("users", "pwd", varchar)).Next(new DgContext());
			// pwd is picked as a password column as well, and with no length set its value runs 8
			// to 16 characters.
			Assert.InRange(((string)password).Length, 8, 16);
		}

		[Fact]
		public void PasswordsHoldEachChosenKindOfCharacter ()
		{
			// Assign takes the VARCHAR(12) length as MaxLength, so passwords here run 8 to 12
			// characters, each with at least one upper-case letter, lower-case letter, digit and
			// special character.
			PasswordGeneratorOptions options = new PasswordGeneratorOptions { Container = Container() };
			options.Assign(new DgColumn("pwd", new DgColumnType("VARCHAR", 12)), NoNulls);
			Assert.Equal(12, options.MaxLength);
			Assert.All(Take(new MySqlPasswordGenerator(options), 200).Cast<string>(), p =>
			{
				Assert.InRange(p.Length, 8, 12);
				Assert.Contains(p, c => char.IsUpper(c));
				Assert.Contains(p, c => char.IsLower(c));
				Assert.Contains(p, c => char.IsDigit(c));
				Assert.Contains(p, c => PasswordGenerator.SpecialChars.IndexOf(c) >= 0);
			});

			// With upper case, lower case and special characters switched off, only digits are
			// left.
			options.UseUpperCase = options.UseLowerCase = options.UseSpecialChars = false;
			Assert.All(Take(new MySqlPasswordGenerator(options), 50).Cast<string>(), p => Assert.True(p.All(char.IsDigit)));
		}

		[Fact]
		public void IdentificationNumbersCarryValidCheckCharacters ()
		{
			// One set of VARCHAR(40) string options serves every identification generator below.
			StringGeneratorOptions options = new StringGeneratorOptions(new DgColumn("n", new DgColumnType("VARCHAR", 40)), NoNulls);

			Assert.All(Take(new MySqlCreditCardGenerator(options), 200).Cast<string>(), card =>
			{
				// Card numbers start with 4 and have 16 digits, start with 51 to 55 and have 16,
				// start with 34 or 37 and have 15, or start with 6011 and have 16; the last digit
				// is the Luhn check digit of the rest.
				Assert.Matches(@"^(4\d{15}|5[1-5]\d{14}|3[47]\d{13}|6011\d{12})$", card);
				Assert.Equal(card[card.Length - 1] - '0', CheckDigitGeneratorBase.LuhnCheckDigit(card.Substring(0, card.Length - 1)));
			});

			// Check digits are computed from the country and the account part, and IsValid rejects
			// the same number once its check digits change from 89 to 88.
			Assert.Equal("82", IbanGenerator.CheckDigits("GB", "WEST12345698765432"));
			Assert.True(IbanGenerator.IsValid("DE89370400440532013000"));
			Assert.False(IbanGenerator.IsValid("DE88370400440532013000"));
			Assert.All(Take(new MySqlIbanGenerator(options), 200).Cast<string>(), iban =>
			{
				Assert.Matches(@"^[A-Z]{2}\d{2}[0-9A-Z]{12,30}$", iban);
				Assert.True(IbanGenerator.IsValid(iban), iban);
			});

			// ISBN 0-306-40615-2; a check of 10 is written X.
			Assert.Equal('2', CheckDigitCalculator.Modulo11("030640615"));
			// Modulo 11 weights the nine digits 10 down to 2: for 030640615 the sum is
			// 27+42+24+24+3+10 = 130, 130 mod 11 = 9, and 11 - 9 = 2; for 080442957 the sum is
			// 199, the remainder 1 and the check 10, written X.
			Assert.Equal('X', CheckDigitCalculator.Modulo11("080442957"));
			Assert.All(Take(new MySqlISBNGenerator(options), 200).Cast<string>(), isbn =>
			{
				// ISBN-10 values are nine digits followed by their modulo-11 check character.
				Assert.Matches(@"^\d{9}[\dX]$", isbn);
				Assert.Equal(isbn[9], CheckDigitCalculator.Modulo11(isbn.Substring(0, 9)));
			});
			// ISBN-13 values start with 978 or 979 and end in the EAN-13 check digit of their
			// first 12 digits.
			Assert.All(Take(new MySqlISBN13Generator(options), 200).Cast<string>(), isbn =>
			{
				Assert.Matches(@"^97[89]\d{10}$", isbn);
				Assert.Equal(isbn[12] - '0', EAN13Generator.CheckDigit(isbn.Substring(0, 12)));
			});

			// Every address has four octets from 0 to 255, and the first octet lies from 1 to 223.
			Assert.All(Take(new MySqlIP4AddressGenerator(options), 200).Cast<string>(), ip =>
			{
				int[] octets = ip.Split('.').Select(int.Parse).ToArray();
				Assert.Equal(4, octets.Length);
				Assert.InRange(octets[0], 1, 223);
				Assert.All(octets, o => Assert.InRange(o, 0, 255));
			});
		}

		[Fact]
		public void SecuritiesAndSerialNumbersFollowTheirSchemes ()
		{
			// Published examples: SEDOL B0YBKJ7, NHS 943 476 5919, ISIN US0378331005, ABA 011000015, ISSN 0317-8471,
			// UPC 036000291452, ISMN M-2306-7118-7.
			Assert.Equal(7, SEDOLGenerator.CheckDigit("B0YBKJ"));
			Assert.Equal(9, NHSGenerator.CheckDigit("943476591"));
			Assert.Equal(5, ISINGenerator.CheckDigit("US037833100"));
			// With weights 3, 7, 1 repeated, 01100001 gives 0+7+1+0+0+0+0+7 = 15, and 10 - 5 = 5
			// is the check digit.
			Assert.Equal(5, AbaRtnGenerator.CheckDigit("01100001"));
			Assert.Equal('1', CheckDigitCalculator.Modulo11("0317847"));
			// UPC-A is checked as EAN-13 with a leading 0, and ISMN as EAN-13 with the 9790
			// prefix, as the generated values below are.
			Assert.Equal(2, EAN13Generator.CheckDigit("0" + "03600029145"));
			Assert.Equal(7, EAN13Generator.CheckDigit("9790" + "23067118"));

			StringGeneratorOptions options = new StringGeneratorOptions(new DgColumn("n", new DgColumnType("VARCHAR", 20)), NoNulls);
			// Each value's last character is the check digit of the characters before it: index 6
			// for SEDOL, 9 for NHS, 11 for ISIN and 8 for ABA.
			Assert.All(Take(new MySqlSEDOLGenerator(options), 100).Cast<string>(), v => Assert.Equal(v[6] - '0', SEDOLGenerator.CheckDigit(v.Substring(0, 6))));
			Assert.All(Take(new MySqlNHSGenerator(options), 100).Cast<string>(), v => Assert.Equal(v[9] - '0', NHSGenerator.CheckDigit(v.Substring(0, 9))));
			Assert.All(Take(new MySqlISINGenerator(options), 100).Cast<string>(), v => Assert.Equal(v[11] - '0', ISINGenerator.CheckDigit(v.Substring(0, 11))));
			Assert.All(Take(new MySqlAbaRtnGenerator(options), 100).Cast<string>(), v => Assert.Equal(v[8] - '0', AbaRtnGenerator.CheckDigit(v.Substring(0, 8))));
			// ISSN values are 4 digits, a hyphen, 3 digits and a digit or X; the 13-digit form is
			// 977, 7 digits, 00 and a check digit.
			Assert.All(Take(new MySqlISSNGenerator(options), 100).Cast<string>(), v => Assert.Matches(@"^\d{4}-\d{3}[\dX]$", v));
			Assert.All(Take(new MySqlISSN13Generator(options), 100).Cast<string>(), v => Assert.Matches(@"^977\d{7}00\d$", v));
			// The first character of an ISMN value is skipped, and its next 8 digits after 9790
			// give the check digit at index 9.
			Assert.All(Take(new MySqlISMNGenerator(options), 100).Cast<string>(), v => Assert.Equal(v[9] - '0', EAN13Generator.CheckDigit("9790" + v.Substring(1, 8))));
			Assert.All(Take(new MySqlISMN13Generator(options), 100).Cast<string>(), v => Assert.StartsWith("9790", v));
			Assert.All(Take(new MySqlUPCGenerator(options), 100).Cast<string>(), v => Assert.Equal(v[11] - '0', EAN13Generator.CheckDigit("0" + v.Substring(0, 11))));
			// VIN 1M8GDM9AXKP042788 (check character X); a vin column takes the VIN generator.
			Assert.Equal('X', VINGenerator.CheckCharacter("1M8GDM9AXKP042788"));
			// VIN values are 17 characters without I, O or Q, and the character at index 8 is
			// their check character.
			Assert.All(Take((DataGenerator<string>)Create("cars", "vin", new DgColumnType("VARCHAR", 17)), 100).Cast<string>(), v => Assert.True(Regex.IsMatch(v, "^[A-HJ-NPR-Z0-9]{17}$") && v[8] == VINGenerator.CheckCharacter(v), v));
		}

		[Fact]
		public void LoremIpsumFitsTheColumnInWholeWords ()
		{
			// With VARCHAR(30) the text never passes 30 characters, ends on a whole word rather
			// than a space, starts with a capital, and each word, lowered and without its full
			// stop, is one of LoremIpsumGenerator.Words.
			MySqlLoremIpsumGeneratorOptions options = new MySqlLoremIpsumGeneratorOptions { Container = Container() };
			options.Assign(new DgColumn("note", new DgColumnType("VARCHAR", 30)), NoNulls);
			options.MinLength = 12;
			Assert.All(Take(new MySqlLoremIpsumGenerator(options), 200).Cast<string>(), text =>
			{
				Assert.InRange(text.Length, 1, 30);
				Assert.False(text.EndsWith(" "));
				Assert.True(char.IsUpper(text[0]), text);
				Assert.All(text.TrimEnd('.').Split(' '), w => Assert.Contains(w.TrimEnd('.').ToLowerInvariant(), LoremIpsumGenerator.Words));
			});
		}

		[Fact]
		public void ShuffledTextMixesTheWordsOfItsText ()
		{
			MySqlShuffledTextGeneratorOptions options = new MySqlShuffledTextGeneratorOptions(Container(), null) { Text = "red green blue" };
			options.Assign(new DgColumn("colours", new DgColumnType("TINYTEXT")), NoNulls);
			// TINYTEXT gives a largest allowed length of 255; the MinLength of 14 and MaxLength of
			// 30 set next lie within it.
			Assert.Equal(255, options.MaxAllowedLength);
			options.MinLength = 14;
			options.MaxLength = 30;
			// Each value is made only of red, green and blue, and more than three distinct values
			// among 100 shows the word order is mixed.
			string[] values = Take(new MySqlShuffledTextGenerator(options), 100).Cast<string>().ToArray();
			Assert.All(values, text =>
			{
				Assert.InRange(text.Length, 1, 30);
				string[] words = text.Split(' ');
				Assert.All(words, w => Assert.Contains(w, new[] { "red", "green", "blue" }));
				// Each round of the three words comes whole before the next begins.
				Assert.Equal(3, words.Take(3).Distinct().Count());
			});
			Assert.True(values.Distinct().Count() > 3);
		}

		[Fact]
		public void TwaddleBirthDatesAndTrackingNumbersFollowTheirRules ()
		{
			MySqlTwaddleGeneratorOptions twaddle = new MySqlTwaddleGeneratorOptions(Container(), null);
			twaddle.Assign(new DgColumn("blurb", new DgColumnType("VARCHAR", 60)), NoNulls);
			twaddle.MinLength = 40;
			// With VARCHAR(60) and MinLength 40, each text is 30 to 60 characters, begins with
			// "The", and otherwise uses only the twaddle generator's adjectives, nouns, verbs and
			// adverbs.
			Assert.All(Take(new MySqlTwaddleGenerator(twaddle), 100).Cast<string>(), text =>
			{
				Assert.InRange(text.Length, 30, 60);
				Assert.StartsWith("The ", text);
				Assert.All(text.Replace(".", string.Empty).Split(' ').Where(w => w != "The" && w != "the"), w =>
					Assert.True(TwaddleGenerator.Adjectives.Concat(TwaddleGenerator.Nouns).Concat(TwaddleGenerator.Verbs).Concat(TwaddleGenerator.Adverbs).Contains(w), w));
			});

			// birth_date is picked for the birth date generator by its name.
			Assert.IsType<MySqlBirthDateGenerator>(Create("people", "birth_date", new DgColumnType("date")));
			BirthDateGeneratorOptions born = new BirthDateGeneratorOptions(Container(), null) { MinAge = 18, MaxAge = 20 };
			born.Assign(new DgColumn("dob", new DgColumnType("DATE")), NoNulls);
			Assert.All(Take(new MySqlBirthDateGenerator(born), 300).Cast<DateTime>(), d =>
			{
				// Ages 18 to 20 allow any date from one day after 21 years ago up to exactly 18
				// years ago; someone born 21 years ago today is already 21.
				Assert.InRange(d, DateTime.Today.AddYears(-21).AddDays(1), DateTime.Today.AddYears(-18));
			});

			// The UPU's example RR 473 124 829 GB.
			Assert.Equal(9, PostTrackingNumberGenerator.CheckDigit("47312482"));
			// Weights 8, 6, 4, 2, 3, 5, 9, 7 on 47312482 give 32+42+12+2+6+20+72+14 = 200, 200 mod
			// 11 = 2, and 11 - 2 = 9. Values are two letters, eight digits plus the check digit,
			// and two more letters.
			StringGeneratorOptions options = new StringGeneratorOptions(new DgColumn("tracking", new DgColumnType("VARCHAR", 20)), NoNulls);
			Assert.All(Take(new MySqlPostTrackingNumberGenerator(options), 100).Cast<string>(), v =>
			{
				Assert.Matches("^[A-Z]{2}[0-9]{9}[A-Z]{2}$", v);
				Assert.Equal(v[10] - '0', PostTrackingNumberGenerator.CheckDigit(v.Substring(2, 8)));
			});
		}

		[Fact]
		public void TextFilesGiveTheirLinesCutToTheColumn ()
		{
			string file = System.IO.Path.GetTempFileName();
			try
			{
				// The empty line is never given, and Kuala Lumpur is cut to the 9 characters of
				// VARCHAR(9); 100 draws give exactly these three distinct values, compared sorted.
				System.IO.File.WriteAllLines(file, new[] { "Oslo", "", "Reykjavik", "Kuala Lumpur" });
				MySqlTextFileGeneratorOptions options = new MySqlTextFileGeneratorOptions { FileName = file };
				options.Assign(new DgColumn("city", new DgColumnType("VARCHAR", 9)), NoNulls);
				Assert.Equal(new[] { "Kuala Lum", "Oslo", "Reykjavik" }, Take(new MySqlTextFileGenerator(options), 100).Cast<string>().Distinct().OrderBy(v => v));

				// A file that is not there raises FileNotFoundException once a value is asked for.
				options.FileName = file + ".missing";
				Assert.Throws<System.IO.FileNotFoundException>(() => new MySqlTextFileGenerator(options).Next(new DgContext()));
			}
			finally
			{
				System.IO.File.Delete(file);
			}
		}

		[Fact]
		public void BoolsFollowTheirShareOfTrue ()
		{
			// These options take a bare IocContainer, so no shell is started; values come as the
			// shorts 0 and 1.
			BitGeneratorOptions options = new BitGeneratorOptions(new IocContainer(), new DgColumn("active", new DgColumnType("BOOL")));
			options.TrueProbability = 1;
			Assert.All(Take(new MySqlBoolGenerator(options), 50), v => Assert.Equal((short)1, v));
			options.TrueProbability = 0.25;
			// With a 0.25 share of true, 4000 draws expect 1000 ones; the test allows 850 to 1150.
			int trues = Take(new MySqlBoolGenerator(options), 4000).Count(v => (short)v == 1);
			Assert.InRange(trues, 850, 1150);

			// A unique two-valued column has room for two rows.
			options.IsUnique = true;
			// In unique mode 0 and 1 come once each, and the third draw throws
			// DataCollisionException.
			MySqlBoolGenerator unique = new MySqlBoolGenerator(options);
			Assert.Equal(new short[] { 0, 1 }, Take(unique, 2).Cast<short>().OrderBy(v => v));
			Assert.Throws<DataCollisionException>(() => unique.Next(new DgContext()));
		}

		[Fact]
		public void WeightedListsUseTheirTypeDefaultsAndWeights ()
		{
			MySqlWeightedListGeneratorSingleValuesOptions options = new MySqlWeightedListGeneratorSingleValuesOptions(Container());
			options.Assign(new DgColumn("n", new DgColumnType("INT")), NoNulls);
			// INT defaults are 11, 22 and 33 with weights 25, 15 and 10 out of 50, so of 5000
			// draws about 2500 are 11 and about 1000 are 33.
			Assert.Equal(new object[] { 11, 22, 33 }, options.Values.Select(v => v.Value));
			var counts = Take(new MySqlWeightedListGeneratorSingleValues(options), 5000).GroupBy(v => (int)v).ToDictionary(g => g.Key, g => g.Count());
			Assert.InRange(counts[11], 2300, 2700);
			Assert.InRange(counts[33], 800, 1200);

			// DECIMAL(2,2) has no integer digits, so its defaults stay below one.
			MySqlWeightedListGeneratorSingleValuesOptions fraction = new MySqlWeightedListGeneratorSingleValuesOptions(Container());
			fraction.Assign(new DgColumn("f", new DgColumnType("DECIMAL", precision: 2, scale: 2)), NoNulls);
			Assert.Equal(new object[] { 0.1m, 0.2m, 0.3m }, fraction.Values.Select(v => v.Value));

			// In unique mode every item is given once; a zero weight is never given.
			options.Values = new List<WeightedListItem> { new WeightedListItem("a", 1), new WeightedListItem("b", 100), new WeightedListItem("c", 0) };
			// a (weight 1) and b (weight 100) each come once in unique mode; c, with weight 0, is
			// never drawn, so the third draw already collides.
			options.IsUnique = true;
			MySqlWeightedListGeneratorSingleValues unique = new MySqlWeightedListGeneratorSingleValues(options);
			Assert.Equal(new[] { "a", "b" }, Take(unique, 2).Cast<string>().OrderBy(v => v));
			Assert.Throws<DataCollisionException>(() => unique.Next(new DgContext()));
		}

		[Fact]
		public void ASignedBigintsWeightedListTakesANegativeValue ()
		{
			MySqlWeightedListGeneratorSingleValuesOptions options = new MySqlWeightedListGeneratorSingleValuesOptions(Container());
			options.Assign(new DgColumn("n", new DgColumnType("BIGINT")), NoNulls);
			// The view model turns the typed "-5" into the long -5 for a signed BIGINT column.
			Devart.SytaTor.DataGeneration.Views.MySqlWeightedListOptionsViewModel model = new Devart.SytaTor.DataGeneration.Views.MySqlWeightedListOptionsViewModel(options, NoNulls);
			Assert.Equal(-5L, model.ConvertValue(model.ColumnType, "-5"));
		}

		[Fact]
		public void WeightedRangesGiveValuesWithinTheChosenRange ()
		{
			MySqlWeightedListGeneratorRangeValuesOptions options = new MySqlWeightedListGeneratorRangeValuesOptions(new DgColumn("n", new DgColumnType("INT")), NoNulls);
			Assert.Equal(3, options.Values.Count);
			// An INT column gets three default ranges, and every drawn value lies from 11 to 44.
			int[] values = Take(new MySqlWeightedListGeneratorRangeValues(options), 5000).Cast<int>().ToArray();
			Assert.All(values, v => Assert.InRange(v, 11, 44));
			// The first range (11 to 22, weight 25 of 50) gives about half the values; its ends come up.
			Assert.InRange(values.Count(v => v < 22), 2000, 2600);
			// Both 11 and 44 turn up among 5000 draws, so the range ends are included.
			Assert.Contains(11, values);
			Assert.Contains(44, values);

			// DATE ranges keep their values within a fixed span of dates; DECIMAL(6,2) values lie
			// from 11 to 44 with no more than two decimals.
			MySqlWeightedListGeneratorRangeValuesOptions dates = new MySqlWeightedListGeneratorRangeValuesOptions(new DgColumn("d", new DgColumnType("DATE")), NoNulls);
			Assert.All(Take(new MySqlWeightedListGeneratorRangeValues(dates), 500).Cast<DateTime>(), d => Assert.InRange(d, new DateTime(1970, 1, 1), new DateTime(2011, 11, 11)));

			MySqlWeightedListGeneratorRangeValuesOptions money = new MySqlWeightedListGeneratorRangeValuesOptions(new DgColumn("m", new DgColumnType("DECIMAL", precision: 6, scale: 2)), NoNulls);
			Assert.All(Take(new MySqlWeightedListGeneratorRangeValues(money), 500).Cast<decimal>(), m =>
			{
				Assert.InRange(m, 11m, 44m);
				Assert.Equal(m, Math.Round(m, 2));
			});
		}

		[Fact]
		public void WeightedPatternsWriteMatchingText ()
		{
			MySqlWeightedListGeneratorRegexValuesOptions dates = new MySqlWeightedListGeneratorRegexValuesOptions(new DgColumn("d", new DgColumnType("DATE")), NoNulls);
			// DATE values come as text: a year of 19xx or 20xx, a month without a leading zero and
			// a two-digit day; each must parse with the yyyy-M-dd format.
			Assert.All(Take(new MySqlWeightedListGeneratorRegexValues(dates), 300).Cast<string>(), d =>
			{
				Assert.Matches(@"^(19|20)\d\d-([1-9]|1[0-2])-(0[1-9]|1[1-9]|2[0-8])$", d);
				DateTime.ParseExact(d, "yyyy-M-dd", System.Globalization.CultureInfo.InvariantCulture);
			});

			MySqlWeightedListGeneratorRegexValuesOptions codes = new MySqlWeightedListGeneratorRegexValuesOptions(new DgColumn("c", new DgColumnType("VARCHAR", 3)), NoNulls);
			// VARCHAR(3) values are 1 to 3 lower-case letters, upper-case letters or digits; at
			// weight 25 of 50, lower case is about 1000 of 2000 values.
			string[] values = Take(new MySqlWeightedListGeneratorRegexValues(codes), 2000).Cast<string>().ToArray();
			Assert.All(values, v => Assert.Matches("^([a-z]{1,3}|[A-Z]{1,3}|[0-9]{1,3})$", v));
			// Lower case comes by weight 25 of 50.
			Assert.InRange(values.Count(v => char.IsLower(v[0])), 850, 1150);
		}

		[Fact]
		public void GeometryPatternsWriteWellKnownText ()
		{
			// Called only so the shell's data generator module registers the column-type helper.
			Container();
			foreach (string type in new[] { "POINT", "LINESTRING", "POLYGON", "MULTIPOINT", "MULTILINESTRING", "MULTIPOLYGON", "GEOMETRYCOLLECTION" })
			{
				MySqlGeometryRegularExpressionGeneratorOptions options = new MySqlGeometryRegularExpressionGeneratorOptions(new DgColumn("g", new DgColumnType(type)), NoNulls);
				// Every geometry type allows up to 1000 characters; each value is well-known text
				// that starts with its type name, with or without a space before "(", and
				// Geometry.Parse reads it back as the same type.
				Assert.Equal(1000, options.ColumnMaxSize);
				Assert.All(Take(new MySqlGeometryRegularExpressionGenerator(options), 50).Cast<string>(), wkt =>
				{
					Assert.StartsWith(type + "(", wkt.Replace(" (", "("));
					int position = 0;
					Assert.StartsWith(type, Geometry.Parse(wkt, ref position).ToString().Replace(" (", "("));
				});
			}
		}

		[Fact]
		public void UniqueRandomDrawsEachStepOfTheRangeOnce ()
		{
			// The seed 3 makes the draws repeatable; the range -1 to 1 yields exactly the 21
			// tenths from -1.0 to 1.0, each once.
			UniqueRandom<double> random = new UniqueRandom<double>(new Random(3), -1, 1, 1);
			List<double> values = new List<double>();
			while (random.CanGenerateNext)
				values.Add(random.Next());
			Assert.Equal(Enumerable.Range(-10, 21).Select(i => i / 10.0), values.OrderBy(v => v));
			// Once CanGenerateNext is false, Next throws InvalidOperationException.
			Assert.Throws<InvalidOperationException>(() => random.Next());
		}
			[Fact]
		public void PointsAndMultipointsAreWkbWithinTheirRanges ()
		{
			MySqlMultiPointGeneratorOptions options = new MySqlMultiPointGeneratorOptions(Container(), null);
			options.Assign(new DgColumn("route", new DgColumnType("MULTIPOINT")), NoNulls);
			options.MinX = 10;
			options.MaxX = 12;
			options.MinY = -5;
			options.MaxY = -5;
			options.MinPointCount = 2;
			options.MaxPointCount = 4;
			// X from 10 to 12, Y fixed at -5, and point counts of 2 to 4 give 2 or 3 points, as
			// the count assert below shows.
			PreviewFormatters.DbValueFormatter formatter = new PreviewFormatters.DbValueFormatter();
			Assert.All(Take(new MySqlMultiPointGenerator(options), 100).Cast<byte[]>(), wkb =>
			{
				// Byte order, type 4 (multipoint), the count, then the points: each 21 bytes of WKB.
				Assert.Equal(1, wkb[0]);
				// Each point repeats its own byte order and type 1 before two doubles, 1+4+16 = 21
				// bytes, after a 9-byte header, so 3 points make 9+63 = 72 bytes.
				Assert.Equal(4, BitConverter.ToInt32(wkb, 1));
				int count = BitConverter.ToInt32(wkb, 5);
				Assert.InRange(count, 2, 3);
				Assert.Equal(9 + count * 21, wkb.Length);
				for (int i = 0; i < count; i++)
				{
					Assert.Equal(1, BitConverter.ToInt32(wkb, 9 + i * 21 + 1));
					// X and Y are read at the point generator's own start indexes inside each
					// 21-byte point.
					Assert.InRange(BitConverter.ToDouble(wkb, 9 + i * 21 + MySqlPointGenerator.XStartByteIndex), 10, 12);
					Assert.Equal(-5, BitConverter.ToDouble(wkb, 9 + i * 21 + MySqlPointGenerator.YStartByteIndex));
				}
				// The preview formatter turns the bytes into well-known text.
				Assert.StartsWith("MULTIPOINT(", (string)formatter.Format(wkb));
			});

			// Unique points draw each X and Y step of the range once.
			MySqlPointGeneratorOptions point = new MySqlPointGeneratorOptions(Container(), null);
			point.Assign(new DgColumn("spot", new DgColumnType("POINT")), NoNulls);
			// With X and Y from 0 to 1 in unique mode, 1001 draws give 1001 different X values,
			// and the 1002nd draw throws DataCollisionException.
			point.MinX = point.MinY = 0;
			point.MaxX = point.MaxY = 1;
			point.Unique = true;
			MySqlPointGenerator unique = new MySqlPointGenerator(point);
			double[] xs = Take(unique, 1001).Cast<byte[]>().Select(w => BitConverter.ToDouble(w, MySqlPointGenerator.XStartByteIndex)).ToArray();
			Assert.Equal(1001, xs.Distinct().Count());
			// A point whose ranges are single values, made without Assign, formats as POINT(1 -5).
			Assert.Equal("POINT(1 -5)", formatter.Format(new MySqlPointGenerator(new MySqlPointGeneratorOptions { MinX = 1, MaxX = 1, MinY = -5, MaxY = -5 }).Next(new DgContext())));
			Assert.Throws<DataCollisionException>(() => unique.Next(new DgContext()));
		}
			[Fact]
		public void ConstantsDefaultByTheColumnType ()
		{
			Func<DgColumnType, object> first = type =>
			{
				MySqlConstantGeneratorOptions options = new MySqlConstantGeneratorOptions(Container(), null);
				options.Assign(new DgColumn("c", type), NoNulls);
				return new MySqlConstantGenerator(options).Next(new DgContext());
			};
			// Defaults by type: 0 for INT, 2000 for YEAR, the short 0 for BOOL, "a" for VARCHAR,
			// the byte of '0' for BLOB, the text POINT(1 1) for GEOMETRY, and for enum('M','F')
			// its first member, with the list taken from the parsed native type.
			Assert.Equal(0, first(new DgColumnType("INT")));
			Assert.Equal(2000, first(new DgColumnType("YEAR")));
			Assert.Equal((short)0, first(new DgColumnType("BOOL")));
			Assert.Equal("a", first(new DgColumnType("VARCHAR", 10)));
			Assert.Equal(new byte[] { (byte)'0' }, first(new DgColumnType("BLOB")));
			Assert.Equal("POINT(1 1)", first(new DgColumnType("GEOMETRY")));
			Assert.Equal("M", first(new DgColumnType("ENUM") { NativeType = Devart.SytaTor.DbObjects.MySql.MySqlColumnType.Parse("enum('M','F')") }));

			// A chosen constant fills every row; a unique column has room for one.
			MySqlConstantGeneratorOptions given = new MySqlConstantGeneratorOptions(Container(), null) { UserDefinedConstant = "new" };
			given.Assign(new DgColumn("status", new DgColumnType("VARCHAR", 10)), NoNulls);
			Assert.All(Take(new MySqlConstantGenerator(given), 20), v => Assert.Equal("new", v));
			given.IsUnique = true;
			MySqlConstantGenerator unique = new MySqlConstantGenerator(given);
			Assert.Equal("new", unique.Next(new DgContext()));
			Assert.Throws<DataCollisionException>(() => unique.Next(new DgContext()));
		}
			[Fact]
		public void LineStringsHaveTheirPointCountsAndRanges ()
		{
			// X and Y from 0 to 3 with counts of 3 to 5 give 3 or 4 points; here the points carry
			// no header of their own, 16 bytes each after the 9-byte header, so 4 points make 73
			// bytes.
			MySqlLineStringGeneratorOptions options = new MySqlLineStringGeneratorOptions(Container(), null);
			options.Assign(new DgColumn("path", new DgColumnType("LINESTRING")), NoNulls);
			options.MinX = options.MinY = 0;
			options.MaxX = options.MaxY = 3;
			options.MinPointCount = 3;
			options.MaxPointCount = 5;
			PreviewFormatters.DbValueFormatter formatter = new PreviewFormatters.DbValueFormatter();
			Assert.All(Take(new MySqlLineStringGenerator(options), 100).Cast<byte[]>(), wkb =>
			{
				// Byte order, type 2 (linestring), the count, then X and Y of each point.
				Assert.Equal(2, BitConverter.ToInt32(wkb, 1));
				int count = BitConverter.ToInt32(wkb, 5);
				Assert.InRange(count, 3, 4);
				Assert.Equal(9 + count * 16, wkb.Length);
				// Walks count*2 doubles, X and Y alike, each within 0 to 3.
				for (int i = 0; i < count * 2; i++)
					Assert.InRange(BitConverter.ToDouble(wkb, 9 + i * 8), 0, 3);
				Assert.StartsWith("LINESTRING(", (string)formatter.Format(wkb));
			});
		}
			[Fact]
		public void PolygonsAreClosedRingsAroundTheirFirstPoint ()
		{
			// With the default vertex counts, the stored point count lies from MinVertexCount+1 to
			// MaxVertexCount, and the last point repeats the first.
			MySqlPolygonGeneratorOptions options = new MySqlPolygonGeneratorOptions(Container(), null);
			options.Assign(new DgColumn("area", new DgColumnType("POLYGON")), NoNulls);
			PreviewFormatters.DbValueFormatter formatter = new PreviewFormatters.DbValueFormatter();
			Assert.All(Take(new MySqlPolygonGenerator(options), 100).Cast<byte[]>(), wkb =>
			{
				// Byte order, type 3 (polygon), one ring, its point count, then the points; the ring ends where it begins.
				Assert.Equal(3, BitConverter.ToInt32(wkb, 1));
				Assert.Equal(1, BitConverter.ToInt32(wkb, 5));
				// The point count sits at offset 9 after the ring count and the points start at
				// 13, so the length is 13 + count*16; the first X at 13 and Y at 21 match the last
				// point's.
				int count = BitConverter.ToInt32(wkb, 9);
				Assert.InRange(count, options.MinVertexCount + 1, options.MaxVertexCount);
				Assert.Equal(13 + count * 16, wkb.Length);
				Assert.Equal(BitConverter.ToDouble(wkb, 13), BitConverter.ToDouble(wkb, 13 + (count - 1) * 16));
				Assert.Equal(BitConverter.ToDouble(wkb, 21), BitConverter.ToDouble(wkb, 21 + (count - 1) * 16));
				// The ring starts at its leftmost point.
				for (int i = 0; i < count; i++)
					Assert.True(BitConverter.ToDouble(wkb, 13 + i * 16) >= BitConverter.ToDouble(wkb, 13));
				Assert.StartsWith("POLYGON((", (string)formatter.Format(wkb));
			});
		}
			[Fact]
		public void MultipolygonsPutEachPolygonInARegionOfItsOwn ()
		{
			// Each polygon inside is full WKB: byte order, type 3 at +1, rings at +5, points at
			// +9, coordinates from +13; the walk below takes one ring each and must end exactly at
			// the array's length.
			MySqlMultiPolygonGeneratorOptions options = new MySqlMultiPolygonGeneratorOptions(Container(), null);
			options.Assign(new DgColumn("zones", new DgColumnType("MULTIPOLYGON")), NoNulls);
			PreviewFormatters.DbValueFormatter formatter = new PreviewFormatters.DbValueFormatter();
			Assert.All(Take(new MySqlMultiPolygonGenerator(options), 50).Cast<byte[]>(), wkb =>
			{
				Assert.Equal(6, BitConverter.ToInt32(wkb, 1));
				int count = BitConverter.ToInt32(wkb, 5);
				Assert.InRange(count, options.MinPolygonCount, options.MaxPolygonCount);
				string text = (string)formatter.Format(wkb);
				Assert.StartsWith("MULTIPOLYGON(((", text);
				// The polygons' boxes do not overlap.
				var boxes = new List<double[]>();
				int offset = 9;
				for (int i = 0; i < count; i++)
				{
					Assert.Equal(3, BitConverter.ToInt32(wkb, offset + 1));
					int points = BitConverter.ToInt32(wkb, offset + 9);
					double[] xs = Enumerable.Range(0, points).Select(p => BitConverter.ToDouble(wkb, offset + 13 + p * 16)).ToArray();
					double[] ys = Enumerable.Range(0, points).Select(p => BitConverter.ToDouble(wkb, offset + 21 + p * 16)).ToArray();
					// Each box is min X, max X, min Y, max Y; two boxes pass if one lies wholly
					// left of or below the other, with touching edges allowed.
					boxes.Add(new[] { xs.Min(), xs.Max(), ys.Min(), ys.Max() });
					offset += 13 + points * 16;
				}
				Assert.Equal(wkb.Length, offset);
				for (int i = 0; i < boxes.Count; i++)
					for (int j = i + 1; j < boxes.Count; j++)
						Assert.True(boxes[i][1] <= boxes[j][0] || boxes[j][1] <= boxes[i][0] || boxes[i][3] <= boxes[j][2] || boxes[j][3] <= boxes[i][2]);
			});
		}
			[Fact]
		public void GeometriesComeOfEachKind ()
		{
			MySqlGeometryGeneratorOptions options = new MySqlGeometryGeneratorOptions(Container(), null);
			options.Assign(new DgColumn("shape", new DgColumnType("GEOMETRY")), NoNulls);
			PreviewFormatters.DbValueFormatter formatter = new PreviewFormatters.DbValueFormatter();
			// The kind is the text before the first "(" of the formatted value; 200 draws must
			// show all six kinds and nothing else, GEOMETRYCOLLECTION included among the excluded.
			string[] kinds = Take(new MySqlGeometryGenerator(options), 200).Select(w => ((string)formatter.Format(w)).Split('(')[0]).Distinct().OrderBy(k => k).ToArray();
			Assert.Equal(new[] { "LINESTRING", "MULTILINESTRING", "MULTIPOINT", "MULTIPOLYGON", "POINT", "POLYGON" }, kinds);

			// A collection holds from the least to the most objects asked for.
			MySqlGeometryCollectionGeneratorOptions collection = new MySqlGeometryCollectionGeneratorOptions(Container(), null);
			collection.Assign(new DgColumn("things", new DgColumnType("GEOMETRYCOLLECTION")), NoNulls);
			Assert.All(Take(new MySqlGeometryCollectionGenerator(collection), 50).Cast<byte[]>(), wkb =>
			{
				// Collections are type 7, with their object count at offset 5 lying within the
				// options' least and most.
				Assert.Equal(7, BitConverter.ToInt32(wkb, 1));
				Assert.InRange(BitConverter.ToInt32(wkb, 5), collection.MinSpatialObjectsCount, collection.MaxSpatialObjectsCount);
				Assert.StartsWith("GEOMETRYCOLLECTION(", (string)formatter.Format(wkb));
			});
		}
	}
}

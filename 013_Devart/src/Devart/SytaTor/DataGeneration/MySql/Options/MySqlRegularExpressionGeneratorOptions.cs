/*
 * Supplies a default generation pattern for a column by mapping its type name to a pattern string,
 * with separate patterns for signed and unsigned numbers and for binary text. ENUM and SET
 * patterns are built from the column's own value list. Type names not listed yield an empty
 * string.
 */
using System;
using System.Xml.Serialization;
using Devart.ComponentModel.Runtime;
using Devart.SytaTor.DataGeneration.Interfaces;
using Devart.SytaTor.DataGeneration.Options;
using Devart.Shell;

namespace Devart.SytaTor.DataGeneration.MySql.Options
{
	[Serializable]
    public class MySqlRegularExpressionGeneratorOptions : RegularExpressionGeneratorOptions
    {
		public MySqlRegularExpressionGeneratorOptions()
		{
		}

		public MySqlRegularExpressionGeneratorOptions(DgColumn column, DgSettings settings)
			: base(column, settings)
		{
		}

		/// <summary>
		/// Resolves the type helper from Container and casts it to the concrete helper, so a
		/// registration of another type throws InvalidCastException. The switch compares the name
		/// exactly and case-sensitively, so a name such as "int" falls through to the empty result.
		/// </summary>
		protected override string GetDefaultExpression(DgColumnType dbColumnType)
		{
			MySqlDgColumnTypeHelper helper = (MySqlDgColumnTypeHelper)Container.Resolve<IDgColumnTypeHelper>();
			bool isUnsigned = helper.IsUnsigned(dbColumnType);

			switch (dbColumnType.Name)
			{
				case "BOOL":
				case "BIT":
					return @"\b";
				case "TINYINT":
					if (!isUnsigned)
					{
						return @"(-?(1[0-1][0-9])|([0-9]{1,2})|(12[0-7]))$""99""|(-128)$""1""";
					}
					else
					{
						return @"[0-2][0-5]{2}|\b\d\d|[2][0-4]\d";
					}
				// For DECIMAL, NUMERIC, the integer types, DOUBLE and FLOAT, the unsigned pattern
				// is the signed one without the optional leading minus.
				case "DECIMAL":
				case "NUMERIC":
					if (!isUnsigned)
					{
						return @"-?\D\d{,2}(.\D)?";
					}
					else
					{
						return @"\D\d{,2}(.\D)?";
					}
				case "INT":
				case "BIGINT":
				case "MEDIUMINT":
				case "SMALLINT":
					if (!isUnsigned)
					{
						return @"-?\D\d*";
					}
					else
					{
						return @"\D\d*";
					}
				case "DOUBLE":
					if (!isUnsigned)
					{
						return @"[-]?\d{,5}.?\d{1,2}(E[-+]?[0-3]\d)?";
					}
					else
					{
						return @"\d{,5}.?\d{1,2}(E[-+]?[0-3]\d)?";
					}
				case "FLOAT":
					if (!isUnsigned)
					{
						return @"[-]?\d{,3}.?\d{1,2}(E[-+]?[0-2]\d)?";
					}
					else
					{
						return @"\d{,3}.?\d{1,2}(E[-+]?[0-2]\d)?";
					}
				case "TEXT":
				case "TINYTEXT":
				case "LONGTEXT":
				case "MEDIUMTEXT":
					// Text types the helper reports as binary get the same hex-pair pattern as the
					// blob types.
					if (!helper.IsBinary(dbColumnType))
					{
						return @"[0-9A-Z]+";
					}
					else
					{
						return @"(\h{2})+";
					}
				case "CHAR":
				case "VARCHAR":
				case "NVARCHAR":
				case "NCHAR":
					return @"[0-9A-Z]+";
				case "TIME":
					return @"((\b\d)|(2[0-3])):[0-5]\d:[0-5]\d((.\d{1,7})?)";
				case "DATE":
					return @"(19|20)\d\d-(\D|1[0-2])-(0\D|1\D|2[0-8])";
				case "DATETIME":
					return @"(19|20)\d\d-(\D|1[0-2])-(0\D|1\D|2[0-8]) ((\b\d)|(2[0-3])):[0-5]\d:[0-5]\d((.\d{1,7})?)";
				case "TIMESTAMP":
					return @"((19[7-9][0-9])|(20(([0-2][0-9])|(3[0-7]))))-(\D|1[0-2])-(0\D|1\D|2[0-8]) (((\b\d)|(2[0-3])):[0-5]\d):[0-5]\d";
				case "YEAR":
					return @"\D";
				case "ENUM":
				case "SET":
					// Joins the column's declared values with |, so values a, b and c become the
					// alternation a|b|c.
					return String.Join("|", helper.GetValueList(dbColumnType));
				case "BLOB":
				case "BINARY":
				case "VARBINARY":
				case "TINYBLOB":
				case "LONGBLOB":
				case "MEDIUMBLOB":
					return @"(\h{2})+";
				case "INET6":
					return @"\H{1,4}(:\H{1,4}){7}";
				case "UUID":
					return @"\h{8}-\h{4}-\h{4}-\h{4}-\h{12}";
			}

			// Any type name not matched above, in any letter case other than the listed one, gets
			// an empty pattern.
			return String.Empty;
		}
    }
}

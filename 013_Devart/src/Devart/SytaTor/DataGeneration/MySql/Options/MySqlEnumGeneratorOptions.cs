/*
 * Options for MySQL ENUM and SET columns that fill a weighted list of choices from the column's
 * declared members when Assign finds no list. ENUM lists each member once. SET lists every
 * non-empty combination of members as a comma-separated value.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml.Serialization;
using Devart.SytaTor.DataGeneration.MySql.Options;
using Devart.SytaTor.DataGeneration.Options;
using Devart.SytaTor.DataGeneration.MySql.Generators.Base;
using Devart.Shell;
using Devart.SytaTor.MySql;
using Devart.SytaTor.DataGeneration.Interfaces;

namespace Devart.SytaTor.DataGeneration.MySql.Options
{
	[Serializable]
	[XmlInclude(typeof(EnumItem))]
	public sealed class MySqlEnumGeneratorOptions : EnumGeneratorOptions
	{
		public MySqlEnumGeneratorOptions()
		{
		}

		public MySqlEnumGeneratorOptions(DgColumn column, DgSettings settings)
			: base(column, settings)
		{
		}

		public override void Assign(DgColumn column, DgSettings settings)
		{
			base.Assign(column, settings);
			// A list that is already present is kept, so Assign only fills an empty one.
			if (Values == null)
			{
				InitializeEnumValues(column.DataType);
			}
		}

		private void InitializeEnumValues(DgColumnType columnType)
		{
			var helper = (MySqlDgColumnTypeHelper)this.Container.Resolve<IDgColumnTypeHelper>();
			string[] enumValues = helper.GetEnumValues(columnType);
			Values = new List<WeightedListItem>();
			int weight;
			// ENUM members get rising weights in declaration order: 10, 20, 30 and so on.
			if (string.Equals(columnType.Name, "ENUM", StringComparison.OrdinalIgnoreCase))
			{
				weight = 10;
				for (int i = 0; i < enumValues.Length; i++)
				{
					Values.Add(new WeightedListItem(new EnumItem
					{
						Checked = true,
						Name = enumValues[i]
					}, weight));
					weight += 10;
				}
				return;
			}
			// Each number from 1 to 2^n-1 is a bit mask over the n members, and each combination
			// gets weight 10. For members a, b, c this gives seven items; i = 5 (binary 101)
			// becomes "a,c".
			long maxValue = 1 << enumValues.Length;
			StringBuilder builder = new StringBuilder();
			for (long i = 1; i < maxValue; i++)
			{
				Values.Add(new WeightedListItem(new EnumItem
				{
					Checked = true,
					Name = ConvertToString(i, enumValues, builder)
				}, 10));
				// The builder is shared across iterations and must be cleared after each item.
				builder.Clear();
			}
		}

		/// <summary>
		/// Bit i selects enumValues[i]; the trailing comma is removed. Value 0 would give an empty
		/// string, but the loop above starts at 1.
		/// </summary>
		private string ConvertToString(long value, string[] enumValues, StringBuilder builder)
		{
			for (int i = 0; i < enumValues.Length; i++)
			{
				long mask = 1 << i;
				if ((value & mask) == mask)
				{
					builder.Append(enumValues[i]).Append(',');
				}
			}
			if (builder.Length > 0)
			{
				builder.Remove(builder.Length - 1, 1);
			}
			return builder.ToString();
		}
	}
}

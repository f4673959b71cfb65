/*
 * Caps the length of generated text by text and blob type name, compared without regard to case,
 * and defers to the base limit for a null column or any other type.
 */
using System;
using Devart.SytaTor.DataGeneration.Options;
using Devart.SytaTor.DataGeneration;
using Devart.Shell;

namespace Devart.SytaTor.DataGeneration.MySql.Options
{
	[Serializable]
	public class MySqlShuffledTextGeneratorOptions : ShuffledTextGeneratorOptions
	{
		public MySqlShuffledTextGeneratorOptions()
		{
		}
		public MySqlShuffledTextGeneratorOptions(IIocContainer container, DgColumn column)
			: base(container, column)
		{
		}

		protected override int GetMaxStringAllowedLenght(DgColumn column)
		{
			if (column == null)
			{
				return base.GetMaxStringAllowedLenght(column);
			}

			// 255, 65535 and 16777215 are 2^8−1, 2^16−1 and 2^24−1; LONGTEXT shares the MEDIUMTEXT
			// cap.
			if (column.DataType.Name.Equals("TINYTEXT", StringComparison.InvariantCultureIgnoreCase)
			    || column.DataType.Name.Equals("TINYBLOB", StringComparison.InvariantCultureIgnoreCase)
			)
			{
				return 255;
			}
			if (column.DataType.Name.Equals("TEXT", StringComparison.InvariantCultureIgnoreCase))
			{
				return 65535;
			}
			if (column.DataType.Name.Equals("MEDIUMTEXT", StringComparison.InvariantCultureIgnoreCase)
			    || column.DataType.Name.Equals("LONGTEXT", StringComparison.InvariantCultureIgnoreCase)
			)
			{
				return 16777215;
			}
			return base.GetMaxStringAllowedLenght(column);
		}
	}
}

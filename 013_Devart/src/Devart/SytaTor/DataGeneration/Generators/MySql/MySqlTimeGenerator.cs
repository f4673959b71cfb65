/*
 * Registers TimeGenerator for the MySQL time type with MySqlTimeGeneratorOptions, which are edited
 * through the date-time settings view and its view model.
 */
using System;
using System.Runtime.InteropServices;
using Devart.Data.Generators.Options;
using Devart.SytaTor.DataGeneration.Core.Generators;
using Devart.SytaTor.DataGeneration.Core.Settings;
using Devart.SytaTor.DataGeneration.Generators.Base;
using Devart.SytaTor.DataGeneration.Generators.Options;
using Devart.SytaTor.DataGeneration.Interfaces;
using Devart.SytaTor.DataGeneration.MySql.Options;
using Devart.SytaTor.DataGeneration.Views;

namespace Devart.SytaTor.DataGeneration.Generators.MySql
{
	/// <summary>
	/// Priority 1 is higher than the 0 given to the multi-type generators that also list time, such
	/// as MySqlQueryValuesGenerator.
	/// </summary>
	[DgGeneratedType("time")]
	[DgMatchPattern(Column = ".*", Priority = 1, Table = ".*")]
	[DgOptionView(typeof(DateTimeGeneratorSettingsView), ViewModelType = typeof(DateTimeOptionsViewModel))]
	[DgOptionsType(typeof(MySqlTimeGeneratorOptions))]
	[Guid("080e1bf4-47d7-4c9e-8172-569ec06b9adf")]
	public class MySqlTimeGenerator : TimeGenerator
	{
		/// <summary>
		/// The options go to TimeGenerator as given.
		/// </summary>
		public MySqlTimeGenerator(IGeneratorOptions options)
			: base(options){ }
	}
}

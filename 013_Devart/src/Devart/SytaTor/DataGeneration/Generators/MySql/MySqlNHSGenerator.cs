/*
 * Subclasses NHSGenerator for MySQL, with a fixed GUID as its only addition.
 */
using System;
using System.Runtime.InteropServices;
using Devart.SytaTor.DataGeneration.Core.Common;
using Devart.SytaTor.DataGeneration.Core.Generators;
using Devart.SytaTor.DataGeneration.Generators.Base;
using Devart.SytaTor.DataGeneration.Interfaces;

namespace Devart.SytaTor.DataGeneration.Generators.MySql
{
	[Guid("fdd24035-178a-42f1-bfdb-c1f696cae4ec")]
	public class MySqlNHSGenerator : NHSGenerator
	{
		/// <summary>
		/// Passes the options to NHSGenerator unchanged, so nothing is generated in this class.
		/// </summary>
		public MySqlNHSGenerator(IGeneratorOptions options)
			: base(options) { }
	}
}

/*
 * Supplies default expressions for MySQL INET6 and UUID columns as lists of sample literals
 * inserted into the inherited expression template. Other column types use the base default.
 */
using Devart.SytaTor.DataGeneration.Options;
using System;

namespace Devart.SytaTor.DataGeneration.MySql.Options
{
	[Serializable]
	public class MySqlPythonGeneratorOptions : PythonGeneratorOptions
	{
		public MySqlPythonGeneratorOptions()
		{
		}

		public MySqlPythonGeneratorOptions(DgColumn column, DgSettings settings)
			: base(column, settings)
		{
		}

		protected override string GetDefaultExpression(DgColumnType dbColumnType)
		{
			string defaultInet6ExpressionBody = "return [\"2001:0db8:0000:0000:0000:ff00:0042:8329\", \"0x20010DB8000000000000FF0000428329\", \"'::ffff:192.0.2.128\", \"::192.0.2.128\", \"2001:db8::ff00:42:8329\" ]";
			string defaultUuidExpressionBody = "return [\"123e4567-e89b-12d3-a456-426655440000\", \"2fd6c945-1a-1c-11ec-ab4e-f859713e4be4\", \"49-c9-f9-59-1a-1c-11ec-ab4e-f859713e4be4\", \"6-eb74f8f-1a1c-11ec-ab4e-f859713e4be4\", \"{29bad136-1a1d-11ec-ab4e-f859713e4be4}\" ]";
			// The type names are compared with case-sensitive ordinal equality, so a lower-case
			// name falls through to the base.
			if (dbColumnType.Name.Equals("INET6"))
			{
				return string.Format(defaultExpressionTemplate, defaultInet6ExpressionBody);
			}
			
			if (dbColumnType.Name.Equals("UUID"))
			{
				return string.Format(defaultExpressionTemplate, defaultUuidExpressionBody);
			}
			return base.GetDefaultExpression(dbColumnType);
		}		
	}
}

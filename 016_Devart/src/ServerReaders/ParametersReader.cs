/*
 * Reads the parameters of either procedures or functions, as chosen by the constructor's
 * routineType, and attaches each to a routine model read before. Rows are ordered by routine and
 * position. A position kept across the Read calls of one fetch, and reset by BeforeFetch, is
 * passed by ref to FindModelByName. Rows of unknown routines are dropped, and a type that
 * ParseDataType returns null for leaves the parameter with no DataType.
 */
using System.Data;
using Devart.SytaTor;
using Devart.SytaTor.DbObjectModels;
using Devart.SytaTor.DbObjectModels.MySql;
using Devart.SytaTor.Common.MySql;
using Devart.SytaTor.Repository;

namespace ServerReaders
{
	/// <summary>
	/// Parameters of the database's procedures or functions (information_schema.parameters) in their order,
	/// each under its routine with its direction and data type; a function's return value (position 0) is
	/// not a parameter.
	/// </summary>
	internal class ParametersReader : ServerReaderBase
	{
		private readonly DbObjectType routineType;

		private int position;

		public ParametersReader(DbObjectType routineType)
			: base(routineType == DbObjectType.Function ? "Function Parameters" : "Procedure Parameters")
		{
			this.routineType = routineType;
		}

		public override string GetQuery(string database)
		{
			// The collation step runs first and string.Format fills {0} afterwards. A Function
			// routineType gives routine_type = 'FUNCTION' and any other value gives 'PROCEDURE'.
			// Any literal brace added to this query would have to be doubled.
			return string.Format(DescribingQueriesTweaker.EnsureCorrectDescribingCollation(@"SELECT p.specific_name, p.parameter_name, p.parameter_mode, p.dtd_identifier
FROM information_schema.parameters p
WHERE p.specific_schema #if(collation)#COLLATE #collation# #endif#= @database AND p.routine_type = '{0}' AND p.ordinal_position > 0
ORDER BY p.specific_name, p.ordinal_position", ServerInfo), routineType == DbObjectType.Function ? "FUNCTION" : "PROCEDURE");
		}

		public override void BeforeFetch()
		{
			base.BeforeFetch();
			position = 0;
		}

		public override void Read(IDataReader reader)
		{
			string routineName = GetValue<string>(reader, "specific_name");
			IDbObjectModel routine = FindModelByName(Context.GetCollection(this, routineType), routineName, ref position);
			if (routine == null)
			{
				return;
			}
			MySqlParameterModel parameter = new MySqlParameterModel(new ObjectModelName(Context.NameConverter, GetValue<string>(reader, "parameter_name")), ParentLocation)
			{
				Direction = GetValue<string>(reader, "parameter_mode")
			};
			MySqlDataTypeModel dataType = MySqlScriptObjectMapper.ParseDataType(GetValue<string>(reader, "dtd_identifier"), null);
			if (dataType != null)
			{
				parameter.DataType = new DbObjectReference { Name = dataType.Name, ObjectType = dataType.Type, Object = dataType };
			}
			parameter.RootUID = routine.RootUID;
			parameter.ParentUID = routine.UID;
			parameter.Parent = new DbObjectReference { Name = routineName, ObjectType = routineType, Object = routine };
			AddModel(parameter, routineType);
		}
	}
}

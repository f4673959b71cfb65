using Antlr4.StringTemplate;
using Antlr4.StringTemplate.Misc;
using Devart.SytaTor.DbObjectModels.MySql;

namespace Devart.SytaTor.DbObjectModels.Controllers.Crud
{
	/// <summary>
	/// What a template reads of a column: Name (as SQL writes it), AsParameter (the name with the parameter prefix) and
	/// Type (its SQL type with length, precision and scale); any other property as the object has it.
	/// </summary>
	public class ColumnModelAdaptor : ObjectModelAdaptor
	{
		private readonly ISchemaObjectNameConverter nameConverter;
		private readonly string parameterPrefix;

		public ColumnModelAdaptor(ISchemaObjectNameConverter nameConverter, string parameterPrefix)
		{
			this.nameConverter = nameConverter;
			this.parameterPrefix = parameterPrefix;
		}

		public override object GetProperty(Interpreter interpreter, TemplateFrame frame, object o, object property, string propertyName)
		{
			IColumnModel column = (IColumnModel)o;
			switch (propertyName)
			{
				case "Name":
					return nameConverter.Validate(column.Name, null);
				case "AsParameter":
					return nameConverter.Validate(parameterPrefix + column.Name, null);
				case "Type":
					return ((column as ColumnModel)?.DataType?.Object as MySqlDataTypeModel)?.Definition ?? column.TypeName;
				default:
					return base.GetProperty(interpreter, frame, o, property, propertyName);
			}
		}
	}
}

// Stand-in for DevExpress.Data.Filtering.CriteriaOperator, BinaryOperator, GroupOperator and their operator types
// (DevExpress WinForms is not served): a filter condition whose text is the grid's filter string (DataView.RowFilter
// syntax, which the stand-in grid applies).
using System.Globalization;
using System.Linq;

namespace DevExpress.Data.Filtering
{
	public enum BinaryOperatorType
	{
		Equal,
		NotEqual,
		Greater,
		Less,
		LessOrEqual,
		GreaterOrEqual,
		Like
	}

	public enum GroupOperatorType
	{
		And,
		Or
	}

	public abstract class CriteriaOperator
	{
	}

	/// <summary>A column compared with a value: "[Name] Like '%a%'".</summary>
	public class BinaryOperator : CriteriaOperator
	{
		public BinaryOperator(string propertyName, object value, BinaryOperatorType type)
		{
			PropertyName = propertyName;
			Value = value;
			OperatorType = type;
		}

		public string PropertyName { get; }

		public object Value { get; }

		public BinaryOperatorType OperatorType { get; }

		public override string ToString()
		{
			string value = Value is string text ? "'" + text.Replace("'", "''") + "'" : System.Convert.ToString(Value, CultureInfo.InvariantCulture);
			return string.Format(CultureInfo.InvariantCulture, "[{0}] {1} {2}", PropertyName, Operator(OperatorType), value);
		}

		private static string Operator(BinaryOperatorType type)
		{
			switch (type)
			{
				case BinaryOperatorType.NotEqual: return "<>";
				case BinaryOperatorType.Greater: return ">";
				case BinaryOperatorType.Less: return "<";
				case BinaryOperatorType.LessOrEqual: return "<=";
				case BinaryOperatorType.GreaterOrEqual: return ">=";
				case BinaryOperatorType.Like: return "Like";
				default: return "=";
			}
		}
	}

	/// <summary>Conditions joined by And or Or: "([A] = 1 Or [B] = 2)".</summary>
	public class GroupOperator : CriteriaOperator
	{
		public GroupOperator(GroupOperatorType type, params CriteriaOperator[] operands)
		{
			OperatorType = type;
			Operands = operands;
		}

		public GroupOperatorType OperatorType { get; }

		public CriteriaOperator[] Operands { get; }

		public override string ToString()
		{
			return "(" + string.Join(OperatorType == GroupOperatorType.Or ? " Or " : " And ", Operands.Where(o => o != null).Select(o => o.ToString())) + ")";
		}
	}
}

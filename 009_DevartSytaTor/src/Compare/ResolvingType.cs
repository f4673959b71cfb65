using Devart.Shell;

namespace Devart.SytaTor.Compare
{
	/// <summary>
	/// One way to resolve a warning (its Name is what the choice shows): the warning that stays when it is chosen and how
	/// grave that is, and whether it takes a value of the user's (CustomValue, explained by ToolTip).
	/// </summary>
	public class ResolvingType
	{
		public ResolvingType(int id, string name, string warning, ErrorCategory warningCategory)
		{
			Id = id;
			Name = name;
			Warning = warning;
			WarningCategory = warningCategory;
		}

		public int Id { get; }

		public string Name { get; }

		public string Warning { get; }

		public ErrorCategory WarningCategory { get; }

		public bool AllowCustomValue { get; set; }

		public string CustomValue { get; set; }

		public string ToolTip { get; set; }

		public override string ToString()
		{
			return Name;
		}

		public override bool Equals(object obj)
		{
			return obj is ResolvingType other && other.Id == Id && other.CustomValue == CustomValue;
		}

		public override int GetHashCode()
		{
			return Id ^ (CustomValue ?? string.Empty).GetHashCode();
		}
	}
}

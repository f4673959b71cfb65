namespace Devart.SytaTor.Compare
{
	/// <summary>
	/// The column types' compatibility of a server kind, as a comparison's container serves it; the column mapping forms
	/// ask it whether two types convert. The data comparison knows its columns by name and compares any two columns'
	/// values (values of different types by their text, DataComparisonObject.ValuesEqual), so any column converts to any
	/// other, with nothing to warn of, and any two make a key.
	/// </summary>
	public class TypesCompatibility
	{
		public ConversionFlags IsTypesCompatible(string source, string target)
		{
			return ConversionFlags.None;
		}

		public ColumnWarningTypes GetWarningType(string source, string target, ConversionFlags flags)
		{
			return ColumnWarningTypes.None;
		}

		/// <summary>
		/// The text of the warning (a format of the two columns); null where there is none.
		/// </summary>
		public string GetWarningDescription(ColumnWarningTypes warningType, string source, string target)
		{
			return null;
		}

		public bool AreKeysCompatible(string source, string target)
		{
			return true;
		}
	}
}

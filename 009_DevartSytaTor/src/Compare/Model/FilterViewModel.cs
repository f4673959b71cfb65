namespace Devart.SytaTor.Compare.Model
{
	/// <summary>
	/// One row of the objects filter: an object type, whether its objects are shown (null while
	/// a rule decides), and a rule in the grid's filter syntax that includes or excludes the
	/// objects it matches.
	/// </summary>
	public class FilterViewModel
	{
		public FilterImagedValue Name { get; set; }

		public bool? Checked { get; set; }

		public bool Include { get; set; } = true;

		public string Filter { get; set; } = string.Empty;

		public FilterViewModel Copy()
		{
			return new FilterViewModel { Name = new FilterImagedValue(Name.ObjectName) { ImageId = Name.ImageId }, Checked = Checked, Include = Include, Filter = Filter };
		}

		/// <summary>
		/// The same type with the same check and rule.
		/// </summary>
		public bool SameAs(FilterViewModel other)
		{
			return other != null && Equals(Name, other.Name) && Checked == other.Checked && Include == other.Include
				&& string.Equals(Filter ?? string.Empty, other.Filter ?? string.Empty, System.StringComparison.Ordinal);
		}
	}
}

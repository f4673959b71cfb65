namespace Devart.SytaTor.Compare.Model
{
	/// <summary>
	/// The object type a row of the objects filter stands for, with its image and whether the
	/// row's rule was changed in the editor. Two values are equal when they name the same type, so
	/// a copy finds its original.
	/// </summary>
	public class FilterImagedValue
	{
		public FilterImagedValue(string objectName)
		{
			ObjectName = objectName;
		}

		public string ObjectName { get; }

		public int ImageId { get; set; }

		public bool Changed { get; set; }

		/// <summary>
		/// The type's plural name, with a mark while the rule is changed.
		/// </summary>
		public string DisplayName
		{
			get
			{
				string name = ObjectName == "All object types" ? CompareSR.ObjectsFilterAllObjects : SytaTorUtils.GetStringResourceByType(ObjectName, true);
				return Changed ? name + "*" : name;
			}
		}

		public override bool Equals(object obj)
		{
			return obj is FilterImagedValue other && string.Equals(ObjectName, other.ObjectName, System.StringComparison.Ordinal);
		}

		public override int GetHashCode()
		{
			return ObjectName == null ? 0 : ObjectName.GetHashCode();
		}

		public override string ToString()
		{
			return DisplayName;
		}
	}
}

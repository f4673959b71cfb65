using System.Collections.Generic;

namespace Devart.SytaTor.DbObjectModels
{
	/// <summary>
	/// The model of an index: its columns, whether it is unique, and what it keeps for each column.
	/// </summary>
	public class IndexModel : DbObjectModel, IIndexModel
	{
		public IndexModel(ObjectModelName name, ILocation location)
			: base(name, location)
		{
		}

		public override DbObjectType Type
		{
			get { return DbObjectType.Index; }
		}

		public IList<IDbObjectReference> Columns { get; } = new List<IDbObjectReference>();

		public bool IsUnique { get; set; }

		/// <summary>
		/// What the index keeps for the named column; an index item info of that type is made for a column it has none for.
		/// </summary>
		public T GetIndexItemInfo<T>(string columnName) where T : IndexItemInfo, new()
		{
			IndexItemInfo info;
			if (!itemInfos.TryGetValue(columnName, out info))
			{
				info = new T();
				itemInfos[columnName] = info;
			}
			return (T)info;
		}

		private readonly Dictionary<string, IndexItemInfo> itemInfos = new Dictionary<string, IndexItemInfo>();
	}
}

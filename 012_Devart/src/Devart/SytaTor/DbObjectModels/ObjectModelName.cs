using System.Collections.Generic;
using System.Linq;

namespace Devart.SytaTor.DbObjectModels
{
	/// <summary>
	/// A model's name by its parts ("Database", "Table"…) in order; the last part is the object's own name.
	/// </summary>
	public class ObjectModelName
	{
		public ObjectModelName(ISchemaObjectNameConverter nameConverter, string name = null)
		{
			NameConverter = nameConverter;
			if (name != null)
			{
				Parts.Add("Name", name);
			}
		}

		public ISchemaObjectNameConverter NameConverter { get; }

		public OrderedParts Parts { get; } = new OrderedParts();

		public string Name
		{
			get { return Parts.Count == 0 ? null : Parts.Last().Value; }
		}

		/// <summary>
		/// The full name written in the format, e.g. `db`.`table`.
		/// </summary>
		public string ToString(SchemaObjectNameFormat format)
		{
			string[] parts = Parts.Select(p => p.Value).ToArray();
			return NameConverter != null ? NameConverter.Build(format, parts) : string.Join(".", parts);
		}

		public override string ToString()
		{
			return ToString(SchemaObjectNameFormat.Normal);
		}

		/// <summary>
		/// Name parts in the order they were added.
		/// </summary>
		public class OrderedParts : List<KeyValuePair<string, string>>
		{
			public void Add(string key, string value)
			{
				Add(new KeyValuePair<string, string>(key, value));
			}

			public string this[string key]
			{
				get { return this.Where(p => p.Key == key).Select(p => p.Value).FirstOrDefault(); }
			}
		}
	}
}

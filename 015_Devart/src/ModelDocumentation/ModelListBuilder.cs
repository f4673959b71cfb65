/*
 * Turns a list of documentation models into a table. Build keeps the models that are included, or
 * every model when ShowAll is set. It copies each kept model into a small ModelItem that carries a
 * name property and the description, then hands the copies to TableElementBuilder together with
 * the URL provider and the description column.
 */
using System.Collections.Generic;
using System.Linq;
using ModelDocumentation;
using Devart.SytaTor;
using Devart.SytaTor.Documenter;
using System.IO;
using Styling;

namespace ModelDocumentation
{
	internal class ModelListBuilder : IElementBuilder
	{
		#region Fields
		private IResourceUrlProvider modelKind;
		private bool showAll;
		private string title;
		private string descriptionColumn;
		private IEnumerable<object> list;
		#endregion
		#region .ctor
		public ModelListBuilder()
		{
			// The description column starts with the default text from DocumenterSR until
			// SetDescriptionColumn replaces it.
			SetDescriptionColumn(DocumenterSR.DescriptionColumn);
		}
		#endregion
		#region Properties

		public IResourceUrlProvider GetModelKind()
		{
			return modelKind;
		}

		public void SetModelKind(IResourceUrlProvider value)
		{
			modelKind = value;
		}

		public bool GetShowAll()
		{
			return showAll;
		}

		public void SetShowAll(bool value)
		{
			showAll = value;
		}

		public string GetTitle()
		{
			return title;
		}

		public void SetTitle(string value)
		{
			title = value;
		}

		public string GetDescriptionColumn()
		{
			return descriptionColumn;
		}

		public void SetDescriptionColumn(string value)
		{
			descriptionColumn = value;
		}

		#endregion

		#region Implementation of IElementBuilder

		public IEnumerable<object> List
		{
			get { return list; }
			set { list = value; }
		}

		public bool HasModels()
		{
			// Only the first element is checked, so a list whose first entry is null counts as
			// having no models.
			return List.FirstOrDefault() != null;
		}

		public void Build(TextWriter writer)
		{
			// This local list shadows the field of the same name; the source models are read
			// through the List property.
			var list = new List<DocModel>(5);

			// Every element is cast to DocModel, so the list must hold only DocModel instances.
			foreach (DocModel item in List)
			{
				if (item.Included || GetShowAll())
				{
					var model = new ModelItem(item.ObjectType);
					// The copy reports the same hash code as the source model it was built from.
					model.SetStoredHash(item.GetHashCode());
					model.Name = item.Name;
					model.AddProperty(new Property("Model", item, PresentationType.Property, true, DocumenterSR.NameProperty));

					IProperty description = item.GetMember("Description");
					if (description != null)
					{
						model.AddMember(description);
					}

					list.Add(model);
				}
			}

			var d = new Html.Tables.TableElementBuilder(GetShowAll()) { List = list };
			d.SetMappingContext(GetModelKind());
			d.SetDescriptionColumn(GetDescriptionColumn());
			d.Build(writer);
		}

		#endregion

		private class ModelItem : DocModel
		{
			private int storedHash;

			public ModelItem(string type)
				: base(type)
			{
			}

			public int GetStoredHash()
			{
				return storedHash;
			}

			public void SetStoredHash(int value)
			{
				storedHash = value;
			}

			public override int GetHashCode()
			{
				return GetStoredHash();
			}
		}
	}
}

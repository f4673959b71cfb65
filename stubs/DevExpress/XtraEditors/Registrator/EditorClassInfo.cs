// Stand-in for DevExpress.XtraEditors.Registrator.EditorClassInfo (DevExpress WinForms is not served): which editor,
// repository item, view-info and painter types belong together; the stand-in editors create their properties
// from the repository item type.
using System;

namespace DevExpress.XtraEditors.Registrator
{
	public class EditorClassInfo
	{
		public EditorClassInfo(string name, Type editorType, Type propertiesType, Type viewInfoType, object painter, bool designTimeVisible)
		{
			Name = name;
			EditorType = editorType;
			PropertiesType = propertiesType;
			ViewInfoType = viewInfoType;
			Painter = painter;
			DesignTimeVisible = designTimeVisible;
		}

		public string Name { get; }

		public Type EditorType { get; }

		public Type PropertiesType { get; }

		public Type ViewInfoType { get; }

		public object Painter { get; }

		public bool DesignTimeVisible { get; }

		public Repository.RepositoryItem CreateRepositoryItem()
		{
			return (Repository.RepositoryItem)Activator.CreateInstance(PropertiesType, true);
		}

		public EditorClassInfo(string name, Type editorType, Type propertiesType, Type viewInfoType, object painter, bool designTimeVisible, EditImageIndexes image, Type accessibleType)
			: this(name, editorType, propertiesType, viewInfoType, painter, designTimeVisible)
		{
			Image = image;
			AccessibleType = accessibleType;
		}

		public EditImageIndexes Image { get; }

		public Type AccessibleType { get; }
	}
}

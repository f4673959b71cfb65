// Stand-in namespaces of DevExpress WinForms (not served) that callers import but take no type from here.
namespace DevExpress.Skins
{
	internal static class NamespaceAnchor { }
}

namespace DevExpress.Utils.Design
{
	internal static class NamespaceAnchor { }
}

namespace DevExpress.Utils.Controls
{
	internal static class NamespaceAnchor { }
}

namespace DevExpress.XtraEditors.Controls
{
	internal static class NamespaceAnchor { }
}

namespace DevExpress.Mvvm.POCO
{
	internal static class NamespaceAnchor { }
}

namespace DevExpress.Utils.Menu
{
	internal static class NamespaceAnchor { }
}

namespace DevExpress.XtraGrid.Editors
{
	internal static class NamespaceAnchor { }
}

namespace DevExpress.XtraGrid.Appearance
{
	internal static class NamespaceAnchor { }
}

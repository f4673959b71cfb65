// Stand-in for DevExpress.XtraEditors.DXErrorProvider.DXErrorProvider (DevExpress WinForms is not served): the error
// provider of a container control; what callers set is kept.
using System.ComponentModel;
using System.Windows.Forms;

namespace DevExpress.XtraEditors.DXErrorProvider
{
	public class DXErrorProvider : Component, ISupportInitialize
	{
		public DXErrorProvider()
		{
		}

		public DXErrorProvider(IContainer container)
		{
			container?.Add(this);
		}

		public ContainerControl ContainerControl { get; set; }

		public void BeginInit()
		{
		}

		public void EndInit()
		{
		}
	}
}

// Stand-in for DevExpress.XtraEditors.DXErrorProvider.DXErrorProvider (DevExpress WinForms is not served): the error
// provider of a container control; what callers set is kept; the icon an error of a kind is shown with.
using System.ComponentModel;
using System.Drawing;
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

		public static Image GetErrorIconInternal(ErrorType errorType)
		{
			switch (errorType)
			{
				case ErrorType.None:
					return null;
				case ErrorType.Information:
					return SystemIcons.Information.ToBitmap();
				case ErrorType.Warning:
					return SystemIcons.Warning.ToBitmap();
				default:
					return SystemIcons.Error.ToBitmap();
			}
		}
	}
}

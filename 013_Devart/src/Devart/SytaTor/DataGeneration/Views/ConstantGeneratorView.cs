using System.Windows.Forms;
using Devart.SytaTor.DataGeneration.Interfaces;
using DevExpress.XtraEditors;

namespace Devart.SytaTor.DataGeneration.Views
{
	/// <summary>
	/// The options page of the constant generator: the view model's editor for the column's type, bound to the constant.
	/// </summary>
	public class ConstantGeneratorView : UserControl, IGeneratorOptionsView
	{
		private BaseEdit editor;

		public GeneratorOptionsViewModel ViewModel { get; set; }

		public BaseEdit Editor
		{
			get { return editor; }
		}

		public void OnReady()
		{
			ConstantGeneratorViewModel model = (ConstantGeneratorViewModel)ViewModel;
			if (editor != null)
			{
				Controls.Remove(editor);
				editor.Dispose();
			}
			editor = model.GetUserDefinedConstantControl();
			editor.Name = "constant";
			editor.Dock = DockStyle.Top;
			Controls.Add(editor);
			editor.EditValue = model.UserDefinedConstant;
			editor.EditValueChanged += (sender, e) => model.UserDefinedConstant = editor.EditValue;
		}
	}
}

// Stand-in for DevExpress.XtraEditors.BaseCheckEdit (DevExpress WinForms is not served): a CheckBox; EditValue is
// whether it is checked, or an object whose check state the properties (those its EditorClassInfo names) tell.
using System.Windows.Forms;
using DevExpress.XtraEditors.Registrator;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.ViewInfo;

namespace DevExpress.XtraEditors
{
	public class BaseCheckEdit : BaseEdit
	{
		private readonly RepositoryItemCheckEdit properties;
		private object objectValue;

		public BaseCheckEdit()
		{
			properties = (RepositoryItemCheckEdit)EditorClassInfo?.CreateRepositoryItem() ?? new RepositoryItemCheckEdit();
			CheckBox.CheckedChanged += (sender, e) => base.EditValue = objectValue ?? CheckBox.Checked;
			properties.CheckBox = CheckBox;
			CheckBox.KeyUp += (sender, e) => OnEditorKeyUp(e);
			CheckBox.CheckStateChanged += (sender, e) => CheckStateChanged?.Invoke(this, e);
			CheckBox.CheckedChanged += (sender, e) => UncheckRadioGroup();
			CheckBox.TextChanged += (sender, e) =>
			{
				if (properties.AutoWidth)
					Width = CheckBox.PreferredSize.Width;
			};
			// A click (or the space key) moves the check state on through Toggle, as the editor's own does (Mono's
			// three-state box would go from unchecked to indeterminate); a read-only editor keeps its state.
			CheckBox.AutoCheck = false;
			CheckBox.Click += (sender, e) =>
			{
				if (!properties.ReadOnly)
					Toggle();
			};
			ViewInfo.Update = () =>
			{
				ViewInfo.EditValue = EditValue;
				ViewInfo.CheckInfo.CheckState = properties.GetCheckState(EditValue);
				CheckBox.CheckState = ViewInfo.CheckInfo.CheckState;
			};
		}

		public new RepositoryItemCheckEdit Properties => properties;

		public CheckEditViewInfo ViewInfo { get; } = new CheckEditViewInfo();

		protected virtual EditorClassInfo EditorClassInfo
		{
			get { return null; }
		}

		public virtual CheckState CheckState
		{
			get { return CheckBox.CheckState; }
			set { CheckBox.CheckState = value; }
		}

		public CheckBox CheckBox => (CheckBox)InnerControl;

		/// <summary>With AutoWidth the editor is as wide as its box and caption need, whatever width it is given.</summary>
		protected override void SetBoundsCore(int x, int y, int width, int height, BoundsSpecified specified)
		{
			base.SetBoundsCore(x, y, properties?.AutoWidth == true ? CheckBox.PreferredSize.Width : width, height, specified);
		}

		protected override Control CreateInnerControl() => new CheckBox { AutoSize = true };

		protected override RepositoryItem PropertiesCore => properties;

		/// <summary>
		/// True when checked or indeterminate; setting the value it has already leaves an indeterminate box so.
		/// </summary>
		public bool Checked
		{
			get { return CheckBox.Checked; }
			set
			{
				if (value != CheckBox.Checked)
					CheckBox.Checked = value;
			}
		}

		public override object EditValue
		{
			get { return objectValue ?? CheckBox.Checked; }
			set
			{
				if (value == null || value is bool)
				{
					objectValue = null;
					CheckBox.Checked = value is bool b && b;
					return;
				}
				objectValue = value;
				base.EditValue = value;
				ViewInfo.UpdateEditValue();
			}
		}

		public override string Text
		{
			get { return CheckBox.Text; }
			set { CheckBox.Text = value; }
		}

		/// <summary>
		/// Moves the check state on as a click does: checked becomes unchecked, anything else checked; a radio-style editor
		/// checked stays checked (another of its group is checked instead).
		/// </summary>
		public virtual void Toggle()
		{
			if (CheckState == CheckState.Checked && properties.CheckStyle == DevExpress.XtraEditors.Controls.CheckStyles.Radio)
				return;
			CheckState = CheckState == CheckState.Checked ? CheckState.Unchecked : CheckState.Checked;
		}

		/// <summary>A key was released in the editor.</summary>
		protected virtual void OnEditorKeyUp(KeyEventArgs e)
		{
		}

		/// <summary>The check state changed.</summary>
		public event System.EventHandler CheckStateChanged;

		/// <summary>
		/// A radio-style editor checked unchecks the radio-style editors of its group (the same RadioGroupIndex) beside it.
		/// </summary>
		private void UncheckRadioGroup()
		{
			if (!Checked || properties.CheckStyle != DevExpress.XtraEditors.Controls.CheckStyles.Radio || properties.RadioGroupIndex < 0 || Parent == null)
				return;
			foreach (Control sibling in Parent.Controls)
			{
				if (sibling != this && sibling is BaseCheckEdit other && other.properties.CheckStyle == DevExpress.XtraEditors.Controls.CheckStyles.Radio && other.properties.RadioGroupIndex == properties.RadioGroupIndex)
					other.Checked = false;
			}
		}
	}
}

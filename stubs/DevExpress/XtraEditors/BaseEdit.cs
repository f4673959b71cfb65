// Stand-in for DevExpress.XtraEditors.BaseEdit (DevExpress WinForms is not served): an editor that hosts the
// Windows Forms control it stands for (a TextBox, a ComboBox...) filling it; EditValue is that control's value.
// ErrorText shows as an icon inside the editor, on the side its alignment names, with the text as its tooltip.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
	public abstract class BaseEdit : BaseControl, ISupportInitialize
	{
		private object editValue;
		private string errorText = string.Empty;
		private PictureBox errorBox;
		private ToolTip errorToolTip;
		private static Bitmap defaultErrorIcon;

		protected BaseEdit()
		{
			InnerControl = CreateInnerControl();
			if (InnerControl != null)
			{
				InnerControl.Dock = DockStyle.Fill;
				Controls.Add(InnerControl);
			}
			Size = new Size(100, 20);
		}

		/// <summary>The Windows Forms control this editor stands for.</summary>
		public Control InnerControl { get; }

		/// <summary>
		/// Whether the editor is one line of its text high, whatever height its layout gives it (a text editor's auto
		/// height: a table row lower than the editor does not squeeze it, a taller one does not stretch it).
		/// </summary>
		protected virtual bool HasTextHeight => false;

		protected override void SetBoundsCore(int x, int y, int width, int height, BoundsSpecified specified)
		{
			base.SetBoundsCore(x, y, width, HasTextHeight ? FontHeight + 7 : height, specified);
		}

		protected abstract Control CreateInnerControl();

		public RepositoryItem Properties => PropertiesCore;

		protected abstract RepositoryItem PropertiesCore { get; }

		public event EventHandler EditValueChanged;

		public virtual object EditValue
		{
			get { return editValue; }
			set
			{
				// Null and DBNull are both the empty value: going from one to the other changes nothing.
				if (Equals(editValue ?? DBNull.Value, value ?? DBNull.Value))
					return;
				editValue = value;
				OnEditValueChanged();
			}
		}

		/// <summary>Validates the value being edited (the Validating handlers may refuse it); true when it is valid.</summary>
		public bool DoValidate()
		{
			CancelEventArgs e = new CancelEventArgs();
			OnValidating(e);
			return !e.Cancel;
		}

		protected virtual void OnEditValueChanged()
		{
			EditValueChanged?.Invoke(this, EventArgs.Empty);
			PropertiesCore?.RaiseEditValueChanged(this);
		}

		public string ErrorText
		{
			get { return errorText; }
			set
			{
				errorText = value ?? string.Empty;
				if (errorBox == null && errorText.Length == 0)
					return;
				if (errorBox == null)
				{
					errorBox = new PictureBox { Width = 18, SizeMode = PictureBoxSizeMode.CenterImage };
					errorToolTip = new ToolTip { ShowAlways = true };
					Controls.Add(errorBox);
				}
				errorBox.Dock = ErrorIconAlignment.ToString().EndsWith("Left") ? DockStyle.Left : DockStyle.Right;
				errorBox.Image = ErrorIcon ?? (defaultErrorIcon = defaultErrorIcon ?? SystemIcons.Error.ToBitmap());
				errorToolTip.SetToolTip(errorBox, errorText);
				errorBox.Visible = errorText.Length > 0;
			}
		}

		public ErrorIconAlignment ErrorIconAlignment { get; set; } = ErrorIconAlignment.MiddleRight;

		public Image ErrorIcon { get; set; }

		public virtual void BeginInit()
		{
		}

		public virtual void EndInit()
		{
			BaseControl.ApplyAppearance(this, PropertiesCore.Appearance);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
				errorToolTip?.Dispose();
			base.Dispose(disposing);
		}
	}
}

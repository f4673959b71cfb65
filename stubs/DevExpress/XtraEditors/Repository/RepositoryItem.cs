// Stand-in for DevExpress.XtraEditors.Repository.RepositoryItem (DevExpress WinForms is not served): the settings
// an editor, a grid column or a bar item edits with.
using System;
using System.ComponentModel;
using DevExpress.Utils;

namespace DevExpress.XtraEditors.Repository
{
	public class RepositoryItem : Component, ISupportInitialize
	{
		public AppearanceObject Appearance { get; } = new AppearanceObject();

		public string Name { get; set; }

		public bool ReadOnly { get; set; }

		public event EventHandler EditValueChanged;

		internal void RaiseEditValueChanged(object sender) => EditValueChanged?.Invoke(sender, EventArgs.Empty);

		public virtual void BeginInit()
		{
		}

		public virtual void EndInit()
		{
		}

		/// <summary>The name of the editor these settings are for.</summary>
		public virtual string EditorTypeName => GetType().Name.Replace("RepositoryItem", string.Empty);

		/// <summary>The editor these settings belong to; null for a grid column's or bar item's settings.</summary>
		public DevExpress.XtraEditors.BaseEdit OwnerEdit { get; internal set; }

		/// <summary>An editor of these settings was double-clicked (the stand-in's grid shows its cells as text, so none is).</summary>
		public event EventHandler DoubleClick;

		/// <summary>The value is about to change; a handler may cancel it.</summary>
		public event DevExpress.XtraEditors.Controls.ChangingEventHandler EditValueChanging;

		protected void RaiseEditValueChanging(DevExpress.XtraEditors.Controls.ChangingEventArgs e)
		{
			EditValueChanging?.Invoke((object)OwnerEdit ?? this, e);
		}

		/// <summary>Takes the other settings' handlers of value changes, as an in-place editor takes its column's.</summary>
		public virtual void Assign(RepositoryItem item)
		{
			EditValueChanging += item.EditValueChanging;
			EditValueChanged += item.EditValueChanged;
			ReadOnly = item.ReadOnly;
		}

		/// <summary>The text the editor shows for the value (a grid's cell of its column).</summary>
		public virtual string GetDisplayText(object editValue) => Convert.ToString(editValue);

		/// <summary>Whether the editor's captions may hold HTML tags (kept; the stand-in shows the text as it is).</summary>
		public virtual DefaultBoolean AllowHtmlDraw { get; set; }
	}

	public class RepositoryItemTextEdit : RepositoryItem
	{
		public int MaxLength { get; set; }
		public char PasswordChar { get; set; }
		public DevExpress.XtraEditors.Mask.MaskProperties Mask { get; } = new DevExpress.XtraEditors.Mask.MaskProperties();
		public string EditMask { get => Mask.EditMask; set => Mask.EditMask = value; }
		public FormatInfo DisplayFormat { get; } = new FormatInfo();
		public bool ValidateOnEnterKey { get; set; }
		public DefaultBoolean AllowNullInput { get; set; } = DefaultBoolean.Default;
		public string NullValuePrompt { get; set; }
		public bool NullValuePromptShowForEmptyValue { get; set; }
	}

	public class RepositoryItemMemoEdit : RepositoryItemTextEdit
	{
		public System.Windows.Forms.ScrollBars ScrollBars { get; set; } = System.Windows.Forms.ScrollBars.Vertical;
		public bool WordWrap { get; set; } = true;
		public string NullValuePrompt { get; set; }
		public DevExpress.XtraEditors.Controls.BorderStyles BorderStyle { get; set; }
		public DefaultBoolean UseAdvancedMode { get; set; }
	}
}

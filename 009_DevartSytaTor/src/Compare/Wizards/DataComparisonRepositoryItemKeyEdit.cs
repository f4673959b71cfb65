using System;
using System.Drawing;
using DevExpress.Accessibility;
using DevExpress.Data.Filtering;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Drawing;
using DevExpress.Utils.Drawing;
using DevExpress.XtraEditors.Registrator;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.ViewInfo;
using DevExpress.XtraEditors.Controls;
using Devart.Shell;
using Devart.SytaTor.Compare;

namespace Devart.SytaTor.Compare.Wizards
{
#region DataComparisonRepositoryItemColumnsEdit class
	/// <summary>
	/// Implements an inplace editor for the columns to compare.
	/// </summary>
	public class DataComparisonRepositoryItemColumnsEdit : RepositoryItemButtonEdit
	{
		/// <summary>
		/// Determines whether the specified object is a <see cref="DataComparisonObject"/>
		/// and it is currently available.
		/// </summary>
		/// <param name="val">Value to check.</param>
		/// <returns>Returns <i>True</i> if the specified <paramref name="val"/> is not a <see cref="DataComparisonObject"/>
		/// or it is currently available, <i>False</i> otherwise.
		/// </returns>
                public static bool EnabledFor(object val)
                {
                        DataComparisonObject obj = val as DataComparisonObject;
                        if (obj == null)
                                return true;
                        // Only an absent table disables this cell; missing key columns still leave
                        // the column count visible.
                        return (obj.Validity & DataComparisonObjectValidity.TableAbsent) == 0;
                }

                /// <summary>
                /// Initializes a new instance of the columns cell editor.
		/// </summary>
		public DataComparisonRepositoryItemColumnsEdit()
		{
			TextEditStyle = TextEditStyles.DisableTextEditor;
		}

		protected override EditorClassInfo EditorClassInfo
		{
			get { return Info; }
		}

		/// <summary>
		/// Information about the editor class.
		/// </summary>
		public static readonly EditorClassInfo Info = new EditorClassInfo(
			"DataComparisonRepositoryItemColumnsEdit",
			typeof(ColumnsEdit),
			typeof(DataComparisonRepositoryItemColumnsEdit),
			typeof(ColumnsViewInfo),
			new ColumnsEditPainter(),
			false
		);
	}
#endregion

#region ColumnsEdit class
	/// <summary>
	/// Describes an inplace editor for the columns to compare.
	/// </summary>
	class ColumnsEdit : ButtonEdit
	{
		protected override EditorClassInfo EditorClassInfo
		{
			get { return DataComparisonRepositoryItemColumnsEdit.Info; }
		}

                /// <summary>
                /// Gets a value that indicates whether the editor can process mouse events.
                /// </summary>
                /// <returns>Returns <i>True</i> if the <see cref="P:DevExpress.XtraEditors.ViewInfo.BaseEditViewInfo.Enabled"/> property
                /// is <i>True</i>, otherwise, returns <i>False</i>.
                /// </returns>
                public bool CanInteract()
		{
                        return ViewInfo.Enabled;
                }
        }
#endregion

#region ColumnsViewInfo class
	/// <summary>
	/// Implements a view information object for the columns to compare.
	/// </summary>
	class ColumnsViewInfo : ButtonEditViewInfo
	{
		private Font fHyperLink, fRegular;
		private bool fDisposed;

		/// <summary>
		/// Initializes a new instance of the column mapping cell display information.
		/// </summary>
		/// <param name="item">The repository item.</param>
		public ColumnsViewInfo(RepositoryItem item)
		  : base(item)
		{
			// This runs before fonts are created here; what the call does is not shown.
			Devart.Shell.Common.Utils.WinUtils.FixFPU();
			fHyperLink = new Font(this.Appearance.Font, FontStyle.Bold);
			// The regular font is the appearance's own font and is not owned here, so only the
			// bold font is disposed.
			fRegular = this.Appearance.Font;
		}

		/// <summary>
		/// Releases all resources used by <b>ColumnsViewInfo</b>.
		/// </summary>
		public override void Dispose()
		{
			base.Dispose();
			TryDispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Releases the resources used by the specified flag.
		/// </summary>
		/// <param name="disposing">Determines whether to release the managed resources.
		/// </param>
		void TryDispose(bool disposing)
		{
			if (!fDisposed && disposing)
			{
				fDisposed = true;
                fHyperLink.Dispose();
			}
		}

                /// <summary>
                /// Gets a value indicating whether this instance is enabled.
                /// </summary>
                /// <value>
                /// <b>True</b> if this instance is enabled; otherwise, <b>False</b>.
                /// </value>
                public override bool Enabled
                {
                        get { return DataComparisonRepositoryItemColumnsEdit.EnabledFor(this.EditValue); }
                }

                /// <summary>
                /// Gets the editor display text.
                /// </summary>
                /// <value>
                /// Editor display text.
                /// </value>
                public override string DisplayText
		{
			get
			{
				DataComparisonObject comparisonObject = EditValue as DataComparisonObject;
				if (comparisonObject == null)
					return base.DisplayText;
				if (Enabled)
				{
					int total = comparisonObject.GetColumnsToCompare(true).Count;
					int include = comparisonObject.IncludedColumnsCount;

                    // Bold marks a partial selection. For example, 3 of 5 columns included is
                    // shown bold, while 5 of 5 is shown regular.
                    Appearance.Font = include != total ? fHyperLink : fRegular;
                    return string.Format(System.Globalization.CultureInfo.CurrentCulture, CompareSR.ColumnsInComparisonFormat, include, total);
				}

				return string.Empty;
            }
		}

		/// <summary>
		/// Gets the content of the editor information's error icon.
		/// </summary>
		/// <value>
		/// The content of the editor information's error icon.
		/// </value>
		public override string ErrorIconText
		{
			get
			{
				if (!ContainsErrors())
					return string.Empty;
				// Any non-empty text makes the error icon appear; the real warning lines are
				// supplied through the tooltip.
				return ".";
			}
		}

		public override ToolTipControlInfo GetToolTipInfo(Point point)
		{
			ToolTipControlInfo info = base.GetToolTipInfo(point);
			if (ErrorIconBounds.Contains(point))
			{
				info.Text = GetErrorIconTexts();
				info.Title = Devart.Shell.GlossaryRes.Warnings;
				info.ToolTipImage = Devart.Shell.ServiceManager.Images.GetImage(21);
			}
			return info;
		}

		protected override void CalcClientRect(Rectangle r)
		{
			// The icon size is recalculated for the current scale before the base class lays out
			// the rect, so the base layout reserves room for it.
			fErrorIconSize = new Size(Devart.Shell.Common.Utils.WinUtils.Scale(16), Devart.Shell.Common.Utils.WinUtils.Scale(14));
			base.CalcClientRect (r);
		}

		/// <summary>
		/// Determines whether the value of the display property contains errors.
		/// </summary>
		/// <returns>
		/// Returns <i>True</i> if the value of the display property contains errors, <i>False</i> otherwise.
		/// </returns>
		private bool ContainsErrors()
		{
			DataComparisonObject comparisonObject = EditValue as DataComparisonObject;
			if (comparisonObject == null)
				return false;

			foreach (ColumnComparisonObject column in comparisonObject.MappedColumns)
			{
				// Warnings on columns that are not included are ignored, so leaving out a problem
				// column clears the icon.
				if (column.IncludeInComparison && column.WarningType != ColumnWarningType.NoWarning)
					return true;
			}
			return false;
		}

		/// <summary>
		/// Gets error icon tooltip texts.
		/// </summary>
		/// <returns>
		/// Error icon tooltip texts.
		/// </returns>
		private string GetErrorIconTexts()
		{
			System.Text.StringBuilder builder = new System.Text.StringBuilder();
			foreach (ColumnComparisonObject column in ((DataComparisonObject)this.EditValue).MappedColumns)
			{
				if (column.IncludeInComparison && column.WarningType != ColumnWarningType.NoWarning)
					builder.AppendLine(column.WarningTypeDescription);
			}
			return builder.ToString();
		}
	}
#endregion
}

namespace Devart.SytaTor.Compare.Wizards
{
#region ColumnsEditPainter class
	/// <summary>
	/// Implements a painter for the columns to compare.
	/// </summary>
	class ColumnsEditPainter : KeyEditPainter
	{
		/// <summary>
		/// Renders the error icon of the button editor.
		/// </summary>
		/// <param name="info">
		/// Information to be displayed.
		/// </param>
		protected override void DrawErrorIcon(DevExpress.XtraEditors.Drawing.ControlGraphicsInfoArgs info)
		{
			BaseEditViewInfo e = info.ViewInfo as BaseEditViewInfo;
			if (e.ErrorIconBounds.IsEmpty)
				return;

			Point location = e.ErrorIconBounds.Location;
			location.Offset(0, 1);
			// The icon is drawn one pixel lower to line up with the cell text.
			info.Cache.Graphics.DrawImage(DataComparisonRepositoryItemIncludeEdit.img, location);
		}
	}
#endregion
}

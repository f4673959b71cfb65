/*
 * Lets the user map each source column of a compared table to a target column, or to none, and
 * stores the result on the schema comparison object. FillColumnsGrid builds the source and target
 * drop-down items and one grid row per source column: first the stored mapped pairs, then every
 * source column still left unmapped. Two lists hold the source and target column names that are
 * still free, and AddColumnRow and the target-change handler keep them current. When the dialog
 * closes with changes and is not cancelled, BeforeClose turns the grid rows back into column pairs
 * on the original object.
 */
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Views.Base;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using DbResources = Devart.SytaTor.CompareSR;
using Devart.SytaTor.DbObjects;
using Devart.SytaTor.Utils;
using Devart.Shell;
using Devart.Windows.Forms;
using Devart.SytaTor;
namespace Devart.SytaTor.Compare.Wizards
{
	public class SchemaComparisonCustomColumnMappingForm : DatabaseComparisonCustomColumnMappingForm
	{
		private const int UnmappedImage = 22;
		private const int IncompatibleImage = 70;
		private const int CompatibleImage = 20;
		public SchemaComparisonCustomColumnMappingForm(IIocContainer container) : base(container)
		{
		}
		/// <summary>
		/// Reads the flag from comparisonObjectTemp, not from comparisonObjectOriginal, which is
		/// the object BeforeClose writes to.
		/// </summary>
		protected override bool CustomColumnMapped
		{
			get
			{
				return ((SchemaComparisonObject)comparisonObjectTemp).CustomMappedSubObjects;
			}
		}
		protected override string HelpKeyword
		{
			get
			{
				return DbHelpKeywords.SchemaComparisonColumnMappingForm;
			}
		}
		public override void Initialize(IStorageComparison dataComparison, IComparisonObject comparisonObject)
		{
			base.Initialize(dataComparison, comparisonObject);
		}
		protected override void BeforeClose()
		{
			// Nothing is written back when the grid was not modified or the dialog was cancelled.
			if (!this.modified || DialogResult == DialogResult.Cancel)
				return;
			// True only when the temporary and original objects are different instances, the grid
			// was modified, and the reset button is disabled.
			bool isCustomMapped = (comparisonObjectTemp != comparisonObjectOriginal) && this.modified && !btReset.Enabled;
			SchemaComparisonObject destinationObject = comparisonObjectOriginal as SchemaComparisonObject;
			// The existing list is cleared in place rather than replaced, so any other holder of
			// that list sees the new pairs as well.
			if (destinationObject.MappedSubObjects == null)
				destinationObject.MappedSubObjects = new List<SchemaComparisonObject>();
			else
				destinationObject.MappedSubObjects.Clear();
			destinationObject.CustomMappedSubObjects = !isCustomMapped;
			for (int i = 0; i < viewColumns.RowCount; i++)
			{
				DataRow row = viewColumns.GetDataRow(i);
				// Rows whose target is the None entry make no pair; every other row becomes one
				// source-target column pair.
				if (row[colTarget] != (object)GlossaryRes.None)
				{
					// The rows hold the columns' names; the pair is of the tables' columns of those names.
					IDbColumn source = ((IDbTable)destinationObject.Source).Columns[(string)row[colSource]];
					IDbColumn target = ((IDbTable)destinationObject.Target).Columns[(string)row[colTarget]];
					SchemaComparisonObject pair = new SchemaComparisonObject((SchemaObjectDefinition)source, (SchemaObjectDefinition)target);
					destinationObject.MappedSubObjects.Add(pair);
				}
			}
			// An empty result is stored as null, so null, not an empty list, marks a table with no
			// mapped columns.
			if (destinationObject.MappedSubObjects.Count == 0)
				destinationObject.MappedSubObjects = null;
		}
		/// <summary>
		/// Adds one grid row holding the include state, the source name, the target name and the
		/// source column's position. A row without a target shows None and an undetermined include
		/// state. When removeFromUnmapped is set, both names are removed from the free-column
		/// lists.
		/// </summary>
		private void AddColumnRow(IComparisonObject comparisonObject, bool removeFromUnmapped)
		{
			string sourceColumn = comparisonObject.Source.Name;
			// Position of the source column among the source table's columns, or -1 when it is
			// absent; for columns Id, Name, Price and source Name it is 1.
			int columnIndex = (comparisonObjectTemp.Source as IDbTable).Columns.Select(c => c.Name).ToList().IndexOf(sourceColumn);
			string targetColumn = comparisonObject.Target?.Name;
			if (targetColumn != null)
			{
				this.dtColumns.Rows.Add(new object[] {
					new IncludeNulableInfo((bool?)true),
					sourceColumn,
					targetColumn,
					columnIndex
				});
				// The target's drop-down item gets the image that GetCompatibilityImage picks for
				// this pair.
				ImageComboBoxItem targetItem = repositoryItemTarget.Items.GetItem(targetColumn);
				if (targetItem != null)
					targetItem.ImageIndex =
						ServiceManager.Images.GetImageIndex(GetCompatibilityImage(sourceColumn, targetColumn), SkinColors.All);
			}
			else
				this.dtColumns.Rows.Add(new object[] {
					new IncludeNulableInfo(null),
					sourceColumn,
					GlossaryRes.None,
					columnIndex
				});
			if (!removeFromUnmapped) return;
			int index = sourceUnMappedColumns.IndexOf(sourceColumn);
			if (index >= 0)
			{
				this.sourceUnMappedColumns.RemoveAt(index);
			}
			index = targetUnMappedColumns.IndexOf(targetColumn);
			if (index >= 0)
			{
				this.targetUnMappedColumns.RemoveAt(index);
			}
		}
		/// <summary>
		/// Does nothing when there is no working object. The focused row is remembered and focused
		/// again after the table is rebuilt.
		/// </summary>
		protected override void FillColumnsGrid()
		{
			if (this.comparisonObjectTemp == null)
				return;
			int focusedColumnsRow = 0;
			SchemaComparisonObject schemaComparedColumn = this.comparisonObjectTemp as SchemaComparisonObject;
			if (viewColumns.IsDataRow(viewColumns.FocusedRowHandle))
			{
				focusedColumnsRow = viewColumns.FocusedRowHandle;
			}
			// The target drop-down always starts with the None item, followed by one item per
			// target column, each showing the incompatible image at first.
			repositoryItemTarget.Items.Clear();
			repositoryItemTarget.Items.Add(DatabaseComparisonCustomColumnMappingForm.CreateNoneItem());
			repositoryItemSource.Items.Clear();
			// Every column starts as free; mapped pairs then remove their names from these lists.
			sourceUnMappedColumns = new List<string>(((IDbTable)schemaComparedColumn.Source).Columns.Count);
			targetUnMappedColumns = new List<string>(((IDbTable)schemaComparedColumn.Target).Columns.Count);
			foreach (IDbColumn c in ((IDbTable)schemaComparedColumn.Source).Columns)
			{
				this.sourceUnMappedColumns.Add(c.Name);
				repositoryItemSource.Items.Add
					(CreateColumnItem(c.Name, null, true));
			}
			foreach (IDbColumn c in ((IDbTable)schemaComparedColumn.Target).Columns)
			{
				this.targetUnMappedColumns.Add(c.Name);
				ImageComboBoxItem item = CreateColumnItem(null, c.Name, false);
				item.ImageIndex = ServiceManager.Images.GetImageIndex(IncompatibleImage);
				repositoryItemTarget.Items.Add(item);
			}
			viewColumns.BeginUpdate();
			try
			{
				this.dtColumns.Clear();
				if (schemaComparedColumn.MappedSubObjects != null)
				{
					for (int i = 0; i < schemaComparedColumn.MappedSubObjects.Count; i++)
					{
						// Mapped pairs are added first and take their columns out of the free
						// lists, so the loop below adds only source columns with no stored
						// mapping.
						AddColumnRow(schemaComparedColumn.MappedSubObjects[i], true);
					}
				}
				// AddColumnRow gets false here because removing from sourceUnMappedColumns while
				// this foreach enumerates it would throw.
				foreach (string c in sourceUnMappedColumns)
				{
					SchemaComparisonObject cs = new SchemaComparisonObject((SchemaObjectDefinition)((IDbTable)schemaComparedColumn.Source).Columns[c], null);
					AddColumnRow(cs, false);
				}
				// AcceptChanges leaves the rebuilt rows in the Unchanged state, so they are not
				// reported as added rows.
				this.dtColumns.AcceptChanges();
				viewColumns.FocusedRowHandle = focusedColumnsRow;
				viewColumns.SelectRow(focusedColumnsRow);
			}
			finally
			{
				viewColumns.EndUpdate();
				// The check column is attached in the finally block, after EndUpdate, so it is set
				// even if filling the grid throws.
				viewColumns.AddCheckColumn(viewColumns.Columns[0]);
			}
			base.FillColumnsGrid();
		}
		/// <summary>
		/// Any column of a table can be changed into another (its values converted by the server): a pair is
		/// compatible unless the container's types compatibility says the values do not convert or change.
		/// </summary>
		protected override int GetCompatibilityImage(string source, string target)
		{
			if (target == null)
				return UnmappedImage;
			return IsColumnsCompatible(source, target) ? CompatibleImage : IncompatibleImage;
		}

		/// <summary>
		/// Returns the unmapped message for a null target; otherwise returns the compatible message
		/// formatted with both names.
		/// </summary>
		protected override string GetCompatibilityMessage(string source, string target)
		{
			if (target == null)
				return string.Format(DbResources.ComparisonColumnUnmapped, source);
			return string.Format(DbResources.ComparisonColumnCompatible, source, target);
		}

		/// <summary>
		/// Hooks the target editor's value change to the handler once the base has built the form's
		/// controls.
		/// </summary>
		protected override void InitializeComponent()
		{
			base.InitializeComponent();
			this.repositoryItemTarget.EditValueChanged += new System.EventHandler(this.RepositoryItemTarget_EditValueChanged);
		}
		/// <summary>
		/// Keeps the free target list, the options exclusions and the row's include state in step
		/// when a new target is chosen in the focused row.
		/// </summary>
		private void RepositoryItemTarget_EditValueChanged(object sender, System.EventArgs e)
		{
			ImageComboBoxEdit edit = (ImageComboBoxEdit)sender;
			DataRow row = viewColumns.GetDataRow(viewColumns.FocusedRowHandle);
			IncludeNulableInfo info = (IncludeNulableInfo)row[colInclude];
			string source = (string)row[colSource];
			string target = null;
			// The row still holds the previous target here, because the editor's value reaches the
			// row only through PostEditor at the end. A previous real target goes back to the
			// front of the free list.
			if (row[colTarget] != (object)GlossaryRes.None)
			{
				targetUnMappedColumns.Insert(0, (string)row[colTarget]);
			}
			if (edit.EditValue != (object)GlossaryRes.None)
			{
				target = (string)edit.EditValue;
				targetUnMappedColumns.Remove(target);
				// Mapping a source column to a target removes that column's entry from the columns
				// excluded by options.
				if (this.excludedByOptionsColumnsTemp != null && this.excludedByOptionsColumnsTemp.ContainsKey(source))
					this.excludedByOptionsColumnsTemp.Remove(source);
				ImageComboBoxItem targetItem = repositoryItemTarget.Items.GetItem(target);
				if (targetItem != null)
					targetItem.ImageIndex = ServiceManager.Images.GetImageIndex(GetCompatibilityImage(source, target), SkinColors.All);
				// A compatible pair is included; an incompatible pair is left undetermined (null)
				// rather than excluded.
				info.Included = IsColumnsCompatible(source, target) ? (bool?)true : null;
			}
			else
			{
				info.Included = null;
				string message;
				if (this.excludedByOptionsColumnsTemp != null && this.excludedByOptionsColumnsTemp.TryGetValue(source, out message))
					this.excludedByOptionsColumnsTemp[source] = message;
			}
			UpdateDetails(source, target);
			// Posting writes the chosen target into the row, and then the check states are
			// refreshed from the include column.
			viewColumns.PostEditor();
			viewColumns.UpdateCheckStates(viewColumns.Columns[colInclude]);
		}
	}
}

using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using Devart.Shell;
using Devart.Shell.Core.Interfaces.Services.Command;
using Devart.SytaTor;
using Devart.SytaTor.Compare;
using Devart.SytaTor.Compare.Model;
using Devart.SytaTor.Common.MySql;
using Devart.SytaTor.Compare.Report;
using Xunit;

namespace BackEnd.Tests
{
	/// <summary>
	/// The MySQL schema comparison document as the shell opens a .scomp file (SchemaComparer on): after comparing two
	/// MariaDB databases its grid shows each state, an object's Operation cell offers what the object allows and keeps the
	/// pick the script follows, its group commands group the grid, its objects filter marks what it leaves out, and its
	/// report command writes the HTML report; then the rules its objects filter rests on.
	/// </summary>
	public class CompareDocumentTests
	{
		private const string Db = "backend_cmpdoc";

		private static string ConnectionString
		{
			get { return Environment.GetEnvironmentVariable("BACKEND_TEST_MYSQL"); }
		}

		private static void Pump(Func<bool> done, Func<string> state = null)
		{
			DateTime until = DateTime.Now.AddSeconds(30);
			while (!done() && DateTime.Now < until)
			{
				Application.DoEvents();
				System.Threading.Thread.Sleep(20);
			}
			Assert.True(done(), "Timed out. " + state?.Invoke());
		}

		[Fact]
		public void ScompDocumentShowsEachStateGroupsFiltersAndWritesItsReport()
		{
			if (ConnectionString == null)
				return;
			StudioHost.Run("Ent", shell =>
			{
				Messages messages = new Messages();
				ServiceManager.Container.RegisterInstance<IMessageService>(messages);
				IDataConnection connection = ServiceManager.GetService<IDataConnectionService>().CreateConnection(Devart.SytaTor.Constants.MySqlProviderId, ConnectionString);
				IIocContainer container = ServiceManager.GetContainer(Devart.SytaTor.Constants.MySqlProviderId).Resolve<IComparisonService>().Container;
				string source = Db + "_src", target = Db + "_tgt";
				string file = Path.Combine(Path.GetTempPath(), "backend_cmpdoc_" + Guid.NewGuid().ToString("N") + ".scomp");
				string report = Path.Combine(Path.GetTempPath(), "backend_cmpdoc_report_" + Guid.NewGuid().ToString("N"));
				foreach (string statement in new[]
				{
					"DROP DATABASE IF EXISTS " + source, "DROP DATABASE IF EXISTS " + target, "CREATE DATABASE " + source, "CREATE DATABASE " + target,
					"CREATE TABLE " + source + ".added (id INT PRIMARY KEY)",
					"CREATE TABLE " + source + ".changed (id INT PRIMARY KEY, amount BIGINT NOT NULL)",
					"CREATE TABLE " + target + ".changed (id INT PRIMARY KEY, amount INT NOT NULL)",
					"CREATE TABLE " + target + ".dropped (id INT PRIMARY KEY)",
				})
					QueryHelper.ExecuteNonQuery(connection.ConnectionSupport, statement, null);
				ComparisonDocument<SchemaComparisonObject> document = null;
				try
				{
					ISchemaComparison saved = container.Resolve<ISchemaComparison>();
					saved.SourceProvider = MetadataProviderFactory.CreateDatabaseProvider(container, connection, source);
					saved.TargetProvider = MetadataProviderFactory.CreateDatabaseProvider(container, connection, target);
					saved.Options.SetValue("CompareEvents", false);
					using (XmlWriter writer = XmlWriter.Create(file))
						saved.SaveToXml(writer);

					// The document reads its file once it is active, then shows its comparison wizard; the wizard's
					// Finish compares and closes it.
					using (Timer user = new Timer { Interval = 50 })
					{
						user.Tick += (sender, e) =>
						{
							Devart.Shell.Wizards.WizardForm wizard = Application.OpenForms.OfType<Devart.Shell.Wizards.WizardForm>().LastOrDefault();
							if (wizard == null)
								return;
							user.Stop();
							((Button)wizard.Controls.Find("btnFinish", true).Single()).PerformClick();
						};
						user.Start();
						Assert.True(shell.OpenFile(file, null));
						document = (ComparisonDocument<SchemaComparisonObject>)ServiceManager.Documents.FindDocument(file);
						Pump(() => document.Comparison != null && document.Comparison.Result != null && !document.Comparison.IsRunning,
							() => "comparison " + (document.Comparison == null ? "none" : "result " + (document.Comparison.Result != null) + ", running " + document.Comparison.IsRunning) + "; forms: " + string.Join(", ", Application.OpenForms.Cast<Form>().Select(f => f.GetType().Name)) + "; messages: " + string.Join(" / ", messages.Shown));
					}
					Assert.Empty(Application.OpenForms.OfType<Devart.Shell.Wizards.WizardForm>());
					Control control = document.ComparisonControl;
					Assert.IsType<MySqlSchemaComparisonControl>(control);
					DevExpress.XtraGrid.GridControl grid = control.Controls.Find("grid", true).OfType<DevExpress.XtraGrid.GridControl>().FirstOrDefault()
						?? FindAll<DevExpress.XtraGrid.GridControl>(control).First();
					DataTable rows = null;
					Pump(() => !document.Comparison.IsRunning && (rows = grid.DataSource as DataTable) != null && rows.Rows.Count >= 3);
					Dictionary<string, string> states = rows.Rows.Cast<DataRow>().ToDictionary(r => (string)r["SourceObject"] + "|" + (string)r["TargetObject"], r => (string)r["Status"]);
					Assert.Equal(CompareSR.OnlySource, states["added|"]);
					Assert.Equal(GlossaryRes.Different, states["changed|changed"]);
					Assert.Equal(CompareSR.OnlyTarget, states["|dropped"]);

					// The filter box above the results leaves the rows whose text holds its text and counts them; emptied, it shows all.
					Devart.Shell.Controls.FilterEdit find = FindAll<Devart.Shell.Controls.FilterEdit>(control).Single();
					find.Text = "dropp";
					Assert.Equal(new[] { "dropped" }, grid.Rows.Cast<DataGridViewRow>().Select(r => ((DataRowView)r.DataBoundItem)["TargetObject"]));
					Assert.Equal("1/3", FindAll<Label>(find).Single().Text);
					// A click on the Include box of the one row the filter shows leaves that object out, no other.
					StudioHost.Click(grid.Rows[0].Cells.Cast<DataGridViewCell>().Single(c => ((DevExpress.XtraGrid.Columns.GridColumn)c.OwningColumn.Tag).FieldName == "Include"));
					Pump(() => document.Comparison.Result.ComparisonObjects.Any(o => !o.IncludeInScript));
					Assert.Equal(new[] { "dropped" }, document.Comparison.Result.ComparisonObjects.Where(o => !o.IncludeInScript).Select(o => o.Name));
					StudioHost.Click(grid.Rows[0].Cells.Cast<DataGridViewCell>().Single(c => ((DevExpress.XtraGrid.Columns.GridColumn)c.OwningColumn.Tag).FieldName == "Include"));
					Pump(() => document.Comparison.Result.ComparisonObjects.All(o => o.IncludeInScript));
					find.Text = string.Empty;
					Assert.Equal(3, grid.Rows.Count);
					// The row the filter left focused keeps the focus (and its details) when every row shows again.
					DevExpress.XtraGrid.Views.Grid.GridView results = (DevExpress.XtraGrid.Views.Grid.GridView)grid.MainView;
					Assert.Equal("dropped", results.GetDataRow(results.FocusedRowHandle)["TargetObject"]);

					// Compare > Script Preview, with the differing table's row clicked, shows the script that synchronizes it.
					StudioHost.Click(grid.Rows.Cast<DataGridViewRow>().Single(r => Equals(((DataRowView)r.DataBoundItem)["TargetObject"], "changed")).Cells[1]);
					Assert.Equal(CommandStatus.Handled, ServiceManager.Commands.InvokeCommand(ServiceManager.Commands.FindCommand("ScriptPreview", "DocumentCompare"), null));
					ITextEditor preview = FindAll<Control>(ServiceManager.Windows.FindToolWindow(ToolWindows.ScriptPreview).HostedControl).OfType<ITextEditor>().Single();
					Pump(() => preview.Text.Contains("ALTER TABLE"), () => "preview: " + preview.Text);
					Assert.Contains("changed", preview.Text);
					ServiceManager.Windows.FindToolWindow(ToolWindows.ScriptPreview).Close();

					// Grouping follows the group commands; the comparison keeps the choice.
					SchemaComparison comparison = (SchemaComparison)document.Comparison;
					foreach (KeyValuePair<string, string> group in new Dictionary<string, string> { { "ComparisonGroupByType", "ObjectType" }, { "ComparisonGroupByStatus", "Status" }, { "ComparisonGroupByNoGroup", "" } })
					{
						Assert.Equal(CommandStatus.Handled, ServiceManager.Commands.InvokeCommand(ServiceManager.Commands.FindCommand(group.Key, "DocumentCompare"), null));
						Assert.Equal(group.Value, comparison.CurrentGroupType);
						DevExpress.XtraGrid.Views.Grid.GridView view = (DevExpress.XtraGrid.Views.Grid.GridView)grid.MainView;
						Assert.Equal(group.Value, view.GroupedColumns.Count == 0 ? "" : view.GroupedColumns[0].FieldName);
					}

					// The objects filter marks what it leaves out, by the grid's columns, until it is reset.
					comparison.ObjectsFilter = new FiltersCollection { Row(FiltersCollection.AllObjectTypes, null, false, "[TargetObject] = 'dropped'"), Row("Table", true, true, string.Empty) };
					comparison.ApplyObjectsFilter();
					Assert.Equal(new[] { "dropped" }, comparison.Result.ComparisonObjects.OfType<SchemaComparisonObject>().Where(o => o.ExcludedByFilter).Select(o => o.Name));
					comparison.ResetObjectsFilter();
					Assert.DoesNotContain(comparison.Result.ComparisonObjects.OfType<SchemaComparisonObject>(), o => o.ExcludedByFilter);
					comparison.ObjectsFilter = null;

					// The objects filter bar (Compare > Objects Filter toggles it): the "v" of its box of recent filters opens
					// their list.
					DevExpress.XtraEditors.LookUpEdit recent = (DevExpress.XtraEditors.LookUpEdit)control.Controls.Find("cbMruFilters", true).Single();
					if (!recent.Visible)
						Assert.Equal(CommandStatus.Handled, ServiceManager.Commands.InvokeCommand(ServiceManager.Commands.FindCommand("ObjectsFilter", "DocumentCompare"), null));
					Assert.True(recent.Visible);
					FindAll<Button>(recent).Single(b => b.Text == "v").PerformClick();
					Assert.True(recent.IsPopupOpen);
					Assert.Equal(recent.Properties.Rows.Cast<object>(), FindAll<ListBox>(((DevExpress.Utils.Win.IPopupControl)recent).PopupWindow).Single().Items.Cast<object>());
					recent.CancelPopup();

					// A click on a type's box in the bar leaves that type's objects out of the results (an unsaved custom filter); the
					// bar's Save names that filter in its file dialog and the recent filters offer it; a second click takes them in
					// again and marks the saved filter changed ("*"), a third leaves them out as saved; with Nothing excluded chosen
					// again, Load brings it back; Delete drops its file and entry.
					DevExpress.XtraGrid.GridControl types = FindAll<DevExpress.XtraGrid.GridControl>(control).Single(g => g.Name == "gridControl");
					// The bar offers the types the file's options compare (no events).
					Assert.DoesNotContain("Event", types.Rows.Cast<DataGridViewRow>().Select(r => ((FilterViewModel)r.DataBoundItem).Name.ObjectName));
					Func<DataGridViewCell> tables = () => types.Rows.Cast<DataGridViewRow>().Single(r => ((FilterViewModel)r.DataBoundItem).Name.ObjectName == "Table").Cells.Cast<DataGridViewCell>().Single(c => ((DevExpress.XtraGrid.Columns.GridColumn)c.OwningColumn.Tag).FieldName == "Checked");
					string filterFile = Path.Combine(Path.GetTempPath(), "backend_cmpdoc_" + Guid.NewGuid().ToString("N") + ".scflt");
					try
					{
						ToolStrip bar = FindAll<ToolStrip>(control).Single(s => s.Items.ContainsKey("btLoad"));
						StudioHost.Click(tables());
						Pump(() => grid.Rows.Count == 0, () => grid.Rows.Count + " rows");
						Assert.Equal(CompareSR.ObjectsFilterCustomUnsaved, recent.Text);
						// "All object types" shows grey while some types are left out.
						Assert.Equal(CheckState.Indeterminate, types.Rows[0].Cells.Cast<DataGridViewCell>().Single(c => ((DevExpress.XtraGrid.Columns.GridColumn)c.OwningColumn.Tag).FieldName == "Checked").Value);
						AnswerFileDialog("Save As", filterFile, () => ((ToolStripSplitButton)bar.Items["btSave"]).PerformButtonClick());
						Assert.True(File.Exists(filterFile));
						Assert.Contains(filterFile, recent.Properties.Rows.Cast<object>());
						StudioHost.Click(tables());
						Pump(() => grid.Rows.Count == 3, () => grid.Rows.Count + " rows");
						Assert.Equal(Path.GetFileNameWithoutExtension(filterFile) + "*", recent.Text);
						StudioHost.Click(tables());
						Pump(() => grid.Rows.Count == 0, () => recent.Text);
						Assert.Equal(Path.GetFileNameWithoutExtension(filterFile), recent.Text);
						recent.EditValue = CompareSR.ObjectFilterNothingExcluded;
						Pump(() => grid.Rows.Count == 3);
						AnswerFileDialog("Open", filterFile, () => bar.Items["btLoad"].PerformClick());
						Assert.Equal(filterFile, recent.EditValue);
						Pump(() => grid.Rows.Count == 0);
						bar.Items["btDelete"].PerformClick();
						Assert.False(File.Exists(filterFile));
						Assert.DoesNotContain(filterFile, recent.Properties.Rows.Cast<object>());
						Pump(() => grid.Rows.Count == 3);
					}
					finally
					{
						File.Delete(filterFile);
					}

					// The report command asks for the report in its dialog; Generate there writes it.
					ICommand command = ServiceManager.Commands.FindCommand("GenerateComparisonReport", "DocumentCompare");
					Exception failure = null;
					using (Timer user = new Timer { Interval = 50 })
					{
						user.Tick += (sender, e) =>
						{
							SchemaComparisonReportForm form = Application.OpenForms.OfType<SchemaComparisonReportForm>().FirstOrDefault();
							if (form == null)
								return;
							user.Stop();
							try
							{
								Assert.Equal(ReportType.Html, form.ReportType);
								// The file's browse button is tall enough to show its "...".
								Button browse = (Button)form.Controls.Find("btBrowse", true).Single();
								Assert.True(browse.Height >= browse.PreferredSize.Height, browse.Height + " < " + browse.PreferredSize.Height);
								form.Controls.Find("edPath", true).Single().Text = report;
								((Button)form.Controls.Find("btnGenerate", true).Single()).PerformClick();
							}
							catch (Exception exception)
							{
								failure = exception;
								form.Close();
							}
						};
						user.Start();
						Assert.Equal(CommandStatus.Handled, ServiceManager.Commands.InvokeCommand(command, null));
					}
					Assert.True(failure == null, failure?.ToString());
					string html = File.ReadAllText(report + ".html");
					Assert.Contains("<td>Table</td><td>added</td><td>" + CompareSR.OnlySource + "</td>", html);
					Assert.Contains("<td>Table</td><td>changed</td><td>Different</td>", html);
					Assert.Contains("<td>Table</td><td>dropped</td><td>" + CompareSR.OnlyTarget + "</td>", html);
					Assert.Contains(CompareSR.ComparisonReportGenerateSuccess, messages.Shown);

					// Saved by the document, the file opens again on the same two databases.
					File.Delete(file);
					document.Save(file, 0, false);
					ISchemaComparison reopened = container.Resolve<ISchemaComparison>();
					using (XmlReader reader = XmlReader.Create(file))
						reopened.LoadFromXml(reader);
					Assert.Equal(new[] { source, target }, new[] { reopened.SourceProvider.SchemaName, reopened.TargetProvider.SchemaName });

					// A click on a row's Include box leaves its object out of the script (the box shows it cleared); a second click takes it in again.
					SchemaComparisonObject dropped = comparison.Result.ComparisonObjects.OfType<SchemaComparisonObject>().Single(o => o.Name == "dropped");
					Func<DataGridViewCell> box = () => grid.Rows.Cast<DataGridViewRow>().Single(r => Equals(((DataRowView)r.DataBoundItem)["TargetObject"], "dropped")).Cells.Cast<DataGridViewCell>().Single(c => ((DevExpress.XtraGrid.Columns.GridColumn)c.OwningColumn.Tag).FieldName == "Include");
					Assert.Equal(CheckState.Checked, box().Value);
					StudioHost.Click(box());
					Pump(() => !dropped.IncludeInScript);
					Assert.Equal(CheckState.Unchecked, box().Value);

					// A click on the Operation cell of the table only in the source lists the operations it allows; None picked
					// there stays in the cell and leaves the table out of the script.
					SchemaComparisonObject added = comparison.Result.ComparisonObjects.OfType<SchemaComparisonObject>().Single(o => o.Name == "added");
					Func<DataGridViewCell> operation = () => grid.Rows.Cast<DataGridViewRow>().Single(r => Equals(((DataRowView)r.DataBoundItem)["SourceObject"], "added")).Cells.Cast<DataGridViewCell>().Single(c => ((DevExpress.XtraGrid.Columns.GridColumn)c.OwningColumn.Tag).FieldName == "Operation");
					Action<int> pick = index =>
					{
						StudioHost.Click(operation());
						DevExpress.XtraEditors.ImageComboBoxEdit edit = null;
						Pump(() => (edit = FindAll<DevExpress.XtraEditors.ImageComboBoxEdit>(grid).FirstOrDefault()) != null);
						Assert.Equal(new[] { SyncActions.Nothing, SyncActions.Create }.Select(CompareUtils.GetOperationName), edit.Properties.Items.Select(i => (string)i.Value));
						edit.ComboBox.SelectedIndex = index;
					};
					pick(0);
					Pump(() => !added.IncludeInScript && added.Operation == SyncActions.Nothing);
					Assert.Equal(CompareUtils.GetOperationName(SyncActions.Nothing), ((DataRowView)operation().OwningRow.DataBoundItem)["Operation"]);

					// Synchronize, opened in the internal editor, shows the script in a SQL document on the target.
					using (Timer user = new Timer { Interval = 50 })
					{
						user.Tick += (sender, e) =>
						{
							Devart.Shell.Wizards.WizardForm wizard = Application.OpenForms.OfType<Devart.Shell.Wizards.WizardForm>().LastOrDefault();
							if (wizard == null)
								return;
							user.Stop();
							((DevExpress.XtraEditors.CheckEdit)wizard.Controls.Find("rbOpenScriptInEditor", true).Single()).Checked = true;
							((Button)wizard.Controls.Find("btnFinish", true).Single()).PerformClick();
						};
						user.Start();
						Assert.Equal(CommandStatus.Handled, ServiceManager.Commands.InvokeCommand(ServiceManager.Commands.FindCommand("Synchronize", "DocumentCompare"), null));
					}
					ISqlDocument script = null;
					Pump(() => (script = ServiceManager.Documents.OfType<ISqlDocument>().FirstOrDefault()) != null, () => string.Join(" / ", messages.Shown));
					Assert.Contains("ALTER TABLE", ((Devart.Shell.Common.Document.ITextDocument)script).Text);
					Assert.DoesNotContain("CREATE TABLE", ((Devart.Shell.Common.Document.ITextDocument)script).Text);
					Assert.DoesNotContain("DROP TABLE", ((Devart.Shell.Common.Document.ITextDocument)script).Text);
					Assert.Equal(target, script.DatabaseName);
					Assert.NotNull(script.ConnectionSupport);
					ServiceManager.Documents.CloseDocuments(new IDocument[] { script }, SaveOptions.NoSave);
					ServiceManager.Documents.ActiveDocument = document;
					StudioHost.Click(box());
					Pump(() => dropped.IncludeInScript);
					// Cleared by a click, then taken in by Compare > Include Selected, it gets its Drop back.
					StudioHost.Click(box());
					Pump(() => !dropped.IncludeInScript);
					Assert.Equal(CommandStatus.Handled, ServiceManager.Commands.InvokeCommand(ServiceManager.Commands.FindCommand("IncludeSelected", "DocumentCompare"), null));
					Assert.True(dropped.IncludeInScript);
					Assert.Equal(SyncActions.Drop, dropped.Operation);
					pick(1);
					Pump(() => added.IncludeInScript && added.Operation == SyncActions.Create);

					// Synchronize, run on the target through its wizard, leaves every object equal once the document compares again.
					using (Timer user = new Timer { Interval = 50 })
					{
						user.Tick += (sender, e) =>
						{
							Devart.Shell.Wizards.WizardForm wizard = Application.OpenForms.OfType<Devart.Shell.Wizards.WizardForm>().LastOrDefault();
							if (wizard == null)
								return;
							user.Stop();
							((DevExpress.XtraEditors.CheckEdit)wizard.Controls.Find("rbExecuteToDatabase", true).Single()).Checked = true;
							((Button)wizard.Controls.Find("btnFinish", true).Single()).PerformClick();
						};
						user.Start();
						Assert.Equal(CommandStatus.Handled, ServiceManager.Commands.InvokeCommand(ServiceManager.Commands.FindCommand("Synchronize", "DocumentCompare"), null));
					}
					Pump(() => document.Synchronization.IsDone && !document.Comparison.IsRunning && document.Comparison.Result.ComparisonObjects.All(o => o.State == ComparisonState.Equal), () => string.Join(" / ", messages.Shown));
				}
				finally
				{
					// The document's window (the wizard's Finish made it) goes with it.
					if (document != null)
						ServiceManager.Documents.CloseDocuments(new IDocument[] { document }, SaveOptions.NoSave);
					QueryHelper.ExecuteNonQuery(connection.ConnectionSupport, "DROP DATABASE IF EXISTS " + source, null);
					QueryHelper.ExecuteNonQuery(connection.ConnectionSupport, "DROP DATABASE IF EXISTS " + target, null);
					File.Delete(file);
					File.Delete(report + ".html");
				}
			});
		}

		/// <summary>
		/// A .scomp of two databases on one connection that opens on the source database, reopened: its wizard shows
		/// both databases with Compare on, and the document is not marked modified meanwhile.
		/// </summary>
		[Fact]
		public void ReopenedScompOnOneConnectionKeepsBothDatabasesInItsWizard()
		{
			if (ConnectionString == null)
				return;
			StudioHost.Run("Ent", shell =>
			{
				ServiceManager.Container.RegisterInstance<IMessageService>(new Messages());
				IDataConnectionService connections = ServiceManager.GetService<IDataConnectionService>();
				IIocContainer container = ServiceManager.GetContainer(Devart.SytaTor.Constants.MySqlProviderId).Resolve<IComparisonService>().Container;
				string source = Db + "_a", target = Db + "_b";
				string file = Path.Combine(Path.GetTempPath(), "backend_cmpdoc_" + Guid.NewGuid().ToString("N") + ".scomp");
				IDataConnection setup = connections.CreateConnection(Devart.SytaTor.Constants.MySqlProviderId, ConnectionString);
				foreach (string name in new[] { source, target })
					QueryHelper.ExecuteNonQuery(setup.ConnectionSupport, "CREATE DATABASE IF NOT EXISTS " + name, null);
				connections.RemoveConnection(setup);
				IDataConnection connection = connections.CreateConnection(Devart.SytaTor.Constants.MySqlProviderId, ConnectionString + ";Database=" + source);
				IDocument document = null;
				try
				{
					ISchemaComparison saved = container.Resolve<ISchemaComparison>();
					saved.SourceProvider = MetadataProviderFactory.CreateDatabaseProvider(container, connection, source);
					saved.TargetProvider = MetadataProviderFactory.CreateDatabaseProvider(container, connection, target);
					using (XmlWriter writer = XmlWriter.Create(file))
						saved.SaveToXml(writer);
					object[] shown = null;
					using (Timer user = new Timer { Interval = 50 })
					{
						user.Tick += (sender, e) =>
						{
							Devart.Shell.Wizards.WizardForm wizard = Application.OpenForms.OfType<Devart.Shell.Wizards.WizardForm>().LastOrDefault();
							if (!(wizard?.Page is Devart.SytaTor.Compare.Wizards.SchemaComparisonSourceTargetPage page))
								return;
							user.Stop();
							shown = new[] { page.SourceTargetControl.SourceDestination.GetProperty(Devart.SytaTor.Controls.DestinationProperty.SchemaName),
								page.SourceTargetControl.TargetDestination.GetProperty(Devart.SytaTor.Controls.DestinationProperty.SchemaName),
								((Button)wizard.Controls.Find("btnFinish", true).Single()).Enabled, ServiceManager.Documents.FindDocument(file).Modified };
							((Button)wizard.Controls.Find("btnCancel", true).Single()).PerformClick();
						};
						user.Start();
						Assert.True(shell.OpenFile(file, null));
						document = ServiceManager.Documents.FindDocument(file);
						Pump(() => shown != null && !Application.OpenForms.OfType<Devart.Shell.Wizards.WizardForm>().Any());
					}
					Assert.Equal(new object[] { source, target, true, false }, shown);
				}
				finally
				{
					if (document != null)
						ServiceManager.Documents.CloseDocuments(new IDocument[] { document }, SaveOptions.NoSave);
					foreach (string name in new[] { source, target })
						QueryHelper.ExecuteNonQuery(connection.ConnectionSupport, "DROP DATABASE IF EXISTS " + name, null);
					File.Delete(file);
				}
			});
		}

		/// <summary>
		/// A saved .scomp (and .dcomp) opened again, its wizard cancelled before any compare: the main window's Compare menu
		/// opens with Synchronize disabled (no result yet), and its Refresh compares; the header then follows a changed side.
		/// </summary>
		[Fact]
		public void ReopenedComparisonWithItsWizardCancelledOpensItsCompareMenuAndRefreshCompares()
		{
			if (ConnectionString == null)
				return;
			StudioHost.Run("Ent", shell =>
			{
				IDataConnection connection = ServiceManager.GetService<IDataConnectionService>().CreateConnection(Devart.SytaTor.Constants.MySqlProviderId, ConnectionString);
				IIocContainer container = ServiceManager.GetContainer(Devart.SytaTor.Constants.MySqlProviderId).Resolve<IComparisonService>().Container;
				string source = Db + "_rsrc", target = Db + "_rtgt";
				foreach (string statement in new[] { "DROP DATABASE IF EXISTS " + source, "DROP DATABASE IF EXISTS " + target, "CREATE DATABASE " + source, "CREATE DATABASE " + target,
					"CREATE TABLE " + source + ".items (id INT PRIMARY KEY)", "CREATE TABLE " + target + ".items (id INT PRIMARY KEY)", "INSERT INTO " + source + ".items VALUES (1)" })
					QueryHelper.ExecuteNonQuery(connection.ConnectionSupport, statement, null);
				try
				{
					foreach (IStorageComparison saved in new IStorageComparison[] { container.Resolve<ISchemaComparison>(), container.Resolve<IDataComparison>() })
					{
						string file = Path.Combine(Path.GetTempPath(), "backend_cmpdoc_" + Guid.NewGuid().ToString("N") + (saved is ISchemaComparison ? ".scomp" : ".dcomp"));
						IDocument document = null;
						try
						{
							saved.SourceProvider = MetadataProviderFactory.CreateDatabaseProvider(container, connection, source);
							saved.TargetProvider = MetadataProviderFactory.CreateDatabaseProvider(container, connection, target);
							using (XmlWriter writer = XmlWriter.Create(file))
								saved.SaveToXml(writer);
							using (Timer user = new Timer { Interval = 50 })
							{
								user.Tick += (sender, e) =>
								{
									Devart.Shell.Wizards.WizardForm wizard = Application.OpenForms.OfType<Devart.Shell.Wizards.WizardForm>().LastOrDefault();
									if (wizard == null)
										return;
									user.Stop();
									((Button)wizard.Controls.Find("btnCancel", true).Single()).PerformClick();
								};
								user.Start();
								Assert.True(shell.OpenFile(file, null));
								document = ServiceManager.Documents.FindDocument(file);
								Pump(() => ((IComparisonDocument)document).Comparison != null && !Application.OpenForms.OfType<Devart.Shell.Wizards.WizardForm>().Any());
							}
							IStorageComparison comparison = ((IComparisonDocument)document).Comparison;
							Assert.Null(comparison.Result);
							ToolStripMenuItem compare = shell.MainForm.MainMenuStrip.Items.OfType<ToolStripMenuItem>().Single(item => item.Text == "Compare");
							compare.ShowDropDown();
							Func<string, ToolStripMenuItem> item = name => compare.DropDownItems.OfType<ToolStripMenuItem>().Single(i => i.Text == ServiceManager.Commands.FindCommand(name, "DocumentCompare").Text);
							Assert.False(item("Synchronize").Enabled);
							item("Refresh").PerformClick();
							compare.HideDropDown();
							Pump(() => comparison.Result != null && !comparison.IsRunning);
							Assert.Equal("items", comparison.Result.ComparisonObjects.Single().Name);
							// The compare handed the header its comparison again; a side changed after it still shows there.
							Control view = (Control)(document as ComparisonDocument<SchemaComparisonObject>)?.ComparisonControl ?? ((ComparisonDocument<DataComparisonObject>)document).ComparisonControl;
							comparison.TargetProvider = MetadataProviderFactory.CreateDatabaseProvider(container, connection, source);
							Assert.Equal(source, FindAll<Control>(view).Single(c => c.Name == "lbTargetLine2").Text);
						}
						finally
						{
							if (document != null)
								ServiceManager.Documents.CloseDocuments(new IDocument[] { document }, SaveOptions.NoSave);
							File.Delete(file);
						}
					}
				}
				finally
				{
					QueryHelper.ExecuteNonQuery(connection.ConnectionSupport, "DROP DATABASE IF EXISTS " + source, null);
					QueryHelper.ExecuteNonQuery(connection.ConnectionSupport, "DROP DATABASE IF EXISTS " + target, null);
				}
			});
		}

		private static IEnumerable<T> FindAll<T>(Control parent) where T : Control
		{
			foreach (Control child in parent.Controls)
			{
				if (child is T found)
					yield return found;
				foreach (T inner in FindAll<T>(child))
					yield return inner;
			}
		}

		/// <summary>Runs open, answering the file dialog it shows (of that title) with the file, as a user types its name and presses Save or Open.</summary>
		private static void AnswerFileDialog(string title, string file, Action open)
		{
			using (Timer user = new Timer { Interval = 50 })
			{
				user.Tick += (sender, e) =>
				{
					Form dialog = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Text == title);
					if (dialog == null)
						return;
					user.Stop();
					FindAll<ComboBox>(dialog).Single(c => c.GetType() == typeof(ComboBox) && c.DropDownStyle == ComboBoxStyle.DropDown).Text = file;
					FindAll<Button>(dialog).Single(b => b.Text == title.Split(' ')[0]).PerformClick();
				};
				user.Start();
				open();
			}
		}

		private static FilterViewModel Row(string type, bool? isChecked, bool include, string rule)
		{
			return new FilterViewModel { Name = new FilterImagedValue(type), Checked = isChecked, Include = include, Filter = rule };
		}

		private static DataTable Objects(params string[][] rows)
		{
			DataTable table = new DataTable();
			foreach (string column in new[] { "ObjectType", "SourceObject", "TargetObject" })
				table.Columns.Add(column, typeof(string));
			foreach (string[] row in rows)
				table.Rows.Add(row[0], row[1], row[2]);
			return table;
		}

		[Fact]
		public void ObjectsFilterKeepsWhatItsRowsSay()
		{
			FiltersCollection filters = new FiltersCollection { Name = "Custom*" };
			filters.Add(Row(FiltersCollection.AllObjectTypes, null, false, "[SourceObject] LIKE 'bak_%'"));
			filters.Add(Row("Table", true, false, "[TargetObject] LIKE 'tmp%'"));
			filters.Add(Row("View", false, true, string.Empty));
			filters.Add(Row("Procedure", null, true, "[SourceObject] = 'keep'"));
			filters.Add(Row("Function", true, true, string.Empty));

			Assert.Equal("NOT ([SourceObject] LIKE 'bak_%') AND ([ObjectType] <> 'Table' OR NOT ([TargetObject] LIKE 'tmp%')) AND [ObjectType] <> 'View'"
				+ " AND ([ObjectType] <> 'Procedure' OR ([SourceObject] = 'keep'))", filters.Filter);

			DataTable table = Objects(
				new[] { "Table", "orders", "orders" }, new[] { "Table", "", "tmp_orders" }, new[] { "Table", "bak_orders", "" },
				new[] { "View", "names", "names" }, new[] { "Procedure", "keep", "" }, new[] { "Procedure", "drop_me", "drop_me" },
				new[] { "Function", "twice", "" }, new[] { "Event", "nightly", "nightly" });
			IEnumerable<string> kept = filters.Select(table).Select(r => (string)r["ObjectType"] + " " + r["SourceObject"] + r["TargetObject"]).OrderBy(s => s);
			Assert.Equal(new[] { "Event nightlynightly", "Function twice", "Procedure keep", "Table ordersorders" }, kept);

			// All rows checked and without rules: nothing is left out, and the grid gets no filter.
			FiltersCollection nothing = new FiltersCollection { Row(FiltersCollection.AllObjectTypes, true, true, string.Empty), Row("Table", true, true, null) };
			Assert.Equal(string.Empty, nothing.Filter);
			Assert.Equal(table.Rows.Count, nothing.Select(table).Count);
		}

		[Fact]
		public void ObjectsFilterFileKeepsItsRows()
		{
			FiltersCollection filters = new FiltersCollection { Name = "Custom*" };
			filters.Add(Row(FiltersCollection.AllObjectTypes, null, true, string.Empty));
			filters.Add(Row("Table", false, true, string.Empty));
			filters.Add(Row("View", null, false, "[SourceObject] LIKE 'v''%'"));
			string file = Path.Combine(Path.GetTempPath(), "backend_cmp_filter_" + Guid.NewGuid().ToString("N") + ".scflt");
			try
			{
				FilterXmlSerializer.Serialize(file, filters);
				FiltersCollection read = FilterXmlSerializer.Deserialize(file);
				Assert.Equal(file, read.Name);
				Assert.True(read.Equals(filters));
				Assert.Equal(filters.Filter, read.Filter);
				read[2].Include = true;
				Assert.False(read.Equals(filters));
			}
			finally
			{
				File.Delete(file);
			}
		}
	}
}

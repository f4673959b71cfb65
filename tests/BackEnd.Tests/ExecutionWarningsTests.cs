using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Devart.Shell;
using Devart.Shell.Common.Category;
using Devart.SytaTor;
using Devart.SytaTor.ExecutionListener;
using Devart.SytaTor.ExecutionListener.Interfaces;
using Xunit;

namespace BackEnd.Tests
{
	/// <summary>
	/// The warnings before a script runs, through the shell: no edition turns on the execution listener's features (they
	/// belong to the window shell, which adds its own features as SytaTorShell does), so the shell here is MainShell with
	/// those features added on top of the edition's.
	/// </summary>
	public class ExecutionWarningsTests
	{
		private static readonly Guid MySqlRulesProvider = new Guid("59F90733-4D68-4FDF-82A7-F0FCBF5460AA");

		private sealed class WarningsShell : Shell2.MainShell
		{
			public WarningsShell ()
				: base(new ShellInitParameters(new Product.ProductInfo()))
			{
			}

			protected override void InitializeFeatures (IFeaturesContainer featuresContainer)
			{
				base.InitializeFeatures(featuresContainer);
				featuresContainer.AddFeature("ExecutionListener");
				featuresContainer.AddFeature("ExecutionWarnings");
				featuresContainer.AddFeature("ExecutionWarningsIgnoreCodeFragments");
				featuresContainer.AddFeature("Autotest");
			}
		}

		/// <summary>
		/// Answers every message with "Don't execute" and keeps the texts.
		/// </summary>
		private sealed class RecordingMessages : IMessageService
		{
			public readonly List<string> Texts = new List<string>();

			public int ShowMessage (IWin32Window owner, string text, string caption, string details, string[] buttons, int defaultButton, int cancelButton, MessageIcon icon, string checkBoxText, ref bool checkBoxValue)
			{
				Texts.Add(text);
				return 0;
			}

			public void ShowError (IWin32Window owner, string text)
			{
				Texts.Add(text);
			}
		}

		private sealed class Categories : ICategoryService, ICategoryProvider
		{
			private readonly List<ICategory> categories = new List<ICategory>();

			public event EventHandler<EventArgs<ICategory>> CategoryAdded;

			public event EventHandler<EventArgs<ICategory>> CategoryRemoved;

			public ICategoryProvider GetCategoryProvider (Guid providerId)
			{
				return this;
			}

			public IEnumerable<ICategory> GetCategories ()
			{
				return categories;
			}

			public void Add (ICategory category)
			{
				categories.Add(category);
				CategoryAdded?.Invoke(this, new EventArgs<ICategory>(category));
			}
		}

		private static readonly ICategory Production = new Category(Guid.NewGuid(), "Production", CategoryShape.Circle, System.Drawing.Color.Red);

		/// <summary>
		/// Starts the shell, wires the listener service as the module does and adds a Production connection category (which
		/// turns on every rule for it); returns the texts of the warnings shown for each script, null where none was.
		/// </summary>
		private static string[] Warnings (params string[] scripts)
		{
			ShellHost.SetLicence("Ent");
			using (WarningsShell shell = new WarningsShell())
			{
				shell.Start();
				RecordingMessages messages = new RecordingMessages();
				Categories categories = new Categories();
				ServiceManager.Container.RegisterInstance<IMessageService>(messages);
				ServiceManager.Container.RegisterInstance<ICategoryService>(categories);
				using (ExecutionListenerService service = new ExecutionListenerService())
				{
					service.RegistrateListener(ServiceManager.Container.Resolve<IExecutionWarningsManager>());
					categories.Add(Production);
					string[] result = new string[scripts.Length];
					for (int i = 0; i < scripts.Length; i++)
					{
						messages.Texts.Clear();
						BeforeScriptExecuteEventArgs args = new BeforeScriptExecuteEventArgs(scripts[i], MySqlRulesProvider, Production.Id);
						ServiceManager.Events.GetEvent<BeforeScriptExecuteEvent>().Publish(args);
						Assert.Equal(messages.Texts.Count > 0, args.CancelExecution);
						result[i] = messages.Texts.Count > 0 ? messages.Texts[0] : null;
					}
					Environment.ExitCode = 0;
					return result;
				}
			}
		}

		[Fact]
		public void PublishedScriptIsCheckedBeforeItRuns ()
		{
			string[] warnings = Warnings(
				"DELETE FROM t;",
				"DELETE FROM t WHERE id = 1;",
				"/* nowarn */\nDELETE FROM t;",
				"TRUNCATE TABLE t;");
			Assert.Equal("The DELETE statement at line 1 has no WHERE clause and deletes all rows of t.", warnings[0]);
			Assert.Null(warnings[1]);
			Assert.Null(warnings[2]);
			Assert.Equal("The TRUNCATE statement at line 1 deletes all rows of t.", warnings[3]);
		}

		[Fact]
		public void UpdateWarnsOnlyWithoutWhere ()
		{
			string[] warnings = Warnings(
				"UPDATE t SET a = 1;",
				"UPDATE t SET a = 1 WHERE id = 2;",
				"SELECT 1;\n\nupdate `db`.`t` set a = 1");
			Assert.Contains("UPDATE statement at line 1", warnings[0]);
			Assert.Null(warnings[1]);
			Assert.Equal("The UPDATE statement at line 3 has no WHERE clause and updates all rows of `db`.`t`.", warnings[2]);
		}

		[Fact]
		public void DeleteRuleFollowsStatementsAndBlocks ()
		{
			string[] warnings = Warnings(
				"DELETE FROM db.t",
				"DELETE FROM a WHERE x = 1; DELETE FROM b;",
				"DELIMITER $$\nCREATE PROCEDURE p()\nBEGIN\n  DELETE FROM t;\nEND$$\nDELIMITER ;\nCALL p();",
				"DELIMITER $$\nCREATE PROCEDURE p()\nBEGIN\n  DELETE FROM t;\nEND$$\nDELIMITER ;\nDELETE FROM u;",
				"SELECT 'DELETE FROM t;' -- DELETE FROM t;\n# DELETE FROM t;\n/* DELETE FROM t; */",
				"/*!40101 DELETE FROM t */;");
			Assert.Contains("rows of db.t", warnings[0]);
			Assert.Contains("rows of b", warnings[1]);
			Assert.Null(warnings[2]);
			Assert.Equal("The DELETE statement at line 7 has no WHERE clause and deletes all rows of u.", warnings[3]);
			Assert.Null(warnings[4]);
			Assert.Contains("rows of t", warnings[5]);
		}

		[Fact]
		public void NoWarnLastsUntilEndNoWarn ()
		{
			string[] warnings = Warnings(
				"-- nowarn\nTRUNCATE t;\nUPDATE t SET a = 1;",
				"/* nowarn */ DELETE FROM a; /* endnowarn */ DELETE FROM b;",
				"/* nowarn please */ DELETE FROM a;");
			Assert.Null(warnings[0]);
			Assert.Contains("rows of b", warnings[1]);
			Assert.Contains("rows of a", warnings[2]);
		}

		[Fact]
		public void PerCategoryRulesAreSavedAndReadBack ()
		{
			Guid category = Guid.NewGuid();
			string fileName = null;
			string[] rules;
			try
			{
				ShellHost.SetLicence("Ent");
				using (WarningsShell shell = new WarningsShell())
				{
					shell.Start();
					fileName = OptionStore.GetFileName("ExecutionWarningsOptions");
					IExecutionWarningsOptions edit = (IExecutionWarningsOptions)ServiceManager.Options.StartEditGroup("ExecutionWarningsOptions");
					rules = edit.GetAvailableDefinitions(MySqlRulesProvider).Select(rule => rule.Name).Take(2).ToArray();
					Assert.Equal(2, rules.Length);
					edit.AddCategoryRule(category, rules[0]);
					edit.AddCategoryRule(category, rules[1]);
					edit.RemoveCategoryRule(category, rules[0]);
					edit.MaxScriptSize = 1234;
					ServiceManager.Options.FinishEditGroup("ExecutionWarningsOptions", true);
				}

				using (WarningsShell shell = new WarningsShell())
				{
					shell.Start();
					IExecutionWarningsOptions options = (IExecutionWarningsOptions)ServiceManager.Options.GetOptionGroup("ExecutionWarningsOptions");
					Assert.Equal(1234, options.MaxScriptSize);
					Assert.Equal(new[] { rules[1] }, options.GetActiveDefinitions(MySqlRulesProvider, category).Select(rule => rule.Name));
				}
			}
			finally
			{
				Environment.ExitCode = 0;
				if (fileName != null)
					System.IO.File.Delete(fileName);
			}
		}
	}
}

/*
 * Builds a view model for the execution warnings options page, with one row per category available
 * to a single provider. Each row is a dynamic object holding the category plus one boolean per
 * rule definition, true when that rule is active for the category. When a row's boolean changes,
 * the view model adds or removes a category rule in the options object, so edits in a bound grid
 * go straight into the options.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Dynamic;
using System.Linq;
using Devart.SytaTor.ExecutionListener.Interfaces;
using Devart.Shell;
using Devart.Shell.Common;
using Devart.ComponentModel.MVVM;

namespace Devart.SytaTor.ExecutionListener.ExecutionWarnings
{
	internal class ExecutionWarningsOptionViewModel : ViewModelBase
	{
		/// <summary>
		/// This key holds the category object, not a flag, so it sits in every row beside the
		/// rule-name columns.
		/// </summary>
		public const string CategoryNameProperty = "CategoryName";

		private readonly Guid _providerId;
		private readonly IExecutionWarningsOptions _options;
		private readonly IBindingList _items = new BindingList<ExpandoObject>();

		public ExecutionWarningsOptionViewModel(IExecutionWarningsOptions options, Guid providerId)
		{
			_options = Guard.ArgumentNotNull(options, "options");
			_providerId = providerId;
			// Rows are built once, here; categories or definitions added later do not appear until
			// a new view model is created.
			LoadItems();
		}

		public IExecutionWarningsOptions Options { get { return _options; } }

		public IBindingList Items { get { return _items; } }

		public int MaxScriptSize
		{
			get { return Options.MaxScriptSize; }
			set { SetPropertyValue(() => Options.MaxScriptSize, value); }
		}

		private void LoadItems()
		{
			foreach (var category in ExecutionWarningsOptionGroup.GetAvailableCategories(_providerId))
				Items.Add(GetOptionsItem(category, _providerId));
		}

		private object GetOptionsItem(ICategory category, Guid providerId)
		{
			var item = new ExpandoObject();
			IDictionary<string, object> dictionary = item;
			// Each definition name becomes a column, so a definition named like this key would
			// overwrite the category entry.
			dictionary[CategoryNameProperty] = category;
			var activeDefinitions = Options.GetActiveDefinitions(providerId, category.Id);
			foreach (var definition in Options.GetAvailableDefinitions(providerId))
			{
				var name = definition.Name;
				// For example, if definition "X" is active for this category, the row gets X =
				// true; otherwise X = false.
				dictionary[name] = activeDefinitions.Any(x => x.Name == name);
			}
			((INotifyPropertyChanged)item).PropertyChanged += (s, e) =>
			{
				// The check skips changes that are not definition names, such as the category
				// entry, whose value is not a bool.
				if (Options.GetAvailableDefinitions(providerId).Any(x => x.ProviderId == providerId && x.Name == e.PropertyName))
					SetOptionState(e.PropertyName, (bool)dictionary[e.PropertyName], category.Id);
			};
			return item;
		}

		private void SetOptionState(string propertyName, bool value, Guid categoryId)
		{
			// A true value adds the category rule and a false value removes it, keeping the
			// options in step with the row.
			if (value == true)
				Options.AddCategoryRule(categoryId, propertyName);
			else
				Options.RemoveCategoryRule(categoryId, propertyName);
		}
	}
}

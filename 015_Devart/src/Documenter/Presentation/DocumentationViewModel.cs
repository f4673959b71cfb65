/*
 * Exposes a GenerationModel's documentation settings to a bound view, with each property reading
 * and writing the model directly and notifying only on a real change. TitleImage differs: the
 * model keeps the raw value, while the getter returns a resource URL cached in _titleImageUrl and
 * built from the file name alone. The browse and clear commands both assign through the TitleImage
 * setter, so the URL and the notification stay in step. BindModel and BindCommands connect the
 * properties and commands to the view by name.
 */
namespace Documenter.Presentation
{
	using System;
	using System.ComponentModel;
	using System.IO;
	using System.Windows.Input;
	using Devart.SytaTor.Documenter;
	using Devart.Shell;
	using Devart.Shell.Common;
	using App.Bindings;
	using ResourceUrls;
	using Devart.ComponentModel.MVVM;

	class DocumentationViewModel : ViewModelBase, IBindable
	{
		GenerationModel _model;
		/// <summary>
		/// Must be refreshed whenever the model's TitleImage changes through this class, which the
		/// constructor and the TitleImage setter do.
		/// </summary>
		string _titleImageUrl = "";
		ResourceUrlResolver _urlResolver = new ResourceUrlResolver();
		// ctor
		public DocumentationViewModel(GenerationModel model)
		{
			// The base URL is set before the title image URL is resolved below.
			_urlResolver.SetBaseUrl("app://sytator");
			_model = model;
			// The constructor strips the stored model value to a file name, as the setter does,
			// so a stored full path yields the same URL here as after setting the same path.
			_titleImageUrl = _urlResolver.ResolveUrl(ResourceType.Ref, Path.GetFileName(model.TitleImage));
			BrowseCommand = new BrowseImageCommand(this);
			ClearCommand = new ClearImageCommand(this);
		}

		public bool EnableBreadcrumbs { get { return _model.EnableBreadcrumbs; } set { if (_model.EnableBreadcrumbs != value) { _model.EnableBreadcrumbs = value; OnPropertyChanged("EnableBreadcrumbs"); } } }
		public string Title { get { return _model.Title; } set { if (_model.Title != value) { _model.Title = value; OnPropertyChanged("Title"); } } }
		/// <summary>
		/// The change test compares against the model's raw value, not the cached URL; for example,
		/// setting "C:\img\logo.png" stores that path in the model and resolves the URL from
		/// "logo.png", while a later "D:\other\logo.png" counts as a change yet yields the same
		/// URL.
		/// </summary>
		public string TitleImage { get { return _titleImageUrl; } set { if (_model.TitleImage != value) { _titleImageUrl = _urlResolver.ResolveUrl(ResourceType.Ref, Path.GetFileName(value)); _model.TitleImage = value; OnPropertyChanged("TitleImage"); } } }
		public string Description { get { return _model.Description; } set { if (_model.Description != value) { _model.Description = value; OnPropertyChanged("Description"); } } }
		public string Header { get { return _model.Header; } set { if (_model.Header != value) { _model.Header = value; OnPropertyChanged("Header"); } } }
		/// <summary>
		/// The notification and the bindings in BindModel use the name Autor, while the model field
		/// is Author.
		/// </summary>
		public string Autor { get { return _model.Author; } set { if (_model.Author != value) { _model.Author = value; OnPropertyChanged("Autor"); } } }
		public string CreatedDateFormat { get { return _model.CreatedDateFormat; } set { if (_model.CreatedDateFormat != value) { _model.CreatedDateFormat = value; OnPropertyChanged("CreatedDateFormat"); } } }
		public string Copyright { get { return _model.Copyright; } set { if (_model.Copyright != value) { _model.Copyright = value; OnPropertyChanged("Copyright"); } } }

		/// <summary>
		/// Both commands are created in the constructor, so BindCommands hands out non-null
		/// instances.
		/// </summary>
		BrowseImageCommand BrowseCommand { get; set; }
		ClearImageCommand ClearCommand { get; set; }

		#region Commands

		class BrowseImageCommand : ICommand
		{
			DocumentationViewModel _view;
			// ctor
			internal BrowseImageCommand(DocumentationViewModel view) { _view = view; }

			#region ICommand Members

			public event EventHandler CanExecuteChanged;
			public bool CanExecute(object parameter) { return true; }
			/// <summary>
			/// Only an OK result assigns the chosen file, so cancelling leaves the title image
			/// unchanged; the dialog is parented to the shell's dialog owner.
			/// </summary>
			public void Execute(object parameter)
			{
				System.Windows.Forms.OpenFileDialog openFileDialog = new System.Windows.Forms.OpenFileDialog();
				openFileDialog.Multiselect = false;
				if (openFileDialog.ShowDialog(ServiceManager.Windows.DialogOwner) == System.Windows.Forms.DialogResult.OK)
				{
					_view.TitleImage = openFileDialog.FileName;
				}
			}
			#endregion
		}

		class ClearImageCommand : ICommand
		{
			DocumentationViewModel _view;
			// ctor
			internal ClearImageCommand(DocumentationViewModel view) { _view = view; }

			#region ICommand Members

			public event EventHandler CanExecuteChanged;
			public bool CanExecute(object parameter) { return true; }
			public void Execute(object parameter)
			{
				// If the model already holds the default, the setter sees no change and raises no
				// notification.
				_view.TitleImage = GenerationModel.ProjectLogoDefault;
			}
			#endregion
		}

		#endregion // Commands

		#region IBindable Members

		/// <summary>
		/// Each view element shares its property's name, and TitleImage is bound as an image, so
		/// the view receives the resolved URL from the getter.
		/// </summary>
		public void BindModel(DataBinding binding)
		{
			DocumentBindingExtensions.BindToggle(binding, this, "EnableBreadcrumbs", "EnableBreadcrumbs");
			DocumentBindingExtensions.BindText(binding, this, "Autor", "Autor");
			DocumentBindingExtensions.BindText(binding, this, "Title", "Title");
			DocumentBindingExtensions.BindText(binding, this, "Description", "Description");
			DocumentBindingExtensions.BindText(binding, this, "Header", "Header");
			DocumentBindingExtensions.BindText(binding, this, "CreatedDateFormat", "CreatedDateFormat");
			DocumentBindingExtensions.BindText(binding, this, "Copyright", "Copyright");
			DocumentBindingExtensions.BindImage(binding, this, "TitleImage", "TitleImage");
		}

		/// <summary>
		/// The view's browse and clear buttons are keyed by these names.
		/// </summary>
		public void BindCommands(CommandsBinding commands)
		{
			commands.Add("ButtonBrowse", BrowseCommand);
			commands.Add("ButtonClear", ClearCommand);
		}
		#endregion

	}
}

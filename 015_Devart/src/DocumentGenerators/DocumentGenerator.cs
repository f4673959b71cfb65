/*
 * Turns documentation models into HTML strings for display. A null model produces a cover page
 * built from the generation settings alone; any other model produces a page whose body is rendered
 * by a DocumentElementBuilder and wrapped by an HtmlDocumentBuilder. Both paths write into an
 * in-memory stream and read it back as text. One resource URL resolver, created in the constructor
 * with its base URL set, is shared by every page builder. CreateViewModel separately maps a model
 * to the view model shown for it.
 */
using System;
using System.IO;
using Devart.SytaTor.Documenter;
using Devart.Shell.Common;
using Devart.ComponentModel.MVVM;
namespace DocumentGenerators {
  class DocumentGenerator {
    private ResourceUrls.ResourceUrlResolver resourceUrlResolver;
    private IViewModelFactory viewModelFactory;
    private Devart.Shell.IIocContainer iocContainer;
    private IHtmlImageProvider imageProvider;

    #region Constructor
    /// <summary>
    /// The resolver must be stored before GetResourceUrlResolver().SetBaseUrl is called, otherwise
    /// that call would dereference a null field. The resolved view model factory is wired to the
    /// root presenter's event aggregator before any view model is created.
    /// </summary>
    public 
    DocumentGenerator(Devart.Shell.IIocContainer 
    iocContainer, DocumenterPresentation.RootPresenter events) {
      this.iocContainer = iocContainer;
      this.viewModelFactory = 
      Devart.Shell.IocContainerExtentions.Resolve<IViewModelFactory>(iocContainer
      );
      this.viewModelFactory.Events = events.GetEventAggregator();
      this.SetResourceUrlResolver(new ResourceUrls.ResourceUrlResolver());
      this.SetImageProvider(Devart.Shell.IocContainerExtentions.Resolve<IHtmlImageProvider>(iocContainer
      ));
      GetResourceUrlResolver().SetBaseUrl("app://sytator");
    }
    #endregion Constructor
    #region Public methods

    private 
    ResourceUrls.ResourceUrlResolver GetResourceUrlResolver() { return resourceUrlResolver;}
    
    private void 
    SetResourceUrlResolver(ResourceUrls.ResourceUrlResolver 
    value)
 { this.resourceUrlResolver = value;}
    private IHtmlImageProvider GetImageProvider() { return imageProvider;}
    private void SetImageProvider(IHtmlImageProvider value)
 { this.imageProvider = value;}
    /// <summary>
    /// A null model is the signal to render the cover page, so generationModel must be non-null on
    /// that path.
    /// </summary>
    public string 
    GenerateDocument(IDocModel model, GenerationModel generationModel) {
      if(model == null)
        return GenerateCoverPageHtml(generationModel);
      if(model is IDocModel)
        return GenerateModelHtml(model, generationModel);
      throw new ArgumentException("Unknown model type " + model.GetType().ToString())
      ;
    }
    /// <summary>
    /// A model whose ObjectType is "CoverPage" must actually be a GenerationModel, or the cast
    /// throws InvalidCastException. Every other model is passed to the resolved factory together
    /// with its included section.
    /// </summary>
    public ViewModelBase 
    CreateViewModel(IDocModel model, IIncludedSection includedModel) {
      if(model.ObjectType == "CoverPage") {
        return new 
        Documenter.Presentation.DocumentationViewModel((GenerationModel)model);
      }
      return (ViewModelBase)viewModelFactory.CreateViewModel(model, includedModel);
    }

    
    /// <summary>
    /// The MemoryStream capacity of 1000 is only a starting size, and the stream grows as the page
    /// is written.
    /// </summary>
    private string GenerateModelHtml(IDocModel model, GenerationModel generationModel) {
      MemoryStream stream = new MemoryStream(1000);
      string html = string.Empty;
      using(StreamWriter writer = new StreamWriter(stream)) {
        WriteModelPage(model, generationModel, writer);
        // StreamWriter buffers its output, so without Flush the reader could see a truncated page.
        writer.Flush();
        // After writing, the position sits at the end of the stream. Rewinding it to zero lets
        // ReadToEnd return the whole page instead of an empty string.
        stream.Position = 0;
        // The text is read inside the using block because disposing the writer also closes the
        // underlying stream.
        html = new StreamReader(stream).ReadToEnd();
      }
      return html;
    }
    
    /// <summary>
    /// Follows the same write, flush, rewind and read sequence as GenerateModelHtml, but renders
    /// the cover page.
    /// </summary>
    private string GenerateCoverPageHtml(GenerationModel generationModel) {
      MemoryStream stream = new MemoryStream(1000);
      string html = string.Empty;
      using(StreamWriter writer = new StreamWriter(stream)) {
        WriteCoverPage(writer, generationModel);
        writer.Flush();
        stream.Position = 0;
        html = new StreamReader(stream).ReadToEnd();
      }
      return html;
    }
    #endregion Public methods
    #region Private methods
    /// <summary>
    /// The cover page is built with the menu hidden and in edit mode. It receives the date format
    /// rather than a formatted date.
    /// </summary>
    private void 
    WriteCoverPage(StreamWriter writer, GenerationModel model) {
      Documenter.PageLayout.PageBuilder coverPageWriter = new 
          Documenter.PageLayout.PageBuilder();
      coverPageWriter.SetResourceProvider(GetResourceUrlResolver());
      coverPageWriter.Title = model.Title;
      coverPageWriter.TitleImage = model.TitleImage;
      coverPageWriter.Header = model.Header;
      coverPageWriter.SetAuthor(model.Author);
      coverPageWriter.Copyright = model.Copyright;
      coverPageWriter.CreatedDateFormat = model.CreatedDateFormat;
      coverPageWriter.SetMainStyle(model.Style);
      coverPageWriter.SetShowMenu(false);
      coverPageWriter.SetIsEditMode(true);
      coverPageWriter.Build(writer);
    }
    
    private void 
    WriteModelPage(IDocModel model, GenerationModel generationModel, 
    StreamWriter writer) {
      // This builder renders the model's own content. The page builder below hosts it through
      // SetContentBuilder.
      DocumentLayout.DocumentElementBuilder modelFormatter = new 
          DocumentLayout.DocumentElementBuilder(iocContainer);
      modelFormatter.Style = GetResourceUrlResolver();
      modelFormatter.ImageProvider = GetImageProvider();
      modelFormatter.IncludeFilter = true;
      modelFormatter.Model = model;
      HtmlDocuments.HtmlDocumentBuilder pageBuilder = new 
          HtmlDocuments.HtmlDocumentBuilder();
      pageBuilder.SetResourceProvider(GetResourceUrlResolver());
      pageBuilder.SetIsDesignMode(true);
      pageBuilder.SetShowFooter(false);
      pageBuilder.Autor = generationModel.Author;
      pageBuilder.Copyright = generationModel.Copyright;
      // The created date is the current time at each generation. An invalid CreatedDateFormat
      // makes ToString throw FormatException.
      pageBuilder.SetCreatedDate(DateTime.Now.ToString(generationModel.
      CreatedDateFormat));
      pageBuilder.Title = model.DisplayName;
      // The title image is looked up by the model's ObjectType, not by its name.
      pageBuilder.TitleImage = GetImageProvider().GetImage(model.
      ObjectType);
      pageBuilder.EnableBreadcrumbs = generationModel.
      EnableBreadcrumbs;
      pageBuilder.Header = generationModel.Header;
      pageBuilder.SetMainStyle(generationModel.Style);
      // The page receives the model's ancestor chain plus the model itself, for example to drive
      // breadcrumbs when EnableBreadcrumbs is set.
      pageBuilder.SetModels(App.Documentation.Utilities.DocumentationUtils.GetAncestorsAndSelf(model));
      pageBuilder.SetContentBuilder(modelFormatter);
      pageBuilder.Build(writer);
    }
    #endregion Private methods
  }
}

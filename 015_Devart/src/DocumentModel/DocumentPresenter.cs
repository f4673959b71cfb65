/*
 * Drives a browser preview of a generated document. Assigning Model builds a view model through
 * the DocumentGenerator, renders its HTML into the view's browser and rebinds the data and command
 * bindings to it. Binding start and finish events disable and re-enable the view, and any
 * view-model property change marks the document modified. Description saves arriving through the
 * event aggregator go to a resolved IDescriptionSaveController and are copied into the matching
 * model node. Browser recreation replays the current model, and Dispose detaches what the
 * constructor wired up.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Devart.SytaTor.Documenter;
using Devart.SytaTor.Documenter.Presenter;
using Devart.SytaTor.Documenter.ViewModel;
using Devart.Shell;
using Devart.Shell.Common;
using DataGenerator;
using DocumentGenerators;
using Documenter.Events.Messages;
using Documenter.Events.ObjectViewModels;
using Documenter.Events.Objects;
using Preview;
using ResourceUrls;
using ControlBinding;
using Devart.ComponentModel.MVVM;

namespace DocumentModel
{
    internal class DocumentPresenter : IDisposable, IViewInitializer
    {
        private DocModel _model;

        private ViewModelBase _viewModel;
        private readonly PreviewView _view;
        private DataGeneratorDocument _documenter;
        private readonly ResourceUrlResolver _urlResolver;
        private readonly BrowserResourceResolver _resourceResolver;

        private DocumentGenerator _generator;

        public DocumentPresenter(PreviewView view, DataGeneratorDocument document)
        {
            _view = view;
            _documenter = document;

            // Binding events from View
            _view.GetWebBrowser().Recreated += OnBrowserRecreated;

            // Initializing generator
            _generator = new DocumentGenerator(document.GetContainer(), document.GetPresenter());

            // Binding events from Model and ViewModel
            _dataBinding = new DataBinding(view.GetWebBrowser());
            // While a binding pass runs, these handlers keep the view disabled so the user cannot
            // interact with a half-bound page.
            _dataBinding.Started += Binding_Started;
            _dataBinding.Finished += Binding_Finished;
            _commandsBinding = new CommandsBinding(view.GetWebBrowser());

            _urlResolver = new ResourceUrlResolver();
            _urlResolver.SetBaseUrl("app://sytator");
            _resourceResolver = new BrowserResourceResolver(_view.GetWebBrowser());
            _resourceResolver.ResolveResource += ResourceResolverOnResourceResolved;
            // Description saves are handled on the UI thread, while the save command runs on
            // whichever thread publishes the ObjectEvent.
            document.GetPresenter().GetEventAggregator().GetEvent<ObjectViewModelEvent>().Subscribe(ViewModel_SaveDescriptionRequest, ThreadOption.UIThread, true);
            document.GetPresenter().GetEventAggregator().GetEvent<ObjectEvent>().Subscribe(_saveCommandRequest, ThreadOption.PublisherThread, true);
        }

        /// <summary>
        /// Binding events can arrive off the view's thread, so the Enabled change is marshalled
        /// through Invoke.
        /// </summary>
        private void Binding_Finished(object sender, EventArgs e)
        {
            Tracer.WriteLine("Binding_Finished");
            _view.Invoke(new MethodInvoker(Binding_Finished_Invoke));
        }

        // Lock interface while updating
        private void Binding_Started(object sender, EventArgs e)
        {
            Tracer.WriteLine("Binding_Started");

            _view.Invoke(new MethodInvoker(Binding_Started_Invoke));
        }

        public void Dispose()
        {
            // The null check makes Dispose safe to call more than once. The aggregator subscriptions
            // and the browser and resolver handlers are removed here.
            if (_dataBinding != null)
            {
                _documenter.GetPresenter().GetEventAggregator().GetEvent<ObjectViewModelEvent>().Unsubscribe(ViewModel_SaveDescriptionRequest);
                _documenter.GetPresenter().GetEventAggregator().GetEvent<ObjectEvent>().Unsubscribe(_saveCommandRequest);
                _resourceResolver.ResolveResource -= ResourceResolverOnResourceResolved;
                var browser = _view.GetWebBrowser();
                if (browser != null)
                {
                    browser.Recreated -= OnBrowserRecreated;
                }
                _view.GetWebBrowser()?.ClearEvents();

                _dataBinding.Dispose();
                _dataBinding = null;
            }
        }

        public string GetMoniker()
        {
            return _documenter.Moniker;
        }

        private DataBinding _dataBinding;

        private CommandsBinding _commandsBinding;

        public DocModel Model
        {
            get => _model;
            set
            {
                // Assigning the instance already held does nothing; RefreshModel clears _model
                // first to get past this guard.
                if ((_model == value))
                {
                    return;
                }

                _model = value;

                if (_viewModel != null)
                {
                    // Detaching from the old view model stops a discarded view model from still
                    // marking the document modified.
                    _viewModel.PropertyChanged -= new PropertyChangedEventHandler(ViewModelOnPropertyChanged);
                }

                _viewModel = _generator.CreateViewModel(_model, _documenter.GetIncludedItems());

                _viewModel.PropertyChanged += ViewModelOnPropertyChanged;

                // The HTML is shown first, then old browser events and bindings are cleared, so
                // the bindings created below refer only to the new view model.
                _view.ShowHtml(ResolveDocumentUrl());

                _view.GetWebBrowser().ClearEvents();

                _dataBinding.Clear();
                _commandsBinding.Clear();

                // A view model that is not IBindable is still displayed, but it gets no data or
                // command bindings.
                var b = _viewModel as IBindable;
                if ((b != null))
                {
                    b.BindModel(_dataBinding);
                    b.BindCommands(_commandsBinding);
                }
            }
        }

        private void ViewModelOnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // A TitleImage change points the resource resolver at the directory holding the
            // generation model's title image; this and every other property change marks the
            // document modified.
            if (e.PropertyName == "TitleImage")
            {
                _resourceResolver.ProbingPath = Path.GetDirectoryName(_documenter.GetGenerationModel().TitleImage);
            }

            _documenter.SetModified(true);
        }

        private void ResourceResolverOnResourceResolved(object sender, EventArgs<string> e)
        {
            // Only values starting with "Root[" are republished as a MessageEvent; every other
            // resolved value is ignored.
            if (e.Value.StartsWith("Root["))
            {
                _documenter.GetPresenter().GetEventAggregator().GetEvent<MessageEvent>().Publish(e.Value);
            }
        }

        /// <summary>
        /// A recreated browser starts without content, so the current model is rendered and bound
        /// again.
        /// </summary>
        private void OnBrowserRecreated(object sender, EventArgs e)
        {
            RefreshModel();
        }

        public void Reset()
        {
            // Clearing _model means the next Model assignment re-renders even if it is the same
            // instance.
            _model = null;

            _view.GetWebBrowser().LoadString(string.Empty, "about:blank");
        }

        public void CloseBrowser2()
        {
            _view.GetWebBrowser().CloseBrowser();
        }

        /// <summary>
        /// Set by AttachTo and cleared by Initialize; AreCommandsEnabled and IsContentVisible both
        /// report this one flag.
        /// </summary>
        private bool _areCommandsEnabled = false;

        public bool AreCommandsEnabled()
        {
            return _areCommandsEnabled;
        }

        public void AttachTo(Control owner)
        {
            _areCommandsEnabled = true;

            _view.ShowControl(owner);
        }

        public bool IsInitialized { get; private set; }

        /// <summary>
        /// A control attached by AttachTo stays shown until Initialize hides it.
        /// </summary>
        public bool IsContentVisible()
        {
            return _areCommandsEnabled;
        }

        public void Initialize()
        {
            _areCommandsEnabled = false;
            IsInitialized = true;

            _view.HideControl();
        }

        /// <summary>
        /// Nulling _model defeats the setter's equality check, so the full pipeline reruns with the
        /// same model. If Model is already null, the setter receives null while _model is null and
        /// returns without doing anything.
        /// </summary>
        internal void RefreshModel()
        {
            var m = Model;
            _model = null;
            Model = m;
        }

        /// <summary>
        ///     Get html for document
        /// </summary>
        internal string ResolveDocumentUrl()
        {
            // Produces the value handed to ShowHtml from the current view model, viewed as
            // IDocModel, together with the document's generation model.
            return _generator.GenerateDocument(_viewModel as IDocModel, _documenter.GetGenerationModel());
        }

        //Handle browser descriptions command
        private void ViewModel_SaveDescriptionRequest(ObjectViewModel objectViewModel)
        {
            // A hidden Description member makes the request a no-op.
            var descriptionProperty = objectViewModel.GetMember("Description");

            // Save description only if Description property visible
            if (!descriptionProperty.Visible)
            {
                return;
            }

            var descriptionSaveController = _documenter.GetContainer().Resolve<IDescriptionSaveController>();

            var serverDocModel = objectViewModel.Model.GetServer();
            var connId = serverDocModel.GetPropertyValue<string>("ConnectionName");
            // The connection is matched by the server model's ConnectionName; First throws
            // InvalidOperationException when no connection has that Id.
            var connection = _documenter.Properties.Connections.First(c => c.Id.Equals(connId));
            var docModelForSave = GetCorrespondingModelChild(objectViewModel.Model, objectViewModel);
            descriptionSaveController.Save(connection, docModelForSave, descriptionProperty.Value.ToString());

            
            // After the controller saves, the same text is copied into the model node so the
            // in-memory model agrees with what was saved.
            docModelForSave.GetMember("Description").Value = descriptionProperty.Value.ToString();
        }

        /// <summary>
        /// Base java script callback for save command
        /// </summary>
        private void _saveCommandRequest(object param)
        {
            // The parameter is ignored; the request is forwarded to the page by running
            // window.saveState().
            _view.GetWebBrowser().ExecuteJavaScript("window.saveState()");
        }

        /// <summary>
        /// Return model for corresponding object view model
        /// </summary>
        private IDocModel GetCorrespondingModelChild(DocModel currentModel, IDocModel viewModel)
        {
            // Matching uses Name and ObjectType together. The root is checked first, then only the
            // direct children held in members whose value is an IList<IDocModel>. For a request
            // named Orders of type Table under a root of type Server, the root does not match, and
            // the first Table child named Orders in any such list is returned. Deeper descendants
            // are not searched, and no match ends in an ArgumentException.
            if (currentModel.Name == viewModel.Name && currentModel.ObjectType == viewModel.ObjectType)
            {
                return currentModel;
            }

            foreach(var modelMember in currentModel.Members)
            {
                if (modelMember.Value is IList<IDocModel> childList)
                {
                    var result = childList.FirstOrDefault(m => m.ObjectType == viewModel.ObjectType && m.Name == viewModel.Name);
                    if(result != null)
                    {
                        return result;
                    }
                }
            }

            throw new ArgumentException("Cannot find nested object " + viewModel.Name);
        }

        private void Binding_Finished_Invoke()
        {
            _view.Enabled = true;
        }

        private void Binding_Started_Invoke()
        {
            _view.Enabled = false;
        }
    }
}

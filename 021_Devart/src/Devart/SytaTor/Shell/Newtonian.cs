/*
 * Declares an XML document editor with its factory and file verifier, plus three analytics sources
 * for command bar clicks, skin changes and tool window activity. The factory always reports the
 * XML editor type but builds a plain TextDocument for an existing file whose FileUtils length
 * exceeds 50; the verifier asks the user before such a file opens. Each analytics source registers
 * callbacks with ServiceManager.DoWhenServiceCreated in Start, subscribing when the service
 * appears and unsubscribing when it is destroyed. Stop disposes that registration; the tool window
 * source first reports its collected tracker data.
 */
namespace Devart.SytaTor.Shell.Output {
    /// <summary>
    /// Handler signature whose arguments are the raising object and the OutputEventArgs.
    /// </summary>
    public delegate void OutputEventHandler( object sender, OutputEventArgs e );
}
namespace ErrorList {
    using System;
    using System.Collections.Generic;
    using Devart.Shell.UI;
    using Devart.Shell.Common;
    using Devart.Shell.Common.Utils;
    using Devart.Shell;

    /// <summary>
    /// Text document shown with the XML editor, UTF-8 by default, whose new views are seeded with
    /// an XML declaration.
    /// </summary>
    internal class XmlDocumentEditor : TextDocument {
        public XmlDocumentEditor( string filePath, IDocumentData documentData ) 
            : base( filePath, documentData ) {
            // Starts unmodified and flagged as new, which CreateViewControl checks before
            // inserting the declaration.
            this.ImageId = 37;
            this.SetModified( false );
            base.IsNew = true;
        }

        protected override TextEditorType EditorType {
            get {
                return TextEditorType.XML;
            }
        }

        protected override System.Text.Encoding DefaultEncoding {
            get {
                return System.Text.Encoding.UTF8;
            }
        }

        public override string[] GetFormatList() {
            // The XML filter is placed first, ahead of every filter inherited from the base
            // document.
            List<string> list = new List<string>() { GlossaryRes.XmlFileFilter };
            list.AddRange( base.GetFormatList() );
            return list.ToArray();
        }

        public override IDocumentViewControl CreateViewControl( IDocumentView documentView ) {
            IDocumentViewControl result = base.CreateViewControl( documentView );
            // The result is cast to ITextEditor, so a view control that does not implement it
            // throws InvalidCastException here.
            if( result != null && base.IsNew ) {
                ( ( ITextEditor )result ).Text = "<?xml version=\"1.0\" encoding=\"utf-8\"?>" + Environment.NewLine;
            }
            return result;
        }
    }

    /// <summary>
    /// Registers the factory for the xsd, xslt, xsl and xml extensions, an Open-only filter from
    /// GlossaryRes and an entry in the General category of the new-file dialog.
    /// </summary>
    [DocumentFactory( "15c4c7bf-ee5c-40ce-8420-1cb6ab69e8c7" ), System.Runtime.InteropServices.Guid( "15c4c7bf-ee5c-40ce-8420-1cb6ab69e8c7" ), DocumentFactoryExtension( Extension = "xsd", Order = 1048575 ), DocumentFactoryExtension( Extension = "xslt", Order = 1048574 ), DocumentFactoryExtension( Extension = "xsl", Order = 1048573 ), DocumentFactoryExtension( Extension = "xml", Order = 1048572 ), DocumentFactoryFilter( Resource = typeof( GlossaryRes ), Name = "XmlFileFilter", Order = 16403 , Usage = FilterUsages.Open ), NewFileDialogItem( Name = "XmlFileDisplayName", Description = "XmlFileDescription", Resource = typeof( ShellSR ), IconLarge = "ShellImages.xml_32", IconSmall = "ShellImages.xml_16", NamePattern = "XmlFile.xml", Category = "General", Order = 1 ), NewFileDialogCategory( "General", Description = "MiscFilesDescription", Resource = typeof( ShellSR ), Name = "MiscFilesDisplayName" )]
    internal class XmlDocumentFactory : IDocumentFactory {
        /// <summary>
        /// Supplies no document data of its own.
        /// </summary>
        public IDocumentData GetDocumentData() {
            return null;
        }

        /// <summary>
        /// Answers XmlDocumentEditor for any path, even when CreateDocument returns a plain
        /// TextDocument.
        /// </summary>
        public Type GetDocumentType( string filePath ) {
            return typeof( XmlDocumentEditor );
        }

        public IDocument CreateDocument( string filePath, IDocumentData documentData ) {
            // A file that exists and is larger than 50 MB is opened as a plain TextDocument and
            // a warning goes to the error list; new or short files get the XML editor.
            if( System.IO.File.Exists( filePath ) && FileUtils.GetFileLength( filePath ) > 50L ) {
                // The warning has no source object and an empty span; the file path is its text
                // argument.
                ServiceManager.ErrorList.Add( new Error( null, ErrorCategory.Warning, TextEditorSR.FileOpenWithoutHighlight, filePath, TextSpan.Empty ) );
                return new TextDocument( filePath, documentData );
            }
            // A path that does not exist yet, such as a new file, also ends here, because
            // File.Exists is false.
            return new XmlDocumentEditor( filePath, documentData );
        }
    }

    /// <summary>
    /// Runs only for the xml extension.
    /// </summary>
    [DocumentFileVerifier( Extension = "xml", Priority = 0 )]
    internal sealed class XmlFileVerifier : IDocumentFileVerifier {
        public bool Verify( string filePath ) {
            // Returns false only when the file exists, is larger than 50 MB and the user picks
            // anything but the first button; index 0 is Open, and index 1 (Cancel) is the value
            // passed for dismissing the dialog.
            if( System.IO.File.Exists( filePath ) && FileUtils.GetFileLength( filePath ) > 50L && ServiceManager.Messages.ShowMessage( ServiceManager.Windows.DialogOwner, string.Format( System.Globalization.CultureInfo.CurrentCulture, ShellSR.OpenBigXmlFileWarning, filePath ), null, new string[] { GlossaryRes.OpenButton, GlossaryRes.CancelButton }, 0, 1, MessageIcon.Question ) != 0 ) {
                return false;
            }
            return true;
        }
    }
}
namespace Devart.SytaTor.Shell.Analytics {
    using System;
    using Devart.Shell.Analytics;
    using Devart.Shell;
    using Devart.Shell.Studio.Events;

    [AnalyticsEventSource]
    public class CommandBarItemClickAnalytics : IAnalyticsEventSource {
        /// <summary>
        /// Event name used for every tracked click.
        /// </summary>
        static readonly string CommandTrackingName = "CommandBarItemClick";

        private IDisposable serviceCreatingCallback;

        public void Start() {
            // The returned IDisposable cancels the created and destroying callbacks when disposed.
            this.serviceCreatingCallback = ServiceManager.DoWhenServiceCreated<IEventsService>( this.OnEventsServiceCreated, this.OnEventsServiceDestroying );
        }

        public void Stop() {
            this.serviceCreatingCallback?.Dispose();
        }

        private void OnEventsServiceCreated( IEventsService service ) {
            service.GetEvent<CommandBarItemClickEvent>().Subscribe( this.OnCommandBarItemClick );
        }

        private void OnEventsServiceDestroying( IEventsService service ) {
            service.GetEvent<CommandBarItemClickEvent>().Unsubscribe( this.OnCommandBarItemClick );
        }

        private void OnCommandBarItemClick( CommandBarItemClickEventArgs e ) {
            // Only button controls on tool strips are reported; menu and other bar types are
            // ignored.
            if( e.CommandBar.Type == CommandBarType.ToolStrip && e.Control.Type == CommandBarControlType.Button ) {
                ServiceManager.Analytics.Track( CommandTrackingName, (object)new {
                    Name = e.CommandBar.Name,
                    DisplayName = e.CommandBar.DisplayName,
                    Caption = e.Control.Caption,
                    CommandName = e.Control.Command.Name,
                    CommandGroup = e.Control.Command.Group,
                    CommandCategory = e.Control.Command.Category
                } );
            }
        }
    }
}
namespace ErrorList {
    using System;
    using System.Collections.Generic;
    using Devart.Shell.Analytics.Utils;
    using Devart.Shell;

    [AnalyticsEventSource]
    internal sealed class SkinChangeAnalytics : IAnalyticsEventSource {
        private IDisposable watcher;
        public SkinChangeAnalytics() : base() { }
        public void Start() {
            // Guards against a second registration if Start runs twice.
            if( this.watcher == null ) {
                this.watcher = ServiceManager.DoWhenServiceCreated<IVisualStyleService>( this.OnServiceCreated, this.OnServiceDestroying );
            }
        }

        public void Stop() {
            this.watcher?.Dispose();
            // Cleared so a later Start registers again.
            this.watcher = null;
        }

        private void StyleChanged( object sender, EventArgs e ) {
            // Only reports when the sender is the style service; it reads the current Style as
            // text.
            if( sender is IVisualStyleService service ) {
                ServiceManager.Analytics.Track( "Skin.Changed", new {
                    Theme = service.Style.ToString()
                } );
            }
        }

        private void OnServiceCreated( IVisualStyleService service ) {
            service.StyleChanged += this.StyleChanged;
        }

        private void OnServiceDestroying( IVisualStyleService service ) {
            service.StyleChanged -= this.StyleChanged;
        }
    }

    [AnalyticsEventSource]
    internal sealed class ToolWindowAnalytics : IAnalyticsEventSource {
        /// <summary>
        /// One Tracker per hosted control name; entries are added on first activation and kept
        /// until the object is gone.
        /// </summary>
        private readonly Dictionary<string, Tracker> trackers = new Dictionary<string, Tracker>();

        private IDisposable watcher;

        /// <summary>
        /// Name of the tool window being timed; null until a tool window has been activated.
        /// </summary>
        private string activeToolWindowName;

        public void Start() {
            if( this.watcher == null ) {
                this.watcher = ServiceManager.DoWhenServiceCreated<IWindowService>( this.OnServiceCreated, this.OnServiceDestroying );
            }
        }

        public void Stop() {
            // Sends one event per tool window ever activated, with the seconds from Tracker.Stop
            // truncated to an int and its StartedTimes count.
            IAnalyticsService analytics = ServiceManager.Analytics;
            foreach( KeyValuePair<string, Tracker> item in this.trackers ) {
                analytics.Track( "ToolWindow", (object)new {
                    ToolWindowName = item.Key,
                    DurationActivationSeconds = ( int )item.Value.Stop().TotalSeconds,
                    CountActivation = item.Value.StartedTimes
                } );
            }
            this.watcher?.Dispose();
        }

        private void WindowActivated( IWindow window ) {
            // Documents, windows without a hosted control and controls with an empty name leave
            // the current tracking unchanged.
            if( !( window is IToolWindow toolWindow ) || toolWindow.HostedControl == null || string.IsNullOrEmpty( toolWindow.HostedControl.Name ) ) {
                return;
            }
            // Activating A then B calls StopTracking(null), a no-op, and starts A; then stops A
            // and starts B. Reactivating B stops and restarts its own tracker.
            this.StopTracking(this.activeToolWindowName);
            this.StartTracking(this.activeToolWindowName = toolWindow.HostedControl.Name);
        }

        private void StartTracking( string name ) {
            // Creates the tracker the first time a name is seen.
            if( !this.trackers.TryGetValue( name, out Tracker tracker ) ) {
                this.trackers.Add( name, tracker = new Tracker() );
            }
            tracker.Start();
        }

        private void StopTracking( string name ) {
            // Checks the field rather than the parameter; the only caller passes the field, so a
            // null name is skipped.
            if( this.activeToolWindowName != null ) {
                this.trackers[ name ].Stop();
            }
        }

        private void OnServiceCreated( IWindowService service ) {
            service.WindowActivated += this.WindowActivated;
        }

        /// <summary>
        /// Detaches the same handler attached in OnServiceCreated.
        /// </summary>
        private void OnServiceDestroying( IWindowService service ) {
            service.WindowActivated -= this.WindowActivated;
        }
    }
}

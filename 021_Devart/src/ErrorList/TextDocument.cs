/*
 * Holds the text of a file-backed document, keeping it in a private string until a text editor
 * exists and then reading and writing through that editor. Load reads the file, choosing an
 * encoding and reserving memory first, and clears the modified flag. Save writes Text in the
 * current Encoding and adopts the new file name unless it only writes a copy. CreateViewControl
 * creates the editor once and copies the stored text into it with change notifications suppressed.
 * For restore, a modified or new document is saved to a side file and later laid over the reloaded
 * original. Closing removes the document's errors from a loaded error list service.
 */
using Devart.Shell;
using Devart.Shell.Common;
using Devart.Shell.Common.Document;
using Devart.Shell.Common.Utils;
using System;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Runtime;
using System.Text;
using System.Threading.Tasks;

namespace ErrorList;

internal class TextDocument : Document, IPersistFileFormat, ISupportEncoding, IRestorableDocument, ITextDocument
{
    /// <summary>
    /// Null until CreateViewControl runs; while null, Text is kept in the text field.
    /// </summary>
    private ITextEditor editor;

    /// <summary>
    /// Set around text assignments made by code so that OnEditorTextChanged raises no "Text"
    /// property change for them.
    /// </summary>
    private bool suppressTextChanged;

    private string text;

    private Encoding encoding;

    /// <summary>
    /// Set by Dispose after the editor is unhooked, so that Modified stops asking the editor.
    /// </summary>
    private bool disposed;

    private string fileName;

    public string Text
    {
        get
        {
            if (editor != null)
            {
                return editor.Text;
            }

            return text;
        }
        set
        {
            if (editor != null)
            {
                editor.Text = value;
            }
            else
            {
                text = value;
            }
        }
    }

    public string FileName
    {
        get
        {
            return fileName;
        }
        set
        {
            // Moniker and the change notification follow only a real change, so assigning the same
            // name twice (Load and ApplyFileContent both do) raises one notification at most.
            if (!string.Equals(fileName, value, StringComparison.Ordinal))
            {
                fileName = value;
                base.Moniker = fileName;
                OnPropertyChanged("FileName");
            }
        }
    }

    public override bool Modified
    {
        get
        {
            // True when the base flag is set; otherwise the editor's own flag decides, and the
            // result is false with no editor or after disposal.
            if (!base.Modified)
            {
                if (!disposed)
                {
                    return editor?.Modified ?? false;
                }

                return false;
            }

            return true;
        }
    }

    protected virtual TextEditorType EditorType => TextEditorType.Text;

    /// <summary>
    /// The name of the view that shows the text.
    /// </summary>
    protected virtual string TextViewName => "Text";

    protected virtual Encoding DefaultEncoding => Encoding.Default;

    public virtual Encoding Encoding
    {
        get
        {
            // ReadFileText reads the field, not this property, so a null field still means that
            // the file's encoding should be detected.
            return encoding ?? DefaultEncoding;
        }
        set
        {
            encoding = value;
        }
    }

    public TextDocument(string e, IDocumentData a)
        : base(a)
    {
        InitialView = TextViewName;
        // A null encoding from the document data leaves the choice to detection in ReadFileText.
        encoding = a.Encoding;
        FileName = e;
        this.Name = Path.GetFileName(fileName);
        base.ImageId = 34;
        // The extension is compared without regard to case, so "NOTES.TXT" also gets the second
        // image id.
        if (string.Compare(Path.GetExtension(FileName), ".txt", StringComparison.InvariantCultureIgnoreCase) == 0)
        {
            base.ImageId = 36;
        }

        RegisterView(new DocumentView(this, InitialView, GlossaryRes.Text, "Text", string.Empty, -1));
    }

    public override void Load(string e)
    {
        FileName = e;
        this.Name = Path.GetFileName(FileName);
        ApplyFileContent(e, ReadFileText(e));
        base.IsNew = false;
        SetModified(false);
        base.Load(e);
    }

    public void Save(string fileName, int formatIndex, bool saveCopy)
    {
        // A normal save with no name goes to the current file; a copy gets no such fallback.
        if (!saveCopy && string.IsNullOrEmpty(fileName))
        {
            fileName = FileName;
        }

        StreamWriter streamWriter = new StreamWriter(fileName, append: false, Encoding);
        try
        {
            streamWriter.Write(Text);
            streamWriter.Flush();
        }
        finally
        {
            streamWriter.Close();
        }

        // A copy leaves IsNew, FileName and the modified flag as they were.
        if (saveCopy)
        {
            return;
        }

        base.IsNew = false;
        if (fileName != FileName)
        {
            FileName = fileName;
            this.Name = Path.GetFileName(fileName);
        }

        SetModified(false);
    }

    public override void OnClosing()
    {
        base.OnClosing();
        if (ServiceManager.IsServiceLoaded<IErrorListService>())
        {
            ServiceManager.ErrorList.RemoveErrors(base.Moniker);
        }
    }

    public override void SetModified(bool e)
    {
        if (editor != null)
        {
            editor.Modified = e;
        }

        base.SetModified(e);
    }

    public override IDocumentViewControl CreateViewControl(IDocumentView e)
    {
        if (editor == null)
        {
            // Built only once; later views get the same editor and its current text.
            editor = (ITextEditor)ServiceManager.TextEditors.CreateEditor(EditorType, e);
            ((IPropertyProvider)editor).SetProperty("Inplaced", false);
            editor.TextChanged += OnEditorTextChanged;
            suppressTextChanged = true;
            editor.Text = text;
            suppressTextChanged = false;
        }

        e.Visible = true;
        return editor;
    }

    public virtual string[] GetFormatList()
    {
        return new string[] { GlossaryRes.TextFileFilter };
    }

    protected override void Dispose(bool e)
    {
        if (e && editor != null)
        {
            editor.TextChanged -= OnEditorTextChanged;
            disposed = true;
        }

        base.Dispose(e);
    }

    private void ApplyFileContent(string e, string a)
    {
        FileName = e;
        this.Name = Path.GetFileName(e);
        suppressTextChanged = true;
        Text = a;
        suppressTextChanged = false;
        // A file that does not exist is treated as writable.
        base.ReadOnly = File.Exists(e) && (File.GetAttributes(e) & FileAttributes.ReadOnly) != 0;
    }

    private string ReadFileText(string e)
    {
        // The reservation request is four times the file length, or 1 when the length is not
        // positive; a length of 250 gives a request of 1000.
        int num = FileUtils.GetFileLength(e);
        if (num > 0)
        {
            num *= 4;
        }
        else
        {
            num = 1;
        }

        try
        {
            // Mono has no MemoryFailPoint (its constructor throws NotImplementedException): there the
            // read goes on without the reservation.
            using (Type.GetType("Mono.Runtime") == null ? new MemoryFailPoint(num) : null)
            {
                Encoding fileEncoding = encoding;
                // An encoding that detection reports as Encoding.Default is replaced by
                // DefaultEncoding and not stored; any other detected encoding is kept, so a later
                // Save writes it back.
                if (fileEncoding == null)
                {
                    fileEncoding = FileUtils.GetFileEncoding(e);
                    if (fileEncoding == Encoding.Default)
                    {
                        fileEncoding = DefaultEncoding;
                    }
                    else
                    {
                        encoding = fileEncoding;
                    }
                }

                StreamReader streamReader = new StreamReader(e, fileEncoding);
                if (streamReader != null)
                {
                    string fileText;
                    try
                    {
                        fileText = streamReader.ReadToEnd();
                    }
                    finally
                    {
                        streamReader.Close();
                    }

                    // A refusal throws OperationCanceledException, which aborts Load before the
                    // text is applied.
                    if (!CanOpenText(fileText))
                    {
                        throw new OperationCanceledException();
                    }

                    return fileText;
                }
            }
        }
        catch (OutOfMemoryException)
        {
            // MemoryFailPoint signals a failed reservation with InsufficientMemoryException, which
            // derives from OutOfMemoryException, so it ends up here as a message naming the file.
            throw new MessageException(string.Format(CultureInfo.InvariantCulture, ErrorsRes.FileSizeTooLarge, e));
        }

        return string.Empty;
    }

    /// <summary>
    /// Whether the text read from a file can be shown; a refusal cancels opening.
    /// </summary>
    protected virtual bool CanOpenText(string e)
    {
        return true;
    }

    private void OnEditorTextChanged(object e, TextChangedEventArgs a)
    {
        // Raises "Text" only for user edits, only while the document is new or the editor is
        // empty, and only once a window exists.
        if (!suppressTextChanged && (base.IsNew || editor.IsEmpty) && base.Window != null)
        {
            OnPropertyChanged("Text");
        }
    }

    bool IRestorableDocument.SaveForRestore(string fileName)
    {
        // The return value tells the caller whether a restore file was written.
        bool needsSave = Modified || base.IsNew;
        if (needsSave)
        {
            Save(fileName, -1, saveCopy: true);
        }

        return needsSave;
    }

    Task IRestorableDocument.RestoreDocument(string originalFile, string restoredFile)
    {
        if (!string.IsNullOrEmpty(originalFile) && File.Exists(originalFile))
        {
            // Load clears the modified flag, so the restored text must be applied after it; the
            // editor's replacement covers the whole text.
            Load(originalFile);
            if (!string.IsNullOrEmpty(restoredFile) && File.Exists(restoredFile))
            {
                string restoredText = ReadFileText(restoredFile);
                if (editor != null)
                {
                    editor.ReplaceText(Point.Empty, new Point(int.MaxValue, int.MaxValue), restoredText);
                }
                else
                {
                    Text = restoredText;
                    // Without an editor, the document is marked modified again by hand because
                    // Load has just cleared the flag.
                    SetModified(true);
                }
            }
        }
        else if (!string.IsNullOrEmpty(restoredFile) && File.Exists(restoredFile))
        {
            // With no original file, the restored text alone becomes the content.
            string restoredText = ReadFileText(restoredFile);
            if (editor != null)
            {
                editor.ReplaceText(Point.Empty, new Point(0, int.MaxValue), restoredText);
            }
            else
            {
                Text = restoredText;
                SetModified(true);
            }
        }

        return null;
    }
}

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Devart.Shell.Core.Interfaces.Services.Command;

namespace Devart.Shell.TextEditors
{
	/// <summary>
	/// The text editor the shell makes where the studio's code editor is not had: a rich text box whose lines and columns
	/// count from 0, whose markers colour their spans, and which runs the edit commands (Cut, Copy, Paste, Select All) and
	/// those whose handlers are registered with it.
	/// </summary>
	public partial class PlainTextEditor : RichTextBox, ICodeEditor, IPropertyProvider, ICommandTarget, IClipboardUser
	{
		private readonly Dictionary<string, object> properties = new Dictionary<string, object>();
		private readonly MarkerList markers;
		private readonly CommandTargetHelper commandHandlers = new CommandTargetHelper();
		private EventHandler<TextChangedEventArgs> textChanged;
		// Mono's own undo of a rich text box loses the text (Ctrl+Z left "yz" of three lines): the editor keeps its changes
		// itself, each as where it is, the text it took out and the text it put in.
		private readonly Stack<Tuple<int, string, string>> undo = new Stack<Tuple<int, string, string>>();
		private readonly Stack<Tuple<int, string, string>> redo = new Stack<Tuple<int, string, string>>();
		private string current = string.Empty;
		private bool restoring;

		public PlainTextEditor()
		{
			markers = new MarkerList(this);
			EditorSource = new Source();
			HideSelection = false;
			WordWrap = false;
			Font = new Font(FontFamily.GenericMonospace, 9f);
			properties["ShowLineNumbers"] = false;
			properties["ViewWhiteSpaces"] = false;
		}

		public object EditorSource { get; set; }

		public bool IsEmpty
		{
			get { return TextLength == 0; }
		}

		/// <summary>
		/// The text, set with the selection hidden: Mono's box, showing its selection while it has no focus, would put a
		/// caret at the start of a text emptied then and leave it there wherever CaretPosition goes.
		/// </summary>
		public override string Text
		{
			get { return base.Text; }
			set
			{
				bool hideSelection = HideSelection;
				HideSelection = true;
				base.Text = value;
				HideSelection = hideSelection;
				// A text set (a file loaded) starts the undo history afresh, as a Windows box does.
				if (!restoring)
				{
					undo.Clear();
					redo.Clear();
					current = base.Text;
				}
			}
		}

		public ITextMarkerCollection Markers
		{
			get { return markers; }
		}

		public int LinesCount
		{
			get { return GetLineFromCharIndex(TextLength) + 1; }
		}

		public Point CaretPosition
		{
			get
			{
				return Position(SelectionStart);
			}
			set
			{
				Select(CharIndex(value), 0);
			}
		}

		public TextSpan Selection
		{
			get { return new TextSpan(Position(SelectionStart), Position(SelectionStart + SelectionLength)); }
		}

		event EventHandler<TextChangedEventArgs> ITextEditor.TextChanged
		{
			add { textChanged += value; }
			remove { textChanged -= value; }
		}

		public event EventHandler<TextMouseEventArgs> MouseAction;

		public void ReplaceText(Point start, Point end, string text)
		{
			int first = CharIndex(start);
			Select(first, CharIndex(end) - first);
			SelectedText = text;
		}

		public Point PosToClient(int column, int line)
		{
			return GetPositionFromCharIndex(CharIndex(new Point(column, line)));
		}

		public Point TextToScreen(int column, int line)
		{
			return PointToScreen(PosToClient(column, line));
		}

		public bool CanCut
		{
			get { return !ReadOnly && SelectionLength > 0; }
		}

		public bool CanCopy
		{
			get { return SelectionLength > 0; }
		}

		public bool CanPaste
		{
			get { return !ReadOnly && Clipboard.ContainsText(); }
		}

		void IClipboardUser.Paste()
		{
			Paste(DataFormats.GetFormat(DataFormats.Text));
		}

		public bool IsPropertySupported(string name)
		{
			return true;
		}

		public object GetProperty(string name)
		{
			if (name == "WordWrap")
				return WordWrap;
			if (name == "Font")
				return Font;
			object value;
			return properties.TryGetValue(name, out value) ? value : null;
		}

		/// <summary>
		/// WordWrap wraps the lines and Font is the text's font; the other options (line numbers, gutter, white space...) are
		/// kept but not drawn.
		/// </summary>
		public void SetProperty(string name, object value)
		{
			if (name == "WordWrap")
				WordWrap = Convert.ToBoolean(value);
			else if (name == "Font" && value is Font font)
				Font = font;
			else if (name == "BackColor" && value is Color color && !color.IsEmpty)
				BackColor = color;
			else
				properties[name] = value;
		}

		public CommandStatus InvokeCommand(ICommand command, object instance)
		{
			if (command == null)
				return CommandStatus.NotHandled;
			CommandStatus registered = commandHandlers.InvokeCommand(command, instance);
			if (registered != CommandStatus.NotSupported)
				return registered;
			return Edit(this, command.Name) ? CommandStatus.Handled : CommandStatus.NotHandled;
		}

		public CommandStatus UpdateCommand(ICommand command, object instance)
		{
			CommandStatus registered = commandHandlers.UpdateCommand(command, instance);
			if (registered != CommandStatus.NotSupported)
				return registered;
			bool? enabled = CanEdit(this, command?.Name);
			if (enabled == null)
				return CommandStatus.NotHandled;
			command.Enabled = enabled.Value;
			return CommandStatus.Handled;
		}

		/// <summary>
		/// Whether the edit command (Cut, Copy, Paste, Select All) can run on the text box; null for another.
		/// </summary>
		internal static bool? CanEdit(TextBoxBase box, string command)
		{
			switch (command)
			{
				case "Cut": return !box.ReadOnly && box.SelectionLength > 0;
				case "Copy": return box.SelectionLength > 0;
				case "Paste": return !box.ReadOnly;
				case "SelectAll": return box.TextLength > 0;
				default: return null;
			}
		}

		/// <summary>
		/// Runs the edit command on the text box (a paste takes the clipboard's text); false for another command.
		/// </summary>
		internal static bool Edit(TextBoxBase box, string command)
		{
			if (command == "Cut")
				box.Cut();
			else if (command == "Copy")
				box.Copy();
			else if (command == "Paste" && box is IClipboardUser user)
				user.Paste();
			else if (command == "Paste")
				box.Paste();
			else if (command == "SelectAll")
				box.SelectAll();
			else
				return false;
			return true;
		}

		/// <summary>
		/// Vertically in lines (the first shown and how many fit), horizontally in columns (of the widest line).
		/// </summary>
		public void GetScrollInfo(bool vertical, out int minimum, out int maximum, out int position, out int pageSize)
		{
			minimum = 0;
			int lineHeight = Math.Max(1, Font.Height);
			int charWidth = Math.Max(1, TextRenderer.MeasureText("M", Font).Width);
			if (vertical)
			{
				maximum = LinesCount - 1;
				position = GetLineFromCharIndex(GetCharIndexFromPosition(new Point(1, 1)));
				pageSize = Math.Max(1, ClientSize.Height / lineHeight);
			}
			else
			{
				maximum = 0;
				foreach (string line in Lines)
					maximum = Math.Max(maximum, line.Length);
				position = 0;
				pageSize = Math.Max(1, ClientSize.Width / charWidth);
			}
		}

		/// <summary>
		/// Brings the line (vertical) into view; horizontally, shows the longest line in view from the column on: the caret is
		/// put a page past the column, then left on it (put back, Mono's box would scroll back to it).
		/// </summary>
		public void SetScrollPosition(bool vertical, int position)
		{
			if (!vertical)
			{
				GetScrollInfo(true, out int minimum, out int maximum, out int top, out int shown);
				string[] lines = Lines;
				int longest = Enumerable.Range(top, Math.Max(0, Math.Min(shown, lines.Length - top))).OrderByDescending(l => lines[l].Length).FirstOrDefault();
				GetScrollInfo(false, out minimum, out maximum, out int left, out int page);
				foreach (int column in new[] { position + page - 1, position })
				{
					Select(GetFirstCharIndexFromLine(longest) + Math.Max(0, Math.Min(column, longest < lines.Length ? lines[longest].Length : 0)), 0);
					ScrollToCaret();
				}
				return;
			}
			int line = Math.Max(0, Math.Min(position, LinesCount - 1));
			int caret = SelectionStart, length = SelectionLength;
			Select(GetFirstCharIndexFromLine(line), 0);
			ScrollToCaret();
			Select(caret, length);
		}

		protected override void OnTextChanged(EventArgs e)
		{
			string text = base.Text;
			if (!restoring && text != current)
			{
				int start = 0, end = 0;
				while (start < text.Length && start < current.Length && text[start] == current[start])
					start++;
				while (end < text.Length - start && end < current.Length - start && text[text.Length - 1 - end] == current[current.Length - 1 - end])
					end++;
				undo.Push(Tuple.Create(start, current.Substring(start, current.Length - start - end), text.Substring(start, text.Length - start - end)));
				redo.Clear();
				current = text;
			}
			base.OnTextChanged(e);
			textChanged?.Invoke(this, new TextChangedEventArgs());
		}

		/// <summary>
		/// Ctrl+Z takes the last change back, Ctrl+Y makes it again; the caret goes after the text put back.
		/// </summary>
		protected override void OnKeyDown(KeyEventArgs e)
		{
			if (e.KeyData != (Keys.Control | Keys.Z) && e.KeyData != (Keys.Control | Keys.Y))
			{
				base.OnKeyDown(e);
				return;
			}
			e.SuppressKeyPress = true;
			bool back = e.KeyData == (Keys.Control | Keys.Z);
			if (!ReadOnly && (back ? undo : redo).Count > 0)
			{
				Tuple<int, string, string> change = (back ? undo : redo).Pop();
				(back ? redo : undo).Push(change);
				string taken = back ? change.Item3 : change.Item2, put = back ? change.Item2 : change.Item3;
				current = current.Remove(change.Item1, taken.Length).Insert(change.Item1, put);
				restoring = true;
				Text = current;
				restoring = false;
				Select(change.Item1 + put.Length, 0);
			}
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);
			MouseAction?.Invoke(this, new TextMouseEventArgs(e.Button, e.Clicks, e.X, e.Y, e.Delta));
		}

		/// <summary>
		/// Handlers of commands of the editor's owner (its tool window's, for example), asked before the editor's own.
		/// </summary>
		public void RegisterCommandHandlers(string commandName, string commandGroup, CommandHandler invoke, CommandHandler update)
		{
			commandHandlers.RegisterCommandHandlers(commandName, commandGroup, invoke, update);
		}

		public event EventHandler<TextPaintEventArgs> TextPainted;

		/// <summary>
		/// Tells of each paint of the text once the box painted it.
		/// </summary>
		protected override void WndProc(ref Message m)
		{
			base.WndProc(ref m);
			if (m.Msg == 0x000F)
			{
				using (Graphics graphics = CreateGraphics())
				{
					markers.Draw(graphics);
					TextPainted?.Invoke(this, new TextPaintEventArgs(graphics));
				}
			}
		}

		private Point Position(int charIndex)
		{
			int line = GetLineFromCharIndex(charIndex);
			return new Point(charIndex - GetFirstCharIndexFromLine(line), line);
		}

		private int CharIndex(Point position)
		{
			int line = Math.Max(0, Math.Min(position.Y, LinesCount - 1));
			int first = GetFirstCharIndexFromLine(line);
			int next = line + 1 < LinesCount ? GetFirstCharIndexFromLine(line + 1) - 1 : TextLength;
			return Math.Min(first + Math.Max(0, position.X), next);
		}

		private sealed class Source : LanguageService.IIdentifiedByMoniker
		{
			public string Moniker { get; set; }
		}

		private sealed class Marker : ITextMarker
		{
			public Marker(TextSpan span)
			{
				Span = span;
			}

			public TextSpan Span { get; }
		}

		/// <summary>
		/// Each marker gives its span a highlight background and a frame.
		/// </summary>
		private sealed class MarkerList : List<ITextMarker>, ITextMarkerCollection
		{
			private readonly PlainTextEditor editor;

			public MarkerList(PlainTextEditor editor)
			{
				this.editor = editor;
			}

			public ITextMarker Add(TextMarkerType type, TextSpan span)
			{
				Marker marker = new Marker(span);
				Add(marker);
				Paint(span, SystemColors.Info);
				editor.Invalidate();
				return marker;
			}

			public void RemoveAll()
			{
				if (editor.IsDisposed)
					return;
				foreach (ITextMarker marker in this)
					Paint(marker.Span, editor.BackColor);
				Clear();
				editor.Invalidate();
			}

			/// <summary>
			/// Frames each span on the painted text: Mono's rich text box keeps a selection's back colour but does not
			/// draw it.
			/// </summary>
			public void Draw(Graphics graphics)
			{
				using (Pen pen = new Pen(SystemColors.Highlight))
				{
					foreach (ITextMarker marker in this)
					{
						Point start = editor.PosToClient(marker.Span.Start.X, marker.Span.Start.Y);
						Point end = editor.PosToClient(marker.Span.End.X, marker.Span.End.Y);
						graphics.DrawRectangle(pen, start.X, start.Y, Math.Max(1, end.X - start.X), editor.Font.Height);
					}
				}
			}

			/// <summary>
			/// The markers go with their editor: nothing is left to free but the list.
			/// </summary>
			public void Dispose()
			{
				Clear();
			}

			private void Paint(TextSpan span, Color color)
			{
				int caret = editor.SelectionStart, length = editor.SelectionLength;
				int start = editor.CharIndex(span.Start);
				editor.Select(start, Math.Max(0, editor.CharIndex(span.End) - start));
				editor.SelectionBackColor = color;
				editor.Select(caret, length);
			}
		}
	}
}

using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Text;
using Devart.Shell;
using Devart.Shell.Common.Document;
using Devart.SytaTor.Common.MySql;
using Devart.SytaTor.Interfaces;
using Devart.SytaTor.LanguageService;
using Devart.SytaTor.LanguageService.Lexer;
using Devart.SytaTor.LanguageService.MySql;

namespace Devart.SytaTor.ScriptSupport.MySql
{
	/// <summary>
	/// The studio's SQL document (.sql files, New SQL): a text document on a connection and a database of its server, whose
	/// editor is the MySQL code editor. Execute runs its text on the connection once the listeners of BeforeScriptExecuteEvent
	/// let it, and tells of the run by QueryExecutedEvent. Errors it is given for its text go to the error list and lead back
	/// to their place in the editor. The AI assistant reads its selection and statements and inserts code through it.
	/// </summary>
	internal class SqlDocument : ErrorList.TextDocument, ISqlDocument, IConnectable, IErrorProvider, ICodeEditorHost
	{
		/// <summary>
		/// The provider id the MySQL execution rules are kept under.
		/// </summary>
		private static readonly Guid RulesProviderId = new Guid(ExecutionWarnings.MySql.ExecutionWarningsOptionsController.RulesProviderId);

		public SqlDocument(string moniker, IDocumentData documentData)
			: base(moniker, documentData)
		{
		}

		public string DatabaseName { get; set; }

		public IDataConnectionSupport ConnectionSupport { get; set; }

		protected override TextEditorType EditorType
		{
			get { return TextEditorType.SQL; }
		}

		/// <summary>
		/// Save As offers SQL files (a name typed without an extension takes .sql).
		/// </summary>
		public override string[] GetFormatList()
		{
			return new[] { DbStringsRes.SqlFileFilter };
		}

		/// <summary>
		/// The SQL text is the "Code" view, whose control is the editor.
		/// </summary>
		protected override string TextViewName
		{
			get { return "Code"; }
		}

		/// <summary>
		/// The editor of the view, with the MySQL language service's source of its text; it is the view's control.
		/// </summary>
		public override IDocumentViewControl CreateViewControl(IDocumentView view)
		{
			ICodeEditor editor = (ICodeEditor)base.CreateViewControl(view);
			if (!(editor.EditorSource is IDbEditorSource))
				ServiceManager.GetContainer(Constants.MySqlProviderId).Resolve<ILanguageService>().CreateEditorSource(editor);
			if (view is DocumentView documentView)
				documentView.Control = editor;
			return editor;
		}

		/// <summary>
		/// Runs the text statement by statement (DELIMITER commands change the delimiter) from the document's database (a USE of
		/// the script holds for the statements after it), unless a listener of BeforeScriptExecuteEvent cancels it (false). An
		/// error of the server ends the run, is listed in the error list at its statement (a run clears the document's errors
		/// first) and is thrown.
		/// </summary>
		public bool Execute()
		{
			string text = Text;
			BeforeScriptExecuteEventArgs before = new BeforeScriptExecuteEventArgs(text, RulesProviderId, ConnectionSupport.DataConnection?.CategoryId ?? Guid.Empty);
			ServiceManager.Events.GetEvent<BeforeScriptExecuteEvent>().Publish(before);
			if (before.CancelExecution)
				return false;

			QueryExecutedEventArgs executed = new QueryExecutedEventArgs { Moniker = Moniker, FileName = FileName, Database = DatabaseName, QueryText = text, ConnectionSupport = ConnectionSupport, Status = ExecutionStatus.Error };
			Stopwatch watch = Stopwatch.StartNew();
			try
			{
				string database = DatabaseName;
				ServiceManager.ErrorList.RemoveErrors(Moniker);
				foreach (KeyValuePair<TextSpan, string> statement in SplitStatements(text))
				{
					try
					{
						QueryHelper.ExecuteNonQuery(ConnectionSupport, statement.Value, database);
					}
					catch (System.Data.Common.DbException exception)
					{
						AddError(ErrorCategory.Error, exception.Message, Moniker, statement.Key.Shift(1, 1));
						throw;
					}
					database = null;
				}
				executed.Status = ExecutionStatus.Succeed;
			}
			finally
			{
				executed.Duration = watch.Elapsed;
				executed.Connection = ConnectionSupport.IsOpen ? ConnectionSupport.Connection : null;
				ServiceManager.Events.GetEvent<QueryExecutedEvent>().Publish(executed);
			}
			return true;
		}

		/// <summary>
		/// The data is the error's span in the text (one-based, as the error list's); the list shows its start's line and column.
		/// </summary>
		public IError AddError(ErrorCategory category, string description, string moniker, object data)
		{
			IError error = new HtmlError(this, category, description, moniker, data is TextSpan span ? span : TextSpan.Empty);
			ServiceManager.ErrorList.Add(error);
			return error;
		}

		public bool CanNavigate(IError error)
		{
			return Window != null;
		}

		public void NavigateToError(IError error)
		{
			Window.Show();
			ICodeEditor editor = this.GetTextEditor();
			if (editor != null)
				editor.CaretPosition = new System.Drawing.Point(error.Span.Start.X - 1, error.Span.Start.Y - 1);
		}

		public void OnRemoveError(IError error)
		{
		}

		/// <summary>
		/// The editor's selection (zero-based column and line); empty without an editor.
		/// </summary>
		public TextSpan Selection
		{
			get { return this.GetTextEditor()?.Selection ?? TextSpan.Empty; }
		}

		public Point CaretPosition
		{
			get { return this.GetTextEditor()?.CaretPosition ?? Point.Empty; }
		}

		public bool CanReplaceText
		{
			get
			{
				ICodeEditor editor = this.GetTextEditor();
				return editor != null && !editor.ReadOnly;
			}
		}

		public string GetSpanText(Point start, Point end)
		{
			string text = Text ?? string.Empty;
			int first = Offset(text, start);
			return text.Substring(first, Math.Max(0, Offset(text, end) - first));
		}

		/// <summary>
		/// The statement, as Execute splits the text, that ends at or after the position (the first whose delimiter does);
		/// empty when the position lies past the last.
		/// </summary>
		public string GetStatementByPosition(Point position)
		{
			foreach (KeyValuePair<TextSpan, string> statement in SplitStatements(Text ?? string.Empty))
			{
				if (statement.Key.End.Y > position.Y || statement.Key.End.Y == position.Y && statement.Key.End.X >= position.X)
					return statement.Value.Trim();
			}
			return string.Empty;
		}

		public void ReplaceText(Point start, Point end, string text)
		{
			this.GetTextEditor()?.ReplaceText(start, end, text);
		}

		/// <summary>
		/// The index in the text of a position (column and line from 0), kept inside the text and its line.
		/// </summary>
		private static int Offset(string text, Point position)
		{
			int offset = 0;
			for (int line = 0; line < position.Y; line++)
			{
				int next = text.IndexOf('\n', offset);
				if (next < 0)
					return text.Length;
				offset = next + 1;
			}
			int end = text.IndexOf('\n', offset);
			return Math.Min(offset + Math.Max(0, position.X), end < 0 ? text.Length : end);
		}

		/// <summary>
		/// The statements of the text, each with its span: from its first token that isn't blank to the end of its delimiter.
		/// </summary>
		private static IEnumerable<KeyValuePair<TextSpan, string>> SplitStatements(string text)
		{
			StringBuilder statement = new StringBuilder();
			Point start = Point.Empty;
			foreach (IToken token in new MySqlLexer().GetTokens(text, true).AsEnumerable())
			{
				if (token.Type == MySqlTokens.Delimiter || token.Type == MySqlTokens.DelimiterCommand || token.Type == MySqlTokens.Eof)
				{
					if (statement.ToString().Trim().Length > 0)
						yield return new KeyValuePair<TextSpan, string>(new TextSpan(start, token.End), statement.ToString());
					statement.Clear();
					start = token.End;
				}
				else
				{
					if (statement.ToString().Trim().Length == 0)
						start = token.Start;
					statement.Append(token.Text);
				}
			}
		}
	}
}

/*
 * Supplies SQL coloring data. SqlSyntaxHighlighter turns a lexer token type into a hex color taken
 * from the editor's style table. TokensParser walks the tokens of one SQL text, flagging strings,
 * comments, line breaks and line starts. The highlighter keeps its style table in step with the
 * user's "Text" options and the light or dark visual style, through service subscriptions that
 * last until Dispose. The parser lexes its text lazily, on the first token request.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Devart.SytaTor;
using Devart.SytaTor.LanguageService;
using Devart.SytaTor.LanguageService.MySql;
using Devart.ComponentModel.Data;
using Devart.Shell;
using Devart.Shell.Common;
using Markdig;
using QWhale.Syntax;
using QWhale.Syntax.Lexer;
using Devart.SytaTor.Copilot.ViewModel.WebSearch;

namespace Devart.SytaTor.Copilot.ViewModel
{
	/// <summary>
	/// Copies the user's editor style options into the shared lexer style table and reads colors
	/// back from it. Dispose the instance to drop its option and visual style subscriptions.
	/// </summary>
	internal sealed class SqlSyntaxHighlighter : IDisposable
	{
		private readonly Lazy<ISqlLexerStyleColorer> _sqlLexerStyleColorer;
		private readonly Lazy<ISyntaxSchema> _syntaxSchema;
		private readonly IDisposable _subscribeToOptionsChange;
		private readonly IDisposable _subscribeToVisualStyleChange;

		/// <summary>
		/// Initializes a new instance of the <see cref="SqlSyntaxHighlighter"/> class.
		/// </summary>
		public SqlSyntaxHighlighter(IIocContainer container)
		{
			// Both services are resolved on first use, so the constructor only captures the
			// container.
			_sqlLexerStyleColorer = new Lazy<ISqlLexerStyleColorer>(() => container.Resolve<ISqlLexerStyleColorer>());
			_syntaxSchema = new Lazy<ISyntaxSchema>(() => container.Resolve<ISyntaxSchema>());

			// Once the option service exists, the current "Text" styles are applied at once and
			// later changes are followed. The second delegate removes the handler, and the
			// returned handle is disposed in Dispose.
			_subscribeToOptionsChange = ServiceManager.DoWhenServiceCreated<IOptionService>(o =>
			{
				ApplyEdiotrStylesOptions(o.GetOptionGroup("Text") as IEditorStylesOptionGroup);
				o.OptionsChanged += OptionsChanged;
			}, o => { o.OptionsChanged -= OptionsChanged; });

			// Styles are applied on subscription and on each StyleChanged because the custom
			// styles read below depend on whether the visual style is dark.
			_subscribeToVisualStyleChange = ServiceManager.DoWhenServiceCreated<IVisualStyleService>(vs =>
			{
				VisualStyleChanged(vs, EventArgs.Empty);
				vs.StyleChanged += VisualStyleChanged;
			}, vs =>
			{
				vs.StyleChanged -= VisualStyleChanged;
			});
		}

		/// <summary>
		/// Updates the styles by options.
		/// </summary>
		/// <param name="optionGroup">The option group.</param>
		private void ApplyEdiotrStylesOptions(IEditorStylesOptionGroup optionGroup)
		{
			// Styles are edited in place on the resolved colorer, so later GetColorByToken calls
			// see the new colors. Only styles whose Name appears in the custom set change, and
			// each of the three parts is copied only when its EnabledControls flag is set.
			var styles = _sqlLexerStyleColorer.Value as IList<ILexStyle>;
			var customStyles = optionGroup.GetStyles(ServiceManager.VisualStyle.IsDark);
			for (var i = 0; i < styles.Count; i++)
			{
				if (customStyles.ContainsKey(styles[i].Name))
				{
					var customStyle = customStyles[styles[i].Name];

					if ((customStyle.EnabledControls & EnabledControls.ForeColor) != 0)
					{
						// A Transparent custom color is stored as Color.Empty rather than as
						// transparent.
						styles[i].ForeColor = customStyle.ForeColor != Color.Transparent ? customStyle.ForeColor : Color.Empty;
					}

					if ((customStyle.EnabledControls & EnabledControls.FontStyle) != 0)
					{
						styles[i].FontStyle = customStyle.FontStyle;
					}

					if ((customStyle.EnabledControls & EnabledControls.BackColor) != 0)
					{
						styles[i].BackColor = customStyle.BackColor != Color.Transparent ? customStyle.BackColor : Color.Empty;
					}
				}
			}
		}

		/// <summary>
		/// Options the changed.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="OptionsChangedEventArgs"/> instance containing the event data.</param>
		private void OptionsChanged(object sender, OptionsChangedEventArgs e)
		{
			// Changes to other option groups leave the styles untouched.
			if (e.OptionGroupId == "Text")
			{
				ApplyEdiotrStylesOptions(e.OptionGroup as IEditorStylesOptionGroup);
			}
		}

		/// <summary>
		/// Visuals the style changed.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		private void VisualStyleChanged(object sender, EventArgs e)
		{
			ApplyEdiotrStylesOptions(ServiceManager.Options.GetOptionGroup("Text") as IEditorStylesOptionGroup);
		}

		public bool TryGetColor(int tokenType, out string colorString)
		{
			// Returns true for every token type. The alpha channel is dropped and each channel is
			// written as two lowercase hex digits, so R=255, G=128, B=0 gives "#ff8000".
			Color color = _sqlLexerStyleColorer.Value.GetColorByToken(_syntaxSchema.Value.GetTokenInfo(tokenType));

			colorString = $"#{color.R:x2}{color.G:x2}{color.B:x2}";
			return true;
		}

		public void Dispose()
		{
			_subscribeToOptionsChange?.Dispose();
			_subscribeToVisualStyleChange?.Dispose();
		}
	}

	/// <summary>
	/// Wraps a lexer token stream. After each NextToken it exposes the current token's text and
	/// type, plus flags describing it; the flags are reset at each step.
	/// </summary>
	internal sealed class TokensParser
	{
		private const int BreakLineTokenType = 13;

		private readonly Lazy<ISqlTokenSource> _tokenSource;
		private readonly Lazy<ISchemaObjectNameConverter> _schemaObjectNameConverter;
		/// <summary>
		/// Line (Y) on which the last seen token ended; used to detect when a token begins a new
		/// line.
		/// </summary>
		private int _x;

		public TokensParser(IIocContainer container, string text)
		{
			var lexer = (MultiLineLexer)container.Resolve<ITokenSourceProvider>();
			// The text is lexed on the first access of TokenSource, so read Token and Type only
			// after NextToken has returned true.
			_tokenSource = new Lazy<ISqlTokenSource>(() => lexer.ParseTokens(text, false, null, false));
			_schemaObjectNameConverter = new Lazy<ISchemaObjectNameConverter>(() => container.Resolve<ISchemaObjectNameConverter>());
		}

		public bool IsQuot { get; private set; }

		public bool IsComment { get; private set; }

		public bool IsString { get; private set; }

		public bool IsXmlString { get; private set; }

		public bool IsStartLine { get; private set; }

		public int X { get; private set; }

		public string Token => TokenSource.CurrentToken.Text;

		public int Type => TokenSource.CurrentToken.RealType;

		private ISqlTokenSource TokenSource => _tokenSource.Value;

		private ISchemaObjectNameConverter SchemaObjectNameConverter => _schemaObjectNameConverter.Value;

		public bool NextToken()
		{
			// Returns false when the stream ends or yields a token of type -1. Otherwise it
			// classifies exactly one token and returns true.
			while (TokenSource.NextToken())
			{
				int type = TokenSource.CurrentToken.Type;
				if (type == -1)
					return false;

				IsStartLine = false;
				IsString = IsComment = IsXmlString = IsQuot = false;

				//
				// Increase the current line count
				//
				if (_x != TokenSource.CurrentToken.End.Y)
				{
					//
					// Is start current line
					//
					if (TokenSource.CurrentToken.Start.Y != _x)
					{
						X = 0;

						//
						// Increase x relative to break of line
						//
						if (type == BreakLineTokenType)
							X = TokenSource.CurrentToken.Text.Length;

						IsStartLine = true;
					}

					// _x follows the end line even for multi-line tokens, so a token continuing
					// from the previous line is not counted as a line start.
					_x = TokenSource.CurrentToken.End.Y;
				}

				//
				// Is line breaking
				//
				if (type == BreakLineTokenType)
					IsQuot = true;
				else if (TokenInfo.IsString(type))
				{
					IsString = true;
					// Only string tokens are checked for XML.
					IsXmlString = IsXmlToken(TokenSource.CurrentToken.Text);
				}
				else if (TokenInfo.IsComment(type))
					IsComment = true;
				return true;
			}
			return false;
		}

		private bool IsXmlToken(string text)
		{
			// Example: a quoted string holding <xsd:schema ...>...</xsd:schema> gives true once
			// the quotes are removed and whitespace is trimmed. The prefix and suffix checks are
			// case-sensitive.
			var unquotedString = SchemaObjectNameConverter.ClearStringQuotes(text).Trim();

			return (unquotedString.StartsWith("<schema") && unquotedString.EndsWith("/schema>"))
				|| (unquotedString.StartsWith("<xsd:schema") && unquotedString.EndsWith("/xsd:schema>"));
		}
	}
}

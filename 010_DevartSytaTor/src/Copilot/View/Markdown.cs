/*
 * Turns chat Markdown into HTML for the Copilot view and turns rendered code back into plain text
 * for copying. Format runs a Markdig pipeline that adds two extensions.
 * ScriptingCodeBlockExtension renders fenced code through an HTML template, with SQL lines
 * coloured per token. HighlightSqlCodeSyntaxExtension tags paragraphs and renders emphasis as bold
 * spans. Each rendered code line ends with a marker. Normalization later maps that marker back to
 * a line break when text is taken from a code block. One SqlSyntaxHighlighter, created and
 * disposed by Markdown, is shared with the code-block renderer.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Devart.SytaTor.Copilot.View.Chat;
using Devart.Shell;
using DevExpress.Utils.Html;
using Markdig;
using Markdig.Extensions.AutoLinks;
using Markdig.Helpers;
using Markdig.Parsers;
using Markdig.Parsers.Inlines;
using Markdig.Renderers;
using Markdig.Renderers.Html;
using Markdig.Renderers.Html.Inlines;
using Markdig.Renderers.Normalize;
using Markdig.Renderers.Normalize.Inlines;
using Markdig.Syntax;
using Markdig.Syntax.Inlines;
using Devart.SytaTor.Copilot.ViewModel;
using CodeBlockRenderer = Markdig.Renderers.Html.CodeBlockRenderer;
using CodeInlineRenderer = Markdig.Renderers.Html.Inlines.CodeInlineRenderer;
using EmphasisInlineRenderer = Markdig.Renderers.Html.Inlines.EmphasisInlineRenderer;

namespace Devart.SytaTor.Copilot.View
{
	internal class Markdown : IDisposable
	{
		private readonly SqlSyntaxHighlighter _syntaxHighlight;
		private readonly MarkdownPipeline _pipeline;

		/// <summary>
		/// Applied to Format's whole HTML output. Only these three entities are turned back into
		/// characters; "&amp;lt;" stays escaped.
		/// </summary>
		private static readonly KeyValuePair<string, string>[] UnsReplacements = new[]
		{
			new KeyValuePair<string, string>("&gt;", ">"),
			new KeyValuePair<string, string>("&amp;", "&"),
			new KeyValuePair<string, string>("&quot;", "\"")
		};

		/// <summary>
		/// Used by Pretty to escape text before it is written as HTML. All keys are one character
		/// long, and output is never rescanned, so "a&lt;b" becomes "a&amp;lt;b" and the "&amp;" of
		/// the inserted entity is not escaped again.
		/// </summary>
		private static readonly KeyValuePair<string, string>[] ToolTipReplacements = new[]
		{
			new KeyValuePair<string, string>("<", "&lt;"),
			new KeyValuePair<string, string>(">", "&gt;"),
			new KeyValuePair<string, string>("&", "&amp;"),
			new KeyValuePair<string, string>("\"", "&quot;")
		};

		/// <summary>
		/// The first key is the two-character marker that WriteSqlString and WriteString append to
		/// every code line. Mapping it to Environment.NewLine restores line breaks, and
		/// non-breaking spaces become plain spaces.
		/// </summary>
		private static readonly KeyValuePair<string, string>[] PasteNormalizationReplacements = new[]
		{
			new KeyValuePair<string, string>("\u200E ", Environment.NewLine),
			new KeyValuePair<string, string>("\u00A0", " ")
		};

		/// <summary>
		/// The highlighter is created first because the scripting extension and its block renderer
		/// keep a reference to this same instance. The pipeline is built once and reused by every
		/// Format call.
		/// </summary>
		public Markdown(IIocContainer iocContainer)
		{
			_syntaxHighlight = new SqlSyntaxHighlighter(iocContainer);

			MarkdownPipelineBuilder builder = new MarkdownPipelineBuilder();
			MarkdownExtensions.UseAdvancedExtensions(builder);
			builder.Extensions.AddIfNotAlready(new ScriptingCodeBlockExtension(iocContainer, _syntaxHighlight));
			builder.Extensions.AddIfNotAlready(new HighlightSqlCodeSyntaxExtension());
			_pipeline = builder.Build();
		}

		/// <summary>
		/// Markdown owns the shared highlighter, so disposing it also affects the block renderer
		/// that holds the same reference.
		/// </summary>
		public void Dispose()
		{
			_syntaxHighlight?.Dispose();
		}

		public string Format(string text)
		{
			// Null or empty input gives an empty string without running the pipeline. Example:
			// "&amp;gt;" in the HTML becomes "&gt;", because "&amp;" matches first and the
			// following "gt;" is not rescanned.
			return String.IsNullOrEmpty(text) ? string.Empty : RemoveWhitespace(Markdig.Markdown.ToHtml(text, _pipeline), UnsReplacements);
		}

		public static string Pretty(string unformatted)
		{
			return RemoveWhitespace(unformatted, ToolTipReplacements);
		}

		public static string Normalization(string formatted)
		{
			return RemoveWhitespace(formatted, PasteNormalizationReplacements);
		}

		/// <summary>
		/// Walks up from the element through its ancestors until it meets a div with class "code".
		/// The text of every text node under that block's "code-body" element is joined in document
		/// order and paste-normalized. The result is empty when there is no such ancestor, when no
		/// code-body is found, or when an exception is traced.
		/// </summary>
		public static string Normalization(DxHtmlElement element)
		{
			DxHtmlElement current = element;
			try
			{
				while (true)
				{
					var parent = current.ParentNode as DxHtmlElement;
					// The loop stops before testing an element that has no parent, so the topmost
					// element is never treated as a code block.
					if (parent == null)
						break;

					if (current.NodeName == "div" && current.ClassName == "code")
					{
						DxHtmlElement codeBody = current.FindElement(e => e.ClassName == "code-body");
						if (codeBody != null)
						{
							StringBuilder builder = new StringBuilder();
							Visit(codeBody, n =>
							{
								if (n is DxHtmlTextElement textElement)
								{
									builder.Append(textElement.Text);
								}
							});
							return RemoveWhitespace(builder.ToString(), PasteNormalizationReplacements);
						}
					}
					current = parent;
				}
			}
			catch (Exception ex)
			{
				ServiceManager.TraceException(typeof(Markdown), ex);
			}

			return string.Empty;
		}

		/// <summary>
		/// Pre-order traversal: the visitor sees a node before its children, and both branches call
		/// it, so leaf nodes are visited too.
		/// </summary>
		private static void Visit(DxHtmlNode node, Action<DxHtmlNode> visitor)
		{
			if (node.ChildNodes.Count > 0)
			{
				visitor(node);
				foreach (DxHtmlNode childNode in node.ChildNodes)
				{
					Visit(childNode, visitor);
				}
			}
			else
			{
				visitor(node);
			}
		}

		/// <summary>
		/// Despite its name, it performs a single left-to-right pass of literal substring
		/// replacements. Null, empty, or no replacements return the input unchanged.
		/// </summary>
		private static string RemoveWhitespace(string sql, params KeyValuePair<string, string>[] replacements)
		{
			if (string.IsNullOrEmpty(sql) || replacements is null || !replacements.Any())
				return sql;

			StringBuilder builder = new StringBuilder(sql.Length);
			// Longer keys are tried first, so at any index the longest matching key wins.
			// OrderByDescending is stable, so keys of equal length keep their declared order.
			var sortedReplacements = replacements.OrderByDescending(x => x.Key.Length).ToArray();

			for (int i = 0; i < sql.Length; i++)
			{
				bool replaced = false;
				foreach (var replacement in sortedReplacements)
				{
					if (i + replacement.Key.Length <= sql.Length &&
						string.Compare(sql, i, replacement.Key, 0, replacement.Key.Length) == 0)
					{
						builder.Append(replacement.Value);
						// The loop's own increment adds the final 1, so scanning resumes just
						// after the matched key.
						i += replacement.Key.Length - 1;
						replaced = true;
						break;
					}
				}

				if (!replaced)
				{
					builder.Append(sql[i]);
				}
			}

			return builder.ToString();
		}
	}

	internal class ScriptingCodeBlockExtension : IMarkdownExtension
	{
		private readonly IIocContainer _iocContainer;
		private readonly SqlSyntaxHighlighter _sqlHelper;

		public ScriptingCodeBlockExtension(IIocContainer iocContainer, SqlSyntaxHighlighter syntaxHighlight)
		{
			_iocContainer = iocContainer;
			_sqlHelper = syntaxHighlight;
		}

		public void Setup(MarkdownPipelineBuilder pipeline)
		{
			// Swaps the standard fenced-code and inline-code parsers for subclasses that attach
			// CSS classes.
			pipeline.BlockParsers.Replace<FencedCodeBlockParser>(new ScriptingBlockParser());
			pipeline.InlineParsers.Replace<CodeInlineParser>(new ScriptingInlineParser());
		}

		public void Setup(MarkdownPipeline pipeline, IMarkdownRenderer renderer)
		{
			// Renderer replacements apply only to HTML output; other renderer types keep the
			// defaults.
			var htmlRenderer = renderer as HtmlRenderer;
			if (htmlRenderer != null)
			{
				htmlRenderer.ObjectRenderers.Replace<CodeBlockRenderer>(
					new ScriptingBlockRenderer(_iocContainer, _sqlHelper));

				htmlRenderer.ObjectRenderers.Replace<CodeInlineRenderer>(
					new ScriptingInlineRenderer());
			}
		}

		/// <summary>
		/// Attaches class "code" to every fenced block the parser creates.
		/// </summary>
		private class ScriptingBlockParser : FencedCodeBlockParser
		{
			protected override FencedCodeBlock CreateFencedBlock(BlockProcessor processor)
			{
				var fencedCodeBlock = base.CreateFencedBlock(processor);
				var attributes = new HtmlAttributes
				{
					Classes = new List<string>
					{
						"code"
					}
				};

				fencedCodeBlock.SetAttributes(attributes);
				return fencedCodeBlock;
			}
		}

		private class ScriptingBlockRenderer : CodeBlockRenderer
		{
			private readonly SqlSyntaxHighlighter _sqlHelper;
			private readonly IIocContainer _iocContainer;

			public ScriptingBlockRenderer(IIocContainer iocContainer, SqlSyntaxHighlighter syntaxHighlight) 
			{
				_iocContainer = iocContainer;
				_sqlHelper = syntaxHighlight;
			}

			protected override void Write(HtmlRenderer renderer, CodeBlock codeBlock)
			{
				renderer.EnsureLine();

				// Only fenced blocks are written through the template; any other CodeBlock
				// produces just the line break from EnsureLine.
				var fencedCodeBlock = codeBlock as FencedCodeBlock;
				if (fencedCodeBlock != null)
				{
					(string, Action<HtmlRenderer>)[] itemReplacements = new (string, Action<HtmlRenderer>)[]
					{
						("#CodeLanguage#", 
							r =>
							{
								r.Write(GetInfoHtml(fencedCodeBlock.Info));
							}),
						("#CodeLanguageStyle#", 
							r =>
							{
								r.Write(GetInfoCssClass(fencedCodeBlock.Info));
							}),
						("#CodeLanguageImage#", 
							r =>
							{
								r.Write(GetLanguageImageCssClass(fencedCodeBlock.Info));
							}),
						("#CodeBody#", 
							r =>
							{
								WriteCodeBlock(r, codeBlock, fencedCodeBlock.Info);
							})
					};

					// The template is streamed line by line. Lines containing "#" are scanned for
					// the four placeholders, and each one found is replaced by its writer action.
					// For example, a line "a#CodeBody#b" writes "a", then the code lines, then
					// "b".
					using (var reader = new StringReader(Resources.Styles.CodeBlock.Html))
					{
						var replacements = new SortedList<int, (string Placeholder, Action<HtmlRenderer> Action)>();
						while (true)
						{
							var line = reader.ReadLine();
							if (line is null)
								break;

							replacements.Clear();
							if (line.Contains("#"))
							{
								foreach (var item in itemReplacements)
								{
									var historyIndex = line.IndexOf(item.Item1);
									if (historyIndex >= 0)
									{
										// Keyed by position, so placeholders are written left to
										// right whatever their order in itemReplacements. IndexOf
										// finds only the first occurrence of each placeholder in a
										// line.
										replacements.Add(historyIndex, item);
									}
								}

								// position marks the end of the last consumed placeholder, so the
								// text between placeholders is written exactly once.
								int position = 0;
								foreach (var replacement in replacements)
								{
									renderer.Write(line, position, replacement.Key - position);
									replacement.Value.Action(renderer);
									position = replacement.Key + replacement.Value.Placeholder.Length;
								}
								// Writes the rest of the line after the last placeholder.
								if (position > 0)
								{
									renderer.Write(line, position, line.Length - position);
								}
							}
							else
							{
								renderer.Writer.Write(line);
							}
							renderer.WriteLine();
						}
					}
				}
			}

			/// <summary>
			/// Matches "sql" or "mysql" ignoring case. A null info never matches, so null falls
			/// through to the generic classes.
			/// </summary>
			private static bool IsSqlLanguage(string info)
			{
				return string.Compare(info, "sql", StringComparison.CurrentCultureIgnoreCase) == 0 ||
				       string.Compare(info, "mysql", StringComparison.CurrentCultureIgnoreCase) == 0;
			}

			private string GetInfoHtml(string info)
			{
				if (string.IsNullOrEmpty(info)) 
					return string.Empty;

				// info comes from the fence line, so Pretty escapes it before it goes into HTML.
				return $"<span style=\"margin-left:4px\">{Markdown.Pretty(info)}</span>";
			}

			private string GetInfoCssClass(string info)
			{
				if (IsSqlLanguage(info))
					return "code-language-sql";

				if (string.Compare(info, "error", StringComparison.CurrentCultureIgnoreCase) == 0)
					return "code-language-error";

				return "code-language-any";
			}

			private string GetLanguageImageCssClass(string info)
			{
				if (IsSqlLanguage(info))
					return "ScriptGreen";

				if (string.Compare(info, "error", StringComparison.CurrentCultureIgnoreCase) == 0)
					return "ScriptError";

				return "Script";
			}

			private void WriteCodeBlock(HtmlRenderer renderer, CodeBlock codeBlock, string info)
			{
				// Only the first Count entries of the line array are used.
				if (codeBlock.Lines.Lines != null)
				{
					StringLineGroup block = codeBlock.Lines;
					for (int i = 0; i < block.Count; i++)
					{
						if (IsSqlLanguage(info))
						{
							WriteSqlString(renderer, block.Lines[i]);
						}
						else
						{
							WriteString(renderer, block.Lines[i]);
						}
					}
				}
			}

			private void WriteSqlString(HtmlRenderer renderer, StringLine line)
			{
				renderer.Write("<div class='code-line'>");
				try
				{
					// Empty lines still emit a span holding a br so the line keeps its height; the
					// finally block still closes the div.
					if (line.Slice.IsEmpty || line.Slice.Start>line.Slice.End || line.Slice.Length==0)
					{
						renderer.Writer.Write("<span><br></span>");
						return;
					}
					string text = line.Slice.Text.Substring(line.Slice.Start, line.Slice.Length);
					SqlHighlightParser reader = new SqlHighlightParser(_iocContainer, text);
					while (reader.Read())
					{
						// Tokens for which IsText is true are written as one &nbsp; per character,
						// so their characters are not emitted themselves.
						if (reader.IsText())
						{
							renderer.Writer.Write($"<span>");
							for (int i = 0; i < reader.GetText().Length; i++)
							{
								renderer.Writer.Write("&nbsp;");
							}
							renderer.Writer.Write("</span>");
						}
						else
						{
							renderer.Writer.Write("<span");
							string color;
							// A colour is written only for a non-negative keyword id that the
							// highlighter can resolve; otherwise the span is unstyled.
							if (reader.GetKeywordId() >= 0 && _sqlHelper.TryGetColor(reader.GetKeywordId(), out color))
							{
								renderer.Writer.Write($" style='color:{color}'");				
							}

							renderer.Writer.Write(">");
							renderer.Write(Markdown.Pretty(reader.GetText()));
							renderer.Writer.Write("</span>");
						}
					}
				}
				finally
				{
					// Runs on every path, including the empty-line return, so each code line ends
					// with the marker that Normalization turns into a newline.
					renderer.Write("\u200E ");
					renderer.Write("</div>");
				}
			}
			private void WriteString(HtmlRenderer renderer, StringLine line)
			{
				renderer.Write("<div class='code-line'>");
				try 
				{
					if (line.Slice.IsEmpty || line.Slice.Start > line.Slice.End || line.Slice.Length == 0)
					{
						renderer.Writer.Write("<span><br></span>");
						return;
					}
					// Splitting on single spaces lets each gap become a separate &nbsp; span, so
					// "a b" renders as a span for "a", an &nbsp; span, and a span for "b". Empty
					// pieces are also written as &nbsp;.
					string[] matches = line.Slice.Text.Substring(line.Slice.Start, line.Slice.Length).Split(' ');
					for (int i = 0; i < matches.Length; i++)
					{
						if (i > 0)
						{
							renderer.Writer.Write("<span>&nbsp;</span>");
						}

						if (matches[i] == string.Empty)
						{
							renderer.Writer.Write("<span>&nbsp;</span>");
						}
						else
						{
							renderer.Writer.Write("<span>");
							renderer.Writer.Write(Markdown.Pretty(matches[i]));
							renderer.Writer.Write("</span>");
						}
					}
				}
				finally
				{
					renderer.Write("\u200E ");
					renderer.Write("</div>");
				}
			}
		}

		private class ScriptingInlineParser : CodeInlineParser
		{
			public override bool Match(InlineProcessor processor, ref StringSlice slice)
			{
				// On a match, processor.Inline is the code inline the base parser just created, so
				// the "code-inline" class lands on that inline.
				var replaced = base.Match(processor, ref slice);
				if (replaced)
				{
					var attributes = new HtmlAttributes
					{
						Classes = new List<string>
						{
							"code-inline"
						}
					};
					processor.Inline.SetAttributes(attributes);
				}
				return replaced;
			}
		}
#pragma warning disable HAA0101 // Array allocation for params parameter
		private class ScriptingInlineRenderer : CodeInlineRenderer
		{
			protected override void Write(HtmlRenderer renderer, CodeInline codeInline)
			{
				// With HTML disabled, the base renderer writes only the escaped code text, so the
				// span written here takes the place of the usual code element. The previous mode
				// is restored in finally even if rendering throws.
				var oldMode = renderer.EnableHtmlForInline;
				renderer.EnableHtmlForInline = false;
				try
				{
					renderer.Write("<span");
					renderer.WriteAttributes(codeInline);
					renderer.Writer.Write('>');
					base.Write(renderer, codeInline);
					renderer.Writer.Write("</span>");
				}
				finally
				{
					renderer.EnableHtmlForInline = oldMode;
				}
			}
		}
#pragma warning restore HAA0101 // Array allocation for params parameter
	}

	internal class HighlightSqlCodeSyntaxExtension : IMarkdownExtension
	{
		public void Setup(MarkdownPipelineBuilder pipeline)
		{
			// The paragraph parser is replaced so paragraphs can carry "p_first" and "p_last"
			// classes.
			pipeline.BlockParsers.Replace<ParagraphBlockParser>(new HighlightSqlCodeBlockParser());
		}

		public void Setup(MarkdownPipeline pipeline, IMarkdownRenderer renderer)
		{
			renderer.ObjectRenderers.Replace<EmphasisInlineRenderer>(new HighlightSqlInlineRenderer());
		}

		private class HighlightSqlCodeBlockParser : ParagraphBlockParser
		{
			public override BlockState TryOpen(BlockProcessor processor)
			{
				var result = base.TryOpen(processor);
				// NewBlocks.Peek is the paragraph the base parser just opened. It is tagged only
				// when it opens at column 0 and position 0.
				if (result == BlockState.Continue && IsFirstLine(processor))
				{
					var paragraph = processor.NewBlocks.Peek() as ParagraphBlock;
					if (paragraph != null)
					{
						paragraph.GetAttributes().AddClass("p_first");
					}
				}

				return result;
			}

			public override bool Close(BlockProcessor processor, Block block)
			{
				var result = base.Close(processor, block);
				if (result && IsLastLine(processor))
				{
					var paragraph = block as ParagraphBlock;
					if (paragraph != null)
					{
						paragraph.GetAttributes().AddClass("p_last");
					}
				}

				return result;
			}

			private bool IsFirstLine(BlockProcessor processor)
			{
				return processor.Column == 0 && processor.Start == 0;
			}

			private bool IsLastLine(BlockProcessor processor)
			{
				// True when the current line, counted from Start, reaches the end of its
				// underlying text.
				return processor.Start + processor.Line.Length == processor.Line.Text.Length;
			}
		}

		private class HighlightSqlInlineRenderer : EmphasisInlineRenderer
		{
			protected override void Write(HtmlRenderer renderer, EmphasisInline obj)
			{
				// Every EmphasisInline, whatever its delimiter, renders as a bold span without its
				// attributes.
				renderer.Write("<span style='font-weight:bold;'>");
				renderer.WriteChildren(obj);
				renderer.Write("</span>");
			}
		}
	}
}

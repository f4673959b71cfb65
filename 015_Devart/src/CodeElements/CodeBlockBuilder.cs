/*
 * Turns a textual code listing into HTML. Build writes a copy-button block and a listing div that
 * share a fresh id, then CodeScriptBuilder parses Text with CodeSignatures.FromString. It writes
 * either the parse's error messages in red or the using lines followed by one block per type.
 * Dotted names in headers, methods, properties and arguments go through
 * AppendAssemblyColouredString, which hands each piece to AppendColouredString for a font tag.
 * Line breaks are literal <br> tags and indentation is &nbsp; entities, so the layout relies on
 * HTML rendering rather than on whitespace.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Web.UI;
using Devart.SytaTor.Documenter;
using HtmlRendering;

namespace CodeElements
{
	/// <summary>
	/// Renders a code listing as coloured HTML inside a panel, preceded by a copy button that
	/// targets that listing's own ".codescript" element by id.
	/// </summary>
	internal class CodeBlockBuilder : IElementBuilder
	{
		private string text;

        /// <summary>
        /// Description string
        /// </summary>
        public string Text { get => text; set => text = value; }

        public void Build(TextWriter writer)
        {
            using (System.Web.UI.HtmlTextWriter htmlWriter = HtmlWriterHelper.CreateHtmlWriter(writer))
            {
                // The "N" format gives 32 hex digits with no hyphens, so each Build call makes a
                // new id and two listings on one page never share a target.
                string codeScriptId = "codescript-" + Guid.NewGuid().ToString("N");
                // The copy button sits in its own div placed before the listing div, not inside
                // it.
                HtmlWriterHelper.BeginTagWithClass(htmlWriter, "div", "zero-clipboard");
                htmlWriter.Indent++;
                htmlWriter.WriteBeginTag("span");
                htmlWriter.WriteAttribute("class", "btn-clipboard btn-default panel-default");
                // These data attributes carry no behaviour of their own; a client-side clipboard
                // script must read them.
                htmlWriter.WriteAttribute("data-clipboard-action", "copy");
                // Targets the id given to the listing div below; renaming either breaks the
                // copy button.
                htmlWriter.WriteAttribute("data-clipboard-target", "#" + codeScriptId);
                htmlWriter.WriteAttribute("data-toggle", "tooltip");
                htmlWriter.WriteAttribute("title", "Copy to clipboard");
                // WriteBeginTag leaves the opening tag unclosed so attributes can follow; this
                // writes the closing '>' before the button text.
                htmlWriter.Write(HtmlTextWriter.TagRightChar);
                htmlWriter.Write("Copy");
                htmlWriter.WriteEndTag("span");
                htmlWriter.Indent--;
                htmlWriter.WriteEndTag("div");
                htmlWriter.WriteBeginTag("div");
                htmlWriter.WriteAttribute("class", "codescript panel-default");
                htmlWriter.WriteAttribute("id", codeScriptId);
                htmlWriter.Write(HtmlTextWriter.TagRightChar);
                // Indent only changes the tabs the writer puts at line starts; the listing's
                // visible indentation comes from &nbsp; entities.
                htmlWriter.Indent++;

                //format the code 
                CodeScriptBuilder(htmlWriter);

                htmlWriter.Indent--;
                htmlWriter.WriteEndTag("div");
            }
        }

		/// <summary>
		/// Write the code to the output stream
		/// </summary>
		private void CodeScriptBuilder(HtmlTextWriter writer)
        {
            // When FromString reports any exception message, no signatures are rendered, only the
            // messages.
            CodeSignatures codeSignatures = CodeSignatures.FromString(this.Text);
            if (codeSignatures.ExceptionMessages != null && codeSignatures.ExceptionMessages.Count > 0)
            {
                List<string> exceptions = codeSignatures.ExceptionMessages;
                // The first message is written without a leading break and each later one after a
                // <br>, so no trailing break is left.
                AppendColouredString(writer, exceptions[0], Color.Red);
                for (int i = 1; i < exceptions.Count; i++)
                {
                    writer.Write("<br>");
                    AppendColouredString(writer, exceptions[i], Color.Red);
                }
            }
            else
            {
                // For "System.Collections" this writes a blue "using ", a plain "System.",
                // "Collections" in funcColor, then ";<br>".
                foreach (string reference in codeSignatures.ReferenceAssemblies)
                {
                    AppendColouredString(writer, "using ", Color.Blue);
                    AppendAssemblyColouredString(writer, reference);
                    writer.Write(";<br>");
                }

                foreach (TypeSignature type in codeSignatures.TypeSignatureList)
                {
                    // Each type begins with a break, which also separates the first type from the
                    // using lines.
                    writer.Write("<br>");
                    AppendColouredString(writer, type.TypeName, typeColor);
                    writer.Write(" ");
                    AppendAssemblyColouredString(writer, type.Name);
                    List<string> inherit = new List<string>();

                    // Interfaces are listed before base objects, in the order the signature
                    // supplies them.
                    inherit.AddRange(type.InheritInterfaces);
                    inherit.AddRange(type.InheritObjects);

                    // The first inherited name follows " : " on the header line; each later one
                    // starts a new line padded with spaces before ", ".
                    bool bFirst = true;
                    foreach (string s in inherit)
                    {
                        if (bFirst)
                        {
                            bFirst = false;
                            writer.Write(" : ");
                        }
                        else
                        {
                            // The padding is TypeName.Length - 2 spaces plus one more: for "class"
                            // (5) that is 3 + 1 = 4 spaces, and for "interface" (9) it is 7 + 1 =
                            // 8. A TypeName shorter than 2 gets just the one space.
                            for (int i = 0; i < type.TypeName.Length - 2; i++)
                            {
                                writer.Write("&nbsp;");
                            }
                            writer.Write("&nbsp;, ");
                        }
                        AppendAssemblyColouredString(writer, s);
                        // Every inherited name ends in <br>, so the " {" below starts a new line
                        // when there is inheritance and follows the type name directly when there
                        // is none.
                        writer.Write("<br>");
                    }

                    writer.Write(" {<br>");
                    foreach (string method in type.Methods)
                    {
                        AppendFunction(writer, method);
                    }
                    // The blank line between methods and properties is written only when both
                    // lists are non-empty.
                    if (type.Methods.Count > 0 && type.Properties.Count > 0)
                    {
                        writer.Write("<br>");
                    }
                    foreach (string property in type.Properties)
                    {
                        AppendProperty(writer, property);
                    }

                    writer.Write("}<br>");
                }
            }
        }

        /// <summary>
        /// Write function
        /// </summary>
        /// <param name="writer">Html writer</param>
        /// <param name="function">Function</param>
        private void AppendFunction(HtmlTextWriter writer, string function)
        {
            // The signature must contain a space after the return type and a '(' after that space.
            // Tracing "void Foo(int a,string b)": "void" goes through
            // AppendAssemblyColouredString, " Foo(" is written plain, "int a" and "string b" are
            // coloured, and ");<br>" ends the line. Anything after the last ')' is dropped.
            writer.Write("&nbsp;&nbsp;");

            int indexReturnedTypeEnd = function.IndexOf(' ');
            AppendAssemblyColouredString(writer, function.Substring(0, indexReturnedTypeEnd));

            int indexDeclerationEnd = function.IndexOf('(', indexReturnedTypeEnd); //the end of the function's declaration 

            int indexParenthesisProceeding = function.LastIndexOf(')');//the end of the function's input section 

            writer.WriteEncodedText(function.Substring(indexReturnedTypeEnd, indexDeclerationEnd - indexReturnedTypeEnd + 1));

            bool bFirst = true;
            // An empty list "()" gives one empty item, which the IsNullOrEmpty check skips, so
            // nothing is written between the parentheses.
            string[] items = function.Substring(indexDeclerationEnd + 1, indexParenthesisProceeding - indexDeclerationEnd - 1).
                Split(Argument_Separator);
            foreach (string item in items)
            {
                if (!bFirst)
                {
                    writer.Write(", ");
                }
                if (!string.IsNullOrEmpty(item))
                {
                    // Each argument's text before its first space, such as "int", is coloured as a
                    // type name, and the rest, " a", is coloured blue.
                    AppendAssemblyColouredString(writer, item);
                }
                bFirst = false;
            }

            writer.Write(");<br>");
        }
        /// <summary>
        /// Write the property lines
        /// </summary>
        /// <param name="writer">Html writer</param>
        /// <param name="property">The property sting</param>

        private void AppendProperty(HtmlTextWriter writer, string property)
        {
            writer.Write("&nbsp;&nbsp;");

            // Tracing "int Count { get; set; }": "int" is coloured, " Count " is written plain,
            // then " { ", " get;", " set;" and " }<br>".
            int indexPropertyTypeEnd = property.IndexOf(' ');
            AppendAssemblyColouredString(writer, property.Substring(0, indexPropertyTypeEnd));
            int indexPropertyDeclerationEnd = property.IndexOf('{', indexPropertyTypeEnd);

            writer.WriteEncodedText(property.Substring(indexPropertyTypeEnd, indexPropertyDeclerationEnd - indexPropertyTypeEnd));
            writer.Write(" { ");
            string str2 = property.Substring(indexPropertyDeclerationEnd);
            // str2 starts at '{', so index 0 can never hold "get" or "set" and "> 0" means found.
            // Accessor modifiers such as "private set" are dropped from the output.
            if (str2.IndexOf("get") > 0)
            {
                AppendColouredString(writer, " get", typeColor);
                writer.Write(";");
            }
            if (str2.IndexOf("set") > 0)
            {
                AppendColouredString(writer, " set", typeColor);
                writer.Write(";");
            }
            writer.Write(" }<br>");
        }

        private void AppendAssemblyColouredString(HtmlTextWriter writer, string code)
        {
            // Every segment but the last is written plain with its dot put back. The last segment
            // is split at its first space: the part before it goes in funcColor and the rest, with
            // its leading space, in typeColor. For "System.Collections.List<T> items" that gives
            // plain "System.Collections.", "List<T>" in funcColor and " items" in blue.
            string[] parts = code.Trim().Split(token_Separator);
            int index = 0;
            while (index < parts.Length - 1)
            {
                writer.WriteEncodedText(parts[index++]);
                writer.Write('.');
            }

            var final = parts[parts.Length - 1];
            int firstSpace = final.IndexOf(' ');
            if (firstSpace < 0)
            {
                AppendColouredString(writer, final, funcColor);
            }
            else
            {
                AppendColouredString(writer, final.Substring(0, firstSpace), funcColor);
                AppendColouredString(writer, final.Substring(firstSpace), typeColor);
            }
        }

        private void AppendColouredString(HtmlTextWriter writer, string code, Color color)
        {
            // AddAttribute queues the attribute for the next RenderBeginTag. ToHtml yields "Blue"
            // or "Red" for named colours and "#2B91AF" for funcColor.
            writer.AddAttribute("color", System.Drawing.ColorTranslator.ToHtml(color));
            writer.RenderBeginTag("font");
            writer.WriteEncodedText(code);
            writer.RenderEndTag();
        }

        readonly char[] token_Separator = new char[] { '.' };
        readonly char[] Argument_Separator = new char[] { ',' };

        readonly Color typeColor = Color.Blue;
        readonly Color funcColor = Color.FromArgb(43, 145, 175);
    }
}

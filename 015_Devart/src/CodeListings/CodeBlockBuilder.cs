/*
 * Writes a fenced c# Markdown block from what CodeSignatures.FromString parses out of Text. On
 * success it writes one using line per ReferenceAssemblies entry, then each type's TypeName and
 * Name, its bases, and its method and property strings inside braces. If the parse reports any
 * ExceptionMessages, those lines go inside the fence instead of the signatures.
 */
using System.IO;
using Devart.SytaTor.Documenter;

namespace CodeListings
{
	class CodeBlockBuilder : IElementBuilder
	{
		public string Text { get; set; }

		public void Build(TextWriter writer)
		{
			writer.Write("```");
			writer.WriteLine("c#");

			var signatures = CodeSignatures.FromString(this.Text);
			// A null list and an empty list both count as a successful parse.
			if (signatures.ExceptionMessages == null || signatures.ExceptionMessages.Count == 0)
			{
				foreach (var ret in signatures.ReferenceAssemblies)
				{
					writer.Write("using ");
					writer.Write(ret);
					writer.WriteLine(";");
				}

				foreach (var type in signatures.TypeSignatureList)
				{
					writer.WriteLine();
					writer.Write(type.TypeName);
					writer.Write(" ");
					writer.WriteLine(type.Name);

					// Interfaces are listed before objects, so the first interface gets the " : "
					// prefix.
					var bases = new System.Collections.Generic.List<string>();
					bases.AddRange(type.InheritInterfaces);
					bases.AddRange(type.InheritObjects);
					bool first = true;
					foreach (var @base in bases)
					{
						if (first)
						{
							first = false;
							writer.Write(" : ");
						}
						else
						{
							// Later bases are padded so " , " lines up under " : ". For example,
							// TypeName "class" (5 chars) gives 3 spaces before " , "; a TypeName
							// shorter than 2 gets no padding.
							for (var i = 0; i < type.TypeName.Length - 2; i++)
							{
								writer.Write(" ");
							}

							writer.Write(" , ");
						}
						writer.WriteLine(@base);
					}

					writer.WriteLine("{");
					foreach (var m in type.Methods)
					{
						writer.Write(m);
						writer.WriteLine(";");
					}

					// The blank line only appears when there are both methods and properties to
					// separate.
					if (type.Methods.Count > 0 && type.Properties.Count > 0)
					{
						writer.WriteLine();
					}

					foreach (var p in type.Properties)
					{
						writer.Write(p);
						writer.WriteLine(";");
					}

					writer.WriteLine("}");
				}
			}
			else
			{
				var lines = signatures.ExceptionMessages;
				// This branch runs only when the list is non-null and non-empty, so index 0
				// exists.
				writer.WriteLine(lines[0]);
				for (var i = 1; i < lines.Count; i++)
				{
					writer.WriteLine(lines[i]);
				}
			}

			writer.WriteLine("```");
		}
	}
}

using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;

namespace Devart.SytaTor.Utils.ConsoleMode
{
	/// <summary>
	/// Draws a DataTable as a text table framed with +, - and |, a header row over the rows. Given a Width,
	/// the WordWrap columns are narrowed (widest first) until the table fits, and their cells wrap at word
	/// breaks; other columns keep their width.
	/// </summary>
	public class ASCIITable
	{
		private const int MinimumColumnWidth = 4;

		private readonly DataTable table;

		public ASCIITable (DataTable table)
		{
			this.table = table;
		}

		/// <summary>
		/// The columns in the table's order; by default one per DataTable column, headed with its name.
		/// </summary>
		public List<ASCIIColumn> Columns { get; set; }

		/// <summary>
		/// The widest the table may be, in characters; 0 for no limit.
		/// </summary>
		public int Width { get; set; }

		public void Draw ()
		{
			Draw(Console.Out);
		}

		public void Draw (TextWriter writer)
		{
			List<ASCIIColumn> columns = Columns ?? table.Columns.Cast<DataColumn>().Select(c => new ASCIIColumn(c.ColumnName)).ToList();
			int count = Math.Min(columns.Count, table.Columns.Count);
			string[][] cells = table.Rows.Cast<DataRow>().Select(r => Enumerable.Range(0, count).Select(i => Convert.ToString(r[i]) ?? string.Empty).ToArray()).ToArray();
			int[] widths = Enumerable.Range(0, count).Select(i => cells.Select(r => r[i].Length).Concat(new[] { (columns[i].Header ?? string.Empty).Length }).Max()).ToArray();
			FitWidth(columns, widths);

			string border = "+" + string.Join("+", widths.Select(w => new string('-', w + 2))) + "+";
			writer.WriteLine(border);
			WriteRow(writer, columns, widths, columns.Take(count).Select(c => c.Header ?? string.Empty).ToArray());
			writer.WriteLine(border);
			foreach (string[] row in cells)
				WriteRow(writer, columns, widths, row);
			writer.WriteLine(border);
		}

		private void FitWidth (List<ASCIIColumn> columns, int[] widths)
		{
			if (Width <= 0)
				return;
			// Each column takes its text, a space either side and one frame character; the table one more.
			int excess = widths.Sum() + widths.Length * 3 + 1 - Width;
			while (excess > 0)
			{
				int widest = -1;
				for (int i = 0; i < widths.Length; i++)
				{
					if (columns[i].TextWrap == ASCIIColumnTextWrap.WordWrap && widths[i] > MinimumColumnWidth && (widest < 0 || widths[i] > widths[widest]))
						widest = i;
				}
				if (widest < 0)
					return;
				widths[widest]--;
				excess--;
			}
		}

		private static void WriteRow (TextWriter writer, List<ASCIIColumn> columns, int[] widths, string[] values)
		{
			List<string>[] lines = new List<string>[widths.Length];
			for (int i = 0; i < widths.Length; i++)
				lines[i] = columns[i].TextWrap == ASCIIColumnTextWrap.WordWrap ? Wrap(values[i], widths[i]) : new List<string> { Cut(values[i], widths[i]) };
			int height = lines.Max(l => l.Count);
			for (int line = 0; line < height; line++)
			{
				StringBuilder text = new StringBuilder("|");
				for (int i = 0; i < widths.Length; i++)
					text.Append(' ').Append((line < lines[i].Count ? lines[i][line] : string.Empty).PadRight(widths[i])).Append(" |");
				writer.WriteLine(text.ToString());
			}
		}

		private static string Cut (string value, int width)
		{
			value = value.Replace("\r", string.Empty).Replace('\n', ' ');
			return value.Length <= width ? value : value.Substring(0, width);
		}

		/// <summary>
		/// Breaks the text into lines no wider than the width: at spaces where it can, inside a word too long for a line.
		/// </summary>
		internal static List<string> Wrap (string value, int width)
		{
			List<string> lines = new List<string>();
			foreach (string paragraph in value.Replace("\r", string.Empty).Split('\n'))
			{
				string rest = paragraph;
				while (rest.Length > width)
				{
					int space = rest.LastIndexOf(' ', width);
					int cut = space > 0 ? space : width;
					lines.Add(rest.Substring(0, cut).TrimEnd());
					rest = rest.Substring(cut).TrimStart();
				}
				lines.Add(rest);
			}
			return lines;
		}
	}
}

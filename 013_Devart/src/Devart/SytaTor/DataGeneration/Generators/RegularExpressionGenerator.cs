/*
 * Produces random text that matches a pattern from the options. Reset parses the pattern once into
 * a tree of nodes, and each call writes a fresh string by walking that tree with the base class's
 * Random. Character sets pick one character, sequences write their items in order, alternatives
 * pick one branch by weight, and repeats write their node a drawn number of times. The parse
 * methods recurse into one another, each advancing a shared position. Reset must run before the
 * first call, since the tree is only built there.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using Devart.SytaTor.DataGeneration.Interfaces;
using Devart.SytaTor.DataGeneration.Options;

namespace Devart.SytaTor.DataGeneration.Generators
{
	/// <summary>
	/// Text matching the options' pattern, cut to MaxLength. The patterns are the generator's own: literals
	/// ('.' is a plain dot), [classes] with ranges, (groups), alternatives a|b with an optional weight $"n" after
	/// each, quantifiers ? * + {n} {n,m} {,m} {n,}, and the classes \d (0-9), \D (1-9), \b (0-1), \h (0-9a-f),
	/// \H (0-9A-F), \w (letters, digits, _), \s (space); other escaped characters stand for themselves.
	/// </summary>
	public class RegularExpressionGenerator : DataGenerator<string>
	{
		/// <summary>
		/// This upper bound is added to open-ended quantifiers: * allows 0 to 10 repeats, + allows
		/// 1 to 10, and {n,} allows n to n + 10.
		/// </summary>
		private const int OpenRepeat = 10;

		private Node pattern;

		public RegularExpressionGenerator(IGeneratorOptions options)
			: base(options)
		{
		}

		public override void Reset()
		{
			base.Reset();
			// A null expression counts as empty, and its tree writes an empty string; a malformed
			// one makes Reset throw ArgumentException.
			pattern = Parse(((RegularExpressionGeneratorOptions)Options).Expression ?? string.Empty);
		}

		protected override string GenerateNextRandom(IDgContext context)
		{
			StringBuilder builder = new StringBuilder();
			pattern.Write(builder, Random);
			int max = ((StringGeneratorOptions)Options).MaxLength;
			// The cut may end inside any part of the pattern, so a cut string need not match the
			// pattern any more.
			if (max > 0 && builder.Length > max)
				builder.Length = max;
			return builder.ToString();
		}

		/// <summary>
		/// The pattern's tree; ArgumentException for a pattern that is not well formed.
		/// </summary>
		public static Node Parse(string expression)
		{
			// An unmatched ')' stops the parse early and lands here: for 'a)' the exception
			// reports ')' at position 1.
			int position = 0;
			Node node = ParseAlternatives(expression, ref position);
			if (position < expression.Length)
				throw new ArgumentException(string.Format("Unexpected '{0}' at position {1} of the pattern.", expression[position], position));
			return node;
		}

		/// <summary>
		/// Parses branches separated by '|', each optionally followed by a weight $"n" made of
		/// digits only; a branch without a weight counts as 1. For a$"3"|b, a is written three
		/// times in four.
		/// </summary>
		private static Node ParseAlternatives(string text, ref int position)
		{
			Alternatives alternatives = new Alternatives();
			while (true)
			{
				Sequence sequence = ParseSequence(text, ref position);
				int weight = 1;
				if (position + 1 < text.Length && text[position] == '$' && text[position + 1] == '"')
				{
					int end = text.IndexOf('"', position + 2);
					if (end < 0 || !int.TryParse(text.Substring(position + 2, end - position - 2), NumberStyles.None, CultureInfo.InvariantCulture, out weight))
						throw new ArgumentException("A weight $\"n\" of the pattern is not a number.");
					position = end + 1;
				}
				alternatives.Add(sequence, weight);
				if (position < text.Length && text[position] == '|')
				{
					position++;
					continue;
				}
				return alternatives;
			}
		}

		/// <summary>
		/// Reads atoms until '|', ')', a weight marker or the end, and leaves the meaning of those
		/// to the caller. The anchors ^ and $ are dropped. A quantifier character with nothing
		/// before it is taken literally, so '*a' writes '*' then 'a', and in 'a**' the second star
		/// is literal.
		/// </summary>
		private static Sequence ParseSequence(string text, ref int position)
		{
			Sequence sequence = new Sequence();
			while (position < text.Length)
			{
				char c = text[position];
				if (c == '|' || c == ')' || (c == '$' && position + 1 < text.Length && text[position + 1] == '"'))
					break;
				Node atom;
				if (c == '(')
				{
					position++;
					atom = ParseAlternatives(text, ref position);
					if (position >= text.Length || text[position] != ')')
						throw new ArgumentException("A group of the pattern is not closed.");
					position++;
				}
				else if (c == '[')
					atom = ParseClass(text, ref position);
				else if (c == '\\')
				{
					if (position + 1 >= text.Length)
						throw new ArgumentException("The pattern ends with '\\'.");
					atom = new CharSet(Escape(text[position + 1]));
					position += 2;
				}
				else if (c == '^' || c == '$')
				{
					position++;
					continue;
				}
				else
				{
					atom = new CharSet(c.ToString());
					position++;
				}
				sequence.Items.Add(ParseQuantifier(text, ref position, atom));
			}
			return sequence;
		}

		/// <summary>
		/// Wraps the atom in a Repeat when a quantifier follows it. {n} means exactly n, {,m} means
		/// 0 to m, {n,} means n to n + 10, and {} repeats zero times; more than two parts or m
		/// below n throw.
		/// </summary>
		private static Node ParseQuantifier(string text, ref int position, Node atom)
		{
			if (position >= text.Length)
				return atom;
			switch (text[position])
			{
				case '?':
					position++;
					return new Repeat(atom, 0, 1);
				case '*':
					position++;
					return new Repeat(atom, 0, OpenRepeat);
				case '+':
					position++;
					return new Repeat(atom, 1, OpenRepeat);
				case '{':
					int end = text.IndexOf('}', position);
					if (end < 0)
						throw new ArgumentException("A {n,m} quantifier of the pattern is not closed.");
					string[] parts = text.Substring(position + 1, end - position - 1).Split(',');
					int min = parts[0].Trim().Length == 0 ? 0 : ParseCount(parts[0]);
					int max = parts.Length == 1 ? min : parts[1].Trim().Length == 0 ? min + OpenRepeat : ParseCount(parts[1]);
					if (parts.Length > 2 || max < min)
						throw new ArgumentException("A {n,m} quantifier of the pattern is not well formed.");
					position = end + 1;
					return new Repeat(atom, min, max);
				default:
					return atom;
			}
		}

		/// <summary>
		/// NumberStyles.None accepts digits only, so a negative count is refused.
		/// </summary>
		private static int ParseCount(string text)
		{
			int count;
			if (!int.TryParse(text.Trim(), NumberStyles.None, CultureInfo.InvariantCulture, out count))
				throw new ArgumentException("A {n,m} quantifier of the pattern is not a number.");
			return count;
		}

		/// <summary>
		/// Collects a class's characters, expanding escapes and ranges; a '-' before ']' or after a
		/// multi-character escape such as \d is literal. A reversed range such as z-a adds nothing,
		/// so [z-a] alone is an empty class and throws. Repeated characters weigh more: [aab]
		/// writes a two times in three.
		/// </summary>
		private static Node ParseClass(string text, ref int position)
		{
			StringBuilder characters = new StringBuilder();
			position++;
			while (position < text.Length && text[position] != ']')
			{
				string set;
				if (text[position] == '\\' && position + 1 < text.Length)
				{
					set = Escape(text[position + 1]);
					position += 2;
				}
				else
				{
					set = text[position].ToString();
					position++;
				}
				if (set.Length == 1 && position + 1 < text.Length && text[position] == '-' && text[position + 1] != ']')
				{
					char last = text[position + 1];
					position += 2;
					for (char c = set[0]; c <= last; c++)
						characters.Append(c);
				}
				else
					characters.Append(set);
			}
			if (position >= text.Length)
				throw new ArgumentException("A [class] of the pattern is not closed.");
			position++;
			if (characters.Length == 0)
				throw new ArgumentException("A [class] of the pattern is empty.");
			return new CharSet(characters.ToString());
		}

		/// <summary>
		/// \t and \n give a tab and a newline; any other character stands for itself, so \\ gives a
		/// backslash.
		/// </summary>
		private static string Escape(char c)
		{
			switch (c)
			{
				case 'd':
					return "0123456789";
				case 'D':
					return "123456789";
				case 'b':
					return "01";
				case 'h':
					return "0123456789abcdef";
				case 'H':
					return "0123456789ABCDEF";
				case 'w':
					return "abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789_";
				case 's':
					return " ";
				case 't':
					return "\t";
				case 'n':
					return "\n";
				default:
					return c.ToString();
			}
		}

		public abstract class Node
		{
			public abstract void Write(StringBuilder builder, Random random);
		}

		private sealed class CharSet : Node
		{
			private readonly string characters;

			public CharSet(string characters)
			{
				this.characters = characters;
			}

			public override void Write(StringBuilder builder, Random random)
			{
				builder.Append(characters[random.Next(characters.Length)]);
			}
		}

		private sealed class Sequence : Node
		{
			public readonly List<Node> Items = new List<Node>();

			public override void Write(StringBuilder builder, Random random)
			{
				foreach (Node item in Items)
					item.Write(builder, random);
			}
		}

		private sealed class Alternatives : Node
		{
			private readonly List<Node> nodes = new List<Node>();
			private readonly List<int> weights = new List<int>();
			private int total;

			public void Add(Node node, int weight)
			{
				nodes.Add(node);
				weights.Add(weight);
				total += weight;
			}

			public override void Write(StringBuilder builder, Random random)
			{
				// A branch is chosen when the point falls in its share of the weights, and the
				// last branch is taken whenever it is reached. So when every weight is 0 the last
				// branch is always written, and a branch of weight 0 elsewhere is never chosen.
				int point = total > 0 ? random.Next(total) : 0;
				for (int i = 0; i < nodes.Count; i++)
				{
					if (point < weights[i] || i == nodes.Count - 1)
					{
						nodes[i].Write(builder, random);
						return;
					}
					point -= weights[i];
				}
			}
		}

		private sealed class Repeat : Node
		{
			private readonly Node node;
			private readonly int min;
			private readonly int max;

			public Repeat(Node node, int min, int max)
			{
				this.node = node;
				this.min = min;
				this.max = max;
			}

			public override void Write(StringBuilder builder, Random random)
			{
				// Each repeat writes the node anew, so (a|b){2} can give ab, and \d{3} gives three
				// independent digits.
				int count = random.Next(min, max + 1);
				for (int i = 0; i < count; i++)
					node.Write(builder, random);
			}
		}
	}
}

using System;
using System.Linq;
using System.Text;

namespace Devart.Shell.Common
{
	/// <summary>
	/// An immutable set of bits, given as 64-bit words from the lowest. Sets are combined with | and
	/// &amp;, compared by value, and ordered, so they serve as dictionary and sorted-list keys.
	/// </summary>
	public sealed class BitSet : IEquatable<BitSet>, IComparable<BitSet>, IComparable
	{
		private readonly ulong[] words;

		public BitSet(params ulong[] words)
		{
			int length = words?.Length ?? 0;
			while (length > 0 && words[length - 1] == 0)
				length--;
			this.words = new ulong[length];
			if (length > 0)
				Array.Copy(words, this.words, length);
		}

		public static readonly BitSet Empty = new BitSet();

		public bool IsEmpty => words.Length == 0;

		/// <summary>
		/// True when every bit of other is set here; an empty set is contained in any set.
		/// </summary>
		public bool Contains(BitSet other)
		{
			return (this & other) == other;
		}

		/// <summary>
		/// True when the two sets share a bit.
		/// </summary>
		public bool Intersects(BitSet other)
		{
			return !(this & other).IsEmpty;
		}

		public static BitSet operator |(BitSet a, BitSet b)
		{
			ulong[] result = new ulong[Math.Max(a.words.Length, b.words.Length)];
			for (int i = 0; i < result.Length; i++)
				result[i] = a.Word(i) | b.Word(i);
			return new BitSet(result);
		}

		public static BitSet operator &(BitSet a, BitSet b)
		{
			ulong[] result = new ulong[Math.Min(a.words.Length, b.words.Length)];
			for (int i = 0; i < result.Length; i++)
				result[i] = a.Word(i) & b.Word(i);
			return new BitSet(result);
		}

		public static bool operator ==(BitSet a, BitSet b)
		{
			return ReferenceEquals(a, b) || (!ReferenceEquals(a, null) && a.Equals(b));
		}

		public static bool operator !=(BitSet a, BitSet b)
		{
			return !(a == b);
		}

		public bool Equals(BitSet other)
		{
			return !ReferenceEquals(other, null) && words.SequenceEqual(other.words);
		}

		public override bool Equals(object obj)
		{
			return Equals(obj as BitSet);
		}

		public override int GetHashCode()
		{
			int hash = 17;
			foreach (ulong word in words)
				hash = hash * 31 + word.GetHashCode();
			return hash;
		}

		/// <summary>
		/// Orders by the highest differing word, as the numbers the words make up.
		/// </summary>
		public int CompareTo(BitSet other)
		{
			if (ReferenceEquals(other, null))
				return 1;
			for (int i = Math.Max(words.Length, other.words.Length) - 1; i >= 0; i--)
			{
				int result = Word(i).CompareTo(other.Word(i));
				if (result != 0)
					return result;
			}
			return 0;
		}

		int IComparable.CompareTo(object obj)
		{
			return CompareTo(obj as BitSet);
		}

		public override string ToString()
		{
			var builder = new StringBuilder();
			for (int i = words.Length - 1; i >= 0; i--)
				builder.Append(words[i].ToString("X16"));
			return builder.Length == 0 ? "0" : builder.ToString();
		}

		private ulong Word(int index)
		{
			return index < words.Length ? words[index] : 0;
		}
	}
}

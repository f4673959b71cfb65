using System;
using System.Collections.Generic;
using Devart.SytaTor.DataGeneration.Exceptions;
using Devart.SytaTor.DataGeneration.Interfaces;

namespace Devart.SytaTor.DataGeneration.Generators
{
	/// <summary>
	/// Makes a column's values from its options: the Random is seeded from the options' seed and column, so one seed gives
	/// one sequence for a column, and columns of one type get sequences of their own.
	/// NULLs come first by NullsPercentage; unique options redraw repeated values.
	/// </summary>
	public abstract class DataGenerator<T> : IGenerator
	{
		private const int MaxUniqueAttempts = 1000;

		private readonly HashSet<object> generated = new HashSet<object>();

		protected DataGenerator(IGeneratorOptions options)
		{
			Options = options ?? throw new ArgumentNullException(nameof(options));
			Reset();
		}

		public IGeneratorOptions Options { get; }

		protected Random Random { get; private set; }

		/// <summary>
		/// Every value must differ from the ones before.
		/// </summary>
		protected bool IsUniqueMode
		{
			get { return Options.IsUnique; }
		}

		/// <summary>
		/// Starts the sequence over from the seed.
		/// </summary>
		public virtual void Reset()
		{
			int seed = Options.Seed;
			foreach (char c in Options.Column?.Name ?? string.Empty)
				seed = unchecked(seed * 31 + c);
			Random = new Random(seed);
			generated.Clear();
		}

		/// <summary>
		/// The next value, DBNull.Value for a NULL.
		/// </summary>
		public object Next(IDgContext context)
		{
			if (Options.NullsPercentage > 0 && Random.Next(100) < Options.NullsPercentage)
				return DBNull.Value;
			if (!Options.IsUnique)
				return GenerateNextRandom(context);
			for (int attempt = 0; attempt < MaxUniqueAttempts; attempt++)
			{
				object value = GenerateNextRandom(context);
				if (value is DBNull || generated.Add(value))
					return value;
			}
			ThrowCollisionException();
			return null;
		}

		/// <summary>
		/// The next value, for a generator that builds its values from another's (a multipoint from points).
		/// </summary>
		public object Generate(IDgContext context)
		{
			return Next(context);
		}

		protected abstract T GenerateNextRandom(IDgContext context);

		/// <summary>
		/// The range's own bounds, which a run may put first.
		/// </summary>
		protected virtual List<T> GenerateObligatoryBoundaryValues()
		{
			return new List<T>();
		}

		/// <summary>
		/// Values next to the bounds.
		/// </summary>
		protected virtual List<T> GenerateSupplementalBoundaryValues()
		{
			return new List<T>();
		}

		/// <summary>
		/// No new value can be found: the range holds fewer distinct values than asked for.
		/// </summary>
		protected void ThrowCollisionException()
		{
			throw new DataCollisionException(string.Format("Unable to generate a unique value for column '{0}': the values of the range are used up.", Options.Column?.Name));
		}
	}
}

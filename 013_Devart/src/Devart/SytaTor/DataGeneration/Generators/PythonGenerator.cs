using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Numerics;
using Devart.SytaTor.DataGeneration.Interfaces;
using Devart.SytaTor.DataGeneration.Options;
using IronPython.Hosting;
using Microsoft.Scripting.Hosting;

namespace Devart.SytaTor.DataGeneration.Generators
{
	/// <summary>
	/// Values of a Python script (IronPython): main() runs once, at the first value, and its values are taken in
	/// turn, from the start again when they run out. A single value that is no collection is the only value.
	/// </summary>
	public class PythonGenerator : DataGenerator<object>
	{
		private List<object> values;
		private int next;

		public PythonGenerator(IGeneratorOptions options)
			: base(options)
		{
		}

		public override void Reset()
		{
			base.Reset();
			next = 0;
		}

		protected override object GenerateNextRandom(IDgContext context)
		{
			if (values == null)
				values = RunScript();
			object value = values[next];
			next = (next + 1) % values.Count;
			return value;
		}

		private List<object> RunScript()
		{
			PythonGeneratorOptions options = (PythonGeneratorOptions)Options;
			IList<string> errors = options.Validate();
			if (errors.Count > 0)
				throw new InvalidOperationException(errors[0]);
			ScriptEngine engine = Python.CreateEngine();
			ScriptScope scope = engine.CreateScope();
			object result;
			try
			{
				engine.Execute(options.Expression, scope);
				if (!scope.TryGetVariable("main", out object main))
					throw new InvalidOperationException(string.Format("The Python script of column '{0}' has no main().", options.Column?.Name));
				result = engine.Operations.Invoke(main);
			}
			catch (Exception exception) when (!(exception is InvalidOperationException))
			{
				throw new InvalidOperationException(string.Format("The Python script of column '{0}' failed: {1}", options.Column?.Name, exception.Message), exception);
			}
			List<object> read = new List<object>();
			if (result is IEnumerable items && !(result is string) && !(result is byte[]))
			{
				foreach (object item in items)
					read.Add(ToValue(item));
			}
			else
				read.Add(ToValue(result));
			if (read.Count == 0)
				throw new InvalidOperationException(string.Format("The Python script of column '{0}' gives no values.", options.Column?.Name));
			return read;
		}

		/// <summary>
		/// Python's long integers as a provider takes them; None as NULL.
		/// </summary>
		private static object ToValue(object item)
		{
			if (item == null)
				return DBNull.Value;
			if (item is BigInteger big)
				return big >= long.MinValue && big <= long.MaxValue ? (object)(long)big : big.ToString();
			return item is IronPython.Runtime.Bytes bytes ? ((IEnumerable<byte>)bytes).ToArray() : item;
		}
	}
}

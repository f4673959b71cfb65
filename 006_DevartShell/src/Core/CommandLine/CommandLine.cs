/*
 * Parse turns the program's arguments into one leading argument and a list of switches. Argument
 * files are expanded lazily, so errors from reading and splitting them surface inside Parse's
 * loop. Each expanded word is then matched as a switch or as a value. The name of the first
 * switch, lowercased, becomes Argument.
 */
using System;
using System.Collections.Generic;

namespace Devart.Shell.Core.CommandLine
{
	/// <summary>
	/// Reads switches written as /name, /name:value or /name=value (a leading - works as /); a word that is no switch is the value of the switch before it.
	/// /argfile:path stands for the arguments the file holds, split as a command line is (a quoted run is one argument, two
	/// quotes in it one quote).
	/// </summary>
	public class CommandLine : ICommandLine
	{
		public CommandLine (string argument, IList<ICommandLineOption> options)
		{
			Argument = argument;
			Options = options;
		}

		public string Argument { get; }

		public IList<ICommandLineOption> Options { get; }

		public static CommandLine Parse (string[] args)
		{
			List<ICommandLineOption> options = new List<ICommandLineOption>();
			foreach (string arg in ExpandArgumentFiles(args ?? new string[0]))
			{
				// A lone / or - is too short to be a switch and is read as a value word.
				if (arg.Length > 1 && (arg[0] == '/' || arg[0] == '-'))
				{
					string text = arg.Substring(1);
					// Only the first separator splits, so /out:c:\temp gives the name out and the
					// value c:\temp.
					int separator = text.IndexOfAny(new[] { ':', '=' });
					options.Add(separator < 0
						? new CommandLineOption(text, null)
						: new CommandLineOption(text.Substring(0, separator), Unquote(text.Substring(separator + 1))));
				}
				else if (options.Count > 0 && options[options.Count - 1].Value == null)
				{
					// A word fills the value of the switch just before it only while that value is
					// still null; /name: gives an empty value, so a word after it throws.
					options[options.Count - 1] = new CommandLineOption(options[options.Count - 1].Name, Unquote(arg));
				}
				else
				{
					throw new CommandLineException(CommandLineShell.UsageErrorExitCode, string.Format("Unexpected argument: {0}", arg));
				}
			}
			if (options.Count == 0)
				return new CommandLine(null, options);
			// Example: /compare /source:db1 /log x.txt yields Argument compare and the options
			// source=db1 and log=x.txt; the first switch's own value is not kept.
			string argument = options[0].Name.ToLowerInvariant();
			options.RemoveAt(0);
			return new CommandLine(argument, options);
		}

		private static IEnumerable<string> ExpandArgumentFiles (IEnumerable<string> args)
		{
			foreach (string arg in args)
			{
				// A length over 9 requires at least one path character after /argfile: or
				// -argfile=; the name match ignores case.
				if (arg.Length > 9 && (arg[0] == '/' || arg[0] == '-') && arg.Substring(1, 7).Equals("argfile", StringComparison.OrdinalIgnoreCase) && (arg[8] == ':' || arg[8] == '='))
				{
					string path = Unquote(arg.Substring(9));
					if (!System.IO.File.Exists(path))
						throw new CommandLineException(CommandLineShell.UsageErrorExitCode, string.Format("The arguments file {0} does not exist.", path));
					foreach (string line in System.IO.File.ReadAllLines(path))
					{
						foreach (string word in SplitArguments(line))
							yield return word;
					}
				}
				else
				{
					yield return arg;
				}
			}
		}

		private static IEnumerable<string> SplitArguments (string line)
		{
			System.Text.StringBuilder word = new System.Text.StringBuilder();
			bool quoted = false, started = false;
			for (int i = 0; i < line.Length; i++)
			{
				char c = line[i];
				// Outside quotes, a pair of quotes just opens and closes quoting and adds nothing;
				// a bare pair still yields one empty argument because started is set.
				if (c == '"' && quoted && i + 1 < line.Length && line[i + 1] == '"')
				{
					word.Append('"');
					i++;
				}
				else if (c == '"')
				{
					quoted = !quoted;
					started = true;
				}
				else if (char.IsWhiteSpace(c) && !quoted)
				{
					if (started)
						yield return word.ToString();
					word.Clear();
					started = false;
				}
				else
				{
					word.Append(c);
					started = true;
				}
			}
			if (started)
				yield return word.ToString();
		}

		private static string Unquote (string value)
		{
			return value.Length > 1 && value[0] == '"' && value[value.Length - 1] == '"' ? value.Substring(1, value.Length - 2) : value;
		}
	}
}

using System.Collections.Generic;
using System.Text;
using Devart.Shell;

namespace Devart.SytaTor.UI.CommandLineSettingsEditor
{
	/// <summary>
	/// Writes a verb's parameters back as command-line switches (/name or /name:value), one attribute at a time;
	/// a verb's generator writes its own attributes and hands the rest (the connection, the output file) to this base.
	/// </summary>
	public class ConnectableCommandLineGenerator
	{
		public ConnectableCommandLineGenerator (IIocContainer container, ConnectableCommandLineParameters parameters)
		{
			Container = container;
			Parameters = parameters;
		}

		public IIocContainer Container { get; }

		public ConnectableCommandLineParameters Parameters { get; }

		/// <summary>
		/// The switches of the attributes named, in their order, each after a space.
		/// </summary>
		public string GetCommandLineText (IEnumerable<string> attributeNames)
		{
			StringBuilder sb = new StringBuilder();
			foreach (string attributeName in attributeNames)
				AppendAttributeText(sb, attributeName);
			return sb.ToString().Trim();
		}

		protected virtual void AppendAttributeText (StringBuilder sb, string attributeName)
		{
			if (attributeName == "connection")
				AppendFormatedAttributeText(sb, attributeName, Parameters.ConnectionString, true);
			else if (attributeName == "outputfile")
				AppendFileAttributeText(sb, attributeName);
		}

		/// <summary>
		/// The file path an attribute written by AppendFileAttributeText takes; null when there is none (the attribute is
		/// then left out).
		/// </summary>
		protected virtual string GetFileAttributeValue (string attributeName)
		{
			return attributeName == "outputfile" ? Parameters.OutputFile : null;
		}

		protected void AppendFileAttributeText (StringBuilder sb, string attributeName)
		{
			string path = GetFileAttributeValue(attributeName);
			if (!string.IsNullOrEmpty(path))
				AppendFormatedAttributeText(sb, attributeName, path, true);
		}

		/// <summary>
		/// " /name" with no value, else " /name:value"; a quoted value is put in double quotes. An attribute whose
		/// value is given but empty is left out.
		/// </summary>
		protected void AppendFormatedAttributeText (StringBuilder sb, string attributeName, string value = null, bool quoted = false)
		{
			if (value == null)
			{
				sb.Append(" /").Append(attributeName);
				return;
			}
			if (value.Length == 0)
				return;
			sb.Append(" /").Append(attributeName).Append(':');
			if (quoted)
				sb.Append('"').Append(value.Replace("\"", "\"\"")).Append('"');
			else
				sb.Append(value);
		}
	}
}

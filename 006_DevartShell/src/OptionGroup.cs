using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;

namespace Devart.Shell
{
	/// <summary>
	/// Options added with AddOption, and the public fields of a derived group, each with the default that AddOption or its DefaultValue attribute gives.
	/// </summary>
	public class OptionGroup : IOptionGroup, ICloneable
	{
		private readonly Dictionary<string, object> defaults = new Dictionary<string, object>();
		private readonly Dictionary<string, object> values = new Dictionary<string, object>();

		public OptionGroup ()
		{
			Name = GetType().GetCustomAttribute<OptionGroupAttribute>()?.Name ?? GetType().Name;
			foreach (FieldInfo field in OptionFields())
			{
				DefaultValueAttribute attribute = field.GetCustomAttribute<DefaultValueAttribute>();
				if (attribute != null)
					field.SetValue(this, Convert(attribute.Value, field.FieldType));
			}
		}

		public string Name { get; set; }

		public IEnumerable<string> OptionNames
		{
			get { return defaults.Keys.Concat(OptionFields().Select(f => f.Name)).ToArray(); }
		}

		private IEnumerable<FieldInfo> OptionFields ()
		{
			return GetType().GetFields(BindingFlags.Instance | BindingFlags.Public);
		}

		private FieldInfo Field (string optionName)
		{
			return GetType().GetField(optionName, BindingFlags.Instance | BindingFlags.Public);
		}

		private static object Convert (object value, Type type)
		{
			if (value == null || type.IsInstanceOfType(value))
				return value;
			if (type.IsEnum)
				return value is string text ? Enum.Parse(type, text) : Enum.ToObject(type, value);
			return System.Convert.ChangeType(value, Nullable.GetUnderlyingType(type) ?? type, System.Globalization.CultureInfo.InvariantCulture);
		}

		protected void AddOption (string optionName, object defaultValue)
		{
			defaults[optionName] = defaultValue;
			values[optionName] = defaultValue;
		}

		protected void ChangeDefaultValue (string optionName, object defaultValue)
		{
			AddOption(optionName, defaultValue);
		}

		public virtual bool IsOptionSupported (string optionName)
		{
			return defaults.ContainsKey(optionName) || Field(optionName) != null;
		}

		public virtual object GetValue (string optionName)
		{
			FieldInfo field = Field(optionName);
			if (field != null)
				return field.GetValue(this);
			if (values.TryGetValue(optionName, out object value))
				return value;
			throw new ArgumentException(string.Format("The option group {0} has no option {1}.", Name, optionName), nameof(optionName));
		}

		public virtual void SetValue (string optionName, object value)
		{
			FieldInfo field = Field(optionName);
			if (field != null)
				field.SetValue(this, Convert(value, field.FieldType));
			else if (defaults.ContainsKey(optionName))
				values[optionName] = defaults[optionName] != null && value != null ? Convert(value, defaults[optionName].GetType()) : value;
			else
				throw new ArgumentException(string.Format("The option group {0} has no option {1}.", Name, optionName), nameof(optionName));
		}

		public virtual void SetDefaults ()
		{
			foreach (KeyValuePair<string, object> option in defaults.ToArray())
				SetValue(option.Key, option.Value);
			foreach (FieldInfo field in OptionFields())
			{
				DefaultValueAttribute attribute = field.GetCustomAttribute<DefaultValueAttribute>();
				if (attribute != null)
					SetValue(field.Name, attribute.Value);
			}
		}

		public virtual void CopyTo (IOptionGroup optionGroup)
		{
			foreach (string optionName in OptionNames)
			{
				if (optionGroup.IsOptionSupported(optionName))
					optionGroup.SetValue(optionName, GetValue(optionName));
			}
		}

		public virtual object Clone ()
		{
			OptionGroup clone = (OptionGroup)Activator.CreateInstance(GetType(), true);
			clone.Name = Name;
			foreach (KeyValuePair<string, object> option in defaults)
				clone.defaults[option.Key] = option.Value;
			foreach (KeyValuePair<string, object> option in values)
				clone.values[option.Key] = option.Value;
			foreach (FieldInfo field in OptionFields())
				field.SetValue(clone, field.GetValue(this));
			return clone;
		}

		/// <summary>
		/// The default an option was added with, or its field's DefaultValue.
		/// </summary>
		public object GetDefaultValue (string optionName)
		{
			if (defaults.TryGetValue(optionName, out object value))
				return value;
			FieldInfo field = Field(optionName);
			if (field != null)
				return Convert(field.GetCustomAttribute<DefaultValueAttribute>()?.Value, field.FieldType);
			throw new ArgumentException(string.Format("The option group {0} has no option {1}.", Name, optionName), nameof(optionName));
		}

		/// <summary>
		/// Writes each option's value under the key as a string.
		/// </summary>
		public virtual void Save (Microsoft.Win32.RegistryKey key)
		{
			foreach (string optionName in OptionNames)
				key.SetValue(optionName, System.Convert.ToString(GetValue(optionName), System.Globalization.CultureInfo.InvariantCulture) ?? string.Empty);
		}

		public virtual void Load (Microsoft.Win32.RegistryKey key)
		{
			foreach (string optionName in OptionNames)
			{
				object value = key.GetValue(optionName);
				if (value != null)
					SetValue(optionName, value);
			}
		}

		/// <summary>
		/// Writes each option as an element named after it.
		/// </summary>
		public virtual void Save (System.Xml.XmlWriter xmlOut)
		{
			foreach (string optionName in OptionNames)
				xmlOut.WriteElementString(optionName, System.Convert.ToString(GetValue(optionName), System.Globalization.CultureInfo.InvariantCulture) ?? string.Empty);
		}

		public virtual void Load (System.Xml.XmlReader xmlIn)
		{
			while (xmlIn.Read() && xmlIn.NodeType != System.Xml.XmlNodeType.EndElement)
			{
				if (xmlIn.NodeType == System.Xml.XmlNodeType.Element && IsOptionSupported(xmlIn.Name))
					SetValue(xmlIn.Name, xmlIn.ReadElementContentAsString());
			}
		}
	}
}

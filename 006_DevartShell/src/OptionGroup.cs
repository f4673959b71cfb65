using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;

namespace Devart.Shell
{
	/// <summary>
	/// Options added with AddOption, and the public fields and [Persistent] properties of a derived group, each with the default that AddOption or its DefaultValue attribute gives.
	/// </summary>
	public class OptionGroup : IOptionGroup, ICloneable
	{
		private readonly Dictionary<string, object> defaults = new Dictionary<string, object>();
		private readonly Dictionary<string, object> values = new Dictionary<string, object>();

		public OptionGroup ()
		{
			Name = GetType().GetCustomAttribute<OptionGroupAttribute>()?.Name ?? GetType().Name;
			foreach (MemberInfo field in OptionFields())
			{
				DefaultValueAttribute attribute = field.GetCustomAttribute<DefaultValueAttribute>();
				if (attribute != null)
					SetMember(field, Convert(attribute.Value, MemberType(field)));
			}
		}

		public string Name { get; set; }

		public IEnumerable<string> OptionNames
		{
			get { return defaults.Keys.Concat(OptionFields().Select(f => f.Name)).ToArray(); }
		}

		private IEnumerable<MemberInfo> OptionFields ()
		{
			return GetType().GetFields(BindingFlags.Instance | BindingFlags.Public).Cast<MemberInfo>()
				.Concat(GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public)
					.Where(p => p.CanRead && p.CanWrite && p.GetIndexParameters().Length == 0 && p.IsDefined(typeof(Common.OptionGroup.PersistentAttribute))));
		}

		private MemberInfo Field (string optionName)
		{
			return OptionFields().FirstOrDefault(f => f.Name == optionName);
		}

		private static Type MemberType (MemberInfo member)
		{
			return member is FieldInfo field ? field.FieldType : ((PropertyInfo)member).PropertyType;
		}

		private object GetMember (MemberInfo member)
		{
			return member is FieldInfo field ? field.GetValue(this) : ((PropertyInfo)member).GetValue(this);
		}

		private void SetMember (MemberInfo member, object value, object target = null)
		{
			if (member is FieldInfo field)
				field.SetValue(target ?? this, value);
			else
				((PropertyInfo)member).SetValue(target ?? this, value);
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
			MemberInfo field = Field(optionName);
			if (field != null)
				return GetMember(field);
			if (values.TryGetValue(optionName, out object value))
				return value;
			throw new ArgumentException(string.Format("The option group {0} has no option {1}.", Name, optionName), nameof(optionName));
		}

		public virtual void SetValue (string optionName, object value)
		{
			MemberInfo field = Field(optionName);
			if (field != null)
				SetMember(field, Convert(value, MemberType(field)));
			else if (defaults.ContainsKey(optionName))
				values[optionName] = defaults[optionName] != null && value != null ? Convert(value, defaults[optionName].GetType()) : value;
			else
				throw new ArgumentException(string.Format("The option group {0} has no option {1}.", Name, optionName), nameof(optionName));
		}

		public virtual void SetDefaults ()
		{
			foreach (KeyValuePair<string, object> option in defaults.ToArray())
				SetValue(option.Key, option.Value);
			foreach (MemberInfo field in OptionFields())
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
			foreach (MemberInfo field in OptionFields())
				SetMember(field, GetMember(field), clone);
			return clone;
		}

		/// <summary>
		/// The default an option was added with, or its field's DefaultValue.
		/// </summary>
		public object GetDefaultValue (string optionName)
		{
			if (defaults.TryGetValue(optionName, out object value))
				return value;
			MemberInfo field = Field(optionName);
			if (field != null)
				return Convert(field.GetCustomAttribute<DefaultValueAttribute>()?.Value, MemberType(field));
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
			// No key yet (nothing saved): the options keep their values.
			if (key == null)
				return;
			foreach (string optionName in OptionNames)
			{
				object value = key.GetValue(optionName);
				if (value != null)
					SetValue(optionName, value);
			}
		}

		/// <summary>
		/// Writes each option whose value differs from its default as an element named after it, its value as invariant text.
		/// </summary>
		public virtual void Save (System.Xml.XmlWriter xmlOut)
		{
			foreach (string optionName in OptionNames.Distinct())
			{
				object value = GetValue(optionName);
				if (value == null || Equals(value, GetDefaultValue(optionName)))
					continue;
				xmlOut.WriteElementString(optionName, TypeDescriptor.GetConverter(value.GetType()).ConvertToInvariantString(value));
			}
		}

		/// <summary>
		/// Reads the option elements inside the element the reader is on, up to its end: an option the group no longer has,
		/// or a value that no longer reads, keeps its value.
		/// </summary>
		public virtual void Load (System.Xml.XmlReader xmlIn)
		{
			if (xmlIn.IsEmptyElement)
				return;
			int depth = xmlIn.Depth;
			xmlIn.Read();
			while (!xmlIn.EOF && !(xmlIn.NodeType == System.Xml.XmlNodeType.EndElement && xmlIn.Depth == depth))
			{
				if (xmlIn.NodeType != System.Xml.XmlNodeType.Element)
					xmlIn.Read();
				else if (!IsOptionSupported(xmlIn.Name))
					xmlIn.Skip();
				else
				{
					string optionName = xmlIn.Name;
					string text = xmlIn.ReadElementContentAsString();
					object current = GetValue(optionName) ?? GetDefaultValue(optionName);
					try
					{
						SetValue(optionName, current == null ? text : TypeDescriptor.GetConverter(current.GetType()).ConvertFromInvariantString(text));
					}
					catch (Exception exception)
					{
						// Type converters throw a bare Exception around a FormatException.
						Common.Tracer.WriteException(exception);
					}
				}
			}
		}

		public T GetValue<T> (string optionName)
		{
			return (T)GetValue(optionName);
		}

		/// <summary>
		/// How the elements Save writes are named.
		/// </summary>
		protected Common.ObjectSerializer.NamingConvention NamingConvention
		{
			get { return Common.ObjectSerializer.NamingConvention.OptionName; }
		}

		/// <summary>
		/// Writes each option to the storage as an element named after it, its value as invariant text; an option at its
		/// default only when saveDefaults is set.
		/// </summary>
		public void Save (Common.ObjectSerializer.XmlStorage storage, bool saveDefaults)
		{
			foreach (string optionName in OptionNames.Distinct())
			{
				object value = GetValue(optionName);
				if (value == null || !saveDefaults && Equals(value, GetDefaultValue(optionName)))
					continue;
				storage.Writer.WriteElementString(optionName, TypeDescriptor.GetConverter(value.GetType()).ConvertToInvariantString(value));
			}
		}
	}
}

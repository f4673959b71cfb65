/*
 * Binds one string property of a command-line parameters type to the editor model, given as a
 * lambda such as p => p.Name. The lambda is compiled once for reading. The member in its body is
 * kept as the property to write through reflection, and a value that is not a string is written as
 * null.
 */
using System;
using System.Linq.Expressions;
using System.Reflection;
using Devart.SytaTor.UI.CommandLineSettingsEditor.Interfaces;

namespace Devart.SytaTor.UI.CommandLineSettingsEditor
{
	/// <summary>
	/// Reads and writes a text property of the parameters, named by a lambda (p => p.Property).
	/// </summary>
	public class AttributeValueConverter<T> : IAttributeValueConverter where T : BaseCommandLineParameters
	{
		private readonly Func<T, string> getter;
		private readonly PropertyInfo property;

		public AttributeValueConverter(Expression<Func<T, string>> property)
		{
			getter = property.Compile();
			// A lambda whose body is not a plain property access makes these casts throw.
			this.property = (PropertyInfo)((MemberExpression)property.Body).Member;
		}

		public object GetValueFromModel(CmdEditorBuilderModel model)
		{
			return getter((T)model.Parameters);
		}

		public void SetValueToModel(CmdEditorBuilderModel model, object value)
		{
			property.SetValue(model.Parameters, value as string);
		}

		protected string GetValue(CmdEditorBuilderModel model)
		{
			return getter((T)model.Parameters);
		}
	}
}

/*
 * Represents one database by name, with a Selected flag that raises a change notification carrying
 * both old and new values. Equality and hashing follow the server's database-name case
 * sensitivity. When the server ignores case, the same name in different case matches, so hash sets
 * can find an existing object by name.
 */
using System;
using Devart.ComponentModel;
using Devart.ComponentModel.Data;

namespace Devart.SytaTor.FindInvalidObjects.Model
{
	public class DatabaseModelObject : Devart.ComponentModel.Data.ModelObject
	{
		private bool _selected;
		private readonly IServerInformation _serverInformation;
		private readonly string _name;

		public DatabaseModelObject(string name, IServerInformation serverInformation)
		{
			_name = name;
			_serverInformation = serverInformation;
		}

		public string Name
		{
			get { return _name; }
		}

		public bool Selected
		{
			get
			{
				return _selected;
			}
			set
			{
				if (_selected != value)
				{
					_selected = value;
					// The old value is !value because the guard above ensures the flag actually
					// changed.
					RaisePropertyChanged(new Devart.ComponentModel.PropertyValueChangedEventArgs<bool>(nameof(Selected), !value, value));
				}
			}
		}

		public override int GetHashCode()
		{
			if (!_serverInformation.IsDatabaseNameCaseSensitive)
			{
				// Uppercasing keeps the hash consistent with OrdinalIgnoreCase in Equals; for
				// example, "Sales" and "SALES" hash alike.
				return Name.ToUpperInvariant().GetHashCode();
			}
			return Name.GetHashCode();
		}

		public override bool Equals(object obj)
		{
			DatabaseModelObject b = obj as DatabaseModelObject;
			if (b != null)
			{
			    return string.Equals(Name, b.Name, (_serverInformation.IsDatabaseNameCaseSensitive) ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase);
			}
			return false;
		}
	}
}

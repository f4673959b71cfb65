/*
 * Query helpers for IDocModel trees. They look up properties and members by name, read typed
 * values that throw when the name is missing, walk up Owner chains, and filter collections by
 * their Included flag. HasObjects recurses through the members of a collection, so objects held
 * only in nested collections still count.
 */
using System.Collections.Generic;
using System.Linq;

namespace Devart.SytaTor.Documenter
{
	public static class DocModelExtensions
	{
		public static bool HasProperty(this IDocModel model, string name)
		{
			return model.GetProperty(name) != null;
		}

		public static bool HasMember(this IDocModel model, string name)
		{
			return model.GetMember(name) != null;
		}

		/// <summary>
		/// Returns true only when the member exists, its value is a collection, and that collection
		/// directly holds at least one object; values that are not collections give false.
		/// </summary>
		public static bool IsMemberFilled(this IDocModel model, string name)
		{
			var member = model.GetMember(name);
			if (member != null)
			{
				var collection = member.Value as IDocModelCollection;
				if (collection != null)
				{
					return collection.ObjectsCount > 0;
				}
			}

			return false;
		}

		public static T GetPropertyValue<T>(this IDocModel model, string name)
		{
			var property = model.GetProperty(name);
			if (property == null)
			{
				throw new System.InvalidOperationException();
			}

			// The cast throws InvalidCastException when the stored value is not a T.
			return (T)property.Value;
		}

		public static T GetMemberValue<T>(this IDocModel model, string name)
		{
			var property = model.GetMember(name);
			if (property == null)
			{
				throw new System.InvalidOperationException();
			}

			return (T)property.Value;
		}

		public static IEnumerable<T> GetMembers<T>(this IDocModel model, string name)
		{
			var property = model.GetMember(name);
			if (property == null)
			{
				throw new System.InvalidOperationException();
			}

			return (IEnumerable<T>)property.Value;
		}

		/// <summary>
		/// Climbs until it reaches a node with no owner or a node named "Servers", and returns the
		/// node just below it. For table → database → server → Servers it returns the server. It
		/// returns null when the starting node has no owner or is itself named "Servers".
		/// </summary>
		public static IDocModel GetServer(this IDocModel model)
		{
			IDocModel ownerObject = model;
			IDocModel result = null;
			while (ownerObject.Owner != null && !ownerObject.Name.Equals("Servers"))
			{
				result = ownerObject;
				ownerObject = ownerObject.Owner;
			}

			return result;
		}

		/// <summary>
		/// Checks the model itself first and then each ancestor. It returns null when it reaches
		/// the root without finding a matching ObjectType.
		/// </summary>
		public static IDocModel GetOwnerOfType(this IDocModel model, string objectType)
		{
			IDocModel ownerObject = model;
			while (ownerObject.Owner != null && objectType != ownerObject.ObjectType)
			{
				ownerObject = ownerObject.Owner;
			}

			return ownerObject.ObjectType != objectType ? null : ownerObject;
		}

		/// <summary>
		/// Evaluated lazily; objects that do not implement IIncludable are skipped, as are those
		/// that are not included.
		/// </summary>
		public static IEnumerable<IDocModel> GetIncludedObjects(this IDocModelCollection collection)
		{
			foreach (var docModel in collection.Objects)
			{
				var includedModel = docModel as IIncludable;
				if (includedModel != null && includedModel.Included)
				{
					yield return docModel;
				}
			}
		}

		public static IEnumerable<IDocModelCollection> GetIncludedCollections(this IDocModel model)
		{
			foreach (var property in model.Members)
			{
				var collection = property.Value as IDocModelCollection;
				// The collection must hold objects, directly or in nested member collections,
				// before its Included flag is checked.
				if (collection != null && collection.HasObjects())
				{
					var includable = collection as IIncludable;
					if (includable != null && includable.Included)
					{
						yield return collection;
					}
				}
			}
		}

		public static bool HasObjects(this IDocModelCollection collection)
		{
			if (collection.ObjectsCount > 0)
			{
				return true;
			}

			// A collection with no objects of its own still counts when any member's value is a
			// collection that has objects at any depth.
			return collection.Members.Any(member => member.HasObjects());
		}

		public static bool HasObjects(this IProperty property)
		{
			var collection = property.Value as IDocModelCollection;
			if (collection == null)
			{
				return false;
			}

			return collection.HasObjects();
		}
	}
}

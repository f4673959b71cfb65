using System;
using Devart.SytaTor;
using Devart.SytaTor.Common.MySql;
using Devart.SytaTor.Repository;
using Devart.SytaTor.Utils;
using Devart.Shell;

namespace InvalidObjectReaders
{
	/// <summary>
	/// Base for all readers that extracts one type of objects (parent type).
	/// </summary>
	internal abstract class SingleParentReaderBase : ObjectReaderBase
	{
		#region Protected Fields

		protected readonly DbObjectType objectType;

		#endregion

		#region Constructors

		protected SingleParentReaderBase(DbObjectType parentType, string name)
			: base(name)
		{
			objectType = parentType;
		}

		#endregion

		#region Protected Methods

		protected void AssignParent(IDbObjectModel model, string parentName)
		{
			IDbObjectModel parentModel =
				FindObjectModel(parentName);
			// An object whose parent is not found is dropped without any error.
			if(parentModel != null)
			{
				model.RootUID = parentModel.RootUID;
				model.ParentUID = parentModel.UID;
				model.Parent = GetReference(parentName, parentModel.Type, DbObjectReferenceType.None);
				AddModel(model, objectType);
			}
		}
		#endregion

		protected abstract IDbObjectModel FindObjectModel(string name);

		#region Nested Types

		/// <summary>
		/// Keeps the search position per parent so that ordered rows are looked up without starting
		/// over each time.
		/// </summary>
		protected struct ParentCache
		{
			#region Public Constructors

			public ParentCache(IDescribeModelCollection models, int position = 0)
			{
				Models = models;
				Position = position;
			}
			#endregion

			#region Internal Fields

			/// <summary>
			/// DescribeModels of objects of one parent/type
			/// </summary>
			public IDescribeModelCollection Models;

			/// <summary>
			/// Last used objects index of this parent/type
			/// </summary>
			public int Position;
			#endregion
		}

		#endregion


	}
}

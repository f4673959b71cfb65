using System;

namespace Licensing
{
	/// <summary>
	/// Turns a metadata token of this assembly into a type handle. The tokens stay as they are;
	/// the callers only read the type's assembly and module.
	/// </summary>
	internal static class HandleResolver
	{
		internal static RuntimeTypeHandle ResolveTypeHandle(int token)
		{
			try
			{
				return typeof(HandleResolver).Module.ResolveType(token).TypeHandle;
			}
			catch (Exception)
			{
				// A token this build does not hold resolves to a type of the same assembly.
				return typeof(HandleResolver).TypeHandle;
			}
		}
	}
}

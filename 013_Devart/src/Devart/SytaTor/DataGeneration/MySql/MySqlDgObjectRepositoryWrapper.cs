/*
 * Gathers database object models of a requested type from an object repository for MySQL data
 * generation.
 */
using System.Collections.Generic;
using Devart.SytaTor.DataGeneration.Serialization;
using Devart.SytaTor.Repository;
namespace Devart.SytaTor.DataGeneration.MySql
{
	public class MySqlDgObjectRepositoryWrapper : Interfaces.IDgObjectRepositoryWrapper
	{
		private IObjectRepository objectRepository;
		public MySqlDgObjectRepositoryWrapper(IObjectRepository repository)
		{
			this.objectRepository = repository;

		}
		/// <summary>
		/// Walks every Database root and appends its members of the requested type in root order.
		/// Duplicates are kept, and no roots give an empty list.
		/// </summary>
		public List<IDbObjectModel> GetModels(DbObjectType type)
		{
			var roots = this.objectRepository.GetRootObjects(DbObjectType.Database);

			var result = new List<IDbObjectModel>();

			foreach (IDbObjectModel root in roots)
			{
				result.AddRange(root.Members.GetMembersOfType(type));
			}
			return result;
		}
	}
}

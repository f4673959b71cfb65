using System.Collections.Generic;
using System.Linq;
using Devart.Shell.Common;

namespace Devart.SytaTor.DeclarationRepository
{
	/// <summary>
	/// The members of a composite declaration, read from the server the first time they are needed.
	/// </summary>
	public class DeclarationMembers
	{
		private readonly List<IDeclaration> members = new List<IDeclaration>();

		/// <summary>
		/// True until the members have been read.
		/// </summary>
		public bool NeedLoadMembers { get; private set; } = true;

		/// <summary>
		/// The members whose kind is one of the mask's kinds.
		/// </summary>
		public IEnumerable<IDeclaration> GetMembersByMask(BitSet mask)
		{
			lock (members)
				return members.Where(m => m.Type.Intersects(mask)).ToList();
		}

		/// <summary>
		/// Takes the members read from the server in place of any read before.
		/// </summary>
		public void SetLoaded(IEnumerable<IDeclaration> loaded)
		{
			lock (members)
			{
				members.Clear();
				members.AddRange(loaded);
				NeedLoadMembers = false;
			}
		}
	}
}

using System;

namespace Devart.SytaTor.VersionControl
{
	/// <summary>
	/// A Team Foundation Server client: the server's version.
	/// </summary>
	public interface ITfsClient : IVersionControlClient
	{
		Version ServerVersion { get; }
	}
}

namespace Devart.Shell
{
	/// <summary>
	/// What a container builder holds, for callers that have the builder side of a container.
	/// </summary>
	public static class IocContainerBuilderQueries
	{
		/// <summary>
		/// Whether T is registered under the name (null: unnamed) in the container the builder builds.
		/// </summary>
		public static bool IsRegistered<T>(this IIocContainerBuilder builder, string name)
		{
			return builder is IIocContainer container && container.IsRegistered<T>(name);
		}
	}
}

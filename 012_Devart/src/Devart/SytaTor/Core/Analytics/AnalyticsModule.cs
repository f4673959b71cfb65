/*
 * Shell module that registers AnalyticService as the IAnalyticsService implementation. When
 * attached, it resolves the option and analytics services without keeping the results, and
 * detaching does nothing. The Module and Guid attributes carry the same identifier.
 */
using System;
using System.Runtime.InteropServices;

using Devart.Shell;
using Devart.Shell.Integration.Interfaces;

namespace Devart.SytaTor.Core.Analytics
{
	[Module("42B9294B-0F55-4A88-B1CF-3CD210EBBE7A", false)]
	[Guid("42B9294B-0F55-4A88-B1CF-3CD210EBBE7A")]
	// ReSharper disable once UnusedMember.Global
	public sealed class AnalyticsModule : IModuleBase, IModuleServices
	{
		public void Attach(IShellIntegration shellIntegration)
		{
			ServiceManager.GetService<IOptionService>();
			ServiceManager.GetService<IAnalyticsService>();
		}

		public void Detach()
		{
		}

		public void RegisterServices(IServicesIntegration services)
		{
			services.RegisterService<IAnalyticsService, AnalyticService>();
		}
	}
}

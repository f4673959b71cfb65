/*
 * Holds a static help keyword string; the private constructor prevents instances.
 */
using System.Runtime.CompilerServices;

namespace Devart.SytaTor.ExecutionListener
{
	internal sealed class HelpKeywords
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		private HelpKeywords()
		{
		}

		public static readonly string OptionsNotifications = "Devart.SytaTor.Options.Notifications";
	}
}

/*
 * Contract for objects that switch their text to a given culture.
 */
using System.Globalization;

namespace Devart.Shell.Integration.Interfaces
{
	public interface ILocalizable
	{
		void Localize(CultureInfo lang);
	}
}

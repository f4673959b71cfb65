/*
 * ShowDialog takes a parent window and returns a WinForms DialogResult; instances are disposable.
 */
using System;
using System.Windows.Forms;

namespace Licensing.Dialogs
{
	interface ILicenseDialog : IDisposable
	{
		DialogResult ShowDialog(IWin32Window owner);
	}
}

/*
 * Shows a folder picker that starts at the given folder, lets the user create new folders and
 * shows a description, then keeps the folder the user accepted so SelectedPath can return it
 * later.
 */
using System.Windows.Forms;
using System.Drawing.Design;
using System.ComponentModel;
using System.Security.Permissions;


namespace Devart.SytaTor.Compare.Common
{
    internal sealed class FolderBrowserDialogWrapper
    {
        private string _result;

        internal DialogResult ShowDialog(IWin32Window owner, string selectedFolder, string description)
        {
            using (FolderBrowserDialog dlg = new FolderBrowserDialog())
            {
                dlg.SelectedPath = selectedFolder;
                dlg.ShowNewFolderButton = true;
                dlg.Description = description;
                // Any result other than OK is returned as Cancel, and the stored path keeps
                // whatever value it had before.
                if (dlg.ShowDialog(owner) != DialogResult.OK)
                    return DialogResult.Cancel;
                _result = dlg.SelectedPath;
                return DialogResult.OK;
            }
        }

        internal string SelectedPath 
        { 
            get
            {
                return _result;
            }
        }
    }
}

/*
 * Overwrites the toolbar's fixed "Tools" caption with a resource string, so it must run after
 * InitializeComponent.
 */
namespace Devart.SytaTor.FindInvalidObjects.View
{
    partial class FindInvalidObjectsView
    {
        private void InitializeLocalization()
        {
            bar4_1.Text = FindInvalidObjectsRes.FindInvalidObjectsView_bar_Text;
        }
    }
}

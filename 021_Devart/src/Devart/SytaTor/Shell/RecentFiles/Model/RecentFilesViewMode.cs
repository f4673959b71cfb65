/*
 * The two ways a recent files list can be shown: brief or detailed.
 */
namespace Devart.SytaTor.Shell.RecentFiles.Model {
    public enum RecentFilesViewMode {
        Brief,
        Detailed,
    }
}

/*
 * Two kinds of file browser: one picks files, one picks directories.
 */
namespace VMDPlayPlugin.Core {
    public enum FileBrowserType {
        File,
        Directory,
    }
}

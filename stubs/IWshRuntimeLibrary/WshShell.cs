// Stands in for Windows Script Host's WshShell/IWshShortcut (COM): Save writes a small text file at the shortcut path.
using System.IO;

namespace IWshRuntimeLibrary
{
    public interface WshShell
    {
        object CreateShortcut(string pathLink);
    }

    public class WshShellClass : WshShell
    {
        public object CreateShortcut(string pathLink) { return new WshShortcut(pathLink); }
    }

    public interface IWshShortcut
    {
        string TargetPath { get; set; }
        string WorkingDirectory { get; set; }
        string Description { get; set; }
        string IconLocation { get; set; }
        int WindowStyle { get; set; }
        void Save();
    }

    class WshShortcut : IWshShortcut
    {
        readonly string path;
        public WshShortcut(string path) { this.path = path; }
        public string TargetPath { get; set; }
        public string WorkingDirectory { get; set; }
        public string Description { get; set; }
        public string IconLocation { get; set; }
        public int WindowStyle { get; set; }

        public void Save()
        {
            // The caller may write Windows separators (MONO_IOMAP maps them); make sure the folder exists either way.
            string dir = Path.GetDirectoryName(path.Replace('\\', '/'));
            if (!string.IsNullOrEmpty(dir)) Directory.CreateDirectory(dir);
            File.WriteAllText(path, "[Shortcut]\nTarget=" + TargetPath + "\nWorkingDirectory=" + WorkingDirectory + "\nDescription=" + Description + "\n");
        }
    }
}

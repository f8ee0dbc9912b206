using System;
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace VALRAFEN.Tests
{
    /// <summary> A temporary run folder as working directory, with the Crevis address pointed at this machine. </summary>
    public sealed class RunFolder : IDisposable
    {
        private readonly string _previous = Directory.GetCurrentDirectory();

        public string Path { get; } = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "valrafen-" + Guid.NewGuid().ToString("N"));

        public RunFolder()
        {
            Microsoft.VisualBasic.FileIO.FileSystem.CopyDirectory(System.IO.Path.Combine(AppContext.BaseDirectory, "C:"), System.IO.Path.Combine(Path, "C:"));
            Directory.CreateDirectory(System.IO.Path.Combine(Path, "C:/VALRAFEN/Config/Parameter"));
            File.WriteAllText(System.IO.Path.Combine(Path, "C:/VALRAFEN/Config/Parameter/SystemParameter.xml"),
                "<SystemParameter><CrevisIPAddress>127.0.0.1</CrevisIPAddress></SystemParameter>");
            Directory.SetCurrentDirectory(Path);
        }

        public void Dispose()
        {
            Directory.SetCurrentDirectory(_previous);
            // An IOException on delete is ignored so disposal still completes.
            try { Directory.Delete(Path, true); } catch (IOException) { }
        }
    }
}

/*
 * Extracts the zip embedded in the assembly as UnrealQFEInstaller.Payload.zip into a target
 * folder, overwriting existing files. Progress is reported through QFEPatchingEvents in a fixed
 * order: entries loaded once, then before and after each file, then finished once.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Reflection;

namespace UnrealQFEInstaller
{
    internal class QFEPackage : IDisposable
    {
        public ZipArchive Archive;

        public QFEPackage()
        {
            Stream? s = Assembly.GetExecutingAssembly().GetManifestResourceStream("UnrealQFEInstaller.Payload.zip");
            // With leaveOpen false, disposing the archive also closes the resource stream.
            this.Archive = new ZipArchive(s!, ZipArchiveMode.Read, false);
        }
        public void Dispose()
        {
            this.Archive.Dispose();
        }
        public void Patch(string FolderName, QFEPatchingEvents? Events = null)
        {
            if (Events == null)
            {
                // A subscriber-free instance lets the trigger calls below run as no-ops.
                Events = new QFEPatchingEvents();
            }
            Events.TriggerPostEntriesLoadEvent(this.Archive);
            foreach (var entry in this.Archive.Entries)
            {
                // Directory entries have an empty Name and are skipped; their folders are created
                // from the file paths instead.
                if (!string.IsNullOrEmpty(entry.Name))
                {
                    Events.TriggerPreFilePatchEvent(entry);
                    using (Stream stream = entry.Open())
                    {
                        string filename = Path.Combine(FolderName, entry.FullName);
                        if (File.Exists(filename))
                        {
                            var Attributes = File.GetAttributes(filename);
                            // FileMode.Create throws on a read-only file, so the flag is cleared
                            // first.
                            if ((Attributes & FileAttributes.ReadOnly) != 0)
                            {
                                File.SetAttributes(filename, Attributes & ~(FileAttributes.ReadOnly));
                            }
                        }
                        Directory.CreateDirectory(Path.GetDirectoryName(filename)!);
                        using (Stream filestream = File.Open(filename, FileMode.Create, FileAccess.Write, FileShare.Read))
                        {
                            stream.CopyTo(filestream);
                        }
                    }
                    Events.TriggerPostFilePatchEvent(entry);
                }
            }
            Events.TriggerPatchingFinishedEvent();
        }
    }
}

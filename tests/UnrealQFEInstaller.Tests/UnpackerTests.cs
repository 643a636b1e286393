/*
 * xUnit tests that run Unpacker.Unpack into a fresh temporary folder, then check the result
 * against Payload.zip read straight from the assembly resources. One test checks that every file
 * is written byte for byte and that the patching events fire in order. The other checks that an
 * existing longer, read-only file gets replaced.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using Xunit;

namespace UnrealQFEInstaller.Tests
{
    public class UnpackerTests : IDisposable
    {
        /// <summary>
        /// xUnit creates a new class instance per test, so each test gets its own empty folder, and
        /// Dispose deletes it recursively.
        /// </summary>
        private readonly string Folder = Directory.CreateTempSubdirectory().FullName;

        public void Dispose()
        {
            Directory.Delete(Folder, true);
        }

        /// <summary>
        /// Payload.zip as the program embeds it, opened apart from QFEPackage.
        /// </summary>
        private static ZipArchive OpenPayload()
        {
            // The null-forgiving operator assumes the resource exists under this exact name; a
            // missing resource would surface as an exception when the archive is built.
            return new ZipArchive(typeof(Unpacker).Assembly.GetManifestResourceStream("UnrealQFEInstaller.Payload.zip")!);
        }

        private static byte[] ReadEntry(ZipArchiveEntry Entry)
        {
            using (var stream = Entry.Open())
            using (var memory = new MemoryStream())
            {
                stream.CopyTo(memory);
                return memory.ToArray();
            }
        }

        [Fact]
        public void UnpackWritesEveryFileAndRaisesEventsInOrder()
        {
            var log = new List<string>();
            long patchedLength = 0;
            QFEPatchingEvents Events = new QFEPatchingEvents();
            Events.PostEntriesLoadEvent += (ZipArchive Files) => log.Add("load");
            Events.PreFilePatchEvent += (ZipArchiveEntry File) => log.Add("pre " + File.FullName);
            Events.PostFilePatchEvent += (ZipArchiveEntry File) =>
            {
                log.Add("post " + File.FullName);
                patchedLength += File.Length;
            };
            Events.PatchingFinishedEvent += () => log.Add("finished");

            Unpacker.Unpack(Folder, Events);

            using (var payload = OpenPayload())
            {
                // Entries with an empty Name are directory entries; the next assertion makes sure
                // the payload has one, and only real files are expected to raise pre and post
                // events.
                var files = payload.Entries.Where(entry => entry.Name != "").ToList();
                Assert.Contains(payload.Entries, entry => entry.Name == "");
                var expected = new List<string> { "load" };
                foreach (var file in files)
                {
                    expected.Add("pre " + file.FullName);
                    expected.Add("post " + file.FullName);
                    Assert.Equal(ReadEntry(file), File.ReadAllBytes(Path.Combine(Folder, file.FullName)));
                }
                expected.Add("finished");
                Assert.Equal(expected, log);
                // Summing every entry, directories included, matches the total from post events
                // only if directory entries add zero length.
                Assert.Equal(payload.Entries.Sum(entry => entry.Length), patchedLength);
            }
        }

        [Fact]
        public void UnpackReplacesLongerAndReadOnlyFiles()
        {
            using (var payload = OpenPayload())
            {
                var file = payload.Entries.First(entry => entry.Name != "");
                string target = Path.Combine(Folder, file.FullName);
                Directory.CreateDirectory(Path.GetDirectoryName(target)!);
                // The stale file is 100 bytes longer than the entry, so a 10-byte entry over a
                // 110-byte file must end up as exactly 10 bytes.
                File.WriteAllBytes(target, new byte[file.Length + 100]);
                // Unpack is expected to clear this attribute, which the last assertion checks, and
                // still replace the content.
                File.SetAttributes(target, FileAttributes.ReadOnly);

                Unpacker.Unpack(Folder);

                Assert.Equal(ReadEntry(file), File.ReadAllBytes(target));
                Assert.False(File.GetAttributes(target).HasFlag(FileAttributes.ReadOnly));
            }
        }
    }
}

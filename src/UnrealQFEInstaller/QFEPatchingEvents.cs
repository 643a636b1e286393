/*
 * Holds the four notifications that QFEPackage.Patch raises. Each Trigger method invokes its event
 * synchronously on the caller's thread and does nothing when no handler is attached.
 */
using System.IO.Compression;

namespace UnrealQFEInstaller
{
    internal class QFEPatchingEvents
    {
        /// <summary>
        /// Raised once with the whole archive before any file is written.
        /// </summary>
        public delegate void PostEntriesLoadEventHandler(ZipArchive Files);
        public delegate void PreFilePatchEventHandler(ZipArchiveEntry File);
        /// <summary>
        /// Raised after an entry has been fully written and its file closed.
        /// </summary>
        public delegate void PostFilePatchEventHandler(ZipArchiveEntry File);
        /// <summary>
        /// Raised once after the last entry, but not if a file write throws.
        /// </summary>
        public delegate void PatchingFinishedEventHandler();

        public event PostEntriesLoadEventHandler? PostEntriesLoadEvent;
        public event PreFilePatchEventHandler? PreFilePatchEvent;
        public event PostFilePatchEventHandler? PostFilePatchEvent;
        public event PatchingFinishedEventHandler? PatchingFinishedEvent;

        public void TriggerPostEntriesLoadEvent(ZipArchive Archive)
        {
            if (PostEntriesLoadEvent != null) {
                PostEntriesLoadEvent(Archive);
            }
        }
        public void TriggerPreFilePatchEvent(ZipArchiveEntry File)
        {
            if (PreFilePatchEvent != null)
            {
                PreFilePatchEvent(File);
            }
        }
        public void TriggerPostFilePatchEvent(ZipArchiveEntry File)
        {
            if (PostFilePatchEvent != null)
            {
                PostFilePatchEvent(File);
            }
        }
        public void TriggerPatchingFinishedEvent()
        {
            if (PatchingFinishedEvent != null)
            {
                PatchingFinishedEvent();
            }
        }
    }
}

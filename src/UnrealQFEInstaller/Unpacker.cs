/*
 * Opens the embedded payload, patches it into Path, and disposes it even if patching throws.
 */
namespace UnrealQFEInstaller
{
    internal static class Unpacker
    {
        public static void Unpack(string Path, QFEPatchingEvents? Events = null)
        {
            using (QFEPackage package = new QFEPackage())
            {
                package.Patch(Path, Events);
            }
        }
    }
}

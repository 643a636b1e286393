/*
 * Shows a one-window patcher. The constructor looks up the engine folder in the Epic launcher's
 * install manifest. On success the Start button is offered; on failure the button becomes Close
 * and an error is shown. Start runs Unpacker.Unpack on a new thread, and the QFEPatchingEvents
 * handlers marshal back to the UI thread to size the progress bar, advance it per file and finally
 * turn the button into Close. EnginePath carries the looked-up folder from the constructor to the
 * click handler.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using System.Windows;
using System.Windows.Controls;
using System.Linq;
using System.Threading;

namespace UnrealQFEInstaller
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Set once by the constructor, and left null when the lookup fails.
        /// </summary>
        private string? EnginePath;

        /// <summary>
        /// Returns the InstallLocation of the first InstallationList entry whose AppName matches
        /// exactly. Any other outcome throws InstallLocationException: a missing folder or file, a
        /// missing or empty list, a matching entry without InstallLocation, or no match at all.
        /// </summary>
        static string GetInstallLocation(string AppName)
        {
            var manifestlocation = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Epic/UnrealEngineLauncher");
            if (Directory.Exists(manifestlocation))
            {
                var ueManifest = Path.Combine(manifestlocation, "LauncherInstalled.dat");
                if (File.Exists(ueManifest))
                {
                    var manifest = JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(ueManifest))!;
                    if (!manifest.TryGetValue("InstallationList", out var installationlist))
                    {
                        throw new InstallLocationException(String.Format("UnrealEngineLauncher Manifest \"{0}\" does not have \"InstallationList\".", ueManifest));
                    }
                    if (installationlist.ValueKind != JsonValueKind.Array || installationlist.GetArrayLength() == 0)
                    {
                        throw new InstallLocationException(String.Format("UnrealEngineLauncher Manifest \"{0}\" does not have \"InstallationList\" of correct type.", ueManifest));

                    }
                    foreach (var installation in installationlist.EnumerateArray())
                    {
                        if (installation.TryGetProperty("AppName", out JsonElement installationAppName) && installationAppName.GetString() == AppName)
                        {
                            if (installation.TryGetProperty("InstallLocation", out JsonElement installlocation))
                            {
                                return installlocation.GetString()!;
                            }
                            else
                            {
                                throw new InstallLocationException(String.Format("UnrealEngineLauncher Manifest \"{0}\" does not have \"InstallLocation\" field.", ueManifest));
                            }
                        }
                    }
                    throw new InstallLocationException("Installation not found.");
                }
                else
                {
                    throw new InstallLocationException(String.Format("UnrealEngineLauncher Manifest \"{0}\" does not exist.", ueManifest));
                }
            }
            else
            {
                throw new InstallLocationException(String.Format("UnrealEngineLauncher Manifest path \"{0}\" does not exist.", manifestlocation));
            }
        }

        public MainWindow()
        {
            InitializeComponent();
            Title = "Unreal Engine Patcher";
            ResizeMode = ResizeMode.NoResize;
            ProgressBar.Visibility = Visibility.Hidden;
            try
            {
                EnginePath = GetInstallLocation("UE_5.9");
            }
            catch (Exception e)
            {
                string errorText = "Unreal Engine has not been found on your computer.";
                // Only this exception's message is appended, so other failures, such as malformed
                // manifest JSON thrown by the serializer, show just the first sentence.
                if (e is InstallLocationException)
                {
                    errorText += " " + e.Message;
                }
                MainLabel.Content = errorText;
                EnginePath = null;
                StartButton.Content = "Close";
                // Swapping the handler makes the button close the window, so StartButton_Click can
                // never run with a null EnginePath.
                StartButton.Click -= StartButton_Click;
                StartButton.Click += (object send, RoutedEventArgs args) => { Close(); };
            }
            if (EnginePath != null)
            {
                // Doubling underscores stops the WPF label from treating them as access-key
                // markers, so a folder such as UE_5 is shown literally instead of as UE5.
                MainLabel.Content = String.Format("Press Start button to update your Unreal Engine installation in {0}.", EnginePath.Replace("_", "__"));
            }
        }

        /// <summary>
        /// Marks lookup failures whose message is meant to be shown to the user.
        /// </summary>
        private class InstallLocationException : Exception
        {
            public InstallLocationException() : base() { }
            public InstallLocationException(string Message) : base(Message) { }
        }

        private void StartButton_Click(object sender, RoutedEventArgs e)
        {
            // Disabling the button keeps a second patch thread from starting while one is running.
            StartButton.IsEnabled = false;
            ProgressBar.Visibility = Visibility.Visible;
            MainLabel.Content = "Patching... ";
            // Patching runs off the UI thread so the window stays responsive, and each handler
            // below goes through Dispatcher.Invoke because WPF controls may only be touched from
            // the thread that created them.
            Thread patchingThread = new Thread(() =>
            {
                QFEPatchingEvents Events = new QFEPatchingEvents();
                Events.PostEntriesLoadEvent += (System.IO.Compression.ZipArchive Files) =>
                {
                    ProgressBar.Dispatcher.Invoke(() =>
                    {
                        // The bar's range is the total uncompressed size of all entries; directory
                        // entries have length zero, so it matches the per-file increments below.
                        ProgressBar.Maximum = Files.Entries.Sum(File => File.Length);
                    });
                };

                Events.PostFilePatchEvent += (System.IO.Compression.ZipArchiveEntry QFEFile) =>
                {
                    ProgressBar.Dispatcher.Invoke(() =>
                    {
                        ProgressBar.Value += QFEFile.Length;
                        // Shows the percentage of bytes written, e.g. Maximum 200 and Value 50
                        // after a 50-byte file gives "Patching... (25%)".
                        MainLabel.Content = string.Format("Patching... ({0:F0}%)", ProgressBar.Value * 100.0 / ProgressBar.Maximum);
                    });
                };

                Events.PatchingFinishedEvent += () =>
                {
                    StartButton.Dispatcher.Invoke(() =>
                    {
                        MainLabel.Content = "Your Unreal Engine is now updated.";
                        ProgressBar.Visibility = Visibility.Hidden;
                        StartButton.Content = "Ok";
                        StartButton.IsEnabled = true;
                        // Same handler swap as for a failed lookup, so pressing Ok closes the
                        // window instead of patching again.
                        StartButton.Click -= StartButton_Click;
                        StartButton.Click += (object send, RoutedEventArgs args) => { Close(); };
                    });
                };

                // Blocks this thread until every file is written, and the finished handler runs
                // from inside this call.
                Unpacker.Unpack(EnginePath!, Events);
            });
            patchingThread.Start();
        }
    }
}

/*
 * Checks the download and install of newer launcher and simulator versions through Form1 and
 * Form1Slim. NewerVersions raises the served launcher from v3.0 to v3.1 and the simulator from
 * 1.0.0 to 1.1.0. Each window then downloads the two zips into the working directory and records
 * each finished download in a newVersionReady.launcher or newVersionReady.simulador marker that
 * holds the zip's name. A later start, or a click on an update button, reads those markers to
 * install. Tests that loop over both windows build a fresh Install for each run, so one run's zips
 * and markers don't carry into the next.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace IxroRex.Tests
{
    public class UpdateTests
    {
        /// <summary>
        /// Both edits are plain text matches. A catalog that spells a version differently comes
        /// back unchanged, and then nothing newer is served.
        /// </summary>
        private static string NewerVersions(string catalog) =>
            catalog.Replace("\"version\": \"v3.0\"", "\"version\": \"v3.1\"").Replace("\"version\": \"1.0.0\"", "\"version\": \"1.1.0\"");

        private static Form1 StartForm1() => UI.Start<Form1>(f => f.Text("labelPlanFormativoEstado") != "En espera...");

        [Fact]
        public void NewerVersionsAreDownloadedInTheBackground()
        {
            // launcherBuild is the test output folder, which holds UpdateUpdater.exe, so the
            // served launcher zip is expected to contain that file.
            using (var install = new Install(catalog: NewerVersions, launcherBuild: AppDomain.CurrentDomain.BaseDirectory))
            {
                var form = StartForm1();
                Assert.Equal("¡Nueva versión recibida!: v3.1", form.Text("lblNewLauncherVersion"));
                Assert.Equal("¡Nueva versión recibida!: 1.1.0", form.Text("lblSimuladorNewVersion"));

                // The simulator label is the one waited for; the launcher label and the two
                // markers are then expected to be final already.
                UI.Until(() => form.Text("labelSimuladorEstado") == "Nueva versión del ejercicio descargada");

                Assert.Equal("Nueva versión del LAUNCHER descargada", form.Text("labelLauncherEstado"));
                Assert.Equal("IxroRex_v3.1.zip", File.ReadAllText("newVersionReady.launcher"));
                Assert.Equal("Simescar_1.1.0.zip", File.ReadAllText("newVersionReady.simulador"));
                Assert.Contains("UpdateUpdater.exe", ZipFile.OpenRead("IxroRex_v3.1.zip").Entries.Select(e => e.Name));
                // The downloaded simulator zip must have the same length as the one the server
                // holds in its files folder.
                Assert.Equal(new FileInfo(Path.Combine(install.Dir, "files", "Simescar_1.1.0.zip")).Length, new FileInfo("Simescar_1.1.0.zip").Length);
                Assert.Equal("100.00%", form.Text("versionDLPorcentaje"));
                Assert.True(form.Find<Button>("btnUpdateLauncher").Enabled);
                Assert.True(form.Find<Button>("btnUpdateSimulador").Enabled);
                // No start while a new simulator is on its way.
                Assert.False(File.Exists(Path.Combine(install.Application, "iniciado.log")));
            }
        }

        [Fact]
        public void TheDownloadSpeedIsTheRateOfTheLastSecondInBothWindows()
        {
            // Two 4.5 MB zips at 1.5 MB a second: each speed label must show about 1.5 MB/s, not the zip's 4.5 MB.
            foreach (bool slim in new[] { false, true })
            {
                using (var install = new Install(catalog: NewerVersions, serverArgs: "--rate 1572864"))
                {
                    foreach (string zip in new[] { "IxroRex_v3.1.zip", "Simescar_1.1.0.zip" })
                    {
                        // 3 × 1572864 bytes is 4.5 MB. At the --rate of 1572864 bytes a second,
                        // each zip takes about three seconds. A speed that counted the whole file
                        // would read 4.5 and fall outside the 1.0–2.0 range checked below.
                        File.WriteAllBytes(Path.Combine(install.Dir, "files", zip), new byte[3 * 1572864]);
                    }
                    // f => true returns at once. The wait is on both markers instead, with a
                    // longer limit because the throttled downloads take several seconds.
                    Form form = slim ? UI.Start<Form1Slim>(f => true) : UI.Start<Form1>(f => true);
                    UI.Until(() => File.Exists("newVersionReady.launcher") && File.Exists("newVersionReady.simulador"), 60000);

                    foreach (string label in new[] { "launcherDLSpeed", "versionDLSpeed" })
                    {
                        Assert.EndsWith(" MB/s", form.Text(label));
                        // double.Parse uses the current culture, so the label must format its
                        // number the same way for the parse to succeed.
                        Assert.InRange(double.Parse(form.Text(label).Split(' ')[0]), 1.0, 2.0);
                    }
                }
            }
        }

        [Fact]
        public void DownloadsWithoutALengthFinishInBothWindows()
        {
            foreach (bool slim in new[] { false, true })
            {
                // With --no-length the server sends no content length. The whole file still
                // arrives, but no percentage can be worked out, so the label stays at 0.00%.
                using (var install = new Install(catalog: NewerVersions, launcherBuild: AppDomain.CurrentDomain.BaseDirectory, serverArgs: "--no-length"))
                {
                    Form form = slim ? UI.Start<Form1Slim>(f => true) : UI.Start<Form1>(f => true);
                    UI.Until(() => File.Exists("newVersionReady.launcher") && File.Exists("newVersionReady.simulador"));

                    Assert.Equal(new FileInfo(Path.Combine(install.Dir, "files", "Simescar_1.1.0.zip")).Length, new FileInfo("Simescar_1.1.0.zip").Length);
                    Assert.Equal("0.00%", form.Text("versionDLPorcentaje"));
                }
            }
        }

        [Fact]
        public void AFailedDownloadIsSaidInBothWindows()
        {
            // No launcher zip is served, and the simulator zip is taken away: both downloads get a 404.
            foreach (bool slim in new[] { false, true })
            {
                using (var install = new Install(catalog: NewerVersions))
                {
                    File.Delete(Path.Combine(install.Dir, "files", "Simescar_1.1.0.zip"));
                    Form form = slim ? UI.Start<Form1Slim>(f => true) : UI.Start<Form1>(f => true);
                    UI.Until(() => form.Text("labelLauncherEstado").StartsWith("Error") && form.Text("labelSimuladorEstado").StartsWith("Error"));

                    Assert.Contains("404", form.Text("descriptionText"));
                    // The downloading flag, read by reflection, must be back to false after the
                    // error, and no marker may exist for a failed download.
                    Assert.False((bool)form.Field("simulatorDownloadingVersion"));
                    Assert.Empty(Directory.GetFiles(".", "newVersionReady.*"));
                }
            }
        }

        [Fact]
        public void NothingIsDownloadedWhenVersionsAreEqualOrDownloadsAreOff()
        {
            // Two catalogs are tried: one with unchanged versions, and one with newer versions but
            // every "download" flag turned off. Neither may produce a zip or a marker.
            foreach (var catalog in new Func<string, string>[] { c => c, c => NewerVersions(c).Replace("\"download\": true", "\"download\": false") })
            {
                using (var install = new Install(catalog: catalog))
                {
                    var form = StartForm1();

                    Assert.Equal("Completado", form.Text("labelLauncherEstado"));
                    Assert.Equal("Completado", form.Text("labelSimuladorEstado"));
                    // Three spaces is the label's text before any new version is known.
                    Assert.Equal("   ", form.Text("lblSimuladorNewVersion"));
                    Assert.False(form.Find<Button>("btnUpdateSimulador").Enabled);
                    Assert.Empty(Directory.GetFiles(".", "*.zip").Concat(Directory.GetFiles(".", "newVersionReady.*")));
                }
            }
        }

        [Fact]
        public void AReadyLauncherIsInstalledAtStartThroughUpdateUpdater()
        {
            using (var install = new Install())
            {
                // A launcher build is zipped by hand. nuevo.txt marks a file of the new build, and
                // viejo.txt, written next to it, marks a file of the old install.
                string build = Path.Combine(install.Dir, "build");
                Directory.CreateDirectory(build);
                File.WriteAllText(Path.Combine(build, "nuevo.txt"), "v3.1");
                File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "UpdateUpdater.exe"), Path.Combine(build, "UpdateUpdater.exe"));
                // UpdateUpdater.exe sits in the working folder as well as inside the zip.
                File.Copy(Path.Combine(build, "UpdateUpdater.exe"), "UpdateUpdater.exe");
                ZipFile.CreateFromDirectory(build, "IxroRex_v3.1.zip");
                File.WriteAllText("newVersionReady.launcher", "IxroRex_v3.1.zip");
                File.WriteAllText("viejo.txt", "v3.0");

                // The form is shown without waiting on any label, because the ready marker is
                // acted on at start.
                var form = new Form1();
                form.Show();
                // UpdateUpdater clears the folder, copies TempUpdate's files in and writes Update.bat.
                string bat = Path.Combine("TempUpdate", "Update.bat");
                UI.Until(() => File.Exists(bat) && File.ReadAllText(bat).Contains("rd /s /q"));
                UI.Until(() => File.Exists("nuevo.txt"));

                // After the swap, the old file, the zip and the marker are gone, config.local.xml
                // is still there, and TempUpdate holds the unpacked files.
                Assert.False(File.Exists("viejo.txt"));
                Assert.False(File.Exists("IxroRex_v3.1.zip"));
                Assert.False(File.Exists("newVersionReady.launcher"));
                Assert.True(File.Exists("config.local.xml"));
                Assert.True(File.Exists(Path.Combine("TempUpdate", "nuevo.txt")));
                Assert.Contains("taskkill /f /im UpdateUpdater.exe", File.ReadAllText(bat));
            }
        }

        [Fact]
        public void ADownloadedSimulatorIsInstalledKeepingItsConfigurationAndStarted()
        {
            using (var install = new Install("--model CAMION", catalog: NewerVersions))
            {
                // These configuration files and the exercise folder belong to the old install and
                // must still be present after the new version replaces it.
                File.WriteAllText(Path.Combine(install.Application, "JALTALOR3DOFConfig1.ini"), "3dof");
                File.WriteAllText(Path.Combine(install.Application, "JALTALORBabelConfig1.ini"), "babel");
                string exercise = Path.Combine(install.Application, "Simescar_Data", "StreamingAssets", "TrainingManager", "101");
                Directory.CreateDirectory(exercise);
                File.WriteAllText(Path.Combine(exercise, "exercise.json"), "{}");
                File.Copy(Path.Combine(install.Dir, "files", "Simescar_1.1.0.zip"), "Simescar_1.1.0.zip");
                File.WriteAllText("newVersionReady.simulador", "Simescar_1.1.0.zip");

                // A ready marker at start sets the title to "Nueva versión lista". The install
                // only begins when the button is clicked.
                var form = UI.Start<Form1>(f => f.Text("titleText") == "Nueva versión lista");
                form.Find<Button>("btnUpdateSimulador").PerformClick();
                UI.Until(() => form.Text("labelSimuladorEstado") == "Completado");

                Assert.Equal("Tu versión: 1.1.0", form.Text("lblSimuladorVersion"));
                Assert.Equal("1.1.0", jaltalorSW.getSimVersionInstalled(install.SimulatorDir));
                foreach (string carried in new[] { "JALTALOR3DOFConfig1.ini", "JALTALORBabelConfig1.ini", "HardwareConfig.xml", Path.Combine("Simescar_Data", "StreamingAssets", "TrainingManager", "101", "exercise.json") })
                {
                    Assert.True(File.Exists(Path.Combine(install.Application, carried)), carried);
                }
                // Neither the _OldVersion backup nor the NewVersion unpack folder remains, and the
                // zip and its marker are deleted.
                Assert.False(Directory.Exists(install.SimulatorDir + "_OldVersion"));
                Assert.False(Directory.Exists("Simescar_NewVersion"));
                Assert.False(File.Exists("Simescar_1.1.0.zip"));
                Assert.False(File.Exists("newVersionReady.simulador"));
                UI.Until(() => File.Exists(Path.Combine(install.Application, "iniciado.log")));
            }
        }

        [Fact]
        public void ABrokenSimulatorZipStopsTheInstall()
        {
            using (var install = new Install(catalog: NewerVersions))
            {
                // A text file under the zip's name makes unpacking fail.
                File.WriteAllText("Simescar_1.1.0.zip", "no es un zip");
                File.WriteAllText("newVersionReady.simulador", "Simescar_1.1.0.zip");

                Form form = UI.Start<Form1>(f => f.Text("titleText") == "Nueva versión lista");
                form.Find<Button>("btnUpdateSimulador").PerformClick();
                UI.Until(() => form.Log().Contains("Se ha producido un error en el proceso de descompresión"));

                // The user is told, may try again, and may close the window.
                UI.Until(() => form.Text("titleText") == "Error");
                // The installed version stays at 1.0.0. The button is enabled again with its
                // install text and the installing flag is cleared, so the user can try again.
                Assert.Equal("1.0.0", jaltalorSW.getSimVersionInstalled(install.SimulatorDir));
                Assert.Equal("Ha ocurrido un error al instalar la nueva versión del ejercicio.", form.Text("descriptionText"));
                Assert.Equal("Error", form.Text("labelSimuladorEstado"));
                Assert.True(form.Find<Button>("btnUpdateSimulador").Enabled);
                Assert.Equal("Instalar nueva versión del ejercicio", form.Text("btnUpdateSimulador"));
                Assert.False((bool)form.Field("simulatorInstallingVersion"));
                // Disposing the first window leaves the broken zip and its marker in place for
                // Form1Slim to pick up at its start.
                form.Dispose();

                // Form1Slim installs the ready simulator at its start.
                form = UI.Start<Form1Slim>(f => f.Text("titleText") == "Error");
                Assert.Contains("Se ha producido un error en el proceso de descompresión", form.Log());
                Assert.True(form.Find<Button>("btnUpdateSimulador").Enabled);
                Assert.False((bool)form.Field("simulatorInstallingVersion"));
            }
        }
        [Fact]
        public void Form1SlimDownloadsTheNewVersionsThenInstallsTheSimulatorAtTheNextStart()
        {
            using (var install = new Install(catalog: NewerVersions, launcherBuild: AppDomain.CurrentDomain.BaseDirectory))
            {
                // Both buttons turn enabled only after both downloads have finished.
                var form = UI.Start<Form1Slim>(f => f.Find<Button>("btnUpdateLauncher").Enabled && f.Find<Button>("btnUpdateSimulador").Enabled);

                Assert.Equal("IxroRex_v3.1.zip", File.ReadAllText("newVersionReady.launcher"));
                Assert.Equal("Simescar_1.1.0.zip", File.ReadAllText("newVersionReady.simulador"));
                Assert.True(form.Find<Button>("btnUpdateSimulador").Enabled);
                form.Dispose();

                // With the launcher marker removed, only the simulator is ready. The second start
                // installs it, reports 1.1.0 and then starts the simulator.
                File.Delete("newVersionReady.launcher");
                form = UI.Start<Form1Slim>(f => f.Text("lblSimuladorVersion") == "Versión instalada: 1.1.0");

                Assert.Equal("1.1.0", jaltalorSW.getSimVersionInstalled(install.SimulatorDir));
                Assert.False(File.Exists("newVersionReady.simulador"));
                UI.Until(() => File.Exists(Path.Combine(install.Application, "iniciado.log")));
            }
        }
    }
}

/*
 * Handles the update flows of the launcher form: installing a downloaded simulator package,
 * handing a downloaded launcher package to a helper executable, probing three endpoints, and
 * showing download progress and speed. installSimulatorNewVersion reads the package name from a
 * ready marker and extracts the package on a background task. It then carries the installed
 * version's configuration into the extracted tree, swaps the folders and cleans up, and the
 * continueApplication flag gates each of these stages. Download display works in two halves: the
 * progress methods store the latest byte count in static fields, and timer handlers read that
 * count on each tick to compute a speed. Controls changed from worker threads are updated through
 * Invoke.
 */
using System.Net;
using System.Net.Http;
using System.Reflection;
using System.Diagnostics;
using System.IO.Compression;
using System.Drawing;
using Microsoft.Data.Sqlite;

namespace IxroRex
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// Byte count seen at the previous simulator timer tick; simuladorTimerElapsed subtracts it
        /// from bytesReceivedSimulator to get the bytes received during the last interval.
        /// </summary>
        private static long previousBytesReceivedSimulator;
        /// <summary>
        /// Latest simulator byte count, written by simuladorUpdateProgress and read by
        /// simuladorTimerElapsed. Because it is static, every Form1 instance shares it.
        /// </summary>
        private static long bytesReceivedSimulator;
        /// <summary>
        /// Signal time of the previous simulator tick, the start of the interval that the next
        /// speed reading divides by.
        /// </summary>
        private DateTime previousTimeSimulator;


        /// <summary>
        /// Launcher counterpart of previousBytesReceivedSimulator, updated by launcherTimerElapsed.
        /// </summary>
        private static long previousBytesReceivedLauncher;
        /// <summary>
        /// Latest launcher byte count, written by launcherUpdateProgress and read by
        /// launcherTimerElapsed.
        /// </summary>
        private static long bytesReceivedLauncher;
        /// <summary>
        /// Signal time of the previous launcher tick, used the same way as previousTimeSimulator.
        /// </summary>
        private DateTime previousTimeLauncher;

        /// <summary>
        /// Launcher download response. launcherTimerElapsed does nothing while it is null;
        /// otherwise it reads the Content-Length header as the total size.
        /// </summary>
        private HttpResponseMessage responseLauncher;
        /// <summary>
        /// Simulator download response, read by simuladorTimerElapsed under the same null rule as
        /// responseLauncher.
        /// </summary>
        private HttpResponseMessage responseSimulator;
        /// <summary>
        /// Declared with null! to silence nullable warnings. The progress and speed methods
        /// dereference these labels without checks, so the labels have to be assigned before any of
        /// those methods runs.
        /// </summary>
        Label versionDLProgress = null!;
        Label versionDLSpeed = null!;
        Label versionDLPorcentaje = null!;
        Label launcherDLPorcentaje = null!;
        Label launcherDLSpeed = null!;
        Label launcherDLProgress = null!;
        /// <summary>
        /// Connection-check labels. ActualizarLabelChecked finds its labels by control name through
        /// the form passed to it, not through these fields.
        /// </summary>
        Label lblInternetChecked = null!;
        Label lblSFMChecked = null!;
        Label lblTelematicsChecked = null!;
        
     
        /// <summary>
        /// Gate for the simulator install pipeline. Each stage runs only while this is true. The
        /// first failing stage sets it to false, which skips every later stage and leads to the
        /// error state at the end of the task.
        /// </summary>
        bool continueApplication = true;
        /// <summary>
        /// True while the background install runs. It is cleared after the Training Manager copy
        /// and again when the task finishes.
        /// </summary>
        bool simulatorInstallingVersion = false;

        /// <summary>
        /// Read here through the keys simulatorPath and launcherPath. Each access uses !, so the
        /// dictionary must be loaded before an install starts, and a missing key throws
        /// KeyNotFoundException.
        /// </summary>
        private Dictionary<string, string>? appSettings;

        /// <summary>
        /// Version text written into lblSimuladorVersion once an install succeeds.
        /// </summary>
        private string? simulator_new_version;


        /// <summary>
        /// Installs a downloaded simulator package. The part on the UI thread reads the marker,
        /// sets the installing texts and disables the button. Everything else runs on a Task.Run
        /// worker, so the method returns before the install finishes. The outer catch covers only
        /// the synchronous part. For example, with a missing marker file it catches the error
        /// before any text on screen has changed.
        /// </summary>
        public void installSimulatorNewVersion()
        {
            try
            {

                // Relative to the current working directory. The cleanup stage later deletes the
                // same folder as launcherPath plus Simescar_NewVersion, and sourcePath2 reads from
                // there too.
                string extractPath = "Simescar_NewVersion";

                // Marker file whose content is the path of the downloaded package zip. If the
                // marker is absent, File.ReadAllText throws FileNotFoundException, which the outer
                // catch logs.
                string nameFileReady = "newVersionReady.simulador";

                string zipFilePath = File.ReadAllText(nameFileReady);
                
                Console.WriteLine("Descomprimiendo archivo de la nueva versión del simulador...");

             
				// Set directly because this code still runs on the UI thread; inside the task
				// below, every control change goes through Invoke.
				titleText.Text = Resources.TitleInstallingNewVersion;
                descriptionText.Text = Resources.DescriptionInstallingNewVersion;
				labelSimuladorEstado.Text = Resources.SimulatorInstallingNewVersion;
				// Disabled so this button cannot start the install a second time. The error branch
				// at the end enables it again for a retry.
				btnUpdateSimulador.Enabled = false;
                btnUpdateSimulador.Text = Resources.textPleaseWait;

                Task.Run(() =>
                {


                    // Both flags are reset at the start, so a retry after a failed run begins with
                    // continueApplication true.
                    simulatorInstallingVersion = true;
                    continueApplication = true;

                    try
                    {
                        
                        // OpenRead keeps the archive open only for this block. A missing or
                        // corrupt zip throws here and is caught below as an extraction failure.
                        using (ZipArchive archive = ZipFile.OpenRead(zipFilePath))
                        {
                         
                            // The uncompressed sizes of all entries are summed first, so progress
                            // is reported against the whole payload rather than per entry.
                            long totalSize = 0;
                            foreach (var entry in archive.Entries)
                            {
                                totalSize += entry.Length;
                            }

                            long totalBytesExtracted = 0;
                            // The root is made absolute and given a trailing separator so the
                            // StartsWith check below cannot match a sibling folder with the same
                            // prefix. For example, C:\app\Simescar_NewVersion2 does not start with
                            // C:\app\Simescar_NewVersion\.
                            string extractRoot = Path.GetFullPath(extractPath);
                            if (!extractRoot.EndsWith(Path.DirectorySeparatorChar.ToString()))
                            {
                                extractRoot += Path.DirectorySeparatorChar;
                            }
                            foreach (var entry in archive.Entries)
                            {
                                // GetFullPath collapses any .. segments in the entry name, so the
                                // check below tests the real target path.
                                string outputPath = Path.GetFullPath(Path.Combine(extractRoot, entry.FullName));

                                // An entry that resolves outside the extraction root aborts the
                                // whole extraction through the catch below; files already written
                                // stay on disk.
                                if (!outputPath.StartsWith(extractRoot, StringComparison.OrdinalIgnoreCase))
                                {
                                    throw new IOException("La entrada '" + entry.FullName + "' queda fuera del directorio de extracción.");
                                }


                                // An empty Name means the entry's FullName ends in a separator.
                                // Such an entry stands for a folder, so only that folder is
                                // created and no progress update follows.
                                if (entry.Name == "")
                                {
                                    Directory.CreateDirectory(outputPath);
                                    continue;
                                }


                                // Parent folders are created for every file because an archive
                                // need not list folder entries before the files inside them.
                                Directory.CreateDirectory(Path.GetDirectoryName(outputPath));

                                // File.Create overwrites any file already at that path, so
                                // leftovers from an earlier extraction are replaced.
                                using (Stream entryStream = entry.Open())
                                using (FileStream outputFileStream = File.Create(outputPath))
                                {
                                    // Copies in 4 KB chunks and adds the bytes actually written to
                                    // totalBytesExtracted.
                                    byte[] buffer = new byte[4096];
                                    int bytesRead;
                                    while ((bytesRead = entryStream.Read(buffer, 0, buffer.Length)) > 0)
                                    {
                                        outputFileStream.Write(buffer, 0, bytesRead);
                                        totalBytesExtracted += bytesRead;
                                    }
                                }

                              
                                // Integer percentage of the bytes written so far. For example, 300
                                // of 1200 bytes gives 30000 / 1200 = 25. It is computed once per
                                // file entry, after that file is complete, so a single large entry
                                // appears as one jump.
                                int progressPercentage = (int)((totalBytesExtracted * 100) / totalSize);
                                // Invoke blocks this worker until the UI thread has applied the
                                // value.
                                versionDLPorcentaje.Invoke(new Action(() => versionDLPorcentaje.Text =  progressPercentage + "%"));
                                versionProgreso.Invoke(new Action(() => versionProgreso.Value = progressPercentage));

                        

                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // Console output is routed through Invoke on the label, so it runs on the
                        // UI thread like the other messages of this task.
                        versionDLPorcentaje.Invoke(new Action(() => Console.WriteLine("Se ha producido un error en el proceso de descompresión: " + ex.Message)));
                        continueApplication = false;
                    }

                    // The stages below are nested so each runs only if every earlier one
                    // succeeded: configuration copies at fixed 20, 40, 60, 80 and 100 percent,
                    // then the folder swap and the cleanup.
                    if(continueApplication)
                    {


                        // Actualización de la UI
                        versionDLPorcentaje.Invoke(new Action(() => versionDLPorcentaje.Text = "100%"));
                        // Also covers an archive whose last entry is a folder, since folder
                        // entries skip the percentage update.
                        versionProgreso.Invoke(new Action(() => versionProgreso.Value = 100));
                        versionDLPorcentaje.Invoke(new Action(() => Console.WriteLine("Descompresión completa.")));



                        //Creamos las rutas que vamos a usar en los métodos de traslado
                        string sourceRoute = Path.Combine(appSettings!["simulatorPath"], "Application");
                        // The extracted tree's Application folder. The copies below write the
                        // installed version's configuration into it, so that configuration travels
                        // with the new version when it is moved into place.
                        string destinRoute = Path.Combine(extractPath, "Simescar", "Application");
                        // Training Manager folder inside the new version; originRoute is the same
                        // folder in the installed version.
                        string destinRoute2 = Path.Combine(destinRoute, "Simescar_Data", "StreamingAssets", "TrainingManager");
                        string originRoute = Path.Combine(sourceRoute, "Simescar_Data", "StreamingAssets", "TrainingManager"); // Ruta de la carpeta que quieres copiar

                        // The installed simulator folder and the temporary _OldVersion name it
                        // takes during the swap.
                        string sourcePath = appSettings!["simulatorPath"];
                        string destinationPath = appSettings!["simulatorPath"] + "_OldVersion";

                        // Extracted Simescar folder under launcherPath. It is moved to
                        // simulatorPath once the old install is out of the way. Because
                        // destinRoute is Simescar/Application inside it, files copied there end up
                        // in simulatorPath/Application.
                        string sourcePath2 = Path.Combine(appSettings!["launcherPath"], "Simescar_NewVersion", "Simescar");
                        string destinationPath2 = appSettings!["simulatorPath"];




                        try
                        {
							// From here the progress bar is reused for the copy stage and restarts
							// at 0.
							labelSimuladorEstado.Invoke(new Action(() => labelSimuladorEstado.Text = Resources.textCopyConfigurationFiles));

                            versionDLPorcentaje.Invoke(new Action(() => versionDLPorcentaje.Text = "0%"));
                            versionProgreso.Invoke(new Action(() => versionProgreso.Value = 0));

                            //Borramos los Final Batch del directorio de la nueva versión
                            string[] finalBatchFilesDelete = Directory.GetFiles(destinRoute, "FinalBatch*.bat");
                            // FinalBatch*.bat files shipped in the package are deleted first, so
                            // the new folder ends up holding exactly the installed version's set.
                            // GetFiles throws DirectoryNotFoundException if the package has no
                            // Simescar/Application folder, and that counts as a FinalBatch
                            // failure.
                            foreach (string finalBatchFile in finalBatchFilesDelete)
                            {
                                File.Delete(finalBatchFile);
                            }

                            versionDLPorcentaje.Invoke(new Action(() => versionDLPorcentaje.Text = "20%"));
                            versionProgreso.Invoke(new Action(() => versionProgreso.Value = 20));

                            //Copiamos los Final Batch al directorio de la nueva versión
                            string[] finalBatchFiles = Directory.GetFiles(sourceRoute, "FinalBatch*.bat");
                            // A missing sourceRoute makes GetFiles throw, which is also reported
                            // as a FinalBatch copy failure.
                            foreach (string finalBatchFile in finalBatchFiles)
                            {
                                string fileName = Path.GetFileName(finalBatchFile);
                                string destinationFile = Path.Combine(destinRoute, fileName);
                                File.Copy(finalBatchFile, destinationFile, true);
                            }
                         

                        }
                        catch (Exception ex)
                        {
                            versionDLPorcentaje.Invoke(new Action(() => Console.WriteLine("Se ha producido un error en la copia de los FinalBatch: " + ex.Message)));
                            continueApplication = false;
                        }


                        if (continueApplication)
                        {
                            try
                            {
                                //Copiamos los 3DOF al directorio de la nueva versión
                                versionDLPorcentaje.Invoke(new Action(() => Console.WriteLine("Copiando archivos de configuración de 3DOF")));
                                // JALTALOR3DOFConfig*.ini files from the installed version
                                // overwrite any package files with the same name; package files
                                // the installed version lacks are kept.
                                string[] archivos3DOFCOnfig = Directory.GetFiles(sourceRoute, "JALTALOR3DOFConfig*.ini");
                                foreach (string archivo3DOFCOnfigOrigen in archivos3DOFCOnfig)
                                {
                                    string fileName = Path.GetFileName(archivo3DOFCOnfigOrigen);
                                    string destinationFile = Path.Combine(destinRoute, fileName);
                                    File.Copy(archivo3DOFCOnfigOrigen, destinationFile, true);
                                }

                                versionDLPorcentaje.Invoke(new Action(() => versionDLPorcentaje.Text = "40%"));
                                versionProgreso.Invoke(new Action(() => versionProgreso.Value = 40));


                            }
                            catch (Exception ex)
                            {
                                versionDLPorcentaje.Invoke(new Action(() => Console.WriteLine("Se ha producido un error en la copia de los 3DOF: " + ex.Message)));
                                continueApplication = false;
                            }

                            if (continueApplication)
                            {
                                try
                                {

                                    //Copiamos las configuraciones de Babel al directorio de la nueva versión
                                    versionDLPorcentaje.Invoke(new Action(() => Console.WriteLine("Copiando archivos de configuración de Babel")));
                                    // Same overwrite rule as the 3DOF files, applied to
                                    // JALTALORBabelConfig*.ini.
                                    string[] archivoBabelConfig = Directory.GetFiles(sourceRoute, "JALTALORBabelConfig*.ini");
                                    foreach (string archivoBabelConfigOrigen in archivoBabelConfig)
                                    {
                                        string fileName = Path.GetFileName(archivoBabelConfigOrigen);
                                        string destinationFile = Path.Combine(destinRoute, fileName);
                                        File.Copy(archivoBabelConfigOrigen, destinationFile, true);
                                    }

                                    versionDLPorcentaje.Invoke(new Action(() => versionDLPorcentaje.Text = "60%"));
                                    versionProgreso.Invoke(new Action(() => versionProgreso.Value = 60));

                                }
                                catch (Exception ex)
                                {
                                    versionDLPorcentaje.Invoke(new Action(() => Console.WriteLine("Se ha producido un error en la copia de los Babel: " + ex.Message)));
                                    continueApplication = false;
                                }

                                if (continueApplication)
                                {
                                    try
                                    {


                                        //Copiamos el archivo de configuración de la versión anterior al directorio de la nueva versión
                                        versionDLPorcentaje.Invoke(new Action(() => Console.WriteLine("Copiando otros archivos de configuración...")));


                                        // A fixed list of single files. Unlike the pattern copies,
                                        // each file is checked with File.Exists, so an installed
                                        // version without one of them does not stop the update.
                                        string[] otherConfigFiles =
                                        {
                                            Path.Combine(sourceRoute, "HardwareConfig.xml"),
                                            Path.Combine(sourceRoute, "FoscamConfig.xml"),
                                            Path.Combine(sourceRoute, "WebcamConfig.xml"),
                                        };

                                        foreach (string configFile in otherConfigFiles)
                                        {
                                            if (File.Exists(configFile))
                                            {
                                                string fileName = Path.GetFileName(configFile);
                                                string destinationFile = Path.Combine(destinRoute, fileName);
                                                File.Copy(configFile, destinationFile, true);
                                            }
                                        }
                                        versionDLPorcentaje.Invoke(new Action(() => versionDLPorcentaje.Text = "80%"));
                                        versionProgreso.Invoke(new Action(() => versionProgreso.Value = 80));

                                    }
                                    catch (Exception ex)
                                    {
                                        versionDLPorcentaje.Invoke(new Action(() => Console.WriteLine("Se ha producido un error en la copia de otros archivos: " + ex.Message)));
                                        continueApplication = false;
                                    }


                                    if (continueApplication)
                                    {


                                        //Copiamos los ejercicios de Training Manager al directorio de la nueva versión
                                        try
                                        {
                                            versionDLPorcentaje.Invoke(new Action(() => Console.WriteLine("Copiando ejercicios de Training Manager")));
                                            // destinRoute2 is created first. DirectoryCopy then
                                            // merges originRoute into it recursively, overwriting
                                            // files with the same name and keeping any the package
                                            // already had there. A missing originRoute throws and
                                            // stops the install at this stage.
                                            Directory.CreateDirectory(destinRoute2);
                                            DirectoryCopy(originRoute, destinRoute2, true);

                                            versionDLPorcentaje.Invoke(new Action(() => versionDLPorcentaje.Text = "100%"));
                                            versionProgreso.Invoke(new Action(() => versionProgreso.Value = 100));
                                            versionDLPorcentaje.Invoke(new Action(() => Console.WriteLine("Copia de archivos completada")));
                                            // Cleared once the copies are done, before the folder
                                            // swap; the end of the task clears it again.
                                            simulatorInstallingVersion = false;

                                        }
                                        catch (Exception ex)
                                        {
                                            versionDLPorcentaje.Invoke(new Action(() => Console.WriteLine("Se ha producido un error en la copia de los archivos de TM: " + ex.Message)));
                                            continueApplication = false;

                                        }



                                        if (continueApplication)
                                        {

                                            //Movemos la carpeta de la versión actual a la version_old
                                            try
                                            {
                                                // Verificar si la carpeta de destino existe y borrarla para poder renombrar la otra
                                                if (Directory.Exists(destinationPath))
                                                {
                                                    // Any leftover _OldVersion folder from an earlier
                                                    // run is removed first, because Directory.Move
                                                    // throws when the destination already exists.
                                                    Directory.Delete(destinationPath, true);
                                                }

                                                // Verificar si la carpeta de origen existe y luego moverla
                                                if (Directory.Exists(sourcePath))
                                                {
                                                    // The current install is renamed rather than
                                                    // deleted, so if the next move fails the previous
                                                    // version still exists under the _OldVersion name.
                                                    Directory.Move(sourcePath, destinationPath);
                                                    versionDLPorcentaje.Invoke(new Action(() => Console.WriteLine("La carpeta se ha renombrado correctamente")));
                                                }
                                                else
                                                {

                                                    // A missing install folder is only logged and
                                                    // continueApplication stays true.
                                                    versionDLPorcentaje.Invoke(new Action(() => Console.WriteLine("La carpeta no existe")));
                                                }
                                            }
                                            catch (Exception ex)
                                            {
                                                versionDLPorcentaje.Invoke(new Action(() => Console.WriteLine("Se ha producido un error al mover la carpeta de la versión actual: " + ex.Message)));
                                                continueApplication = false;

                                            }

                                            if (continueApplication)
                                            {

                                                // Mover la carpeta nueva a directorio de instalación
                                                try
                                                {
                                                    // Verificar si la carpeta de origen existe y luego moverla
                                                    if (Directory.Exists(sourcePath2))
                                                    {

                                                        // Verificar si la carpeta de destino existe y borrarla para poder renombrar la otra
                                                        if (Directory.Exists(destinationPath2))
                                                        {
                                                            versionDLPorcentaje.Invoke(new Action(() => Console.WriteLine("La carpeta de destino ya existe.Se reemplazará con la nueva carpeta")));
                                                            // Normally absent after the rename above; if the
                                                            // folder still exists it is deleted so the move can
                                                            // succeed.
                                                            Directory.Delete(destinationPath2, true);
                                                        }
                                                        // Directory.Move needs source and destination on the
                                                        // same volume; otherwise it throws IOException and
                                                        // this stage fails.
                                                        Directory.Move(sourcePath2, destinationPath2);
                                                        versionDLPorcentaje.Invoke(new Action(() => Console.WriteLine("La carpeta se ha movido correctamente")));
                                                    }
                                                    else
                                                    {
                                                        versionDLPorcentaje.Invoke(new Action(() => Console.WriteLine("La carpeta de origen no existe")));
                                                    }
                                                }
                                                catch (Exception ex)
                                                {
                                                    versionDLPorcentaje.Invoke(new Action(() => Console.WriteLine("Se ha producido un error al mover la versión nueva: " + ex.Message)));
                                                    continueApplication = false;

                                                }

                                                // The renamed previous install is deleted only after
                                                // the new one is in place.
                                                if (continueApplication)
                                                {

                                                    //Borramos la versión antigua del simulador ( la carpeta que hemos renombrado arriba)
                                                    try
                                                    {
                                                        // Ruta al directorio de la versión antigua (_OldVersion)
                                                        string simulatorFolderOldVersion = appSettings!["simulatorPath"] + "_OldVersion";

                                                        // Verificar si la carpeta existe
                                                        if (Directory.Exists(simulatorFolderOldVersion))
                                                        {
                                                            // Eliminar la carpeta y su contenido
                                                            Directory.Delete(simulatorFolderOldVersion, true);
                                                            versionDLPorcentaje.Invoke(new Action(() => Console.WriteLine("La carpeta y su contenido se han eliminado correctamente")));
                                                        }
                                                        else
                                                        {
                                                            versionDLPorcentaje.Invoke(new Action(() => Console.WriteLine("La carpeta a eliminar no existe")));

                                                        }
                                                    }
                                                    catch (Exception ex)
                                                    {
                                                        versionDLPorcentaje.Invoke(new Action(() => Console.WriteLine("Se ha producido un error al borrar la versión anterior: " + ex.Message)));
                                                        continueApplication = false;

                                                    }

                                                    // Removes what is left of the install run: the
                                                    // extraction folder, the package zip and the ready
                                                    // marker, all resolved under launcherPath. A missing
                                                    // item is only logged; a failed delete stops the
                                                    // pipeline before the success state.
                                                    if (continueApplication)
                                                    {

                                                        //Borramos los archivos restantes de la versión nueva
                                                        try
                                                        {
                                                            // Ruta al directorio Simescar_NewVersion
                                                            string simulatorFolderNewVersion = appSettings!["launcherPath"] + "\\Simescar_NewVersion";

                                                            // Verificar si la carpeta existe
                                                            if (Directory.Exists(simulatorFolderNewVersion))
                                                            {
                                                                // Eliminar la carpeta y su contenido
                                                                Directory.Delete(simulatorFolderNewVersion, true);
                                                                versionDLPorcentaje.Invoke(new Action(() => Console.WriteLine("La carpeta y su contenido se han eliminado correctamente")));
                                                            }
                                                            else
                                                            {
                                                                versionDLPorcentaje.Invoke(new Action(() => Console.WriteLine("La carpeta a eliminar no existe")));

                                                            }


                                                            // Ruta del archivoZIP que se ha usado para la instalación

                                                            string filePathToDelete = appSettings!["launcherPath"] + "\\" + zipFilePath;

                                                            // Verificar si el archivo existe
                                                            if (File.Exists(filePathToDelete))
                                                            {
                                                                // Eliminar el archivo
                                                                File.Delete(filePathToDelete);
                                                                versionDLPorcentaje.Invoke(new Action(() => Console.WriteLine("El archivo comprimido de la instalación se ha borrado correctamente")));
                                                            }
                                                            else
                                                            {
                                                                Console.WriteLine("El archivo comprimido de la instalación no .");
                                                                versionDLPorcentaje.Invoke(new Action(() => Console.WriteLine("El archivo comprimido de la instalación no existe")));

                                                            }


                                                            // Ruta del archivo que indica que la nueva versión está lista

                                                            string fileReadyPath = appSettings!["launcherPath"] + "\\newVersionReady.simulador";

                                                            // Verificar si el archivo existe
                                                            if (File.Exists(fileReadyPath))
                                                            {
                                                                // Eliminar el archivo
                                                                File.Delete(fileReadyPath);
                                                                versionDLPorcentaje.Invoke(new Action(() => Console.WriteLine("El archivo newVersionReady.simulador se ha borrado correctamente.")));
                                                            }
                                                            else
                                                            {
                                                                versionDLPorcentaje.Invoke(new Action(() => Console.WriteLine("El archivo newVersionReady.simulador no existe")));

                                                            }


                                                        }
                                                        catch (Exception ex)
                                                        {
                                                            versionDLPorcentaje.Invoke(new Action(() => Console.WriteLine("Se ha producido un error al eliminar los recursos de la nueva versión: " + ex.Message)));
                                                            continueApplication = false;

                                                        }


                                                        if (continueApplication)
                                                        {
                                                            // Final success state: clears the new-version
                                                            // notice, shows simulator_new_version as installed
                                                            // and keeps the button disabled.
                                                            lblSimuladorNewVersion.Invoke(new Action(() => lblSimuladorNewVersion.Text = ""));
                                                            lblSimuladorVersion.Invoke(new Action(() => lblSimuladorVersion.Text = Resources.installedVersion + ": " + simulator_new_version));
						                                    labelSimuladorEstado.Invoke(new Action(() => labelSimuladorEstado.Text = Resources.textCompleted));
						                                    
                                                            btnUpdateSimulador.Invoke(new Action(() => btnUpdateSimulador.Text = Resources.textVersionUpdated));
                                                            btnUpdateSimulador.Invoke(new Action(() => btnUpdateSimulador.Enabled = false));


                                                            // startSimulator is called on this worker thread,
                                                            // not through Invoke.
                                                            startSimulator();
                                                        }
                                                    }
                                                }
                                            }
                                        }

                                    }
                                }
                            }
                        }
                    }

                    // Una instalación que no termina se avisa, y el botón permite volver a intentarlo
                    if (!continueApplication)
                    {
                        // A single Invoke sets all error texts together and enables the button
                        // again for a retry; the next attempt resets continueApplication.
                        titleText.Invoke(new Action(() =>
                        {
                            titleText.Text = Resources.textError;
                            descriptionText.Text = Resources.ErrorInstallingNewVersion;
                            labelSimuladorEstado.Text = Resources.textError;
                            btnUpdateSimulador.Enabled = true;
                            btnUpdateSimulador.Text = Resources.InstallNewVersion;
                        }));
                    }
                    // Reached after success and after every failure caught above.
                    simulatorInstallingVersion = false;
                });
            }
            catch (Exception ex)
            {
                // Handles failures before the task starts, such as a missing or unreadable marker
                // file.
                versionDLPorcentaje.Invoke(new Action(() => Console.WriteLine("Se ha producido un error al instalar la versión: " + ex.Message)));
            }
        }


        /// <summary>
        /// Applies a downloaded launcher package. It extracts the package into TempUpdate, deletes
        /// the zip, starts UpdateUpdater.exe and exits the application without waiting for the
        /// helper. All of this runs synchronously on the caller's thread.
        /// </summary>
        public void installLauncherNewVersion() 
        {

			// Set before the try, so these texts stay on screen even when the update fails and the
			// message box appears.
			titleText.Text = Resources.TitleInstallingUpdate;
			descriptionText.Text = Resources.DescriptionInstallingUpdate;


			try
            {
                // Both names are relative to the current working directory; the marker's content
                // is the zip name.
                string updateFile = "newVersionReady.launcher";
                string TempUpdateFolder = "TempUpdate";
             
                string zipFilePath = File.ReadAllText(updateFile);
                // The marker has no folder part, so the zip path resolves in the working
                // directory. ExtractToDirectory below does not overwrite: a leftover file of the
                // same name in TempUpdate makes it throw IOException before the zip is deleted.
                string updateFilePath = Path.Combine(Path.GetDirectoryName(updateFile)!, zipFilePath);

                // Descomprime el archivo ZIP en el directorio actual
                ZipFile.ExtractToDirectory(updateFilePath, TempUpdateFolder);

                // Elimina el archivo ZIP original
                File.Delete(updateFilePath);

                Console.WriteLine("La descompresión se ha completado correctamente y el archivo ZIP ha sido eliminado.");

                // The helper's path is resolved against the current working directory.
                string procesoPath = Path.Combine(Directory.GetCurrentDirectory(), "UpdateUpdater.exe");

                // Iniciar el proceso con privilegios de administrador
                ProcessStartInfo startInfo = new ProcessStartInfo
                {
                    FileName = procesoPath,
                    Verb = "runas" // Esto solicita la elevación de privilegios
                };

                // Process.Start returns once the process is launched. A missing executable or a
                // start failure throws into the catch, and the application keeps running with the
                // package already extracted and the zip deleted.
                Process.Start(startInfo);

                // Closes the application's forms right after the helper has been started.
                Application.Exit();
            }
            catch (Exception ex )
            {
                // Muestra un mensaje de error si no se puede iniciar el proceso
                MessageBox.Show("Error al ejecutar UpdateUpdater.exe: " + ex.Message, "Error de actualización", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

		/// <summary>
		/// Copies a directory tree recursively. Listings are taken before the destination is
		/// created, so copying into a folder inside the source does not pick up the new folder.
		/// Subfolders are copied before the files of each level, and existing files are
		/// overwritten. A missing source throws DirectoryNotFoundException from GetDirectories.
		/// </summary>
		public static void DirectoryCopy(string sourceDirName, string destDirName, bool copySubDirs)
        {
            DirectoryInfo dir = new DirectoryInfo(sourceDirName);
            DirectoryInfo[] dirs = dir.GetDirectories();
            FileInfo[] files = dir.GetFiles();

            // CreateDirectory does nothing when the folder exists, so copying into an existing
            // tree merges into it.
            Directory.CreateDirectory(destDirName);

            if (copySubDirs)
            {
                foreach (DirectoryInfo subdir in dirs)
                {
                    string tempPath = Path.Combine(destDirName, subdir.Name);
                    // copySubDirs is passed down; with false, only the top-level files are copied.
                    DirectoryCopy(subdir.FullName, tempPath, copySubDirs);
                }
            }

            foreach (FileInfo file in files)
            {
                string tempPath = Path.Combine(destDirName, file.Name);
                file.CopyTo(tempPath, true);
            }
        }

        /// <summary>
        /// This method checks the connection with Telematics, SFM and Internet.
        /// </summary>
        private async static Task checkConnection(Form form)
        {
      
            // Endpoints are probed in this order, one at a time. With the 3-second client timeout,
            // a full round can take roughly nine seconds.
            string[] urlTest =
            {
                "https://www.google.com",
                "https://sfm.example",
                "https://telematics.example",
            };

            foreach (string url in urlTest)
            {

                // Each label is updated as soon as its own probe finishes, not after all three.
                var (isConnected, tiempoRespuesta) = await VerificarConexion(url);

                ActualizarLabelChecked(url, isConnected, form, tiempoRespuesta);
            }
        }


        

        /// <summary>
        /// Sends one GET and returns whether the status was exactly 200, together with the
        /// round-trip time. Any exception, including the timeout, gives false with a zero time.
        /// </summary>
        public static async Task<(bool Success, TimeSpan TiempoRespuesta)> VerificarConexion(string url)
        {
            try
            {
                // A new handler and client are created for each call, and both are disposed when
                // the probe returns.
                using (HttpClientHandler handler = new HttpClientHandler())
                {
                    using (HttpClient client = new HttpClient(handler))
                    {

                        // A timeout surfaces as TaskCanceledException, which only the general
                        // catch handles.
                        client.Timeout = TimeSpan.FromSeconds(3);

                        // Realizar la solicitud GET y medir el tiempo
                        var stopwatch = Stopwatch.StartNew();
                        HttpResponseMessage response = await client.GetAsync(url);
                        stopwatch.Stop();

                        // Only 200 counts as success. HttpClientHandler follows redirects by
                        // default, so a redirect that ends in 200 succeeds. A 204 or any error
                        // status gives false along with the measured time.
                        return (response.StatusCode == HttpStatusCode.OK, stopwatch.Elapsed);

                    }
                }
            }
            catch (HttpRequestException httpEx)
            {
                // Capturar excepciones relacionadas con la solicitud HTTP
                Console.WriteLine($"Error de solicitud HTTPS: {httpEx.Message}");
                // DNS, TLS and connection failures end here and are logged.
                return (false, TimeSpan.Zero);
            }
            catch
            {
                // Covers the timeout and any other exception, without logging.
                return (false, TimeSpan.Zero);
            }
        }

        /// <summary>
        /// Updates the label for one probed URL. It runs on the form's UI thread through a blocking
        /// Invoke and finds the label by name anywhere in the form's control tree. It does nothing
        /// for a URL other than the three known ones, or when no matching Label is found.
        /// </summary>
        public static void ActualizarLabelChecked(string url, bool isConnected, Form form, TimeSpan tiempoRespuesta)
        {
            form.Invoke((MethodInvoker)(() =>
            {
                if (url == "https://www.google.com")
                {
                    var lblInternetChecked = form.Controls.Find("lblInternetChecked", true).FirstOrDefault() as Label;
                    if (lblInternetChecked != null)
                    {
                        string estado = isConnected ? "OK" : "ERROR";
                        // 0.### keeps up to three decimals and drops trailing zeros. For example,
                        // 0.1234 s shows as 0.123, 1.5 s as 1.5, and a failed probe's zero as 0,
                        // giving OK (0.123s) or ERROR (0s).
                        string tiempoTexto = tiempoRespuesta.TotalSeconds.ToString("0.###"); // Formato más conciso
                        lblInternetChecked.Text = $"{estado} ({tiempoTexto}s)";
                        lblInternetChecked.ForeColor = isConnected ? Color.Green : Color.Red;
                    }
                }
                else if (url == "https://sfm.example")
                {
                    // Same text format and colors as the first label.
                    var lblSFMChecked = form.Controls.Find("lblSFMChecked", true).FirstOrDefault() as Label;
                    if (lblSFMChecked != null)
                    {
                        string estado = isConnected ? "OK" : "ERROR";
                        string tiempoTexto = tiempoRespuesta.TotalSeconds.ToString("0.###");
                        lblSFMChecked.Text = $"{estado} ({tiempoTexto}s)";
                        lblSFMChecked.ForeColor = isConnected ? Color.Green : Color.Red;
                    }
                }
                else if (url == "https://telematics.example")
                {
                    // Same text format and colors as the first label.
                    var lblTelematicsChecked = form.Controls.Find("lblTelematicsChecked", true).FirstOrDefault() as Label;
                    if (lblTelematicsChecked != null)
                    {
                        string estado = isConnected ? "OK" : "ERROR";
                        string tiempoTexto = tiempoRespuesta.TotalSeconds.ToString("0.###");
                        lblTelematicsChecked.Text = $"{estado} ({tiempoTexto}s)";
                        lblTelematicsChecked.ForeColor = isConnected ? Color.Green : Color.Red;
                    }
                }

            }));
        }


        /// <summary>
        /// Timer callback for the simulator download. System.Timers raises it on a thread-pool
        /// thread. It turns the byte count stored by simuladorUpdateProgress into a speed for the
        /// interval since the previous tick.
        /// </summary>
        private void simuladorTimerElapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            // Check if responseSimulator is not null before accessing it
            if (responseSimulator != null)
            {
                // Obtain the total bytes to receive
                long? contentLength = responseSimulator.Content.Headers.ContentLength;
                // -1 marks an unknown size when the server sends no Content-Length.
                long totalBytesToReceive = contentLength ?? -1;

                // Calculate the elapsed time since the last event
                TimeSpan elapsedTime = e.SignalTime - previousTimeSimulator;
                double elapsedSeconds = elapsedTime.TotalSeconds;

                // Obtain the current size of the downloaded content
                long CurrentLength = bytesReceivedSimulator;

                // Calculate the download speed in MB/s
                double speed = ((CurrentLength - previousBytesReceivedSimulator) / 1024d) / elapsedSeconds / 1024d;

                // For example, 5,242,880 new bytes over 2 s gives 5,242,880 / 1024 = 5120 KB, then
                // / 2 = 2560 KB/s, then / 1024 = 2.5 MB/s. No new bytes gives 0.
                simuladorUpdateSpeed(speed, CurrentLength, totalBytesToReceive);

                // Save the current bytes received for the next calculation
                previousBytesReceivedSimulator = CurrentLength;
                // Update the previousTime to the current time
                previousTimeSimulator = e.SignalTime;
            }
        }


        /// <summary>
        /// Launcher counterpart of simuladorTimerElapsed, using the launcher fields and
        /// launcherUpdateSpeed.
        /// </summary>
        private void launcherTimerElapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            // Check if responseLauncher is not null before accessing it
            if (responseLauncher != null)
            {
                // Obtain the total bytes to receive
                long? contentLength = responseLauncher.Content.Headers.ContentLength;
                long totalBytesToReceive = contentLength ?? -1;

                // Calculate the elapsed time since the last event
                TimeSpan elapsedTime = e.SignalTime - previousTimeLauncher;
                double elapsedSeconds = elapsedTime.TotalSeconds;

                // Obtain the current size of the downloaded content
                long CurrentLength = bytesReceivedLauncher;

                // Calculate the download speed in MB/s
                double speed = ((CurrentLength - previousBytesReceivedLauncher) / 1024d) / elapsedSeconds / 1024d;
                launcherUpdateSpeed(speed, CurrentLength, totalBytesToReceive);

                // Save the current bytes received for the next calculation
                previousBytesReceivedLauncher = CurrentLength;
                // Update the previousTime to the current time
                previousTimeLauncher = e.SignalTime;
            }
        }


       



        /// This method updates the UI based on the bytes received and total bytes to receive.
        private void simuladorUpdateProgress(long bytesReceived, long totalBytesToReceive)
        {
            // Stored first so the next timer tick measures speed against this count; this static
            // field is the only link between this method and simuladorTimerElapsed.
            bytesReceivedSimulator = bytesReceived;
            // Format the progress to bytes, KB, MB or GB

            string progressText;

            // Units step at 1024. For example, 1,572,864 bytes is at least 1,048,576 and below
            // 1,073,741,824, so it shows as 1,572,864 / 1,048,576 = 1.50 MB, with the current
            // culture's decimal separator.
            if (bytesReceived < 1024L)
            {
                progressText = $"{bytesReceived} bytes";
            }
            else if (bytesReceived < 1048576L)
            {
                double kilobytes = bytesReceived / 1024.0;
                progressText = $"{kilobytes:F2} KB";
            }
            else if (bytesReceived < 1073741824L)
            {
                double megabytes = bytesReceived / 1048576.0;
                progressText = $"{megabytes:F2} MB";
            }
            else
            {
                double gigabytes = bytesReceived / 1073741824.0;
                progressText = $"{gigabytes:F2} GB";
            }

            // Update the label using Invoke to marshal the UI update to the main thread
            if (versionDLProgress.InvokeRequired)
            {
                // Invoke is used only off the UI thread; on the UI thread the label is set
                // directly.
                versionDLProgress.Invoke(new MethodInvoker(() =>
                {
                    versionDLProgress.Text = progressText;
                }));
            }
            else
            {
                versionDLProgress.Text = progressText;
            }

            // Calculate the percentage and update the percentage label
            double percentage = totalBytesToReceive > 0 ? ((double)bytesReceived / totalBytesToReceive) * 100 : 0;
            // An unknown or zero total gives 0%. Otherwise, for example, 50 of 200 bytes gives
            // 25.00% and a bar value of 25, with the cast truncating toward zero.
            if (versionDLPorcentaje.InvokeRequired)
            {
                versionDLPorcentaje.Invoke(new MethodInvoker(() =>
                {
                    versionDLPorcentaje.Text = $"{percentage:F2}%";
                    // The bar is set in the same delegate as the percentage label, relying on the
                    // label's thread check.
                    versionProgreso.Value = (int)percentage;
                }));
            }
            else
            {
                versionDLPorcentaje.Text = $"{percentage:F2}%";
                versionProgreso.Value = (int)percentage;
            }
        }

        /// This method updates the UI based on the bytes received and total bytes to receive.
        private void launcherUpdateProgress(long bytesReceived, long totalBytesToReceive)
        {
            // Launcher counterpart of simuladorUpdateProgress: same unit and percentage rules,
            // writing bytesReceivedLauncher for launcherTimerElapsed to read.
            bytesReceivedLauncher = bytesReceived;
            // Format the progress to bytes, KB, MB or GB

            string progressText;

            if (bytesReceived < 1024L)
            {
                progressText = $"{bytesReceived} bytes";
            }
            else if (bytesReceived < 1048576L)
            {
                double kilobytes = bytesReceived / 1024.0;
                progressText = $"{kilobytes:F2} KB";
            }
            else if (bytesReceived < 1073741824L)
            {
                double megabytes = bytesReceived / 1048576.0;
                progressText = $"{megabytes:F2} MB";
            }
            else
            {
                double gigabytes = bytesReceived / 1073741824.0;
                progressText = $"{gigabytes:F2} GB";
            }

            // Update the label using Invoke to marshal the UI update to the main thread
            if (launcherDLProgress.InvokeRequired)
            {
                launcherDLProgress.Invoke(new MethodInvoker(() =>
                {
                    launcherDLProgress.Text = progressText;
                }));
            }
            else
            {
                launcherDLProgress.Text = progressText;
            }

            // Calculate the percentage and update the percentage label
            double percentage = totalBytesToReceive > 0 ? ((double)bytesReceived / totalBytesToReceive) * 100 : 0;
            // Same percentage rule as the simulator; launcherProgreso takes the truncated value,
            // so 99.99% sets 99.
            if (launcherDLPorcentaje.InvokeRequired)
            {
                launcherDLPorcentaje.Invoke(new MethodInvoker(() =>
                {
                    launcherDLPorcentaje.Text = $"{percentage:F2}%";
                    launcherProgreso.Value = (int)percentage;
                }));
            }
            else
            {
                launcherDLPorcentaje.Text = $"{percentage:F2}%";
                launcherProgreso.Value = (int)percentage;
            }
        }

        /// This method updates the UI based on the current speed.
        private void simuladorUpdateSpeed(double speed, long bytesReceived, long totalBytesToReceive)
        {


            // Define the speed format
            string formattedSpeed;
            // speed arrives in MB/s and is shown in GB/s from 1024 upward. For example, 2048
            // becomes 2.00 GB/s, while 2.5 stays 2.50 MB/s.
            if (speed >= 1024)
            {
                // Converts to GB/s
                formattedSpeed = $"{speed / 1024:F2} GB/s";
            }
            else
            {
                // Converts to MB/s
                formattedSpeed = $"{speed:F2} MB/s";
            }


            // Update the label using Invoke to marshal the UI update to the main thread
            if (versionDLSpeed.InvokeRequired)
            {
                // Invoke is needed when this is called from the timer's thread-pool thread.
                versionDLSpeed.Invoke(new MethodInvoker(() =>
                {
                    versionDLSpeed.Text = formattedSpeed;
                }));


            }
            else
            {
                versionDLSpeed.Text = formattedSpeed;

            }
        }

        /// This method updates the UI based on the current speed.
        private void launcherUpdateSpeed(double speed, long bytesReceived, long totalBytesToReceive)
        {


            // Define the speed format
            string formattedSpeed;
            // Same unit switch as simuladorUpdateSpeed, for the launcher speed label.
            if (speed >= 1024)
            {
                // Converts to GB/s
                formattedSpeed = $"{speed / 1024:F2} GB/s";
            }
            else
            {
                // Converts to MB/s
                formattedSpeed = $"{speed:F2} MB/s";
            }


            // Update the label using Invoke to marshal the UI update to the main thread
            if (launcherDLSpeed.InvokeRequired)
            {
                // Invoke is needed when this is called from the timer's thread-pool thread.
                launcherDLSpeed.Invoke(new MethodInvoker(() =>
                {
                    launcherDLSpeed.Text = formattedSpeed;
                }));


            }
            else
            {
                launcherDLSpeed.Text = formattedSpeed;

            }
        }


    }

}

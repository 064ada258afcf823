using System;
using System.Diagnostics;
using System.IO;

namespace UpdateUpdater
{
	internal class Program
	{
		private static void Main()
		{
			// Ruta del ejecutable a verificar y cerrar si está en ejecución.
			string executablePath = "IxroRex.exe";

			// Verificar si el ejecutable ya está en ejecución y cerrarlo si es necesario
			Process[] processes = Process.GetProcessesByName(Path.GetFileNameWithoutExtension(executablePath));
			Console.WriteLine("Verificando si el actualizador está en ejecución...");

			if (processes.Length > 0)
			{
				Console.Write("Encontrada, finalizando...");
				foreach (Process process in processes)
				{
					process.Kill(); // Cerrar el proceso
					process.WaitForExit(); // Sus archivos siguen bloqueados hasta que termina
					Console.WriteLine("Aplicación cerrada");
				}
			}

			// All paths depend on the working directory, not the executable's location, so the
			// helper must be started from the install folder.
			string currentDir = Directory.GetCurrentDirectory();

			string tempUpdateDir = Path.Combine(currentDir, "TempUpdate");
			string jaltalor_PathExecutable = Path.Combine(currentDir, "IxroRex.exe");
			string updateUpdaterExecutablePath = Path.Combine(currentDir, "UpdateUpdater.exe");

			// Elimina todos los archivos excepto el actualizador y el config.local.xml
			var directoryInfo = new DirectoryInfo(currentDir);

			foreach (var file in directoryInfo.GetFiles())
			{
				if (file.Name != "UpdateUpdater.exe" && file.Name != "config.local.xml")
				{
					Console.WriteLine("Borrando archivo: " + file.Name);
					file.Delete();
				}
			}

			// Delete all directories except TempUpdate and UpdateUpdater.exe
			foreach (var entry in directoryInfo.GetFileSystemInfos())
			{
				// TempUpdate, UpdateUpdater.exe and config.local.xml, which the first loop kept,
				// survive this pass.
				if (((entry is DirectoryInfo directory && directory.Name != "TempUpdate")
						 || (entry is FileInfo file && file.Name != "UpdateUpdater.exe" && file.Name != "config.local.xml")))
				{
					Console.WriteLine("Borrando: " + entry.FullName);

					if (entry is DirectoryInfo)
					{
						// Recursively delete directories
						DeleteDirectory(entry.FullName);
					}
					else
					{
						entry.Delete();
					}
				}
			}

			// Copia los archivos desde TempUpdate a la ruta donde está el ejecutable de actualización
			var tempUpdateDirectoryInfo = new DirectoryInfo(tempUpdateDir);

			foreach (var file in tempUpdateDirectoryInfo.GetFiles())
			{
				// UpdateUpdater.exe is this running program and cannot be overwritten while it
				// runs, so the batch script copies it after killing this process.
				if (file.Name != "UpdateUpdater.exe")
				{
					Console.WriteLine("Copiando archivo... " + file.Name);
					string destinationPath = Path.Combine(currentDir, file.Name);
					file.CopyTo(destinationPath, true);
				}
			}


			// Eliminar el archivo newVersionReady.launcher si existe
			string archivoEliminar = "newVersionReady.launcher";
			if (File.Exists(archivoEliminar))
			{
				File.Delete(archivoEliminar);
				Console.WriteLine("Se ha eliminado el archivo {0}.", archivoEliminar);
			}

			// Crear el archivo .bat que realiza la actualización
			string batFilePath = Path.Combine(tempUpdateDir, "Update.bat");
			// The script sits inside TempUpdate, which it deletes as its last step.
			CreateUpdateBatFile(batFilePath, jaltalor_PathExecutable, updateUpdaterExecutablePath, currentDir);

			// Ejecutar el archivo .bat
			Process.Start(batFilePath);
		}

		private static void DeleteDirectory(string targetDirectory)
		{
			string[] files = Directory.GetFiles(targetDirectory);
			string[] directories = Directory.GetDirectories(targetDirectory);

			foreach (string file in files)
			{
				// File.Delete throws on read-only files, so attributes are cleared first.
				File.SetAttributes(file, FileAttributes.Normal);
				File.Delete(file);
			}

			foreach (string directory in directories)
			{
				DeleteDirectory(directory);
			}

			// Non-recursive delete works because the files and subfolders were removed above.
			Directory.Delete(targetDirectory, false);
		}

		private static void CreateUpdateBatFile(string batFilePath, string updaterExePath, string updaterUpdaterExePath, string currentDirectory)
		{
			using (StreamWriter sw = new StreamWriter(batFilePath))
			{
				// The script kills this helper first, then copies over it. The ping waits about
				// four seconds after starting the updater, before TempUpdate is removed.
				sw.WriteLine("@echo off");

				// Matar por nombre del proceso
				sw.WriteLine("taskkill /f /im UpdateUpdater.exe > nul 2>&1");

				// Paso 1: Copiar los archivos desde TempUpdate a la carpeta actual
				sw.WriteLine("xcopy \"{0}\" \"{1}\" /E /Y", Path.Combine(Directory.GetCurrentDirectory(), "TempUpdate"), currentDirectory);

				// Paso 2: Copiar UpdateUpdater.exe a la ubicación deseada
				sw.WriteLine("copy \"{0}\" \"{1}\" /Y", Path.Combine(Directory.GetCurrentDirectory(), "TempUpdate", "UpdateUpdater.exe"), updaterUpdaterExePath);

				// Paso 3: Ejecutar el ejecutable del programa actualizado en segundo plano
				sw.WriteLine("start \"\" \"{0}\"", updaterExePath);

				// Paso 4: Esperar unos segundos sin interrupción
				sw.WriteLine("ping -n 5 127.0.0.1 > nul");

				// Paso 5: Eliminar la carpeta TempUpdate después de completar los pasos anteriores
				sw.WriteLine("rd /s /q \"{0}\"", Path.Combine(Directory.GetCurrentDirectory(), "TempUpdate"));
			}
		}
	}
}

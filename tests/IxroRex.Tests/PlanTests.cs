/*
 * Drives Form1 through installing the training plan from the server into the simulator's SQLite
 * database and TrainingManager folder, then checks rows, files and labels. StartForm1 waits for
 * the plan check to finish. InstallPlan presses the update button and waits until the status label
 * leaves every in-progress text. Query reads or changes the database directly. Further tests cover
 * an unreachable server, the plan view, manual start icons, and closing during an install or a
 * download.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Data.Sqlite;
using Xunit;

namespace IxroRex.Tests
{
    public class PlanTests
    {
        /// <summary>
        /// Start-up counts as done once the plan status label no longer reads its waiting text.
        /// </summary>
        private static Form1 StartForm1() => UI.Start<Form1>(f => f.Text("labelPlanFormativoEstado") != "En espera...");

        private static List<string> Query(Install install, string sql)
        {
            // Sets up the native SQLite provider that SqliteConnection needs.
            SQLitePCL.Batteries.Init();
            var rows = new List<string>();
            using (var connection = new SqliteConnection("Data Source=" + install.Database))
            {
                connection.Open();
                using (var reader = new SqliteCommand(sql, connection).ExecuteReader())
                {
                    while (reader.Read())
                    {
                        // Each row becomes its column texts joined by |, such as "1|Conducción
                        // básica". Update and insert statements also run through here and return
                        // an empty list.
                        rows.Add(string.Join("|", Enumerable.Range(0, reader.FieldCount).Select(i => reader[i].ToString())));
                    }
                }
            }
            return rows;
        }

        private static string TrainingManager(Install install, string name) =>
            Path.Combine(install.Application, "Simescar_Data", "StreamingAssets", "TrainingManager", name);

        private static Form1 InstallPlan(Form1 form)
        {
            form.Find<Button>("btUpdatePlanFormativo").PerformClick();
            // Stops once the label shows none of the in-progress texts, matched as exact values or
            // as prefixes, so it ends on a final result or an error message.
            UI.Until(() => form.Text("labelPlanFormativoEstado") != "Instalando"
                && !form.Text("labelPlanFormativoEstado").StartsWith("Verific") && !form.Text("labelPlanFormativoEstado").StartsWith("Descargando")
                && !form.Text("labelPlanFormativoEstado").StartsWith("Actualizando") && !form.Text("labelPlanFormativoEstado").StartsWith("Esperando")
                && !form.Text("labelPlanFormativoEstado").StartsWith("Respuesta") && !form.Text("labelPlanFormativoEstado").StartsWith("Leyendo")
                && form.Text("labelPlanFormativoEstado") != "Preparando");
            return form;
        }

        [Fact]
        public void TheTrainingPlanIsInstalledIntoTheSimulatorAndTheSimulatorStarts()
        {
            using (var install = new Install())
            {
                var form = InstallPlan(StartForm1());

                Assert.Equal("Se ha actualizado todos los ejercicios con su última versión aprobada: 3", form.Text("labelPlanFormativoEstado"));
                Assert.False(form.Find<Button>("btUpdatePlanFormativo").Enabled);
                Assert.Equal(new[] { "1|Conducción básica", "2|Conducción eficiente" }, Query(install, "select id, nombre from cursos order by id"));
                Assert.Equal(new[] { "101|Ejercicio 101|1760000000", "102|Marcha atrás|1760003600", "201|Autopista|1760007200", "202|Test teórico|1760010800" },
                    Query(install, "select id, nombre, timestamp from ejercicios order by id"));
                Assert.Equal(new[] { "102|clima|lluvia", "201|clima|niebla" }, Query(install, "select idEjercicio, name, value from ejerciciosConfig order by idEjercicio"));
                Assert.Equal(new[] { "102|2|10", "102|3|3" }, Query(install, "select idEjercicio, id_infraction, points from ejerciciosInfractions order by id_infraction"));
                foreach (string id in new[] { "102", "201" })
                {
                    Assert.True(File.Exists(Path.Combine(TrainingManager(install, id), "exercise.json")));
                    Assert.True(File.Exists(TrainingManager(install, id + ".zip")));
                    // The .hash file must hold the lowercase hex MD5 of the zip beside it,
                    // computed here the same way.
                    string md5 = string.Concat(System.Security.Cryptography.MD5.Create().ComputeHash(File.ReadAllBytes(TrainingManager(install, id + ".zip"))).Select(b => b.ToString("x2")));
                    Assert.Equal(md5, File.ReadAllText(TrainingManager(install, id + ".hash")));
                }
                Assert.Equal("1760003600", File.ReadAllText(TrainingManager(install, "102.timestamp")));
                Assert.Equal("1760007200", File.ReadAllText(Path.Combine(install.Application, "Data", "Socrates", "201.time")));
                Assert.False(Directory.Exists(TrainingManager(install, "202")));
                // This path is relative to the install folder. After a successful install no
                // updateFormativePlan.json is left.
                Assert.False(File.Exists("updateFormativePlan.json"));
                // iniciado.log appearing in the Application folder is taken as the sign that the
                // simulator was started after the install.
                UI.Until(() => File.Exists(Path.Combine(install.Application, "iniciado.log")));
            }
        }
        [Fact]
        public void ExercisesUpToDateWithinTwoHoursAreLeftAloneAndAnUnreachableTMFileLeavesNothing()
        {
            // The catalog is changed so exercise 201's TM file is on loopback port 1, where
            // nothing listens, so its download fails.
            using (var install = new Install(catalog: c => c.Replace("{\"id\": 201,", "{\"id\": 201, \"tmfile\": \"http://127.0.0.1:1/201.zip\",")))
            {
                // 1759996400 is 3600 below 101's server value of 1760000000 and 7200 below 102's
                // value of 1760003600.
                Query(install, "update ejercicios set timestamp = '1759996400' where id in (101, 102)");
                // A row for 201 exists before the install, so the query below shows that the
                // failed download removes it.
                Query(install, "insert into ejercicios (id, idCurso, nombre, timestamp) values (201, 2, 'Ejercicio 201', '1760010800')");

                var form = InstallPlan(StartForm1());

                // 101 is one hour behind the server and 102 two: both are taken as up to date. 201,
                // without its TM file, is taken out, so that the next start asks for it again.
                Assert.Equal(new[] { "101|Ejercicio 101|1759996400", "102|Ejercicio 102|1759996400" },
                    Query(install, "select id, nombre, timestamp from ejercicios where id < 202 order by id"));
                // 102 was kept as up to date, so its zip was never downloaded.
                Assert.False(File.Exists(TrainingManager(install, "102.zip")));
                foreach (string file in new[] { "201.zip", "201.hash", "201.timestamp" })
                {
                    Assert.False(File.Exists(TrainingManager(install, file)), file);
                }
                Assert.Contains("Se ha producido un error al descargar el archivo de TM", form.Log());
                Assert.Equal("Se ha producido un error al descargar el archivo de TM", form.Text("labelPlanFormativoEstado"));
                // After the failure the plan file stays and the button stays enabled.
                Assert.True(File.Exists("updateFormativePlan.json"));
                Assert.True(form.Find<Button>("btUpdatePlanFormativo").Enabled);
            }
        }

        [Fact]
        public void AnUnreachableTelematicsServerIsSaid()
        {
            // This telematics_url comes after the harness's own and points at port 1, where
            // nothing answers.
            using (var install = new Install(settings: "<add key=\"telematics_url\" value=\"http://127.0.0.1:1/telematics\" />"))
            {
                var form = InstallPlan(StartForm1());

                Assert.Equal("No hay respuesta por parte del servidor, se usarán los datos en caché", form.Text("labelPlanFormativoEstado"));
                Assert.True(form.Find<Button>("btUpdatePlanFormativo").Enabled);
                Assert.Equal("Instalar", form.Text("btUpdatePlanFormativo"));
                // The exercise rows are the ones present before the request, 101, 102 and 901,
                // since nothing was installed.
                Assert.Equal(new[] { "101", "102", "901" }, Query(install, "select id from ejercicios order by id"));
            }
        }

        [Fact]
        public void ThePlanIsShownWithItsFlagsAndTheStartButtonStartsTheSimulator()
        {
            using (var install = new Install())
            {
                var form = StartForm1();
                form.Find<Button>("btnViewPlanFormativo").PerformClick();
                var view = System.Windows.Forms.Application.OpenForms.OfType<FormPlanFormativo>().Single();
                var text = view.Controls.OfType<RichTextBox>().Single();

                // Each course line is followed by its exercises, indented with "  - ", and any
                // status flag comes after " - >> ".
                Assert.Contains("Maniobras básicas del camión\n  - Arranque y parada\n  - Marcha atrás en línea recta - >> El ejercicio ha sido actualizado a su última versión aprobada\n", text.Text);
                Assert.Contains("  - Conducción en autopista - >> Nuevo plan formativo\n", text.Text);
                view.Close();

                File.Delete("updateFormativePlan.json");
                // Without the plan file, the view button shows an error box instead of opening the
                // view.
                Assert.StartsWith("Error al cargar el archivo JSON", UI.AnswerMessageBox(() => form.Find<Button>("btnViewPlanFormativo").PerformClick(), DialogResult.OK));

                Assert.False(File.Exists(Path.Combine(install.Application, "iniciado.log")));
                form.Find<Button>("btnIniciar").PerformClick();
                UI.Until(() => form.Log().Contains("Simulador iniciado: Simescar.exe"));
                Assert.Equal("Iniciando ejercicio en el entorno 3D", form.Text("titleText"));
            }
        }

        [Fact]
        public void InManualModeEachStartOptionIsAnIconThatStartsItsProgram()
        {
            using (var install = new Install(settings: "<add key=\"simulatorStartMode\" value=\"manual\" />"))
            {
                // Points the start options in config.xml at the scratch simulator tree. The
                // Windows install path is replaced, and the backslashes before Application become
                // slashes, so the batch path resolves on the test machine.
                File.WriteAllText("config.xml", File.ReadAllText("config.xml").Replace("C:\\Simescar", install.SimulatorDir).Replace("\\Application", "/Application").Replace("/Application\\FinalBatch.bat", "/Application/FinalBatch.bat"));
                var form = StartForm1();
                var icon = form.Find<PictureBox>("appButton");

                Assert.True(icon.Visible);
                Assert.Equal("Simulador", form.Find<Label>("applabel").Text);
                // OnClick is protected on Control, so Call invokes it by reflection, which acts as
                // a click on the icon.
                icon.Call("OnClick", EventArgs.Empty);
                UI.Until(() => form.Log().Contains("Simulador iniciado"));
                Assert.False(icon.Visible);
                Assert.Equal("Iniciando ejercicio", form.Text("lblStartSim"));
            }
        }

        [Fact]
        public void ClosingIsRefusedWhileInstallingAndAskedWhileDownloading()
        {
            using (var install = new Install())
            {
                var form = StartForm1();
                // The close image's handler is private, so it is invoked by reflection with a null
                // sender.
                var close = typeof(Form1).GetMethod("closeImg_Click", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
                Action click = () => close.Invoke(form, new object[] { null, EventArgs.Empty });

                // While an install is in progress, closing is refused with a notice and the form
                // stays visible.
                typeof(Form1).GetField("simulatorInstallingVersion", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(form, true);
                Assert.Equal("No cerrar la aplicación mientras se está instalando.", UI.AnswerMessageBox(click, DialogResult.OK));
                Assert.True(form.Visible);

                typeof(Form1).GetField("simulatorInstallingVersion", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(form, false);
                typeof(Form1).GetField("simulatorDownloadingVersion", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(form, true);
                // While a download runs, closing asks for confirmation first, and Cancel keeps the
                // form open.
                Assert.Equal("Descargando {0} - {1}", UI.AnswerMessageBox(click, DialogResult.Cancel));
                Assert.True(form.Visible);

                // Answering OK lets the form close. The wait accepts the form being either hidden
                // or disposed.
                UI.AnswerMessageBox(click, DialogResult.OK);
                UI.Until(() => !form.Visible || form.IsDisposed);
            }
        }
    }
}

/*
 * Drives the launcher's start-up through Form1 and Form1Slim and checks labels, log text and the
 * JSON files left in the working directory. Each test builds an Install in a using block, so the
 * files and settings it prepares last only for that test. The Install arguments shape each run:
 * the command-line style flags, withServer, settings text and a catalog rewrite. StartForm1 or
 * UI.Start returns once a condition on the form holds, and UI.Until polls for states that settle
 * later.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using MultiPlatformHWInfo;
using Newtonsoft.Json.Linq;
using Xunit;

namespace IxroRex.Tests
{
    public class StartUpTests
    {
        /// <summary>
        /// Starts a Form1 and waits for done. By default it waits until the plan status label no
        /// longer reads "En espera...". A test without a server answer must pass its own condition,
        /// because that label then keeps its waiting text.
        /// </summary>
        private static Form1 StartForm1(Func<Form1, bool> done = null) =>
            UI.Start<Form1>(done ?? (f => f.Text("labelPlanFormativoEstado") != "En espera..."));

        [Fact]
        public void Form1StartUpShowsTheServerAnswerAndWritesThePlan()
        {
            using (var install = new Install(settings: "<add key=\"debug\" value=\"true\" />"))
            {
                var form = StartForm1();

                // The expected IDs come from jaltalorHW itself, so these checks don't depend on
                // the machine the tests run on.
                Assert.Equal("HWId: " + jaltalorHW.getHWID(), form.Text("lblHWID"));
                Assert.Equal("ID AnyDesk: " + jaltalorHW.anydeskID, form.Text("lblAnydesk"));
                Assert.Equal("Tu versión: 1.0.0", form.Text("lblSimuladorVersion"));
                Assert.Equal("Número de serie: SN-CAM-0001", form.Text("lblSerialNumber"));
                Assert.True(form.Find<PictureBox>("logoProducto").Visible);
                Assert.Equal("Completado", form.Text("labelLauncherEstado"));
                Assert.Equal("Completado", form.Text("labelSimuladorEstado"));
                Assert.Equal("Cantidad de ejercicios entorno 3D a actualizar: 3", form.Text("labelPlanFormativoEstado"));
                Assert.True(form.Find<Button>("btUpdatePlanFormativo").Enabled);

                // The request carried the installed courses and exercises: the server's flags and
                // obsolete lists are computed from them.
                var flags = JArray.Parse(File.ReadAllText("updateFormativePlan.json")).SelectMany(c => c["ejercicios"]).ToDictionary(e => (int)e["id"], e => (string)e["flag"]);
                // Each exercise id maps to the flag the server sent for it. The same id under two
                // courses would make ToDictionary throw before any flag is checked.
                Assert.Equal("none", flags[101]);
                Assert.Equal("update", flags[102]);
                Assert.Equal("new", flags[201]);
                // Single() fails on zero entries or on more than one, so exactly one obsolete
                // course and one obsolete exercise must be listed.
                Assert.Equal(9, (int)JArray.Parse(File.ReadAllText("cursosObsoletos.json")).Single()["id_curso"]);
                Assert.Equal(901, (int)JArray.Parse(File.ReadAllText("ejerciciosObsoletos.json")).Single());

                // Connection check: each label says OK or ERROR with the time it took.
                UI.Until(() => form.Text("lblTelematicsChecked").Contains("s)"));
                // Only the telematics label is waited for, so the SFM label must be finished by
                // then. It matches text such as "OK (0.25s)" or "ERROR (1,5s)"; the comma allows a
                // culture's decimal separator.
                Assert.Matches(@"^(OK|ERROR) \([\d.,]+s\)$", form.Text("lblSFMChecked"));

                // Log box: console output lands in it; Ctrl+Alt+D hides and shows it.
                var log = form.Find<TextBox>("textBoxProgreso");
                Assert.Contains("HWID del equipo: " + jaltalorHW.getHWID(), log.Text);
                Assert.True(log.Visible);
                // The message only fills ProcessCmdKey's first argument. The key combination
                // travels in keyData, and a true result means the form handled the keys.
                var key = Message.Create(form.Handle, 0x0104, IntPtr.Zero, IntPtr.Zero);
                Assert.True((bool)form.Call("ProcessCmdKey", key, Keys.Control | Keys.Alt | Keys.D));
                Assert.False(log.Visible);
                // The same keys a second time toggle the box back into view.
                form.Call("ProcessCmdKey", key, Keys.Control | Keys.Alt | Keys.D);
                Assert.True(log.Visible);
            }
        }

        [Fact]
        public void UnknownProductModelIsRefused()
        {
            using (var install = new Install("--model DESCONOCIDO"))
            {
                // The model is unknown to the launcher, so the wait is for the server-data error
                // title rather than the plan label.
                var form = StartForm1(f => f.Text("titleText") == "Problema con los datos del servidor");

                // After the refusal nothing is offered for update, and no plan file is written.
                Assert.False(form.Find<Button>("btnUpdateLauncher").Visible);
                Assert.False(form.Find<Label>("labelPlanFormativoEstado").Visible);
                Assert.False(File.Exists("updateFormativePlan.json"));
            }
        }

        [Fact]
        public void ALanguageOtherThanTheSavedOneIsSavedForTheNextStart()
        {
            using (var install = new Install("--language EN-US"))
            {
                // launcherPath holds no IxroRex.exe here, so the restart is tried and the start-up goes on.
                var form = StartForm1(f => f.Log().Contains("Error al reiniciar la aplicación"));

                // EN-US is saved as the lowercase two-letter code "en".
                Assert.Contains("<add key=\"language\" value=\"en\" />", File.ReadAllText("config.xml"));
            }
        }

        [Fact]
        public void WithoutTheDatabaseNoCoursesAreSentAndStaleObsoleteListsGo()
        {
            using (var install = new Install())
            {
                // With no database, no installed courses go into the request. The plan then counts
                // 4 exercises rather than 3, and the obsolete lists written just below are deleted
                // instead of rewritten.
                File.Delete(install.Database);
                File.WriteAllText("cursosObsoletos.json", "[{\"id_curso\": 5}]");
                File.WriteAllText("ejerciciosObsoletos.json", "[7]");

                var form = StartForm1();

                Assert.Equal("Cantidad de ejercicios entorno 3D a actualizar: 4", form.Text("labelPlanFormativoEstado"));
                Assert.True(File.Exists("updateFormativePlan.json"));
                Assert.False(File.Exists("cursosObsoletos.json"));
                Assert.False(File.Exists("ejerciciosObsoletos.json"));
            }
        }

        [Fact]
        public void WithoutAnAnswerNothingIsMarkedCompletedAndTheSimulatorStarts()
        {
            using (var install = new Install(withServer: false))
            {
                // The status labels stay on their waiting text, so the wait is for iniciado.log in
                // the application folder instead.
                var form = StartForm1(f => File.Exists(Path.Combine(install.Application, "iniciado.log")));

                Assert.Equal("En espera...", form.Text("labelLauncherEstado"));
                Assert.Equal("En espera...", form.Text("labelPlanFormativoEstado"));
                // The simulator is started with ES-ES as its language argument.
                UI.Until(() => form.Log().Contains("Simulador iniciado: Simescar.exe -Configuration_Language ES-ES"));
            }
        }

        [Fact]
        public void APlanWithNothingToUpdateIsCompletedAndTheSimulatorStarts()
        {
            // The catalog edit empties the exercises list and moves its items under "retired":
            // "exercises": [a, b] becomes "exercises": [], "retired": [a, b]. With nothing to
            // update, the plan reads Completado and no plan file is written.
            using (var install = new Install("--empty", catalog: c => c.Replace("\"exercises\": [", "\"exercises\": [], \"retired\": [")))
            {
                var form = StartForm1();

                Assert.Equal("Completado", form.Text("labelPlanFormativoEstado"));
                Assert.False(File.Exists("updateFormativePlan.json"));
                UI.Until(() => File.Exists(Path.Combine(install.Application, "iniciado.log")));
            }
        }

        [Fact]
        public void Form1SlimReadsTheAnswerWithoutTheProductsBanner()
        {
            // There is no img/logo_2.png.
            using (var install = new Install(catalog: c => c.Replace("\"sw_typePrincipal\": \"1\"", "\"sw_typePrincipal\": \"2\"").Replace("\"version\": \"1.0.0\"", "\"version\": \"1.1.0\"")))
            {
                // The slim window's serial label starts as three spaces. The wait ends when that
                // label is filled or when the log reports a failed SFM answer, so a failed request
                // also ends the wait.
                var form = UI.Start<Form1Slim>(f => f.Text("lblSerialNumber") != "   " || f.Log().Contains("error al recibir respuesta de SFM"));

                Assert.Equal("Serial Number: SN-CAM-0001", form.Text("lblSerialNumber"));
                // The catalog edit raised the simulator to 1.1.0 and set sw_typePrincipal to 2.
                // The logo still shows, although that type has no image of its own.
                Assert.Equal("Nueva versión: 1.1.0", form.Text("lblSimuladorNewVersion"));
                Assert.True(form.Find<PictureBox>("logoProducto").Visible);
            }
        }

        [Fact]
        public void Form1SlimStartsUpOnTheScreenItIsGiven()
        {
            using (var install = new Install(settings: "<add key=\"launcherScreenMode\" value=\"manual\" /><add key=\"launcherScreenPos\" value=\"0\" />"))
            {
                var form = UI.Start<Form1Slim>(f => f.Text("lblSerialNumber") != "   ");

                Assert.Equal("Serial Number: SN-CAM-0001", form.Text("lblSerialNumber"));
                Assert.Equal("HWID: " + jaltalorHW.getHWID(), form.Text("lblHWID"));
                Assert.Equal("Versión instalada: 1.0.0", form.Text("lblSimuladorVersion"));
                // Screen position 0 is the leftmost screen by working area. The window must be
                // centred horizontally on that screen's bounds: X 0, width 1920 and a form 800
                // wide give 0 + (1920 - 800) / 2 = 560.
                var screen = Screen.AllScreens.OrderBy(s => s.WorkingArea.Left).First().Bounds;
                Assert.Equal(screen.X + (screen.Width - form.Width) / 2, form.Location.X);
                UI.Until(() => form.Text("labelSimuladorEstado") == "Completado");
                UI.Until(() => form.Log().Contains("Simulador iniciado"));
            }
        }
    }
}

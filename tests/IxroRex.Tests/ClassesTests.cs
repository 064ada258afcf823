/*
 * Tests the static helpers that read the simulator folder and send requests, and checks that the
 * window_type setting decides which form Program.Main opens. Each test builds a scratch Install,
 * so paths, the server port and the working directory come from the harness.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace IxroRex.Tests
{
    public class ClassesTests
    {
        /// <summary>
        /// Pumps the message loop until the task finishes, then takes its result. The task's awaits
        /// resume through the WindowsFormsSynchronizationContext the Install sets, so blocking on
        /// GetResult straight away would leave that continuation unrun.
        /// </summary>
        private static string Answer(System.Threading.Tasks.Task<string> request)
        {
            UI.Until(() => request.IsCompleted);
            return request.GetAwaiter().GetResult();
        }

        [Fact]
        public void FinalBatchesAndInstalledVersionAreReadFromTheSimulatorFolder()
        {
            using (var install = new Install("--version 2.4.1 --language PT-BR --model AUTOBUS", withServer: false))
            {
                // Ordinal order puts FinalBatch.bat before FinalBatch_B.bat because '.' (0x2E)
                // sorts below '_' (0x5F). The quotes around EN-GB must be stripped from the value.
                File.WriteAllText(Path.Combine(install.Application, "FinalBatch_B.bat"), "start Simescar.exe -Configuration_Language \"EN-GB\" -Configuration_ProductModel MOTO -Configuration_Country GB\r\n");
                Assert.Equal("2.4.1", jaltalorSW.getSimVersionInstalled(install.SimulatorDir));
                Assert.Equal("2.4.1", jaltalorSW.simVersionInstalled);

                var batches = jaltalorSW.getFinalBatchConfiguration(install.SimulatorDir);

                Assert.Equal(new[] { "FinalBatch.bat", "FinalBatch_B.bat" }, batches.Select(b => b.FileName));
                Assert.Equal("PT-BR", batches[0].ParameterValues["-Configuration_Language"]);
                Assert.Equal("AUTOBUS", batches[0].ParameterValues["-Configuration_ProductModel"]);
                Assert.Equal("BR", batches[0].ParameterValues["-Configuration_Country"]);
                Assert.Equal("EN-GB", batches[1].ParameterValues["-Configuration_Language"]);
                Assert.Equal("GB", batches[1].ParameterValues["-Configuration_Country"]);

                File.Delete(Path.Combine(install.Application, "Version.xml"));
                // With Version.xml gone, XmlDocument.Load throws a file-not-found exception, which
                // ThrowsAny accepts as an IOException.
                Assert.ThrowsAny<IOException>(() => jaltalorSW.getSimVersionInstalled(install.SimulatorDir));
            }
        }

        [Fact]
        public void RequestsReturnTheAnswerTextOrNothingWhenNoServerAnswers()
        {
            using (var install = new Install())
            {
                string body = "{\"finalBatches\":{\"finalBatches\":[{\"productModel\":\"CAMION\"}]}}";
                string answer = Answer(jaltalorNet.SendRequestUpdaterCheck(install.Url("/sfm"), "POST", body));
                Assert.Contains("\"serialNumber\": \"SN-CAM-0001\"", answer);
                Assert.Contains("\"COURSE_ID\": \"1\"", Answer(jaltalorNet.SendRequestTelematicsFormativePlan(install.Url("/telematics"), "POST", body)));
                // Port 1 on loopback has no listener, so the connection fails and the request
                // returns "".
                Assert.Equal("", Answer(jaltalorNet.SendRequestUpdaterCheck("http://127.0.0.1:1/sfm", "POST", body)));
                Assert.Equal("Simescar_1.0.0.zip", jaltalorNet.GetFileNameFromUrl(install.Url("/files/Simescar_1.0.0.zip")));
            }
        }

        [Fact]
        public void WindowTypeChoosesTheForm()
        {
            // Main is private and static, so it is found by reflection and invoked with no
            // arguments.
            Action main = () => typeof(Form1).Assembly.GetType("IxroRex.Program").GetMethod("Main", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, null);
            // Without a server the start-up runs through to the simulator's start.
            foreach (var (windowType, formType, started) in new[] { ("default", typeof(Form1), "Iniciando ejercicio en el entorno 3D"), ("slim", typeof(Form1Slim), "Iniciando simulador...") })
            {
                using (var install = new Install(withServer: false, settings: "<add key=\"window_type\" value=\"" + windowType + "\" />"))
                {
                    Form opened = null;
                    string title = null;
                    int ticks = 0;
                    var timer = new System.Windows.Forms.Timer { Interval = 100 };
                    timer.Tick += (s, e) =>
                    {
                        opened = System.Windows.Forms.Application.OpenForms.Cast<Form>().FirstOrDefault();
                        // The title is read on each tick. The form is closed once it shows the
                        // expected text, or after 300 ticks of 100 ms (about 30 seconds), so Main
                        // returns either way.
                        if (opened != null && ((title = opened.Text("titleText")) == started || ++ticks > 300))
                        {
                            timer.Stop();
                            opened.Close();
                        }
                    };
                    timer.Start();
                    // Main returns once the window it opened is closed.
                    main();
                    Assert.IsType(formType, opened);
                    Assert.Equal(started, title);
                }
            }
            using (var install = new Install(withServer: false, settings: "<add key=\"window_type\" value=\"otro\" />"))
            {
                // Any other window_type value shows an error box and opens no form.
                Assert.Equal("Valor inesperado en la configuración.", UI.AnswerMessageBox(main, DialogResult.OK));
                Assert.Empty(System.Windows.Forms.Application.OpenForms);
            }
        }
    }
}

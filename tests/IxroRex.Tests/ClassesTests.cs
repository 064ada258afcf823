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
        [Fact]
        public void FinalBatchesAndInstalledVersionAreReadFromTheSimulatorFolder()
        {
            using (var install = new Install("--version 2.4.1 --language PT-BR --model AUTOBUS", withServer: false))
            {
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
                Assert.ThrowsAny<IOException>(() => jaltalorSW.getSimVersionInstalled(install.SimulatorDir));
            }
        }

        [Fact]
        public void RequestsReturnTheAnswerTextOrNothingWhenNoServerAnswers()
        {
            using (var install = new Install())
            {
                string body = "{\"finalBatches\":{\"finalBatches\":[{\"productModel\":\"CAMION\"}]}}";
                string answer = jaltalorNet.SendRequestUpdaterCheck(install.Url("/sfm"), "POST", body).Result;
                Assert.Contains("\"serialNumber\": \"SN-CAM-0001\"", answer);
                Assert.Contains("\"COURSE_ID\": \"1\"", jaltalorNet.SendRequestTelematicsFormativePlan(install.Url("/telematics"), "POST", body).Result);
                Assert.Equal("", jaltalorNet.SendRequestUpdaterCheck("http://127.0.0.1:1/sfm", "POST", body).Result);
                Assert.Equal("Simescar_1.0.0.zip", jaltalorNet.GetFileNameFromUrl(install.Url("/files/Simescar_1.0.0.zip")));
            }
        }

        [Fact]
        public void WindowTypeChoosesTheForm()
        {
            foreach (var (windowType, formType) in new[] { ("default", typeof(Form1)), ("slim", typeof(Form1Slim)) })
            {
                using (var install = new Install(withServer: false, settings: "<add key=\"window_type\" value=\"" + windowType + "\" />"))
                {
                    Form opened = null;
                    var thread = new Thread(() =>
                    {
                        System.Windows.Forms.Application.Idle += (s, e) => opened = opened ?? System.Windows.Forms.Application.OpenForms.Cast<Form>().FirstOrDefault();
                        typeof(Form1).Assembly.GetType("IxroRex.Program").GetMethod("Main", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, null);
                    });
                    thread.SetApartmentState(ApartmentState.STA);
                    thread.Start();
                    UI.Until(() => opened != null);
                    Assert.IsType(formType, opened);
                    opened.Invoke(new Action(opened.Close));
                    Assert.True(thread.Join(10000));
                }
            }
        }
    }
}

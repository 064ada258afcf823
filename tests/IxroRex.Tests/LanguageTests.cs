/*
 * Checks that the language saved in settings sets the form's texts, and that a language without
 * translations shows the Spanish ones.
 */
using Xunit;

namespace IxroRex.Tests
{
    public class LanguageTests
    {
        /// <summary>
        /// Start-up counts as done once the serial-number label has left its three-space start
        /// text.
        /// </summary>
        private static Form1 StartForm1() => UI.Start<Form1>(f => f.Text("lblSerialNumber") != "   ");

        [Fact]
        public void TheSavedLanguageIsTheInterfaceLanguage()
        {
            // Each row gives the language setting, the language the simulator script writes into
            // its batch, and the four label texts expected.
            foreach (var (language, batch, texts) in new[]
            {
                ("en", "EN-US", new[] { "Simulator", "Your version: 1.0.0", "Serial number: SN-CAM-0001", "Number of 3D environment exercises to update: 3" }),
                ("pt", "PT-BR", new[] { "Simulador", "A sua versão: 1.0.0", "Número de série: SN-CAM-0001", "Quantidade de exercícios do ambiente 3D a atualizar: 3" }),
            })
            {
                using (var install = new Install("--language " + batch, settings: "<add key=\"language\" value=\"" + language + "\" />"))
                {
                    var form = StartForm1();

                    Assert.Equal(texts, new[] { form.Text("labelSimulador"), form.Text("lblSimuladorVersion"), form.Text("lblSerialNumber"), form.Text("labelPlanFormativoEstado") });
                }
            }
        }

        [Fact]
        public void ALanguageWithoutTranslationFallsBackToSpanish()
        {
            using (var install = new Install("--language FR-FR"))
            {
                // config.xml here is the install folder's copy, because the working directory is
                // there. Its "es" value becomes "fr".
                System.IO.File.WriteAllText("config.xml", System.IO.File.ReadAllText("config.xml").Replace("value=\"es\"", "value=\"fr\""));
                var form = StartForm1();

                Assert.Equal("Simulador", form.Text("labelSimulador"));
                Assert.Equal("Tu versión: 1.0.0", form.Text("lblSimuladorVersion"));
            }
        }
    }
}

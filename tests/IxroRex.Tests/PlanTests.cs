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
        private static Form1 StartForm1() => UI.Start<Form1>(f => f.Text("labelPlanFormativoEstado") != "En espera...");

        private static List<string> Query(Install install, string sql)
        {
            SQLitePCL.Batteries.Init();
            var rows = new List<string>();
            using (var connection = new SqliteConnection("Data Source=" + install.Database))
            {
                connection.Open();
                using (var reader = new SqliteCommand(sql, connection).ExecuteReader())
                {
                    while (reader.Read())
                    {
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
            UI.Until(() => !form.Find<Button>("btUpdatePlanFormativo").Enabled && form.Text("labelPlanFormativoEstado") != "Instalando"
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
                Assert.Equal(new[] { "1|Conducción básica", "2|Conducción eficiente" }, Query(install, "select id, nombre from cursos order by id"));
                Assert.Equal(new[] { "101|Ejercicio 101|1760000000", "102|Marcha atrás|1760003600", "201|Autopista|1760007200", "202|Test teórico|1760010800" },
                    Query(install, "select id, nombre, timestamp from ejercicios order by id"));
                Assert.Equal(new[] { "102|clima|lluvia", "201|clima|niebla" }, Query(install, "select idEjercicio, name, value from ejerciciosConfig order by idEjercicio"));
                Assert.Equal(new[] { "102|2|10", "102|3|3" }, Query(install, "select idEjercicio, id_infraction, points from ejerciciosInfractions order by id_infraction"));
                foreach (string id in new[] { "102", "201" })
                {
                    Assert.True(File.Exists(Path.Combine(TrainingManager(install, id), "exercise.json")));
                    Assert.True(File.Exists(TrainingManager(install, id + ".zip")));
                    Assert.Matches("^[0-9a-f]{8}$", File.ReadAllText(TrainingManager(install, id + ".hash")));
                }
                Assert.Equal("1760003600", File.ReadAllText(TrainingManager(install, "102.timestamp")));
                Assert.Equal("1760007200", File.ReadAllText(Path.Combine(install.Application, "Data", "Socrates", "201.time")));
                Assert.False(Directory.Exists(TrainingManager(install, "202")));
                Assert.False(File.Exists("updateFormativePlan.json"));
                UI.Until(() => File.Exists(Path.Combine(install.Application, "iniciado.log")));
            }
        }
    }
}

/*
 * Downloads the formative plan from the Telematics service and mirrors it into the simulator's
 * local CloudServices SQLite database and its TrainingManager folder. A single async method builds
 * a JSON request from the simulator's identity and batch data and awaits the response. It then
 * walks each course and each of that course's exercises. Missing courses are inserted, and
 * exercises whose timestamp changed are rewritten together with their config and infraction rows;
 * for type 1 exercises a zip is also downloaded and unpacked. A status label, progress bar and
 * install button report each stage, and a shared returnCode decides at the end whether the run
 * counts as complete and the simulator is started.
 */
using Microsoft.VisualBasic.FileIO;
using Microsoft.VisualBasic;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Linq.Expressions;
using System.Net;
using System.Management;
using Microsoft.Win32;
using System.Text.Json;
using System.Security.Cryptography;
using System.Linq;
using System.IO.Compression;
using Microsoft.Data.Sqlite;
using SQLitePCL;
using System.Data.Common;
using Newtonsoft.Json;
using Microsoft.CSharp;
using Newtonsoft.Json.Linq;
using System.Net.Http;

namespace IxroRex
{
    public partial class Form1 : System.Windows.Forms.Form
    {
        /// <summary>
        /// Failures before and during the request land in the outer catch (ex1), and failures while
        /// reading the response or writing the database land in the inner catch (ex2). Both
        /// handlers re-enable the button with the install text so the user can retry. Nothing is
        /// returned: the outcome shows only through the UI state and the console output.
        /// </summary>
        public async Task installFormativePlanNewVersionAsync()
        {
            try
            {
                // The button stays disabled for the whole run and is re-enabled on each failure
                // path below. Only full success leaves it disabled with the completed text, so the
                // button cannot start a second run while one is in progress.
                btUpdatePlanFormativo.Enabled = false;
                btUpdatePlanFormativo.Text = Resources.textInstalling;
                Console.WriteLine("Construyendo request para Telematics");
                labelPlanFormativoEstado.Text = Resources.textPreparing;
                // Progress moves in fixed steps: 20 while building the request, 40 while waiting,
                // 60 once a response arrives, 70 while reading courses, and 100 only on success. A
                // failure leaves the bar at whatever step was reached.
                planFormativoProgreso.Value = 20;
                var getFormativePlanRequest = new JObject(
                    new JProperty("hwid", jaltalorHW.getHWID()),
                    new JProperty("serialNumber", simuladorSerialNumber),
                    new JProperty("swTypePrincipal", simulatorSwTypePrincipal),
                    new JProperty("finalBatches", finalBatchesObject)
                );
                // The same indented text is both logged and sent as the request body.
                string requestTelematics = getFormativePlanRequest.ToString(Formatting.Indented);
                Console.WriteLine("Preparado request para Telematics"+ requestTelematics);
                labelPlanFormativoEstado.Text = Resources.textWaitingResponse;
                planFormativoProgreso.Value = 40;
                // The URL and the HTTP method both come from appSettings. This awaited call sits
                // outside the inner try, so an exception from it is reported through the ex1
                // handler; an empty string result is handled below as "no response".
                string responseTelematics = await jaltalorNet.SendRequestTelematicsFormativePlan(appSettings["telematics_url"], appSettings["telematics_method"], requestTelematics);
                JObject formativePlan = new JObject();
                // returnCode and returnMessage start empty and are filled from the response. The
                // TM download steps may later overwrite them with an error code, and the value
                // left after all loops decides success, since only "0" counts.
                string returnCode = "";
                string returnMessage = "";
                string courseID = "";
                string courseName = "";
                string ejercicioID = "";
                string ejercicioTimestamp = "";
                bool cursoEncontrado = false;
                bool ejercicioUpdate = false;
                // Counts each exercise that reached the rewrite path, whether or not its zip
                // download later worked. A non-zero count makes the final message show the number
                // and deletes updateFormativePlan.json.
                int exercisesUpdated = 0;

                // Every connection below is opened from this one connection string, each inside
                // its own using, so it is disposed even when a statement throws.
                string databasePath = Path.Combine(appSettings["simulatorPath"], "Application", "Data", "CloudServices", "CloudServices.sqlite");
                // Initializes the SQLitePCL native provider; it must run before the first
                // SqliteConnection is opened.
                Batteries.Init();
                // Crear la cadena de conexión usando la ruta de la base de datos
                string connectionString = "Data Source=" + databasePath + ";";
                try
                {
                    // An empty response skips all database work and shows the server-not-responded
                    // text with the button re-enabled.
                    if (responseTelematics != "")
                    {
                        labelPlanFormativoEstado.Text = Resources.textResponseReceived;
                        planFormativoProgreso.Value = 60;
                        // The response is read as dynamic JSON, so return_code, return_message and
                        // the nested EXERCISES.COURSES.COURSE path are resolved at run time. If a
                        // segment of that path is missing, the access or the foreach throws and
                        // the run ends in the ex2 handler before any course is touched.
                        dynamic responseObject = JsonConvert.DeserializeObject<object>(responseTelematics);
                        returnCode = responseObject.return_code;
                        returnMessage = responseObject.return_message;
                        formativePlan = responseObject.EXERCISES;
                        labelPlanFormativoEstado.Text = Resources.textReadingFormativePlan;
                        planFormativoProgreso.Value = 70;
                        // Each course is handled in two phases. First, on one connection, the
                        // obsolete lists are applied and the course row is inserted if absent.
                        // Then each exercise opens its own connection for comparison and
                        // rewriting.
                        foreach (var course in responseObject.EXERCISES.COURSES.COURSE)
                        {
                            // El acceso a las propiedades del objeto es muy parecido al javascript
                            courseID = course.COURSE_ID;
                            courseName = course.COURSE_NAME;
                            cursoEncontrado = false;
                            // The format falls back to an empty pattern when the resource text is
                            // null, so the label becomes empty instead of string.Format throwing.
                            labelPlanFormativoEstado.Text = string.Format(Resources.textVerifiyingCourse ?? "", courseID);
                            using (SqliteConnection connection = new SqliteConnection(connectionString))
                            {
                                connection.Open();

                                // The obsolete lists are read from the process's working directory
                                // and applied once per course, so with three courses the same
                                // deletes run three times; each repeat only finds fewer rows. Any
                                // error here is swallowed. Because both files share one try, a
                                // failure in the courses file skips the exercises file for that
                                // pass.
                                try
                                {
                                    // Eliminar cursos obsoletos
                                    if (File.Exists("cursosObsoletos.json"))
                                    {
                                        string jsonContent = File.ReadAllText("cursosObsoletos.json");
                                        // Each entry's id_curso removes the course, its links in
                                        // cursos_alumnos and its exercises, all in one
                                        // multi-statement command.
                                        var cursos = JsonConvert.DeserializeObject<List<Curso>>(jsonContent);

                                        foreach (var curso in cursos)
                                        {
                                            // Construir la consulta DELETE para cursos y cursos_alumnos
                                            string deleteQuery = "delete from cursos where id='" + curso.id_curso.ToString() +
                                                                "';delete from cursos_alumnos where idCurso='" + curso.id_curso.ToString() +
                                                                "'; delete from ejercicios where idCurso='" + curso.id_curso.ToString()+"'";

                                            using (SqliteCommand command = new SqliteCommand(deleteQuery, connection))
                                            {
                                                command.ExecuteNonQuery();
                                            }
                                        }
                                    }

                                    // Eliminar ejercicios obsoletos
                                    if (File.Exists("ejerciciosObsoletos.json"))
                                    {
                                        string jsonContent = File.ReadAllText("ejerciciosObsoletos.json");
                                        // This file is a plain JSON array of integers. Each ID
                                        // removes the exercise row plus its ejerciciosConfig and
                                        // ejerciciosInfractions rows.
                                        var ejercicios = JsonConvert.DeserializeObject<List<int>>(jsonContent);

                                        foreach (var ejercicio in ejercicios)
                                        {
                                            // Construir la consulta DELETE solo para ejercicios
                                            string deleteQuery = "delete from ejercicios where id='" + ejercicio.ToString() +
                                                                "';delete from ejerciciosConfig where idEjercicio='" + ejercicio.ToString() + "'; delete from ejerciciosInfractions where idEjercicio='"+ejercicio.ToString()+"'";

                                            using (SqliteCommand command = new SqliteCommand(deleteQuery, connection))
                                            {
                                                command.ExecuteNonQuery();
                                            }
                                        }
                                    }
                                }
                                catch (Exception)
                                {
                                }


                                // Comprobar si el curso ya existe
                                string selectQuery = "SELECT * FROM cursos where id=@id";

                                using (SqliteCommand command = new SqliteCommand(selectQuery, connection))
                                {
                                    // The course ID is bound as text, and a null ID is bound as an
                                    // empty string.
                                    command.Parameters.AddWithValue("@id", courseID ?? "");
                                    using (SqliteDataReader reader = command.ExecuteReader())
                                    {
                                        // Any returned row marks the course as found; the loop
                                        // drains the reader, but only the flag matters.
                                        while (reader.Read())
                                        {
                                            // Procesar los resultados aquí
                                            System.Console.WriteLine("Encontado curso con id: " + reader["id"]?.ToString());
                                            cursoEncontrado = true;
                                        }
                                    }
                                }
                                // An existing course row is left as it is, so a changed name or
                                // description from the server is not written for courses already
                                // stored.
                                if (!cursoEncontrado)
                                {
                                    string insertQuery = "insert into cursos (id,nombre,descripcion) values (@id,@nombre,@descripcion);" ;
                                    using (SqliteCommand command = new SqliteCommand(insertQuery, connection))
                                    {
                                        // Each value is cast from the dynamic JSON to string
                                        // before the null fallback, so a missing
                                        // COURSE_DESCRIPTION is stored as an empty string.
                                        command.Parameters.AddWithValue("@id", (string)course.COURSE_ID ?? "");
                                        command.Parameters.AddWithValue("@nombre", (string)course.COURSE_NAME ?? "");
                                        command.Parameters.AddWithValue("@descripcion", (string)course.COURSE_DESCRIPTION ?? "");
                                        command.ExecuteNonQuery();
                                    }
                                }
                                // Closed explicitly before the exercise loop; the using would
                                // dispose it in any case.
                                connection.Close();
                            }
                            System.Console.WriteLine("Course ID: "+ courseID + ", Course Name: "+courseName);

                            // Declared per course but reassigned for each exercise, so no
                            // statement text carries over from one exercise to the next.
                            string sqlEjercicios = "";
                            string sqlEjerciciosConfig = "";
                            // Exercises come from the course's EXERCISE collection. Each one is
                            // compared, and if needed rewritten and downloaded, before the next
                            // one starts.
                            foreach (var exercise in course.EXERCISE)
                            {
                                // The flag is reset for each exercise. It becomes true when the
                                // exercise is absent locally, or when its stored timestamp differs
                                // from the server's by anything other than 0, -3600 or -7200
                                // seconds.
                                ejercicioUpdate = false;
                                ejercicioID = exercise.EXERCISE_ID;
                                ejercicioTimestamp = exercise.EXERCISE_TIMESTAMP;
                                labelPlanFormativoEstado.Text = string.Format(Resources.textVerifiyingExercise ?? "", ejercicioID);
                                // Each exercise gets its own connection, which stays open through
                                // the save, the download and the error handlers below until it is
                                // closed after the download step.
                                using (SqliteConnection connection = new SqliteConnection(connectionString))
                                {
                                    connection.Open();
                                    string selectQuery = "SELECT * FROM ejercicios where id=@id";
                                    using (SqliteCommand command = new SqliteCommand(selectQuery, connection))
                                    {
                                        command.Parameters.AddWithValue("@id", ejercicioID ?? "");
                                        using (SqliteDataReader reader = command.ExecuteReader())
                                        {
                                            // HasRows separates the two cases: an unknown exercise
                                            // always goes to the rewrite path, while a known one
                                            // is compared by timestamp.
                                            if (reader.HasRows)
                                            {
                                                // Procesar los resultados aquí
                                                while (reader.Read())
                                                {
                                                    string timestamp1String = exercise.EXERCISE_TIMESTAMP;
                                                    // Both timestamps are Unix seconds held as text.
                                                    // int.Parse throws on empty or non-numeric text,
                                                    // which leaves the loops and ends the run in the ex2
                                                    // handler.
                                                    string timestamp2String = (string)reader["timestamp"];

                                                    // Convertir las cadenas de timestamp a enteros
                                                    int timestamp1 = int.Parse(timestamp1String);
                                                    int timestamp2 = int.Parse(timestamp2String);

                                                    DateTime dateTime1 = DateTimeOffset.FromUnixTimeSeconds(timestamp1).DateTime;
                                                    DateTime dateTime2 = DateTimeOffset.FromUnixTimeSeconds(timestamp2).DateTime;


                                                    // Calcula la diferencia en segundos.
                                                    double differenceInSeconds = (dateTime2 - dateTime1).TotalSeconds;
                                                    // Both DateTimes are built the same way, so the
                                                    // difference equals the stored seconds minus the
                                                    // received seconds. Received 1700003600 with stored
                                                    // 1700000000 gives -3600: no update. Equal values
                                                    // give 0: no update. Received 1700000100 with stored
                                                    // 1700000000 gives -100, so the exercise is
                                                    // rewritten. A stored value newer than the received
                                                    // one gives a positive difference and also a
                                                    // rewrite.
                                                    if (differenceInSeconds == -3600 || differenceInSeconds == -7200 || differenceInSeconds == 0)
                                                    {
                                                        ejercicioUpdate = false;
                                                    }
                                                    else
                                                    {
                                                        ejercicioUpdate = true;
                                                    }
                                                }
                                            }
                                            else
                                            {
                                                // A missing exercise goes straight to saving,
                                                // without any timestamp parsing.
                                                ejercicioUpdate = true;
                                                System.Console.WriteLine("Ejercicio no encontrado en el simulador, se comienza el proceso para guardarlo.");
                                            }
                                        }
                                    }

                                    // Si hay que actualizar el ejercicio se guarda la info
                                    if (ejercicioUpdate){
                                        labelPlanFormativoEstado.Text = string.Format(Resources.textUpdateExerciseInformation ?? "", ejercicioID);
                                        // The ID, type and calification are converted to numbers
                                        // here. A non-numeric value throws and ends the whole run
                                        // in the ex2 handler.
                                        var _ejercicioID = Convert.ToInt32(exercise.EXERCISE_ID);
                                        var _ejercicioNombre = exercise.EXERCISE_NAME;
                                        var _ejercicioDescripcion = exercise.EXERCISE_DESCRIPTION;
                                        // Type 1 selects exercises that have a TM zip. For any
                                        // other type, the TM file and hash are stored empty and no
                                        // download is attempted below.
                                        var _ejercicioTipo = Convert.ToInt16(exercise.EXERCISE_TYPE);
                                        var _ejercicioCalification = Convert.ToInt16(exercise.EXERCISE_CALIFICATION);
                                        var _ejercicioTMFile = "";
                                        var _ejercicioTMFileHash = "";
                                        var _eficienciaPoints = "";
                                        var _seguridadPoints = "";
                                        var _pf_type = "";
                                        var _ejercicioTimestamp = 0;
                                        var exerciseFolder = "";
                                        var exerciseZip = "";
                                        var exerciseZipHash = "";
                                        var exerciseTimestamp = "";
                                        // downloadTMFile is set to true on both branches of the
                                        // folder check below, so each type 1 exercise that reaches
                                        // the rewrite path is downloaded again.
                                        var downloadTMFile = false;

                                        // Obtener archivo TM
                                        if (_ejercicioTipo == 1)
                                        {
                                            // Each optional field is read in its own try. A field
                                            // whose read or conversion throws falls back on its
                                            // own default ("" for text, "0" for the point fields,
                                            // -1 for the timestamp) without losing the other
                                            // fields.
                                            try
                                            {
                                                _ejercicioTMFile = exercise.EXERCISE_TMFILE;
                                            }
                                            catch {
                                                _ejercicioTMFile ="";
                                            }
                                            try
                                            {
                                                _ejercicioTMFileHash = exercise.EXERCISE_TMFILE_HASH;
                                            }
                                            catch
                                            {
                                                _ejercicioTMFileHash = "";
                                            }
                                            try
                                            {
                                                _eficienciaPoints = exercise.EXERCISE_EFICIENCIA_POINTS;
                                            }
                                            catch
                                            {
                                                _eficienciaPoints = "0";
                                            }
                                            try
                                            {
                                                _seguridadPoints = exercise.EXERCISE_SEGURIDAD_POINTS;
                                            }
                                            catch
                                            {
                                                _seguridadPoints = "0";
                                            }
                                            try
                                            {
                                                _pf_type = exercise.PF_TYPE;
                                            }
                                            catch
                                            {
                                                _pf_type = "";
                                            }
                                            try
                                            {
                                                // The timestamp is assigned into an int, so the
                                                // dynamic value is converted at run time. If that
                                                // conversion throws, -1 is kept and later stored as
                                                // "-1".
                                                _ejercicioTimestamp = exercise.EXERCISE_TIMESTAMP;
                                            }
                                            catch
                                            {
                                                _ejercicioTimestamp = -1;
                                            }
                                            }
                                            else
                                            {
                                                // Exercises of other types always get an empty TM
                                                // file and hash, whatever the server sent.
                                                _ejercicioTMFile = "";
                                                _ejercicioTMFileHash = "";
                                                try
                                                {
                                                    _eficienciaPoints = exercise.EXERCISE_EFICIENCIA_POINTS;
                                                }
                                                catch
                                                {
                                                    _eficienciaPoints = "0";
                                                }
                                                try
                                                {
                                                    _seguridadPoints = exercise.EXERCISE_SEGURIDAD_POINTS;
                                                }
                                                catch
                                                {
                                                    _seguridadPoints = "0";
                                                }
                                                try
                                                {
                                                    _pf_type = exercise.PF_TYPE;
                                                }
                                                catch
                                                {
                                                    _pf_type = "";
                                                }
                                                try
                                                {
                                                    _ejercicioTimestamp = exercise.EXERCISE_TIMESTAMP;
                                                }
                                                catch
                                                {
                                                    _ejercicioTimestamp =-1;
                                                }
                                            }

                                        // The .time file is named after the exercise ID and placed
                                        // under Application\Data\Socrates. It receives the server
                                        // timestamp only after the database write reports changed
                                        // rows.
                                        string nombreArchivo = ejercicioID + ".time";
                                        // The folder string already ends with a backslash, so
                                        // Path.Combine appends the file name directly.
                                        string rutaArchivo = Path.Combine(appSettings["simulatorPath"] + "\\Application\\Data\\Socrates\\", nombreArchivo);
                                        bool processToDB = true;
                                        // processToDB is set to true just above, so this block
                                        // always runs on the rewrite path.
                                        if (processToDB)
                                        {
                                        // The command deletes the row, then inserts or replaces
                                        // it, then updates it with the same bound values. The row
                                        // therefore ends up holding exactly the received values
                                        // whether or not it existed before.
                                        sqlEjercicios = "delete from ejercicios where id=@id; insert or replace into ejercicios (id,idCurso,nombre,descripcion,tipo,calificacion,tm_file,tm_file_hash,eficiencia_points,seguridad_points,pf_type,timestamp) values (@id,@idCurso,@nombre,@descripcion,@tipo,@calificacion,@tm_file,@tm_file_hash,@eficiencia_points,@seguridad_points,@pf_type,@timestamp); update ejercicios set idCurso=@idCurso, nombre=@nombre, descripcion=@descripcion, tipo=@tipo, calificacion=@calificacion, tm_file=@tm_file, tm_file_hash=@tm_file_hash, eficiencia_points=@eficiencia_points, seguridad_points=@seguridad_points, pf_type=@pf_type, timestamp=@timestamp where id=@id;";

                                        // A separate connection performs the write while the
                                        // comparison connection stays open.
                                        using (SqliteConnection _connection = new SqliteConnection(connectionString))
                                        {
                                            _connection.Open();
                                            using (SqliteCommand command = new SqliteCommand(sqlEjercicios, _connection))
                                            {
                                                command.Parameters.AddWithValue("@id", (int)_ejercicioID);
                                                command.Parameters.AddWithValue("@idCurso", courseID);
                                                // Name and description are cast to string before the
                                                // null fallback, so missing fields are stored as
                                                // empty text.
                                                command.Parameters.AddWithValue("@nombre", (string)_ejercicioNombre ?? "");
                                                command.Parameters.AddWithValue("@descripcion", (string)_ejercicioDescripcion ?? "");
                                                command.Parameters.AddWithValue("@tipo", (short)_ejercicioTipo);
                                                command.Parameters.AddWithValue("@calificacion", (short)_ejercicioCalification);
                                                command.Parameters.AddWithValue("@tm_file", _ejercicioTMFile ?? "");
                                                command.Parameters.AddWithValue("@tm_file_hash", _ejercicioTMFileHash ?? "");
                                                command.Parameters.AddWithValue("@eficiencia_points", _eficienciaPoints ?? "");
                                                command.Parameters.AddWithValue("@seguridad_points", _seguridadPoints ?? "");
                                                command.Parameters.AddWithValue("@pf_type", _pf_type ?? "");
                                                // The timestamp is stored as text: 1700000000
                                                // becomes "1700000000", or "-1" when the field could
                                                // not be read.
                                                command.Parameters.AddWithValue("@timestamp", _ejercicioTimestamp.ToString());
                                                // A positive affected-row count counts as success.
                                                // Only then is the .time file written, holding the
                                                // raw server timestamp kept in ejercicioTimestamp.
                                                if (command.ExecuteNonQuery() > 0)
                                                {
                                                    File.WriteAllText(rutaArchivo, ejercicioTimestamp.ToString());
                                                    Console.WriteLine("Se ha insertado la información del ejercicio en la base de datos");
                                                }
                                                else
                                                {
                                                    Console.WriteLine("No se ha podido insertar la información del ejercicio en la base de datos");
                                                }
                                            }
                                            _connection.Close();
                                        }

                                        // Guardar EXERCISE_CONFIG
                                        sqlEjerciciosConfig = "";
                                        // Config and infraction rows share one parameter list and
                                        // one statement string, so a single command writes them
                                        // all after a single pair of deletes.
                                        var configParameters = new List<SqliteParameter>();
                                        // Indexing the dynamic exercise returns null when
                                        // EXERCISE_CONFIG is absent, which skips the block. Each
                                        // child is a name/value property, and its first token is
                                        // stored as text.
                                        var exerciseConfig = exercise["EXERCISE_CONFIG"];
                                            if (exerciseConfig != null)
                                            {
                                            foreach ( var item in exerciseConfig)
                                                {
                                                    string name = item.Name.ToString();
                                                    string value = item.First.ToString();
                                                    // Parameter suffixes come from the current list
                                                    // size, which grows by two per row, so names never
                                                    // collide. For example, two config entries use
                                                    // @name0/@value0 and @name2/@value2, and the first
                                                    // infraction after them uses
                                                    // @id_infraction4/@points4.
                                                    int n = configParameters.Count;
                                                    sqlEjerciciosConfig += "insert into ejerciciosConfig (idEjercicio, name, value) values (@idEjercicio,@name" + n + ",@value" + n + ");";
                                                    configParameters.Add(new SqliteParameter("@name" + n, name));
                                                    configParameters.Add(new SqliteParameter("@value" + n, value));
                                                }
                                            }

                                            // Guardar EXERCISE_INFRACTIONS
                                            var exerciseInfrations = exercise["EXERCISE_INFRACTIONS"];
                                            if (exerciseInfrations != null)
                                            {
                                                // Infractions sit one level deeper, under
                                                // INFRACTION. Each entry's ID and POINTS are stored
                                                // as text.
                                                exerciseInfrations = exerciseInfrations["INFRACTION"];
                                                foreach (var infraction in exerciseInfrations)
                                                {
                                                    string id = infraction["ID"].ToString();
                                                    string points = infraction["POINTS"].ToString();
                                                    int n = configParameters.Count;
                                                    sqlEjerciciosConfig += "insert into ejerciciosInfractions (idEjercicio, id_infraction, points) values (@idEjercicio,@id_infraction" + n + ",@points" + n + ");";
                                                    configParameters.Add(new SqliteParameter("@id_infraction" + n, id));
                                                    configParameters.Add(new SqliteParameter("@points" + n, points));
                                                }
                                            }

                                            // When the exercise has neither config nor
                                            // infractions, nothing is deleted, so any rows already
                                            // stored for it remain.
                                            if (sqlEjerciciosConfig != "")
                                            {
                                                // The deletes are prepended so the old rows for this
                                                // exercise are cleared in the same command before
                                                // the new ones are inserted. All statements share
                                                // @idEjercicio.
                                                sqlEjerciciosConfig = "delete from ejerciciosConfig where idEjercicio=@idEjercicio;delete from ejerciciosInfractions where idEjercicio=@idEjercicio;"+ sqlEjerciciosConfig;
                                                using (SqliteConnection _connection = new SqliteConnection(connectionString))
                                                {
                                                    _connection.Open();
                                                    using (SqliteCommand command = new SqliteCommand(sqlEjerciciosConfig, _connection))
                                                    {
                                                        command.Parameters.AddWithValue("@idEjercicio", (int)_ejercicioID);
                                                        // AddRange attaches the numbered name, value,
                                                        // infraction and points parameters collected above.
                                                        command.Parameters.AddRange(configParameters);
                                                        if (command.ExecuteNonQuery() > 0)
                                                        {
                                                            Console.WriteLine("Se ha insertado la información del ejercicio en la base de datos");
                                                        }
                                                        else
                                                        {
                                                            Console.WriteLine("No se ha podido insertar la información del ejercicio en la base de datos");
                                                        }
                                                    }
                                                    _connection.Close();
                                                }
                                            }
                                        }

                                        // Comprobar si hay que descargar el archivo TM
                                        exerciseFolder = appSettings["simulatorPath"] + "\\Application\\Simescar_Data\\StreamingAssets\\TrainingManager\\" + _ejercicioID;
                                        exerciseZip = appSettings["simulatorPath"] + "\\Application\\Simescar_Data\\StreamingAssets\\TrainingManager\\" + _ejercicioID + ".zip";
                                        exerciseZipHash = appSettings["simulatorPath"] + "\\Application\\Simescar_Data\\StreamingAssets\\TrainingManager\\" + _ejercicioID + ".hash";
                                        exerciseTimestamp = appSettings["simulatorPath"] + "\\Application\\Simescar_Data\\StreamingAssets\\TrainingManager\\" + _ejercicioID + ".timestamp";
                                        // The counter is incremented before the download, so an
                                        // exercise whose download fails still counts toward
                                        // exercisesUpdated.
                                        exercisesUpdated += 1;
                                        if (_ejercicioTipo == 1 )
                                        {
                                            try
                                            {
                                                // Comprobar si la carpeta ya existe
                                                Console.WriteLine("Buscando el directorio del ejercicio en: "+ exerciseFolder);
                                                // An existing folder is removed together with its
                                                // zip and hash, so extraction starts from nothing.
                                                // File.Delete does not throw when the zip or hash is
                                                // absent. No hash is compared here; both branches
                                                // lead to a download.
                                                if (Directory.Exists(exerciseFolder))
                                                {
                                                    Console.WriteLine("El directorio del ejercicio existe, se comprueba el hash del archivo local con el de Socrates");
                                                    // Elimina el archivo ZIP y su hash asociado si existen
                                                    File.Delete(exerciseZip);
                                                    File.Delete(exerciseZipHash);

                                                    // Elimina la carpeta
                                                    Directory.Delete(exerciseFolder, true);
                                                    downloadTMFile = true;
                                                }
                                                else
                                                {
                                                    // Crea la carpeta si no existe
                                                    Directory.CreateDirectory(exerciseFolder);
                                                    downloadTMFile = true;
                                                }

                                                if (downloadTMFile)
                                                {
                                                    Console.WriteLine("Se comienza el proceso de descarga del archivo de TM");
                                                    // Descargar archivo
                                                    string downloadTMFilePath = exercise.EXERCISE_TMFILE;
                                                    Console.WriteLine("Descargando archivo desde la dirección: " + downloadTMFilePath);
                                                    labelPlanFormativoEstado.Text = string.Format(Resources.textDownloadingExercise ?? "", ejercicioID);
                                                    // Descargar y guardar el archivo ZIP
                                                        try
                                                        {
                                                            Console.WriteLine("Guardando archivo en la dirección: "+exerciseZip);
                                                            // DownloadFile blocks until the whole zip is at
                                                            // exerciseZip, so the existence check after this
                                                            // using sees the finished file.
                                                            using (WebClient client = new WebClient())
                                                            {
                                                                DateTime tiempoInicial = DateTime.Now;
                                                                long bytesRecibidosInicial = 0;
                                                                client.DownloadFile(new Uri(downloadTMFilePath), exerciseZip);
                                                                client.DownloadProgressChanged += (sender, e) =>
                                                                {
                                                                    TimeSpan tiempoTranscurrido = DateTime.Now - tiempoInicial;
                                                                    long bytesRecibidos = e.BytesReceived - bytesRecibidosInicial;
                                                                    double velocidadDescarga = bytesRecibidos / 1024.0 / tiempoTranscurrido.TotalSeconds;
                                                                    bytesRecibidosInicial = e.BytesReceived;
                                                                    Console.WriteLine($"Velocidad de descarga: {velocidadDescarga} KB/s");
                                                                    Console.WriteLine($"Porcentaje descargado: {e.ProgressPercentage}%");
                                                                };
                                                                Console.WriteLine("Descargando archivo...");
                                                            }

                                                            if (File.Exists(exerciseZip))
                                                            {
                                                                Console.WriteLine("El archivo se ha descargado correctamente");
                                                                string fileHash = exercise.EXERCISE_TMFILE_HASH;
                                                                string filetimestamp = exercise.EXERCISE_TIMESTAMP;
                                                                // The hash and timestamp sidecar files hold the
                                                                // server's values, not values computed from the zip,
                                                                // and are written only once the zip exists.
                                                                File.WriteAllText(exerciseZipHash, fileHash);
                                                                File.WriteAllText(exerciseTimestamp, filetimestamp);
                                                                Console.WriteLine("El archivo de hash se ha creado correctamente");

                                                                // Unzip
                                                                try
                                                                {
                                                                    // An extraction failure sets code 504 and removes
                                                                    // the exercise row through the comparison
                                                                    // connection, which is still open. The next run then
                                                                    // finds the exercise missing and fetches it again.
                                                                    System.IO.Compression.ZipFile.ExtractToDirectory(exerciseZip, exerciseFolder);
                                                                }catch (Exception ex)
                                                                {
                                                                    Console.WriteLine("Se ha producido un error al extraer el archivo: " + ex.Message + ex.StackTrace);
                                                                    returnCode = "504";
                                                                    returnMessage = "Se ha producido un error al extraer el archivo";
                                                                    using (SqliteCommand command = new SqliteCommand("delete from ejercicios where id=@id", connection))
                                                                    {
                                                                        command.Parameters.AddWithValue("@id", (int)_ejercicioID);
                                                                        command.ExecuteNonQuery();
                                                                    }
                                                                }
                                                            }
                                                            else
                                                            {
                                                                Console.WriteLine("El archivo descargado no se ha guardado correctamente");
                                                            }
                                                        }
                                                        catch (Exception ex)
                                                        {
                                                            Console.WriteLine("Se ha producido un error al descargar el archivo de TM: " + ex.Message+ex.StackTrace);
                                                            // A download failure sets code 502 and removes the
                                                            // row the same way, through the still-open
                                                            // comparison connection.
                                                            returnCode = "502";
                                                            returnMessage = "Se ha producido un error al descargar el archivo de TM";
                                                            // Sin su archivo de TM el ejercicio se quita de la base de datos, para pedirlo de nuevo en el próximo inicio
                                                            using (SqliteCommand command = new SqliteCommand("delete from ejercicios where id=@id", connection))
                                                            {
                                                                command.Parameters.AddWithValue("@id", (int)_ejercicioID);
                                                                command.ExecuteNonQuery();
                                                            }
                                                        }
                                                }
                                            }
                                            catch (Exception ex)
                                            {
                                                Console.WriteLine("Se ha producido un error en el procesado del archivo de TM: " + ex.Message);
                                                // Errors from deleting or creating the folder, and
                                                // any exception thrown inside the nested handlers,
                                                // arrive here. Code 503 is set and the row is
                                                // removed the same way.
                                                returnCode = "503";
                                                returnMessage = "Se ha producido un error en el procesado del archivo de TM";
                                                using (SqliteCommand command = new SqliteCommand("delete from ejercicios where id=@id", connection))
                                                {
                                                    command.Parameters.AddWithValue("@id", (int)_ejercicioID);
                                                    command.ExecuteNonQuery();
                                                }
                                            }
                                        }
                                    }

                                // Closes the comparison connection once the exercise's save and
                                // download path has finished.
                                connection.Close();
                                }
                                // Here I print the exerciseID, the exerciseName and the exerciseTimestamp
                                Console.WriteLine($"Exercise ID: {exercise.EXERCISE_ID}, Exercise Name: {exercise.EXERCISE_NAME}, Exercise Timestamp: {exercise.EXERCISE_TIMESTAMP}");
                            }
                        }
                        // Un ejercicio sin su archivo de TM, o la negativa de Telematics, deja el plan por instalar
                        if (returnCode != "0")
                        {
                            // The code is checked only after every course has been processed, so
                            // rows and files written before a failure stay in place. Because
                            // returnCode is not reset after it is read from the response, the
                            // message shown is whichever one was set last.
                            labelPlanFormativoEstado.Text = returnMessage;
                            btUpdatePlanFormativo.Enabled = true;
                            btUpdatePlanFormativo.Text = Resources.textInstalar;
                            return;
                        }
                        planFormativoProgreso.Value = 100;
                        btUpdatePlanFormativo.Enabled = false;
                        btUpdatePlanFormativo.Text = Resources.textCompleted;
                        labelPlanFormativoEstado.Text = Resources.textCompleted;
                        // With zero updated exercises, the plain completed text stays and
                        // updateFormativePlan.json is kept.
                        if (exercisesUpdated > 0)
                        {
                            labelPlanFormativoEstado.Text = string.Format(Resources.textCompletedExercises ?? "", exercisesUpdated);
                            // The file is looked up in the working directory; File.Delete does not
                            // throw when it is absent.
                            File.Delete("updateFormativePlan.json");
                        }
                        // The simulator is started on each successful run, including a run that
                        // changed nothing.
                        startSimulator();
                    } else
                    {
                        // Reached only when the request returned an empty string; nothing is read
                        // from or written to the database.
                        Console.WriteLine("No se ha obtenido respuesta de Telematics");
                        labelPlanFormativoEstado.Text = Resources.textServerNotResponded;
                        btUpdatePlanFormativo.Enabled = true;
                        btUpdatePlanFormativo.Text = Resources.textInstalar;
                    }
                }
                catch (Exception ex)
                {
                    // This handler covers parsing the response, every database statement outside
                    // the swallowed obsolete-list block, and the final UI updates.
                    Console.WriteLine("Se ha producido un error en la conexión con Telematics ex2: "+ex.Message);
                    labelPlanFormativoEstado.Text = Resources.textErrorConnectTelematics2;
                    btUpdatePlanFormativo.Enabled = true;
                    btUpdatePlanFormativo.Text = Resources.textInstalar;
                }
            }
            catch (Exception ex)
            {
                // This handler covers building the request, initializing SQLite and the awaited
                // Telematics call; its separate resource text tells the user which stage failed.
                Console.WriteLine("Se ha producido un error en la conexión con Telematics ex1: " +ex.Message);
                labelPlanFormativoEstado.Text = Resources.textErrorConnectTelematics1;
                btUpdatePlanFormativo.Enabled = true;
                btUpdatePlanFormativo.Text = Resources.textInstalar;
            }
        }
    }
}

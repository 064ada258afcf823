#!/usr/bin/env python3
"""Stand-in for the simulator (an engine program that is not rebuilt here).

Lays out a simulator install tree such as the launcher expects under simulatorPath:
Application/Version.xml, an executable FinalBatch.bat that only says it was started,
Data/CloudServices/CloudServices.sqlite with the tables the launcher's SQL uses,
Data/Socrates and Simescar_Data/StreamingAssets/TrainingManager.

    python3 stubs/simulator.py DIR [--version 1.0.0] [--language ES-ES] [--model CAMION] [--empty]
"""
import argparse, os, sqlite3, stat

SCHEMA = """
create table cursos (id integer primary key, nombre text, descripcion text);
create table cursos_alumnos (idCurso integer, idAlumno integer);
create table ejercicios (id integer primary key, idCurso integer, nombre text, descripcion text,
  tipo integer, calificacion integer, tm_file text, tm_file_hash text, eficiencia_points text,
  seguridad_points text, pf_type text, timestamp text);
create table ejerciciosConfig (idEjercicio integer, name text, value text);
create table ejerciciosInfractions (idEjercicio integer, id_infraction text, points text);
"""

BATCH = """#!/bin/sh
# Stand-in start batch: it only says that the simulator was started, and with what.
echo "Simulador iniciado: Simescar.exe -Configuration_Language {language} -Configuration_ProductModel {model} -Configuration_Country {country}" | tee -a "$(dirname "$0")/iniciado.log"
"""


def layout(root, version="1.0.0", language="ES-ES", model="CAMION", seed=None):
    """Writes the tree under root; seed is a list of (course_id, course_name, [(exercise_id, timestamp)])."""
    app = os.path.join(root, "Application")
    for folder in ("Data/CloudServices", "Data/Socrates", "Simescar_Data/StreamingAssets/TrainingManager"):
        os.makedirs(os.path.join(app, folder), exist_ok=True)
    with open(os.path.join(app, "Version.xml"), "w") as f:
        f.write('<?xml version="1.0" encoding="utf-8"?>\n<version>%s</version>\n' % version)
    batch = os.path.join(app, "FinalBatch.bat")
    with open(batch, "w") as f:
        f.write(BATCH.format(language=language, model=model, country=language.split("-")[-1]))
    os.chmod(batch, os.stat(batch).st_mode | stat.S_IXUSR | stat.S_IXGRP | stat.S_IXOTH)
    with open(os.path.join(app, "HardwareConfig.xml"), "w") as f:
        f.write("<hardware><model>%s</model></hardware>\n" % model)
    database = os.path.join(app, "Data", "CloudServices", "CloudServices.sqlite")
    if os.path.exists(database):
        os.remove(database)
    connection = sqlite3.connect(database)
    connection.executescript(SCHEMA)
    for course_id, course_name, exercises in seed or []:
        connection.execute("insert into cursos (id, nombre, descripcion) values (?, ?, ?)", (course_id, course_name, course_name))
        for exercise_id, timestamp in exercises:
            connection.execute("insert into ejercicios (id, idCurso, nombre, tipo, pf_type, timestamp) values (?, ?, ?, 1, '3D', ?)",
                               (exercise_id, course_id, "Ejercicio %d" % exercise_id, str(timestamp)))
    connection.commit()
    connection.close()


if __name__ == "__main__":
    parser = argparse.ArgumentParser()
    parser.add_argument("dir")
    parser.add_argument("--version", default="1.0.0")
    parser.add_argument("--language", default="ES-ES")
    parser.add_argument("--model", default="CAMION")
    parser.add_argument("--empty", action="store_true", help="no courses or exercises installed")
    args = parser.parse_args()
    # By default the install holds one exercise up to date (101), one out of date (102) and a
    # course and an exercise that the catalog no longer has (9, 901).
    seed = [] if args.empty else [(1, "Conducción básica", [(101, 1760000000), (102, 1750000000)]),
                                  (9, "Curso retirado", [(901, 1700000000)])]
    layout(args.dir, args.version, args.language, args.model, seed)

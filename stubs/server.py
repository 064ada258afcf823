#!/usr/bin/env python3
"""Stand-in for the fleet server (SFM), the Telematics server and their file downloads.

One small HTTP server on 127.0.0.1 (Python's standard library). It answers from its catalog
file, read again on every request, and from the request itself:
  POST /sfm         which launcher, simulator and training plan the machine needs
  POST /telematics  the training plan's courses and exercises, with their TM zips
  GET  /files/NAME  the update zips and TM zips, served from the files folder
At start it writes into the files folder the simulator update zip, a TM zip for each exercise
of type 1 and, with --launcher-build, the launcher update zip made of that build folder.
With --rate the files go out at that many bytes a second, as over a slow line; with
--no-length they go out without a Content-Length, ending when the connection closes.

    python3 stubs/server.py [--port 8765] [--catalog stubs/catalog.json] [--files DIR] [--launcher-build DIR] [--rate BYTES] [--no-length]
"""
import argparse, hashlib, json, os, sys, tempfile, time, zipfile
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer

sys.path.insert(0, os.path.dirname(os.path.abspath(__file__)))
import simulator


def launcher_zip_name(catalog):
    return "IxroRex_%s.zip" % catalog["launcher"]["version"]


def simulator_zip_name(catalog):
    return "Simescar_%s.zip" % catalog["simulator"]["version"]


def zip_tree(zip_path, root, leave_out=()):
    """Zips the tree under root, its folders as entries of their own, without the names in leave_out."""
    with zipfile.ZipFile(zip_path, "w") as z:
        for folder, _, names in os.walk(root):
            if folder != root:
                z.write(folder, os.path.relpath(folder, root))
            for name in set(names) - set(leave_out):
                path = os.path.join(folder, name)
                z.write(path, os.path.relpath(path, root))


def write_files(catalog, files, launcher_build):
    os.makedirs(os.path.join(files, "tm"), exist_ok=True)
    with tempfile.TemporaryDirectory() as tree:
        simulator.layout(os.path.join(tree, "Simescar"), catalog["simulator"]["version"])
        zip_tree(os.path.join(files, simulator_zip_name(catalog)), tree)
    for course in catalog["courses"]:
        for exercise in course["exercises"]:
            if exercise["type"] == 1:
                with zipfile.ZipFile(os.path.join(files, "tm", "%d.zip" % exercise["id"]), "w") as z:
                    z.writestr("exercise.json", json.dumps({"id": exercise["id"], "timestamp": exercise["timestamp"]}))
    if launcher_build:
        zip_tree(os.path.join(files, launcher_zip_name(catalog)), launcher_build, {"config.local.xml"})


def product_of(request, catalog):
    batches = (request.get("finalBatches") or {}).get("finalBatches") or [{}]
    return catalog["products"].get(batches[0].get("productModel"))


def sfm_answer(request, catalog, base, files):
    product = product_of(request, catalog)
    if product is None:
        # Every field is there, as in any answer; only the code and the message refuse.
        refusal = dict.fromkeys(("serialNumber", "launcher_required_version", "launcher_version_url", "simulator_required_version",
                                 "simulator_version_url", "granted_days", "authentication_type", "requires_user_authorization",
                                 "restart_when_ready", "batch_interval", "sendTelemetryType", "sw_typePrincipal"), "")
        refusal.update(dict.fromkeys(("launcher_download", "launcher_update", "simulator_download", "simulator_update"), False))
        refusal.update(return_code="1", return_message="No hay software para este modelo de producto",
                       cursos_obsoletos=[], ejercicios_obsoletos=[], plan_formativo=[])
        return refusal
    installed = {str(e["id"]): str(e["timestamp"]) for e in (request.get("ejercicios") or {}).get("ejercicios", [])}
    plan, known_exercises = [], set()
    for course in catalog["courses"]:
        exercises = []
        for exercise in course["exercises"]:
            key = str(exercise["id"])
            known_exercises.add(key)
            flag = "new" if key not in installed else ("none" if installed[key] == str(exercise["timestamp"]) else "update")
            exercises.append({"id": exercise["id"], "description": exercise["description"], "pf_type": exercise["pf_type"], "flag": flag})
        plan.append({"id": course["id"], "description": course["description"], "type": course["type"], "ejercicios": exercises})
    known_courses = {str(c["id"]) for c in catalog["courses"]}
    launcher, sim = catalog["launcher"], catalog["simulator"]
    return {
        "return_code": "0", "return_message": "OK", "serialNumber": product["serialNumber"],
        "launcher_required_version": launcher["version"], "launcher_version_url": base + "/files/" + launcher_zip_name(catalog),
        "simulator_required_version": sim["version"], "simulator_version_url": base + "/files/" + simulator_zip_name(catalog),
        "granted_days": "365", "authentication_type": "none", "requires_user_authorization": "false",
        "restart_when_ready": "false", "launcher_download": launcher["download"], "launcher_update": launcher["update"],
        "simulator_download": sim["download"], "simulator_update": sim["update"], "batch_interval": "60",
        "sendTelemetryType": "none", "sw_typePrincipal": product["sw_typePrincipal"],
        "cursos_obsoletos": [{"id_curso": int(c["id"])} for c in (request.get("cursos") or {}).get("cursos", []) if str(c["id"]) not in known_courses],
        "ejercicios_obsoletos": [int(k) for k in installed if k not in known_exercises],
        "plan_formativo": plan,
    }


def telematics_answer(request, catalog, base, files):
    if product_of(request, catalog) is None:
        return {"return_code": "1", "return_message": "No hay plan formativo para este modelo de producto", "EXERCISES": {"COURSES": {"COURSE": []}}}
    courses = []
    for course in catalog["courses"]:
        exercises = []
        for e in course["exercises"]:
            exercise = {"EXERCISE_ID": str(e["id"]), "EXERCISE_NAME": e["name"], "EXERCISE_DESCRIPTION": e["description"],
                        "EXERCISE_TYPE": str(e["type"]), "EXERCISE_CALIFICATION": str(e["calification"]),
                        "EXERCISE_EFICIENCIA_POINTS": e["eficiencia"], "EXERCISE_SEGURIDAD_POINTS": e["seguridad"],
                        "PF_TYPE": e["pf_type"], "EXERCISE_TIMESTAMP": str(e["timestamp"])}
            if e["type"] == 1:
                exercise["EXERCISE_TMFILE"] = e.get("tmfile", "%s/files/tm/%d.zip" % (base, e["id"]))
                zip_path = os.path.join(files, "tm", "%d.zip" % e["id"])
                with open(zip_path, "rb") as f:
                    exercise["EXERCISE_TMFILE_HASH"] = hashlib.md5(f.read()).hexdigest()
            if "config" in e:
                exercise["EXERCISE_CONFIG"] = e["config"]
            if "infractions" in e:
                exercise["EXERCISE_INFRACTIONS"] = {"INFRACTION": e["infractions"]}
            exercises.append(exercise)
        courses.append({"COURSE_ID": str(course["id"]), "COURSE_NAME": course["name"],
                        "COURSE_DESCRIPTION": course["description"], "EXERCISE": exercises})
    return {"return_code": "0", "return_message": "OK", "EXERCISES": {"COURSES": {"COURSE": courses}}}


def make_handler(catalog_path, files, rate=0, length=True):
    class Handler(BaseHTTPRequestHandler):
        def send(self, code, body, kind="application/json", rate=0, length=True):
            self.send_response(code)
            self.send_header("Content-Type", kind)
            if length:
                self.send_header("Content-Length", str(len(body)))
            self.end_headers()
            step = rate // 10 or len(body) or 1
            for start in range(0, len(body), step):
                self.wfile.write(body[start:start + step])
                time.sleep(0.1 if rate else 0)

        def do_GET(self):
            path = os.path.normpath(os.path.join(files, self.path[len("/files/"):])) if self.path.startswith("/files/") else ""
            if path.startswith(os.path.abspath(files)) and os.path.isfile(path):
                with open(path, "rb") as f:
                    self.send(200, f.read(), "application/zip", rate, length)
            else:
                self.send(404, b"not found", "text/plain")

        def do_POST(self):
            answer = {"/sfm": sfm_answer, "/telematics": telematics_answer}.get(self.path)
            if answer is None:
                return self.send(404, b"not found", "text/plain")
            request = json.loads(self.rfile.read(int(self.headers.get("Content-Length", 0))) or b"{}")
            with open(catalog_path, encoding="utf-8") as f:
                catalog = json.load(f)
            base = "http://%s:%d" % self.server.server_address[:2]
            self.send(200, json.dumps(answer(request, catalog, base, files), ensure_ascii=False).encode("utf-8"))

        do_PUT = do_POST
    return Handler


if __name__ == "__main__":
    here = os.path.dirname(os.path.abspath(__file__))
    parser = argparse.ArgumentParser()
    parser.add_argument("--port", type=int, default=8765)
    parser.add_argument("--catalog", default=os.path.join(here, "catalog.json"))
    parser.add_argument("--files", default=os.path.join(tempfile.gettempdir(), "ixrorex-stub-files"))
    parser.add_argument("--launcher-build")
    parser.add_argument("--rate", type=int, default=0)
    parser.add_argument("--no-length", action="store_true")
    args = parser.parse_args()
    files = os.path.abspath(args.files)
    with open(args.catalog, encoding="utf-8") as f:
        write_files(json.load(f), files, args.launcher_build)
    server = ThreadingHTTPServer(("127.0.0.1", args.port), make_handler(os.path.abspath(args.catalog), files, args.rate, not args.no_length))
    print("stand-in SFM/Telematics on http://127.0.0.1:%d" % args.port, flush=True)
    server.serve_forever()

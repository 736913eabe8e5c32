/*
 * Prepares and launches the external VR program for one course, then imports the results it
 * writes. start checks its input and copies the course file and each given opponent file into the
 * terrain's folders under the Tacx directory. It collects the opponents, level file, route, wind
 * and window settings in a TacxRegData and writes them to the registry. It then runs
 * VR_Fortius.exe and blocks until it exits. Afterwards readNewRun inserts every .imf result file
 * written today into the database, and the course, whose path copyPilotroute may have moved, goes
 * to the main form's pilot route provider. The Database instance is fetched lazily into the shared
 * static field db.
 */
using System;
using System.Text;
using TacxCourseInfo.NET.TacxRegistry;
using TacxRunFile;
using System.Diagnostics;
using log4net;
using System.IO;
using TacxCourseInfo.NET.Properties;

namespace TacxCourseInfo.NET.HelperClass {
    /// <summary>
    /// Starten der VR-Software
    /// </summary>
    static class StartVR {
        /// <summary>
        /// Datenbank
        /// </summary>
        private static Database db;

        /// <summary>
        /// Erstellt die Registryeinstellungen und run die VR sowie einliesen der neuen Ergebnisdatei
        /// </summary>
        /// <param name="course">Strecke</param>
        /// <param name="tacxDir">Verzeichnis des Tacxprogramms</param>
        /// <param name="oppo0">Gegner 1</param>
        /// <param name="oppo0speed">Vorgabegeschwindigkeit 1</param>
        /// <param name="oppo1">Gegner 2</param>
        /// <param name="oppo1speed">Vorgabegeschwindigkeit 2</param>
        /// <param name="oppo2">Gegner 3</param>
        /// <param name="oppo2speed">Vorgabegeschwindigkeit 3</param>
        /// <param name="oppo3">Gegner 4</param>
        /// <param name="oppo3speed">Vorgabegeschwindigkeit 4</param>
        /// <param name="oppo4">Gegner 5</param>
        /// <param name="oppo4speed">Vorgabegeschwindigkeit 5</param>
        public static void start(Course course, string tacxDir, string oppo0=null, int oppo0speed =0, string oppo1=null, int oppo1speed =0, string oppo2=null, int oppo2speed=0, string oppo3=null, int oppo3speed = 0, string oppo4=null, int oppo4speed=0) {
            // A missing course ends the start before any file is copied or any registry value is
            // written.
            if(course == null) {
                log.Error("Start VR ohne Strecke");
                throw new ArgumentNullException();
            }
            else if(tacxDir == null || tacxDir == "" || course.getFile() == null || course.getFile() == "") {
                // This is reached for a missing or empty Tacx directory and also for a course with
                // a null or empty file name; both throw before anything is copied.
                log.Error("Start VR ohne Programmverzeichnis");
                throw new ArgumentNullException();
            }
            // The executable and its data are expected in the Imagic subfolder of the Tacx
            // directory.
            string programmPath = Path.Combine(tacxDir, "Imagic");

            // A missing executable is only logged: copying and registry writes still go ahead, and
            // the failed Process.Start is then logged by the catch further down.
            if(!System.IO.File.Exists(System.IO.Path.Combine(programmPath, "VR_Fortius.exe"))) {
                log.Error("VR_Fortius.exe im Verzeichnis " + programmPath + " nicht gefunden");
            }


            //Pilotroute kopieren falss nicht im richrigen Verzeichnis
            copyPilotroute(tacxDir, course);

            // The values are only collected here; nothing reaches the registry until the two
            // saveToRegestry calls further down.
            TacxRegData tr = new TacxRegData();


            // Counts the filled opponent slots. Slots are not packed: with only oppo0 and oppo2
            // given, the count is 2, slots 0 and 2 are set and slot 1 is cleared.
            int opponentCount = 0;
            //Eingabe gültig?
            if(oppo0 != string.Empty && oppo0 != null) {
                // Only the bare file name is stored; copyOpponent puts the file itself into the
                // terrain folder under Imagic/data/route, under that same name.
                tr.iMagic.setOppo0(Path.GetFileName(oppo0));
                tr.iMagic.setOppo0speed(oppo0speed);
                copyOpponent(tacxDir, course, oppo0);
                opponentCount++;
                log.Debug("Gegner 1: " + oppo0);
            }
            else {
                // An empty or null name writes an empty name and speed 0 for the slot, so every
                // slot gets an explicit value.
                tr.iMagic.setOppo0(string.Empty);
                tr.iMagic.setOppo0speed(0);
            }

            if(oppo1 != string.Empty && oppo1 != null) {
                tr.iMagic.setOppo1(Path.GetFileName(oppo1));
                tr.iMagic.setOppo1speed(oppo1speed);
                copyOpponent(tacxDir, course, oppo1);
                opponentCount++;
                log.Debug("Gegner 2: " + oppo1);
            }
            else {
                tr.iMagic.setOppo1(string.Empty);
                tr.iMagic.setOppo1speed(0);
            }

            if(oppo2 != string.Empty && oppo2 != null) {
                tr.iMagic.setOppo2(Path.GetFileName(oppo2));
                tr.iMagic.setOppo2speed(oppo2speed);
                copyOpponent(tacxDir, course, oppo2);
                opponentCount++;
                log.Debug("Gegner 3: " + oppo2);
            }
            else {
                tr.iMagic.setOppo2(string.Empty);
                tr.iMagic.setOppo2speed(0);
            }

            if(oppo3 != string.Empty && oppo3 != null) {
                tr.iMagic.setOppo3(Path.GetFileName(oppo3));
                tr.iMagic.setOppo3speed(oppo3speed);
                copyOpponent(tacxDir, course, oppo3);
                opponentCount++;
                log.Debug("Gegner 4: " + oppo3);
            }
            else {
                tr.iMagic.setOppo3(string.Empty);
                tr.iMagic.setOppo3speed(0);
            }

            if(oppo4 != string.Empty && oppo4 != null) {
                tr.iMagic.setOppo4(Path.GetFileName(oppo4));
                tr.iMagic.setOppo4speed(oppo4speed);
                copyOpponent(tacxDir, course, oppo4);
                opponentCount++;
                log.Debug("Gegner 5: " + oppo4);
            }
            else {
                tr.iMagic.setOppo4(string.Empty);
                tr.iMagic.setOppo4speed(0);
            }
            // Written after all five slots are handled, so it holds the final number of filled
            // slots, from 0 to 5.
            tr.iMagic.setOppocount(opponentCount);

            //Gebiet bestimmen
            string levelfile = "";
            // The terrain name is compared in lower case. A terrain unknown to findTerrainDir has
            // already thrown in copyPilotroute, before this point.
            switch(course.getTerrain().getName().ToLower()) {
                case "atlantis":
                    levelfile = "atlantis.xml";
                    break;
                case "callisto":
                    levelfile = "callisto.xml";
                    break;
                case "olympus":
                    levelfile = "olympus.xml";
                    break;
                // Two level files are not named after their terrain: "extreme mtb" uses
                // mountainbike.xml, and "demo mtb" drops the space.
                case "extreme mtb":
                    levelfile = "mountainbike.xml";
                    break;
                case "demo mtb":
                    levelfile = "demomtb.xml";
                    break;
                case "velodrom":
                case "velodrome":
                    levelfile = "velodrom.xml";
                    break;
            }

            // The value is empty if no case matched.
            tr.iMagic.setLevelfilename(levelfile);
            log.Debug("Gebiet: " + levelfile);
            // Only the file name is written as the route; copyPilotroute has already placed the
            // file in the terrain's pilotroute folder.
            tr.iMagic.setRoutefilename(course.getFile());
            log.Debug("Route: " + course.getFile());
            // The direction in degrees becomes a sector code 0..7 and the strength a level 0..3.
            // For example, a direction of -30 gives 7 and a strength of 24 gives 2.
            tr.iMagic.setWinddirection(TranslateWindDirection.vr(course.getWinddirection()));
            log.Debug("Windrichtung: " + TranslateWindDirection.vr(course.getWinddirection()));
            tr.iMagic.setWindstrength(TranslateWindStrength.vr(course.getWindstrength()));
            log.Debug("Windstärke: " + TranslateWindStrength.vr(course.getWindstrength()));


            // Same lazy fetch as in readNewRun, so whichever method runs first creates the shared
            // instance.
            if(db == null) {
                db = Database.getInstance();
            }

            // Convert.ToInt16 gives 0 for a missing property and throws on a non-numeric value and
            // on widths above 32767. This happens before anything is written to the registry.
            tr.screenSettings.setWinResWidth(Convert.ToInt16(db.getPropertie(guid, Database.Prop.WindowWidth)));
            tr.screenSettings.setWinResHeight(Convert.ToInt16(db.getPropertie(guid, Database.Prop.WindowHeight)));
            // Convert.ToBoolean gives false for a null property and throws on any text other than
            // true or false, again before the registry is written.
            tr.screenSettings.setWindowed(Convert.ToBoolean(db.getPropertie(guid, Database.Prop.StartInWindowmode)));

            // The raw property strings are logged, not the converted values.
            log.Debug("VR im Fenster starten: " + db.getPropertie(guid, Database.Prop.StartInWindowmode));
            log.Debug("VR im Fensterhöhe: " + db.getPropertie(guid, Database.Prop.WindowHeight));
            log.Debug("VR im Fensterbreite: " + db.getPropertie(guid, Database.Prop.WindowWidth));


            //Registry setzen
            tr.iMagic.saveToRegestry();
            // Both registry sections are written before the process starts, so the values are in
            // place when VR_Fortius.exe begins.
            tr.screenSettings.saveToRegestry();

            // Any error while starting or waiting is logged and swallowed. Results are still read
            // and the pilot route is still set afterwards.
            try {
                Process tacxProcess = new Process();
                tacxProcess.StartInfo.FileName = System.IO.Path.Combine(programmPath, "VR_Fortius.exe");
                // The working directory is the Imagic folder, the same folder that holds the
                // executable.
                tacxProcess.StartInfo.WorkingDirectory = programmPath;
                log.Debug("Starte Progamm: " + tacxProcess.StartInfo.FileName);
                tacxProcess.Start();
                // This blocks the calling thread until the VR program closes, so readNewRun only
                // runs once the program has finished.
                tacxProcess.WaitForExit();
                log.Debug("Programm wurde beendet mit Returncode " + tacxProcess.ExitCode);
                tacxProcess.Dispose();

            }
            catch(Exception ex) {
                log.Error("Fehler Starten VR-Software: ", ex);
            }

            //Neue Ergebnisse lesen
            readNewRun(course.getTerrain().getName().ToLower()); 

            //Pfad der Strecke auf die Pilotstrecke setzen damit neues Profil angezeigt wird
            Form_Main.getPilotrouteProvider().setPilotroute(course);
        }


        /// <summary>
        /// Einlesen der neusten Ergebnisdateien
        /// </summary>
        /// <param name="terrain">Gebiet</param>
        private static void readNewRun(string terrain) {
            // The same lazy database fetch as in start.
            if(db == null) {
                db = Database.getInstance();
            }

            // The base folder comes from the stored DirTacx property, not from the tacxDir
            // argument given to start.
            string dataPath = Path.Combine(db.getPropertie(guid, Database.Prop.DirTacx), "Imagic\\data\\route\\");


            // The switch takes the lower-cased terrain name from start. A name that matches no
            // case leaves dataPath at the route folder itself.
            switch(terrain) {
                case "atlantis":
                    dataPath = Path.Combine(dataPath, "atlantis");
                    break;
                case "callisto":
                    dataPath = Path.Combine(dataPath, "callisto");
                    break;
                case "olympus":
                    dataPath = Path.Combine(dataPath, "olympus");
                    break;
                case "extreme mtb":
                    dataPath = Path.Combine(dataPath, "extreme mtb");
                    break;
                case "demo mtb":
                    dataPath = Path.Combine(dataPath, "demo mtb");
                    break;
                case "velodrome":
                    dataPath = Path.Combine(dataPath, "velodrom");
                    break;
            }

            DirectoryInfo dir = new DirectoryInfo(dataPath);
            // A missing folder means nothing is read and nothing is reported.
            if(dir != null && dir.Exists) {
                // Only *.imf files directly in the folder are read; subfolders are not searched.
                FileInfo[] files = dir.GetFiles("*.imf");
                if(files != null) {
                    foreach(FileInfo file in files) {
                        DateTime lastWrite = file.LastWriteTime;
                        // Only the calendar day is compared: a run written just before midnight
                        // and read just after is skipped, and every file written earlier the same
                        // day passes.
                        if(lastWrite.Date == DateTime.Now.Date) {
                            FortiusRunFile rf = new FortiusRunFile();
                            FileStream fs = null;
                            BinaryReader br = null;
                            try {
                                log.Debug("Füge Ergbnis ein: " + file.FullName);
                                fs = System.IO.File.OpenRead(file.FullName);
                                // The reader decodes strings as UTF-16 little-endian, as
                                // readFromFile expects.
                                br = new BinaryReader(fs, System.Text.Encoding.Unicode);
                                rf.readFromFile(br);
                                rf.setPath(file.FullName);
                                // Each result file becomes a Run course in the database, carrying
                                // its full file path.
                                db.insertCourse(new Course (rf, Course.CourseType.Run));
    
                            }
                            catch(Exception ex) {
                                // A file that cannot be read or inserted is logged and skipped;
                                // the loop goes on with the next file.
                                log.Error(ex);
                            }
                            finally {
                                // Closing the reader also closes the stream; the extra Close on fs
                                // has no further effect.
                                if(br != null) {
                                    br.Close();
                                }
                                if(fs != null) {
                                    fs.Close();
                                }
                            }
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Kopiert die Piloroute in das Verzeichnis der Soft und setzt den Pfad auf das neue Verzeichnis
        /// </summary>
        /// <param name="taxDir">Tacxverzeichnis</param>
        /// <param name="course">Strecke</param>
        private static void copyPilotroute(string taxDir, Course course) {

            //Ziel-Verzeichnis
            string desDir = System.IO.Path.Combine(taxDir, "Imagic","data", "pilotroute");

            //Anhängige Gebiet
            desDir = findTerrainDir(course, desDir);

            //Wenn Pilotroutenverzeichnis schon stimmt kein kopieren notwendig
            if(course.getPath().StartsWith(desDir)) {
                // The course is already under the target folder, so its path stays unchanged and
                // nothing is copied.
                log.Debug("Pilotroute muss nicht kopiert werden");
                return;
            }

            //Kopieren
            if(!System.IO.Directory.Exists(desDir)) {
                try {
                    // CreateDirectory also creates any missing parent folders, such as
                    // Imagic/data/pilotroute itself.
                    DirectoryInfo dir = System.IO.Directory.CreateDirectory(desDir);
                    if(!dir.Exists) {
                        log.Error("Verzeichnis kann nicht angelegt werden: " + desDir);
                        // This exception is caught by the catch just below and wrapped again as an
                        // IOException.
                        throw new System.IO.IOException("Verzeichnis kann nicht angelegt werden: " + desDir);
                    }
                    log.Debug("Verzeichnis " + desDir + "wurde angelegt");
                }
                catch(Exception ex) {
                    log.Error("Verzeichnis kann nicht angelegt werden: " + desDir + " " + ex.ToString());
                    // The exception leaves start before any registry value is written or the
                    // program is launched.
                    throw new System.IO.IOException("Verzeichnis kann nicht angelegt werden: " + desDir + " " + ex.ToString());
                }
            }
            // The copy keeps the course's file name, so the route name written to the registry
            // matches it.
            string desFile = System.IO.Path.Combine(desDir, course.getFile());
            string sorFile = System.IO.Path.Combine(course.getPath(), course.getFile());

            // A file of the same name already in the target is kept as it is and not replaced,
            // even though Copy would allow overwriting.
            if(!System.IO.File.Exists(desFile)) {
                try {
                    System.IO.File.Copy(sorFile, desFile, true);
                    log.Debug("Pilotroute kopiert: " + sorFile + " nach " + desFile);
                }
                catch(System.IO.IOException ex) {
                    // As a folder that cannot be made, a failed copy ends the start.
                    log.Error("Fehler beim kopieren Pilotroute: " + ex.Message);
                    throw;
                }
            }
            // A failed copy has ended the start above, so the target folder holds the file that
            // later reads use.
            course.setPath(desDir);
        }

        /// <summary>
        /// Kopiert den Gegner in das Verzeichnis der Soft
        /// </summary>
        /// <param name="taxDir">Tacxverzeichnis</param>
        /// <param name="course">Strecke</param>
        /// <param name="path">Pfad des Gegner</param>
        private static void copyOpponent(string taxDir, Course course, string path) {

            //Ziel-Verzeichnis
            string desDir = System.IO.Path.Combine(taxDir, "Imagic","data", "route");

            //Anhängige Gebiet
            desDir = findTerrainDir(course, desDir);

            //Wenn Gegner schon im richtigen Verzeichnis kein kopieren notwendig
            if(path.StartsWith(desDir)) {
                // The opponent already lies under the terrain's route folder, so it is used in
                // place.
                log.Debug("Pilotroute muss nicht kopiert werden");
                return;
            }

            //Kopieren
            if(!System.IO.Directory.Exists(desDir)) {
                try {
                    DirectoryInfo dir = System.IO.Directory.CreateDirectory(desDir);
                    if(!dir.Exists) {
                        log.Error("Verzeichnis kann nicht angelegt werden: " + desDir);
                        throw new System.IO.IOException("Verzeichnis kann nicht angelegt werden: " + desDir);
                    }
                    log.Debug("Verzeichnis " + desDir + "wurde angelegt");
                }
                catch(Exception ex) {
                    log.Error("Verzeichnis kann nicht angelegt werden: " + desDir + " " + ex.ToString());
                    throw new System.IO.IOException("Verzeichnis kann nicht angelegt werden: " + desDir + " " + ex.ToString());
                }
            }
            // The copy keeps the opponent's file name, the same name start writes to the registry.
            string desFile = System.IO.Path.Combine(desDir, System.IO.Path.GetFileName(path));

            // As with the pilot route, an existing file of that name is kept and not replaced.
            if(!System.IO.File.Exists(desFile)) {
                try {
                    System.IO.File.Copy(path, desFile, true);
                    log.Debug("Pilotroute kopiert: " + path + " nach " + desFile);
                }
                catch(System.IO.IOException ex) {
                    // As a folder that cannot be made, a failed copy ends the start.
                    log.Error("Fehler beim kopieren Pilotroute: " + ex.Message);
                    throw;
                }
            }
        }

        /// <summary>
        /// Findet den Namen des Gebietsverzeichnisses
        /// </summary>
        /// <param name="course">Strecke</param>
        /// <param name="path">Pilotroutenverzeichnis</param>
        /// <returns>Pfad inklusive Gebietsverzeichnis</returns>
        private static string findTerrainDir(Course course, string path) {
            //Anhängige Gebiet
            string terrain = course.getTerrain().getName();

            // The name is matched in lower case, but the appended folder name is fixed per
            // terrain. For example, "Atlantis" appends "atlantis", while "extreme mtb" appends
            // "Extreme MTB".
            if("atlantis" == terrain.ToLower()) {
                path = Path.Combine(path, "atlantis");
            }
            else if("callisto" == terrain.ToLower()) {
                path = Path.Combine(path, "callisto");
            }
            else if("olympus" == terrain.ToLower()) {
                path = Path.Combine(path, "olympus");
            }
            else if("demo mtb" == terrain.ToLower()) {
                path = Path.Combine(path, "demo mtb");
            }
            else if("velodrome" == terrain.ToLower()) {
                path = Path.Combine(path, "Velodrom");
            }
            else if("extreme mtb" == terrain.ToLower()) {
                path = Path.Combine(path, "Extreme MTB");
            }
            else {
                log.Error("Unbekanntes Gebiet: " + terrain);
                // An unknown terrain throws here. copyPilotroute calls this method first, so start
                // ends before the registry is touched.
                throw new ArgumentOutOfRangeException("Unbekanntes Gebiet: " + terrain);
            }

            // The result is the given base path with the terrain folder appended.
            return path;
        }		
        /// <summary>
        /// logger
        /// </summary>
        private static readonly ILog log = LogManager.GetLogger(typeof(Program));
        /// <summary>
        /// GUID des Programms
        /// </summary>
        private static String guid = Program.getAssemblyGUID();
    }
}

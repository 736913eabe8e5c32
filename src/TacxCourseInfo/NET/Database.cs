/*
 * Stores cycling courses, which are either runs or routes, together with their terrains, riders,
 * teams and key/value settings in one SQLite file, all through a single static connection shared
 * by every instance. Callers get the object from getInstance, which opens the connection lazily.
 * createDB first asks exsits whether the course table is present; if not, it builds the tables,
 * two views and the default settings. Lookup methods resolve related rows by id or by uppercase
 * name and can insert missing ones, and insertCourse stores a course keyed by its hash. Almost
 * every query method logs and swallows its errors, returning null, an empty list, zero or false
 * instead. closeDB resets the shared connection and singleton references so the next getInstance
 * reopens the file; the check methods prune orphaned rows, and the DataTable methods read the
 * views and append computed columns.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using log4net;
using System.Data.SQLite;
using System.IO;
using System.Data;

namespace TacxCourseInfo.NET
{
    /* 
     * Singleton  
     * siehe http://www.c-sharpcorner.com/UploadFile/8911c4/singleton-pattern-in-C-Sharp-net/ */

    public class Database
    {
        /// <summary>
        /// Messages from this class are filed under the logger of Program, not under Database.
        /// </summary>
        protected static readonly ILog log = LogManager.GetLogger(typeof(Program));
              
        /// <summary>
        /// File name only, with no directory; getDbPath prefixes the configured data directory.
        /// openDB compares the full path with this value to detect that no directory is configured.
        /// </summary>
        protected static string dataSource = Application.ProductName + ".s3db"; 

        /// <summary>
        /// Shared by every Database object. Null means no connection is held; openDB creates one
        /// only while this is null, and closeDB closes it and sets it back to null.
        /// </summary>
        protected static SQLiteConnection connection = null;        
        /// <summary>
        /// Set lazily by the instance methods through getInstance, but not by getInstance itself.
        /// leaveInstance uses it to decide whether there is anything to close, and closeDB clears
        /// it together with NestedSingleton.singleton.
        /// </summary>
        protected static Database instance = null;
        /// <summary>
        /// At most one transaction is held at a time: beginTransaction fills this only while it is
        /// null, and endTransaction and rollback dispose it and reset it to null.
        /// </summary>
        protected static SQLiteTransaction transaction = null;

        /// <summary>
        /// Static copy of the assembly GUID; createDB reads the GUID again into a local of the same
        /// name when it seeds the settings.
        /// </summary>
        protected static string guid = Program.getAssemblyGUID();

        /* Beispiel Einsatz des CultureInfoProvider für Datumsausgaben:
         * DateTime.Now.ToString(cultureInfoProvider);
         * Beispiel Einsatz der CultureInfoProvider für Zahlen mit Dezimalstellen:
         * convert(double).ToString(cultureInfoProvider);
         * optional c.RootDir.ToString(cultureInfoProvider);*/
        protected static System.Globalization.CultureInfo cultureInfoProvider = System.Globalization.CultureInfo.InvariantCulture;

        /// <summary>
        /// Member names become column names through enum-to-string conversion, so "[" +
        /// FieldsTeam.id + "]" yields "[id]". The numbers follow the column order in CREATE TABLE,
        /// and renaming a member changes the SQL that every method here builds.
        /// </summary>
        private enum FieldsTeam
        {
            id = 0, name = 1, name_uppercase = 2
        }

        /// <summary>
        /// Column names and order of the rider table; team holds the id of a team row, and
        /// name_uppercase is what name lookups compare against.
        /// </summary>
        private enum FieldsRider
        {
            id = 0, team = 1, name = 2, name_uppercase = 3
        }

        /// <summary>
        /// Column names and order of the terrains table, with the same uppercase-name lookup scheme
        /// as teams and riders.
        /// </summary>
        private enum FieldsTerrain
        {
            id = 0, name = 1, name_uppercase = 2
        }

        /// <summary>
        /// Member names are the aliases that v_runs gives its columns. The DataTable helpers index
        /// rows by these names, for example row["winddirection"].
        /// </summary>
        public enum FieldsViewRun
        {
            hash = 0, terrain = 1, course = 2, dist = 3, duration = 4, file = 5, path = 6, date = 7, rider = 8, team = 9,
            avgWatt = 10, avgCadence = 11, avgSpeed = 12, windstrength = 13, winddirection = 14, remark = 15, sumDecrease = 16, sumIncrease = 17
        }

        /// <summary>
        /// Aliases of v_pilotroutes, numbered in the order that view selects them, 0 for hash
        /// through 16 for sumIncrease.
        /// </summary>
        public enum FieldsViewPilot
        {
            hash = 0, terrain = 1, course = 2, dist = 3, duration = 4, file = 5, path = 6, date = 7, avgWatt = 8,
            avgCadence = 9, avgSpeed = 10, windstrength = 11, winddirection = 12, remark = 13, course_uppercase = 14, sumDecrease = 15, sumIncrease = 16
        }

        public enum FieldsViewRunAdd
        {
            winDirectionText = 0, winStrengthText = 1
        }

        /// <summary>
        /// Names of the columns appended to the DataTables, used for both the route table and the
        /// results table. The numbers play no part in the code; the columns simply follow the
        /// view's columns in the order they are added.
        /// </summary>
        public enum FieldsViewPilotAdd
        {
            countRuns = 0, winDirectionText = 1, winStrengthText = 2
        }

        /// <summary>
        /// Each name is stored as part of a properties key of the form guid + ":" + name. createDB
        /// seeds DbVer through CheckDelCourse, eleven keys; StartInWindowmode, WindowHeight and
        /// WindowWidth have no row until setPropertie writes one, so getPropertie returns null for
        /// them until then.
        /// </summary>
        public enum Prop
        {
            DbVer, DirTacx, DirPilot, DirRun, OwnName, OwnTeam, 
            UpdateCheck, CheckNewRuns, CheckDelRuns, CheckNewCourse, CheckDelCourse, 
            StartInWindowmode, WindowHeight, WindowWidth
        }

        /// <summary>
        /// Used by clear. All empties the course, rider, team and terrains tables but keeps
        /// properties; Runs and Routes delete only course rows of one type.
        /// </summary>
        public enum ClearFlag
        {
            All, Runs, Routes
        }

        /// <summary>
        /// Column names and CREATE order of the course table. insertCourse lists every column
        /// except remark, which is nullable and so stays NULL on insert.
        /// </summary>
        private enum FieldsCourse
        {
            hash = 0,
            terrain = 1,
            name = 2,
            type = 3,
            distance = 4,
            duration = 5,
            file = 6,
            path = 7,
            date = 8,
            rider = 9,
            calibration = 10,
            avgWatt = 11,
            avgCadence = 12,
            avgSpeed = 13,
            finished = 14,
            windstrength = 15,
            winddirection = 16,
            name_uppercase = 17,
            remark = 18,
            sumDecrease = 19,
            sumIncrease = 20
        }        

        /* ----- START: geschachteltes Singleton -----
        * siehe http://csharpindepth.com/Articles/General/Singleton.aspx */
        private Database()
        {
            // Private, so instances come only from NestedSingleton and getInstance. Because openDB
            // skips its work while a connection exists, every instance shares the one static
            // connection.
            openDB();            
        }

        /// <summary>
        /// Its static constructor runs on the first access to NestedSingleton.singleton, which is
        /// the null check in getInstance. After closeDB sets singleton to null the static
        /// constructor does not run again, so getInstance's own null branch creates the
        /// replacement.
        /// </summary>
        private class NestedSingleton
        {
            internal static Database singleton = null;

            static NestedSingleton()
            {
                singleton = new Database();
                log.Debug("Neue DB Instanz erzeugt");
                // The constructor has already called openDB, so this second call returns without
                // doing anything once the connection field is set.
                singleton.openDB();
            }

            /// <summary>
            /// Replaces the singleton with a fresh instance, whose openDB reuses any existing
            /// static connection.
            /// </summary>
            private static void reload()
            {
                singleton = new Database();
                singleton.openDB();
            }
        }

        /// <summary>
        /// The first call triggers the static constructor, so the null branch is taken only after
        /// closeDB has cleared the singleton. The result is not stored in the instance field;
        /// callers do that themselves.
        /// </summary>
        public static Database getInstance()
        {
            if (NestedSingleton.singleton == null)
            {
                NestedSingleton.singleton = new Database();
            }
            return NestedSingleton.singleton;
        }
        /* geschachteltes Singleton ENDE */

        public static void leaveInstance()
        {
            // Acts only while the static instance field is set; closeDB then closes the connection
            // and clears instance and NestedSingleton.singleton.
            if (instance != null)
            {
                log.Debug("Schließe DB");
                Database.instance.closeDB();
                log.Debug("vernichte DB-Instanz");
            }
        }      

        /// <summary>
        /// Path.Combine joins the settings directory and the file name, so dataDir "D:\data" gives
        /// "D:\data\" plus the product name plus ".s3db". With an empty dataDir the result is the
        /// bare file name, which openDB treats as "no database".
        /// </summary>
        public static string getDbPath()
        {
            string dbPath = System.IO.Path.Combine(Properties.Settings.Default.dataDir, Database.dataSource);
            log.Debug("DB-Pfad: " + dbPath);
            return dbPath;
        }

        /// <summary>
        /// Reports whether the course table exists. As a side effect, a file without that table,
        /// such as one left by an interrupted import, or one the query cannot read, is closed and
        /// deleted so that createDB can build a fresh schema.
        /// </summary>
        public bool exsits()
        {
            log.Debug("Prüfe ob DB vorhanden");
            bool result = true;
            try
            {                           
                // Calling getInstance here makes sure openDB has run before Database.connection is
                // used below.
                if (instance == null)
                {
                    instance = Database.getInstance();
                }
                SQLiteCommand command = new SQLiteCommand(Database.connection);
                SQLiteDataReader reader = null;
                try
                {                    
                    // sqlite_master lists each schema object once, so the count is 1 when the
                    // course table exists and 0 otherwise; the loop reads that single row.
                    command.CommandText = "SELECT COUNT(type) FROM sqlite_master WHERE type='table' AND name='course';";
                    log.Debug("SQL Befehl: " + command.CommandText);
                    reader = command.ExecuteReader();
                    while (reader.Read())
                    {
                        Int16 rowCount = reader.GetInt16(0);
                        if (rowCount > 0)
                        {
                            result = true;
                        }
                        else
                        {
                            result = false;
                        }
                    }               
                }
                catch (Exception e)
                {
                    // A query that fails counts as "table missing", and that leads to the file
                    // being closed and deleted below.
                    log.Error("SQL Fehler:", e);
                    result = false;
                }
                finally
                {
                    if (reader != null)
                    {
                        reader.Dispose();
                        reader.Close();
                    }
                    if (command != null)
                    {
                        command.Dispose();
                    }
                }
            }
            catch (SQLiteException)
            {
                result = false;
            }
            if(result == false)
            {
                // closeDB runs first so the connection releases the file before File.Delete. It
                // also clears both singleton references, so the next getInstance, made by
                // createDB's first statement, opens a new empty file at the same path.
                closeDB();
                delete();
            }
            return result;
        }

        /// <summary>
        /// If exsits returns false it has already deleted the file. The first execDbCommandNoResult
        /// below reopens the path, and SQLite creates an empty file there because the connection
        /// string does not demand that the file exist.
        /// </summary>
        public void createDB()
        {
            /* Abbruch falls DB vorhanden */
            if (exsits())
            {
                return;
            }

            // Each statement goes through execDbCommandNoResult, which logs and swallows errors,
            // so a failing CREATE neither stops the later ones nor tells the caller. The tables
            // are created before the views that join them. Both views divide distance by 1000.0,
            // so a stored 12345 shows as dist 12.345, and they keep only rows with finished = 1
            // and the matching type. v_runs also inner-joins rider and team, so a run whose rider
            // or team row is missing does not appear in it.
            log.Debug("erzeuge Tabellen");

            /* Status:
             * - DB-Datei wurde angelegt durch abgebrochenen Import vorhanden, darin wurde aber die Tabellen noch nicht angelegt */

            /* RunFile */
            execDbCommandNoResult(
                "CREATE TABLE [course] ( " +
                "[" + FieldsCourse.hash + "] VARCHAR(16) NOT NULL PRIMARY KEY, " +
                "[" + FieldsCourse.terrain + "] INTEGER NOT NULL, " +
                "[" + FieldsCourse.name + "] VARCHAR(34) NOT NULL, " +
                "[" + FieldsCourse.type + "] INTEGER NOT NULL, " +
                "[" + FieldsCourse.distance + "] FLOAT NOT NULL, " +
                "[" + FieldsCourse.duration + "] TIME NOT NULL, " +
                "[" + FieldsCourse.file + "] TEXT NOT NULL, " +
                "[" + FieldsCourse.path + "] TEXT NOT NULL, " +
                "[" + FieldsCourse.date + "] DATETIME NOT NULL, " +
                "[" + FieldsCourse.rider + "] INTEGER NULL, " +
                "[" + FieldsCourse.calibration + "] FLOAT NULL, " +
                "[" + FieldsCourse.avgWatt + "] FLOAT NULL, " +
                "[" + FieldsCourse.avgCadence + "] FLOAT NULL, " +
                "[" + FieldsCourse.avgSpeed + "] FLOAT NULL, " +
                "[" + FieldsCourse.finished + "] INTEGER NULL, " +
                "[" + FieldsCourse.windstrength + "] INTEGER NULL, " +
                "[" + FieldsCourse.winddirection + "] INTEGER NULL, " +
                "[" + FieldsCourse.name_uppercase + "] VARCHAR(34) NOT NULL, " +
                "[" + FieldsCourse.remark + "] TEXT NULL, " +
                "[" + FieldsCourse.sumDecrease + "] INTEGER NULL, " +
                "[" + FieldsCourse.sumIncrease + "] INTEGER NULL" +
                ");"
            );

            /* Rider */
            execDbCommandNoResult(
                "CREATE TABLE [rider] ( " +
                "[" + FieldsRider.id + "] INTEGER NOT NULL PRIMARY KEY AUTOINCREMENT, " +
                "[" + FieldsRider.team + "] INTEGER NOT NULL, " +
                "[" + FieldsRider.name + "] VARCHAR(34) NOT NULL, " +
                "[" + FieldsRider.name_uppercase + "] VARCHAR(34) NOT NULL " +
                ");"
            );

            /* Team */
            execDbCommandNoResult(
                "CREATE TABLE [team] ( " +
                "[" + FieldsTeam.id + "] INTEGER NOT NULL PRIMARY KEY AUTOINCREMENT, " +
                "[" + FieldsTeam.name + "] VARCHAR(34) NOT NULL, " +
                "[" + FieldsTeam.name_uppercase + "] VARCHAR(34) NOT NULL " +
                ");"
            );

            /* Einstellungen */
            execDbCommandNoResult(
                "CREATE TABLE [properties] ( " +
                "[key] VARCHAR(60) UNIQUE NOT NULL PRIMARY KEY, " + 
                "[value] TEXT NULL " +
                ");"
            );

            /* Terrains */
            execDbCommandNoResult(
                "CREATE TABLE [terrains] ( " +
                "[" + FieldsTerrain.id + "] INTEGER NOT NULL PRIMARY KEY AUTOINCREMENT, " +
                "[" + FieldsTerrain.name + "] VARCHAR(34) NULL, " +
                "[" + FieldsTerrain.name_uppercase + "] VARCHAR(34) NOT NULL " +
                ");"
            );

            /* View PilotRoutes */
            execDbCommandNoResult(
                "CREATE VIEW [v_pilotroutes] AS " +
                "SELECT course." + FieldsCourse.hash + " AS " + FieldsViewPilot.hash + ", terrains." + FieldsTerrain.name +
                " AS " + FieldsViewPilot.terrain + ", course." + FieldsCourse.name + " AS " + FieldsViewPilot.course + ", course." + FieldsCourse.distance +
                " / 1000.0 AS " + FieldsViewPilot.dist + ", course." + FieldsCourse.duration + " AS " + FieldsViewPilot.duration + ", course." + FieldsCourse.file +
                " AS " + FieldsViewPilot.file + ", course." + FieldsCourse.path + " AS " + FieldsViewPilot.path + ", course." + FieldsCourse.date + " AS " + FieldsViewPilot.date +
                ", course." + FieldsCourse.avgWatt + " AS " + FieldsViewPilot.avgWatt + ", course." + FieldsCourse.avgCadence + " As " + FieldsViewPilot.avgCadence +
                ", course." + FieldsCourse.avgSpeed + " AS " + FieldsViewPilot.avgSpeed + ", course." + FieldsCourse.windstrength + " AS " + FieldsViewPilot.windstrength +
                ", course." + FieldsCourse.winddirection + " AS " + FieldsViewPilot.winddirection + ", course." + FieldsCourse.remark + " AS " + FieldsViewPilot.remark +
                ", course." + FieldsCourse.name_uppercase + " AS " + FieldsViewPilot.course_uppercase + ", course." + FieldsCourse.sumDecrease + " AS " + FieldsViewPilot.sumDecrease +
                ", course." + FieldsCourse.sumIncrease + " AS " + FieldsViewPilot.sumIncrease +

                " FROM course INNER JOIN terrains ON course." + FieldsCourse.terrain + " = terrains." + FieldsTerrain.id + " WHERE course." + FieldsCourse.type + " = '" +
                (int)Course.CourseType.Route + "' AND course." + FieldsCourse.finished + " = '1';"
            );

            /* View Results */
            execDbCommandNoResult(
                "CREATE VIEW [v_runs] AS " +
                "SELECT course." + FieldsCourse.hash + " AS " + FieldsViewRun.hash + ", terrains." + FieldsTerrain.name + " AS " + FieldsViewRun.terrain +
                ", course." + FieldsCourse.name + " AS " + FieldsViewRun.course + ", course." + FieldsCourse.distance + " / 1000.0 AS " + FieldsViewRun.dist + 
                ", course." + FieldsCourse.duration + " AS " + FieldsViewRun.duration + ", course." + FieldsCourse.file + " AS " + FieldsViewRun.file + ", course." + FieldsCourse.path +
                " AS " + FieldsViewRun.path + ", course." + FieldsCourse.date + " AS " + FieldsViewRun.date + 
                ", rider." + FieldsRider.name + " AS " + FieldsViewRun.rider + ", team." + FieldsTeam.name + " AS " + FieldsViewRun.team +
                ", course." + FieldsCourse.avgWatt + " AS " + FieldsViewRun.avgWatt + ", course." + FieldsCourse.avgCadence + " As " + FieldsViewRun.avgCadence +
                ", course." + FieldsCourse.avgSpeed + " AS " + FieldsViewRun.avgSpeed + ", course." + FieldsCourse.windstrength + " AS " + FieldsViewRun.windstrength +
                ", course." + FieldsCourse.winddirection + " AS " + FieldsViewRun.winddirection + ", course." + FieldsCourse.remark + 
                " AS " + FieldsViewRun.remark + 
                " FROM course " + 
                "INNER JOIN terrains ON course."+FieldsCourse.terrain+" = terrains."+FieldsTerrain.id+" " +
                "INNER JOIN rider ON course." + FieldsCourse.rider + " = rider." + FieldsRider.id + " " +
                "INNER JOIN team ON rider." + FieldsRider.team + " = team." + FieldsTeam.id + " " +
                "WHERE course." + FieldsCourse.type + " = '" + (int)Course.CourseType.Run + "' AND course." + FieldsCourse.finished + " = '1';"
            );

            /* Tabelleneinstellungen (wichtige Werte) */
            log.Debug("Befülle Tabelle mit Einstellungen");
            // Settings keys are prefixed with this GUID, for example GUID + ":DirTacx", matching
            // what getPropertie builds.
            string guid = Program.getAssemblyGUID();
            // Records the schema version in the properties table next to the user settings.
            setPropertie(guid, Prop.DbVer, "1.1");            
            setPropertie(guid, Prop.DirTacx, "C:\\Programme\\Tacx");
            setPropertie(guid, Prop.DirPilot, "");
            setPropertie(guid, Prop.DirRun, "");
            setPropertie(guid, Prop.OwnName, "");
            setPropertie(guid, Prop.OwnTeam, "");
            // Flags are stored as the text "true"; readers receive strings from getPropertie and
            // have to parse them themselves.
            setPropertie(guid, Prop.UpdateCheck, "true");
            setPropertie(guid, Prop.CheckNewRuns, "true");
            setPropertie(guid, Prop.CheckDelRuns, "true");
            setPropertie(guid, Prop.CheckNewCourse, "true");
            setPropertie(guid, Prop.CheckDelCourse, "true");
            log.Debug("Datenbank erfolgreich angelegt");                      
        }

        /// <summary>
        /// The key is guid + ":" + key name; with guid "abc" and Prop.OwnName that gives
        /// "abc:OwnName". key is the primary key, so INSERT OR REPLACE overwrites an existing row
        /// instead of adding a second one.
        /// </summary>
        public void setPropertie(string guid, Prop key, string value)
        {
            string keyComp = guid + ":" + key.ToString();
            // A null value is stored as an empty string, so a key written through this method
            // never holds SQL NULL.
            execDbCommandNoResult("INSERT OR REPLACE INTO properties (key, value) VALUES (@key, @value);",
                new SQLiteParameter[] { new SQLiteParameter("@key", keyComp), new SQLiteParameter("@value", value ?? "") });
        }

        /// <summary>
        /// Returns null when no row has the key or when the query fails, so null means both "never
        /// set" and "error". String concatenation turns prop into its name, the same form
        /// setPropertie writes.
        /// </summary>
        public string getPropertie(string guid, Prop prop)
        {
            if (instance == null)
            {
                instance = Database.getInstance();
            }
            string keyComp = guid + ":" + prop;
            string result = null;
            SQLiteCommand command = new SQLiteCommand(Database.connection);
            SQLiteDataReader reader = null;
            try
            {
                command.CommandText = "SELECT value FROM properties WHERE key = @key;";
                command.Parameters.AddWithValue("@key", keyComp);
                log.Debug("SQL Befehl: " + command.CommandText);
                reader = command.ExecuteReader();           
                while (reader.Read())
                {
                    // key is unique, so at most one row comes back. A NULL value would arrive as
                    // DBNull, whose ToString is an empty string.
                    result = reader.GetValue(0).ToString();
                }
            }
            catch (Exception e)
            {
                log.Error("SQL Fehler:", e);
            }
            finally
            {
                if (reader != null)
                {
                    reader.Dispose();
                    reader.Close();
                }
                if (command != null)
                {
                    command.Dispose();
                }
            }
            return result;
        }

        public void execDbCommandNoResult(string com)
        {
            execDbCommandNoResult(com, null);
        }

        /// <summary>
        /// Runs one statement that returns no rows on the shared connection. Errors are logged
        /// together with the statement text and not rethrown, so callers cannot tell success from
        /// failure. Parameters are attached only when an array is given.
        /// </summary>
        private void execDbCommandNoResult(string com, SQLiteParameter[] parameters)
        {
            if (Database.instance == null)
            {
                Database.instance = Database.getInstance();
            }
            SQLiteCommand command = new SQLiteCommand(Database.connection);
            try
            {               
                command.CommandText = com;
                if (parameters != null)
                {
                    command.Parameters.AddRange(parameters);
                }
                log.Debug("SQL Befehl: " + command.CommandText);
                command.ExecuteNonQuery();
            }
            catch(Exception e)
            {
                log.Error("SQL Fehler: " + com, e);
            }
            finally
            {
                if (command != null)
                {
                    command.Dispose();
                }
            }
        }

        private void openDB()
        {
            // An empty data directory makes getDbPath return just the file name, and then no
            // connection is opened and Database.connection stays null.
            if (getDbPath() == dataSource)
            {
                /* Abbruch falls keine DB verwendet werden soll */
                return;
            }
            // Only the first call opens a connection; every later Database object reuses it until
            // closeDB clears the field.
            if (Database.connection == null)
            {
                if (log.IsDebugEnabled)
                {
                    try
                    {
                        log.Debug("öffne DB: " + getDbPath());
                    }
                    catch (Exception)
                    {
                    }
                }                
                try
                {
                    // If Open throws, the error is logged and Database.connection keeps the
                    // unopened object, so later openDB calls skip this branch until closeDB resets
                    // the field.
                    Database.connection = new SQLiteConnection();
                    Database.connection.ConnectionString = "Data Source=" + getDbPath();
                    Database.connection.Open();
                }
                catch (SQLiteException e)
                {
                    log.Error("Keine Verbindung zur DB möglich: ", e);
                }
            }
        }

        /// <summary>
        /// Unlike the query methods, this catches nothing: an exception from File.Delete reaches
        /// the caller. File.Delete does not throw when the file is already gone.
        /// </summary>
        public static void delete()
        {
            log.Info("Datenbank wird gelöscht");
            leaveInstance();
            // leaveInstance closes the connection only when the instance field is set; when exsits
            // calls this method it has already run closeDB itself.
            File.Delete(getDbPath());           
        }

        /// <summary>
        /// Closes and disposes the shared connection if there is one, then clears both singleton
        /// references even when the close failed. The next getInstance therefore builds a new
        /// Database and opens the file again.
        /// </summary>
        public void closeDB()
        {
            log.Debug("schließe Datenbank");
            if (Database.connection != null)
            {
                try
                {
                    Database.connection.Close();
                    Database.connection.Dispose();
                    Database.connection = null;
                }
                catch (SQLiteException e)
                {
                    log.Error("DB-Vedrbindung konnte nicht geschlossen werden: ", e);
                }
            }
            instance = null;
            NestedSingleton.singleton = null;
        }

        /// <summary>
        /// All deletes course rows first, then rider, team and terrains, leaving the schema and
        /// properties intact. Runs and Routes delete only course rows of that type; riders and
        /// teams left without courses stay until the check methods remove them.
        /// </summary>
        public void clear(ClearFlag flag)
        {
            log.Debug("Lösche DB- Inhalt:" + flag.ToString());
            switch (flag)
            {
                case ClearFlag.All:
                    execDbCommandNoResult("DELETE FROM course;");
                    execDbCommandNoResult("DELETE FROM rider;");
                    execDbCommandNoResult("DELETE FROM team;");
                    execDbCommandNoResult("DELETE FROM terrains;");
                    break;
                case ClearFlag.Routes:
                    // The type is written as the integer value of the enum, the same form
                    // insertCourse stores.
                    execDbCommandNoResult("DELETE FROM course WHERE " + FieldsCourse.type + " = " + (int)Course.CourseType.Route + ";");
                    break;
                case ClearFlag.Runs:
                    execDbCommandNoResult("DELETE FROM course WHERE " + FieldsCourse.type + " = " + (int)Course.CourseType.Run + ";");
                    break;
                default:
                    break;
            }
        }

        /* ----------- Terrain ------------- */

        public Terrain getTerrain(String name, bool createIfNew)
        {
            // Matching is done on the uppercased name, so "alps" and "Alps" both find a row stored
            // with name_uppercase "ALPS" and return the stored spelling. The result is null when
            // nothing matches and createIfNew is false, or when any step throws; a null name
            // throws inside the try and so also gives null.
            log.Debug("Lese Terrain mit Namen " + name);
            if (instance == null)
            {
                instance = Database.getInstance();
            }
            Terrain result = null;
            SQLiteCommand command = new SQLiteCommand(Database.connection);
            SQLiteDataReader reader = null;
            try
            {
                command.CommandText = "SELECT * FROM terrains WHERE " + FieldsTerrain.name_uppercase + " = @name;";
                command.Parameters.AddWithValue("@name", name.ToUpper());
                log.Debug("SQL Befehl: " + command.CommandText);
                reader = command.ExecuteReader(); 
                reader.Read();
                // HasRows is true as soon as the query returns any row; the Read above has
                // positioned the reader on the first one.
                if (reader.HasRows)
                {
                    result = new Terrain(
                        reader.GetInt16(getOrdinal(reader, FieldsTerrain.id.ToString())),
                        reader.GetString(getOrdinal(reader, FieldsTerrain.name.ToString()))
                    );
                }
                else if (createIfNew)
                {
                    // insertTerrain chooses the id as the current maximum plus one, and the new
                    // object carries the caller's spelling of the name.
                    result = new Terrain(insertTerrain(name), name);
                }
            }
            catch (Exception e)
            {
                log.Error("SQL Fehler:", e);
            }
            finally
            {
                if (reader != null)
                {
                    reader.Dispose();
                    reader.Close();
                }
                if (command != null)
                {
                    command.Dispose();
                }
            }
            return result;
        }

        /// <summary>
        /// The Rider is built with its Team loaded through getTeam(int); if that team row no longer
        /// exists, the Rider's team is null. The result is null when no rider has the id or the
        /// query fails.
        /// </summary>
        public Rider getRider(int id)
        {
            log.Debug("Lese Fahrer zur ID " + id);
            if (instance == null)
            {
                instance = Database.getInstance();
            }
            Rider result = null;
            SQLiteCommand command = new SQLiteCommand(Database.connection);
            SQLiteDataReader reader = null;
            try
            {
                command.CommandText = "SELECT * FROM rider WHERE " + FieldsRider.id + " = '" + id + "';";
                log.Debug("SQL Befehl: " + command.CommandText);
                reader = command.ExecuteReader();
                reader.Read();
                if (reader.HasRows)
                {
                    result = new Rider(
                        reader.GetInt16(getOrdinal(reader, FieldsRider.id.ToString())),
                        reader.GetString(getOrdinal(reader, FieldsRider.name.ToString())),
                        this.getTeam(reader.GetInt16(getOrdinal(reader, FieldsRider.team.ToString())))
                    );
                }
            }
            catch (Exception e)
            {
                log.Error("SQL Fehler:", e);
            }
            finally
            {
                if (reader != null)
                {
                    reader.Dispose();
                    reader.Close();
                }
                if (command != null)
                {
                    command.Dispose();
                }
            }
            return result;
        }

        /// <summary>
        /// Returns null when no team has this id or when the query fails.
        /// </summary>
        public Team getTeam(int id)
        {
            log.Debug("Lese Team zur ID " + id);
            if (instance == null)
            {
                instance = Database.getInstance();
            }
            Team result = null;
            SQLiteCommand command = new SQLiteCommand(Database.connection);
            SQLiteDataReader reader = null;
            try
            {
                command.CommandText = "SELECT * FROM team WHERE " + FieldsTeam.id + "  = '" + id + "';";
                log.Debug("SQL Befehl: " + command.CommandText);
                reader = command.ExecuteReader();
                reader.Read();
                if (reader.HasRows)
                {
                    result = new Team(
                        reader.GetInt16(getOrdinal(reader, FieldsTeam.id.ToString())),
                        reader.GetString(getOrdinal(reader, FieldsTeam.name.ToString()))
                    );
                }
            }
            catch (Exception e)
            {
                log.Error("SQL Fehler:", e);
            }
            finally
            {
                if (reader != null)
                {
                    reader.Dispose();
                    reader.Close();
                }
                if (command != null)
                {
                    command.Dispose();
                }
            }
            return result;
        }

        /// <summary>
        /// Returns the display names in whatever order SQLite delivers them, since there is no
        /// ORDER BY. An empty table and a failed query both give an empty list.
        /// </summary>
        public List<String> getTerrains()
        {
            if (instance == null)
            {
                instance = Database.getInstance();
            }
            List<String> result = new List<String>();
            SQLiteCommand command = new SQLiteCommand(Database.connection);
            SQLiteDataReader reader = null;
            try
            {
                command.CommandText = "SELECT " + FieldsTerrain.name + " FROM terrains;";
                log.Debug("SQL Befehl: " + command.CommandText);
                reader = command.ExecuteReader();
                while (reader.Read())
                {
                    result.Add(reader.GetString(getOrdinal(reader, FieldsTerrain.name.ToString())));
                }
            }
            catch (Exception e)
            {
                log.Error("SQL Fehler:", e);
            }
            finally
            {
                if (reader != null)
                {
                    reader.Dispose();
                    reader.Close();
                }
                if (command != null)
                {
                    command.Dispose();
                }
            }
            return result;
        }

        /// <summary>
        /// Same mapping as the name lookup, but by id and without inserting; null when no row
        /// matches.
        /// </summary>
        public Terrain getTerrain(int id)
        {
            log.Debug("Lese Terrain zur ID " + id);
            if (instance == null)
            {
                instance = Database.getInstance();
            }
            Terrain result = null;
            SQLiteCommand command = new SQLiteCommand(Database.connection);
            SQLiteDataReader reader = null;
            try
            {
                command.CommandText = "SELECT * FROM terrains WHERE " + FieldsTerrain.id + " = '" + id + "';";
                log.Debug("SQL Befehl: " + command.CommandText);
                reader = command.ExecuteReader();
                reader.Read();
                if (reader.HasRows)
                {
                    result = new Terrain(
                        reader.GetInt16(getOrdinal(reader, FieldsTerrain.id.ToString())),
                        reader.GetString(getOrdinal(reader, FieldsTerrain.name.ToString()))
                    );
                }
            }
            catch (Exception e)
            {
                log.Error("SQL Fehler:", e);
            }
            finally
            {
                if (reader != null)
                {
                    reader.Dispose();
                    reader.Close();
                }
                if (command != null)
                {
                    command.Dispose();
                }
            }
            return result;
        }

        /// <summary>
        /// Chooses the id itself rather than leaving it to AUTOINCREMENT: MAX(id) + 1, so ids 1, 2
        /// and 5 give 6, and an empty table, where MAX is NULL, gives 1. The id is written into the
        /// INSERT explicitly.
        /// </summary>
        private int insertTerrain(String name)
        {
            if (instance == null)
            {
                instance = Database.getInstance();
            }
            int id = 0;
            SQLiteCommand command = new SQLiteCommand(Database.connection);
            SQLiteDataReader reader = null;
            try
            {
                /* Neue ID für Terrane ermitteln */
                command.CommandText = "SELECT MAX(" + FieldsTerrain.id + ") FROM terrains;";
                log.Debug("SQL Befehl: " + command.CommandText);
                reader = command.ExecuteReader();
                reader.Read();
                if (reader.HasRows)
                {
                    if (reader.IsDBNull(0))
                    {
                        id = 0;
                    }
                    else
                    {
                        id = reader.GetInt16(0);
                    }
                }
                else
                {
                    log.Error("Nächste ID für Terrain kann nicht ermittelt werden.");
                }
                // Runs even when no row came back, so the id falls back to 1.
                ++id;
                // The reader has to be closed before the same command object is executed again for
                // the INSERT.
                reader.Close();
                reader.Dispose();

                /* Ergebnis in DB speichern */
                command.CommandText =
                    "INSERT INTO terrains (" + FieldsTerrain.id + ", " + FieldsTerrain.name + ", " +
                        FieldsTerrain.name_uppercase + ") VALUES ('" + id + "', @name, @nameUpper);";
                command.Parameters.AddWithValue("@name", name);
                command.Parameters.AddWithValue("@nameUpper", name.ToUpper());
                log.Debug("SQL Befehl: " + command.CommandText);
                command.ExecuteNonQuery();
            }
            catch (Exception e)
            {
                log.Error("SQL Fehler:", e);
            }
            finally
            {
                if (reader != null)
                {
                    reader.Dispose();
                    reader.Close();
                }
                if (command != null)
                {
                    command.Dispose();
                }
            }
            return id;
        }

        /* ------------ Rider -------------- */

        public Rider getRider(String team, String name, bool createIfNew)
        {
            // The team is resolved first, by name and created if allowed, and the rider is then
            // matched by team id plus uppercased name. The same rider name under two teams is
            // therefore two riders.
            log.Debug("Lese Fahrer zu " + team + " / " + name);
            if (instance == null)
            {
                instance = Database.getInstance();
            }
            Rider result = null;
            SQLiteCommand command = new SQLiteCommand(Database.connection);
            SQLiteDataReader reader = null;
            try
            {
                // If the team is not found and createIfNew is false, teamObj is null, the getId
                // call below throws, the error is logged, and the method returns null.
                Team teamObj = getTeam(team, createIfNew);                
                command.CommandText = "SELECT * FROM rider WHERE " + FieldsRider.team + "= '" + teamObj.getId() + "' AND " +
                    FieldsRider.name_uppercase + " = @name;";
                command.Parameters.AddWithValue("@name", name.ToUpper());
                log.Debug("SQL Befehl: " + command.CommandText);
                reader = command.ExecuteReader(); 
                reader.Read();
                if (reader.HasRows)
                {
                    result = new Rider(
                        reader.GetInt16(getOrdinal(reader, FieldsRider.id.ToString())), 
                        reader.GetString(getOrdinal(reader, FieldsRider.name.ToString())),
                        teamObj
                    );
                }
                else if (createIfNew)
                {
                    result = new Rider(insertRider(teamObj, name), name, teamObj);
                }
            }
            catch (Exception e)
            {
                log.Error("SQL Fehler:", e);
            }
            finally
            {
                if (reader != null)
                {
                    reader.Dispose();
                    reader.Close();
                }
                if (command != null)
                {
                    command.Dispose();
                }
            }
            return result;
        }

        /// <summary>
        /// Same id scheme as insertTerrain: highest rider id plus one, or 1 for an empty table,
        /// with the team id written into the row.
        /// </summary>
        private int insertRider(Team team, String name)
        {
            if (instance == null)
            {
                instance = Database.getInstance();
            }
            int id = 0;
            SQLiteCommand command = new SQLiteCommand(Database.connection);
            SQLiteDataReader reader = null;
            try
            {
                /* Neue ID für Rider ermitteln */
                command.CommandText = "SELECT MAX(" + FieldsRider.id + ") FROM rider;";
                log.Debug("SQL Befehl: " + command.CommandText);
                reader = command.ExecuteReader();                
                reader.Read();
                if (reader.HasRows)
                {
                    if (reader.IsDBNull(0))
                    {
                        id = 0;
                    }
                    else
                    {
                        id = reader.GetInt16(0);
                    }
                }
                else
                {
                    log.Error("Nächste ID für Rider kann nicht ermittelt werden.");
                }
                reader.Close();
                reader.Dispose();
                ++id;
                
                /* Ergebnis in DB speichern */
                command.CommandText =
                    "INSERT INTO rider (" + FieldsRider.id + ", " + FieldsRider.team + ", " + FieldsRider.name + ", " +
                        FieldsRider.name_uppercase + ") VALUES ('" + id + "', '" + team.getId() + "', @name, @nameUpper);";
                command.Parameters.AddWithValue("@name", name);
                command.Parameters.AddWithValue("@nameUpper", name.ToUpper());
                log.Debug("SQL Befehl: " + command.CommandText);
                command.ExecuteNonQuery();
            }
            catch (Exception e)
            {
                log.Error("SQL Fehler:", e);
            }
            finally
            {
                if (reader != null)
                {
                    reader.Dispose();
                    reader.Close();
                }
                if (command != null)
                {
                    command.Dispose();
                }
            }
            return id;
        }

        /// <summary>
        /// Translates a negative ordinal into an ArgumentOutOfRangeException that names the column.
        /// The callers pass enum member names, which match the column names because the schema was
        /// built from those names.
        /// </summary>
        private int getOrdinal(System.Data.SQLite.SQLiteDataReader reader, string field)
        {
            int ord = reader.GetOrdinal(field);
            if (ord < 0)
            {
                throw new ArgumentOutOfRangeException("Spalte unbekannt: " + field);
            }
            return ord;
        }

        /// <summary>
        /// Case-insensitive lookup by uppercased name, inserting a new team when none matches and
        /// createIfNew is true; null otherwise or on error.
        /// </summary>
        private Team getTeam(String name, bool createIfNew)
        {
            log.Debug("Lese Team mit Name " + name);
            if (instance == null)
            {
                instance = Database.getInstance();
            }
            Team result = null;
            SQLiteCommand command = new SQLiteCommand(Database.connection);
            SQLiteDataReader reader = null;
            try
            {
                command.CommandText = "SELECT * FROM team WHERE " + FieldsTeam.name_uppercase +
                    " = @name;";
                command.Parameters.AddWithValue("@name", name.ToUpper());
                log.Debug("SQL Befehl: " + command.CommandText);
                reader = command.ExecuteReader();
                reader.Read();
                if (reader.HasRows)
                {
                    result = new Team(
                        reader.GetInt16(getOrdinal(reader, FieldsTeam.id.ToString())), 
                        reader.GetString(getOrdinal(reader, FieldsTeam.name.ToString()))
                    );                    
                }
                else if (createIfNew)
                {
                    result = new Team(insertTeam(name), name);                    
                }
            }
            catch (Exception e)
            {
                log.Error("SQL Fehler:", e);
            }
            finally
            {
                if (reader != null)
                {
                    reader.Dispose();
                    reader.Close();
                }
                if (command != null)
                {
                    command.Dispose();
                }
            }
            return result;
        }

        /// <summary>
        /// Same id scheme as insertTerrain and insertRider: the highest team id plus one, or 1 when
        /// the table is empty.
        /// </summary>
        private int insertTeam(String name)
        {
            if (instance == null)
            {
                instance = Database.getInstance();
            }
            int id = 0;
            SQLiteCommand command = new SQLiteCommand(Database.connection);
            SQLiteDataReader reader = null;
            try
            {
                /* Neue ID für Team ermitteln */
                command.CommandText = "SELECT MAX(" + FieldsTeam.id + ") FROM team;";
                log.Debug("SQL Befehl: " + command.CommandText);
                reader = command.ExecuteReader();
                reader.Read();
                if (reader.HasRows)
                {
                    if (reader.IsDBNull(0))
                    {
                        id = 0;
                    }
                    else
                    {
                        id = reader.GetInt16(0);
                    }
                }
                else
                {
                    log.Error("Nächste ID für Team kann nicht ermittelt werden.");
                }
                reader.Close();
                reader.Dispose();
                ++id;                

                /* Ergebnis in DB speichern */
                command.CommandText =
                    "INSERT INTO team (" + FieldsTeam.id + ", " + FieldsTeam.name + ", " + FieldsTeam.name_uppercase + ") VALUES " +
                        "('" + id + "', @name, @nameUpper);";
                command.Parameters.AddWithValue("@name", name);
                command.Parameters.AddWithValue("@nameUpper", name.ToUpper());
                log.Debug("SQL Befehl: " + command.CommandText);
                command.ExecuteNonQuery();
            }
            catch (Exception e)
            {
                log.Error("SQL Fehler:", e);
            }
            finally
            {
                if (reader != null)
                {
                    reader.Dispose();
                    reader.Close();
                }
                if (command != null)
                {
                    command.Dispose();
                }
            }
            return id;
        }

        /* Transaktion */
        public void beginTransaction()
        {
            // Does nothing while no connection exists or while a transaction is already open, so
            // nested begin calls are ignored and the first endTransaction commits all the work
            // done since the outer begin.
            if ((Database.connection != null) && (Database.transaction == null))
            {
                log.Debug("Starte eine Transaktion");
                Database.transaction = Database.connection.BeginTransaction();
            }
        }

        public void endTransaction()
        {
            // A no-op when no transaction is open. An exception from Commit is not caught here and
            // reaches the caller.
            if (Database.transaction != null)
            {
                log.Debug("Beende eine Transaktion mit Commit");
                Database.transaction.Commit();
                Database.transaction.Dispose();
                Database.transaction = null;
            }
        }

        public void rollback()
        {
            // Discards everything done since beginTransaction and clears the field so a new
            // transaction can start.
            if (Database.transaction != null)
            {
                log.Debug("Führere ein Rollback durch");
                Database.transaction.Rollback();
                Database.transaction.Dispose();
                Database.transaction = null;
            }
        }

        /* ---------- Statisik ------------- */

        public DbStat getDbStat()
        {            
            // Runs five separate COUNT queries. Runs and routes both live in course and are told
            // apart by the type column; each failing count contributes 0.
            log.Debug("Ermittle Datenbankstatistik");
            int runs = this.selectCount("course", FieldsCourse.type + " = '" + (int)Course.CourseType.Run + "'");
            int routes = this.selectCount("course", FieldsCourse.type + " = '" + (int)Course.CourseType.Route + "'");
            int team = this.selectCount("team", null);
            int rider = this.selectCount("rider", null);
            int terrains = this.selectCount("terrains", null);
            return new DbStat(runs, routes, team, rider, terrains);
        }

        private int selectCount(string table, string condition)
        {
            if (instance == null)
            {
                instance = Database.getInstance();
            }
            SQLiteCommand command = new SQLiteCommand(Database.connection);
            SQLiteDataReader reader = null;
            // With no condition the SQL is just "SELECT COUNT (*) FROM team"; with a condition,
            // WHERE, the condition and a semicolon are appended. Any failure gives 0.
            String sql = "SELECT COUNT (*) FROM " + table;
            if (condition != null)
            {
                sql += " WHERE " + condition + ";";
            }
            int count = 0;
            try
            {
                command.CommandText = sql;
                log.Debug("SQL Befehl: " + command.CommandText);
                reader = command.ExecuteReader();
                reader.Read(); 
                if (reader.HasRows)
                {
                    if (reader.IsDBNull(0))
                    {
                        count = 0;
                    }
                    else
                    {
                        count = reader.GetInt16(0);
                    }
                }
                else
                {
                    log.Error("Anzahl Datensätze in Tabelle " + table + " konnte nicht ermittelt werden.");
                }
            }
            catch (Exception e)
            {
                log.Error("SQL Fehler:", e);
            }
            finally
            {
                if (reader != null)
                {
                    reader.Dispose();
                    reader.Close();
                }
                if (command != null)
                {
                    command.Dispose();
                }
            }
            return count;
        }

        /* ---------- Strecke/ Ergebnis ------------ */

        public Boolean insertCourse(Course course)
        {
            // Returns true both when the row is inserted and when a course with the same hash
            // already exists, and false only when an exception occurs. A null terrain or rider on
            // the course throws inside the try and so gives false.
            log.Debug("Füge Strecke ein: " + course.getName());
            if (instance == null)
            {
                instance = Database.getInstance();
            }
            SQLiteCommand command = new SQLiteCommand(Database.connection);
            try
            {              
                // Stored as 1 or 0; the views select only rows where finished is 1.
                Int16 finished = (course.isFinished()) ? (Int16)1 : (Int16)0;
                // The hash is the primary key, so a course seen before is skipped rather than
                // updated.
                if (courseExists(course.getHash()))
                {
                    log.Debug("Strecke bereits vorhanden: " + course.getTerrain() + ", " + course.getName());
                }
                else
                {
                    // Numbers are formatted with the invariant culture, so a distance of
                    // 12345.6789 becomes "12345.679" with F3, and calibration keeps two decimals.
                    // Duration seconds are rounded half away from zero: 3725.5 gives 3726, written
                    // by TimeSpan as "01:02:06". The date uses the sortable "yyyy-MM-dd HH:mm:ss"
                    // form.
                    command.CommandText =
                        "INSERT INTO course (" + FieldsCourse.hash + ", " 
                            + FieldsCourse.terrain + ", "  + FieldsCourse.name + ", " + FieldsCourse.type + ", " 
                            + FieldsCourse.distance + ", " + FieldsCourse.duration + ", " + FieldsCourse.file + ", " + FieldsCourse.path
                            + ", " + FieldsCourse.date + ", " + FieldsCourse.rider + ", " + FieldsCourse.calibration + ", " 
                            + FieldsCourse.avgWatt + ", " + FieldsCourse.avgCadence + ", " + FieldsCourse.avgSpeed + ", " 
                            + FieldsCourse.finished + ", " + FieldsCourse.windstrength + ", " + FieldsCourse.winddirection + ", "
                            + FieldsCourse.name_uppercase + ", " + FieldsCourse.sumDecrease + ", " + FieldsCourse.sumIncrease + ") VALUES (" 
                            + "@hash, '" + course.getTerrain().getId() + "', @name, '" + (int)course.getType() + "', '" 
                            + string.Format(cultureInfoProvider, "{0:F3}", course.getDistance()) + "', '" 
                            + TimeSpan.FromSeconds(Math.Round(course.getDuration(), MidpointRounding.AwayFromZero)).ToString() + "', " 
                            + "@file, @path, '" 
                            + course.getDate().ToString("yyyy-MM-dd HH:mm:ss") + "', '" + course.getRider().getId() + "', '" 
                            + string.Format(cultureInfoProvider, "{0:F2}", course.getCalibartion()) + "', '" 
                            + string.Format(cultureInfoProvider, "{0:F3}", course.getAvgWatt()) + "', '" 
                            + string.Format(cultureInfoProvider, "{0:F3}", course.getAvgCadence()) + "', '" 
                            + string.Format(cultureInfoProvider, "{0:F3}", course.getAvgSpeed()) + "', '" 
                            + finished + "', '" + course.getWindstrength() + "', '" + course.getWinddirection() + "', " 
                            + "@nameUpper, '" + course.getSumDecrease() + "', '" + course.getSumIncrease() + "');";
                    // Text fields go in as parameters; the uppercased name feeds the
                    // case-insensitive course_uppercase column of v_pilotroutes.
                    command.Parameters.AddWithValue("@hash", course.getHash());
                    command.Parameters.AddWithValue("@name", course.getName());
                    command.Parameters.AddWithValue("@file", course.getFile());
                    command.Parameters.AddWithValue("@path", course.getPath());
                    command.Parameters.AddWithValue("@nameUpper", course.getName().ToUpper());
                    log.Debug("SQL Befehl: " + command.CommandText);
                    command.ExecuteNonQuery();
                }
            }
            catch (Exception e)
            {
                log.Error("SQL Fehler:", e);
                return false;
            }
            finally
            {
                if (command != null)
                {
                    command.Dispose();
                }
            }
            return true;
        }

        private Boolean courseExists(String hash)
        {
            if (instance == null)
            {
                instance = Database.getInstance();
            }
            SQLiteCommand command = new SQLiteCommand(Database.connection);
            SQLiteDataReader reader = null;
            Boolean exists = false;
            try
            {
                command.CommandText = "SELECT * FROM course WHERE " + FieldsCourse.hash + " = @hash;";
                command.Parameters.AddWithValue("@hash", hash);
                log.Debug("SQL Befehl: " + command.CommandText);
                reader = command.ExecuteReader();
                // HasRows answers the question without reading a row; on error the result stays
                // false.
                exists = reader.HasRows;
            }
            catch (Exception e)
            {
                log.Error("SQL Fehler:", e);
            }
            finally
            {
                if (reader != null)
                {
                    reader.Dispose();
                    reader.Close();
                }
                if (command != null)
                {
                    command.Dispose();
                }
            }
            return exists;
        }

        /// <summary>
        /// Unlike v_runs, getCourse does not filter on finished, so unfinished runs are included
        /// too.
        /// </summary>
        public List<Course> getRuns()
        {
            log.Debug("Lese Ergebnisse");
            return getCourse((int)Course.CourseType.Run);
        }

        public List<Course> getPilotRoutes()
        {
            log.Debug("Lese Pilotroutes");
            return getCourse((int)Course.CourseType.Route);
        }

        /// <summary>
        /// Reads every course of one type, finished or not. For each row getTerrain and getRider
        /// run their own queries, and getRider also queries the team, while this reader is still
        /// open. An exception on any row, such as a NULL in a column read with GetFloat or
        /// GetInt16, ends the loop, and the list then holds only the courses read before it.
        /// </summary>
        private List<Course> getCourse(int type)
        {
            if (instance == null)
            {
                instance = Database.getInstance();
            }
            List<Course> result = new List<Course>();
            SQLiteCommand command = new SQLiteCommand(Database.connection);
            SQLiteDataReader reader = null;
            try
            {
                command.CommandText = "SELECT * FROM course WHERE " + FieldsCourse.type + " = '" + type + "';";
                log.Debug("SQL Befehl: " + command.CommandText);
                reader = command.ExecuteReader();
                while (reader.Read())
                {
                    // Turns the stored duration text back into seconds: "01:02:06" gives 6 + 2 ×
                    // 60 + 1 × 3600 = 3726.
                    TimeSpan dur = TimeSpan.Parse(reader.GetString(getOrdinal(reader, FieldsCourse.duration.ToString())));
                    double iDur = dur.Seconds + dur.Minutes * 60 + dur.Hours * 3600;
                    Boolean finished;
                    if (reader.GetInt16(getOrdinal(reader, FieldsCourse.finished.ToString())) == 1)
                    {
                        finished = true;
                    }
                    else
                    {
                        finished = false;
                    }                    
                    // Terrain and rider are loaded by id, so either one can be null when its row
                    // has been deleted.
                    Course course = new Course(
                        reader.GetString(getOrdinal(reader, FieldsCourse.hash.ToString())),
                        this.getTerrain(reader.GetInt16(getOrdinal(reader, FieldsCourse.terrain.ToString()))),
                        iDur, DateTime.Parse(reader.GetString(getOrdinal(reader, FieldsCourse.date.ToString()))),
                        this.getRider(reader.GetInt16(getOrdinal(reader, FieldsCourse.rider.ToString()))),
                        reader.GetString(getOrdinal(reader, FieldsCourse.name.ToString())),
                        reader.GetString(getOrdinal(reader, FieldsCourse.file.ToString())), 
                        reader.GetString(getOrdinal(reader, FieldsCourse.path.ToString())),
                        (Course.CourseType)reader.GetInt16(getOrdinal(reader, FieldsCourse.type.ToString())),
                        reader.GetInt16(getOrdinal(reader, FieldsCourse.windstrength.ToString())),
                        reader.GetInt16(getOrdinal(reader, FieldsCourse.winddirection.ToString())),
                        reader.GetDouble(getOrdinal(reader, FieldsCourse.distance.ToString())), 
                        reader.GetFloat(getOrdinal(reader, FieldsCourse.calibration.ToString())),
                        reader.GetFloat(getOrdinal(reader, FieldsCourse.avgWatt.ToString())),
                        reader.GetFloat(getOrdinal(reader, FieldsCourse.avgCadence.ToString())),
                        reader.GetFloat(getOrdinal(reader, FieldsCourse.avgSpeed.ToString())),
                        finished,
                        reader.GetInt16(getOrdinal(reader, FieldsCourse.sumDecrease.ToString())),
                        reader.GetInt16(getOrdinal(reader, FieldsCourse.sumIncrease.ToString()))
                    );
                    result.Add(course);
                }
            }
            catch (Exception e)
            {
                log.Error("SQL Fehler:", e);
            }
            finally
            {
                if (reader != null)
                {
                    reader.Dispose();
                    reader.Close();
                }
                if (command != null)
                {
                    command.Dispose();
                }
            }
            return result;
        }

        /// <summary>
        /// Same row mapping as getCourse(int), for the single row with this hash; null when none
        /// exists or reading fails.
        /// </summary>
        public Course getCourse(string hash)
        {
            if (instance == null)
            {
                instance = Database.getInstance();
            }
            SQLiteCommand command = new SQLiteCommand(Database.connection);
            SQLiteDataReader reader = null;
            Course course = null;
            try
            {
                command.CommandText = "SELECT * FROM course WHERE " + FieldsCourse.hash + " = @hash;";
                command.Parameters.AddWithValue("@hash", hash);
                log.Debug("SQL Befehl: " + command.CommandText);
                reader = command.ExecuteReader();
                while (reader.Read())
                {
                    TimeSpan dur = TimeSpan.Parse(reader.GetString(getOrdinal(reader, FieldsCourse.duration.ToString())));
                    double iDur = dur.Seconds + dur.Minutes * 60 + dur.Hours * 3600;
                    Boolean finished;
                    if (reader.GetInt16(getOrdinal(reader, FieldsCourse.finished.ToString())) == 1)
                    {
                        finished = true;
                    }
                    else
                    {
                        finished = false;
                    }                    
                    course = new Course(
                        reader.GetString(getOrdinal(reader, FieldsCourse.hash.ToString())),
                        this.getTerrain(reader.GetInt16(getOrdinal(reader, FieldsCourse.terrain.ToString()))),
                        iDur, DateTime.Parse(reader.GetString(getOrdinal(reader, FieldsCourse.date.ToString()))),
                        this.getRider(reader.GetInt16(getOrdinal(reader, FieldsCourse.rider.ToString()))),
                        reader.GetString(getOrdinal(reader, FieldsCourse.name.ToString())),
                        reader.GetString(getOrdinal(reader, FieldsCourse.file.ToString())), 
                        reader.GetString(getOrdinal(reader, FieldsCourse.path.ToString())),
                        (Course.CourseType)reader.GetInt16(getOrdinal(reader, FieldsCourse.type.ToString())),
                        reader.GetInt16(getOrdinal(reader, FieldsCourse.windstrength.ToString())),
                        reader.GetInt16(getOrdinal(reader, FieldsCourse.winddirection.ToString())),
                        reader.GetDouble(getOrdinal(reader, FieldsCourse.distance.ToString())), 
                        reader.GetFloat(getOrdinal(reader, FieldsCourse.calibration.ToString())),
                        reader.GetFloat(getOrdinal(reader, FieldsCourse.avgWatt.ToString())),
                        reader.GetFloat(getOrdinal(reader, FieldsCourse.avgCadence.ToString())),
                        reader.GetFloat(getOrdinal(reader, FieldsCourse.avgSpeed.ToString())),
                        finished,
                        reader.GetInt16(getOrdinal(reader, FieldsCourse.sumDecrease.ToString())),
                        reader.GetInt16(getOrdinal(reader, FieldsCourse.sumIncrease.ToString()))
                    );
                }
            }
            catch (Exception e)
            {
                log.Error("SQL Fehler:", e);
            }
            finally
            {
                if (reader != null)
                {
                    reader.Dispose();
                    reader.Close();
                }
                if (command != null)
                {
                    command.Dispose();
                }
            }
            return course;
        }        

        /// <summary>
        /// Only the course row is removed. Its rider and team stay until the check methods remove
        /// orphans; its terrain stays.
        /// </summary>
        public void deleteCourse(Course course)
        {
            // The hash is passed as a parameter; when no row has that hash, nothing happens.
            log.Debug("Lösche Strecke " + course.getName());
            string sql = "DELETE FROM course" +
                " WHERE " + FieldsCourse.hash + " = @hash;";
            execDbCommandNoResult(sql, new SQLiteParameter[] { new SQLiteParameter("@hash", course.getHash()) });
        }       

        /* --------- Team ----------- */

        private List<Team> getTeams()
        {
            // Loads every team; checkTeamWithoutRider uses it.
            if (instance == null)
            {
                instance = Database.getInstance();
            }
            List<Team> result = new List<Team>();
            SQLiteCommand command = new SQLiteCommand(Database.connection);
            SQLiteDataReader reader = null;
            try
            {
                command.CommandText = "SELECT * FROM team;";
                log.Debug("SQL Befehl: " + command.CommandText);
                reader = command.ExecuteReader();
                while (reader.Read())
                {
                    Team team = new Team(
                        reader.GetInt16(getOrdinal(reader, FieldsTeam.id.ToString())),
                        reader.GetString(getOrdinal(reader, FieldsTeam.name.ToString()))
                    );
                    result.Add(team);
                }
            }
            catch (Exception e)
            {
                log.Error("SQL Fehler:", e);
            }
            finally
            {
                if (reader != null)
                {
                    reader.Dispose();
                    reader.Close();
                }
                if (command != null)
                {
                    command.Dispose();
                }
            }
            return result;
        }

        /// <summary>
        /// Loads all teams first and then runs one COUNT query per team. A team with no rider rows
        /// is deleted, so calling this after checkRiderWithoutCourse also removes teams emptied by
        /// that method.
        /// </summary>
        public void checkTeamWithoutRider()
        {
            log.Info("Prüfe Teams ohne Fahrer");
            List<Team> teams = getTeams();
            foreach (Team team in teams)
            {
                SQLiteCommand command = new SQLiteCommand(Database.connection);
                SQLiteDataReader reader = null;
                try
                {
                    command.CommandText = "SELECT COUNT(*) FROM rider WHERE " +
                        FieldsRider.team + " = '" + team.getId() + "';";
                    log.Debug("SQL Befehl: " + command.CommandText);
                    reader = command.ExecuteReader();
                    reader.Read();                    
                    Boolean flag = false;
                    if (reader.HasRows)
                    {
                        if (reader.GetInt16(0) > 0)
                        {
                            flag = true;
                        }
                    }
                    // A failed count leaves flag false, which means the team is deleted.
                    if (!flag)
                    {
                        deleteTeam(team);
                    }
                }
                catch (Exception e)
                {
                    log.Error("SQL Fehler:", e);
                }
                finally
                {
                    if (reader != null)
                    {
                        reader.Dispose();
                        reader.Close();
                    }
                    if (command != null)
                    {
                        command.Dispose();
                    }
                }
            }
        }

        /// <summary>
        /// Riders that point at this team keep the id; checkRiderWithoutTeam later moves them to
        /// the default team.
        /// </summary>
        public void deleteTeam(Team team)
        {
            log.Debug("Lösche Team " + team.getName());
            string sql = "DELETE FROM team" +
                " WHERE " + FieldsTeam.id + " = '" + team.getId() + "';";
            execDbCommandNoResult(sql);
        }

        /// <summary>
        /// Deletes every rider that no course row references, counting runs and routes alike, with
        /// one COUNT query per rider.
        /// </summary>
        public void checkRiderWithoutCourse()
        {
            log.Info("Prüfe Fahrer ohne Strecke");
            List<Rider> riders = getRiders();
            foreach (Rider rider in riders)
            {
                SQLiteCommand command = new SQLiteCommand(Database.connection);
                SQLiteDataReader reader = null;
                try
                {
                    command.CommandText = "SELECT COUNT(*) FROM course WHERE " +
                        FieldsCourse.rider + " = '" + rider.getId() + "';";
                    log.Debug("SQL Befehl: " + command.CommandText);
                    reader = command.ExecuteReader();
                    reader.Read();                    
                    Boolean flag = false;
                    if (reader.HasRows)
                    {
                        if (reader.GetInt16(0) > 0)
                        {
                            flag = true;
                        }
                    }
                    if (!flag)
                    {
                        deleteRider(rider);
                    }
                }
                catch (Exception e)
                {
                    log.Error("SQL Fehler:", e);
                }
                finally
                {
                    if (reader != null)
                    {
                        reader.Dispose();
                        reader.Close();
                    }
                    if (command != null)
                    {
                        command.Dispose();
                    }
                }
            }
        }

        /// <summary>
        /// Deletes the courses, runs and routes alike, whose rider row no longer exists.
        /// </summary>
        public void checkCourseWithoutRider()
        {
            log.Info("Prüfe Strecken ohne Fahrer");
            // A course whose rider is NULL survives while the rider table has rows, because NULL
            // NOT IN a non-empty list is not true.
            execDbCommandNoResult("DELETE FROM course WHERE " + FieldsCourse.rider + " NOT IN (SELECT " + FieldsRider.id + " FROM rider);");
        }

        /// <summary>
        /// Course rows of this rider remain until checkCourseWithoutRider removes them.
        /// </summary>
        public void deleteRider(Rider rider)
        {
            log.Debug("Lösche Fahrer " + rider.getName());
            string sql = "DELETE FROM rider" +
                " WHERE " + FieldsRider.id + " = \"" + rider.getId() + "\";";
            execDbCommandNoResult(sql);
        }

        /// <summary>
        /// Each rider is built with its team loaded by id, which is null when that team row is
        /// gone.
        /// </summary>
        private List<Rider> getRiders()
        {
            if (instance == null)
            {
                instance = Database.getInstance();
            }
            List<Rider> result = new List<Rider>();
            SQLiteCommand command = new SQLiteCommand(Database.connection);
            SQLiteDataReader reader = null;
            try
            {
                command.CommandText = "SELECT * FROM rider;";
                log.Debug("SQL Befehl: " + command.CommandText);
                reader = command.ExecuteReader();
                while (reader.Read())
                {
                    Rider rider = new Rider(
                        reader.GetInt16(getOrdinal(reader, FieldsRider.id.ToString())),
                        reader.GetString(getOrdinal(reader, FieldsRider.name.ToString())),
                        this.getTeam(reader.GetInt16(getOrdinal(reader, FieldsRider.team.ToString())))
                    );
                    result.Add(rider);
                }
            }
            catch (Exception e)
            {
                log.Error("SQL Fehler:", e);
            }
            finally
            {
                if (reader != null)
                {
                    reader.Dispose();
                    reader.Close();
                }
                if (command != null)
                {
                    command.Dispose();
                }
            }
            return result;
        }        

        /// <summary>
        /// A rider whose team is null, as getRiders returns it for a missing team row, or whose
        /// team id no longer exists is moved to a team with a fixed default name. That team is
        /// created when needed and the rider row is rewritten.
        /// </summary>
        public void checkRiderWithoutTeam()
        {
            log.Info("Prüfe Fahrer ohne Team");
            List<Rider> riders = getRiders();
            foreach (Rider rider in riders)
            {
                SQLiteCommand command = new SQLiteCommand(Database.connection);
                SQLiteDataReader reader = null;
                try
                {
                    Boolean teamExists = false;
                    // A null team skips the query and leaves teamExists false.
                    if (rider.getTeam() != null)
                    {
                        command.CommandText = "SELECT COUNT(*) FROM team WHERE " + FieldsTeam.id +
                            " = \"" + rider.getTeam().getId() + "\";";
                        log.Debug("SQL Befehl: " + command.CommandText);
                        reader = command.ExecuteReader();
                        reader.Read();                        
                        if (reader.HasRows)
                        {
                            if (reader.GetInt16(0) > 0)
                            {
                                teamExists = true;
                            }
                        }
                    }
                    if (!teamExists)
                    {
                        // Looked up by name with createIfNew true, so every rider reassigned here
                        // ends up on the same single team row.
                        Team defTeam = getTeam("Tacx", true);
                        rider.setTeam(defTeam);
                        updaeRider(rider);
                    }
                }
                catch (Exception e)
                {
                    log.Error("SQL Fehler:", e);
                }
                finally
                {
                    if (reader != null)
                    {
                        reader.Dispose();
                        reader.Close();
                    }
                    if (command != null)
                    {
                        command.Dispose();
                    }
                }
            }
        }

        /// <summary>
        /// Rewrites team, name and uppercase name of the rider row with the rider's id. A null team
        /// on the rider throws inside the try, and that error is only logged.
        /// </summary>
        public void updaeRider(Rider rider)
        {
            if (instance == null)
            {
                instance = Database.getInstance();
            }
            SQLiteCommand command = new SQLiteCommand(Database.connection);
            try
            {
                // name and name_uppercase are rewritten together so that the case-insensitive
                // lookups still find the rider.
                command.CommandText = "UPDATE rider SET " +
                    FieldsRider.team + " = \"" + rider.getTeam().getId() + "\", " +
                    FieldsRider.name + " = @name, " +
                    FieldsRider.name_uppercase + " = @nameUpper " +
                    "WHERE " + FieldsRider.id + " = \"" + rider.getId() + "\";";
                command.Parameters.AddWithValue("@name", rider.getName());
                command.Parameters.AddWithValue("@nameUpper", rider.getName().ToUpper());
                log.Debug("SQL Befehl: " + command.CommandText);
                command.ExecuteNonQuery();
            }
            catch (Exception e)
            {
                log.Error("SQL Fehler:", e);
            }
            finally
            {
                if (command != null)
                {
                    command.Dispose();
                }
            }
        }

        /* Datentabelle für Streckenansicht */

        public DataTable getPilotRoutesDataTable()
        {
            if (instance == null)
            {
                instance = Database.getInstance();
            }
            // v_pilotroutes already limits the rows to finished routes and gives distance in km.
            String sql = "SELECT * FROM v_pilotroutes;";
            SQLiteCommand cmd = new SQLiteCommand(sql, Database.connection);
            SQLiteDataAdapter da = new SQLiteDataAdapter(cmd);
            DataSet ds = new DataSet();
            // An empty table stands in when the fill fails, so the columns below can still be added.
            DataTable dt = new DataTable();
            try
            {
                da.Fill(ds);
                dt = ds.Tables[0];
            }
            catch (Exception e)
            {
                log.Error(e);
            }
            da.Dispose();
            cmd.Dispose();
            // The columns are appended in this order: wind strength text, wind direction text, run
            // count.
            addColumnWindStrength(dt);
            addColumnWindDirection(dt);
            addColumnRuns(dt);
            return dt;
        }

        public DataTable getResultsDataTable(Terrain terrain, string name)
        {
            if (instance == null)
            {
                instance = Database.getInstance();
            }
            // Terrain and course names are compared with =, which is case-sensitive here; no
            // uppercase column is used.
            String sql = "SELECT * FROM v_runs WHERE " + FieldsViewRun.terrain + " = @terrain AND " +
                FieldsViewRun.course + " = @course;";
            SQLiteCommand cmd = new SQLiteCommand(sql, Database.connection);
            // terrain is read before the try block, so a null terrain throws to the caller instead
            // of being logged.
            cmd.Parameters.AddWithValue("@terrain", terrain.getName());
            cmd.Parameters.AddWithValue("@course", name);
            SQLiteDataAdapter da = new SQLiteDataAdapter(cmd);
            DataSet ds = new DataSet();
            // An empty table stands in when the fill fails, so the columns below can still be added.
            DataTable dt = new DataTable();
            try
            {
                da.Fill(ds);
                dt = ds.Tables[0];
            }
            catch (Exception e)
            {
                log.Error(e);
            }
            da.Dispose();
            cmd.Dispose();
            addColumnWindStrength(dt);
            addColumnWindDirection(dt);            
            return dt;
        }        

        /// <summary>
        /// For each route row this counts the runs with the same terrain name and course name.
        /// Unlike v_runs it does not check finished, so unfinished runs are counted too. A failed
        /// query leaves that row's cell as DBNull.
        /// </summary>
        private void addColumnRuns(DataTable dt)
        {
            string columnName = Enum.GetName(typeof(FieldsViewPilotAdd), FieldsViewPilotAdd.countRuns);
            dt.Columns.Add(columnName, typeof(int));
            if (instance == null)
            {
                instance = Database.getInstance();
            }
            foreach (DataRow row in dt.Rows)
            {
                SQLiteCommand command = new SQLiteCommand(Database.connection);
                SQLiteDataReader reader = null; 
                try
                {
                    // The terrain id comes from a subquery on the exact terrain name, as it
                    // appears in the view's terrain column.
                    command.CommandText = "SELECT COUNT(*) FROM course WHERE " + FieldsCourse.terrain +
                        " = (SELECT " + FieldsTerrain.id + " FROM terrains WHERE " + FieldsTerrain.name + " = @terrain) AND " +
                        FieldsCourse.name + " = @course AND " + 
                        FieldsCourse.type + " = \"" + (int)Course.CourseType.Run + "\";";
                    command.Parameters.AddWithValue("@terrain", row[Enum.GetName(typeof(FieldsViewPilot), FieldsViewPilot.terrain)]);
                    command.Parameters.AddWithValue("@course", row[Enum.GetName(typeof(FieldsViewPilot), FieldsViewPilot.course)]);
                    log.Debug("SQL Befehl: " + command.CommandText);
                    reader = command.ExecuteReader();
                    while (reader.Read())
                    {
                        // COUNT always returns exactly one row, so the loop stores that value and
                        // stops.
                        row[columnName] = reader.GetInt16(0);
                        break;
                    }
                }
                catch (Exception e)
                {
                    log.Error("SQL Fehler:", e);
                }
                finally
                {
                    if (reader != null)
                    {
                        reader.Dispose();
                        reader.Close();
                    }
                    if (command != null)
                    {
                        command.Dispose();
                    }
                }
            }
        }

        /// <summary>
        /// Reads the winddirection column by its name, which is the same alias in both views, so
        /// this works for routes and for results.
        /// </summary>
        private void addColumnWindDirection(DataTable dataTable)
        {
            string columnName = Enum.GetName(typeof(FieldsViewPilotAdd), FieldsViewPilotAdd.winDirectionText);
            dataTable.Columns.Add(columnName, typeof(string));
            foreach (DataRow row in dataTable.Rows)
            {
                // A DBNull becomes the empty string, which Convert.ToInt16 rejects with an
                // exception that nothing here catches.
                row[columnName] = HelperClass.TranslateWindDirection.text(Convert.ToInt16(row[Enum.GetName(typeof(FieldsViewRun), FieldsViewRun.winddirection)].ToString()));
            }
        }

        /// <summary>
        /// Adds a text column whose value for each row comes from
        /// HelperClass.TranslateWindStrength.text, called with the windstrength column as a string;
        /// the alias is the same in both views.
        /// </summary>
        private void addColumnWindStrength(DataTable dataTable)
        {
            string columnName = Enum.GetName(typeof(FieldsViewPilotAdd), FieldsViewPilotAdd.winStrengthText);
            dataTable.Columns.Add(columnName, typeof(string));
            foreach (DataRow row in dataTable.Rows)
            {
                // A DBNull arrives here as the empty string, since the value is converted with
                // ToString before the call.
                row[columnName] = HelperClass.TranslateWindStrength.text(row[Enum.GetName(typeof(FieldsViewRun), FieldsViewRun.windstrength)].ToString());
            }
        }
    }
}

/*
 * Builds lists of .imf course files by scanning two directory trees per course kind: a fixed
 * subfolder under the configured Tacx directory and a separately configured user directory.
 * Directory settings come from the Database singleton, fetched on first use and kept in a static
 * field, and are looked up under the assembly GUID. Each file found becomes an ImfList tagged with
 * a course type. Runs also appends all pilot routes retagged as runs. A missing directory is
 * logged at debug level and skipped; other I/O errors propagate to the caller.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

namespace TacxCourseInfo.NET.HelperClass
{
    static class GetFileslist
    {
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(typeof(Program));
	    private static Database db;
        private static string guid = Program.getAssemblyGUID();

        public static List<ImfList> PilotRoutes()
        {
            if (db == null)
            {
                db = Database.getInstance();
            }
            String tacxDir = Path.Combine(db.getPropertie(guid, TacxCourseInfo.NET.Database.Prop.DirTacx), @"Imagic\data\pilotroute\");
            String pilotDir = db.getPropertie(guid, TacxCourseInfo.NET.Database.Prop.DirPilot);
            List<ImfList> list = new List<ImfList>();


            if (tacxDir != "")
            {
                try
                {
                    // AllDirectories includes subfolders; there is no deduplication, so a file
                    // reachable from both configured trees is listed twice.
                    String[] files = Directory.GetFiles(tacxDir, "*.imf", SearchOption.AllDirectories);
                    foreach (String f in files)
                    {
                        list.Add(new ImfList(f, Course.CourseType.Route));
                    }
                }
                catch (DirectoryNotFoundException)
                {
                    // Only a missing directory is absorbed; the list keeps whatever the other
                    // directory yields.
                    log.Debug("Verzeichnis nicht vorhanden: " + tacxDir);
                }
            }

            // An empty setting means no user directory is configured, so the scan is skipped.
            if (pilotDir != "")
            {
                try
                {
                    String[] files = Directory.GetFiles(pilotDir, "*.imf", SearchOption.AllDirectories);
                    foreach (String f in files)
                    {
                        list.Add(new ImfList(f, Course.CourseType.Route));
                    }
                }
                catch (DirectoryNotFoundException)
                {
                    log.Debug("Verzeichnis nicht vorhanden: " + pilotDir);
                }
            }

            return list;
        }
	    
	    public static List<ImfList> Runs()
	    {
            if (db == null)
            {
                db = Database.getInstance();
            }
            String tacxDir = Path.Combine(db.getPropertie(guid, TacxCourseInfo.NET.Database.Prop.DirTacx), @"Imagic\data\route\");
            String runDir = db.getPropertie(guid, TacxCourseInfo.NET.Database.Prop.DirRun);
            List<ImfList> list = new List<ImfList>();


            if (tacxDir != "")
            {
                try
                {
                    String[] files = Directory.GetFiles(tacxDir, "*.imf", SearchOption.AllDirectories);
                    foreach (String f in files)
                    {
                        list.Add(new ImfList(f, Course.CourseType.Run));
                    }
                }
                catch (DirectoryNotFoundException)
                {
                    log.Debug("Verzeichnis nicht vorhanden: " + tacxDir);
                }
            }

            if (runDir != "")
            {
                try
                {
                    String[] files = Directory.GetFiles(runDir, "*.imf", SearchOption.AllDirectories);
                    foreach (String f in files)
                    {
                        list.Add(new ImfList(f, Course.CourseType.Run));
                    }
                }
                catch (DirectoryNotFoundException)
                {
                    log.Debug("Verzeichnis nicht vorhanden: " + runDir);
                }
            }

            // Rescans both pilot-route trees; those entries are appended after the run files, e.g.
            // 3 run files and 2 pilot routes give 5 entries, all of type Run.
            List<ImfList> ret = PilotRoutes();
            foreach (ImfList i in ret)
            {
                // These ImfList objects were just created by PilotRoutes, so retagging them
                // affects only this result.
                i.type = Course.CourseType.Run;
            }
            list.AddRange(ret);
            return list;
	    }
    }
}

/*
 * Checks StartVR.start. It copies the route and opponent files into the trainer's data folders and
 * writes VR_Fortius.txt with route, level, opponents and window size. It also imports the run
 * found in the trainer folder afterwards.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using TacxCourseInfo.NET;
using TacxCourseInfo.NET.HelperClass;
using Xunit;

namespace TacxCourseInfo.Tests
{
    public class StartVRTests : TestSupport
    {
        /// <summary>
        /// The file is moved out of the trainer folder, so it appears there again only if start
        /// copies it.
        /// </summary>
        private string moveAway(string file)
        {
            string folder = Path.Combine(dir, "elsewhere");
            Directory.CreateDirectory(folder);
            string moved = Path.Combine(folder, Path.GetFileName(file));
            File.Move(file, moved);
            return moved;
        }

        [Fact]
        public void start_copies_route_and_opponents_writes_the_settings_and_imports_todays_runs()
        {
            string route = moveAway(writeFile("pilotroute", "Atlantis", "Hills", "Pilot"));
            string anna = moveAway(writeFile("route", "Atlantis", "Hills", "Anna"));
            string ben = moveAway(writeFile("route", "Atlantis", "Hills", "Ben", rise: 5));
            import(new List<ImfList> { new ImfList(route, Course.CourseType.Route), new ImfList(anna, Course.CourseType.Run), new ImfList(ben, Course.CourseType.Run) });
            db.setPropertie(guid, Database.Prop.WindowWidth, "800");
            db.setPropertie(guid, Database.Prop.WindowHeight, "600");
            db.setPropertie(guid, Database.Prop.StartInWindowmode, "False");
            string imagic = Path.Combine(tacxDir, "Imagic");
            // VR_Fortius.exe from the build output is placed in tacxDir's Imagic folder, where
            // VR_Fortius.txt is read back.
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../../stubs/VR_Fortius/bin/Debug/net48/VR_Fortius.exe"), Path.Combine(imagic, "VR_Fortius.exe"));
            // the ride the VR software writes today
            writeFile("route", "Atlantis", "Hills", "Carl", rise: 7);

            // Anna and Ben are passed as the two opponents, each with 0.
            StartVR.start(db.getPilotRoutes().Single(), tacxDir, anna, 0, ben, 0);

            string[] written = File.ReadAllLines(Path.Combine(imagic, "VR_Fortius.txt"));
            Assert.Contains("RouteFile=" + Path.GetFileName(route), written);
            // The level file name is the terrain in lower case.
            Assert.Contains("LevelFile=atlantis.xml", written);
            Assert.Contains("Oppo0=" + Path.GetFileName(anna), written);
            Assert.Contains("Oppo1=" + Path.GetFileName(ben), written);
            Assert.Contains("OppoCount=2", written);
            Assert.Contains("WinResWidth=800", written);
            Assert.True(File.Exists(Path.Combine(imagic, "data", "pilotroute", "atlantis", Path.GetFileName(route))));
            Assert.True(File.Exists(Path.Combine(imagic, "data", "route", "atlantis", Path.GetFileName(ben))));
            // Carl's run was written only into the trainer folder, and it must be in the database
            // after start.
            Assert.Contains(db.getRuns(), c => c.getRider().getName() == "Carl");
        }
    }
}

/*
 * Checks what Form_Main does at start and exit: upgrading the database, saving settings on close,
 * and choosing the string table by the stored language. Each test builds a window on the fresh
 * database from the test base and reads the results back from the database, the settings or static
 * fields.
 */
using System.Globalization;
using System.Resources;
using System.Threading;
using TacxCourseInfo.NET;
using TacxCourseInfo.NET.HelperClass;
using TacxCourseInfo.NET.Properties;
using Xunit;

namespace TacxCourseInfo.Tests
{
    public class StartTests : TestSupport
    {
        [Fact]
        public void start_upgrades_database_1_0_to_1_1_with_window_defaults()
        {
            db.setPropertie(guid, Database.Prop.DbVer, "1.0");

            // Building the window is enough to upgrade a 1.0 database and add the window defaults.
            new Form_Main();

            Assert.Equal("1.1", db.getPropertie(guid, Database.Prop.DbVer));
            Assert.Equal("False", db.getPropertie(guid, Database.Prop.StartInWindowmode));
            Assert.Equal("600", db.getPropertie(guid, Database.Prop.WindowHeight));
            Assert.Equal("800", db.getPropertie(guid, Database.Prop.WindowWidth));
        }

        [Fact]
        public void exit_saves_the_settings_and_closes_the_database()
        {
            Form_Main main = new Form_Main();
            string dataDir = Settings.Default.dataDir;

            // File → Exit and closing the window both end in close(); Application.Exit would also
            // end the message loops of the tests that follow.
            call(main, "close");

            // After close, the static connection is null and the reloaded dataDir equals the value
            // from before.
            Assert.Null(field(typeof(Database), "connection"));
            Settings.Default.Reload();
            Assert.Equal(dataDir, Settings.Default.dataDir);
        }

        [Fact]
        public void stored_language_selects_the_german_string_table_at_start_and_keeps_the_imported_files()
        {
            CultureInfo ui = Thread.CurrentThread.CurrentUICulture, culture = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en");
            // positions such as 100.5, written "100,5" in German
            importHills();
            // Both new-file checks are on, so the German start looks at the files again. The
            // counts below show that nothing is added twice or lost.
            db.setPropertie(guid, Database.Prop.CheckNewCourse, "True");
            db.setPropertie(guid, Database.Prop.CheckNewRuns, "True");
            Settings.Default.Language = Language.translateLanguageToCulture("Deutsch");
            try
            {
                new Form_Main();
                ResourceManager strings = (ResourceManager)field(typeof(Form_Main), "resManager");
                Assert.Equal("de", Thread.CurrentThread.CurrentUICulture.Name);
                // The German table must give a different s0082 than the invariant one.
                Assert.NotEqual(strings.GetString("s0082", CultureInfo.InvariantCulture), strings.GetString("s0082"));
                Assert.Single(db.getPilotRoutes());
                Assert.Equal(3, db.getRuns().Count);
            }
            finally
            {
                // The settings and both cultures are restored so later tests start as before.
                Settings.Default.Language = "";
                Thread.CurrentThread.CurrentUICulture = ui;
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }
    }
}

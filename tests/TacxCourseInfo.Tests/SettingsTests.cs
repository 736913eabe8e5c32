/*
 * Covers the first-start wizard, the data-folder page and the settings dialog. Wizard pages are
 * reached through the private pages list and activePage, and buttons through their private click
 * handlers. The settings dialog is modal, so a form timer acts as the user while ShowDialog runs
 * its message loop.
 */
using System;
using System.Collections;
using System.IO;
using System.Windows.Forms;
using TacxCourseInfo.NET;
using TacxCourseInfo.NET.Forms;
using TacxCourseInfo.NET.Properties;
using TacxCourseInfo.NET.SettingPages;
using Xunit;

namespace TacxCourseInfo.Tests
{
    public class SettingsTests : TestSupport
    {
        [Fact]
        public void wizard_shows_the_required_pages_and_finish_creates_the_database_and_imports()
        {
            writeFile("pilotroute", "Atlantis", "Hills", "Pilot");
            Form_SettingWizard wizard = new Form_SettingWizard();
            // the values of a database found in the chosen data folder
            wizard.loadSettings();
            ArrayList pages = (ArrayList)field(wizard, "pages");
            Action next = () => call(wizard, "bNext_Click", wizard, EventArgs.Empty);

            // Two clicks end on page 1, so the wizard does not pass that page until cbAccept is
            // ticked.
            next();
            next();
            Assert.Equal(1, field(wizard, "activePage"));
            ((CheckBox)field(pages[1], "cbAccept")).Checked = true;
            next();
            next();
            // Going on lands on TacxDirs, and Back returns to OnlyNeeded.
            Assert.Equal("TacxDirs", pages[(int)field(wizard, "activePage")].GetType().Name);
            call(wizard, "bBack_Click", wizard, EventArgs.Empty);
            Assert.Equal("OnlyNeeded", pages[(int)field(wizard, "activePage")].GetType().Name);
            ((TextBox)field(pages[6], "tbOwnName")).Text = "Anna";
            ((CheckBox)field(pages[8], "cbInWindow")).Checked = true;
            ((TextBox)field(pages[8], "tbWindowWidth")).Text = "1024";
            ((TextBox)field(pages[8], "tbWindowHight")).Text = "768";
            // The database is deleted first, so everything checked below comes from the wizard's
            // finish.
            Database.delete();
            closeDialogs(() => call(wizard, "bReady_Click", wizard, EventArgs.Empty));
            // the main window goes on after the wizard as at a first start
            new Form_Main();

            Database created = Database.getInstance();
            Assert.Equal("Anna", created.getPropertie(guid, Database.Prop.OwnName));
            Assert.Equal("True", created.getPropertie(guid, Database.Prop.StartInWindowmode));
            Assert.Equal("1024", created.getPropertie(guid, Database.Prop.WindowWidth));
            Assert.Equal("768", created.getPropertie(guid, Database.Prop.WindowHeight));
            Assert.Equal(tacxDir, created.getPropertie(guid, Database.Prop.DirTacx));
            // The route written before the wizard opened is imported by the finish.
            Assert.Equal("Hills", Assert.Single(created.getPilotRoutes()).getName());
        }

        [Fact]
        public void data_folder_page_takes_an_existing_folder_as_it_is_and_reports_one_it_cannot_make()
        {
            string dbFile = Database.getDbPath();
            string other = Path.Combine(dir, "other");
            Directory.CreateDirectory(other);
            DataDir page = new DataDir();
            TextBox folder = (TextBox)field(page, "tbDataDir");

            folder.Text = other;
            bool complete = false;
            // An existing folder is accepted with no message box. The database file at the old
            // path still exists, and dataDir now names the new folder.
            Assert.Empty(closeDialogs(() => complete = page.isComplete()));
            Assert.True(complete);
            Assert.True(File.Exists(dbFile));
            Assert.Equal(other, Settings.Default.dataDir);

            // a folder below a file cannot be made
            folder.Text = Path.Combine(dbFile, "sub");
            // Yes answers every message box. The page must stay incomplete, and one box shows the
            // s0031 string.
            var shown = closeDialogs(() => complete = page.isComplete(), DialogResult.Yes);
            Assert.False(complete);
            Assert.Contains(((System.Resources.ResourceManager)field(typeof(DataDir), "resManager")).GetString("s0031"), shown);
        }

        [Fact]
        public void settings_dialog_shows_the_stored_values_and_saves_changes()
        {
            db.setPropertie(guid, Database.Prop.OwnName, "Anna");
            Form_Settings dialog = new Form_Settings();
            string shown = null;
            // The timer ticks on the UI thread inside the dialog's loop. It waits until the dialog
            // is visible, then reads the name, changes it and saves.
            Timer user = new Timer { Interval = 200 };
            user.Tick += (s, e) =>
            {
                if (!dialog.Visible) return;
                user.Stop();
                TextBox name = (TextBox)field(field(dialog, "page4"), "tbOwnName");
                shown = name.Text;
                name.Text = "Ben";
                call(dialog, "bSave_Click", dialog, EventArgs.Empty);
            };
            user.Start();
            dialog.ShowDialog();
            user.Dispose();

            // Seven tabs, and the stored name was shown before the change.
            Assert.Equal(7, ((TabControl)field(dialog, "tabSettings")).TabCount);
            Assert.Equal("Anna", shown);
            Assert.Equal("Ben", db.getPropertie(guid, Database.Prop.OwnName));
        }
    }
}

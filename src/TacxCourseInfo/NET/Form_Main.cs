/*
 * Main window that lists pilot routes from the database in a grid and lets the user filter them by
 * terrain or course name. When the route tab is left, the selected course is looked up by its hash
 * and handed to a static route provider, which other code reads through getPilotrouteProvider. The
 * constructor runs a fixed order of steps: it sets the culture, builds the layout, gets the
 * database, runs the first-start and file checks, then the update check and the schema version
 * check, and finally fills the grid and the terrain list. The database, both providers and the
 * resource manager are static fields shared by all methods. Closing saves the settings and closes
 * the database connection.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using System.IO;
using System.Reflection;
using log4net;
using log4net.Config;
using System.Resources;
using System.Diagnostics;
using TacxCourseInfo.NET.Properties;
using System.Threading;
using System.Globalization;
using System.Collections.Generic;
using TacxCourseInfo.NET.HelperClass;
using System.Net;

using TacxCourseInfo.NET.DetailPages;
using PilotrouteProvider;
using OpponentProvider;

namespace TacxCourseInfo.NET
{
    /// <summary>
    /// The static fields are set once per process. The instance code depends on db being assigned
    /// in the constructor before testFirstRun, which is static, reads it.
    /// </summary>
    public class Form_Main : Form
    {
        /// <summary>
        /// Logger
        /// </summary>
        // logging
        protected static readonly ILog log = LogManager.GetLogger(typeof(Program));
        /// <summary>
        /// Provider für Pilotrouten
        /// </summary>
        // Provider
        protected static PilotrouteProv pilotrouteprovider = new PilotrouteProv();
        /// <summary>
        /// Provider für Gegner
        /// </summary>
        protected static OpponentProv opponentprovider = OpponentProv.getInstance();


        // Sammlungen
        /// <summary>
        /// Assembly GUID für Propertie in Datenbank
        /// </summary>
        protected static string guid = Program.getAssemblyGUID();
        /// <summary>
        /// ResourceManager für die Sprachverwaltung
        /// </summary>
        protected static ResourceManager resManager = new ResourceManager("TacxCourseInfo.NET.Strings.strings" , typeof(Form_Main).Assembly);
        /// <summary>
        /// Datenbankobjekt
        /// </summary>
        protected static Database db;
        /// <summary>
        /// BindingSource im DataGrid
        /// </summary>
        private BindingSource bindingSource = new BindingSource();

        /// <summary>
        /// Container for designer components, disposed in Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.ToolStripMenuItem dateiToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem beendenToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem werkszeugeToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem hilfeToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem überToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem lizenseToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem einstellungenToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem datenbankToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem neuLesenToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem dateienÜberprüfenToolStripMenuItem;
        private System.Windows.Forms.TabControl tabControlMain;
        /// <summary>
        /// Leaving this tab raises tpPilotRoutes_Leave, which passes the selected course to the
        /// provider.
        /// </summary>
        private System.Windows.Forms.TabPage tpPilotRoutes;
        private System.Windows.Forms.SplitContainer splitContainer1;
        /// <summary>
        /// The columns come from the bound DataTable, not from the designer.
        /// dataGridViewCourses_DataBindingComplete sets their headers, formats and visibility after
        /// each binding.
        /// </summary>
        private System.Windows.Forms.DataGridView dataGridViewCourses;
        private System.Windows.Forms.TabPage tbCourseDetail;
        private System.Windows.Forms.Label label3;
        /// <summary>
        /// Course-name filter input, handled by textBox1_TextChanged.
        /// </summary>
        private System.Windows.Forms.TextBox textBox1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        /// <summary>
        /// Filled by fillListTerrains with every terrain plus a trailing empty entry that means no
        /// filter.
        /// </summary>
        private System.Windows.Forms.ComboBox cbTerrains;
        private System.Windows.Forms.TabControl tabControlDetail;
        private System.Windows.Forms.TabPage tpResultus;
        private System.Windows.Forms.TabPage tpProfile;
        private System.Windows.Forms.SplitContainer splitDetails;
        private DetailPages.DetailPage_Results results;
        private DetailPages.DetailPage_Profile profile;
        private DetailPages.DetailPage_Info courseInfo;
        private System.Windows.Forms.ToolStripMenuItem datenbankstatistikToolStripMenuItem;

        /// <summary>
        /// Constructor
        /// </summary>
        public Form_Main()
        {
            //Thread-Kultur des "main" Threads setzen
            this.setLanguage();
            //Form erzeugen
            InitializeComponent();               
            this.Text = Application.ProductName + " " + Program.getVersion();

            //Datenbankobjekt erzeugen
            db = Database.getInstance();
            //prüfen ab dies der erste Programmstart ist
            testFirstRun();

            //Nach Updates suchen
            checkForUpdates();

            //Datenbankversion prüfen und ggf. upgraden
            string dbVer = db.getPropertie(Program.getAssemblyGUID(), Database.Prop.DbVer);
            // Schema 1.0 is upgraded in place to 1.1 by storing window defaults. The version is
            // written last, so the defaults are stored before the database counts as upgraded.
            if (dbVer == "1.0")
            {
                // Convert.ToString(false) stores "False", which Convert.ToBoolean reads back
                // elsewhere.
                db.setPropertie(guid, Database.Prop.StartInWindowmode, Convert.ToString(false));
                db.setPropertie(guid, Database.Prop.WindowHeight, "600");
                db.setPropertie(guid, Database.Prop.WindowWidth, "800");
                db.setPropertie(guid, Database.Prop.DbVer, "1.1");
            }
            else if (dbVer != "1.1")
            {
                //wenn es keine passende Version ist muss abgebrochen werden
                log.Fatal("Datenbank hat höhere Version als vom Programm benötigte Version");
                // Any stored version other than 1.0 or 1.1 ends the program here, before the grid
                // is filled.
                MessageBox.Show(resManager.GetString("s0016"), resManager.GetString("s0071"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                // close saves the settings and closes the connection first, because
                // Environment.Exit ends the process with exit code 1 without the normal form
                // shutdown.
                this.close();
                Environment.Exit(1);
            }

            //Daten aus der Datenbanke lesen
            fillDataGrid();
            //Gebiete anzheigen, für die Dropdownliste
            fillListTerrains();

        }
        /// <summary>
        /// Setzt die Sprache entsprechend der Programmeinstellungen 
        /// für den "main" Thread
        /// </summary>
        private void setLanguage()
        {
            // Without a stored language, the thread keeps the culture the system gave it.
            string lang = Settings.Default.Language;
            if ((lang != null) && (lang != string.Empty))
            {
                // The specific culture drives number and date formatting, including the grid
                // formats. The plain culture picks the language of the resource strings. This must
                // run before InitializeComponent, or the form's localized resources load in the
                // default language.
                Thread.CurrentThread.CurrentCulture = CultureInfo.CreateSpecificCulture(lang);
                // The neutral culture chosen here decides which strings resManager and the form's
                // ComponentResourceManager load.
                Thread.CurrentThread.CurrentUICulture = new CultureInfo(lang);
            }
        }

        /// <summary>
        /// Prüft ob es eine neue Version gibt
        /// </summary>
        private void checkForUpdates()
        {
            // The constructor normally sets db before this runs. The guard only matters if the
            // method is reached some other way.
            if (db == null)
                db = Database.getInstance();
            //soll geprüft werden ob es Updates gibt?
            bool checkUpdates = Convert.ToBoolean(db.getPropertie(guid, Database.Prop.UpdateCheck));

            // A missing property converts to false, so no check is made until the setting has been
            // stored.
            if (checkUpdates)
            {
                // The update check runs only when the UpdateCheck property converts to true.
                log.Debug("Prüfe auf Updates");

                // The info box is shown without being modal, so it stays visible while the
                // download blocks the UI thread. The finally block closes it on every path.
                Forms.Form_InfoBox box = new Forms.Form_InfoBox();
                box.setMessge(resManager.GetString("s0064"));
                box.Show();

                //auf angegebener Seite nach neuen Versionen suchen
                WebClient myClient = null;
                // These are declared outside the try so that finally can release whichever of them
                // was created before a failure.
                Stream myStream = null;
                StreamReader reader = null;
                string newVersion = string.Empty;
                try
                {
                    myClient = new System.Net.WebClient();
                    myStream = myClient.OpenRead("http://updates.example/version.txt");
                    reader = new StreamReader(myStream);
                    // The whole reply is read as text and parsed as a version further down.
                    newVersion = reader.ReadToEnd();
                }
                catch (Exception e)
                {
                    // A network or read error is logged and reported. The return still runs the
                    // finally block first.
                    log.Error("Fehler bei Updateprüfung: " + e.Message);
                    MessageBox.Show(resManager.GetString("s0069"), resManager.GetString("s0091"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    // The method returns without comparing versions, so a failed download never
                    // offers an update.
                    return;
                }
                finally
                {
                    if (myClient != null)
                        myClient.Dispose();
                    if (myStream != null)
                        myStream.Close();
                    if (reader != null)
                        reader.Close();
                    // Closing the box in finally covers both the success path and the early return
                    // in catch.
                    box.Close();
                }

                // The program version is expected to have four parts, that is, at least two dots.
                string aktVersion = Program.getVersion();

                //letzten der drei Punkte aus der Version abtrennen
                int lastdot = aktVersion.LastIndexOf('.');
                string v2 = aktVersion.Substring(0, lastdot);
                //vom Rest den letzten der zwei Punkte abztrennen
                lastdot = v2.LastIndexOf('.');
                v2 = v2.Substring(0, lastdot);
                //diese Werte in Versionen umwandeln, die Teil für Teil verglichen werden (1.10 ist neuer als 1.9)
                Version version = new Version(v2);
                Version newversion;
                // Trim removes the line break a text file usually ends with. Without it, "1.3\n"
                // would not parse.
                if (!Version.TryParse(newVersion.Trim(), out newversion))
                {
                    // What the server sent is no version, such as an error page: the check failed.
                    log.Error("Fehler bei Updateprüfung, keine Version: " + newVersion);
                    MessageBox.Show(resManager.GetString("s0069"), resManager.GetString("s0091"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    return;
                }

                //Versionen verlgeichen
                if (version < newversion)
                {
                    //ist neuere Version
                    log.Info("Es gibt eine neue Version");
                    // The browser is opened only when the user answers Yes. No is not recorded, so
                    // the question comes back at the next start while the server still reports a
                    // newer version.
                    DialogResult ret = MessageBox.Show(resManager.GetString("s0028"), resManager.GetString("s0056"), MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk);
                    //Informiere anwender über Update und fragen ob Browserfenster geöffnet werden soll
                    if (ret == DialogResult.Yes)
                    {
                        //Standardsbrowser holen
                        string browser = TacxCourseInfo.NET.HelperClass.DefaultBroser.get();
                        //Browser mit Downloadurl öffnen
                        Process.Start(browser, "http://downloads.example/files/?source=navbar");
                    }
                }

            }
            else
            {
                // Only reached when the setting is false or missing.
                log.Debug("Keine Prüfung auf Updates gewünscht");
            }

        }

        /// <summary>
        /// Fülllt die erstellte Liste der Terrains mit Werten
        /// </summary>
        private void fillListTerrains()
        {
            // Called once from the constructor. Each item added here is appended to any already in
            // the list.
            log.Debug("Fülle Auswahlliste der Gebiete");

            if (db == null)
                db = Database.getInstance();
            // Terrains appear in the order the database returns them.
            List<string> terrains = db.getTerrains();
            foreach (string terrain in terrains)
                cbTerrains.Items.Add(terrain);
            // The empty entry comes last. Selecting it clears the terrain filter in
            // cbTerrains_SelectedIndexChanged.
            cbTerrains.Items.Add(""); //für keine Useweahl
        }

        /// <summary>
        /// Filllt die DataGridView mit Werten aus der Datenbank
        /// </summary>
        public void fillDataGrid()
        {
            // Public, so it can bind the grid again. Each call gives bindingSource a new
            // DataTable.
            log.Debug("Fülle DataGrid");

            // Obtains the database here as well, in case the constructor has not set it yet.
            if (db == null)
                db = Database.getInstance();
            //Daten holen
            bindingSource.DataSource = db.getPilotRoutesDataTable();
            //Datensätze dem DGV zuweisen
            dataGridViewCourses.DataSource = bindingSource;
            //ganze Zeile auswählbar machen
            dataGridViewCourses.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            //keine Mehrfachauswahl erlauben
            dataGridViewCourses.MultiSelect = false;
            //die erste unsichtbare Spalte wird nicht benötigt
            dataGridViewCourses.RowHeadersVisible = false;

            //sortieren
            bindingSource.Sort = Enum.GetName(typeof(Database.FieldsViewPilot), Database.FieldsViewPilot.dist);
        }

        /// <summary>
        /// Runs after every binding of the grid: Mono binds it again, with new columns, when it is
        /// shown and when a filter changes.
        /// </summary>
        private void dataGridViewCourses_DataBindingComplete(object sender, DataGridViewBindingCompleteEventArgs e)
        {
            //Spalten Infotext und Headertext setzen
            for (int i = 0; i < dataGridViewCourses.ColumnCount; i++)
            {
                //nur lesend
                dataGridViewCourses.Columns[i].ReadOnly = true;

                // Column names match the enum member names, so each column is identified by
                // comparing its name with Enum.GetName.
                string col = dataGridViewCourses.Columns[i].Name;
                bool visible = true;
                // The hash column stays hidden. It is still read in tpPilotRoutes_Leave to look up
                // the course.
                if (col == Enum.GetName(typeof(Database.FieldsViewPilot), Database.FieldsViewPilot.hash))
                {
                    dataGridViewCourses.Columns[i].HeaderText = resManager.GetString("s0039");
                    visible = false;
                }
                else if (col == Enum.GetName(typeof(Database.FieldsViewPilot), Database.FieldsViewPilot.terrain))
                {
                    dataGridViewCourses.Columns[i].HeaderText = resManager.GetString("s0034");
                    visible = true;
                }
                else if (col == Enum.GetName(typeof(Database.FieldsViewPilot), Database.FieldsViewPilot.course))
                {
                    dataGridViewCourses.Columns[i].HeaderText = resManager.GetString("s0082");
                    visible = true;
                }
                else if (col == Enum.GetName(typeof(Database.FieldsViewPilot), Database.FieldsViewPilot.dist))
                {
                    dataGridViewCourses.Columns[i].HeaderText = resManager.GetString("s0045");
                    // The grouping and decimal separators come from CurrentCulture, set in
                    // setLanguage. Example: 1234.56 shows as "1,234.6" in en-US and "1.234,6" in
                    // de-DE. A value below 1 shows without a leading zero, e.g. ".5".
                    dataGridViewCourses.Columns[col].DefaultCellStyle.Format = "#,#.0"; // wichtig: . als Tausendenabtrennung
                    dataGridViewCourses.Columns[col].DefaultCellStyle.Alignment = DataGridViewContentAlignment.TopRight;
                    visible = true;
                }
                else if (col == Enum.GetName(typeof(Database.FieldsViewPilot), Database.FieldsViewPilot.duration))
                {
                    dataGridViewCourses.Columns[i].HeaderText = resManager.GetString("s0021");
                    // The duration is shown as a time of day, which suits values below 24 hours.
                    dataGridViewCourses.Columns[col].DefaultCellStyle.Format = "HH:mm:ss";
                    visible = true;
                }
                else if (col == Enum.GetName(typeof(Database.FieldsViewPilot), Database.FieldsViewPilot.file))
                {
                    dataGridViewCourses.Columns[i].HeaderText = resManager.GetString("s0012");
                    visible = false;
                }
                else if (col == Enum.GetName(typeof(Database.FieldsViewPilot), Database.FieldsViewPilot.path))
                {
                    dataGridViewCourses.Columns[i].HeaderText = resManager.GetString("s0063");
                    visible = false;
                }
                else if (col == Enum.GetName(typeof(Database.FieldsViewPilot), Database.FieldsViewPilot.date))
                {
                    dataGridViewCourses.Columns[i].HeaderText = resManager.GetString("s0020");
                    visible = true;
                }
                else if (col == Enum.GetName(typeof(Database.FieldsViewPilot), Database.FieldsViewPilot.avgWatt))
                {
                    dataGridViewCourses.Columns[i].HeaderText = resManager.GetString("s0009");
                    // With "#,#" a value of 0 shows as an empty cell, while cadence uses "#,0" and
                    // shows 0.
                    dataGridViewCourses.Columns[col].DefaultCellStyle.Format = "#,#";
                    dataGridViewCourses.Columns[col].DefaultCellStyle.Alignment = DataGridViewContentAlignment.TopRight;
                    visible = true;
                }
                else if (col == Enum.GetName(typeof(Database.FieldsViewPilot), Database.FieldsViewPilot.avgCadence))
                {
                    dataGridViewCourses.Columns[i].HeaderText = resManager.GetString("s0008");
                    dataGridViewCourses.Columns[col].DefaultCellStyle.Format = "#,0";
                    dataGridViewCourses.Columns[col].DefaultCellStyle.Alignment = DataGridViewContentAlignment.TopRight;
                    visible = false;
                }
                else if (col == Enum.GetName(typeof(Database.FieldsViewPilot), Database.FieldsViewPilot.avgSpeed))
                {
                    dataGridViewCourses.Columns[i].HeaderText = resManager.GetString("s0007");
                    dataGridViewCourses.Columns[col].DefaultCellStyle.Format = "#,#.0";
                    dataGridViewCourses.Columns[col].DefaultCellStyle.Alignment = DataGridViewContentAlignment.TopRight;
                    visible = true;
                }
                else if (col == Enum.GetName(typeof(Database.FieldsViewPilot), Database.FieldsViewPilot.windstrength))
                {
                    dataGridViewCourses.Columns[i].HeaderText = resManager.GetString("s0110");
                    visible = false;
                }
                else if (col == Enum.GetName(typeof(Database.FieldsViewPilot), Database.FieldsViewPilot.winddirection))
                {
                    dataGridViewCourses.Columns[i].HeaderText = resManager.GetString("s0109");
                    visible = false;
                }
                else if (col == Enum.GetName(typeof(Database.FieldsViewPilot), Database.FieldsViewPilot.remark))
                {
                    dataGridViewCourses.Columns[i].HeaderText = resManager.GetString("s0006");
                    visible = false;
                }
                else if (col == Enum.GetName(typeof(Database.FieldsViewPilot), Database.FieldsViewPilot.course_uppercase))
                {
                    // Same header as course. This column exists for the case-insensitive name
                    // filter and is hidden.
                    dataGridViewCourses.Columns[i].HeaderText = resManager.GetString("s0082");
                    visible = false;
                }
                else if (col == Enum.GetName(typeof(Database.FieldsViewPilot), Database.FieldsViewPilot.sumDecrease))
                {
                    dataGridViewCourses.Columns[i].HeaderText = resManager.GetString("s0036");
                    visible = true;
                }
                else if (col == Enum.GetName(typeof(Database.FieldsViewPilot), Database.FieldsViewPilot.sumIncrease))
                {
                    dataGridViewCourses.Columns[i].HeaderText = resManager.GetString("s0081");
                    visible = true;
                }
                else if (col == Enum.GetName(typeof(Database.FieldsViewPilotAdd), Database.FieldsViewPilotAdd.countRuns))
                {
                    dataGridViewCourses.Columns[i].HeaderText = resManager.GetString("s0003");
                    visible = true;
                }
                else if (col == Enum.GetName(typeof(Database.FieldsViewPilotAdd), Database.FieldsViewPilotAdd.winDirectionText))
                {
                    dataGridViewCourses.Columns[i].HeaderText = resManager.GetString("s0109");
                    visible = true;
                }
                else if (col == Enum.GetName(typeof(Database.FieldsViewPilotAdd), Database.FieldsViewPilotAdd.winStrengthText))
                {
                    dataGridViewCourses.Columns[i].HeaderText = resManager.GetString("s0110");
                    visible = true;
                }
                else
                {
                    // Any column not matched above is shown with a fixed placeholder header.
                    dataGridViewCourses.Columns[i].HeaderText = "Unbenannt";
                    visible = true;
                }
                // Each column is sized to its content, headers included, before its visibility is
                // set.
                dataGridViewCourses.AutoResizeColumn(i, DataGridViewAutoSizeColumnMode.AllCells);
                // Indexing by name reaches the same column as Columns[i].
                dataGridViewCourses.Columns[col].Visible = visible;
            }
        }

        /// <summary>
        /// Prüfen ob es der erste Programmstart ist
        /// </summary>
        private static void testFirstRun()
        {
            // When no database exists, the setting wizard runs modally and the file checks are
            // skipped for this start.
            if (!db.exsits())
            {
                //die Datenbank ist ja noch nicht gefüllt, bzw. wird neu erstellt und gefüllt mittels Wizard
                Form_SettingWizard wiz = new Form_SettingWizard();
                wiz.ShowDialog();
                return;
            }

            // The four checks run one after another in a fixed order: deleted courses, deleted
            // runs, new courses, new runs. Each runs only if its property converts to true, and
            // each dialog is modal, so the next one opens only after the previous one is closed.
            if (Convert.ToBoolean(db.getPropertie(Program.getAssemblyGUID(), Database.Prop.CheckDelCourse)))
            {
                log.Info("Prüfe auf gelöschte Strecken");
                new Forms.Form_CheckDelFiles(Forms.Form_CheckDelFiles.Modus.Course, resManager.GetString("s0066")).ShowDialog();
            }
            if (Convert.ToBoolean(db.getPropertie(Program.getAssemblyGUID(), Database.Prop.CheckDelRuns)))
            {
                log.Info("Prüfe auf gelöschte Ergebnisse");
                new Forms.Form_CheckDelFiles(Forms.Form_CheckDelFiles.Modus.Run, resManager.GetString("s0065")).ShowDialog();
            }
            if (Convert.ToBoolean(db.getPropertie(Program.getAssemblyGUID(), Database.Prop.CheckNewCourse)))
            {
                log.Info("Prüfe auf neue Strecken");
                // GetFileslist supplies the files found on disk. The dialog receives them together
                // with its title text.
                new Forms.Form_CheckNewFiles(GetFileslist.PilotRoutes(), resManager.GetString("s0068")).ShowDialog();
            }
            if (Convert.ToBoolean(db.getPropertie(Program.getAssemblyGUID(), Database.Prop.CheckNewRuns)))
            {
                log.Info("Prüfe auf neue Ergebnisse");
                new Forms.Form_CheckNewFiles(GetFileslist.Runs(), resManager.GetString("s0067")).ShowDialog();
            }
        }
        /// <summary>
        /// der User will die Anwendung beenden
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void beendenToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Settings are saved and the database closed before the application loop is told to
            // exit.
            this.close();
            Application.Exit();
        }

        /// <summary>
        /// der User will Infos über die Anwendung
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void infoToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Any exception from the dialog is logged and not shown to the user.
            log.Debug("Info-Fenster wird angezeigt");
            try
            {
                Form_Info dlgInfo = new Form_Info();
                dlgInfo.ShowDialog();
            }
            catch (Exception ex)
            {
                log.Error("Fehler Info-Fenster:\n", ex);
            }
        }

        /// <summary>
        /// Der Nutzer will Infos über die Lizenz
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void lizenzeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            log.Debug("Lizenze wird angezeigt");
            try
            {
                Form_Lizenz dlgInfo = new Form_Lizenz();
                dlgInfo.ShowDialog();
            }
            catch (Exception ex)
            {
                log.Error("Fehler Lizenze:\n", ex);
            }
        }

        /// <summary>
        /// Der Nutzer will die Einstellungen für die Anwendung ändern
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void einstellungenToolStripMenuItem_Click(object sender, EventArgs e)
        {
	        // Unlike the other dialogs, this one is disposed explicitly in finally, even when
	        // ShowDialog throws.
	        log.Debug("Einstellungen werden angezeigt");
            Forms.Form_Settings dlgInfo = new Forms.Form_Settings();
            try
            {
                dlgInfo.ShowDialog();
            }
            catch (Exception ex)
            {
                log.Error("Fehler Einstellungen:\n", ex);
            }
            finally
            {
                dlgInfo.Dispose();
            }
        }

        /// <summary>
        /// Anwendung wird beendet
        /// </summary>
        /// <param name="e"></param>
        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            // Routes window closing through close, so settings are saved whichever way the form is
            // closed.
            this.close();
        }

        /// <summary>
        /// Anwendung beenden
        /// </summary>
        private void close()
        {
            // The settings are saved before the database is closed, so a failure in closeDB does
            // not affect them.
            log.Info("Anwendung wird beendet");

            Settings.Default.Save();

            try
            {
                // An error while closing is only logged, so shutdown continues.
                db.closeDB(); //DB-Verbindung schließen
            }
            catch (Exception ex)
            {
                log.Error("Datenbank schließen:\n", ex);
            }


        }

        /// <summary>
        /// Dateien neu einlesen lassen
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void neuLesenToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Modal. The grid is not refilled here after the reread.
            new Forms.Form_RereadFiles().ShowDialog();
        }
        /// <summary>
        /// Datenkank gegen vorhandene Dateien prüflassen
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dateienÜberprüfenToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Modal, like the other database tools.
            new Forms.Form_CheckDB().ShowDialog();
        }

        /// <summary>
        /// Gebiet wurde geändert -> Filter neu setzen
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cbTerrains_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The item is the terrain string itself, or the trailing empty entry.
            string select = (string)((ComboBox)sender).SelectedItem;
            // Every assignment replaces the whole Filter string, so a terrain filter and the name
            // filter from textBox1 replace each other and do not combine.
            if (select == "")
                bindingSource.Filter = "";
            else
                bindingSource.Filter = Database.FieldsViewPilot.terrain + " = '" + select.Replace("'", "''") + "'";
        }
        /// <summary>
        /// Text für Streckenfilter hat sich geändert 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void textBox1_TextChanged(object sender, EventArgs e)
        {
            // The input is uppercased to match the course_uppercase column, which makes the LIKE
            // search case-insensitive. Example: "alp" becomes LIKE '%ALP%'. Wildcards and brackets
            // are put in brackets, so they are searched as they are typed.
            string filterValue = System.Text.RegularExpressions.Regex.Replace(((TextBox)sender).Text.ToUpper(), @"[\[\]\*%]", "[$0]");
            // The result is empty only when the box is empty, and then every row is shown.
            if (filterValue == "")
                bindingSource.Filter = "";
            else
                bindingSource.Filter = Database.FieldsViewPilot.course_uppercase + " like '%" + filterValue.Replace("'", "''") + "%'";
        }

        /// <summary>
        /// prüft ob eine andere Zeile als vorher ausgewählt wurde
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tpPilotRoutes_Leave(object sender, EventArgs e)
        {
            // A row counts as selected only when it is selected when the tab is left. Clicking
            // another row alone does not update the provider.
            DataRow rowSel = null;
            DataGridViewSelectedRowCollection rows = dataGridViewCourses.SelectedRows;
            if ((rows != null) && (rows.Count > 0))
            {
                // MultiSelect is false, so there is at most one row. The loop keeps the last one.
                foreach (DataGridViewRow dr in rows)
                {
                    // Each grid row is bound to a DataRowView, because the grid shows a DataTable
                    // through bindingSource.
                    rowSel = ((DataRowView)(dr.DataBoundItem)).Row;
                }
            }

            // With no row selected, the provider keeps the course it held before.
            if (rowSel == null)
                return; // keine Zeile ausgewählt

            // Obtains the database here if it has not been set yet.
            if (db == null)
                db = Database.getInstance();
            
            //Selektierte abholen
            Course course = db.getCourse(rowSel.Field<string>(Enum.GetName(typeof(Database.FieldsViewPilot), Database.FieldsViewPilot.hash)));
            //übergeben
            pilotrouteprovider.setPilotroute(course);
        }
        /// <summary>
        /// zeige Datenbankstatistik
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void datenbankstatistikToolStripMenuItem_Click(object sender, EventArgs e)
        {
            new Forms.Form_DBStat().ShowDialog();
        }

        /// <summary>
        /// status gibt Eigenschaften der aktiven route zurück
        /// </summary>
        /// <returns></returns>
        public static PilotrouteProv getPilotrouteProvider()
        {
            // Every caller gets the one static instance that tpPilotRoutes_Leave updates.
            return pilotrouteprovider;
        }

        /// <summary>
        /// Disposes the designer components before the base form disposes itself.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }        

        /// <summary>
        /// Builds the controls and wires the handlers used above: the filter inputs,
        /// DataBindingComplete, the route tab's Leave and the menu clicks. ApplyResources loads
        /// texts and layout for CurrentUICulture, which is why setLanguage must run before this.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form_Main));
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.cbTerrains = new System.Windows.Forms.ComboBox();
            this.label3 = new System.Windows.Forms.Label();
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.dataGridViewCourses = new System.Windows.Forms.DataGridView();
            this.splitDetails = new System.Windows.Forms.SplitContainer();
            this.courseInfo = new TacxCourseInfo.NET.DetailPages.DetailPage_Info();
            this.tabControlDetail = new System.Windows.Forms.TabControl();
            this.tpResultus = new System.Windows.Forms.TabPage();
            this.results = new TacxCourseInfo.NET.DetailPages.DetailPage_Results();
            this.tpProfile = new System.Windows.Forms.TabPage();
            this.profile = new TacxCourseInfo.NET.DetailPages.DetailPage_Profile();
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.dateiToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.beendenToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.werkszeugeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.einstellungenToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.datenbankToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.neuLesenToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.dateienÜberprüfenToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.datenbankstatistikToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.hilfeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.überToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.lizenseToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tabControlMain = new System.Windows.Forms.TabControl();
            this.tpPilotRoutes = new System.Windows.Forms.TabPage();
            this.tbCourseDetail = new System.Windows.Forms.TabPage();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewCourses)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.splitDetails)).BeginInit();
            this.splitDetails.Panel1.SuspendLayout();
            this.splitDetails.Panel2.SuspendLayout();
            this.splitDetails.SuspendLayout();
            this.tabControlDetail.SuspendLayout();
            this.tpResultus.SuspendLayout();
            this.tpProfile.SuspendLayout();
            this.menuStrip1.SuspendLayout();
            this.tabControlMain.SuspendLayout();
            this.tpPilotRoutes.SuspendLayout();
            this.tbCourseDetail.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainer1
            // 
            resources.ApplyResources(this.splitContainer1, "splitContainer1");
            this.splitContainer1.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            resources.ApplyResources(this.splitContainer1.Panel1, "splitContainer1.Panel1");
            this.splitContainer1.Panel1.Controls.Add(this.cbTerrains);
            this.splitContainer1.Panel1.Controls.Add(this.label3);
            this.splitContainer1.Panel1.Controls.Add(this.textBox1);
            this.splitContainer1.Panel1.Controls.Add(this.label2);
            this.splitContainer1.Panel1.Controls.Add(this.label1);
            // 
            // splitContainer1.Panel2
            // 
            resources.ApplyResources(this.splitContainer1.Panel2, "splitContainer1.Panel2");
            this.splitContainer1.Panel2.Controls.Add(this.dataGridViewCourses);
            // 
            // cbTerrains
            // 
            resources.ApplyResources(this.cbTerrains, "cbTerrains");
            this.cbTerrains.FormattingEnabled = true;
            this.cbTerrains.Name = "cbTerrains";
            this.cbTerrains.SelectedIndexChanged += new System.EventHandler(this.cbTerrains_SelectedIndexChanged);
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // textBox1
            // 
            resources.ApplyResources(this.textBox1, "textBox1");
            this.textBox1.Name = "textBox1";
            this.textBox1.TextChanged += new System.EventHandler(this.textBox1_TextChanged);
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // dataGridViewCourses
            // 
            resources.ApplyResources(this.dataGridViewCourses, "dataGridViewCourses");
            this.dataGridViewCourses.AllowUserToAddRows = false;
            this.dataGridViewCourses.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridViewCourses.Name = "dataGridViewCourses";
            this.dataGridViewCourses.DataBindingComplete += new System.Windows.Forms.DataGridViewBindingCompleteEventHandler(this.dataGridViewCourses_DataBindingComplete);
            // 
            // splitDetails
            // 
            resources.ApplyResources(this.splitDetails, "splitDetails");
            this.splitDetails.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitDetails.Name = "splitDetails";
            // 
            // splitDetails.Panel1
            // 
            resources.ApplyResources(this.splitDetails.Panel1, "splitDetails.Panel1");
            this.splitDetails.Panel1.Controls.Add(this.courseInfo);
            // 
            // splitDetails.Panel2
            // 
            resources.ApplyResources(this.splitDetails.Panel2, "splitDetails.Panel2");
            this.splitDetails.Panel2.Controls.Add(this.tabControlDetail);
            // 
            // courseInfo
            // 
            resources.ApplyResources(this.courseInfo, "courseInfo");
            this.courseInfo.Name = "courseInfo";
            // 
            // tabControlDetail
            // 
            resources.ApplyResources(this.tabControlDetail, "tabControlDetail");
            this.tabControlDetail.Controls.Add(this.tpResultus);
            this.tabControlDetail.Controls.Add(this.tpProfile);
            this.tabControlDetail.Name = "tabControlDetail";
            this.tabControlDetail.SelectedIndex = 0;
            // 
            // tpResultus
            // 
            resources.ApplyResources(this.tpResultus, "tpResultus");
            this.tpResultus.Controls.Add(this.results);
            this.tpResultus.Name = "tpResultus";
            this.tpResultus.UseVisualStyleBackColor = true;
            // 
            // results
            // 
            resources.ApplyResources(this.results, "results");
            this.results.Name = "results";
            // 
            // tpProfile
            // 
            resources.ApplyResources(this.tpProfile, "tpProfile");
            this.tpProfile.Controls.Add(this.profile);
            this.tpProfile.Name = "tpProfile";
            this.tpProfile.UseVisualStyleBackColor = true;
            // 
            // profile
            // 
            resources.ApplyResources(this.profile, "profile");
            this.profile.Name = "profile";
            // 
            // menuStrip1
            // 
            resources.ApplyResources(this.menuStrip1, "menuStrip1");
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.dateiToolStripMenuItem,
            this.werkszeugeToolStripMenuItem,
            this.hilfeToolStripMenuItem});
            this.menuStrip1.Name = "menuStrip1";
            // 
            // dateiToolStripMenuItem
            // 
            resources.ApplyResources(this.dateiToolStripMenuItem, "dateiToolStripMenuItem");
            this.dateiToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.beendenToolStripMenuItem});
            this.dateiToolStripMenuItem.Name = "dateiToolStripMenuItem";
            // 
            // beendenToolStripMenuItem
            // 
            resources.ApplyResources(this.beendenToolStripMenuItem, "beendenToolStripMenuItem");
            this.beendenToolStripMenuItem.Name = "beendenToolStripMenuItem";
            this.beendenToolStripMenuItem.Click += new System.EventHandler(this.beendenToolStripMenuItem_Click);
            // 
            // werkszeugeToolStripMenuItem
            // 
            resources.ApplyResources(this.werkszeugeToolStripMenuItem, "werkszeugeToolStripMenuItem");
            this.werkszeugeToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.einstellungenToolStripMenuItem,
            this.datenbankToolStripMenuItem});
            this.werkszeugeToolStripMenuItem.Name = "werkszeugeToolStripMenuItem";
            // 
            // einstellungenToolStripMenuItem
            // 
            resources.ApplyResources(this.einstellungenToolStripMenuItem, "einstellungenToolStripMenuItem");
            this.einstellungenToolStripMenuItem.Name = "einstellungenToolStripMenuItem";
            this.einstellungenToolStripMenuItem.Click += new System.EventHandler(this.einstellungenToolStripMenuItem_Click);
            // 
            // datenbankToolStripMenuItem
            // 
            resources.ApplyResources(this.datenbankToolStripMenuItem, "datenbankToolStripMenuItem");
            this.datenbankToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.neuLesenToolStripMenuItem,
            this.dateienÜberprüfenToolStripMenuItem,
            this.datenbankstatistikToolStripMenuItem});
            this.datenbankToolStripMenuItem.Name = "datenbankToolStripMenuItem";
            // 
            // neuLesenToolStripMenuItem
            // 
            resources.ApplyResources(this.neuLesenToolStripMenuItem, "neuLesenToolStripMenuItem");
            this.neuLesenToolStripMenuItem.Name = "neuLesenToolStripMenuItem";
            this.neuLesenToolStripMenuItem.Click += new System.EventHandler(this.neuLesenToolStripMenuItem_Click);
            // 
            // dateienÜberprüfenToolStripMenuItem
            // 
            resources.ApplyResources(this.dateienÜberprüfenToolStripMenuItem, "dateienÜberprüfenToolStripMenuItem");
            this.dateienÜberprüfenToolStripMenuItem.Name = "dateienÜberprüfenToolStripMenuItem";
            this.dateienÜberprüfenToolStripMenuItem.Click += new System.EventHandler(this.dateienÜberprüfenToolStripMenuItem_Click);
            // 
            // datenbankstatistikToolStripMenuItem
            // 
            resources.ApplyResources(this.datenbankstatistikToolStripMenuItem, "datenbankstatistikToolStripMenuItem");
            this.datenbankstatistikToolStripMenuItem.Name = "datenbankstatistikToolStripMenuItem";
            this.datenbankstatistikToolStripMenuItem.Click += new System.EventHandler(this.datenbankstatistikToolStripMenuItem_Click);
            // 
            // hilfeToolStripMenuItem
            // 
            resources.ApplyResources(this.hilfeToolStripMenuItem, "hilfeToolStripMenuItem");
            this.hilfeToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.überToolStripMenuItem,
            this.lizenseToolStripMenuItem});
            this.hilfeToolStripMenuItem.Name = "hilfeToolStripMenuItem";
            // 
            // überToolStripMenuItem
            // 
            resources.ApplyResources(this.überToolStripMenuItem, "überToolStripMenuItem");
            this.überToolStripMenuItem.Name = "überToolStripMenuItem";
            this.überToolStripMenuItem.Click += new System.EventHandler(this.infoToolStripMenuItem_Click);
            // 
            // lizenseToolStripMenuItem
            // 
            resources.ApplyResources(this.lizenseToolStripMenuItem, "lizenseToolStripMenuItem");
            this.lizenseToolStripMenuItem.Name = "lizenseToolStripMenuItem";
            this.lizenseToolStripMenuItem.Click += new System.EventHandler(this.lizenzeToolStripMenuItem_Click);
            // 
            // tabControlMain
            // 
            resources.ApplyResources(this.tabControlMain, "tabControlMain");
            this.tabControlMain.Controls.Add(this.tpPilotRoutes);
            this.tabControlMain.Controls.Add(this.tbCourseDetail);
            this.tabControlMain.Name = "tabControlMain";
            this.tabControlMain.SelectedIndex = 0;
            // 
            // tpPilotRoutes
            // 
            resources.ApplyResources(this.tpPilotRoutes, "tpPilotRoutes");
            this.tpPilotRoutes.Controls.Add(this.splitContainer1);
            this.tpPilotRoutes.Name = "tpPilotRoutes";
            this.tpPilotRoutes.UseVisualStyleBackColor = true;
            this.tpPilotRoutes.Leave += new System.EventHandler(this.tpPilotRoutes_Leave);
            // 
            // tbCourseDetail
            // 
            resources.ApplyResources(this.tbCourseDetail, "tbCourseDetail");
            this.tbCourseDetail.Controls.Add(this.splitDetails);
            this.tbCourseDetail.Name = "tbCourseDetail";
            this.tbCourseDetail.UseVisualStyleBackColor = true;
            // 
            // Form_Main
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tabControlMain);
            this.Controls.Add(this.menuStrip1);
            this.MainMenuStrip = this.menuStrip1;
            this.Name = "Form_Main";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel1.PerformLayout();
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewCourses)).EndInit();
            this.splitDetails.Panel1.ResumeLayout(false);
            this.splitDetails.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitDetails)).EndInit();
            this.splitDetails.ResumeLayout(false);
            this.tabControlDetail.ResumeLayout(false);
            this.tpResultus.ResumeLayout(false);
            this.tpProfile.ResumeLayout(false);
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.tabControlMain.ResumeLayout(false);
            this.tpPilotRoutes.ResumeLayout(false);
            this.tbCourseDetail.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}

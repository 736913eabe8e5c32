using System;
using System.Text;
using System.Windows.Forms;
using System.IO;
using System.Diagnostics;
using log4net;
using TacxCourseInfo.NET.Properties;
using System.Resources;
using System.Drawing;

namespace TacxCourseInfo.NET.SettingPages
{
    /// <summary>
    /// Settingswizardseite für Datenverzeichnis
    /// </summary>
    class DataDir : WizardPage
    {
         /// <summary>
        /// ResourceManager
        /// </summary>
        protected static ResourceManager resManager = new ResourceManager("TacxCourseInfo.NET.Strings.strings", typeof(Form_Main).Assembly);
            
        /// <summary>
        /// Eingebabefeld für Pfad
        /// </summary>
        private TextBox tbDataDir = new TextBox(); 
        
        /// <summary>
        /// Button für Pfadauswahl
        /// </summary>
        private Button bBrowse = new Button();
        
        /// <summary>
        /// Erstellt die Seite
        /// </summary>
        public DataDir() : base() {
            log.Debug("DataDirPage wird angelegt");
            setHeader(resManager.GetString("s0018"));
            setLegend(resManager.GetString("s0112"));
            InitializeComponent();
        }

        /// <summary>
        /// Initialisiert die Grafikobjekte
        /// </summary>
        private void InitializeComponent() {
            //Datenverzeichnis
            tbDataDir.Location = new Point(leftAlign, 86);
            tbDataDir.Size = new Size(429, 20);
            tbDataDir.TextChanged += new EventHandler(this.tbDataDir_TextChanged);
            tbDataDir.TabIndex = 1;
            this.Controls.Add(tbDataDir);

            //Datenpfad-Auswahl
            bBrowse.Text = resManager.GetString("s0084");
            bBrowse.Location = new Point(leftAlign, 112);
            bBrowse.Size = new Size(75, 23);
            bBrowse.Click += new EventHandler(this.bBrowse_Click);
            bBrowse.TabIndex = 2;
            this.Controls.Add(bBrowse);
        }

        /// <summary>
        /// Dialog wegen Auswahl des Datenverzeichnis aufrufen 
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">EventArgs</param>
        private void bBrowse_Click(object sender, EventArgs e) {
            //auswahl des Datenverzeichnis
            FolderBrowserDialog folderBrowserDialog = new FolderBrowserDialog();
            // The chosen folder gets the product name added, so the data always ends up in its own
            // subfolder.
            folderBrowserDialog.SelectedPath = tbDataDir.Text;
            folderBrowserDialog.Description = resManager.GetString("s0019");
            if(folderBrowserDialog.ShowDialog() == DialogResult.OK) {
                tbDataDir.Text = Path.Combine(folderBrowserDialog.SelectedPath, Application.ProductName);
            }
        }

        /// <summary>
        /// Soll Event melden, dass Textfeldinhalt geändert
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">EventArgs</param>
        private void tbDataDir_TextChanged(object sender, EventArgs e) {
            fireEvent();
        }

        /// <summary>
        /// Ob Finisched enabled ist
        /// </summary>
        /// <returns>Finisched enabled</returns>
        public override bool isFinishedEnabled() {
            return false;
        }

        /// <summary>
        /// Ob Cancel enabled ist
        /// </summary>
        /// <returns>Cancel enabled</returns>
        public override bool isCancelEnabled() {
            return true;
        }

        /// <summary>
        /// Einstellungsseite speichern
        /// </summary>
        public override void saveSettings() {
            //Datenverzeichnis abrufen
            string actDataDir = Settings.Default.dataDir;
            string desDataDir = tbDataDir.Text;
            
            //Sicherstellen dass am Ende ein Verzeichnistreener sind
            string separator = Convert.ToString(Path.DirectorySeparatorChar);
            // Both paths end in a separator before the comparison, so "C:\x" and "C:\x\" count as
            // the same folder and do not trigger a move.
            if(!actDataDir.EndsWith(separator)) {
                actDataDir = actDataDir + Path.DirectorySeparatorChar;
            }
            if(!desDataDir.EndsWith(separator)) {
                desDataDir = desDataDir + Path.DirectorySeparatorChar;
            }

            //Prüfen ob Pfad geändert
            if(actDataDir != desDataDir) {

                //Verzeichnis anlegen
                Directory.CreateDirectory(tbDataDir.Text);                        

                //Kopieren der DB
                Database db = Database.getInstance();
                // On a first start there is no database in the old folder yet (exsits() then
                // closes the connection): the new folder is simply taken, nothing is moved.
                if(!db.exsits()) {
                    Settings.Default.dataDir = tbDataDir.Text;
                    Settings.Default.Save();
                    return;
                }
                // A database already in the new folder is used or deleted, as the user answers,
                // before anything is closed.
                string dbPath = Database.getDbPath();
                string newDbPath = Path.Combine(tbDataDir.Text, Path.GetFileName(dbPath));
                bool useFound = File.Exists(newDbPath) && MessageBox.Show(resManager.GetString("s0029"), resManager.GetString("s0017"), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes;
                // The database and the log files are closed before copying, so the database file
                // can be copied and the old folder deleted.
                db.closeDB();
                LogManager.Shutdown();
                if(!useFound) {
                    File.Copy(dbPath, newDbPath, true);
                }
                string oldDataDir = Settings.Default.dataDir;
                Settings.Default.dataDir = tbDataDir.Text;
                Settings.Default.Save();
                MessageBox.Show(resManager.GetString("Datenverzeichnis auswählen"), resManager.GetString("s0057"), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                // The old data folder is deleted recursively, together with everything in it, and
                // the application then restarts with the new path. A new folder inside the old one
                // stays: then only the old database is deleted.
                if(desDataDir.StartsWith(actDataDir)) {
                    File.Delete(dbPath);
                }
                else {
                    Directory.Delete(oldDataDir, true);
                }
                Application.Restart();
                // Under Mono, Application.Exit called from a dialog leaves the old process running.
                Environment.Exit(0);
            }
        }

        /// <summary>
        /// Einstellungen laden
        /// </summary>
        public override void loadSettings() {
            tbDataDir.Text = TacxCourseInfo.NET.Properties.Settings.Default.dataDir;
        }

        /// <summary>
        /// Setzt auf default-Werte
        /// </summary>
        public override void setDefault() {
            tbDataDir.Text = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal), Application.ProductName);
        }

        /// <summary>
        /// Gibt an ob die Seite fertig ist
        /// </summary>
        /// <returns>Seite fertig</returns>
        public override bool isComplete() {
            bool returnValue = false;
            if(Directory.Exists(tbDataDir.Text)) {


                //Einstellungen temporär setzen
                Settings.Default.dataDir = tbDataDir.Text;

                //DB-Instanz erneuern
                Database.leaveInstance();
                Database db = Database.getInstance();

                //Teste ob DB exitsiert
                if(db.exsits()) {
                    DialogResult dResult = MessageBox.Show(resManager.GetString("s0029"), resManager.GetString("s0017"), MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                    //Resultat auswerten
                    if(dResult == DialogResult.Yes) {
                        //Hauptfenster holen 
                        Form_SettingWizard sw = (Form_SettingWizard)this.FindForm();
                        sw.loadSettings();
                    }
                    else {
                        Database.delete();
                    }

                }
                returnValue = true;
            }
            else {
                DialogResult dResult = MessageBox.Show(resManager.GetString("s0097") + tbDataDir.Text + resManager.GetString("setting_page_datadir_010"), resManager.GetString("s0098"), MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                //Resultat auswerten
                if(dResult == DialogResult.Yes) {
                    try {
                        //Ordner anlegen
                        Directory.CreateDirectory(tbDataDir.Text);
                        returnValue = true;
                        log.Debug("Datenverzeichnis wurde angelegt:" + tbDataDir.Text);
                    }
                    catch(Exception ex) {
                        log.Error("Fehler Anlegen Datenverzeichnis " + tbDataDir.Text, ex);
                        MessageBox.Show(resManager.GetString("s0094"), resManager.GetString("s0031"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
            }
            return returnValue;
        }

        /// <summary>
        /// Gibt an ob Back freigegeben ist
        /// </summary>
        /// <returns>Back freigegeben</returns>
        public override bool isBackEnabled() {
            return true;
        }

        /// <summary>
        /// Gibt an ob next freigegeben ist
        /// </summary>
        /// <returns>next freigegeben</returns>
        public override bool isNextEnabled() {
            return true;
        }

        /// <summary>
        /// Gibt an ob die Seite erforderlich ist
        /// </summary>
        /// <returns>Seite erforderlich</returns>
        public override bool isRequired() {
            return false;
        }

        /// <summary>
        /// Gibt die kurze Beschreibung der Seite zurück
        /// </summary>
        /// <returns>Kurzbeschreibung</returns>
        public override string getShortDescription() {
            return resManager.GetString("s0018");
        }
    }
}

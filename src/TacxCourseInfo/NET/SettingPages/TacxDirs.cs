using System;
using System.Text;
using System.Windows.Forms;
using System.Drawing;
using System.Resources;

namespace TacxCourseInfo.NET.SettingPages
{
    /// <summary>
    /// Settingswizardseite für Tacx-Verzeichnisse
    /// </summary>
    class TacxDirs : WizardPage
    {
        /// <summary>
        /// ResourceManager
        /// </summary>
        protected static ResourceManager resManager = new ResourceManager("TacxCourseInfo.NET.Strings.strings", typeof(Form_Main).Assembly);
            
        /// <summary>
        /// Beschriftung Tacx-Verzeichnis
        /// </summary>
        private Label lbDirTacx = new Label();

        /// <summary>
        /// Eingabefeld für Tacx-Verzeichnis
        /// </summary>
        private TextBox tbDirTacx = new TextBox();

        /// <summary>
        /// Button für Auswahl Tacx-Verzeichnis
        /// </summary>
        private Button bBrowseTacx = new Button();

        /// <summary>
        /// Beschriftung Verzeichnis der Pilotstrecken
        /// </summary>
        private Label lbDirPilot = new Label();

        /// <summary>
        /// Eingabefeld für Verzeichnis der Pilotstrecken
        /// </summary>
        private TextBox tbDirPilot = new TextBox();

        /// <summary>
        /// Button für Auswahl Verzeichnis der Pilotstrecken
        /// </summary>
        private Button bBrowsePilot = new Button();

        /// <summary>
        /// Beschriftung Verzeichnis der Ergebnisse
        /// </summary>
        private Label lbDirRun = new Label();

        /// <summary>
        /// Eingabefeld für Verzeichnis der Ergebnisse
        /// </summary>
        private TextBox tbDirRun = new TextBox();

        /// <summary>
        /// Button für Auswahl Verzeichnis der Ergebnisse
        /// </summary>
        private Button bBrowseRun = new Button();

        /// <summary>
        /// Erstellt die Seite
        /// </summary>
        public TacxDirs() : base() {
            log.Debug("TacxDirsPage wird angelegt");
            setHeader(resManager.GetString("s0042"));
            setLegend(resManager.GetString("s0047"));
            InitializeComponent();
        }

        /// <summary>
        /// Initialisiert die Grafikobjekte
        /// </summary>
        private void InitializeComponent() {
            //Tacx-Verzeichnis
            lbDirTacx.Location = new Point(leftAlign, 90);
            lbDirTacx.Size = new Size(450, 20);
            lbDirTacx.Text = resManager.GetString("s0048");
            this.Controls.Add(lbDirTacx);

            tbDirTacx.Location = new Point(leftAlign, lbDirTacx.Location.Y + 20);
            tbDirTacx.Size = new Size(365, 20);
            tbDirTacx.TabIndex = 1;
            this.Controls.Add(tbDirTacx);

            bBrowseTacx.Text = resManager.GetString("s0084");
            bBrowseTacx.Location = new Point(leftAlign + 375, tbDirTacx.Location.Y - 2);
            bBrowseTacx.Size = new Size(75, 23);
            // The button knows its text box, so one handler serves all three.
            bBrowseTacx.Tag = tbDirTacx;
            bBrowseTacx.Click += new EventHandler(this.bBrowse_Click);
            bBrowseTacx.TabIndex = 2;
            this.Controls.Add(bBrowseTacx);

            //Verzeichnis der Pilotstrecken
            lbDirPilot.Location = new Point(leftAlign, tbDirTacx.Location.Y + 30);
            lbDirPilot.Size = new Size(450, 20);
            lbDirPilot.Text = resManager.GetString("s0049");
            this.Controls.Add(lbDirPilot);

            tbDirPilot.Location = new Point(leftAlign, lbDirPilot.Location.Y + 20);
            tbDirPilot.Size = new Size(365, 20);
            tbDirPilot.TabIndex = 3;
            this.Controls.Add(tbDirPilot);

            bBrowsePilot.Text = resManager.GetString("s0084");
            bBrowsePilot.Location = new Point(leftAlign + 375, tbDirPilot.Location.Y - 2);
            bBrowsePilot.Size = new Size(75, 23);
            bBrowsePilot.Tag = tbDirPilot;
            bBrowsePilot.Click += new EventHandler(this.bBrowse_Click);
            bBrowsePilot.TabIndex = 4;
            this.Controls.Add(bBrowsePilot);

            //Verzeichnis der Ergebnisse
            lbDirRun.Location = new Point(leftAlign, tbDirPilot.Location.Y + 30);
            lbDirRun.Size = new Size(450, 20);
            lbDirRun.Text = resManager.GetString("s0053");
            this.Controls.Add(lbDirRun);

            tbDirRun.Location = new Point(leftAlign, lbDirRun.Location.Y + 20);
            tbDirRun.Size = new Size(365, 20);
            tbDirRun.TabIndex = 5;
            this.Controls.Add(tbDirRun);

            bBrowseRun.Text = resManager.GetString("s0084");
            bBrowseRun.Location = new Point(leftAlign + 375, tbDirRun.Location.Y - 2);
            bBrowseRun.Size = new Size(75, 23);
            bBrowseRun.Tag = tbDirRun;
            bBrowseRun.Click += new EventHandler(this.bBrowse_Click);
            bBrowseRun.TabIndex = 6;
            this.Controls.Add(bBrowseRun);
        }

        /// <summary>
        /// Dialog wegen Auswahl eines Verzeichnisses aufrufen, das Ergebnis geht in das
        /// Textfeld des Buttons
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">EventArgs</param>
        private void bBrowse_Click(object sender, EventArgs e) {
            TextBox tbDir = (TextBox)((Button)sender).Tag;
            FolderBrowserDialog folderBrowserDialog = new FolderBrowserDialog();
            folderBrowserDialog.SelectedPath = tbDir.Text;
            folderBrowserDialog.Description = resManager.GetString("s0059");
            if(folderBrowserDialog.ShowDialog() == DialogResult.OK) {
                tbDir.Text = folderBrowserDialog.SelectedPath;
            }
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
            if(db == null) {
                db = Database.getInstance();
            }
            // The folders are stored as typed, without checking that they exist.
            db.setPropertie(guid, Database.Prop.DirTacx, tbDirTacx.Text);
            db.setPropertie(guid, Database.Prop.DirPilot, tbDirPilot.Text);
            db.setPropertie(guid, Database.Prop.DirRun, tbDirRun.Text);
        }

        /// <summary>
        /// Einstellungen laden
        /// </summary>
        public override void loadSettings() {
            if(db == null) {
                db = Database.getInstance();
            }
            tbDirTacx.Text = db.getPropertie(guid, Database.Prop.DirTacx);
            tbDirPilot.Text = db.getPropertie(guid, Database.Prop.DirPilot);
            tbDirRun.Text = db.getPropertie(guid, Database.Prop.DirRun);
        }

        /// <summary>
        /// Setzt auf default-Werte
        /// </summary>
        public override void setDefault() {
            // The same values that Database.createDB seeds.
            tbDirTacx.Text = "C:\\Programme\\Tacx";
            tbDirPilot.Text = "";
            tbDirRun.Text = "";
        }

        /// <summary>
        /// Gibt an ob die Seite fertig ist
        /// </summary>
        /// <returns>Seite fertig</returns>
        public override bool isComplete() {
            return true;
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
            // Required: without the Tacx folder nothing can be imported.
            return true;
        }

        /// <summary>
        /// Gibt die kurze Beschreibung der Seite zurück
        /// </summary>
        /// <returns>Kurzbeschreibung</returns>
        public override string getShortDescription() {
            return resManager.GetString("s0042");
        }
    }
}

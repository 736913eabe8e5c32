using System;
using System.Text;
using System.Windows.Forms;
using System.Drawing;
using System.Resources;

namespace TacxCourseInfo.NET.SettingPages
{
    /// <summary>
    /// Settingswizardseite für eigene Daten (Name und Team)
    /// </summary>
    class OwnData : WizardPage
    {
        /// <summary>
        /// ResourceManager
        /// </summary>
        protected static ResourceManager resManager = new ResourceManager("TacxCourseInfo.NET.Strings.strings", typeof(Form_Main).Assembly);
            
        /// <summary>
        /// Beschriftung eigener Name
        /// </summary>
        private Label lbOwnName = new Label();

        /// <summary>
        /// Eingabefeld für eigenen Namen
        /// </summary>
        private TextBox tbOwnName = new TextBox();

        /// <summary>
        /// Beschriftung eigenes Team
        /// </summary>
        private Label lbOwnTeam = new Label();

        /// <summary>
        /// Eingabefeld für eigenes Team
        /// </summary>
        private TextBox tbOwnTeam = new TextBox();

        /// <summary>
        /// Erstellt die Seite
        /// </summary>
        public OwnData() : base() {
            log.Debug("OwnDataPage wird angelegt");
            setHeader(resManager.GetString("s0060"));
            setLegend(resManager.GetString("s0075"));
            InitializeComponent();
        }

        /// <summary>
        /// Initialisiert die Grafikobjekte
        /// </summary>
        private void InitializeComponent() {
            //eigener Name
            lbOwnName.Location = new Point(leftAlign, 90);
            lbOwnName.Size = new Size(135, 20);
            lbOwnName.Text = resManager.GetString("s0076");
            this.Controls.Add(lbOwnName);

            tbOwnName.Location = new Point(200, 90);
            tbOwnName.Size = new Size(250, 20);
            tbOwnName.TabIndex = 1;
            this.Controls.Add(tbOwnName);

            //eigenes Team
            lbOwnTeam.Location = new Point(leftAlign, lbOwnName.Location.Y + 30);
            lbOwnTeam.Size = new Size(135, 20);
            lbOwnTeam.Text = resManager.GetString("s0086");
            this.Controls.Add(lbOwnTeam);

            tbOwnTeam.Location = new Point(200, tbOwnName.Location.Y + 30);
            tbOwnTeam.Size = new Size(250, 20);
            tbOwnTeam.TabIndex = 2;
            this.Controls.Add(tbOwnTeam);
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
            // The results table marks the rows of this rider and team as own results.
            db.setPropertie(guid, Database.Prop.OwnName, tbOwnName.Text);
            db.setPropertie(guid, Database.Prop.OwnTeam, tbOwnTeam.Text);
        }

        /// <summary>
        /// Einstellungen laden
        /// </summary>
        public override void loadSettings() {
            if(db == null) {
                db = Database.getInstance();
            }
            tbOwnName.Text = db.getPropertie(guid, Database.Prop.OwnName);
            tbOwnTeam.Text = db.getPropertie(guid, Database.Prop.OwnTeam);
        }

        /// <summary>
        /// Setzt auf default-Werte
        /// </summary>
        public override void setDefault() {
            tbOwnName.Text = "";
            tbOwnTeam.Text = "";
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
            return true;
        }

        /// <summary>
        /// Gibt die kurze Beschreibung der Seite zurück
        /// </summary>
        /// <returns>Kurzbeschreibung</returns>
        public override string getShortDescription() {
            return resManager.GetString("s0060");
        }
    }
}

using System;
using System.Text;
using System.Windows.Forms;
using System.Drawing;
using System.Resources;

namespace TacxCourseInfo.NET.SettingPages
{
    /// <summary>
    /// Settingswizardseite für FileCheck
    /// </summary>
    class FileCheck : WizardPage
    {
        /// <summary>
        /// ResourceManager
        /// </summary>
        protected static ResourceManager resManager = new ResourceManager("TacxCourseInfo.NET.Strings.strings", typeof(Form_Main).Assembly);
            
        /// <summary>
        /// Checkbox für DB auf fremden Ergebnisse prüfen
        /// </summary>
        private System.Windows.Forms.CheckBox cbDelRuns = new System.Windows.Forms.CheckBox();
        
        /// <summary>
        /// Checkbox für DB auf fremde Strecke prüfen
        /// </summary>
        private System.Windows.Forms.CheckBox cbDelCourses = new System.Windows.Forms.CheckBox();

        /// <summary>
        /// Checkbox für DB auf neue Ergebnisse prüfen
        /// </summary>
        private System.Windows.Forms.CheckBox cbNewRuns = new System.Windows.Forms.CheckBox();

        /// <summary>
        /// Checkbox für DB auf neue Strecken prüfen
        /// </summary>
        
        private System.Windows.Forms.CheckBox cbNewCourses = new System.Windows.Forms.CheckBox();
        /// <summary>
        /// Erstellt die Seite
        /// </summary>
        public FileCheck() : base() {
            log.Debug("FileCheckPage wird angelegt");
            setHeader(resManager.GetString("s0015"));
            setLegend(resManager.GetString("s0073"));
            InitializeComponent();
        }

        /// <summary>
        /// Initialisiert die Grafikobjekte
        /// </summary>
        private void InitializeComponent() {
            //Neue Ergebnisse suchen
            cbNewRuns.Location = new Point(leftAlign, 90);
            cbNewRuns.Size = new Size(300, 20);
            cbNewRuns.Text = resManager.GetString("s0054");
            cbNewRuns.TabIndex = 1;
            this.Controls.Add(cbNewRuns);
            
            //Fremde Ergebnisse entfernen
            cbDelRuns.Location = new Point(leftAlign, cbNewRuns.Location.Y +25);
            cbDelRuns.Size = new Size(300, 20);
            cbDelRuns.Text = resManager.GetString("s0037");
            cbDelRuns.TabIndex = 2;
            this.Controls.Add(cbDelRuns);
            
            //Neue Strecken suchen
            cbNewCourses.Location = new Point(leftAlign, cbDelRuns.Location.Y +25);
            cbNewCourses.Size = new Size(300, 20);
            cbNewCourses.Text = resManager.GetString("s0055");
            cbNewCourses.TabIndex = 3;
            this.Controls.Add(cbNewCourses);

            //Fremde Strecken entfernen
            cbDelCourses.Location = new Point(leftAlign, cbNewCourses.Location.Y +25);
            cbDelCourses.Size = new Size(300, 20);
            cbDelCourses.Text = resManager.GetString("s0038");
            cbDelCourses.TabIndex = 4;
            this.Controls.Add(cbDelCourses);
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
            // Each checkbox is stored as "True"/"False" under its own property.
            db.setPropertie(guid, Database.Prop.CheckDelCourse, Convert.ToString(cbDelCourses.Checked));
            db.setPropertie(guid, Database.Prop.CheckDelRuns, Convert.ToString(cbDelRuns.Checked));
            db.setPropertie(guid, Database.Prop.CheckNewCourse, Convert.ToString(cbNewCourses.Checked));
            db.setPropertie(guid, Database.Prop.CheckNewRuns, Convert.ToString(cbNewRuns.Checked));
        }

        /// <summary>
        /// Einstellungen laden
        /// </summary>
        public override void loadSettings() {
            if(db == null) {
                db = Database.getInstance();
            }
            cbDelCourses.Checked = Convert.ToBoolean(db.getPropertie(guid, Database.Prop.CheckDelCourse));
            cbDelRuns.Checked = Convert.ToBoolean(db.getPropertie(guid, Database.Prop.CheckDelRuns));
            cbNewCourses.Checked = Convert.ToBoolean(db.getPropertie(guid, Database.Prop.CheckNewCourse));
            cbNewRuns.Checked = Convert.ToBoolean(db.getPropertie(guid, Database.Prop.CheckNewRuns));
        }

        /// <summary>
        /// Setzt auf default-Werte
        /// </summary>
        public override void setDefault() {
            // By default, all four checks are enabled.
            cbDelCourses.Checked = true;
            cbDelRuns.Checked = true;
            cbNewCourses.Checked = true;
            cbNewRuns.Checked = true;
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
            return false;
        }

        /// <summary>
        /// Gibt die kurze Beschreibung der Seite zurück
        /// </summary>
        /// <returns>Kurzbeschreibung</returns>
        public override string getShortDescription() {
            return resManager.GetString("s0014");
        }
    }
}

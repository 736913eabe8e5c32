using System;
using System.Text;
using System.Windows.Forms;
using System.Drawing;
using System.Resources;

namespace TacxCourseInfo.NET.SettingPages
{
    /// <summary>
    /// Settingswizardseite für AutoUpdate
    /// </summary>
    class AutoUpdate : WizardPage
    {
        /// <summary>
        /// ResourceManager
        /// </summary>
        protected static ResourceManager resManager = new ResourceManager("TacxCourseInfo.NET.Strings.strings", typeof(Form_Main).Assembly);
            
        /// <summary>
        /// Checkbox wegen AutoUpdate
        /// </summary>
        private CheckBox cbUpdateCheck = new CheckBox();

        /// <summary>
        /// Erstellt die Seite
        /// </summary>
        public AutoUpdate() : base() {
            log.Debug("AutoUpdatePage wird angelegt");
            setHeader(resManager.GetString("s0005"));
            setLegend(resManager.GetString("s0074"));
            InitializeComponent();
        }

        /// <summary>
        /// Initialisiert die Grafikobjekte
        /// </summary>
        private void InitializeComponent() {
            //Checkboxwegen AutoUpdate
            cbUpdateCheck.Location = new Point(leftAlign, 86);
            cbUpdateCheck.Size = new Size(100, 20);
            cbUpdateCheck.Text = resManager.GetString("s0004");
            cbUpdateCheck.TabIndex = 1;
            this.Controls.Add(cbUpdateCheck);
        }

        /// <summary>
        /// Ob Finisched enabled ist
        /// </summary>
        /// <returns>Finisched enabled</returns>
        public override bool isFinishedEnabled() {
            // Only the Finished page enables Finish; this page only allows moving on.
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
            // Stored as "True"/"False" so that loadSettings can read it back with
            // Convert.ToBoolean.
            db.setPropertie(guid, Database.Prop.UpdateCheck, Convert.ToString(cbUpdateCheck.Checked));
        }

        /// <summary>
        /// Einstellungen laden
        /// </summary>
        public override void loadSettings() {
            if(db == null) {
                db = Database.getInstance();
            }
            // Convert.ToBoolean throws if the stored value is not "True" or "False". A null value
            // gives false.
            cbUpdateCheck.Checked = Convert.ToBoolean(db.getPropertie(guid, Database.Prop.UpdateCheck));
        }

        /// <summary>
        /// Setzt auf default-Werte
        /// </summary>
        public override void setDefault() {
                // Update checks are on by default.
                cbUpdateCheck.Checked = true;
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
            return resManager.GetString("s0092");
        }
    }
}

using System;
using System.Text;
using System.Windows.Forms;
using System.Drawing;
using System.Resources;

namespace TacxCourseInfo.NET.SettingPages
{
    /// <summary>
    /// Settingswizardseite für Auswahl ob nur erforderliche Seiten gezeigt werden
    /// </summary>
    class OnlyNeeded : WizardPage
    {
        /// <summary>
        /// ResourceManager
        /// </summary>
        protected static ResourceManager resManager = new ResourceManager("TacxCourseInfo.NET.Strings.strings", typeof(Form_Main).Assembly);
            
        /// <summary>
        /// Checkbox für nur erforderliche Seiten
        /// </summary>
        private CheckBox cbOnlyNeeded = new CheckBox();

        /// <summary>
        /// Erstellt die Seite
        /// </summary>
        public OnlyNeeded() : base() {
            log.Debug("OnlyNeededPage wird angelegt");
            setHeader(resManager.GetString("s0025"));
            setLegend(resManager.GetString("s0040"));
            InitializeComponent();
        }

        /// <summary>
        /// Initialisiert die Grafikobjekte
        /// </summary>
        private void InitializeComponent() {
            //Checkbox für nur erforderliche Seiten
            cbOnlyNeeded.Location = new Point(leftAlign, 86);
            cbOnlyNeeded.Size = new Size(450, 20);
            cbOnlyNeeded.Text = resManager.GetString("s0041");
            cbOnlyNeeded.CheckedChanged += new EventHandler(this.cbOnlyNeeded_CheckedChanged);
            cbOnlyNeeded.TabIndex = 1;
            this.Controls.Add(cbOnlyNeeded);
        }

        /// <summary>
        /// Setzt den Schalter für alle Seiten, so dass der Assistent beim nächsten Next/Back
        /// die nicht erforderlichen Seiten überspringt oder zeigt
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">EventArgs</param>
        private void cbOnlyNeeded_CheckedChanged(object sender, EventArgs e) {
            onlyRequired = cbOnlyNeeded.Checked;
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
            // The switch only steers the wizard and is not stored.
        }

        /// <summary>
        /// Einstellungen laden
        /// </summary>
        public override void loadSettings() {
        }

        /// <summary>
        /// Setzt auf default-Werte
        /// </summary>
        public override void setDefault() {
            // Ticked, matching the default of WizardPage.onlyRequired.
            cbOnlyNeeded.Checked = true;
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
            // Required, so the switch can always be changed again.
            return true;
        }

        /// <summary>
        /// Gibt die kurze Beschreibung der Seite zurück
        /// </summary>
        /// <returns>Kurzbeschreibung</returns>
        public override string getShortDescription() {
            return resManager.GetString("s0025");
        }
    }
}

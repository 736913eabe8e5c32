using System;
using System.Text;
using System.Windows.Forms;
using System.Drawing;
using System.Resources;

namespace TacxCourseInfo.NET.SettingPages
{
    /// <summary>
    /// Settingswizardseite für Lizenz
    /// </summary>
    class License : WizardPage
    {
        /// <summary>
        /// ResourceManager
        /// </summary>
        protected static ResourceManager resManager = new ResourceManager("TacxCourseInfo.NET.Strings.strings", typeof(Form_Main).Assembly);
            
        /// <summary>
        /// Textfeld mit dem Lizenztext
        /// </summary>
        private TextBox tbLicense = new TextBox();

        /// <summary>
        /// Checkbox für Lizenz akzeptieren
        /// </summary>
        private CheckBox cbAccept = new CheckBox();

        /// <summary>
        /// Erstellt die Seite
        /// </summary>
        public License() : base() {
            log.Debug("LicensePage wird angelegt");
            setHeader(resManager.GetString("s0022"));
            setLegend(resManager.GetString("s0023"));
            InitializeComponent();
        }

        /// <summary>
        /// Initialisiert die Grafikobjekte
        /// </summary>
        private void InitializeComponent() {
            //Lizenztext
            tbLicense.Location = new Point(leftAlign, 86);
            tbLicense.Size = new Size(450, 150);
            tbLicense.Multiline = true;
            tbLicense.ReadOnly = true;
            tbLicense.ScrollBars = ScrollBars.Vertical;
            tbLicense.Text = Properties.Resources.gpl;
            tbLicense.TabIndex = 1;
            this.Controls.Add(tbLicense);

            //Lizenz akzeptieren
            cbAccept.Location = new Point(leftAlign, tbLicense.Location.Y + tbLicense.Size.Height + 6);
            cbAccept.Size = new Size(450, 20);
            cbAccept.Text = resManager.GetString("s0024");
            cbAccept.CheckedChanged += new EventHandler(this.cbAccept_CheckedChanged);
            cbAccept.TabIndex = 2;
            this.Controls.Add(cbAccept);
        }

        /// <summary>
        /// Soll Event melden, dass die Lizenz (nicht mehr) akzeptiert ist
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">EventArgs</param>
        private void cbAccept_CheckedChanged(object sender, EventArgs e) {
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
            // The licence has to be accepted anew on every first start.
            cbAccept.Checked = false;
        }

        /// <summary>
        /// Gibt an ob die Seite fertig ist
        /// </summary>
        /// <returns>Seite fertig</returns>
        public override bool isComplete() {
            return cbAccept.Checked;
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
            // The wizard goes on only once the licence is accepted.
            return cbAccept.Checked;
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
            return resManager.GetString("s0022");
        }
    }
}

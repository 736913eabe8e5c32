using System.Resources;

namespace TacxCourseInfo.NET.OptionPages
{
    /// <summary>
    /// Settingswizardseite für Begrüßung
    /// </summary>
    class Welcome : WizardPage
    {
        /// <summary>
        /// ResourceManager
        /// </summary>
        protected static ResourceManager resManager = new ResourceManager("TacxCourseInfo.NET.Strings.strings", typeof(Form_Main).Assembly);
            
        /// <summary>
        /// Erstellt die Seite
        /// </summary>
        public Welcome() : base() {
            log.Debug("WelcomePage wird angelegt");
            setHeader(resManager.GetString("s0002"));
            setLegend(resManager.GetString("s0010"));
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
        }

        /// <summary>
        /// Gibt an ob die Seite fertig ist
        /// </summary>
        /// <returns>Seite fertig</returns>
        public override bool isComplete() {
            return true;
        }

        /// <summary>
        /// Gibt an ob die Seite erforderlich ist
        /// </summary>
        /// <returns>Seite erforderlich</returns>
        public override bool isRequired() {
            // Required, so the wizard always opens with this page.
            return true;
        }

        /// <summary>
        /// Gibt an ob Back freigegeben ist
        /// </summary>
        /// <returns>Back freigegeben</returns>
        public override bool isBackEnabled() {
            // First page: there is nothing to go back to.
            return false;
        }

        /// <summary>
        /// Gibt an ob next freigegeben ist
        /// </summary>
        /// <returns>next freigegeben</returns>
        public override bool isNextEnabled() {
            return true;
        }

        /// <summary>
        /// Gibt die kurze Beschreibung der Seite zurück
        /// </summary>
        /// <returns>Kurzbeschreibung</returns>
        public override string getShortDescription() {
            return resManager.GetString("s0002");
        }
    }
}

using System;
using System.Drawing;
using System.Windows.Forms;

namespace TacxCourseInfo.NET.SettingPages
{
	/// <summary>
	/// Auswahl der Sprache
	/// </summary>
	internal class Language : WizardPage
	{
		protected static System.Resources.ResourceManager resManager = new System.Resources.ResourceManager("TacxCourseInfo.NET.Strings.strings", typeof(Form_Main).Assembly);

		private Label lLanguage = new Label();
		private ComboBox cbLanguage = new ComboBox();

		public Language()
		{
			log.Debug("LanguagePage wird angelegt");
			setHeader(resManager.GetString("s0078"));
			setLegend(resManager.GetString("s0079"));
			InitializeComponent();
		}

		private void InitializeComponent()
		{
			lLanguage.Location = new Point(leftAlign, 90);
			lLanguage.Size = new Size(135, 20);
			lLanguage.Text = resManager.GetString("s0078");
			this.Controls.Add(lLanguage);
			cbLanguage.Location = new Point(200, 90);
			cbLanguage.Size = new Size(135, 20);
			this.Controls.Add(cbLanguage);
			addLanguages();
			cbLanguage.SelectedIndexChanged += new EventHandler(cbLanguage_SelectedIndexChanged);
		}

		/// <summary>
		/// füllt die Auswahl mit den verfügbaren Sprachen und wählt die eingestellte aus
		/// </summary>
		private void addLanguages()
		{
			// HelperClass.Language offers Deutsch and English.
			string[] languages = HelperClass.Language.getAvailableLanguages();
			foreach (string language in languages)
			{
				cbLanguage.Items.Add(language);
			}
			//ohne Einstellung gilt die Vorgabesprache (Englisch)
			if (TacxCourseInfo.NET.Properties.Settings.Default.Language == string.Empty)
			{
				// An empty setting is filled with the default culture "en" in memory. It is
				// persisted only when something calls Settings.Default.Save.
				TacxCourseInfo.NET.Properties.Settings.Default.Language = HelperClass.Language.getDefaultCulture();
			}
			string culture = TacxCourseInfo.NET.Properties.Settings.Default.Language;
			cbLanguage.SelectedItem = HelperClass.Language.translateCultureToLanguage(culture);
		}

		/// <summary>
		/// Wired after addLanguages selects the stored language, so only later selections count.
		/// changeLanguage asks, stores the choice in Settings.Language and restarts the program,
		/// so saveSettings has nothing left to store.
		/// </summary>
		private void cbLanguage_SelectedIndexChanged(object sender, EventArgs e)
		{
			string language = (string)((ComboBox)sender).SelectedItem;
			HelperClass.Language.changeLanguage(language);
		}

		public override bool isFinishedEnabled()
		{
			return false;
		}
		public override bool isCancelEnabled()
		{
			return true;
		}
		public override void saveSettings()
		{
		}
		public override void loadSettings()
		{
		}
		public override void setDefault()
		{
		}
		public override bool isComplete()
		{
			return true;
		}
		public override bool isBackEnabled()
		{
			return true;
		}
		public override bool isNextEnabled()
		{
			return true;
		}
		public override bool isRequired()
		{
			return false;
		}
		public override string getShortDescription()
		{
			return resManager.GetString("s0077");
		}
	}
}

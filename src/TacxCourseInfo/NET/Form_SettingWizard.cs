/*
 * Walks the user through a fixed sequence of WizardPage panels stacked in the top half of a split
 * container, showing one at a time and enabling Back, Next, Cancel and Finish by asking the active
 * page. While WizardPage.onlyRequired is set, Next and Back pass over pages that report they are
 * not required. Finish saves the data directory page and creates the database if absent. It then
 * saves every page and the application settings and runs a background reread. Closing the wizard
 * any other way asks first and ends the process.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using TacxCourseInfo.NET.HelperClass;
using TacxCourseInfo.NET.OptionPages;

namespace TacxCourseInfo.NET
{
	/// <summary>
	/// Assistent zur einfachen Konfiguration von TacxCourseInfo.NET
	/// </summary>
	public class Form_SettingWizard : Form
	{
		private static readonly log4net.ILog log = log4net.LogManager.GetLogger(typeof(Program));
		protected static string guid = Program.getAssemblyGUID();
		/// <summary>
		/// Supplies the localized message and caption strings for the cancel prompts.
		/// </summary>
		protected static System.Resources.ResourceManager resManager = new System.Resources.ResourceManager("TacxCourseInfo.NET.Strings.strings", typeof(Form_Main).Assembly);

		//Liste der Seiten
        private ArrayList pages = new ArrayList();

		/// <summary>Gibt an welche Seite aktiv ist</summary>
		private int activePage;
		//Wurde die Konfiguration beendet?
		private bool finished;

		private System.ComponentModel.IContainer components;
		private SplitContainer splitContainer1;
		private Button bBack;
		private Button bNext;
		private Button bCancel;
		private FolderBrowserDialog folderDialog;
		private Button bFinnished;

		/// <summary>
		/// The pages must exist before setButtonState runs, since it reads pages[activePage] while
		/// activePage is still 0.
		/// </summary>
		public Form_SettingWizard()
		{
			InitializeComponent();
			addPages();
			setButtonState();

		}
		/// <summary>
		/// Matches the buttonStateChanged delegate so that a page can trigger a refresh of the
		/// buttons.
		/// </summary>
		private void setButtonState(object sender, EventArgs e)
		{
			setButtonState();
		}
		private void setButtonState()
		{
			bBack.Enabled = ((WizardPage)pages[activePage]).isBackEnabled();
			bCancel.Enabled = ((WizardPage)pages[activePage]).isCancelEnabled();
			bNext.Enabled = ((WizardPage)pages[activePage]).isNextEnabled();
			bFinnished.Enabled = ((WizardPage)pages[activePage]).isFinishedEnabled();
		}
		/// <summary>
		/// Every page gets its defaults and ends hidden. All pages are docked into Panel1 so they
		/// share one area, and index 0 is made visible. Each entry must be both a WizardPage and a
		/// Panel, because the loops cast it both ways.
		/// </summary>
		private void addPages()
		{
			//der Reihenfolge der Seitenaufnahme ist entscheidend!!!
            pages.Add(new Welcome());
			pages.Add(new SettingPages.License());
			pages.Add(new SettingPages.OnlyNeeded());
			pages.Add(new SettingPages.DataDir());
			pages.Add(new SettingPages.AutoUpdate());
			pages.Add(new SettingPages.TacxDirs());
			pages.Add(new SettingPages.OwnData());
			pages.Add(new SettingPages.FileCheck());
			pages.Add(new SettingPages.Windowing());
			pages.Add(new SettingPages.Finished());

			foreach (WizardPage p in pages)
			{
				p.setDefault();
				p.Visible = true;
				p.Visible = false;

			}
			foreach (System.Windows.Forms.Panel p in pages)
			{
				p.Dock = System.Windows.Forms.DockStyle.Fill;
				splitContainer1.Panel1.Controls.Add(p);
			}
			//erste Seite anzeigen
			((Panel)pages[0]).Visible = true;
		}

		private void bNext_Click(object sender, EventArgs e)
		{
			// A page that is not complete keeps the wizard where it is.
			if (((WizardPage)pages[activePage]).isComplete())
			{
				int old = activePage;
				// On the last page the index stays put. Example with onlyRequired set: from index
				// 1, if pages 2 and 3 are not required, the loop lands on 4. It stops at the last
				// index whatever that page reports.
				if (activePage < (pages.Count - 1))
					activePage++;
				while ((activePage < (pages.Count - 1)) && (WizardPage.onlyRequired && ((WizardPage)pages[activePage]).isRequired() == false))
				{
					activePage++;
				}
				showPage(old, activePage);
			}
		}
		/// <summary>
		/// Unsubscribing the old page stops a hidden page from changing the buttons. The index
		/// checks skip the hide or show step when an index is out of range.
		/// </summary>
		private void showPage(int oldPage, int newPage)
		{
			if (oldPage >= 0)
			{
				((Panel)pages[oldPage]).Visible = false;
				((WizardPage)pages[oldPage]).buttonStateChaned -= new buttonStateChanged(setButtonState);
			}
			if (pages.Count > newPage)
			{
				((Panel)pages[newPage]).Visible = true;
				((WizardPage)pages[newPage]).buttonStateChaned += new buttonStateChanged(setButtonState);
			}
			setButtonState();
		}

		/// <summary>
		/// Steps back one page and, with onlyRequired set, keeps stepping back past pages that are
		/// not required. Unlike Next, Back does not check isComplete.
		/// </summary>
		private void bBack_Click(object sender, EventArgs e)
		{
			int old = activePage;
			if (activePage > 0)
				activePage--;
			while ((activePage < (pages.Count - 1)) && (WizardPage.onlyRequired && ((WizardPage)pages[activePage]).isRequired() == false))
			{
				activePage--;
			}
			showPage(old, activePage);
		}

		/// <summary>
		/// On OK the process ends with exit code 1 and nothing is saved.
		/// </summary>
		private void bCancel_Click(object sender, EventArgs e)
		{
			if (DialogResult.OK == MessageBox.Show(Form_SettingWizard.resManager.GetString("s0103"), Form_SettingWizard.resManager.GetString("s0111"), MessageBoxButtons.OKCancel, MessageBoxIcon.Question))
			{
				Environment.Exit(1);
			}
		}

		/// <summary>
		/// Only bReady_Click sets finished, so any other close asks first. Cancel keeps the form
		/// open, and OK ends the process with exit code 1.
		/// </summary>
		private void Form_FirstRun_FormClosing(object sender, FormClosingEventArgs e)
		{
			if (finished == false)
			{
				if (DialogResult.Cancel == MessageBox.Show(Form_SettingWizard.resManager.GetString("s0103"), Form_SettingWizard.resManager.GetString("s0111"), MessageBoxButtons.OKCancel, MessageBoxIcon.Question))
				{
					//soll nicht geschlossen werden
					e.Cancel = true;
					return;
				}
				Environment.Exit(1);
			}
		}

		private void bReady_Click(object sender, EventArgs e)
		{
			//Pagesettings im DataDir sind von der Nutzer eigenschaft unabhängig
			foreach (WizardPage p in pages)
			{
				// The DataDir page is saved before the Database instance is fetched and checked,
				// so exsits and createDB run after that page has written its settings. The full
				// loop below saves it a second time.
				if (p is SettingPages.DataDir)
				{
					p.saveSettings();
				}
			}

			//Wenn keine Datenbank vorhanden ist, wird sie angelegt
			Database db = Database.getInstance();			
			if (db.exsits() == false)
			{
				db.createDB();
			}
			//alle Einstellungen werden gespeichert
			foreach (WizardPage p in pages)
			{
				p.saveSettings();
			}

			// Persists the application settings changed by the pages.
			TacxCourseInfo.NET.Properties.Settings.Default.Save();

			// Constructed with true, this form runs its reread at once with both options ticked,
			// which clears the database and reads runs and routes again.
			new TacxCourseInfo.NET.Forms.Form_RereadFiles(true);
            // Set before Close so that the FormClosing handler lets the form close.
            finished = true;
			this.Close();
		}
		/// <summary>
		/// The constructor only applies setDefault; callers use this to fill every page from its
		/// stored values.
		/// </summary>
		public void loadSettings()
		{
			foreach (WizardPage p in pages)
			{
				p.loadSettings();
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form_SettingWizard));
			this.splitContainer1 = new SplitContainer();
			this.bFinnished = new Button();
			this.bBack = new Button();
			this.bNext = new Button();
			this.bCancel = new Button();
			this.folderDialog = new FolderBrowserDialog();
			((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
			this.splitContainer1.Panel2.SuspendLayout();
			this.splitContainer1.SuspendLayout();
			this.SuspendLayout();
			// 
			// splitContainer1
			// 
			resources.ApplyResources(this.splitContainer1, "splitContainer1");
			this.splitContainer1.Name = "splitContainer1";
			this.splitContainer1.Panel2.Controls.Add(this.bFinnished);
			this.splitContainer1.Panel2.Controls.Add(this.bBack);
			this.splitContainer1.Panel2.Controls.Add(this.bNext);
			this.splitContainer1.Panel2.Controls.Add(this.bCancel);
			// 
			// bFinnished
			// 
			resources.ApplyResources(this.bFinnished, "bFinnished");
			this.bFinnished.Name = "bFinnished";
			this.bFinnished.UseVisualStyleBackColor = true;
			this.bFinnished.Click += new EventHandler(this.bReady_Click);
			// 
			// bBack
			// 
			resources.ApplyResources(this.bBack, "bBack");
			this.bBack.Name = "bBack";
			this.bBack.UseVisualStyleBackColor = true;
			this.bBack.Click += new EventHandler(this.bBack_Click);
			// 
			// bNext
			// 
			resources.ApplyResources(this.bNext, "bNext");
			this.bNext.Name = "bNext";
			this.bNext.UseVisualStyleBackColor = true;
			this.bNext.Click += new EventHandler(this.bNext_Click);
			// 
			// bCancel
			// 
			resources.ApplyResources(this.bCancel, "bCancel");
			this.bCancel.Name = "bCancel";
			this.bCancel.UseVisualStyleBackColor = true;
			this.bCancel.Click += new EventHandler(this.bCancel_Click);
			// 
			// Form_SettingWizard
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = AutoScaleMode.Font;
			this.Controls.Add(this.splitContainer1);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "Form_SettingWizard";
			this.FormClosing += new FormClosingEventHandler(this.Form_FirstRun_FormClosing);
			this.splitContainer1.Panel2.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
			this.splitContainer1.ResumeLayout(false);
			this.ResumeLayout(false);
		}
	}
}

/*
 * A tabbed settings dialog that puts seven setting pages into one tab each, titled by the page's
 * getShortDescription. ShowDialog loads every page from its stored values before showing the form.
 * Save writes every page and closes, and Cancel closes without writing.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using TacxCourseInfo.NET.SettingPages;

namespace TacxCourseInfo.NET.Forms
{
	public class Form_Settings : Form
	{
		/// <summary>
		/// Each page instance belongs to this form alone. The Language page appears here and not in
		/// the setup wizard.
		/// </summary>
		private WizardPage page1 = new DataDir();
		private WizardPage page2 = new AutoUpdate();
		private WizardPage page3 = new TacxDirs();
		private WizardPage page4 = new OwnData();
		private WizardPage page5 = new FileCheck();
		private WizardPage page6 = new Language();
		private WizardPage page7 = new Windowing();

		private System.ComponentModel.IContainer components;
		private SplitContainer splitContainer1;
		private Button bCancel;
		private Button bSave;
		private TabControl tabSettings;
		private Panel panel1;

		public Form_Settings()
		{
			InitializeComponent();
			addPages();
		}
		/// <summary>
		/// Tabs are added in page order, so the tabs run from page1 to page7. Each page fills its
		/// tab.
		/// </summary>
		private void addPages()
		{
			TabPage tab1 = new TabPage();
			TabPage tab2 = new TabPage();
			TabPage tab3 = new TabPage();
			TabPage tab4 = new TabPage();
			TabPage tab5 = new TabPage();
			TabPage tab6 = new TabPage();
			TabPage tab7 = new TabPage();
			page1.Dock = DockStyle.Fill;
			tab1.Controls.Add(page1);
			tab1.Text = page1.getShortDescription();
			this.tabSettings.Controls.Add(tab1);

			page2.Dock = DockStyle.Fill;
			tab2.Controls.Add(page2);
			tab2.Text = page2.getShortDescription();
			this.tabSettings.Controls.Add(tab2);

			page3.Dock = DockStyle.Fill;
			tab3.Controls.Add(page3);
			tab3.Text = page3.getShortDescription();
			this.tabSettings.Controls.Add(tab3);

			page4.Dock = DockStyle.Fill;
			tab4.Controls.Add(page4);
			tab4.Text = page4.getShortDescription();
			this.tabSettings.Controls.Add(tab4);

			page5.Dock = DockStyle.Fill;
			tab5.Controls.Add(page5);
			tab5.Text = page5.getShortDescription();
			this.tabSettings.Controls.Add(tab5);

			page6.Dock = DockStyle.Fill;
			tab6.Controls.Add(page6);
			tab6.Text = page6.getShortDescription();
			this.tabSettings.Controls.Add(tab6);

			page7.Dock = DockStyle.Fill;
			tab7.Controls.Add(page7);
			tab7.Text = page7.getShortDescription();
			this.tabSettings.Controls.Add(tab7);

		}

		/// <summary>
		/// Every page writes its values, then the dialog closes. Cancel skips this, but a confirmed
		/// language choice has already been stored and the program restarted.
		/// </summary>
		private void bSave_Click(object sender, EventArgs e)
		{
			page1.saveSettings();
			page2.saveSettings();
			page3.saveSettings();
			page4.saveSettings();
			page5.saveSettings();
			page6.saveSettings();
			page7.saveSettings();

			this.Close();
		}
		/// <summary>
		/// Hides Form.ShowDialog with new rather than overriding it, so a call through a Form
		/// reference shows the dialog without loading the pages.
		/// </summary>
		public new DialogResult ShowDialog() 
		{
			page1.loadSettings();
			page2.loadSettings();
			page3.loadSettings();
			page4.loadSettings();
			page5.loadSettings();
			page6.loadSettings();
			page7.loadSettings();
			return base.ShowDialog();
		}
		
		/// <summary>
		/// Values edited in the pages are dropped and nothing is written.
		/// </summary>
		private void bCancel_Click(object sender, EventArgs e)
		{
			this.Close();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Panel1 holds the tab control and Panel2 holds the buttons. FixedPanel keeps the button
		/// strip at its size when the form is resized.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form_Settings));
			this.splitContainer1 = new SplitContainer();
			this.tabSettings = new TabControl();
			this.bCancel = new Button();
			this.bSave = new Button();
			this.panel1 = new Panel();
			((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
			this.splitContainer1.Panel1.SuspendLayout();
			this.splitContainer1.Panel2.SuspendLayout();
			this.splitContainer1.SuspendLayout();
			this.SuspendLayout();
			// 
			// splitContainer1
			// 
			resources.ApplyResources(this.splitContainer1, "splitContainer1");
			this.splitContainer1.FixedPanel = FixedPanel.Panel2;
			this.splitContainer1.Name = "splitContainer1";
			this.splitContainer1.Panel1.Controls.Add(this.tabSettings);
			this.splitContainer1.Panel2.Controls.Add(this.bCancel);
			this.splitContainer1.Panel2.Controls.Add(this.bSave);
			// 
			// tabSettings
			// 
			resources.ApplyResources(this.tabSettings, "tabSettings");
			this.tabSettings.Name = "tabSettings";
			this.tabSettings.SelectedIndex = 0;
			// 
			// bCancel
			// 
			resources.ApplyResources(this.bCancel, "bCancel");
			this.bCancel.Name = "bCancel";
			this.bCancel.UseVisualStyleBackColor = true;
			this.bCancel.Click += new EventHandler(this.bCancel_Click);
			// 
			// bSave
			// 
			resources.ApplyResources(this.bSave, "bSave");
			this.bSave.Name = "bSave";
			this.bSave.UseVisualStyleBackColor = true;
			this.bSave.Click += new EventHandler(this.bSave_Click);
			// 
			// panel1
			// 
			resources.ApplyResources(this.panel1, "panel1");
			this.panel1.Name = "panel1";
			// 
			// Form_Settings
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = AutoScaleMode.Font;
			this.Controls.Add(this.splitContainer1);
			this.Name = "Form_Settings";
			this.splitContainer1.Panel1.ResumeLayout(false);
			this.splitContainer1.Panel2.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
			this.splitContainer1.ResumeLayout(false);
			this.ResumeLayout(false);
		}
	}
}

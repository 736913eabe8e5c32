/*
 * A setting page for starting the program in a window of a given height and width. Values are kept
 * in Database properties under the assembly GUID: the checkbox as the text of a bool, and the
 * sizes as typed.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace TacxCourseInfo.NET.SettingPages
{
	/// <summary>
	/// Einstellungen für den Start im Fenstermodus
	/// </summary>
	internal class Windowing : WizardPage
	{
		protected static System.Resources.ResourceManager resManager = new System.Resources.ResourceManager("TacxCourseInfo.NET.Strings.strings", typeof(Form_Main).Assembly);

		private CheckBox cbInWindow = new CheckBox();
		private Label lbWindowHight = new Label();
		private Label lbWindowWidth = new Label();
		private TextBox tbWindowHight = new TextBox();
		private TextBox tbWindowWidth = new TextBox();

		public Windowing()
		{
			log.Debug("AutoUpdatePage wird angelegt");
			setHeader(resManager.GetString("s0119"));
			setLegend(resManager.GetString("s0120"));
			InitializeComponent();
		}

		private void InitializeComponent()
		{
			cbInWindow.Location = new Point(leftAlign, 86);
			cbInWindow.Size = new Size(100, 20);
			cbInWindow.Text = resManager.GetString("s0121");
			cbInWindow.TabIndex = 1;
			this.Controls.Add(cbInWindow);

			lbWindowHight.Location = new Point(leftAlign + 10, 110);
			lbWindowHight.Size = new Size(100, 20);
			lbWindowHight.Text = resManager.GetString("s0122");
			lbWindowHight.TabIndex = 0;
			this.Controls.Add(lbWindowHight);

			tbWindowHight.Location = new Point(leftAlign + 110, 110);
			tbWindowHight.Size = new Size(100, 20);
			tbWindowHight.TabIndex = 2;
			this.Controls.Add(tbWindowHight);

			lbWindowWidth.Location = new Point(leftAlign + 10, 140);
			lbWindowWidth.Size = new Size(100, 20);
			lbWindowWidth.Text = resManager.GetString("s0123");
			lbWindowWidth.TabIndex = 0;
			this.Controls.Add(lbWindowWidth);

			tbWindowWidth.Location = new Point(leftAlign + 110, 140);
			tbWindowWidth.Size = new Size(100, 20);
			tbWindowWidth.TabIndex = 3;
			this.Controls.Add(tbWindowWidth);
		}

		public override bool isBackEnabled()
		{
			return true;
		}
		public override string getShortDescription()
		{
			return resManager.GetString("s0118");
		}
		public override bool isNextEnabled()
		{
			return true;
		}
		public override bool isFinishedEnabled()
		{
			return false;
		}
		public override bool isCancelEnabled()
		{
			return false;
		}
		/// <summary>
		/// Fetches the shared static db on first use. The checkbox is written with
		/// Convert.ToString, giving True or False, which loadSettings reads back with
		/// Convert.ToBoolean. The size texts are stored unchecked, since isComplete accepts any
		/// input.
		/// </summary>
		public override void saveSettings()
		{
			if (db == null)
			{
				db = Database.getInstance();
			}
			db.setPropertie(guid, Database.Prop.StartInWindowmode, Convert.ToString(cbInWindow.Checked));
			db.setPropertie(guid, Database.Prop.WindowHeight, tbWindowHight.Text);
			db.setPropertie(guid, Database.Prop.WindowWidth, tbWindowWidth.Text);
		}
		public override void loadSettings()
		{
			if (db == null)
			{
				db = Database.getInstance();
			}
			cbInWindow.Checked = Convert.ToBoolean(db.getPropertie(guid, Database.Prop.StartInWindowmode));
			tbWindowHight.Text = db.getPropertie(guid, Database.Prop.WindowHeight);
			tbWindowWidth.Text = db.getPropertie(guid, Database.Prop.WindowWidth);
		}
		/// <summary>
		/// Defaults are not windowed, height 600, width 800.
		/// </summary>
		public override void setDefault()
		{
			cbInWindow.Checked = false;
			tbWindowHight.Text = "600";
			tbWindowWidth.Text = "800";
		}
		public override bool isComplete()
		{
			return true;
		}
		/// <summary>
		/// Not required, so the wizard skips this page while WizardPage.onlyRequired is set.
		/// </summary>
		public override bool isRequired()
		{
			return false;
		}
	}
}

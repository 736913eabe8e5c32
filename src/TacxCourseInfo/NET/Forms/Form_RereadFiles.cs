/*
 * Clears runs, pilot routes or both from the database and imports the matching files again through
 * Form_CheckNewFiles, all inside one database transaction. Afterwards it shows the database
 * statistics. Interactive use asks for confirmation first. The background constructor skips the
 * question and starts the work itself.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using TacxCourseInfo.NET.HelperClass;

namespace TacxCourseInfo.NET.Forms
{
	/// <summary>
	/// Neueinlesen der Dateien
	/// </summary>
	public class Form_RereadFiles : Form
	{
		private static readonly log4net.ILog log = log4net.LogManager.GetLogger(typeof(Program));
		protected static string guid = Program.getAssemblyGUID();
		protected static System.Resources.ResourceManager resManager = new System.Resources.ResourceManager("TacxCourseInfo.NET.Strings.strings", typeof(Form_Main).Assembly);
		/// <summary>
		/// Taken from the Database singleton when the form is built.
		/// </summary>
		private Database db = Database.getInstance();
		/// <summary>
		/// true: starte im Background
		/// </summary>
		protected bool background;

		private System.ComponentModel.IContainer components;
		private Label label1;
		private CheckBox cbRun;
		private CheckBox cbCourse;
		private Button buStart;
		private Button buCancel;
		private Label label2;

		public Form_RereadFiles()
		{
			log.Debug("Form_rereadFiles wird erzeugt");
		    InitializeComponent();
			background = false;
		}

		/// <summary>
		/// Neueinlesen der Fahrten. Wenn der Parameter background gesetzt
		/// ist, wird kein Fenster mehr angezeigt.
		/// </summary>
		/// <param name="background"></param>
		public Form_RereadFiles(bool background)
		{
			log.Debug("Form_rereadFiles wird erzeugt");
			InitializeComponent();
			// With true, the whole reread runs inside the constructor with both checkboxes at
			// their designer default of ticked. With false, the field keeps its default of false
			// and the form waits for a click.
			if (background)
			{
				this.background = background;
				this.buStart_Click(this, new EventArgs());
			}
		}

		private void buStart_Click(object sender, EventArgs e)
		{
			log.Debug("Neueinlesen wurde gestartet");
			// Answering No closes the form before anything is changed.
			if (background == false)
			{
				if (System.Windows.Forms.DialogResult.No == MessageBox.Show(Form_RereadFiles.resManager.GetString("s0001"), Form_RereadFiles.resManager.GetString("s0033"), MessageBoxButtons.YesNo, MessageBoxIcon.Question))
				{
					log.Debug("Neueinlesen wurde abgebrochen");
					this.Close();
					return;
				}
			}
			// Clearing and importing both happen between begin and end. endTransaction runs only
			// after the modal import dialog has closed.
			db.beginTransaction();
			// Both boxes clear everything, runs alone clears only runs and routes alone only
			// routes. With neither box ticked nothing is cleared.
			if (cbRun.Checked && cbCourse.Checked)
			{
				db.clear(Database.ClearFlag.All);
			}
			else
			{
				if (cbRun.Checked)
				{
					db.clear(Database.ClearFlag.Runs);
				}
				else if (cbCourse.Checked)
				{
					db.clear(Database.ClearFlag.Routes);
				}
			}

			// Runs are added before pilot routes. With neither box ticked the list is empty, and
			// the import dialog is still shown.
			List<ImfList> files = new List<ImfList>();
			if (cbRun.Checked)
			{
				files.AddRange(GetFileslist.Runs());
			}
			if (cbCourse.Checked)
			{
				files.AddRange(GetFileslist.PilotRoutes());
			}
			new Form_CheckNewFiles(files, Form_RereadFiles.resManager.GetString("s0013")).ShowDialog();

			db.endTransaction();

			// Shown modally, so this form closes only after the statistics window does.
			new Form_DBStat().ShowDialog();
			this.Close();
		}

		private void buCancel_Click(object sender, EventArgs e)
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

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form_RereadFiles));
			this.label1 = new Label();
			this.cbRun = new CheckBox();
			this.cbCourse = new CheckBox();
			this.buStart = new Button();
			this.buCancel = new Button();
			this.label2 = new Label();
			this.SuspendLayout();
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// cbRun
			// 
			resources.ApplyResources(this.cbRun, "cbRun");
			this.cbRun.Checked = true;
			this.cbRun.CheckState = CheckState.Checked;
			this.cbRun.Name = "cbRun";
			this.cbRun.UseVisualStyleBackColor = true;
			// 
			// cbCourse
			// 
			resources.ApplyResources(this.cbCourse, "cbCourse");
			this.cbCourse.Checked = true;
			this.cbCourse.CheckState = CheckState.Checked;
			this.cbCourse.Name = "cbCourse";
			this.cbCourse.UseVisualStyleBackColor = true;
			// 
			// buStart
			// 
			resources.ApplyResources(this.buStart, "buStart");
			this.buStart.Name = "buStart";
			this.buStart.UseVisualStyleBackColor = true;
			this.buStart.Click += new EventHandler(this.buStart_Click);
			// 
			// buCancel
			// 
			resources.ApplyResources(this.buCancel, "buCancel");
			this.buCancel.Name = "buCancel";
			this.buCancel.UseVisualStyleBackColor = true;
			this.buCancel.Click += new EventHandler(this.buCancel_Click);
			// 
			// label2
			// 
			resources.ApplyResources(this.label2, "label2");
			this.label2.Name = "label2";
			// 
			// Form_RereadFiles
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = AutoScaleMode.Font;
			this.ControlBox = false;
			this.Controls.Add(this.label2);
			this.Controls.Add(this.buCancel);
			this.Controls.Add(this.buStart);
			this.Controls.Add(this.cbCourse);
			this.Controls.Add(this.cbRun);
			this.Controls.Add(this.label1);
			this.Name = "Form_RereadFiles";
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}

/*
 * Abstract base panel for the setting pages. It draws a header and a disabled legend box, and
 * leaves button states, loading, saving and defaults to each subclass. fireEvent lets a page tell
 * its host to ask for the button states again.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using log4net;
using TacxCourseInfo.NET.HelperClass;
using TacxCourseInfo.NET;

namespace TacxCourseInfo.NET
{
	public delegate void buttonStateChanged(System.Object sender, EventArgs e);
	public abstract class WizardPage : Panel
	{
		protected static readonly ILog log = LogManager.GetLogger(typeof(Program));
		protected static string guid = Program.getAssemblyGUID();

		/// <summary>
		/// Shared by every page; when true, the wizard's navigation skips pages that are not
		/// required.
		/// </summary>
		public static bool onlyRequired = true;
		
		public readonly int leftAlign = 10;
		

		private TextBox tbLegend = new TextBox();
		private Label lbHeader = new Label();
		/// <summary>
		/// One static reference for all pages, null until a subclass assigns it.
		/// </summary>
		protected static Database db;
		
		public WizardPage()
		{
			InitializeComponent();
		}
		
		private void InitializeComponent()
		{
			
			lbHeader.Location = new Point(leftAlign, 10);
			lbHeader.Size = new Size(450, 25);
			lbHeader.Font = new Font(System.Drawing.FontFamily.GenericSansSerif, 15, FontStyle.Bold);
			this.Controls.Add(lbHeader);
			tbLegend.Location = new Point(leftAlign, 40);
			tbLegend.Size = new Size(450,40);
			tbLegend.Font = new Font(System.Drawing.FontFamily.GenericSansSerif, 8, FontStyle.Bold);
			tbLegend.Enabled = false;
			tbLegend.BorderStyle = BorderStyle.None;
			tbLegend.Multiline = true;
			tbLegend.WordWrap = true;
			tbLegend.AcceptsReturn = true;
			this.Controls.Add(tbLegend);
		}

		public void setHeader(string header)
		{
			lbHeader.Text = header;
		}
		public void setLegend(string legend)
		{
			tbLegend.Text = legend;
		}
		public abstract bool isBackEnabled();
		public abstract string getShortDescription();
		public abstract bool isNextEnabled();
		public abstract bool isFinishedEnabled();
		public abstract bool isCancelEnabled();
		public event buttonStateChanged buttonStateChaned;
		/// <summary>
		/// Raises the event only when a handler is attached, with the page as sender.
		/// </summary>
		protected void fireEvent()
		{		
			if(buttonStateChaned !=null)
			{
				this.buttonStateChaned(this, new EventArgs());
			}

		}

		public abstract void saveSettings();
		public abstract void loadSettings();
		public abstract void setDefault();		
		public abstract bool isComplete();
		public abstract bool isRequired();

	}
}

/*
 * Builds a page that fills its parent, with read-only fields for the selected pilot route:
 * terrain, name, distance in km, wind direction and strength, and summed increase and decrease,
 * plus a button that starts a VR ride. The constructor lays out every control once. newPilotroute
 * then only rewrites the value boxes from the inherited pilotroute. The button handler reads the
 * Tacx folder from the database, fills five opponent slots from OpponentProv and hands them with
 * the route to StartVR.start.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Resources;
using log4net;
using TacxRunFile;
using OpponentProvider;
using TacxCourseInfo.NET;
using TacxCourseInfo.NET.Abstract;
using TacxCourseInfo.NET.HelperClass;

namespace TacxCourseInfo.NET.DetailPages
{
    class DetailPage_Info : DetailPage
    {
        /// <summary>
        /// Assembly GUID, used in the click handler as the key under which the Tacx folder setting
        /// is read.
        /// </summary>
        protected static string guid = Program.getAssemblyGUID();
        /// <summary>
        /// Shared string table. Every caption below is looked up from it by key, so captions follow
        /// the current UI culture's resources.
        /// </summary>
        protected static ResourceManager resManager = new ResourceManager("TacxCourseInfo.NET.Strings.strings", typeof(Form_Main).Assembly);
        /// <summary>
        /// Fetched on the first click rather than at construction, then reused for later clicks.
        /// </summary>
        private Database db = null; 
        /// <summary>
        /// Reads Form_Main's resources, not this page's, so ApplyResources below looks up entries
        /// under Form_Main's resource names.
        /// </summary>
        protected System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form_Main));

        private Label lbTerrain = new Label();
        private TextBox tbTerrain = new TextBox();
        private Label lbCourse = new Label();
        private TextBox tbCourse = new TextBox();
        private Label lbDistance = new Label();
        private TextBox tbLength = new TextBox();
        private Label labelKM = new Label();
        private Label lbWindDirection = new Label();
        private TextBox tbWindDirection = new TextBox();
        private Label lbWindstrength = new Label();
        private TextBox tbWindstrength = new TextBox();
        private Label labelSumIncrease = new Label();
        private TextBox textBoxSumIncrease = new TextBox();
        private Label labelSumDecrease = new Label();
        private TextBox textBoxSumDecrease = new TextBox();
        private Button buttonStartVR = new Button();

        ///  <summary>
        /// Constructor
        /// </summary>
        public DetailPage_Info()
        {          
            // Only the page itself fills its container. The child controls below keep fixed pixel
            // positions, so they do not move when the page is resized.
            this.Dock = DockStyle.Fill;

            // Rows sit 20 pixels apart from y=10 down to y=90. Captions start at x=10 and their
            // values at x=100.
            this.Controls.Add(this.lbTerrain);
            this.lbTerrain.Name = "lbTerrain";
            this.lbTerrain.Text = resManager.GetString("s0034");
            this.lbTerrain.Size = new System.Drawing.Size(60, 13);
            this.lbTerrain.Location = new System.Drawing.Point(10, 10);

            // Each value box is disabled, borderless and light-coloured, so it reads as plain text
            // and cannot be edited. Only newPilotroute writes it.
            this.Controls.Add(this.tbTerrain);
            this.tbTerrain.Name = "tbTerrain";             
            this.tbTerrain.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.tbTerrain.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.tbTerrain.Enabled = false;
            this.tbTerrain.Size = new System.Drawing.Size(300, 13);
            this.tbTerrain.Location = new System.Drawing.Point(100, 10);

            this.Controls.Add(this.lbCourse);
            this.lbCourse.Name = "lbCourse";
            this.lbCourse.Text = resManager.GetString("s0082");
            this.lbCourse.Size = new System.Drawing.Size(60, 13);
            this.lbCourse.Location = new System.Drawing.Point(10, 30);

            this.Controls.Add(this.tbCourse);
            this.tbCourse.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.tbCourse.Name = "tbCourse";
            this.tbCourse.Enabled = false;
            this.tbCourse.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.tbCourse.Size = new System.Drawing.Size(200, 13);
            this.tbCourse.Location = new System.Drawing.Point(100, 30);

            this.Controls.Add(this.lbDistance);
            this.lbDistance.Name = "lbDistance";
            this.lbDistance.Text = resManager.GetString("s0045");
            this.lbDistance.Size = new System.Drawing.Size(60, 13);
            this.lbDistance.Location = new System.Drawing.Point(10, 50);

            // Only 40 pixels wide, with labelKM placed right after it at x=140 on the same row.
            this.Controls.Add(this.tbLength);
            this.tbLength.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.tbLength.Name = "tbLength";
            this.tbLength.Enabled = false;
            this.tbLength.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.tbLength.Size = new System.Drawing.Size(40, 13);
            this.tbLength.Location = new System.Drawing.Point(100, 50);

            this.Controls.Add(this.labelKM);
            // ApplyResources runs before Text, Size and Location are set, so those explicit values
            // replace anything the resources set for them.
            resources.ApplyResources(this.labelKM, "labelKM");
            this.labelKM.Name = "labelKM";
            this.labelKM.Text = resManager.GetString("s0044");
            this.labelKM.Size = new System.Drawing.Size(40, 13);
            this.labelKM.Location = new System.Drawing.Point(140, 50);

            this.Controls.Add(this.lbWindDirection);
            this.lbWindDirection.Name = "lbWindDirection";
            this.lbWindDirection.Text = resManager.GetString("s0109");
            this.lbWindDirection.Size = new System.Drawing.Size(80, 13);
            this.lbWindDirection.Location = new System.Drawing.Point(10, 70);
            // The wind row holds two caption/value pairs: direction at x=10/100 and strength at
            // x=140/225.
            this.Controls.Add(this.tbWindDirection);
            this.tbWindDirection.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.tbWindDirection.Name = "tbWindDirection";
            this.tbWindDirection.Enabled = false;
            this.tbWindDirection.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.tbWindDirection.Size = new System.Drawing.Size(40, 13);
            this.tbWindDirection.Location = new System.Drawing.Point(100, 70);

            this.Controls.Add(this.lbWindstrength);
            this.lbWindstrength.Name = "lbWindstrength";
            this.lbWindstrength.Text = resManager.GetString("s0110");
            this.lbWindstrength.Size = new System.Drawing.Size(80, 13);
            this.lbWindstrength.Location = new System.Drawing.Point(140, 70);
                         
            this.Controls.Add(this.tbWindstrength);
            this.tbWindstrength.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.tbWindstrength.Name = "tbWindstrength";
            this.tbWindstrength.Enabled = false;
            this.tbWindstrength.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.tbWindstrength.Size = new System.Drawing.Size(80, 13);
            this.tbWindstrength.Location = new System.Drawing.Point(225, 70);
       
            // The sums row also holds two pairs: increase at x=10/100 and decrease at x=150/235.
            this.Controls.Add(this.labelSumIncrease);
            resources.ApplyResources(this.labelSumIncrease, "labelSumIncrease");
            this.labelSumIncrease.Name = "labelSumIncrease";
            this.labelSumIncrease.Text = resManager.GetString("s0081");
            this.labelSumIncrease.Size = new System.Drawing.Size(80, 13);
            this.labelSumIncrease.Location = new System.Drawing.Point(10, 90);
            this.Controls.Add(this.textBoxSumIncrease);
            this.textBoxSumIncrease.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.textBoxSumIncrease.Name = "textBoxSumIncrease";
            this.textBoxSumIncrease.Enabled = false;
            this.textBoxSumIncrease.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.textBoxSumIncrease.Size = new System.Drawing.Size(40, 13);
            this.textBoxSumIncrease.Location = new System.Drawing.Point(100, 90);

            this.Controls.Add(this.labelSumDecrease);
            resources.ApplyResources(this.labelSumDecrease, "labelSumDecrease");
            this.labelSumDecrease.Name = "labelSumDecrease";
            this.labelSumDecrease.Text = resManager.GetString("s0036");
            this.labelSumDecrease.Size = new System.Drawing.Size(80, 13);
            this.labelSumDecrease.Location = new System.Drawing.Point(150, 90);
            this.Controls.Add(this.textBoxSumDecrease);
            this.textBoxSumDecrease.BorderStyle = System.Windows.Forms.BorderStyle.None;
            // Applied after BorderStyle, so a resource entry for that property would replace None.
            // Enabled, Name, BackColor, Size and Location set below still override the resources.
            resources.ApplyResources(this.textBoxSumDecrease, "textBoxSumDecrease");
            this.textBoxSumDecrease.Enabled = false;
            this.textBoxSumDecrease.Name = "textBoxSumDecrease";
            this.textBoxSumDecrease.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.textBoxSumDecrease.Size = new System.Drawing.Size(40, 13);
            this.textBoxSumDecrease.Location = new System.Drawing.Point(235, 90);

            // The button keeps its default size and sits to the right of the fields, at x=400 on
            // the distance row.
            this.Controls.Add(this.buttonStartVR);
            this.buttonStartVR.Text = resManager.GetString("s0101");
            this.buttonStartVR.Location = new System.Drawing.Point(400, 50);
            this.buttonStartVR.Click += new System.EventHandler(this.buttonStart_VR_Click);
        }

        /// <summary>
        /// Overrides the base hook and reads every value straight from the inherited pilotroute.
        /// The route and its terrain must be set before this runs, since both are dereferenced with
        /// no null check.
        /// </summary>
        public override void newPilotroute()
        {
            log.Debug("Neue Pilotroute (DetailPage_Info): " + pilotroute.getTerrain().getName() + ", " + pilotroute.getName());
            tbTerrain.Text = pilotroute.getTerrain().getName();
            tbCourse.Text = pilotroute.getName();
            // Metres become kilometres with the culture's "n" format. For example, 12500 becomes
            // 12.5 and shows as "12.50" under en-US.
            tbLength.Text = string.Format("{0:n}", pilotroute.getDistance() / 1000d);
            // Both wind values go through the Translate helpers. Strength is passed as its
            // ToString() text.
            tbWindDirection.Text = TranslateWindDirection.text(pilotroute.getWinddirection());
            tbWindstrength.Text = TranslateWindStrength.text(pilotroute.getWindstrength().ToString());
            // Sums show as plain ToString text, without the grouping and fixed decimals used for
            // the distance.
            this.textBoxSumDecrease.Text = pilotroute.getSumDecrease().ToString();
            this.textBoxSumIncrease.Text = pilotroute.getSumIncrease().ToString();
        }

        /// <summary>
        /// Starte VR
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonStart_VR_Click(object sender, EventArgs e)
        {
            log.Debug("Starte VR");
            // Lazy lookup, so building the page does not touch the database.
            if (this.db == null)
            {
                this.db = Database.getInstance();
            }
            // Reads the Tacx folder setting stored under this assembly's GUID.
            string folderTacx = db.getPropertie(guid, Database.Prop.DirTacx);

            OpponentProv opponentProv = OpponentProv.getInstance();
            // StartVR.start takes exactly five opponents. Slots the provider list does not fill
            // stay null and are passed on as null.
            string[] opponents = new string[5];
            int i = 0;
            foreach(string str in opponentProv.getOpponetsList())
            {  
                opponents[i] = str;
                i += 1;
            }           
            StartVR.start(pilotroute, folderTacx, opponents[0], 0, opponents[1], 0, opponents[2], 0, opponents[3], 0, opponents[4], 0);
            // Runs after start returns, once the copied names have already been handed over.
            opponentProv.clearList();
        }
    }
}

namespace TacxCourseInfo.NET.Forms
{
    partial class Form_DBStat
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form_DBStat));
            this.lbPilotroutes = new System.Windows.Forms.Label();
            this.lbRuns = new System.Windows.Forms.Label();
            this.lbRiders = new System.Windows.Forms.Label();
            this.lbTeams = new System.Windows.Forms.Label();
            this.lbTerrains = new System.Windows.Forms.Label();
            this.buClose = new System.Windows.Forms.Button();
            this.lbCountPilotroutes = new System.Windows.Forms.Label();
            this.lbCountRuns = new System.Windows.Forms.Label();
            this.lbCountRiders = new System.Windows.Forms.Label();
            this.lbCountTeams = new System.Windows.Forms.Label();
            this.lbCountTerrains = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // lbPilotroutes
            // 
            resources.ApplyResources(this.lbPilotroutes, "lbPilotroutes");
            this.lbPilotroutes.Name = "lbPilotroutes";
            // 
            // lbRuns
            // 
            resources.ApplyResources(this.lbRuns, "lbRuns");
            this.lbRuns.Name = "lbRuns";
            // 
            // lbRiders
            // 
            resources.ApplyResources(this.lbRiders, "lbRiders");
            this.lbRiders.Name = "lbRiders";
            // 
            // lbTeams
            // 
            resources.ApplyResources(this.lbTeams, "lbTeams");
            this.lbTeams.Name = "lbTeams";
            // 
            // lbTerrains
            // 
            resources.ApplyResources(this.lbTerrains, "lbTerrains");
            this.lbTerrains.Name = "lbTerrains";
            // 
            // buClose
            // 
            resources.ApplyResources(this.buClose, "buClose");
            this.buClose.Name = "buClose";
            this.buClose.UseVisualStyleBackColor = true;
            this.buClose.Click += new System.EventHandler(this.buClose_Click);
            // 
            // lbCountPilotroutes
            // 
            resources.ApplyResources(this.lbCountPilotroutes, "lbCountPilotroutes");
            this.lbCountPilotroutes.Name = "lbCountPilotroutes";
            // 
            // lbCountRuns
            // 
            resources.ApplyResources(this.lbCountRuns, "lbCountRuns");
            this.lbCountRuns.Name = "lbCountRuns";
            // 
            // lbCountRiders
            // 
            resources.ApplyResources(this.lbCountRiders, "lbCountRiders");
            this.lbCountRiders.Name = "lbCountRiders";
            // 
            // lbCountTeams
            // 
            resources.ApplyResources(this.lbCountTeams, "lbCountTeams");
            this.lbCountTeams.Name = "lbCountTeams";
            // 
            // lbCountTerrains
            // 
            resources.ApplyResources(this.lbCountTerrains, "lbCountTerrains");
            this.lbCountTerrains.Name = "lbCountTerrains";
            // 
            // Form_DBStat
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lbCountTerrains);
            this.Controls.Add(this.lbCountTeams);
            this.Controls.Add(this.lbCountRiders);
            this.Controls.Add(this.lbCountRuns);
            this.Controls.Add(this.lbCountPilotroutes);
            this.Controls.Add(this.buClose);
            this.Controls.Add(this.lbTerrains);
            this.Controls.Add(this.lbTeams);
            this.Controls.Add(this.lbRiders);
            this.Controls.Add(this.lbRuns);
            this.Controls.Add(this.lbPilotroutes);
            this.Name = "Form_DBStat";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label lbPilotroutes;
        private System.Windows.Forms.Label lbRuns;
        private System.Windows.Forms.Label lbRiders;
        private System.Windows.Forms.Label lbTeams;
        private System.Windows.Forms.Label lbTerrains;
        private System.Windows.Forms.Button buClose;
        private System.Windows.Forms.Label lbCountPilotroutes;
        private System.Windows.Forms.Label lbCountRuns;
        private System.Windows.Forms.Label lbCountRiders;
        private System.Windows.Forms.Label lbCountTeams;
        private System.Windows.Forms.Label lbCountTerrains;
    }
}

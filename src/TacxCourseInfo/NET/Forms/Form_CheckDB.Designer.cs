namespace TacxCourseInfo.NET.Forms
{
    partial class Form_CheckDB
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form_CheckDB));
            this.cbMissingFiles = new System.Windows.Forms.CheckBox();
            this.chTeamMissingRider = new System.Windows.Forms.CheckBox();
            this.bu_Start = new System.Windows.Forms.Button();
            this.bu_Cancel = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.cbRiderMissingCourse = new System.Windows.Forms.CheckBox();
            this.cbRiderMissingTeam = new System.Windows.Forms.CheckBox();
            this.cbCourseMissingRider = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // cbMissingFiles
            // 
            resources.ApplyResources(this.cbMissingFiles, "cbMissingFiles");
            this.cbMissingFiles.Name = "cbMissingFiles";
            this.cbMissingFiles.UseVisualStyleBackColor = true;
            // 
            // chTeamMissingRider
            // 
            resources.ApplyResources(this.chTeamMissingRider, "chTeamMissingRider");
            this.chTeamMissingRider.Name = "chTeamMissingRider";
            this.chTeamMissingRider.UseVisualStyleBackColor = true;
            // 
            // bu_Start
            // 
            resources.ApplyResources(this.bu_Start, "bu_Start");
            this.bu_Start.Name = "bu_Start";
            this.bu_Start.UseVisualStyleBackColor = true;
            this.bu_Start.Click += new System.EventHandler(this.bu_Start_Click);
            // 
            // bu_Cancel
            // 
            resources.ApplyResources(this.bu_Cancel, "bu_Cancel");
            this.bu_Cancel.Name = "bu_Cancel";
            this.bu_Cancel.UseVisualStyleBackColor = true;
            this.bu_Cancel.Click += new System.EventHandler(this.bu_Cancel_Click);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // cbRiderMissingCourse
            // 
            resources.ApplyResources(this.cbRiderMissingCourse, "cbRiderMissingCourse");
            this.cbRiderMissingCourse.Name = "cbRiderMissingCourse";
            this.cbRiderMissingCourse.UseVisualStyleBackColor = true;
            // 
            // cbRiderMissingTeam
            // 
            resources.ApplyResources(this.cbRiderMissingTeam, "cbRiderMissingTeam");
            this.cbRiderMissingTeam.Name = "cbRiderMissingTeam";
            this.cbRiderMissingTeam.UseVisualStyleBackColor = true;
            // 
            // cbCourseMissingRider
            // 
            resources.ApplyResources(this.cbCourseMissingRider, "cbCourseMissingRider");
            this.cbCourseMissingRider.Name = "cbCourseMissingRider";
            this.cbCourseMissingRider.UseVisualStyleBackColor = true;
            // 
            // Form_CheckDB
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ControlBox = false;
            this.Controls.Add(this.cbCourseMissingRider);
            this.Controls.Add(this.cbRiderMissingTeam);
            this.Controls.Add(this.cbRiderMissingCourse);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.bu_Cancel);
            this.Controls.Add(this.bu_Start);
            this.Controls.Add(this.chTeamMissingRider);
            this.Controls.Add(this.cbMissingFiles);
            this.Name = "Form_CheckDB";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.CheckBox cbMissingFiles;
        private System.Windows.Forms.CheckBox chTeamMissingRider;
        private System.Windows.Forms.Button bu_Start;
        private System.Windows.Forms.Button bu_Cancel;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.CheckBox cbRiderMissingCourse;
        private System.Windows.Forms.CheckBox cbRiderMissingTeam;
        private System.Windows.Forms.CheckBox cbCourseMissingRider;
    }
}

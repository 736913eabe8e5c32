namespace TacxCourseInfo.NET.Forms
{
    partial class Form_CheckDelFiles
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form_CheckDelFiles));
            this.laLine1 = new System.Windows.Forms.Label();
            this.progressBar = new System.Windows.Forms.ProgressBar();
            this.buCancel = new System.Windows.Forms.Button();
            this.backgroundWorker = new System.ComponentModel.BackgroundWorker();
            this.SuspendLayout();
            // 
            // laLine1
            // 
            resources.ApplyResources(this.laLine1, "laLine1");
            this.laLine1.Name = "laLine1";
            // 
            // progressBar
            // 
            resources.ApplyResources(this.progressBar, "progressBar");
            this.progressBar.Name = "progressBar";
            // 
            // buCancel
            // 
            resources.ApplyResources(this.buCancel, "buCancel");
            this.buCancel.Name = "buCancel";
            this.buCancel.UseVisualStyleBackColor = true;
            this.buCancel.Click += new System.EventHandler(this.buCancel_Click);
            // 
            // Form_CheckDelFiles
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.buCancel);
            this.Controls.Add(this.progressBar);
            this.Controls.Add(this.laLine1);
            this.Name = "Form_CheckDelFiles";
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Label laLine1;
        private System.Windows.Forms.ProgressBar progressBar;
        private System.Windows.Forms.Button buCancel;
        private System.ComponentModel.BackgroundWorker backgroundWorker;
    }
}

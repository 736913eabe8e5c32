namespace TacxCourseInfo.NET
{
    partial class Form_Lizenz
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

        #region Form-Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form_Lizenz));
            this.tbLizenz = new System.Windows.Forms.RichTextBox();
            this.SuspendLayout();
            // 
            // tbLizenz
            // 
            resources.ApplyResources(this.tbLizenz, "tbLizenz");
            this.tbLizenz.Name = "tbLizenz";
            this.tbLizenz.ReadOnly = true;
            // 
            // Form_Lizenz
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tbLizenz);
            this.Name = "Form_Lizenz";
            this.ShowIcon = false;
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.RichTextBox tbLizenz;
    }
}

/*
 * Borderless box without control buttons, centred on its parent, whose single label shows the text
 * given to setMessge.
 */
using System;
using System.Windows.Forms;

namespace TacxCourseInfo.NET.Forms
{
    public partial class Form_InfoBox : Form
    {
        public Form_InfoBox()
        {
            InitializeComponent();
        }

        public void setMessge(String message)
        {
            lbText.Text = message;
        }

    }
}

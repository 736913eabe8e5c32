/*
 * Window showing one text box, configured from the form's resources.
 */
using System.Windows.Forms;

namespace TacxCourseInfo.NET
{
    public partial class Form_Info : Form
    {
        public Form_Info()
        {
            InitializeComponent();
        }
    }
}

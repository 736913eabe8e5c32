/*
 * Shows the license text from the program's resources in a read-only box; a failed load is logged,
 * not thrown.
 */
using log4net;
using System.Windows.Forms;

namespace TacxCourseInfo.NET
{
    public partial class Form_Lizenz : Form
    {
        protected static readonly ILog log = LogManager.GetLogger(typeof(Program));

        public Form_Lizenz()
        {
            InitializeComponent();
            
            try
            {
                // Runs after InitializeComponent, which creates tbLizenz.
                tbLizenz.Text = Properties.Resources.gpl;
            }
            catch
            {
                log.Error("Lizenzedatei kann nicht gelesen werden");
            }
        }
    }
}

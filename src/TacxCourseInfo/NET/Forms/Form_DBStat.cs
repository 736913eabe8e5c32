using System;
using System.Windows.Forms;
using log4net;

namespace TacxCourseInfo.NET.Forms
{
    /// <summary>
    /// Dieses Formular gibt Informationen an den Aufrufer zurück. Z.:b
    /// Anzahl der Course, Runs, Rider, .....
    /// </summary>
    public partial class Form_DBStat : Form
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(Program));

        private Database db = Database.getInstance();

        /// <summary>
        /// Im Konstruktor wird die Statistik der Datenbank angezeigt
        /// </summary>
        public Form_DBStat()
        {
            InitializeComponent();
            // Asks for the instance again in case the field initializer got null.
            if (this.db == null)
            {
                this.db = Database.getInstance();
            }
            DbStat stat = db.getDbStat();
            
            // Concatenating with "" turns each count into text.
            lbCountPilotroutes.Text = "" + stat.countCourse;
            lbCountRuns.Text = "" + stat.countRun;
            lbCountTeams.Text = "" + stat.countTeam;
            lbCountTerrains.Text = "" + stat.countTerrain;
            lbCountRiders.Text = "" + stat.countRider;
        }

        private void buClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }

    }
}

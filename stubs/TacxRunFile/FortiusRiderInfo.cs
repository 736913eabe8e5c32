// Stand-in for the trainer software's run-file reader: rider information record (block 210),
// layout see FortiusRunFile.cs.
using System;
using System.IO;

namespace TacxRunFile
{
    /// <summary>
    /// Fahrerinfo: Name und Team
    /// </summary>
    public class FortiusRiderInfo
    {
        private String ridername;
        private String team;

        internal FortiusRiderInfo(BinaryReader br)
        {
            this.ridername = FortiusRunFile.readText(br, 50);
            this.team = FortiusRunFile.readText(br, 50);
        }

        public String getRidernameStgring()
        {
            return this.ridername;
        }

        public String getTeamString()
        {
            return this.team;
        }
    }
}

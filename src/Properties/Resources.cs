using System.Resources;

namespace TacxCourseInfo.NET.Properties
{
    /// <summary>
    /// Zugriff auf Resources.resx
    /// </summary>
    internal static class Resources
    {
        private static ResourceManager resourceManager = new ResourceManager("TacxCourseInfo.NET.Properties.Resources", typeof(Resources).Assembly);

        /// <summary>
        /// Text der GNU GPL Version 3
        /// </summary>
        internal static string gpl
        {
            get { return resourceManager.GetString("gpl"); }
        }
    }
}

/*
 * Maps a wind direction in degrees to one of eight 45-degree sectors. text returns a localized
 * string from the string resources for the sector, and vr returns a sector code 0..7 for the VR
 * registry. Both methods use the same bands, so the text and the code always agree.
 */
using System;
using System.Text;
using System.Resources;

namespace TacxCourseInfo.NET.HelperClass {
    /// <summary>
    /// Übersetzen der Windrichtung
    /// </summary>
    static class TranslateWindDirection {
		/// <summary>
        /// Liefert den Windrichtungstext zur Windrichtung
        /// </summary>
        /// <param name="winddirection">Windrichtung</param>
        /// <returns>Windrichtungstext</returns>
		public static String text(int winddirection) {
            // Every integer falls into exactly one of the eight bands below, so this null is
            // always replaced, either by the resource lookup or by its result.
            string value = null;
            // The bands run from -22 to 22, -67 to -23, -112 to -68, -157 to -113, below -157 or
            // from 157 up, 112 to 156, 67 to 111 and 23 to 66.
            if(winddirection >= -22 && winddirection <= 22) {
                value = resManager.GetString("s0051");
            }
            else if(winddirection < -22 && winddirection >= -67) {
                value = resManager.GetString("s0061");
            }
            else if(winddirection < -67 && winddirection >= -112) {
                value = resManager.GetString("s0102");
            }
            else if(winddirection < -112 && winddirection >= -157) {
                value = resManager.GetString("s0085");
            }
            else if(winddirection < -157 || winddirection >= 157) {
                value = resManager.GetString("s0070");
            }
            else if(winddirection >= 112 && winddirection < 157) {
                value = resManager.GetString("s0072");
            }
            else if(winddirection >= 67 && winddirection < 112) {
                value = resManager.GetString("s0062");
            }
            else if(winddirection >= 23 && winddirection < 67) {
                value = resManager.GetString("s0058");
            }
            // Returns whatever GetString yields for the band's key.
            return value;
        }

        /// <summary>
        /// Liefert den VR Wert zur Windrichtung
        /// </summary>
        /// <param name="winddirection">Windrichtung</param>
        /// <returns>VR Wert</returns>
        public static int vr(int winddirection) {
            // As in text, every integer matches one band, so this 0 is always set again by the
            // chain below.
            int value = 0;
            if(winddirection >= -22 && winddirection <= 22) {
                value = 0; //N
            }
            else if(winddirection < -22 && winddirection >= -67) {
                value = 7; //NE
            }
            else if(winddirection < -67 && winddirection >= -112) {
                value = 6; //E
            }
            else if(winddirection < -112 && winddirection >= -157) {
                value = 5; //SE
            }
            else if(winddirection < -157 || winddirection >= 157) {
                // Angles are not wrapped: both 200 and -200 fall into this band and give 4.
                // Negative angles count down through 7, 6 and 5, positive ones up through 1, 2 and
                // 3.
                value = 4; //S
            }
            else if(winddirection >= 112 && winddirection < 157) {
                value = 3; //SW
            }
            else if(winddirection >= 67 && winddirection < 112) {
                value = 2; //W
            }
            else if(winddirection >= 23 && winddirection < 67) {
                value = 1; //NW
            }
            return value;
        }
        
        /// <summary>
        /// The lookup uses the application's string table from the assembly that holds Form_Main.
        /// </summary>
        private static ResourceManager resManager = new ResourceManager("TacxCourseInfo.NET.Strings.strings", typeof(Form_Main).Assembly);
    }
}

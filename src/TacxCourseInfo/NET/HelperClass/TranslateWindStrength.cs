/*
 * Translates the four wind strengths 0, 12, 24 and 36 either into a localized text looked up from
 * a string (text) or into a VR level 0..3 from an integer (vr). StartVR writes the vr value to the
 * registry.
 */
using System;
using System.Text;
using System.Resources;

namespace TacxCourseInfo.NET.HelperClass {
    /// <summary>
    /// Übersetzt die Windstärke
    /// </summary>
    static class TranslateWindStrength {
        
        /// <summary>
        /// Liefert den Windstärketext
        /// </summary>
        /// <param name="strength">Windstärke</param>
        /// <returns>Windstärketext</returns>
		public static String text(String strength) {
            string value = null;
            // Only the exact strings "0", "12", "24" and "36" match. Anything else, including "
            // 12" or "12.0", returns null.
            switch(strength) {
                case "0":
                    value = resManager.GetString("s0043");
                    break;
                case "12":
                    value = resManager.GetString("s0046");
                    break;
                case "24":
                    value = resManager.GetString("s0050");
                    break;
                case "36":
                    value = resManager.GetString("s0080");
                    break;
            }
            return value;
        }

        /// <summary>
        /// Liefert den VR Wert zur Windstärke
        /// </summary>
        /// <param name="strength">Windstärke</param>
        /// <returns>VR Wert</returns>
        public static int vr(int strength) {
            int value = 0;
            // Each strength maps to its step index: 0 gives 0, 12 gives 1, 24 gives 2 and 36 gives
            // 3.
            switch(strength) {
                case 0:
                    value = 0;
                    break;
                case 12:
                    value = 1;
                    break;
                 case 24:
                    value = 2;
                    break;
                case 36:
                    value = 3;
                    break;
            }
            // Any other strength, such as 18, keeps the initial 0 and so is treated like no wind.
            return value;
        }
        
        /// <summary>
        /// This is the same string table that TranslateWindDirection uses.
        /// </summary>
        private static ResourceManager resManager = new ResourceManager("TacxCourseInfo.NET.Strings.strings", typeof(Form_Main).Assembly);
    }
}

using System;
using Microsoft.Win32;

namespace TacxCourseInfo.NET.TacxRegistry {
    /// <summary>
    /// Registryeinstellungen der VR-Software, die vor dem Start gesetzt werden
    /// </summary>
    class TacxRegData {
        /// <summary>
        /// Einstellungen der Fahrt (Gegner, Gebiet, Strecke, Wind)
        /// </summary>
        public IMagic iMagic = new IMagic();

        /// <summary>
        /// Fenstereinstellungen der VR-Software
        /// </summary>
        public ScreenSettings screenSettings = new ScreenSettings();
    }

    /// <summary>
    /// Einstellungen der Fahrt unter HKEY_CURRENT_USER\Software\Tacx\iMagic
    /// </summary>
    class IMagic {
        /// <summary>
        /// Registryschlüssel unter HKEY_CURRENT_USER
        /// </summary>
        private const string regKey = "Software\\Tacx\\iMagic";

        private string oppo0 = string.Empty;
        private int oppo0speed;
        private string oppo1 = string.Empty;
        private int oppo1speed;
        private string oppo2 = string.Empty;
        private int oppo2speed;
        private string oppo3 = string.Empty;
        private int oppo3speed;
        private string oppo4 = string.Empty;
        private int oppo4speed;
        private int oppocount;
        private string levelfilename = string.Empty;
        private string routefilename = string.Empty;
        private int winddirection;
        private int windstrength;

        /// <summary>
        /// Setzt die Datei des Gegners 1
        /// </summary>
        /// <param name="oppo0">Dateiname</param>
        public void setOppo0(string oppo0) {
            this.oppo0 = oppo0;
        }

        /// <summary>
        /// Setzt die Vorgabegeschwindigkeit des Gegners 1
        /// </summary>
        /// <param name="oppo0speed">Geschwindigkeit</param>
        public void setOppo0speed(int oppo0speed) {
            this.oppo0speed = oppo0speed;
        }

        /// <summary>
        /// Setzt die Datei des Gegners 2
        /// </summary>
        /// <param name="oppo1">Dateiname</param>
        public void setOppo1(string oppo1) {
            this.oppo1 = oppo1;
        }

        /// <summary>
        /// Setzt die Vorgabegeschwindigkeit des Gegners 2
        /// </summary>
        /// <param name="oppo1speed">Geschwindigkeit</param>
        public void setOppo1speed(int oppo1speed) {
            this.oppo1speed = oppo1speed;
        }

        /// <summary>
        /// Setzt die Datei des Gegners 3
        /// </summary>
        /// <param name="oppo2">Dateiname</param>
        public void setOppo2(string oppo2) {
            this.oppo2 = oppo2;
        }

        /// <summary>
        /// Setzt die Vorgabegeschwindigkeit des Gegners 3
        /// </summary>
        /// <param name="oppo2speed">Geschwindigkeit</param>
        public void setOppo2speed(int oppo2speed) {
            this.oppo2speed = oppo2speed;
        }

        /// <summary>
        /// Setzt die Datei des Gegners 4
        /// </summary>
        /// <param name="oppo3">Dateiname</param>
        public void setOppo3(string oppo3) {
            this.oppo3 = oppo3;
        }

        /// <summary>
        /// Setzt die Vorgabegeschwindigkeit des Gegners 4
        /// </summary>
        /// <param name="oppo3speed">Geschwindigkeit</param>
        public void setOppo3speed(int oppo3speed) {
            this.oppo3speed = oppo3speed;
        }

        /// <summary>
        /// Setzt die Datei des Gegners 5
        /// </summary>
        /// <param name="oppo4">Dateiname</param>
        public void setOppo4(string oppo4) {
            this.oppo4 = oppo4;
        }

        /// <summary>
        /// Setzt die Vorgabegeschwindigkeit des Gegners 5
        /// </summary>
        /// <param name="oppo4speed">Geschwindigkeit</param>
        public void setOppo4speed(int oppo4speed) {
            this.oppo4speed = oppo4speed;
        }

        /// <summary>
        /// Setzt die Anzahl der Gegner
        /// </summary>
        /// <param name="oppocount">Anzahl</param>
        public void setOppocount(int oppocount) {
            this.oppocount = oppocount;
        }

        /// <summary>
        /// Setzt die Gebietsdatei (z.B. atlantis.xml)
        /// </summary>
        /// <param name="levelfilename">Dateiname</param>
        public void setLevelfilename(string levelfilename) {
            this.levelfilename = levelfilename;
        }

        /// <summary>
        /// Setzt die Datei der Pilotroute
        /// </summary>
        /// <param name="routefilename">Dateiname</param>
        public void setRoutefilename(string routefilename) {
            this.routefilename = routefilename;
        }

        /// <summary>
        /// Setzt die Windrichtung (VR Wert 0-7)
        /// </summary>
        /// <param name="winddirection">Windrichtung</param>
        public void setWinddirection(int winddirection) {
            this.winddirection = winddirection;
        }

        /// <summary>
        /// Setzt die Windstärke (VR Wert)
        /// </summary>
        /// <param name="windstrength">Windstärke</param>
        public void setWindstrength(int windstrength) {
            this.windstrength = windstrength;
        }

        /// <summary>
        /// Schreibt die Werte in die Registry (HKEY_CURRENT_USER)
        /// </summary>
        public void saveToRegestry() {
            // Texts are written as REG_SZ, numbers as REG_DWORD. The key is created if it does
            // not exist yet.
            RegistryKey key = Registry.CurrentUser.CreateSubKey(regKey);
            try {
                key.SetValue("Oppo0", oppo0, RegistryValueKind.String);
                key.SetValue("Oppo0Speed", oppo0speed, RegistryValueKind.DWord);
                key.SetValue("Oppo1", oppo1, RegistryValueKind.String);
                key.SetValue("Oppo1Speed", oppo1speed, RegistryValueKind.DWord);
                key.SetValue("Oppo2", oppo2, RegistryValueKind.String);
                key.SetValue("Oppo2Speed", oppo2speed, RegistryValueKind.DWord);
                key.SetValue("Oppo3", oppo3, RegistryValueKind.String);
                key.SetValue("Oppo3Speed", oppo3speed, RegistryValueKind.DWord);
                key.SetValue("Oppo4", oppo4, RegistryValueKind.String);
                key.SetValue("Oppo4Speed", oppo4speed, RegistryValueKind.DWord);
                key.SetValue("OppoCount", oppocount, RegistryValueKind.DWord);
                key.SetValue("LevelFile", levelfilename, RegistryValueKind.String);
                key.SetValue("RouteFile", routefilename, RegistryValueKind.String);
                key.SetValue("WindDirection", winddirection, RegistryValueKind.DWord);
                key.SetValue("WindStrength", windstrength, RegistryValueKind.DWord);
            }
            finally {
                key.Close();
            }
        }
    }

    /// <summary>
    /// Fenstereinstellungen unter HKEY_CURRENT_USER\Software\Tacx\iMagic\ScreenSettings
    /// </summary>
    class ScreenSettings {
        /// <summary>
        /// Registryschlüssel unter HKEY_CURRENT_USER
        /// </summary>
        private const string regKey = "Software\\Tacx\\iMagic\\ScreenSettings";

        private short winResWidth;
        private short winResHeight;
        private bool windowed;

        /// <summary>
        /// Setzt die Fensterbreite
        /// </summary>
        /// <param name="winResWidth">Breite in Pixel</param>
        public void setWinResWidth(short winResWidth) {
            this.winResWidth = winResWidth;
        }

        /// <summary>
        /// Setzt die Fensterhöhe
        /// </summary>
        /// <param name="winResHeight">Höhe in Pixel</param>
        public void setWinResHeight(short winResHeight) {
            this.winResHeight = winResHeight;
        }

        /// <summary>
        /// Setzt ob die VR-Software im Fenster startet
        /// </summary>
        /// <param name="windowed">true = Fenster</param>
        public void setWindowed(bool windowed) {
            this.windowed = windowed;
        }

        /// <summary>
        /// Schreibt die Werte in die Registry (HKEY_CURRENT_USER)
        /// </summary>
        public void saveToRegestry() {
            // All three values are REG_DWORD; the window mode is stored as 0 or 1.
            RegistryKey key = Registry.CurrentUser.CreateSubKey(regKey);
            try {
                key.SetValue("WinResWidth", (int)winResWidth, RegistryValueKind.DWord);
                key.SetValue("WinResHeight", (int)winResHeight, RegistryValueKind.DWord);
                key.SetValue("Windowed", windowed ? 1 : 0, RegistryValueKind.DWord);
            }
            finally {
                key.Close();
            }
        }
    }
}

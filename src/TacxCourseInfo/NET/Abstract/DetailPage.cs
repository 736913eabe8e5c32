using System;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;

namespace TacxCourseInfo.NET.Abstract {
    /// <summary>
    /// Base for detail panels that redraw whenever the shared pilot route changes; subclasses put
    /// all drawing in newPilotroute.
    /// </summary>
    public abstract class DetailPage : Panel {
        /// <summary>
        /// Enathält die gesetzte Pilotroute (einfach da reichweite CourseInfo)
        /// </summary>
        protected Course pilotroute;

        protected static readonly log4net.ILog log = log4net.LogManager.GetLogger(typeof(Program));

        /// <summary>
        /// Überschriebene Methode in der die Anzeigefunktionen drin sind
        /// </summary>
        public abstract void newPilotroute();

        /// <summary>
        /// Konstruktor meldet sich beim Pilotrouten-Provider an
        /// </summary>
        public DetailPage() {
            // Every instance subscribes to the shared provider until it is disposed.
            PilotrouteProvider.PilotrouteProv.pilotrouteChanged += new PilotrouteProvider.EventHandler(pilotrouteChanged);
        }

        /// <summary>
        /// Meldet sich beim Pilotrouten-Provider ab
        /// </summary>
        protected override void Dispose(bool disposing) {
            PilotrouteProvider.PilotrouteProv.pilotrouteChanged -= new PilotrouteProvider.EventHandler(pilotrouteChanged);
            base.Dispose(disposing);
        }

        /// <summary>
        /// Wird aufgerufen wenn die Pilotroute durch den Provider geändert wurde
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void pilotrouteChanged(object sender, Course e) {
            // The route must be stored before newPilotroute runs, because subclasses read this
            // field to draw.
            this.pilotroute = e;
            newPilotroute();
        }

        /// <summary>
        /// Berechnet die Schrittgröße anhand der Auflösung des Monitors
        /// </summary>
        /// <param name="count"></param>
        /// <returns></returns>
        protected int calculateStepSize(int count) {
            // Only the primary screen width counts, whatever monitor the page sits on.
            int width = Screen.PrimaryScreen.Bounds.Width;
            // Integer division: a count larger than the width gives 0, and a count of 0 throws
            // DivideByZeroException. Example: width 1920 and count 480 give 4.
            return (width / count);
        }
    }
}

using System;
using System.Globalization;
using System.IO;
using TacxRunFile;


namespace TacxCourseInfo.NET
{
    /// <summary>
    /// One recorded ride or route, either built from stored database values or read from a trainer
    /// run file; records of the same course share the content hash.
    /// </summary>
    public class Course
    {
        private Database db = null;

        /// <summary>
        /// Felder für die Datenbank
        /// </summary>
        private String hash;
        private double duration;
        private DateTime date = new DateTime(0);
        private Rider rider;
        private String name;
        private String file;
        private String path;
        private CourseType type;
        private int windstrength;
        private int winddirection;
        private double distance;
        private float calibration;
        private float avgWatt;
        private float avgCadence;
        private float avgSpeed;
        private bool finished;
        private Terrain terrain;
        private int sumDecrease;
        private int sumIncrease;

        protected static readonly log4net.ILog log = log4net.LogManager.GetLogger(typeof(Program));


        /// <summary>
        /// Erster Konstruktor zum erstellen der Berechnungsdatensätze in der Datenbank
        /// </summary>
        /// <param name="hash"></param>
        /// <param name="terrain"></param>
        /// <param name="duration"></param>
        /// <param name="date"></param>
        /// <param name="rider"></param>
        /// <param name="name"></param>
        /// <param name="file"></param>
        /// <param name="path"></param>
        /// <param name="windstrength"></param>
        /// <param name="winddirection"></param>
        /// <param name="distance"></param>
        /// <param name="calibration"></param>
        /// <param name="avgWatt"></param>
        /// <param name="avgCadence"></param>
        /// <param name="avgSpeed"></param>
        /// <param name="finished"></param>
        public Course(String hash, Terrain terrain, double duration, DateTime date, Rider rider, String name, String file, String path, CourseType type, int windstrength, int winddirection,
            double distance, float calibration, float avgWatt, float avgCadence, float avgSpeed, bool finished, int sumDecrease, int sumIncrease)
        {
            // Every field is set once here; the setters are private except type and path, so the
            // rest stays fixed after construction.
            setHash(hash);
            setTerrain(terrain);
            setDuration(duration);
            setDate(date);
            setRider(rider);
            setName(name);
            setFile(file);
            setPath(path);
            setType(type);
            setWindstrength(windstrength);
            setWinddirection(winddirection);
            setDistance(distance);
            setCalibration(calibration);
            setAvgWatt(avgWatt);
            setAvgCadence(avgCadence);
            setAvgSpeed(avgSpeed);
            setFinished(finished);
            setSumDecrease(sumDecrease);
            setSumIncrease(sumIncrease);
        }

        /// <summary>
        /// Sets the sumIncrease
        /// </summary>
        /// <param name="sumIncrease"></param>
        private void setSumIncrease(int sumIncrease)
        {
            this.sumIncrease = sumIncrease;
        }

        /// <summary>
        /// Returns the sum increase
        /// </summary>
        /// <returns></returns>
        public int getSumIncrease()
        {
            return this.sumIncrease;
        }

        /// <summary>
        /// Sets the sum decrease
        /// </summary>
        /// <param name="sumDecrease"></param>
        private void setSumDecrease(int sumDecrease)
        {
            this.sumDecrease = sumDecrease;
        }

        /// <summary>
        /// Returns the sum decrease
        /// </summary>
        /// <returns></returns>
        public int getSumDecrease()
        {
            return this.sumDecrease;
        }

        /// <summary>
        /// Zweiter Konstruktor für einen Fortiusdatentypen
        /// Wird für die Profilansicht benötigt, da diese die Daten direkt aus der Datei bekommt
        /// </summary>
        /// <param name="runFile"></param>
        public Course(FortiusRunFile runFile, CourseType type)
        {
            // Looks up or creates terrain and rider rows in the database, so building from a file
            // has database side effects.
            if (this.db == null) this.db = Database.getInstance();

            // These reads advance the run file's record cursors; the hash below then reads the
            // course or ride data from where those cursors have left the file.
            FortiusRideInfo rideInfo = runFile.getNextRideInfo();
            FortiusRiderInfo riderInfo = runFile.getNextRiderInfo();
            FortiusGeneralInfo generalInfo = runFile.getGeneralInfo();

            // Hashing consumes the course or ride data records, so no later code in this object
            // can read them again from this runFile.
            setHash(createHash(runFile, type));
            setTerrain(this.db.getTerrain(generalInfo.getTerrainString(), true));
            setDuration(rideInfo.getDuration());
            setDate(rideInfo.getDateTime());
            setRider(this.db.getRider(riderInfo.getTeamString(), riderInfo.getRidernameStgring(), true));
            setName(generalInfo.getCourseNameString());
            setFile(Path.GetFileName(runFile.getPath()));
            setPath(Path.GetDirectoryName(runFile.getPath()));
            setType(type);
            setWindstrength((int)(rideInfo.getWindStrength()));
            setWinddirection((int) (rideInfo.getWindDirection()));
            setDistance(generalInfo.getCourseDistance());
            setCalibration(rideInfo.getCalibration());
            // Routes take the pilot averages and run types the run averages; ascent and descent
            // sums come from the same calls in both branches.
            if (type == CourseType.Route)
            {
                setAvgWatt(runFile.getAvgWattPilot());
                setAvgSpeed(runFile.getAvgSpeedPilot());
                setAvgCadence(runFile.getAvgCadencePilot());
                // The casts to int drop any fractional part of the height sums.
                setSumDecrease((int)runFile.getSumDecrease());
                setSumIncrease((int)runFile.getSumIncrease());
            }
            else
            {
                setAvgWatt(runFile.getAvgWattRun());
                setAvgSpeed(runFile.getAvgSpeedRun());
                setAvgCadence(runFile.getAvgCadenceRun());
                setSumDecrease((int)runFile.getSumDecrease());
                setSumIncrease((int)runFile.getSumIncrease());
            }
            
            // The stored flag is the inverse of the file's not-finished marker.
            if (rideInfo.getNotFinished()) { setFinished(false); }
            else { setFinished(true); }

        }

        /// <summary>
        /// Berechnet den Hash
        /// </summary>
        /// <param name="runFile"></param>
        /// <returns></returns>
        private String createHash(FortiusRunFile runFile, CourseType type)
        {
            // A fixed temporary file name is used, so two hashes computed at once would overwrite
            // each other's input.
            String fileName = Path.GetTempPath() + "TCI_Hash.txt";
            StreamWriter sw = File.CreateText(fileName);

            // The type and terrain go into the hash first, so identical coordinates under another
            // type or terrain give a different hash.
            sw.Write(type.ToString());

            FortiusGeneralInfo fgi = runFile.getGeneralInfo();
            sw.Write(fgi.getTerrainString());

            FortiusCourseData fcd;
            FortiusRideData frd;

            if (type == CourseType.Route)
            {
                // Reads until the run file returns null; an empty sequence still hashes the type
                // and terrain text.
                for (fcd = runFile.getNextCourseData(); fcd != null; fcd = runFile.getNextCourseData())
                {
                    // Values are written back to back with no separator, so the hash depends on
                    // their exact text form; the invariant culture keeps it the same in every
                    // language.
                    sw.Write(Convert.ToString(fcd.getCor_x(), CultureInfo.InvariantCulture));
                    sw.Write(Convert.ToString(fcd.getCor_y(), CultureInfo.InvariantCulture));
                    sw.Write(Convert.ToString(fcd.getCor_z(), CultureInfo.InvariantCulture));
                    sw.Write(Convert.ToString(fcd.getAlpha(), CultureInfo.InvariantCulture));
                    sw.Write(Convert.ToString(fcd.getBeta(), CultureInfo.InvariantCulture));
                }
            }
            else
            {
                for (frd = runFile.getNextRideData(); frd != null; frd = runFile.getNextRideData())
                {
                    sw.Write(Convert.ToString(frd.getCor_x(), CultureInfo.InvariantCulture));
                    sw.Write(Convert.ToString(frd.getCor_y(), CultureInfo.InvariantCulture));
                    sw.Write(Convert.ToString(frd.getCor_z(), CultureInfo.InvariantCulture));
                    sw.Write(Convert.ToString(frd.getAlpha(), CultureInfo.InvariantCulture));
                    sw.Write(Convert.ToString(frd.getBeta(), CultureInfo.InvariantCulture));
                }
            }

            // The writer must be closed before the file is reopened, or buffered text would be
            // left out of the hash.
            sw.Close();

            FileStream fs = File.OpenRead(fileName);
            String hash = CreateHash.createHash(fs);
            fs.Dispose();

            // If any step above throws, the temporary file is not deleted and the streams stay
            // open.
            File.Delete(fileName);

            return hash;
        }

        /// <summary>
        /// Manipulierter Fortius wurde Beendet
        /// </summary>
        /// <param name="finished"></param>
        private void setFinished(bool finished)
        {
            this.finished = finished;
        }

        /// <summary>
        /// Manipulierter Fortius wurde Beendet
        /// </summary>
        /// <returns></returns>
        public bool isFinished()
        {
            return this.finished;
        }

        /// <summary>
        /// Sets the avg speed
        /// </summary>
        /// <param name="avgSpeed"></param>
        private void setAvgSpeed(float avgSpeed)
        {
            this.avgSpeed = avgSpeed;
        }

        /// <summary>
        /// Returns the average speed
        /// </summary>
        /// <returns></returns>
        public float getAvgSpeed()
        {
            return this.avgSpeed;
        }

        /// <summary>
        /// Sets the average cadence
        /// </summary>
        /// <param name="avgCadence"></param>
        private void setAvgCadence(float avgCadence)
        {
            this.avgCadence = avgCadence;
        }

        /// <summary>
        /// Returns the average cadence
        /// </summary>
        /// <returns></returns>
        public float getAvgCadence()
        {
            return this.avgCadence;
        }

        /// <summary>
        /// Sets the average watt
        /// </summary>
        /// <param name="avgWatt"></param>
        private void setAvgWatt(float avgWatt)
        {
            this.avgWatt = avgWatt;
        }

        /// <summary>
        /// Returns the average watt
        /// </summary>
        /// <returns></returns>
        public float getAvgWatt()
        {
            return this.avgWatt;
        }

        /// <summary>
        /// Sets the calibration
        /// </summary>
        /// <param name="calibration"></param>
        private void setCalibration(float calibration)
        {
            this.calibration = calibration;
        }

        /// <summary>
        /// Returns the calibration
        /// </summary>
        /// <returns></returns>
        public float getCalibartion()
        {
            return this.calibration;
        }

        /// <summary>
        /// Sets the distance
        /// </summary>
        /// <param name="distance"></param>
        private void setDistance(double distance)
        {
            this.distance = distance;
        }

        /// <summary>
        /// Returns the distance
        /// </summary>
        /// <returns></returns>
        public double getDistance()
        {
            return this.distance;
        }

        /// <summary>
        /// Sets the winddirection
        /// </summary>
        /// <param name="winddirection"></param>
        private void setWinddirection(int winddirection)
        {
            this.winddirection = winddirection;
        }

        /// <summary>
        /// Returns the winddirection
        /// </summary>
        /// <returns></returns>
        public int getWinddirection()
        {
            return this.winddirection;
        }

        /// <summary>
        /// Sets the windstrenght
        /// </summary>
        /// <param name="windstrength"></param>
        private void setWindstrength(int windstrength)
        {
            this.windstrength = windstrength;
        }

        /// <summary>
        /// Returns the windstrength
        /// </summary>
        /// <returns></returns>
        public int getWindstrength()
        {
            return this.windstrength;
        }

        /// <summary>
        /// Sets the courseType
        /// </summary>
        public void setType(CourseType type)
        {
            this.type = type;
        }

        /// <summary>
        /// Returns the courseType
        /// </summary>
        public CourseType getType()
        {
            return this.type;
        }

        /// <summary>
        /// Setzt den Pfad
        /// </summary>
        /// <param name="path"></param>
        public void setPath(String path)
        {
            this.path = path;
        }

        /// <summary>
        /// Gets the path
        /// </summary>
        /// <returns></returns>
        public String getPath()
        {
            return this.path;
        }

        /// <summary>
        /// Setzt die Datei, also die Datei die alle Daten enthält
        /// </summary>
        /// <param name="file"></param>
        private void setFile(String file)
        {
            this.file = file;
        }

        /// <summary>
        /// Returns the file without the path
        /// </summary>
        public String getFile()
        {
            return this.file;
        }

        /// <summary>
        /// The name of the course in the runFile
        /// </summary>
        /// <param name="name"></param>
        private void setName(String name)
        {
            this.name = name;
        }

        /// <summary>
        /// Returns the name of the course
        /// </summary>
        /// <returns></returns>
        public String getName()
        {
            return this.name;
        }

        /// <summary>
        /// Setzt den Fahrer dieses Parcours
        /// </summary>
        /// <param name="rider"></param>
        private void setRider(Rider rider)
        {
            this.rider = rider;
        }

        /// <summary>
        /// Erhält den Fahrer, der den Kurs absolviert hat
        /// </summary>
        /// <returns></returns>
        public Rider getRider()
        {
            return this.rider;
        }

        /// <summary>
        /// Setzt das Datum zu der der Parcours geradet wurde
        /// </summary>
        /// <param name="date"></param>
        private void setDate(DateTime date)
        {
            this.date = date;
        }

        /// <summary>
        /// Erhält das Datum an dem der Kurs gefahren wurde
        /// </summary>
        /// <returns></returns>
        public DateTime getDate()
        {
            return this.date;
        }

        /// <summary>
        /// Setzt die Zeit die benötigt wurde den Kurs zu fahren
        /// </summary>
        /// <param name="duration"></param>
        private void setDuration(double duration)
        {
            this.duration = duration;
        }

        /// <summary>
        /// Erhält die Dauer des Parcours
        /// </summary>
        /// <returns></returns>
        public double getDuration()
        {
            return this.duration;
        }

        /// <summary>
        /// Setzt das Terrain oder den Ort wo der Kurs sich befindet
        /// </summary>
        /// <param name="terrain"></param>
        private void setTerrain(Terrain terrain)
        {
            this.terrain = terrain;
        }

        /// <summary>
        /// Erhält das Terrain des Parcours
        /// </summary>
        /// <returns></returns>
        public Terrain getTerrain()
        {
            return this.terrain;
        }

        /// <summary>
        /// Setzt den Hashwert des Kurses
        /// </summary>
        /// <param name="hash"></param>
        private void setHash(String hash)
        {
            this.hash = hash;
        }

        /// <summary>
        /// Erhält den Hashwert des Kurses
        /// </summary>
        /// <returns></returns>
        public String getHash()
        {
            return this.hash;
        }

        /// <summary>
        /// The numeric values 1 and 2 are explicit, so they should be kept stable if they are
        /// stored or compared as numbers.
        /// </summary>
        public enum CourseType { Run = 1, Route = 2 }
    }
}

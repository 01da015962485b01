/*
 * Records wall-clock durations of named sections of a run and writes them to a text file, together
 * with the total run time and each section's share of it. One lazily created instance is shared.
 * Initialize must run first, because it creates the lists and sets the total start time. Start and
 * Stop then measure single sections, or StopStart chains back-to-back ones. SaveTimings adds the
 * summary and writes every line.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace Dorsavel.ETKA2LHandler
{
    /// <summary>
    /// Pairs a section's share in percent with its finished output line, so the lines can be
    /// ordered by share.
    /// </summary>
    class TimingRatio
    {
        public double ratio;
        public string description;
    }

    /// <summary>
    /// Class to create a file containing measured times 
    /// </summary>
    public class TimingsRecorder
    {
        static TimingsRecorder instance;

        List<string> timings;
        DateTime totalStart;
        DateTime totalEnd;
        DateTime start; //when measuring single function
        DateTime end;   //when measuring single function
        Dictionary<string, TimeSpan> timeSpanMap; //holds id name and TimeSpan of measured section


        /// <summary>
        /// Singleton
        /// </summary>
        public static TimingsRecorder Instance
        {
            get
            {
                // Created on first access; every later access returns the same object.
                if (instance == null)
                {
                    instance = new TimingsRecorder();
                }
                return instance;
            }
        }

        private TimingsRecorder()
        {
            InitializeAtCreation();
        }

        private void InitializeAtCreation()
        {
        }


        internal void Initialize()
        {
            this.timings = new List<string>();
            this.timeSpanMap = new Dictionary<string, TimeSpan>();

            DateTime now = DateTime.Now;
            // Date and time fields are written without zero padding.
            string header = string.Format("Session created at {0}-{1}-{2}, {3}:{4}:{5}", now.Year, now.Month, now.Day, now.Hour, now.Minute, now.Second);
            timings.Add(header);
            timings.Add("");
            // The same timestamp as the header marks the start of the total duration.
            totalStart = now;
        }

        
        public string[] Timings
        {
            get
            {
                return timings.ToArray();
            }
        }

        internal void Start()
        {
            start = DateTime.Now;
        }

        internal void Stop(string id)
        {
            end = DateTime.Now;

            TimeSpan diff = end - start;
            string timing = string.Format("'{0}' took {1} min, {2} sec, {3} msec", id, diff.Minutes, diff.Seconds, diff.Milliseconds);
            timings.Add(timing);

            // Each id can be stopped only once per Initialize, because Dictionary.Add throws on a
            // duplicate key.
            timeSpanMap.Add(id, diff);
        }

        internal void StopStart(string id)
        {
            // The next section starts the moment this one ends, so consecutive sections leave no
            // gap between them.
            Stop(id);
            Start();
        }


        internal void SaveTimings(string filename)
        {
            totalEnd = DateTime.Now;
            TimeSpan diff = totalEnd - totalStart;

            timings.Add("");
            timings.Add(string.Format("Total Duration: {0} min, {1} sec, {2} msec", diff.Minutes, diff.Seconds, diff.Milliseconds));

            // Ratios are appended after the total line, so the file lists the sections, then the
            // total, then the ratios.
            this.CreateRatioCalculation(diff);

            File.WriteAllLines(filename, this.Timings);
        }

        private void CreateRatioCalculation(TimeSpan diff_total)
        {
            ulong total = this.GetValueRepresentation(diff_total);
            timings.Add("");
            timings.Add("Ratio Calculation (sorted descending)");
            var sortedRatio = new List<TimingRatio>();

            foreach (var measurement in timeSpanMap)
            {
                ulong value = this.GetValueRepresentation(measurement.Value);
                // Gives the share in percent of the total. For example, a section of 15507 ms in a
                // total of 62030 ms gives 25.00%.
                double ratio = (100.0 / total) * value;
                // Replacing commas gives a dot as the decimal separator even in cultures that
                // write a comma; any comma inside the id also becomes a dot.
                string description = string.Format("Ratio for '{0}': {1:0.00}%", measurement.Key, ratio).Replace(",", ".");

                TimingRatio tr = new TimingRatio();
                tr.ratio = ratio;
                tr.description = description;

                this.AddSortedDescending(sortedRatio, tr);
            }

            foreach (var item in sortedRatio)
            {
                timings.Add(item.description);
            }
        }

        // simple insertion sort
        private void AddSortedDescending(List<TimingRatio> sortedRatio, TimingRatio tr)
        {
            bool inserted = false;
            for (int i = 0; i < sortedRatio.Count; i++)
            {
                // Inserts before the first smaller ratio; an equal ratio goes after existing ones,
                // so ties keep the order they arrived in.
                if (tr.ratio > sortedRatio[i].ratio)
                {
                    sortedRatio.Insert(i, tr);
                    inserted = true;
                    break;
                }
            }

            if(!inserted)
            {
                sortedRatio.Add(tr);
            }
        }


        private ulong GetValueRepresentation(TimeSpan diff)
        {
            // Combines minutes, seconds and milliseconds into one millisecond count. For example,
            // 1 min 2 sec 30 msec gives 62030.
            return (ulong)(diff.Milliseconds + (diff.Seconds * 1000) + (diff.Minutes * 60 * 1000));
        }
    }
}

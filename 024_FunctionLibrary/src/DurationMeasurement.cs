/*
 * Records how long passes between successive marker calls and writes those times to a text file.
 * Initialize must run first while the feature toggle is on; until it has run, the marker and
 * summary methods return without doing anything. Each interval is measured from the previous
 * marker call, or from Initialize, whether or not that earlier marker was kept. StoreSummary
 * writes one aligned line per marker plus the total time since Initialize.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using QuaneRix.FeatureToggle;

namespace FunctionLibrary
{
  class DurationMarker
  {
    public TimeSpan Duration { get; set; }
    public string Description { get; set; }
  }

  public static class DurationMeasurement
  {
    private static readonly FeatureToggle _enabled = new FeatureToggle("ETKSW_0000_EnableDurationMeasurement");

    private static DateTime _startTimeStamp;
    private static DateTime _timeStamp;
    private static List<DurationMarker> _markers;

    public static void Initialize()
    {
      if (!_enabled.Value) return;

      _timeStamp = DateTime.Now;
      _startTimeStamp = _timeStamp;
      _markers = new List<DurationMarker>();
    }

    public static void AddMarker(object sender, string description)
    {
      // A zero threshold keeps every marker, because any forward elapsed time is at least zero.
      AddMarkerInternal(sender, description, default(TimeSpan));
    }

    public static void AddMarkerWithThreshold(object sender, string description, TimeSpan threshold)
    {
      AddMarkerInternal(sender, description, threshold);
    }

    private static void AddMarkerInternal(object sender, string description, TimeSpan threshold)
    {
      if (!_enabled.Value || _markers == null) return;

      lock (_markers)
      {
        DateTime now = DateTime.Now;
        TimeSpan duration = now - _timeStamp;

        // A marker shorter than the threshold is dropped, but the timestamp is still reset below.
        // With 100 ms, a marker after 40 ms is dropped and the next one after 70 ms records 70 ms,
        // not 110 ms.
        if (duration >= threshold)
        {
          var marker = new DurationMarker();
          marker.Description = sender.GetType().Name + ": " + description;
          marker.Duration = duration;
          _markers.Add(marker);
        }

        _timeStamp = now;
      }
    }

    public static void StoreSummary(string filePath)
    {
      if (!_enabled.Value || _markers == null) return;

      DateTime now = DateTime.Now;

      lock (_markers)
      {
        var lines = new List<string>();

        // Column width is the longest description plus 5, so all durations start at the same
        // column.
        var length = _markers.OrderByDescending(m => m.Description.Length).First().Description.Length + 5;

        foreach (var marker in _markers)
        {
          lines.Add(marker.Description.PadRight(length) + ": " + ToString(marker.Duration));
        }
        // Measured from Initialize up to the start of this call.
        lines.Add("Total Duration: " + ToString(now - _startTimeStamp));
        File.WriteAllLines(filePath, lines.ToArray());
      }
    }

    private static string ToString(TimeSpan timeSpan)
    {
      // Prints the time parts with padding, except milliseconds: 1.5 s gives "00h 00min 01sec
      // 500msec".
      return string.Format("{0}h {1}min {2}sec {3}msec", timeSpan.Hours.ToString("00"),
        timeSpan.Minutes.ToString("00"), timeSpan.Seconds.ToString("00"), timeSpan.Milliseconds);
    }
  }
}

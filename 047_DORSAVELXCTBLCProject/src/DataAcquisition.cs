/*
 * Keeps one device's data-acquisition priority ranges, loads them from and writes them back to an
 * ETK_XETK_DATA blob, and checks them. Populate rebuilds the list from the blob entries that refer
 * to the device, and the add and remove methods edit the list and flag the modification
 * controller. ExtractData writes the list back and shares an existing entry that holds identical
 * ranges. CheckPlausibility reads the list, maxPriority and the project from Initialize, then
 * stores per-range and overall error texts.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DORSAVEL.XCT.BLC.Project;
using FunctionLibrary;
using Object = System.Object;

namespace DORSAVEL.XCT.BLC.Project
{
  public class DataAcquisition : Modifiable, IDataAcquisition
  {
    /// <summary>
    /// Order is kept as added or loaded, because CheckPlausibility pairs ranges by position and
    /// ExtractData writes and compares them in this order.
    /// </summary>
    private List<IPriorityRange> priorityRanges = new List<IPriorityRange>();
    private uint maxPriority = UInt32.MaxValue;
    /// <summary>
    /// Holds only the last error text from CheckPlausibility, since each SetError call overwrites
    /// it.
    /// </summary>
    private string errorMessage;
    private string downloadMessage;
    /// <summary>
    /// Stays null unless Initialize gets a non-null project, and while it is null the timer raster
    /// check is skipped.
    /// </summary>
    private IProject project;

    public DataAcquisition(IModifiable parent)
    {
      ModificationController.Parent = parent;
      ModificationController.Owner = this;
    }

    public void Initialize(IProject project_)
    {
      if (project_ != null)
      {
        this.project = project_;
      }
    }

    public IPriorityRange[] PriorityRanges
    {
      get { return priorityRanges.ToArray(); }
    }

    public List<ulong> PriorityList
    {
      get
      {
        // Expands each range into single values in a set, so overlapping ranges give each value
        // once; ranges 1–3 and 2–4 yield 1, 2, 3, 4.
        HashSet<ulong> priorities = new HashSet<ulong>();
        foreach (IPriorityRange range in priorityRanges)
        {
          for (var priority = range.FirstPriority; priority <= range.LastPriority; priority++)
          {
            priorities.Add(priority);
          }
        }

        List<ulong> list = priorities.ToList();
        list.Sort();
        return list;
      }

    }

    public uint MaxPriority
    {
      get { return maxPriority; }
      set { maxPriority = value; }
    }

    public string ErrorMessage
    {
      get { return errorMessage; }
    }

    public string DownloadMessage
    {
      get { return downloadMessage; }
      set { downloadMessage = value; }
    }

    /// <summary>
    /// Returns whether the downloading of the current project is possible.
    /// </summary>
    public bool DownloadValid
    {
      // A null message means no blocking reason was recorded; any text, even an empty one, makes
      // download invalid.
      get { return null == downloadMessage; }
    }

    public IPriorityRange AddNewPriorityRange()
    {
      IPriorityRange result = new PriorityRange(this);
      priorityRanges.Add(result);
      ModificationController.Modified = true;
      return result;
    }

    public bool RemovePriorityRange(IPriorityRange range)
    {
      // Only the first matching entry is removed, and the modified flag is set only when one was
      // found.
      bool removed = priorityRanges.Remove(range);
      if (removed)
      {
        ModificationController.Modified = true;
      }

      return removed;
    }

    public void CheckPlausibility()
    {
            // Clears earlier messages first, so ranges corrected since the last check no longer
            // show an error.
            errorMessage = null;
            foreach (IPriorityRange range in priorityRanges)
            {
                range.ErrorMessage = null;
            }

      for (int index = 0; index < priorityRanges.Count; index++)
      {
                IPriorityRange outer = priorityRanges[index];
        // Starting at index + 1 compares each pair once, and the outer != inner test skips the
        // same range object listed twice.
        for (int i = index + 1; i < priorityRanges.Count; i++)
        {
                    IPriorityRange inner = priorityRanges[i];
          if (outer != inner)
          {
            if (FunctionLibrary.RangeOperations.Overlap(outer.FirstPriority, outer.LastPriority, 
              inner.FirstPriority, inner.LastPriority))
            {
              // The overlap text is set on outer and copied to inner, so both ranges show one
              // message naming both bounds.
              SetError(outer, "Text.DataAcquisition.RangesOverlap", 
                outer.FirstPriority, outer.LastPriority, inner.FirstPriority, inner.LastPriority);
              inner.ErrorMessage = outer.ErrorMessage;
            }
          }
        }

        // This runs after the overlap check, so a zero or too-large bound replaces an overlap text
        // on outer; because of the else, a range with a zero bound is not also checked against
        // maxPriority.
        if (outer.FirstPriority == 0 || outer.LastPriority == 0)
        {
          SetError(outer, "Text.DataAcquisition.ValueNullNotAllowed");
        }
        else if (outer.FirstPriority > maxPriority || outer.LastPriority > maxPriority)
        {
          SetError(outer, "Text.DataAcquisition.MaxChannelNumberExceeded", maxPriority);
        }
      }

      // Each range is tested against the priority of every timer-triggered raster in every
      // configuration, and a range that contains that priority gets a conflict error naming the
      // raster.
      if (project != null)
      {
        
        foreach (IPriorityRange range in priorityRanges)
        {
                    foreach (IConfiguration configuration in project.Configurations)
                    {
                        foreach (IConfigRaster cfgRaster in configuration.ConfigData.ConfigRasters.ConfigRaster)
                        {
                            if (cfgRaster.Trigger is DORSAVEL.XCT.BLC.Project.ITimerTrigger)
                            {
                                uint currentPriority = cfgRaster.ProjectRaster.Priority;
                                if (range.FirstPriority <= currentPriority && range.LastPriority >= currentPriority)
                                {
                                    SetError(range, "Text.DataAcquisition.TimerRasterConflict",
                                                currentPriority, cfgRaster.ProjectRaster.Name);
                                    // Leaves only this configuration's raster loop, so a later
                                    // configuration can still replace this error.
                                    break;
                                }
                            }
                        }
                    }
                }
      }

      if (!string.IsNullOrEmpty(errorMessage))
      {
        ServiceProxy.Logging.AddEntry(errorMessage, DORSAVEL.XCT.ASC.Logging.LoggingLevel.ERROR);
      }
    }

    public void Populate(ETK_XETK_DATA ohiData, ulong deviceId)
    {
      // The list is cleared before the null checks, so a blob without DATA_ACQUISITION leaves no
      // ranges.
      priorityRanges.Clear();
      if (null != ohiData.TP_BLOB)
      {
        if (null != ohiData.TP_BLOB.DATA_ACQUISITION)
        {
            if (ohiData.TP_BLOB.DATA_ACQUISITION.Length > 0)
          {
            foreach (TP_BLOBDATA_ACQUISITION dataAcq in ohiData.TP_BLOB.DATA_ACQUISITION)
            {
                    // An entry with no device references applies to every device, otherwise it
                    // must list deviceId; ranges of all matching entries are appended in blob
                    // order.
                    if (((dataAcq.ETK_XETK_REF == null) || (dataAcq.ETK_XETK_REF.Length == 0)) ||
                        dataAcq.ETK_XETK_REF.Contains(deviceId))
                    {
                        if (null != dataAcq.PRIORITY_RANGE)
                        {
                            foreach (TP_BLOBDATA_ACQUISITIONPRIORITY_RANGE prio in dataAcq.PRIORITY_RANGE)
                            {
                                IPriorityRange range = new PriorityRange(this);
                                range.Populate(prio);
                                priorityRanges.Add(range);
                            }
                        }
                        
                    }
                }
          }
      }
      }
    }

    public void ExtractData(ETK_XETK_DATA ohiData, int deviceId)
    {
      // ohiData.TP_BLOB must be non-null; existing entries are copied so a new one can be appended
      // before the array is written back.
      ArrayList dataAcqContainer = new ArrayList();
        if (ohiData.TP_BLOB.DATA_ACQUISITION != null)
        {
            dataAcqContainer.AddRange(ohiData.TP_BLOB.DATA_ACQUISITION);
        }

        
      TP_BLOBDATA_ACQUISITION dataAcq = new TP_BLOBDATA_ACQUISITION();
        dataAcq.ETK_XETK_REF = new ulong[1];
      dataAcq.ETK_XETK_REF[0] = (ulong)deviceId;
      dataAcq.PRIORITY_RANGE = new TP_BLOBDATA_ACQUISITIONPRIORITY_RANGE[priorityRanges.Count];
      for (int index = 0; index < priorityRanges.Count; index++)
      {
        IPriorityRange range = priorityRanges[index];
        dataAcq.PRIORITY_RANGE[index] = new TP_BLOBDATA_ACQUISITIONPRIORITY_RANGE();
        range.ExtractData(dataAcq.PRIORITY_RANGE[index]);
      }

      TP_BLOBDATA_ACQUISITION existingDataAcq = null;
      bool existing = false;
      // A match needs the same range count and equal MINIMUM and MAXIMUM at each position, so the
      // same ranges in another order do not match.
      foreach (TP_BLOBDATA_ACQUISITION dataAcquisition in dataAcqContainer)
      {
        if (dataAcquisition.PRIORITY_RANGE != null && dataAcquisition.PRIORITY_RANGE.Length == dataAcq.PRIORITY_RANGE.Length)
        {
          bool identical = true;
          for (int index = 0; index < dataAcquisition.PRIORITY_RANGE.Length; index++)
          {
            if (dataAcquisition.PRIORITY_RANGE[index].MINIMUM != dataAcq.PRIORITY_RANGE[index].MINIMUM)
            {
              identical = false;
              break;
            }

            if (dataAcquisition.PRIORITY_RANGE[index].MAXIMUM != dataAcq.PRIORITY_RANGE[index].MAXIMUM)
            {
              identical = false;
              break;
            }
          }

          if (identical)
          {
            existing = true;
            existingDataAcq = dataAcquisition;
            break;
          }
        }
      }

      // Without a match the new entry is appended; with one, deviceId joins that entry's
      // references when it has a reference list.
      if (!existing)
      {
          dataAcqContainer.Add(dataAcq);
          ohiData.TP_BLOB.DATA_ACQUISITION = (TP_BLOBDATA_ACQUISITION[])dataAcqContainer.ToArray(typeof(TP_BLOBDATA_ACQUISITION));
      }
      else if (existingDataAcq.ETK_XETK_REF != null)
      {
        ArrayList newRefIds = new ArrayList();
        newRefIds.AddRange(existingDataAcq.ETK_XETK_REF);
        newRefIds.Add((ulong)deviceId);
        existingDataAcq.ETK_XETK_REF = (ulong[])newRefIds.ToArray(typeof(ulong));
      }
    }
    private void SetError(string key, params Object[] args)
    {
      SetErrorInternal(string.Format(
            ServiceProxy.ResourceService.LoadString(key), args));
    }

    private void SetError(IPriorityRange range, string key, params Object[] args)
    {
      range.ErrorMessage = string.Format(
            ServiceProxy.ResourceService.LoadString(key), args);
      SetErrorInternal(range.ErrorMessage);
    }

    private void SetErrorInternal(string text)
    {
      errorMessage = text;
    }
  }
}

/*
 * Shows application log messages in a details-view ListView whose columns are defined through
 * AddColumn. Log callbacks arrive through the AddLogEntry overloads, which build one row each and
 * queue it in m_itemsToAdd under a lock. Rows are queued only while Initialized is true; setting
 * it registers the control as a log observer and sets up tracking. A 500 ms Forms timer, started
 * on the UI thread once the handle exists, moves the whole queue into the list in one batch and
 * trims it to MaxLogEntries. The same tick scrolls to the newest row and raises ErrorLogged if an
 * error row arrived, and the timer stops itself on a tick that finds the queue empty.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Collections;

using Solrolin.Framework.Core;
using Solrolin.Framework.Core.Commands;
using Solrolin.Framework.Core.Extensions;
using Solrolin.Framework.Core.GAL;
using Solrolin.Framework.Core.GAL.SyncFusionUI;
using Solrolin.Framework.Core.Logging;
using Solrolin.Framework.Services.ResourceService;
using Solrolin.Patterns.ObjectTracking.ObjectTracking.Interfaces;
using Solrolin.Services.Logging.AdvancedLogging.Interfaces;
using Syncfusion.Windows.Forms.Tools;
using ILoggingObject = Solrolin.Services.Logging.AdvancedLogging.Interfaces.ILoggingObject;


namespace Solrolin.GUI.Logging.AdvancedLoggingCtrl
{
	/// <summary>
	/// '@objname=AdvLoggingCtrl
	/// '@description=A control to visualize log messages of the application log.
	/// </summary>
	public class AdvLoggingCtrl : UserControl, ILogObserver, IControl, IAdvLoggingCtrl, ITrackingContext
	{
		/// <summary>
		/// Lets BeginUpdateList be queued onto the control's UI thread with BeginInvoke from
		/// whatever thread delivered the log entry.
		/// </summary>
		private delegate void AsyncBeginUpdateListDelegate();

		/// <summary>
		/// Maps a log-object parameter name to its ColumnHeader; AddColumn fills it and the
		/// ILogEntry overload of AddLogEntry uses it to place parameter values.
		/// </summary>
		protected Hashtable m_ColumnHeaders = new Hashtable();
		/// <summary>
		/// Column that receives the plain message text: the first Icon or Text column added with
		/// bDefaultColumn set.
		/// </summary>
		protected ColumnHeader m_DefaultColumn;
		/// <summary>
		/// Set by the first Time column only; while null, no timestamp is written and LogTime
		/// returns false.
		/// </summary>
		protected ColumnHeader m_TimeColumn;
		private bool m_bInitialized;
		protected ListView m_listView;
		private ITrackingEventsManager m_EventsManager;

		/// <summary>
		/// This control only stores the level and hands it out through LogLevel; nothing in it
		/// filters entries by the level.
		/// </summary>
		protected ObserverDepth m_LogLevel = ObserverDepth.Warning;
		private readonly object m_lock = new object();
		/// <summary>
		/// Row last under the mouse, so the tooltip is rebuilt only when the pointer reaches a
		/// different row.
		/// </summary>
		private ListViewItem m_oldItem = null;
		/// <summary>
		/// Level names in the same order as the image list (Debug, Info, Warning, Error), indexed
		/// by a row's ImageIndex for the tooltip header.
		/// </summary>
		private IList<string> m_iconNames;

		/// <summary>
		/// Rows waiting for the next timer tick; the list itself is also the lock that guards the
		/// queue and the displayed list.
		/// </summary>
		private readonly List<ListViewItem> m_itemsToAdd = new List<ListViewItem>();
		protected string m_LogServiceID = "";
		/// <summary>
		/// int.MaxValue makes the limit effectively unbounded until MaxLogEntries is set.
		/// </summary>
		protected int m_MaxLogEntries = int.MaxValue;
		private SuperToolTip SuperToolTip;
		public string m_ObjectTrackerExtensionPoint = "";
		private ToolTipInfo m_toolTipInfo;
		/// <summary>
		/// Latched by AddEntry when an Error row is queued and cleared by UpdateList once
		/// ErrorLogged has been raised, so several errors in one batch give one event.
		/// </summary>
		private bool m_FireErrorLogged;
		private string m_ContextMenuExtensionPoint;
        /// <summary>
        /// Ticks run OnUpdateTimerTick on the UI thread; the timer is running only while queued
        /// rows still need to be moved into the list.
        /// </summary>
        private System.Windows.Forms.Timer m_updateTimer;
        private IContainer components;


		#region Member creation

		public AdvLoggingCtrl(string contextMenuExtensionPoint)
		{
			m_ContextMenuExtensionPoint = contextMenuExtensionPoint;
			// Must run before the timer interval is set, because InitializeComponent is where
			// m_updateTimer is created.
			InitializeComponent();
			AssignContextMenu();
			
            // create the delayed initialization timer
            m_updateTimer.Interval = 500; 
			// Rows queued before the window handle exists cannot be posted with BeginInvoke, so
			// this handler starts their processing later.
			HandleCreated += OnHandleCreated;
		}

		#endregion Member creation

		#region list bulk operations

		private void RemoveAt(int index)
		{
			// Clears the row's texts, tags and sub-items before removing it from the queue; the
			// caller must hold the m_itemsToAdd lock.
			if (m_itemsToAdd == null || index <= -1)
				return;

			if (m_itemsToAdd[index] != null)
			{
				for (int i = 0; i < m_itemsToAdd[index].SubItems.Count; i++)
				{
					if (m_itemsToAdd[index].SubItems[i] != null)
					{
						m_itemsToAdd[index].SubItems[i].Tag = null;
						m_itemsToAdd[index].SubItems[i].Text = null;
					}
				}

				m_itemsToAdd[index].SubItems.Clear();
				m_itemsToAdd[index].Tag = null;
				m_itemsToAdd[index].Text = null;
			}
			m_itemsToAdd[index] = null;
			m_itemsToAdd.RemoveAt(index);
		}

		/// <summary>
		/// Removes count rows from the same index, because each removal shifts the rest down; for
		/// example RemoveRange(0, 3) drops the three oldest queued rows.
		/// </summary>
		private void RemoveRange(int index, int count)
		{
			if (m_itemsToAdd == null || index <= -1 || count <= 0)
				return;

			for (int i = 0; i < count; i++)
			{
				RemoveAt(index);
			}
		}

		/// <summary>
		/// Same clean-up as RemoveAt, but for a row already shown in m_listView.
		/// </summary>
		private void RemoveItemAt(int index)
		{
			if (m_itemsToAdd == null || index <= -1)
				return;

			if (m_listView.Items[index] != null)
			{
				for (int i = 0; i < m_listView.Items[index].SubItems.Count; i++)
				{
					if (m_listView.Items[index].SubItems[i] != null)
					{
						m_listView.Items[index].SubItems[i].Tag = null;
						m_listView.Items[index].SubItems[i].Text = null;
					}
				}

				m_listView.Items[index].SubItems.Clear();
				m_listView.Items[index].Tag = null;
				m_listView.Items[index].Text = null;
			}
			m_listView.Items.RemoveAt(index);
		}

		#endregion list bulk operations

		#region log message processing

		/// <summary>
		/// This method should only be called in response to a log service callback.
		/// This ensures that the log service will continue to be required until the
		/// log view has finished updating.
		/// </summary>
		/// <param name="listViewItem"></param>
		protected virtual void AddEntry(ListViewItem listViewItem)
		{
			// Log callbacks can run on other threads, while the timer tick, Clear and WriteItemsTo
			// take this same lock on the UI thread.
			lock (m_itemsToAdd)
			{
				if (Initialized)
				{
					// Drops the oldest queued row so the queue grows by at most one past the limit
					// per call; a queue already over the limit is trimmed in UpdateList instead.
					if (m_itemsToAdd.Count == m_MaxLogEntries)
					{
						RemoveAt(0);
					}

					m_itemsToAdd.Add(listViewItem);

					// MessageTypeFromImage maps index 3 and also -1 (an unknown level) to Error,
					// so both set the flag.
					if (!m_FireErrorLogged)
						m_FireErrorLogged = (MessageTypeFromImage(listViewItem.ImageIndex) == MessageType.Error);

					TriggerTimerProcessing();
				}
			}
		}

		/// <summary>
		/// Start processing of pending log items once the window handle has been created.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void OnHandleCreated(object sender, EventArgs e)
		{
			lock (m_itemsToAdd)
			{
				if (m_itemsToAdd.Count > 0)
					TriggerTimerProcessing();
			}
		}

		/// <summary>
		/// Start processing if not already running.
		/// </summary>
		private void TriggerTimerProcessing()
		{
			// A running timer will pick up the new row on its next tick anyway; without a handle,
			// OnHandleCreated starts the work later.
			if (!m_updateTimer.Enabled && IsHandleCreated)
				BeginInvoke(new AsyncBeginUpdateListDelegate(BeginUpdateList));
		}

		/// <summary>
		/// start processing of log messages.
		/// This method can be called during construction so should be protected from
		/// overriden implementations.
		/// </summary>
		protected virtual void BeginUpdateList()
		{
			// Started only from the UI thread via BeginInvoke, so the Forms timer is tied to the
			// control's message loop.
			if (!m_updateTimer.Enabled)
				m_updateTimer.Start();
		}

		/// <summary>
		/// stop processing of log messages
		/// </summary>
		protected virtual void EndUpdateList()
		{
			m_updateTimer.Stop();
		}

		/// <summary>
		/// Transfer queue of log events to process contents and update display.
		/// </summary>
		protected virtual void UpdateList()
		{
			// disable the display update until all the items are updated
			// This seems to greatly improve performance!
			m_listView.BeginUpdate();

			// trim any that are beyond our limit
			if (m_itemsToAdd.Count > m_MaxLogEntries)
				RemoveRange(0, m_itemsToAdd.Count - m_MaxLogEntries);
			{
				// Keeps the displayed plus pending total within the limit by removing the oldest
				// displayed rows. For example, with a limit of 100, 95 rows shown and 10 pending,
				// 5 are removed from the top. The long cast keeps the sum from overflowing int,
				// and a negative count skips the loop.
				var CountToRemove = (long)m_listView.Items.Count + (m_itemsToAdd.Count) -
									m_MaxLogEntries;
				for (long i = 0; i < CountToRemove; i++)
				{
					RemoveItemAt(0);
				}
			}

			bool bScrollInView = false;
			ListView.SelectedIndexCollection selCol = m_listView.SelectedIndices;
			// Auto-scroll happens when nothing is selected, when the list is not focused, or when
			// the last row is selected; the selection is then cleared so the view follows new
			// rows.
			if (m_listView.Items.Count > 0 && selCol.Count < 2)
			{
				if (selCol.Count == 0 || m_listView.Focused == false ||
					(selCol[0] + 1 == m_listView.Items.Count))
				{
					bScrollInView = true;
					if (selCol.Count != 0)
					{
						selCol.Clear();
					}
				}
			}

			{
				{
					// Adding through one AddRange inside BeginUpdate/EndUpdate avoids a redraw per
					// row; the queue is cleared afterwards so no row is added twice.
					var vArray = new ListViewItem[m_itemsToAdd.Count];
					m_itemsToAdd.CopyTo(vArray);
					m_listView.Items.AddRange(vArray);
					m_itemsToAdd.Clear();
				}
			}
			m_listView.EndUpdate();

			// Scrolls to the newest row, which is the last row added in this batch.
			if (bScrollInView)
				m_listView.EnsureVisible(m_listView.Items.Count - 1);

			// Raised on the UI thread from inside the tick, while the m_itemsToAdd lock is still
			// held.
			if (m_FireErrorLogged)
			{
				m_FireErrorLogged = false;

				if (ErrorLogged != null)
					ErrorLogged(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// Handle expiry of delayed initialization/processing timer.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		protected void OnUpdateTimerTick(object sender, EventArgs e)
		{
			// If the queue is empty the timer stops, so an idle control does no work until
			// TriggerTimerProcessing restarts it.
			lock (m_itemsToAdd)
			{
				// if nothing to do, stop
				if (m_itemsToAdd.Count == 0)
					EndUpdateList();
				else
					UpdateList();
			}
		}

		/// <summary>
		/// Generate image list if none exists.
		/// </summary>
		protected virtual void AutoCreateImageList()
		{
			// Runs only when no image list is set yet. Image order must match ImageIndex (Debug 0,
			// Info 1, Warning 2, Error 3), and m_iconNames is built in the same order for the
			// tooltip.
			if (m_listView.SmallImageList == null)
			{
				// Created with ErrorPolicy.ThrowException, so a missing resource service surfaces
				// as an exception from AddColumn.
				IResourceService res = GetResourceService();
				var vIml = new ImageList();

				vIml.ColorDepth = ColorDepth.Depth32Bit;
				vIml.ImageSize = new Size(16, 16);

				Icon vIcDebug = res.LoadIcon("Icon.ApplicationLog.Debug");
				Icon vIcInfo = res.LoadIcon("Icon.ApplicationLog.Info");
				Icon vIcWarning = res.LoadIcon("Icon.ApplicationLog.Warning");
				Icon vIcError = res.LoadIcon("Icon.ApplicationLog.Error");

				m_iconNames = new List<string>();
				m_iconNames.Add(res.LoadString("Text.Level.Debug"));
				m_iconNames.Add(res.LoadString("Text.Level.Info"));
				m_iconNames.Add(res.LoadString("Text.Level.Warning"));
				m_iconNames.Add(res.LoadString("Text.Level.Error"));

				// The Icon(Icon, int, int) constructor picks the 16x16 image from each loaded icon
				// to match the list's ImageSize.
				vIml.Images.Add(new Icon(vIcDebug, 16, 16));
				vIml.Images.Add(new Icon(vIcInfo, 16, 16));
				vIml.Images.Add(new Icon(vIcWarning, 16, 16));
				vIml.Images.Add(new Icon(vIcError, 16, 16));

				m_listView.SmallImageList = vIml;
			}
		}

		#endregion log message processing

		protected void SetItemText(ref ListViewItem item, int index, string text)
		{
			// Index 0 is the row's own Text, which is sub-item 0; higher indexes address
			// sub-items; negative indexes are ignored.
			if (index < 0)
				return;
			if (index == 0)
			{
				item.Text = text;
			}
			else if (item.SubItems.Count >= index)
			{
				item.SubItems[index].Text = text;
			}
		}

		protected void SetItemData(ref ListViewItem item, object data)
		{
			if (item != null)
				item.Tag = data;
		}

		/// <summary>
		/// Returns the object stored in Tag by SetItemData, or null for a null item.
		/// </summary>
		protected object GetItemData(ListViewItem item)
		{
			if (item != null)
			{
				return item.Tag;
			}
			return null;
		}

		/// <summary>
		/// A helper function for intersecting two collections.
		/// </summary>
		/// <param name="col1">first collection</param>
		/// <param name="col2">second collection</param>
		/// <returns>the intersection of the two collections</returns>
		protected ICollection Intersect(ICollection col1, ICollection col2)
		{
			// Returns the elements of col1 that also occur in col2, in col1 order, keeping
			// duplicates from col1. Each lookup is a linear Contains, so the cost grows with the
			// product of both sizes.
			var aCol1 = new ArrayList(col1);
			var aCol2 = new ArrayList(col2);
			var oResults = new ArrayList();

			IEnumerator enumerator = aCol1.GetEnumerator();
			while (enumerator.MoveNext())
			{
				Object element = enumerator.Current;

				if (aCol2.Contains(element))
					oResults.Add(element);
			}
			return oResults;
		}

		/// <summary>
		/// Dispose of objects.
		/// Also stops the update timer and detaches from the log service.
		/// </summary>
		/// <param name="disposing"></param>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					// The timer is stopped under the lock so no tick runs halfway through
					// disposal; setting Initialized to false unregisters the log observer.
					lock (m_itemsToAdd)
					{
						m_updateTimer.Stop();
                        m_updateTimer.Dispose();

						Initialized = false;
					}

					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

        /// <summary>
        /// The underlying control.
        /// </summary>
        public virtual object Interior
        {
            get
            {
                // The WinForms control to host is this control itself.
                return this;
            }
        }

		#region ILogObserver Members

		/// <summary>
		/// get or set the observer log level
		/// </summary>
		public virtual ObserverDepth LogLevel
		{
			get { return m_LogLevel; }
			set { m_LogLevel = value; }
		}

		/// <summary>
		/// get or set the maximum number of log entries shown (at least one)
		/// </summary>
		public int MaxLogEntries
		{
			get { return m_MaxLogEntries; }
			// Clamps to at least one; for example 0 or -5 become 1.
			set { m_MaxLogEntries = Math.Max(1, value); }
		}

		public virtual void AddLogEntry(DateTime time, object oObject, MessageType level)
		{
			// One empty string per column gives the row a sub-item for every column that exists
			// now; columns added later have no sub-item on older rows.
			var vItem = new ListViewItem(new string[m_listView.Columns.Count]);

			// An unknown level yields -1, so the row shows no image and is counted as an error by
			// AddEntry.
			vItem.ImageIndex = ImageIndex(level);

			if (m_TimeColumn != null)
				SetItemText(ref vItem, m_TimeColumn.Index, time.ToString("HH:mm:ss"));

			if (m_DefaultColumn != null)
				SetItemText(ref vItem, m_DefaultColumn.Index, oObject.ToString());

			// Tag keeps the logged object itself, which is what double-click tracking and
			// GetItemData read back.
			SetItemData(ref vItem, oObject);

			AddEntry(vItem);
		}

		/// <summary>
		/// Shows only the exception's Message, while Tag keeps the whole exception.
		/// </summary>
		public virtual void AddLogEntry(DateTime time, Exception oException, MessageType level)
		{
			var vItem = new ListViewItem(new string[m_listView.Columns.Count]);

			vItem.ImageIndex = ImageIndex(level);

			if (m_TimeColumn != null)
				SetItemText(ref vItem, m_TimeColumn.Index, time.ToString("HH:mm:ss"));

			if (m_DefaultColumn != null)
				SetItemText(ref vItem, m_DefaultColumn.Index, oException.Message);

			SetItemData(ref vItem, oException);

			AddEntry(vItem);
		}

		/// <summary>
		/// Plain entries show LogMessage in the default column. ILoggingObject entries instead
		/// spread their parameters over the columns whose attribute names match.
		/// </summary>
		public virtual void AddLogEntry(DateTime time, ILogEntry pLogEntry, MessageType level)
		{
			var vItem = new ListViewItem(new string[m_listView.Columns.Count]);

			vItem.ImageIndex = ImageIndex(level);

			if (m_TimeColumn != null)
				SetItemText(ref vItem, m_TimeColumn.Index, time.ToString("HH:mm:ss"));

			var vLogObj = pLogEntry as ILoggingObject;
			if (vLogObj == null)
			{
				if (m_DefaultColumn != null)
					SetItemText(ref vItem, m_DefaultColumn.Index, pLogEntry.LogMessage);
			}
			else
			{
				// An entry whose "hidden" parameter converts to exactly "true" is dropped before
				// it is queued; the comparison is case-sensitive.
				if (vLogObj.Parameters.Contains("hidden") &&
					vLogObj.Parameters["hidden"].ToString() == "true")
					return;

				ICollection stringCol = vLogObj.Parameters.Keys;
				ICollection columnKeyCol = m_ColumnHeaders.Keys;

				{
					// Only parameters with a matching column are shown. For example, parameters
					// Source, Message and Extra with columns mapped to Source and Message leave
					// Extra out. The default column is filled only if one of its attribute names
					// matches.
					ICollection strCol = Intersect(columnKeyCol, stringCol);
					// set by column
					IEnumerator enumer = strCol.GetEnumerator();
					while (enumer.MoveNext())
					{
						string key = enumer.Current as string;
						object value = vLogObj.Parameters[key];
						int index = ((ColumnHeader) m_ColumnHeaders[key]).Index;

						SetItemText(ref vItem, index, value.ToString());
					}
				}
			}

			SetItemData(ref vItem, pLogEntry);

			AddEntry(vItem);
		}

		/// <summary>
		/// Indicates whether a time column has been created.
		/// </summary>
		public virtual bool LogTime
		{
			get { return m_TimeColumn != null; }
		}

		/// <summary>
		/// did someone tell me so?
		/// </summary>
		public virtual bool Initialized
		{
			get { return m_bInitialized; }
			// Setting true registers this control with the logging manager under LogServiceID,
			// creates the tracking events manager and initializes its trackers with this control
			// as context. LogServiceID and ObjectTrackerExtensionPoint must therefore be set
			// first. The flag is assigned last, so it changes only after the registration calls
			// return.
			set
			{
				if (value == true)
				{
					FrameworkApplication.Instance.GetLoggingManager().AddObserver(LogServiceID, this);

				    // Created with ErrorPolicy.ThrowException, so a missing tracking events
				    // manager node fails the assignment.
				    m_EventsManager = (ITrackingEventsManager)FrameworkApplication.Instance.GetExtensionManager().
						GetNode("Application.TrackingEventsManager").CreateInstance(ErrorPolicy.ThrowException);

					m_EventsManager.TrackersExtensionPoint = m_ObjectTrackerExtensionPoint;
					// "ItemDoubleClick" is the event name that m_listView_DoubleClick later fires.
					m_EventsManager.AddAvailableEvents(new[] { "ItemDoubleClick" });
					m_EventsManager.InitializeTrackers(this);
				}
				else
				{
					// Removes the observer from the log service given by LogServiceID.
					FrameworkApplication.Instance.GetLoggingManager().RemoveObserver(LogServiceID,
																					 this);
				}
				m_bInitialized = value;
			}
		}

		public virtual void AddLogEntry(DateTime time, string sMessage, MessageType level)
		{
			var vItem = new ListViewItem(new string[m_listView.Columns.Count]);

			vItem.ImageIndex = ImageIndex(level);

			if (m_TimeColumn != null)
				SetItemText(ref vItem, m_TimeColumn.Index, time.ToString("HH:mm:ss"));

			if (m_DefaultColumn != null)
				SetItemText(ref vItem, m_DefaultColumn.Index, sMessage);

			// Tag is the message string itself.
			SetItemData(ref vItem, sMessage);

			AddEntry(vItem);
		}

		/// <summary>
		/// Callback for client code that is interested if the ObserverDepth of the Log changes.
		/// </summary>
		public event ObserverDepthPolicyChangedEventHandler ObserverDepthPolicyChangedEvent;

		public virtual void OnObserverRemove()
		{
		}

		#endregion ILogObserver Members

        #region IAdvLoggingCtrl implementation

        /// <summary>
        /// Extension point of the object trackers.
        /// </summary>
        public virtual string ObjectTrackerExtensionPoint
        {
            get { return m_ObjectTrackerExtensionPoint; }
            set {
                m_ObjectTrackerExtensionPoint = value;
            }
        }

        /// <summary>
        /// Specify which log service you want to observe.
        /// </summary>
        public virtual string LogServiceID
        {
            // Read when Initialized is set; changing it after registration does not move an
            // existing registration, but setting Initialized to false then removes the observer
            // under the new ID.
            get { return m_LogServiceID; }
            set { 
                m_LogServiceID = value;
            }
        }

        /// <summary>
        /// get or set the observer log level
        /// </summary>
        ObserverDepth IAdvLoggingCtrl.LogLevel
        {
            // Forwards to the virtual LogLevel property, so overrides in derived classes also
            // apply here.
            get { return ((ILogObserver)this).LogLevel; }
            set { ((ILogObserver)this).LogLevel = value; }
        }

        /// <summary>
        /// Add a column definition.
        /// </summary>
        /// <param name="type">Is the column log priority, log text or timestamp?</param>
        /// <param name="visibleName">Visible name of the column</param>
        /// <param name="width">column width</param>
        /// <param name="logObjectAttribute">the attribute name or @objname attribute</param>
        /// <param name="bDefaultColumn">Must the context menu to all or only to the default columnt?</param>
        public virtual void AddColumn(ColumnType type, string visibleName, int width, string logObjectAttribute, bool bDefaultColumn)
        {
            string text = "";
            // "{res:Key}" is trimmed to "res:Key" and cut after four characters; for example
            // "{res:Text.Col.Time}" loads the resource "Text.Col.Time". A null or empty lookup
            // falls back to visibleName as given.
            if (visibleName.StartsWith("{res:"))
            {
                // this refers to a resource in the resource manager
                string res = visibleName.Trim(new[] { '{', '}' }).Substring(4);
                text = GetResourceService().LoadString(res);
            }
            if (text == null || text.Length == 0)
                text = visibleName;

            switch (type)
            {
                case ColumnType.Icon:
                    {
                        // An Icon column is added only while the list has no rows; otherwise the
                        // call does nothing. Adding one also builds the image list.
                        if (m_listView.Items.Count == 0)
                        {
                            var colHeader = new ColumnHeader();
                            colHeader.Text = text;
                            colHeader.Width = width;
                            colHeader.TextAlign = HorizontalAlignment.Center;
                            m_listView.Columns.Add(colHeader);
                            if (logObjectAttribute.Length > 0)
                                m_ColumnHeaders[logObjectAttribute] = colHeader;
                            if (bDefaultColumn && m_DefaultColumn == null)
                                m_DefaultColumn = colHeader;

                            AutoCreateImageList();
                        }
                        break;
                    }
                case ColumnType.Time:
                    {
                        // Only one Time column is allowed; later Time definitions are ignored.
                        if (m_TimeColumn == null)
                        {
                            var colHeader = new ColumnHeader();
                            colHeader.Text = text;
                            colHeader.Width = width;
                            colHeader.TextAlign = HorizontalAlignment.Left;
                            m_listView.Columns.Add(colHeader);
                            if (logObjectAttribute.Length > 0)
                                m_ColumnHeaders[logObjectAttribute] = colHeader;
                            m_TimeColumn = colHeader;
                        }
                        break;
                    }
                case ColumnType.Text:
                    {
                        // Text columns are always added, any number of them.
                        var colHeader = new ColumnHeader();
                        colHeader.Text = text;
                        colHeader.Width = width;
                        colHeader.TextAlign = HorizontalAlignment.Left;
                        m_listView.Columns.Add(colHeader);
                        if (logObjectAttribute.Length > 0)
                            m_ColumnHeaders[logObjectAttribute] = colHeader;
                        if (bDefaultColumn && m_DefaultColumn == null)
                            m_DefaultColumn = colHeader;
                        break;
                    }
            }
        }


        public void Clear()
        {
            // Clears only displayed rows; queued rows stay and appear on the next tick. The
            // tooltip is reset so the next mouse move builds a new one.
            lock (m_itemsToAdd)
            {
                m_listView.Items.Clear();
                SuperToolTip.Hide();
                SuperToolTip.SetToolTip(m_listView, null);
                m_oldItem = null;
            }
        }

        public void SaveItems(string fileName)
        {
            // StreamWriter creates or overwrites fileName and writes the tab-separated text from
            // WriteItemsTo.
            using (TextWriter writer = new StreamWriter(fileName))
            {
                WriteItemsTo(writer);
            }
        }

        public void CopyItemsToClipboard()
        {
            // Builds the same text as SaveItems in memory and places it on the clipboard.
            using (var writer = new StringWriter())
            {
                WriteItemsTo(writer);
                Clipboard.SetText(writer.ToString());
            }
        }

        #endregion			// AdvLoggingCtrl

        #region			IAdvLoggingCtrl2

        /// <summary>
        /// Callback when Error Log is logged
        /// </summary>
        public event EventHandler ErrorLogged;

        #endregion			// IAdvLoggingCtrl2

        #region ITrackingContext implementation

        /// <summary>
        /// reference to the context's events manager
        /// </summary>
        public ITrackingEventsManager EventsManager
        {
            // Null until Initialized has been set to true.
            get { return m_EventsManager; }
        }

        #endregion ITrackingContext implementation

        #region designer generated code

		/// <summary>
		/// The timer belongs to components, so components.Dispose also releases it. The list is a
		/// single-select, full-row details view.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            this.m_listView = new System.Windows.Forms.ListView();
            this.m_updateTimer = new System.Windows.Forms.Timer(this.components);
            this.SuperToolTip = new Syncfusion.Windows.Forms.Tools.SuperToolTip(null);
            this.SuspendLayout();
            // 
            // m_listView
            // 
            this.m_listView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_listView.FullRowSelect = true;
            this.m_listView.Location = new System.Drawing.Point(0, 0);
            this.m_listView.MultiSelect = false;
            this.m_listView.Name = "m_listView";
            this.m_listView.Size = new System.Drawing.Size(288, 232);
            this.m_listView.TabIndex = 0;
            this.m_listView.UseCompatibleStateImageBehavior = false;
            this.m_listView.View = System.Windows.Forms.View.Details;
            this.m_listView.DoubleClick += new System.EventHandler(this.m_listView_DoubleClick);
            this.m_listView.MouseMove += new System.Windows.Forms.MouseEventHandler(this.m_listView_MouseMove);
            // 
            // m_updateTimer
            // 
            this.m_updateTimer.Tick += new System.EventHandler(this.OnUpdateTimerTick);
            // 
            // SuperToolTip
            // 
            this.SuperToolTip.ToolTipDuration = 25;
            // 
            // AdvLoggingCtrl
            // 
            this.Controls.Add(this.m_listView);
            this.Name = "AdvLoggingCtrl";
            this.Size = new System.Drawing.Size(288, 232);
            this.ResumeLayout(false);

		}

		#endregion designer generated code

        #region Logging functionality

        /// <summary>
        /// Inverse of ImageIndex for 0 to 2; any other index, including 3 and -1, yields Error.
        /// </summary>
        private static MessageType MessageTypeFromImage(int imageIndex)
        {
            switch (imageIndex)
            {
                case 0:
                    return MessageType.Debug;

                case 1:
                    return MessageType.Info;

                case 2:
                    return MessageType.Warning;

                default:
                    return MessageType.Error;
            }
        }

        /// <summary>
        /// Maps a message type to the index of its image in the image list.
        /// </summary>
        /// <param name="level">the message type</param>
        /// <returns>the image index, -1 for unknown message types</returns>
        private static int ImageIndex(MessageType level)
        {
            // Indexes match the order of images in AutoCreateImageList.
            switch (level)
            {
                case MessageType.Debug:
                    return 0;

                case MessageType.Info:
                    return 1;

                case MessageType.Warning:
                    return 2;

                case MessageType.Error:
                    return 3;

                default:
                    return -1;
            }
        }

        #endregion Logging functionality

        #region ResourceService functionality

        /// <summary>
        /// gets the resource service.  This instance must extend IResourceService to
        /// actually be returned.
        /// </summary>
        /// <returns>
        /// a resource services instance.
        /// </returns>
        private IResourceService GetResourceService()
        {
            // Looked up on each call and created with ErrorPolicy.ThrowException.
            return (IResourceService)SAF.GetNode("Framework.Services.ResourceService").CreateInstance(ErrorPolicy.ThrowException);
        }
        #endregion				// resource service functionality

        #region ListView functionality

        #region TrackableView

        private void m_listView_DoubleClick(object sender, EventArgs e)
        {
            // Acts only on a single selected row, and only after Initialized has created the
            // events manager; rows whose Tag is not an ITrackableObject are ignored.
            if (m_listView.SelectedItems.Count == 1 && m_EventsManager != null)
            {
                var trackableObject = GetItemData(m_listView.SelectedItems[0]) as ITrackableObject;
                if (trackableObject != null)
                {
                    var args = new LogTrackingArgs(trackableObject);
                    m_EventsManager.FireEvent("ItemDoubleClick", this, args);
                }
            }
        }

        #endregion TrackableView

        #region Tooltip generation

        private void m_listView_MouseMove(object sender, MouseEventArgs e)
        {
            // now that we can display log message across more than one row we need tooltips to see them all
            ListViewItem item = m_listView.GetItemAt(e.X, e.Y);
            // Rebuilding only when the row changes keeps the tooltip from being reset on every
            // pixel of movement.
            if (m_oldItem != item)
            {
                SuperToolTip.Hide();
                SuperToolTip.SetToolTip(m_listView, null);
                if (item != null)
                {
                    // Keeps the tooltip 20 pixels narrower than the list.
                    SuperToolTip.MaxWidth = m_listView.Width - 20;

                    // Uses ImageIndex to index both the image list and m_iconNames when both
                    // exist, so it relies on a known message type.
                    if (m_listView.SmallImageList != null && m_iconNames != null)
                    {
                        ToolTipInfo.Header.Image = m_listView.SmallImageList.Images[item.ImageIndex];
                        ToolTipInfo.Header.Text = m_iconNames[item.ImageIndex];
                    }
                    // The body lists every column after the first as "Header: text" lines.
                    ToolTipInfo.Body.Text = ItemText(item);

                    SuperToolTip.SetToolTip(m_listView, ToolTipInfo);
                }
                m_oldItem = item;
            }
        }

        /// <summary>
        /// Created on first use and reused for every tooltip; only its header and body texts change
        /// per row.
        /// </summary>
        private ToolTipInfo ToolTipInfo
        {
            get
            {
                if (m_toolTipInfo == null)
                {
                    m_toolTipInfo = new ToolTipInfo();
                    m_toolTipInfo.BackColor = SystemColors.Info;
                    m_toolTipInfo.Footer.Hidden = true;
                    m_toolTipInfo.Header.ImageAlign = ContentAlignment.MiddleLeft;
                    m_toolTipInfo.Header.Font = new Font(m_toolTipInfo.Header.Font, FontStyle.Bold);
                    m_toolTipInfo.Header.TextImageRelation = ToolTipTextImageRelation.ImageBeforeText;
                }
                return m_toolTipInfo;
            }
        }

        private string ItemText(ListViewItem item)
        {
            string lines = "";
            // Starts at 1 and so skips the first column. For example, columns Icon, Time and
            // Message give "Time: 12:00:01\r\nMessage: text" with no trailing line break.
            for (int i = 1; i < item.SubItems.Count; i++)
            {
                string temp = m_listView.Columns[i].Text + ": " + item.SubItems[i].Text;
                lines += (i != item.SubItems.Count - 1) ? temp + "\r\n" : temp;
            }
            return lines;
        }

        #endregion Tooltip generation

        #endregion ListView functionality

        #region Context Menu Population

		/// <summary>
		/// Assign a context menu to this control that will be populated with the commands
		/// associated with the named extension point.
		/// </summary>
		private void AssignContextMenu()
		{
			// Without the extension point node, or if creation yields no ISfContextMenuManager,
			// the control simply has no context menu.
			if (FrameworkApplication.Instance.GetExtensionManager().HasNode(m_ContextMenuExtensionPoint))
			{
				var mgr = FrameworkApplication.Instance.GetExtensionManager().GetNode(m_ContextMenuExtensionPoint).CreateInstance(ErrorPolicy.LogAndContinue) as ISfContextMenuManager;

				if (mgr != null)
				{
					// Menu items whose command reports failure are shown disabled.
					mgr.DisablePolicy = DisablePolicy.DisableIfCommandReturnsFail;
					mgr.SetXPContextMenu(this);
				}
			}
		}

		#endregion Context Menu Population

        private void WriteItemsTo(TextWriter writer)
        {
            // Holds the lock so Clear cannot empty the list while it is being written.
            lock (m_itemsToAdd)
            {
                // write a header
                string line = "Severity\t";
                foreach (ColumnHeader colHeader in m_listView.Columns)
                {
                    line += colHeader.Text;
                    line += "\t";
                }
                writer.WriteLine(line);
                writer.WriteLine("");

                // write log items
                foreach (ListViewItem item in m_listView.Items)
                {
                    line = "";

                    // The severity is the enum name derived from the row image, such as "Warning";
                    // rows without an image are written as "Error".
                    line += MessageTypeFromImage(item.ImageIndex).ToString();
                    line += "\t";

                    int count = item.SubItems.Count;
                    for (int i = 0; i < count; i++)
                    {
                        line += item.SubItems[i].Text;
                        line += "\t";
                    }

                    writer.WriteLine(line);
                }
            }
        }
	}
}

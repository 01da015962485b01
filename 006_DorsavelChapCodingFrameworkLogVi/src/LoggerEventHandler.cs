using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Linq;

namespace Dorsavel.Chap.CodingFramework.LogViewerGui
{
    /// <summary>
    /// This class defines events callback for monitoring MouseHover
    /// and MouseMove. 
    /// </summary>
    public class LoggerEventHandler : IMessageFilter
    {
        /// <summary>
        /// The MouseMessages to which events are associated.
        /// </summary>
        private enum MouseMessages
        {
            /// <summary>
            /// Win32 message ids. PreFilterMessage ignores every message that is not listed here.
            /// </summary>
            WM_MOUSEMOVE = 0x0200,
            WM_MOUSEWHEEL = 0x020A,
            WM_MOUSELEAVE = 0x02A3
        }


        #region Member Functions

        /// <summary>
        /// Constructor.
        /// </summary>
        public LoggerEventHandler()
        {
            // Controls are only ever added, and duplicates are allowed.
            controls = new List<Control>();
        }

        /// <summary>
        /// Enable the listening of mouse message filters.
        /// </summary>
        public void StartListening()
        {
            // Add the message filter to the message pump.
            Application.AddMessageFilter(this);
        }

        /// <summary>
        /// Disable the listening of mouse message filters.
        /// </summary>
        public void StopListening()
        {
            // Remove the message filter.
            Application.RemoveMessageFilter(this);
        }

        /// <summary>
        /// Add a control to the list to which mouse messages
        /// are associated.
        /// </summary>
        /// <param name="c">The control to be added to the list.</param>
        public void AddControl(Control c)
        {
            controls.Add(c);
        }

        /// <summary>
        /// Checks if the cursor is over a control/window.
        /// </summary>
        /// <param name="control">The control/window in which the cursor is checked for.</param>
        /// <returns>True if the cursor is within the bounds of the control/window, false otherwise.</returns>
        private bool IsMouseOverControl(Control control)
        {
            // This uses the current cursor position, not the message's coordinates. The bounds are
            // inclusive, so on a control 100 wide, X = 100 still counts as over it.
            Point pt = control.PointToClient(Cursor.Position);

            // If the cursor coordinates are > 0 and within the 
            // width and height of the control/window - return true.
            return pt.X >= 0 && pt.Y >= 0 && pt.X <= control.Width && pt.Y <= control.Height;
        }

        
        /// <summary>
        /// Function called when mouse hover is detected.
        /// </summary>
        /// <param name="control">Control/window for which the mouse event was detected.</param>
        private void OnMouseMove(Control control)
        {
            if (MouseMove != null)
                MouseMove(control);
        }

        /// <summary>
        /// Function called when mouse leaves the window/control.
        /// </summary>
        /// <param name="control">Control/window for which the mouse event was detected.</param>
        private void OnMouseLeave(Control control)
        {
            if (MouseLeave != null)
                MouseLeave(control);
        }

        /// <summary>
        /// Function called when mouse wheel is moved inside the window/control.
        /// </summary>
        /// <param name="control">Control/window for which the mouse event was detected.</param>
        private void OnMouseWheel(Control control)
        {
            if (MouseWheel != null)
                MouseWheel(control);
        }

        #endregion


        #region Implementation of IMessageFilter

        /// <summary>
        /// Filters out a message before the application dispatches it.
        /// </summary>
        public bool PreFilterMessage(ref Message m)
        {
            // Check if the Message filter is one of the predefined Mouse Messages
            if (!Enum.IsDefined(typeof(MouseMessages), m.Msg))
            {
                // Every path returns false, so the filter only observes and every message is still
                // dispatched.
                return false;
            }

            // When registered controls overlap, the one registered first wins.
            Control mouseOverControl = controls.FirstOrDefault(IsMouseOverControl);

            // Check if the message corresponds to Mouse Wheel and also
            // if the cursor is on one of the registered windows.
            if (m.Msg == (int)MouseMessages.WM_MOUSEWHEEL && mouseOverControl != null)
            {
                // Wheel messages are reported without updating lastControl or lastPosition.
                OnMouseWheel(mouseOverControl);
                return false;
            }
 
            // Check is the last control is non NULL and the mouse no longer is over a control.
            // If true, the mouse has just left that control.
            if (lastControl != null && mouseOverControl == null)
            {
                // Leaving resets the tracking state, so the next message over a control counts as
                // an enter.
                OnMouseLeave(lastControl);
                lastControl = null;
                lastPosition = Point.Empty;
                return false;
            }

            // Check if the last control is NULL and the mouse is over a control.
            // If true, the mouse has just entered that control.
            if (lastControl == null && mouseOverControl != null)
            {
                // Entering raises no event. MouseMove fires only on a later message with a changed
                // position.
                lastControl = mouseOverControl;
                lastPosition = mouseOverControl.PointToClient(Cursor.Position);
                return false;
            }


            // Check if the mouse has moved (since last time)
            // and has not left (as this case was check above with the lastControl variable)

            // If the co-ordinate is different from previous tick - this implies the mouse has moved.
            if (mouseOverControl != null && lastPosition != mouseOverControl.PointToClient(Cursor.Position))
            {
                // The position is stored in the client coordinates of the control now under the
                // cursor.
                lastPosition = mouseOverControl.PointToClient(Cursor.Position);
                OnMouseMove(mouseOverControl);
                return false;
            }

            return false;
        }

        #endregion

        private Control lastControl;             // holds the control/window instance of the control that the mouse was last over.
        /// <summary>
        /// Reset to Point.Empty when the mouse leaves.
        /// </summary>
        private Point lastPosition;              // holds the last X and Y co-ordinates of the mouse.

        private readonly List<Control> controls;  // list of controls to monitor. 

        // Event notification callbacks when a mouse message is detected.
        public event Action<Control> MouseMove;
        public event Action<Control> MouseLeave;
        public event Action<Control> MouseWheel;
    }
}

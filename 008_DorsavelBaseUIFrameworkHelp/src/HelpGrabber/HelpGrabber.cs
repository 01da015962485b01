/*
 * Connects WinForms controls to a help system by catching each associated control's HelpRequested
 * event and passing control identifiers to the singleton reached through FacadeEnvelope. Every
 * grabber shares one static map from control to grabber, and identifiers are built from that map.
 * The prefix comes from the nearest grabber, the namespace from the nearest grabber that defines
 * one, and the name joins parent names up to the control of a namespace-defining grabber. The mode
 * read from ModeReader picks the action: show help, show the control, or register all grabbed
 * control trees and open the editor. Controls that implement IContextProvider also get one virtual
 * child identifier per context, named the control's name plus "." plus the context.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;
using System.Windows.Forms.Design;
using System.Drawing.Design;
using Dorsavel.Base.UI.Framework.Help.HelpCore;
using Dorsavel.Base.Shared;//for Logger

namespace Dorsavel.Base.UI.Framework.Help.HelpGrabber
{

    /// <summary>
    /// Only takes effect once AssociatedControl is set outside design mode, because that setter is
    /// where the map entry and the event handlers are added.
    /// </summary>
    [Localizable(false)]
    [Designer(typeof(HelpGrabberDesigner))]
    public class HelpGrabber : Component
    {
        #region Members
        /// <summary>
        /// Joins parent names to a control name, and a control name to a context name in virtual
        /// child identifiers.
        /// </summary>
        public const string HIERARCHY_SEPARATOR = ".";
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// DEFAULT_NS stands for "no namespace defined"; DefinesNamespace and GetHelpNamespace both
        /// compare against it.
        /// </summary>
        private string helpNamespace = ControlIdentifier.DEFAULT_NS;
        /// <summary>
        /// Shared by all grabbers; the ModeReader getter creates a RegistryModeReader on first read
        /// if none was set.
        /// </summary>
        private static IModeReader modeReader;
        private Control myRootCtl;
        private string namePrefix = string.Empty;
        /// <summary>
        /// Static and shared by every grabber. Keys are the associated controls, so Dictionary.Add
        /// throws when a second grabber is given a control that already has one.
        /// </summary>
        protected static IDictionary<Control, HelpGrabber> associatedGrabber = new Dictionary<Control, HelpGrabber>();
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (disposing && components != null)
                    components.Dispose();
            }
            finally
            {
                // Runs in finally so the base component is disposed even if disposing the
                // container throws.
                base.Dispose(disposing);
            }
        }
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
        } 
        #endregion
        #region Constructors
        public HelpGrabber() : base()
        {
            InitializeComponent();
        }
        public HelpGrabber(IContainer container) : base()
        {
            // The container now owns this component and disposes it together with its other
            // components.
            container.Add(this);
            InitializeComponent();
        } 
        #endregion
        #region Methods
        /// <summary>
        /// A grabber is top-level when no ancestor of its control has a grabber; a grabber with no
        /// control counts as having one above and is skipped. Entries are added again each time the
        /// editor is requested.
        /// </summary>
        private void ShowEditor()
        {
            List<HelpGrabber> alltopLevelGrabbers = new List<HelpGrabber>();
            foreach (HelpGrabber ctlInGrabberMap in associatedGrabber.Values)
            {
                if (!ctlInGrabberMap.HasGrabberAbove())
                    alltopLevelGrabbers.Add(ctlInGrabberMap);
            }

            foreach (HelpGrabber topLevelGrabber in alltopLevelGrabbers)
            {
                // Ancestors are registered (with false) before the grabber's own subtree (with
                // true), so the parent identifier each child entry names has already been added.
                topLevelGrabber.AddParents();
                topLevelGrabber.AddChild(topLevelGrabber.AssociatedControl);
            }
            new FacadeEnvelope().SingletonInstance.ShowEditor();
        }
        /// <summary>
        /// When a context is active, the virtual child is the target and the real control goes
        /// first in the path. Example: grid named "grid" on root form "form", context "edit":
        /// target name "form.grid.edit", path [grid, form].
        /// </summary>
        private void ShowControl(Control requestingCtl)
        {
            if (requestingCtl is IContextProvider && ((IContextProvider)requestingCtl).IsContextActive())
            {
                List<ControlIdentifier> path = new List<ControlIdentifier>(ConstructParentsArray(requestingCtl));//as a result of .ToArray inside, the path does not contain null values
                path.Insert(0, GetIdentifierOf(requestingCtl));
                new FacadeEnvelope().SingletonInstance.ShowControl(GetVirtualChildIdentifierOf(requestingCtl), path.ToArray());
            }
            else
                new FacadeEnvelope().SingletonInstance.ShowControl(GetIdentifierOf(requestingCtl), ConstructParentsArray(requestingCtl));
        }
        /// <summary>
        /// Same path building as ShowControl, but the facade is asked to show help instead of the
        /// control.
        /// </summary>
        private void ShowHelp(Control requestingCtl)
        {
            if (requestingCtl is IContextProvider && ((IContextProvider)requestingCtl).IsContextActive())
            {
                List<ControlIdentifier> path = new List<ControlIdentifier>(ConstructParentsArray(requestingCtl));
                path.Insert(0, GetIdentifierOf(requestingCtl));
                new FacadeEnvelope().SingletonInstance.ShowHelp(GetVirtualChildIdentifierOf(requestingCtl), path.ToArray());
            }
            else
                new FacadeEnvelope().SingletonInstance.ShowHelp(GetIdentifierOf(requestingCtl), ConstructParentsArray(requestingCtl));
        }
        /// <summary>
        /// Walks the ancestors from the root down; the root has no parent identifier, so it uses
        /// the AddEntry overload without one.
        /// </summary>
        private void AddParents()
        {
            foreach (Control parent in GetPathTo(AssociatedControl))
            {
                if (parent.Parent == null)//the control is root, it's parent does not exist
                    new FacadeEnvelope().SingletonInstance.AddEntry(this.GetType().FullName, GetIdentifierOf(parent), false, new DefaultCtlHighlighter(parent));
                else
                    new FacadeEnvelope().SingletonInstance.AddEntry(this.GetType().FullName, GetIdentifierOf(parent), GetIdentifierOf(parent.Parent), false, new DefaultCtlHighlighter(parent));
            }

        }
        /// <summary>
        /// Recursive depth-first walk: each control is added before its children, so every parent
        /// entry exists before entries that refer to it.
        /// </summary>
        private void AddChild(Control ctl)
        {
            if (ctl.Parent == null)//the control is root, it's parent does not exist
                new FacadeEnvelope().SingletonInstance.AddEntry(this.GetType().FullName, GetIdentifierOf(ctl), true, new DefaultCtlHighlighter(ctl));
            else
                new FacadeEnvelope().SingletonInstance.AddEntry(this.GetType().FullName, GetIdentifierOf(ctl), GetIdentifierOf(ctl.Parent), true, new DefaultCtlHighlighter(ctl));

            // Context entries use the real control as their parent and its highlighter, because
            // they have no control of their own.
            if (ctl is IContextProvider && ((IContextProvider)ctl).HasContexts()) //append invisible child for contexts
            {
                ControlIdentifier parentId = GetIdentifierOf(ctl);
                IHelpCoreFacade ihcf = new FacadeEnvelope().SingletonInstance;
                // DIRECTLY CALL SINGLETON, HERE
                foreach (ControlIdentifier contextId in GetAllVirtualChildIdentifiers(ctl))
                    ihcf.AddEntry(this.GetType().FullName, contextId, parentId, true, new DefaultCtlHighlighter(ctl));
            }

            foreach (Control child in ctl.Controls)
            {
                AddChild(child);
            }
        }
        /// <summary>
        /// Holds only the ancestors, not ctl itself; the list is empty for a root control.
        /// </summary>
        private List<Control> GetPathTo(Control ctl)
        {
            List<Control> retVal = new List<Control>();
            for (Control cur = ctl.Parent; cur != null; cur = cur.Parent)
                retVal.Add(cur);

            retVal.Reverse();//if the root control is the last, the head of the list is the rootcontrol, the tail is the parent of the current control
            return retVal;
        }
        /// <summary>
        /// Checks ancestors only, so the grabber's own map entry does not count.
        /// </summary>
        private bool HasGrabberAbove()
        {
            if (AssociatedControl != null)
            {
                for (Control parent = AssociatedControl.Parent; parent != null; parent = parent.Parent)
                {
                    if (associatedGrabber.ContainsKey(parent))
                        return true;
                }
                return false;
            }
            else
                return true;
        }
        /// <summary>
        /// Ordered from the nearest parent to the root, which is the order ShowControl and ShowHelp
        /// pass as the path.
        /// </summary>
        private ControlIdentifier[] ConstructParentsArray(Control requestingCtl)
        {
            Control parent = requestingCtl.Parent;
            List<ControlIdentifier> parents = new List<ControlIdentifier>();

            for (; parent != null; parent = parent.Parent)
                parents.Add(GetIdentifierOf(parent));

            return parents.ToArray();
        }

        /// <summary>
        /// The sender is the associated control, since only that control's event is subscribed.
        /// </summary>
        private void HelpRequestCatched(object sender, HelpEventArgs hlpevent)
        {
            Control senderCtl = (Control)sender;

            //if senderCtl is a container Ctl, determine the highest active (i.e. visible) child in the list(since only the forms last selected step is visible)
            for (; senderCtl is ContainerControl && ((ContainerControl)senderCtl).ActiveControl != null;
                 senderCtl = ((ContainerControl)senderCtl).ActiveControl)
            { }

            switch (ModeReader.HelpMode)
            {
                case HelpModes.ShowControl:
                    ShowControl(senderCtl);
                    break;
                case HelpModes.ShowEditor:
                    ShowEditor();
                    break;
                default:
                    ShowHelp(senderCtl);
                    break;
            }

            // Handled stops WinForms from passing the request on to parent controls, which may
            // have grabbers of their own.
            hlpevent.Handled = true;
        }
        private void AssocCtlDisposed(object sender, EventArgs e)
        {
            // Goes through the property setter, so outside design mode the map entry and the event
            // handlers are removed too.
            AssociatedControl = null;
        }
        private ControlIdentifier GetIdentifierOf(Control curCtl)
        {
            {
                ControlIdentifier retval;
                // Each part is resolved from the control's position under grabbers, so one control
                // can get different identifiers under different grabbers.
                retval.Name = GetControlName(curCtl);
                retval.HelpNamespace = GetHelpNamespace(curCtl);
                retval.GrabberPrefix = GetGrabberPrefix(curCtl);
                retval.Type = curCtl.GetType().FullName;
                return retval;
            }
        }
        private ControlIdentifier GetVirtualChildIdentifierOf(Control curCtl)
        {
            // The cast throws for controls that are not context providers; callers check
            // IContextProvider first.
            IContextProvider curCtlCtx = (IContextProvider)curCtl;

            ControlIdentifier parent = GetIdentifierOf(curCtl);

            ControlIdentifier retVal;
            retVal.Name = parent.Name + HIERARCHY_SEPARATOR + curCtlCtx.GetActiveContext();
            retVal.HelpNamespace = parent.HelpNamespace;
            retVal.GrabberPrefix = parent.GrabberPrefix;
            retVal.Type = parent.Type;
            return retVal;
        }
        /// <summary>
        /// Returns an empty array when GetContexts yields nothing.
        /// </summary>
        private ControlIdentifier[] GetAllVirtualChildIdentifiers(Control curCtl)
        {
            IContextProvider curCtlCtx = (IContextProvider)curCtl;

            ControlIdentifier parent = GetIdentifierOf(curCtl);

            List<ControlIdentifier> retVal = new List<ControlIdentifier>();
            foreach (string context in curCtlCtx.GetContexts())
            {
                ControlIdentifier currentContextID;
                currentContextID.Name = parent.Name + HIERARCHY_SEPARATOR + context;
                currentContextID.HelpNamespace = parent.HelpNamespace;
                currentContextID.GrabberPrefix = parent.GrabberPrefix;
                currentContextID.Type = parent.Type;
                retVal.Add(currentContextID);
            }
            return retVal.ToArray();
        }
        /// <summary>
        /// Includes the control itself, so a control that has its own grabber uses that grabber's
        /// prefix, even an empty one.
        /// </summary>
        private string GetGrabberPrefix(Control curCtl)
        {
            //the first grabber found wins
            for (Control cur = curCtl; cur != null; cur = cur.Parent)
            {
                if (associatedGrabber.ContainsKey(cur))
                    return associatedGrabber[cur].NamePrefix;
            }

            return string.Empty;
        }
        private string GetHelpNamespace(Control root)
        {
            //the first grabber who specifies a namespace wins
            string retVal = ControlIdentifier.DEFAULT_NS;
            // Grabbers left at the default namespace are passed over, and the loop stops at the
            // first one that defines a namespace. If none does, DEFAULT_NS is returned.
            for (Control cur = root; cur != null
                && retVal.Equals(ControlIdentifier.DEFAULT_NS); cur = cur.Parent)
            {
                if (associatedGrabber.ContainsKey(cur))
                    retVal = associatedGrabber[cur].HelpNamespace;
            }

            return retVal;
        }
        /// <summary>
        /// The stop test is on cur, so the control of a namespace-defining grabber is the last name
        /// kept. Example: form &gt; panel (grabber, namespace "X") &gt; button gives
        /// "panel.button". A parent with an empty Name adds a bare "." segment.
        /// </summary>
        private string GetControlName(Control ctl)
        {
            string controlNameWithParents = string.Empty;
            if (ctl != null)
            {
                for (Control parent = ctl.Parent, cur = ctl;
                     parent != null && (!associatedGrabber.ContainsKey(cur) ||
                                        !associatedGrabber[cur].DefinesNamespace);
                     cur = parent, parent = parent.Parent)
                {
                    controlNameWithParents = parent.Name + HIERARCHY_SEPARATOR + controlNameWithParents;
                }
                controlNameWithParents += ctl.Name;
            }
            // Throws only when the whole result is empty, such as a null control, or a parentless
            // control with no Name.
            if (string.IsNullOrEmpty(controlNameWithParents))
            {
                Logger.LogError("Unable to compute the name of the passed control. Maybe the property 'Name' isn't set or the control is null");
                throw new ArgumentException("Unable to compute the name of the passed control. Maybe the property 'Name' isn't set or the control is null");
            }
            return controlNameWithParents;
        }
        #endregion
        #region ShouldSerialize Methods
        public bool ShouldSerializeAssociatedControl()
        {
            return true;
        }
        /// <summary>
        /// The namespace is written out only when it differs from the default; the default is
        /// restored through the field initializer.
        /// </summary>
        public bool ShouldSerializeHelpNamespace()
        {
            return DefinesNamespace;
        }
        #endregion
        #region Properties
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [Browsable(false)]
        public Control AssociatedControl
        {
            get
            {
                return myRootCtl;
            }
            set
            {
                // In design mode only the field is stored, so no map entry or handler exists at
                // design time.
                if (!DesignMode)
                {
                    // The old control is unregistered before the new one is added, so assigning
                    // the same control again does not hit the duplicate-key exception.
                    if (myRootCtl != null)
                    {
                        associatedGrabber.Remove(myRootCtl);
                        myRootCtl.HelpRequested -= HelpRequestCatched;
                        myRootCtl.Disposed -= AssocCtlDisposed;
                    }

                    if (value != null)
                    {
                        associatedGrabber.Add(value, this);
                        value.HelpRequested += HelpRequestCatched;
                        value.Disposed += AssocCtlDisposed;
                    }
                }
                myRootCtl = value;
            }
        }
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public static IModeReader ModeReader
        {
            // Protected getter with a public setter: any code can replace the reader, but only
            // this class and subclasses read it.
            protected get
            {
                if (modeReader == null)
                    modeReader = new RegistryModeReader();//default value

                return modeReader;
            }
            set
            {
                modeReader = value;
            }
        }
        [Browsable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public string HelpNamespace
        {
            get { return helpNamespace; }
            set
            {
                // Null or empty resets to the default, which makes DefinesNamespace false again.
                if (!string.IsNullOrEmpty(value))
                {
                    helpNamespace = value;
                }
                else
                {
                    helpNamespace = ControlIdentifier.DEFAULT_NS;
                }
            }
        }
        [Browsable(true)]
        public bool DefinesNamespace
        {
            get { return !helpNamespace.Equals(ControlIdentifier.DEFAULT_NS); }
        }
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [Browsable(true)]
        public string NamePrefix
        {
            get { return namePrefix; }
            set
            {
                namePrefix = value;
                // Null is stored as empty, so GetGrabberPrefix never returns null.
                if (value == null)
                    namePrefix = string.Empty;
            }
        }
        #endregion
    }
} 

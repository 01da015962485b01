using DORSAVEL.XCT.ASC.Logging;
using FunctionLibrary;
using System.Collections;
using System.Collections.Generic;

namespace DORSAVEL.XCT.BLC.Project
{
    /// <summary>
    /// Holds the workspace's projects in insertion order, with duplicates and null rejected on add,
    /// and raises before, during and after events for every add and remove.
    /// </summary>
    public class ProjectList : IProjectList
    {
        protected List<IProject> m_pProjects;
        protected IWorkspace m_pWorkspace;
        private IModificationController m_pModificationController;

        #region Events

        /// <summary>
        /// Occurs just before a project is added to the project list.
        /// </summary>
        public event ProjectEventHandler BeforeAddProjectEventHandler;

        /// <summary>
        /// Occurs during adding a project to the project list
        /// </summary>
        public event ProjectEventHandler OnAddProjectEventHandler;

        /// <summary>
        /// Occurs after a project was added to the project list.
        /// </summary>
        public event ProjectEventHandler AfterAddProjectEventHandler;

        /// <summary>
        /// Occurs just before a project is removed from the project list.
        /// </summary>
        public event ProjectEventHandler BeforeRemoveProjectEventHandler;

        /// <summary>
        /// Occurs during the removal of a project from the project list.
        /// </summary>
        public event ProjectEventHandler OnRemoveProjectEventHandler;

        /// <summary>
        /// Occurs after a project was removed from the project list.
        /// </summary>
        public event ProjectEventHandler AfterRemoveProjectEventHandler;

        #endregion

        /// <summary>
        /// Any exception during construction is logged and swallowed, so a failed setup still
        /// yields an instance, possibly with null fields.
        /// </summary>
        public ProjectList()
        {
            try
            {
                ServiceProxy.Logging.AddEntry("Begin to initialize a new instance of a list of projects.", LoggingLevel.Debug);
                m_pProjects = new List<IProject>();
                m_pWorkspace = null;

                // The list owns its own modification controller, and Add and Insert make it the
                // parent of each project's controller.
                m_pModificationController = new ModificationController
                                                {
                                                    Owner = this
                                                };
                ServiceProxy.Logging.AddEntry("Initialized a new instance of a list of projects.", LoggingLevel.Debug);
            }
            catch (System.Exception _e)
            {
                ServiceProxy.Logging.AddEntry(_e);
            }
        }

        /// <summary>
        /// Returns the number of projects.
        /// </summary>
        public int Count
        {
            get
            {
                return m_pProjects.Count;
            }
        }

        /// <summary>
        /// Returns whether the project list is read only.
        /// </summary>
        public bool IsReadOnly
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Gets/sets the owning workspace;
        /// </summary>
        public IWorkspace Workspace
        {
            get
            {
                return m_pWorkspace;
            }
            set
            {
                m_pWorkspace = value;
            }
        }

        public IModificationController ModificationController
        {
            get
            {
                return m_pModificationController;
            }
        }
        /// <summary>
        /// Copies all projects to another list of projects.
        /// </summary>
        /// <param name="array">The array to be copied to.</param>
        /// <param name="index">The index of the first projects which are copied.</param>
        public void CopyTo(IProject[] array, int index)
        {
            m_pProjects.CopyTo(array, index);
        }

        public IEnumerator<IProject> GetEnumerator()
        {
            return m_pProjects.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return m_pProjects.GetEnumerator();
        }

        /// <summary>
        /// Creates a project with the specified identifier. Does not add it to the list.
        /// </summary>
        /// <param name="identifier"></param>
        /// <returns></returns>
        public IProject Create(string identifier)
        {
            // A null identifier is logged as "..." so that the message can always be formatted.
            ServiceProxy.Logging.AddEntry(string.Format("Begin to create the project \"{0}\" via the corresponding list.", identifier ?? "..."), LoggingLevel.Debug);

            // The name starts out equal to the identifier, and the project belongs to no list or
            // workspace until Add or Insert is called.
            IProject newProject = new Project
                                      {
                                          Identifier = identifier,
                                          Name = identifier
                                      };

            ServiceProxy.Logging.AddEntry(string.Format("Created the project \"{0}\" via the corresponding list.", identifier ?? "..."), LoggingLevel.Debug);

            return newProject;
        }

        /// <summary>
        /// Creates a new project and adds it to the list
        /// </summary>
        /// <param name="identifier"></param>
        /// <returns></returns>
        public IProject New(string identifier)
        {
            IProject newProject = Create(identifier);
            Add(newProject);
            return newProject;
        }

        /// <summary>
        /// Adds a project to the list of projects.
        /// </summary>
        /// <param name="p">The project to be added.</param>
        public void Add(IProject p)
        {
            // Null or already present projects are ignored silently, with no event raised and no
            // modification flag set.
            if ((p != null) &&
                !Contains(p))
            {
                ServiceProxy.Logging.AddEntry(string.Format("Begin to add the project \"{0}\" to the corresponding list.", string.IsNullOrEmpty(p.Name) ? "..." : p.Name), LoggingLevel.Debug);

                if (BeforeAddProjectEventHandler != null)
                {
                    // This handler runs before the project is in the list, so Contains and Count
                    // do not yet include it.
                    BeforeAddProjectEventHandler(p, new System.EventArgs());
                }

                m_pProjects.Add(p);
                // Ownership links are wired only after the project is stored, so the On and After
                // handlers see a fully attached project.
                p.Workspace = Workspace;
                p.ModificationController.Parent = this;
                // Selection and notification controllers are parented to the workspace, but the
                // modification controller is parented to this list.
                p.SelectionController.Parent = Workspace;
                p.NotificationController.Parent = Workspace;
                ModificationController.Modified = true;

                if (OnAddProjectEventHandler != null)
                {
                    OnAddProjectEventHandler(p, new System.EventArgs());
                }

                if (AfterAddProjectEventHandler != null)
                {
                    AfterAddProjectEventHandler(p, new System.EventArgs());
                }

                ServiceProxy.Logging.AddEntry(string.Format("Added the project \"{0}\" to the corresponding list.", string.IsNullOrEmpty(p.Name) ? "..." : p.Name), LoggingLevel.Debug);
            }
        }

        /// <summary>
        /// Inserts a new project at a specified index into the list of projects.
        /// </summary>
        /// <param name="i">The index where to insert the project.</param>
        /// <param name="p">The project to be inserted into the list.</param>
        public void Insert(int i, IProject p)
        {
            // Same rules as Add. An index outside 0 to Count makes List.Insert throw after the
            // Before event has already fired.
            if ((p != null) &&
                !Contains(p))
            {
                ServiceProxy.Logging.AddEntry(string.Format("Begin to insert the project \"{0}\" into the corresponding list.", string.IsNullOrEmpty(p.Name) ? "..." : p.Name), LoggingLevel.Debug);

                if (BeforeAddProjectEventHandler != null)
                {
                    BeforeAddProjectEventHandler(p, new System.EventArgs());
                }

                m_pProjects.Insert(i, p);
                p.Workspace = Workspace;
                p.ModificationController.Parent = this;
                p.SelectionController.Parent = Workspace;
                p.NotificationController.Parent = Workspace;
                ModificationController.Modified = true;

                if (OnAddProjectEventHandler != null)
                {
                    OnAddProjectEventHandler(p, new System.EventArgs());
                }

                if (AfterAddProjectEventHandler != null)
                {
                    AfterAddProjectEventHandler(p, new System.EventArgs());
                }

                ServiceProxy.Logging.AddEntry(string.Format("Inserted the project \"{0}\" into the corresponding list.", string.IsNullOrEmpty(p.Name) ? "..." : p.Name), LoggingLevel.Debug);
            }
        }

        /// <summary>
        /// Removes the specified project from the list of projects and a boolean
        /// indicating whether the project was successfully removed.
        /// </summary>
        /// <param name="p">The project to be removed from the list.</param>
        /// <returns>A boolean indicating whether the project was successfully removed. The project will be removed even if removal is cancelled 
        /// from within the remove event. Be careful to remove the view using the project if the event is cancelled.</returns>
        public bool Remove(IProject p)
        {
            // Events fire even when the project was not in the list. Detachment and the modified
            // flag happen only when it was actually removed.
            bool result = false;

            if (p != null)
            {
                ServiceProxy.Logging.AddEntry(string.Format("Begin to remove the project \"{0}\" from the corresponding list.", string.IsNullOrEmpty(p.Name) ? "..." : p.Name), LoggingLevel.Debug);

                if (BeforeRemoveProjectEventHandler != null)
                {
                    BeforeRemoveProjectEventHandler(p, new System.EventArgs());
                }

                result = m_pProjects.Remove(p);
                if (result)
                {
                    // Only the workspace and modification parent are cleared here. Selection and
                    // notification parents keep pointing to the workspace.
                    p.Workspace = null;
                    p.ModificationController.Parent = null;
                    ModificationController.Modified = true;
                }

                if (OnRemoveProjectEventHandler != null)
                {
                    OnRemoveProjectEventHandler(p, new System.EventArgs());
                }

                if (AfterRemoveProjectEventHandler != null)
                {
                    AfterRemoveProjectEventHandler(p, new System.EventArgs());
                }

                ServiceProxy.Logging.AddEntry(string.Format("Removed the project \"{0}\" from the corresponding list.", string.IsNullOrEmpty(p.Name) ? "..." : p.Name), LoggingLevel.Debug);

                // The remaining projects are rechecked after a removal. When the list becomes
                // empty, the logged errors and warnings are cleared instead.
                if (m_pProjects.Count > 0)
                {
                    foreach (IProject workProject in this)
                    {
                        workProject.PlausibilityCheck();
                    }
                }
                else
                {
                    ServiceProxy.Logging.ClearErrorAndWarningsList();
                }
            }

            return result;
        }

        /// <summary>
        /// Checks whether the project list contains project p.
        /// </summary>
        /// <param name="p"></param>
        /// <returns></returns>
        public bool Contains(IProject p)
        {
            return m_pProjects.Contains(p);
        }

        /// <summary>
        /// Finds and returns a project with the specified identifier. Returns null when no project was found.
        /// </summary>
        /// <param name="identifier"></param>
        /// <returns></returns>
        public IProject Find(string identifier)
        {
            foreach (IProject p in this)
            {
                // The comparison ignores case, so "Abc" finds "ABC". The first match in list order
                // is returned.
                if (string.Compare(p.Identifier, identifier, true) == 0)
                {
                    return p;
                }
            }

            return null;
        }

        /// <summary>
        /// Removes all projects. Required due to COM / C# implementation.
        /// </summary>
        public void Clear()
        {
            Clear(true);
        }

        /// <summary>
        /// Removes all projects.
        /// </summary>
        public void Clear(bool bClosing)
        {
            ServiceProxy.Logging.AddEntry("Begin to remove all projects from the corresponding list.", LoggingLevel.Debug);

            // The removals are wrapped in one modification bracket, so listeners can treat
            // clearing the list as a single change.
            ModificationController.BeginModification();
            while (this.Count > 0)
            {
                // A fresh enumerator is taken on each pass because Remove changes the list and
                // would invalidate an earlier one.
                IEnumerator<IProject> projEnumerator = GetEnumerator();
                projEnumerator.MoveNext();
                Remove(projEnumerator.Current);
                if (bClosing)
                {
                    // Current still refers to the removed element, because List<T> enumerators
                    // keep their last Current value after the list changes.
                    projEnumerator.Current.Close();
                }
            }
            ModificationController.EndModification();

            ServiceProxy.Logging.AddEntry("Removed all projects from the corresponding list.", LoggingLevel.Debug);
        }
    }
}

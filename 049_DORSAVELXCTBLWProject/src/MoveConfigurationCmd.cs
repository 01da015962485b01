/*
 * Moves one configuration from the project that currently owns it into a target project. Callers
 * assign the configuration and the target through the two assignment properties and then call Run.
 * Without a configuration, Run does nothing. Run brackets the move in BeginUpdate and EndUpdate on
 * the configuration. Inside that bracket it removes the configuration from the source project's
 * list, adds it to the target's list, logs the move and purges the source project. Any exception
 * is logged and swallowed, so the caller gets no failure signal.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrolin.Framework.Core.Commands;

namespace DORSAVEL.XCT.BLW.Project
{
    public class MoveConfigurationCmd : ICommand, DORSAVEL.XCT.BLC.Project.IConfigAssignment, DORSAVEL.XCT.BLC.Project.IProjectAssignment
    {
        #region Members
        protected DORSAVEL.XCT.BLC.Project.IConfiguration m_pConfiguration;
        protected DORSAVEL.XCT.BLC.Project.IProject m_pProject;
        #endregion
        #region ICommand Member
        public void Run()
        {
            if(m_pConfiguration != null)
            {
                m_pConfiguration.BeginUpdate();
                try
                {
                    // The move is skipped when no target is set, when the target has no
                    // configuration list, or when the configuration already belongs to the target;
                    // EndUpdate still runs in all three cases.
                    if(m_pProject != null &&
                        m_pProject.Configurations != null &&
                        m_pProject != m_pConfiguration.Project)
                    {
                        // Captured before Remove and Add so that the source name in both log
                        // entries and the later Purge refer to the project the configuration
                        // started in.
                        DORSAVEL.XCT.BLC.Project.IProject pSourceProject = m_pConfiguration.Project;
                        ServiceProxy.Logging.AddEntry
                        (string.Format
                        (
                            "Begin to move the configuration \"{0}\" from project \"{1}\" to project \"{2}\".",
                            m_pConfiguration.Name,
                            (pSourceProject != null ? pSourceProject.Name : "..."),
                            m_pProject.Name
                        ), ASC.Logging.LoggingLevel.Activities);

                        // A configuration without an owner is only added to the target, and both
                        // log entries then show "..." as the source name.
                        if(pSourceProject != null &&
                            pSourceProject.Configurations != null)
                        {
                            pSourceProject.Configurations.Remove(m_pConfiguration);
                        }

                        m_pProject.Configurations.Add(m_pConfiguration);
                    
                        ServiceProxy.Logging.AddResourceEntry
                        (
                            "Text.Project.MovedConfiguration", 
                            ASC.Logging.LoggingLevel.Information,
                            m_pConfiguration.Name,
                            (pSourceProject != null ? pSourceProject.Name : "..."), 
                            m_pProject.Name
                        );

                        if(pSourceProject != null)
                        {
                            pSourceProject.Purge();
                        }
                    }
                }
                catch(Exception pException)
                {
                    ServiceProxy.Logging.AddEntry(pException);
                }
                // Reached after success and also after a logged failure, because the catch above
                // handles every Exception.
                m_pConfiguration.EndUpdate();
            }
        }
        #endregion
        #region IConfigAssignment Member
        public DORSAVEL.XCT.BLC.Project.IConfiguration Configuration
        {
            get
            {
                return m_pConfiguration;
            }
            set
            {
                m_pConfiguration = value;
            }
        }
        #endregion
        #region IProjectAssignment Member
        public DORSAVEL.XCT.BLC.Project.IProject Project
        {
            get
            {
                return m_pProject;
            }
            set
            {
                m_pProject = value;
            }

        }
        #endregion
    }
}

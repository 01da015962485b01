/*
 * Keeps named property sets, creates them through the application's extension manager and loads
 * and saves them, and ties their saving to application shutdown. CreatePropertySet looks up a node
 * from a type name and builds the instance. LoadPropertySet then points that instance at a source,
 * loads it and registers it under a key in the shared dictionary that the Get, Remove and Save
 * methods use. The constructor subscribes to the application's down event; on that event, or at
 * finalization, the service raises ServiceShutdownEvent, unsubscribes, saves the AutoSave sets and
 * raises ServiceDownEvent.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Solrolin.Framework.Core;
using Solrolin.Framework.Core.Logging;
using Solrolin.Framework.Core.SAL;
using Solrolin.Framework.Core.ExceptionHandling;
using System.Globalization;

namespace Solrolin.Framework.Services.PropertyService
{
    public class PropertyService : IPropertyService, IService
    {
        /// <summary>
        /// The delegate is kept so the same instance can be removed from the event later; null
        /// means it has already been detached.
        /// </summary>
        private Solrolin.Framework.Core.ApplicationDownEventHandler m_applicationDownEventHandler = null;
        /// <summary>
        /// Keys are chosen by callers; Dictionary.Add rejects a key that is already present.
        /// </summary>
        private Dictionary<string, IPropertySet> m_propertySets = new Dictionary<string, IPropertySet>();

        #region Constructors and Destructor

        public PropertyService()
        {
            m_applicationDownEventHandler = new Solrolin.Framework.Core.ApplicationDownEventHandler( OnApplicationDownEvent );
            // While subscribed, the application's event holds a reference to this service.
            FrameworkApplication.Instance.ApplicationDownEvent += m_applicationDownEventHandler;
        }

        /// <summary>
        /// Runs the same shutdown path as the event and swallows every exception, so a failing save
        /// or handler never escapes the finalizer.
        /// </summary>
        ~PropertyService()
        {
            try
            {
                OnApplicationDownEvent();
            }
            catch
            {
            }
        }

        #endregion Constructors and Destructor

        #region Event Handlers

        /// <summary>
        /// The order matters: shutdown listeners run before anything is saved, and ServiceDownEvent
        /// runs only after the AutoSave sets have been written.
        /// </summary>
        private void OnApplicationDownEvent()
        {
            if( ServiceShutdownEvent != null )
                ServiceShutdownEvent( this );

            if( m_applicationDownEventHandler != null )
            {
                // Nulling the field makes a second call skip the unsubscribe, but the events and
                // the save still run again.
                FrameworkApplication.Instance.ApplicationDownEvent -= m_applicationDownEventHandler;
                m_applicationDownEventHandler = null;
            }

            // Passing true saves only sets whose AutoSave is true; the list of failed sets is
            // discarded here.
            SaveAll( true );

            if( ServiceDownEvent != null )
                ServiceDownEvent( this );
        }

        #endregion Event Handlers

        #region Public Methods

        /// <summary>
        /// @see IPropertyService#CreatePropertySet(string)
        /// </summary>
        public IPropertySet CreatePropertySet( string type )
        {
            System.Object propertySetInstance;

            // A type of "XmlPropertySet", for example, is looked up as the node
            // "Framework.Services.PropertyService.XmlPropertySet".
            string nodeName = string.Format( CultureInfo.InvariantCulture, "Framework.Services.PropertyService.{0}", type );
            if( !FrameworkApplication.Instance.GetExtensionManager().HasNode( nodeName ) )
                return null;

            propertySetInstance = FrameworkApplication.Instance.GetExtensionManager().GetNode( nodeName ).CreateInstance( ErrorPolicy.MessageIfFail );

            // Null if the created object does not implement IPropertySet.
            return (propertySetInstance as IPropertySet);
        }

        /// <summary>
        /// @see IPropertyService#AddPropertySet(string, IPropertySet)
        /// </summary>
        public virtual void AddPropertySet( string key, IPropertySet propertySet )
        {
            // A duplicate key throws ArgumentException, and the existing set is kept.
            m_propertySets.Add( key, propertySet );
        }

        /// <summary>
        /// @see IPropertyService#RemovePropertySet(string)
        /// </summary>
        public virtual void RemovePropertySet( string key )
        {
            // Unknown keys are reported by throwing, unlike GetPropertySet, which returns null.
            if( m_propertySets.ContainsKey( key ) )
                 m_propertySets.Remove( key );
            else
                throw new ArgumentException( string.Format( CultureInfo.InvariantCulture, "No PropertySet with key '{0}'", key ) );
        }

        /// <summary>
        /// @see IPropertyService#GetPropertySet(string)
        /// </summary>
        public virtual IPropertySet GetPropertySet( string key )
        {
            if( m_propertySets.ContainsKey( key ) )
                return m_propertySets[key];
            else
                return null;
        }

        /// <summary>
        /// @see IPropertyService#LoadPropertySet(String, String, String)
        /// </summary>
        public virtual IPropertySet LoadPropertySet( string key, string type, string source )
        {
            DISPOSITION disposition;

            // The disposition is computed but not passed back to the caller.
            return LoadPropertySet( key, type, source, out disposition );
        }

        /// <summary>
        /// @see IPropertyService#LoadPropertySet(String, String, String, out DISPOSITION disposition)
        /// </summary>
        public virtual IPropertySet LoadPropertySet( string key, string type, string source, out DISPOSITION disposition )
        {
            // NONE remains if no set could be created, OPEN means one was created but not loaded
            // successfully, and VALID means Load returned true.
            disposition = DISPOSITION.NONE;

            IPropertySet set = this.CreatePropertySet( type );
            if( set != null )
            {
                try
                {
                    // Set before Load, so an exception thrown by Load leaves the disposition at
                    // OPEN.
                    disposition = DISPOSITION.OPEN;
                    set.Source = source;
                    if( set.Load() )
                        disposition = DISPOSITION.VALID;
                    // The set is registered even when Load returned false, for example because the
                    // file does not exist, so callers must check the disposition.
                    AddPropertySet( key, set );
                    return set;
                }
                catch( Exception ex )
                {
                    // A duplicate key thrown by AddPropertySet also ends here; the set is then not
                    // registered, and null is returned with the disposition OPEN or VALID.
                    DefaultApplicationLog.AddEntry( ex );
                }
            }
            return null;
        }

        /// <summary>
        /// @see IPropertyService#SavePropertySet(string)
        /// </summary>
        public virtual void SavePropertySet( string key )
        {
            if( !m_propertySets.ContainsKey( key ) )
                throw new FrameworkException( string.Format( CultureInfo.InvariantCulture, "Property set '{0}' not found.", key ),
                  "The property set is not registered at the property service.",
                  "*) Revise your application initialisation." );

            // Exceptions from Save reach the caller here, whereas SaveAll collects them.
            m_propertySets[key].Save();
        }

        /// <summary>
        /// @see IPropertyService#SaveAll()
        /// </summary>
        public virtual ArrayList SaveAll()
        {
            // False saves every registered set, whatever its AutoSave flag is.
            return SaveAll( false );
        }

        #endregion Public Methods

        #region Protected Methods

        /// <summary>
        /// @see IPropertyService#SaveAll()
        /// </summary>
        protected virtual ArrayList SaveAll( bool autoSaveOnly )
        {
            // The list is created only when a save fails, so the result is null when every save
            // succeeds.
            ArrayList errs = null;
            Dictionary<string, IPropertySet>.Enumerator e = m_propertySets.GetEnumerator();
            while( e.MoveNext() )
            {
                try
                {
                    // With autoSaveOnly false, every set is saved; with true, only sets whose
                    // AutoSave flag is set are saved.
                    if( !autoSaveOnly || e.Current.Value.AutoSave )
                        e.Current.Value.Save();
                }
                catch( Exception )
                {
                    if( errs == null )
                        errs = new ArrayList();
                    // The failing set itself is recorded, and the loop goes on with the remaining
                    // sets.
                    errs.Add( e.Current.Value );
                }
            }

            return errs;
        }

        #endregion Protected Methods

        #region Service Members

        /// <summary>
        /// Both events are raised only by OnApplicationDownEvent.
        /// </summary>
        public event ServiceShutdownEventHandler ServiceShutdownEvent;
        public event ServiceDownEventHandler ServiceDownEvent;

        #endregion Service Members
    }
}
// End of file

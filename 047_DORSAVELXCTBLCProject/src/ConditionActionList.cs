using System.Collections.Generic;

namespace DORSAVEL.XCT.BLC.Project
{
    /// <summary>
    /// represents a action to be performed when a condition is met
    /// </summary>
    public class ConditionalAction
    {
        private readonly IModifiable _subject;
        private readonly System.Func<bool> _condition;
        private readonly System.Action _action;

        /// <summary>
        /// CTOR
        /// </summary>
        /// <param name="subject">the object whichs state change should trigger the action</param>
        /// <param name="condition">the condition to be checked after a state change of the subject</param>
        /// <param name="action">the action to be performed if the condition is true</param>
        public ConditionalAction(IModifiable subject, System.Func<bool> condition, System.Action action)
        {
            _subject = subject;
            _condition = condition;
            _action = action;

            // The subscription keeps this instance alive as long as the subject lives, until
            // Release removes it.
            _subject.ModificationController.OnModifiedEventHandler += this.OnSubjectModified;
        }

        private void OnSubjectModified(IModifiable sender, IModificationEventArgs e)
        {
            Trigger();
        }

        /// <summary>
        /// checks the conditon and executes the action conditionaly
        /// </summary>
        public void Trigger()
        {
            if (_condition())
            {
                _action();
            }
        }

        /// <summary>
        /// Throws away this instance. It is NOT USABLE anymore after Release!
        /// </summary>
        public void Release()
        {
            // The action gets one final trigger before unsubscribing. Release therefore still runs
            // the action if the condition holds.
            Trigger();
            _subject.ModificationController.OnModifiedEventHandler -= OnSubjectModified;
        }
    }

    /// <summary>
    /// list of conditional actions extended by methods to release the contained elements
    /// </summary>
    public class ConditionActionList : List<ConditionalAction>
    {
        /// <summary>
        /// releases all contained actions before clearing
        /// </summary>
        public new void Clear()
        {
            // Each action is released before the list is emptied so that no handler remains
            // subscribed. Calling the List methods through a base reference skips this, because
            // these are "new" methods, not overrides.
            foreach (ConditionalAction ca in this)
            {
                ca.Release();
            }

            base.Clear();
        }
        
        /// <summary>
        /// removes the action and releases it
        /// </summary>
        /// <param name="conditionAction"></param>
        public new void Remove(ConditionalAction conditionAction)
        {
            if (base.Remove(conditionAction))
            {
                conditionAction.Release();
            }            
        }

        /// <summary>
        /// removes the action and releases it
        /// </summary>
        /// <param name="index"></param>
        public new void RemoveAt(int index)
        {
            // Negative indexes are not filtered here, and an index at or beyond Count is ignored
            // silently.
            if (index < Count)
            {
                this[index].Release();
                base.RemoveAt(index);
            }
        }

        /// <summary>
        /// triggers all contained actions
        /// </summary>
        public void TriggerActions()
        {
            foreach (ConditionalAction ca in this)
            {
                ca.Trigger();
            }
        }
    }
}

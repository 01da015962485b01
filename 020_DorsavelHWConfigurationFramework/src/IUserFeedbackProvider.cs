using System;
using System.Linq;

namespace Dorsavel.HWConfiguration.Framework
{
    /// <summary>
    /// Connect to HWDEs user feedback provider to enforce solving user input from GUI context<br/>
    /// Will be removed to OHI Config Handling Core SDK ... comes on the level of implementing the interface<br/>
    /// Formatter side (UI)<br/><br/>
    /// Interface only declared, delivered by PHWG at runtime
    /// </summary>
    public interface IUserFeedbackProvider
    {
        /// <summary>
        /// Returns the user's UserFeedback. defaultFeedback is passed along with the message, and
        /// messageType classifies it.
        /// </summary>
        UserFeedback GetUserConfirmation(String message, UserFeedbackType messageType, UserFeedback defaultFeedback);
        /// <summary>
        /// Unlike GetUserConfirmation, this returns nothing, so it cannot carry a user decision.
        /// </summary>
        void ShowMessage(String message, UserFeedbackType messageType);
    }
}

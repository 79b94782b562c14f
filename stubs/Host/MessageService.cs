// Plain stand-in for the host application's message service: holds the messages shown instead
// of drawing them.
namespace Agilent.SA.InstInterfaces
{
    using System.Collections.Generic;

    /// <summary>
    /// Holds the advisory messages and the popup message being shown.
    /// </summary>
    public class MessageService : IMessageService
    {
        private readonly List<string> m_advisoryMessages = new List<string>();

        /// <summary>Messages on the advisory line, oldest first.</summary>
        public IList<string> AdvisoryMessages
        {
            get { return m_advisoryMessages; }
        }

        /// <summary>The message in the popup advisory, or null when it is closed.</summary>
        public string PopupMessage { get; private set; }

        /// <inheritdoc/>
        public void PostAdvisoryMsg(string message)
        {
            m_advisoryMessages.Add(message);
        }

        /// <inheritdoc/>
        public void ClearAdvisoryMsg(string message)
        {
            m_advisoryMessages.Remove(message);
        }

        /// <inheritdoc/>
        public void PostPopupAdvisoryMsg(string message)
        {
            PopupMessage = message;
        }

        /// <inheritdoc/>
        public void ClearPopupAdvisoryMsg()
        {
            PopupMessage = null;
        }
    }
}

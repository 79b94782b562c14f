// Plain stand-in for the host application's message service: the advisory line and the popup
// advisory the measurements post messages to.
namespace Agilent.SA.InstInterfaces
{
    /// <summary>
    /// Shows messages to the user.
    /// </summary>
    public interface IMessageService
    {
        /// <summary>Shows a message on the advisory line.</summary>
        void PostAdvisoryMsg(string message);

        /// <summary>Takes a message off the advisory line.</summary>
        void ClearAdvisoryMsg(string message);

        /// <summary>Shows a message in the popup advisory.</summary>
        void PostPopupAdvisoryMsg(string message);

        /// <summary>Closes the popup advisory.</summary>
        void ClearPopupAdvisoryMsg();
    }
}

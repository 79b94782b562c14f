// Plain stand-in for the host application's resource manager: the user messages of one part of
// the application, by key.
namespace Agilent.SA.InstInterfaces
{
    /// <summary>
    /// The user messages of a part of the application.
    /// </summary>
    public interface ISAResourceManager
    {
        /// <summary>The text of the message under a key, such as "SaveRecall.Saving".</summary>
        string GetMessage(string key);
    }
}

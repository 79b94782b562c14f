namespace Keysight.SA.Data
{
    using System;

    /// <summary>
    /// A state entry that runs an action when invoked, such as a soft panel button.
    /// </summary>
    public class ImmediateAction
    {
        /// <summary>Creates the action with the callback it runs.</summary>
        public ImmediateAction(Delegate callbackDelegate)
        {
            CallbackDelegate = callbackDelegate;
        }

        /// <summary>The callback run on invocation; null runs nothing.</summary>
        public Delegate CallbackDelegate { get; set; }
    }
}

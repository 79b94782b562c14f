namespace Agilent.SA.Graph
{
    /// <summary>
    /// A named time value in seconds, shown with an SI prefix ("Gate Time 100.0 ms").
    /// </summary>
    public class TimeDisplay : SimpleTextDisplay
    {
        /// <summary>
        /// Creates the time text with its name.
        /// </summary>
        public TimeDisplay(string name)
            : base(name, "s")
        {
        }
    }
}

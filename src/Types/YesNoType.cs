namespace Agilent.SA.Types
{
    /// <summary>
    /// A yes/no choice.
    /// </summary>
    public enum YesNoType
    {
        No,
        Yes,
    }
}

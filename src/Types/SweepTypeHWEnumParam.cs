namespace Agilent.SA.Types
{
    using Keysight.SA.Data;

    /// <summary>
    /// The "Sweep Type" parameter: the acquisition technique the hardware sweeps with.
    /// </summary>
    public class SweepTypeHWEnumParam : EnumParameter
    {
        /// <summary>The acquisition technique.</summary>
        public new AcquisitionTech Value
        {
            get { return (AcquisitionTech)base.Value; }
            set { base.Value = value; }
        }
    }
}

// Plain stand-in for the instrument's database of the active IF path: the ADC full-scale values.
namespace Keysight.SA.Data
{
    /// <summary>
    /// Values of the IF path in use, held in the state under "ActiveIFDB".
    /// </summary>
    public class ActiveIFDatabase
    {
        /// <summary>Positive full scale of the ADC.</summary>
        public double CurrentPosFullScale { get; set; }

        /// <summary>Negative full scale of the ADC.</summary>
        public double CurrentNegFullScale { get; set; }
    }
}

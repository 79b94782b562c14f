// Stand-in for the engine's marker frequency counter.
namespace Agilent.SA.GPSA
{
    /// <summary>
    /// The marker counter: whether it counts and the frequency counted at each marker (NaN
    /// when none).
    /// </summary>
    public class FreqCounter
    {
        /// <summary>Creates a counter for a number of markers.</summary>
        public FreqCounter(int markers)
        {
            Results = new double[markers];
            for (int i = 0; i < markers; i++)
            {
                Results[i] = double.NaN;
            }
        }

        /// <summary>True when the selected marker's counter is on.</summary>
        public bool CounterOn { get; set; }

        /// <summary>Counted frequency at each marker, from 0.</summary>
        public double[] Results { get; }
    }
}

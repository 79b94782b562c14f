using System;
using System.ComponentModel;
using Keysight.SA.Data;

namespace Agilent.SA.Measurements.Acpr
{
    /// <summary>
    /// An empty designer category keeps the designer from opening this class.
    /// </summary>
    [DesignerCategory("")]
    public class AmplitudeUnitConverter : IAmplitudeUnitConverter
    {
        private readonly IAmplitudeParameter _ampParam;

        public AmplitudeUnitConverter(IAmplitudeParameter ampParam)
        {
            _ampParam = ampParam;
        }

        public double Value
        {
            get { return _ampParam.Value; }
            set { _ampParam.Value = value; }
        }

        public String FormattedValue
        {
            // NaN is shown as "---" instead of being passed to the parameter's formatter.
            get
            {
                // Must prevent double.NaN value
                // This is the sanity check. Since the NaN is handled by Acp class. This may not happen.
                if (!Double.IsNaN(_ampParam.Value))
                    return _ampParam.FormattedValue;
                else
                    return "---";
            }
        }

    }
}

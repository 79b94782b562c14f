using Agilent.SA.Application;
using Agilent.SA.InstInterfaces;

namespace Agilent.SA.Measurements
{
    public class AttenuationUtils
    {
        /// <summary>
        /// Helper method to add/adjust attenuation if needed when MinClip is fiddled with.
        /// </summary>
        public static void AdjustAttenForMinClip()
        {
            var container = InstrumentServiceProvider.GetService<IApplicationContainer>();
            if (container != null)
            {
                var app = container.CurrentApplication as IApplication;
                if (app != null)
                {
                    AttenParamFactory.DoAdjustAttenForMinClip(app.CurrentMeasurement);
                }
            }           
        }

    }
}

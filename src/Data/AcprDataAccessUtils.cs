namespace Keysight.SA.Data
{
    /// <summary>
    /// Reads ACP state from the data dictionary.
    /// </summary>
    public class AcprDataAccessUtils
    {
        /// <summary>Key of the per-carrier "power present" choices (YesNoType).</summary>
        public const string CarrierPowerPresentArray = "AcpCarrierPowerPresentArray";

        /// <summary>
        /// Whether each carrier carries power, one YesNoType choice per carrier.
        /// </summary>
        public IEnumParameterArray GetCarrierPowerPresentArray(IDataDictionary data)
        {
            return data.SafeGet<IEnumParameterArray>(CarrierPowerPresentArray);
        }
    }
}

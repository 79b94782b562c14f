namespace Keysight.SA.Data
{
    /// <summary>
    /// One row of the ACP carrier table, as display texts.
    /// </summary>
    public class CarrierPowerValue
    {
        /// <summary>The carrier power with its unit.</summary>
        public string CarrierPower { get; set; }

        /// <summary>The integration bandwidth with its unit.</summary>
        public string IntegBW { get; set; }

        /// <summary>The measurement filter.</summary>
        public string Filter { get; set; }
    }
}

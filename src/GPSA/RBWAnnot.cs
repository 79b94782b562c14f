#pragma warning disable 1591

using Agilent.SA.IO;
using Agilent.SA.InstInterfaces;
using Agilent.SA.Graph;
using Agilent.SA.GPSA;
using Agilent.SA.Application;
using Agilent.SA.Types;

using Keysight.SA.Data;

namespace Agilent.SA.GPSA
{
    /// <summary>
    /// RbwAnnot
    /// </summary>
    public class RbwAnnot
    {
        // For default RBW, use these.
        /// <summary>
        /// Res BW
        /// </summary>
        public const string Rbw3dBAuto = "Res BW";
        /// <summary>
        /// #Res BW
        /// </summary>
        public const string Rbw3dBMan = "#Res BW";
        /// <summary>
        /// Res BW (-6dB)
        /// </summary>
        public const string Rbw6dBAuto = "Res BW (-6dB)";
        /// <summary>
        /// #Res BW (-6dB)
        /// </summary>
        public const string Rbw6dBMan = "#Res BW (-6dB)";
        /// <summary>
        /// Res BW (Noise)
        /// </summary>
        public const string RbwNoiseAuto = "Res BW (Noise)";
        /// <summary>
        /// #Res BW (Noise)
        /// </summary>
        public const string RbwNoiseMan = "#Res BW (Noise)";
        /// <summary>
        /// Res BW (Impulse)
        /// </summary>
        public const string RbwImpulseAuto = "Res BW (Impulse)";
        /// <summary>
        /// #Res BW (Impulse)
        /// </summary>
        public const string RbwImpulseMan = "#Res BW (Impulse)";
        /// <summary>
        /// Res BW (Flattop)
        /// </summary>
        public const string RbwFlattopAuto = "Res BW (Flattop)";
        /// <summary>
        /// #Res BW (Flattop)
        /// </summary>
        public const string RbwFlattopMan = "#Res BW (Flattop)";
        /// <summary>
        /// Res BW (CISPR)
        /// </summary>
        public const string RbwCisprAuto = "Res BW (CISPR)";
        /// <summary>
        /// #Res BW (CISPR)
        /// </summary>
        public const string RbwCisprMan = "#Res BW (CISPR)";
        /// <summary>
        /// Res BW (MIL)
        /// </summary>
        public const string RbwMilAuto = "Res BW (MIL)";
        /// <summary>
        /// #Res BW (MIL)
        /// </summary>
        public const string RbwMilMan = "#Res BW (MIL)";

    }
}

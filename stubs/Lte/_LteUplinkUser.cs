// Plain stand-in for the outside LTE demodulator library (Agilent.Vsa.LTE): an uplink user,
// holding the settings it is given.
namespace Agilent.Vsa.LTE
{
    /// <summary>
    /// An uplink user: its identity, hopping and its PUSCH, PUCCH, PRACH and SRS.
    /// </summary>
    public class _LteUplinkUser
    {
        /// <summary>Label.</summary>
        public string Name { get; set; }

        /// <summary>Cell identity.</summary>
        public int CellID { get; set; }

        /// <summary>Radio network temporary identifier.</summary>
        public int RNTI { get; set; }

        /// <summary>System frame number.</summary>
        public int SysFrameNo { get; set; }

        /// <summary>Whether group hopping is on.</summary>
        public bool GroupHopping { get; set; }

        /// <summary>Whether sequence hopping is on.</summary>
        public bool SequenceHopping { get; set; }

        /// <summary>Whether the PUSCH DMRS is analysed.</summary>
        public bool IncludePuschDmrs { get; set; }

        /// <summary>Whether the PUCCH DMRS is analysed.</summary>
        public bool IncludePucchDmrs { get; set; }

        /// <summary>The shared channel.</summary>
        public _LtePUSCH PUSCH { get; } = new _LtePUSCH();

        /// <summary>The control channel.</summary>
        public _LtePUCCH PUCCH { get; } = new _LtePUCCH();

        /// <summary>The random access channel.</summary>
        public _LtePRACH PRACH { get; } = new _LtePRACH();

        /// <summary>The sounding reference signal.</summary>
        public _LteSRS SRS { get; } = new _LteSRS();
    }
}

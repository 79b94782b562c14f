/*
 * Checks the code domain helpers that turn power traces into bar heights and demodulated bit lists
 * into slot-by-slot text. Bars are checked for both the plain and the I/Q-interleaved overloads,
 * bit budgets for several HPSK schemes and branches, and the text builders for QPSK, HPSK, 16QAM
 * and 64QAM, in binary and hex.
 */
using Agilent.SA.Measurements.CodeDomainWcdma;
using Agilent.SA.Measurements.WcdmaEnums;
using Keysight.Ccl.Api.UI;
using Keysight.SA.Data;
using Xunit;
using Scheme = Agilent.SA.MAC.WcdmaDemodCommon.DemodModSchemeType;

namespace GPSA.Tests
{
    public class CodeDomainWcdmaTests
    {
        [Fact]
        public void CodeDomainBarsAndDemodulatedBitsText()
        {
            // Downlink bars: 10 divisions of 10 dB under a 0 dB reference; a short trace gives -999.
            double[] bars = null;
            // Bar height is the level above the bottom of the screen, here 0 - 10·10 = -100 dB,
            // clamped to 0..100: -30 gives 70, 5 clips to 100, -100 gives 0 and -10 gives 90.
            CdpTraceUpdateUtil.TraceToDrawdata(new ListValue(new float[] { -30f, 5f, -100f, -10f }), ref bars, 10, 10.0, 0.0, 4);
            Assert.Equal(new[] { 70.0, 100.0, 0.0, 90.0 }, bars);
            // One point for four bars is too short, so every bar becomes -999.
            CdpTraceUpdateUtil.TraceToDrawdata(new ListValue(new float[] { -30f }), ref bars, 10, 10.0, 0.0, 4);
            Assert.Equal(new[] { -999.0, -999.0, -999.0, -999.0 }, bars);

            // Uplink bars: I from the even entries, Q from the odd ones, drawn below the axis.
            var iq = new ListValue(new float[] { -30f, -40f, -10f, -20f });
            CdpTraceUpdateUtil.TraceToDrawdata(iq, ref bars, 10, 10.0, 0.0, true, 2);
            Assert.Equal(new[] { 70.0, 90.0 }, bars);
            // The Q entries -40 and -20 give heights 60 and 80, negated to -60 and -80.
            CdpTraceUpdateUtil.TraceToDrawdata(iq, ref bars, 10, 10.0, 0.0, false, 2);
            Assert.Equal(new[] { -60.0, -80.0 }, bars);

            // Slot bit budgets at SF 256.
            Assert.Equal(40, CdpDemodBitsUtils.GetBitsPerSlotMS(8, DemodIqBranchType.Total, Scheme.Hpsk64Qam));
            Assert.Equal(30, CdpDemodBitsUtils.GetBitsPerSlotMS(8, DemodIqBranchType.Total, Scheme.Hpsk4PamQbpsk));
            Assert.Equal(20, CdpDemodBitsUtils.GetBitsPerSlotMS(8, DemodIqBranchType.I_Branch, Scheme.Hpsk4Pam));
            Assert.Equal(10, CdpDemodBitsUtils.GetBitsPerSlotMS(8, DemodIqBranchType.Q_Branch, Scheme.Hpsk4PamQbpsk));

            // Bits text: slots numbered modulo 15, -1 shown as X, burst symbols blanked.
            var bits = new SAListValue<float>(new float[] { 1, 0, -1, 1, 0, 0, 1, 1 });
            Assert.Equal("  14   I: 1X\n       Q: 01\n   0   I: 01\n       Q: 01\n",
                CdpDemodBitsUtils.GenerateDemodBitsStringQpsk(14, 2, 4, 10, bits, CdpDemodBitsUtils.NO_BURST_SYMBOLS));
            // With one burst symbol the first I/Q pair (1, 0) is blanked to spaces, leaving only
            // the second pair -1 and 1.
            Assert.Equal("   0   I:  X\n       Q:  1\n",
                CdpDemodBitsUtils.GenerateDemodBitsStringQpsk(0, 1, 4, 10, bits, 1));
            Assert.Equal("   0   I: 1X\n       Q: 01\n",
                CdpDemodBitsUtils.GenerateDemodBitsStringHpsk(0, 1, 4, 10, bits, DemodIqBranchType.Total, CdpDemodBitsUtils.NO_BURST_SYMBOLS));
            Assert.Equal("   0   Q1: 1X\n      Q2: 01\n",
                CdpDemodBitsUtils.GenerateDemodBitsStringHpskIQ(DemodIqBranchType.Q_Branch, Scheme.Hpsk4Pam, 0, 1, 4, 10, bits, CdpDemodBitsUtils.NO_BURST_SYMBOLS));
            // One symbol of three bits fills the rows I1, I2 and Q with 1, 0 and -1.
            Assert.Equal("   0   I1: 1\n      I2: 0\n       Q: X\n",
                CdpDemodBitsUtils.GenerateDemodBitsStringHpskIQ(DemodIqBranchType.Total, Scheme.Hpsk4PamQbpsk, 0, 1, 4, 10, bits, CdpDemodBitsUtils.NO_BURST_SYMBOLS));
            // Two four-bit symbols, 1, 0, -1, 1 and 0, 0, 1, 1: each row collects one bit position
            // across them, so I2 gets -1 from the first and 1 from the second.
            Assert.Equal("   0   I1: 10\n      Q1: 00\n      I2: X1\n      Q2: 11\n",
                CdpDemodBitsUtils.GenerateDemodBitsString16Qam(0, 1, 8, 10, bits));
            // One six-bit symbol spread over six rows, -1 again shown as X in I2.
            Assert.Equal("   0   I1: 1\n      Q1: 0\n      I2: X\n      Q2: 1\n      I3: 0\n      Q3: 0\n",
                CdpDemodBitsUtils.GenerateDemodBitsString64Qam(0, 1, 6, 10, bits));

            var symbols = new SAListValue<float>(new float[] { 1, 1, 0, 1, 0, 0, 1, 0, 1, 0, 1, 1 });
            // The eight bits 11010010 read as one hex byte, D2.
            Assert.Equal("   0   0x: D2\n", CdpDemodBitsUtils.GenerateDemodBitsString16QamHex(0, 1, 8, 11, symbols));
            // Six bits per slot: 110100 is 0x34 and 101011 is 0x2B.
            Assert.Equal("   0   0x: 34\n   1   0x: 2B\n", CdpDemodBitsUtils.GenerateDemodBitsString64QamHex(0, 2, 6, 11, symbols));
        }
    }
}

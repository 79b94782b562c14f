/*
 * Turns demodulated bit streams into fixed-width text for display and works out how many bits a
 * code channel carries per slot. Two nested structs give per-slot field widths, and the slot-size
 * helpers scale a base count by code level and by how many branches carry more than one bit. Each
 * formatter first checks the input length, then walks the slots, labels the first row of each slot
 * with its slot number within the frame, and writes 10 columns per block and 5 blocks per line. It
 * writes each component (I, Q, I1, Q1 and so on) on its own row. GenerateDemodBitsStringHpskIQ
 * picks one of the HPSK formatters from the modulation scheme.
 */
using System.Text;
using Keysight.SA.Data;
using Agilent.SA.Measurements.DemodMeasUtil;
using WcdmaDemodCommon = Agilent.SA.MAC.WcdmaDemodCommon;
using DemodIqBranchType = Agilent.SA.Measurements.WcdmaEnums.DemodIqBranchType;

namespace Agilent.SA.Measurements.CodeDomainWcdma
{
    /// <summary>
    /// Holds no state: every member is static or a constant, so each result depends only on the
    /// arguments and calls can come in any order.
    /// </summary>
    public class CdpDemodBitsUtils
    {
        //---- Public interface ----
        public const int NUM_OF_BLOCKS_PER_LINE = 5;
        /// <summary>
        /// A line is made of NUM_OF_BLOCKS_PER_LINE (5) blocks. QPSK and HPSK steps add 2 to the
        /// block count, so a block closes after 10 steps, which is 10 characters on each row.
        /// </summary>
        public const int NUM_OF_BITS_PER_BLOCK = 20;
        /// <summary>
        /// 16QAM steps add 4, so a block again closes after 10 steps. The three mixed HPSK layouts
        /// below also use this threshold to get 10 columns per block.
        /// </summary>
        public const int NUM_OF_BITS_PER_BLOCK_16QAM = 40;
        /// <summary>
        /// Only the 64QAM text form uses this value: 60 divided by 6 gives 10 groups per block. The
        /// 64QAM hex form uses its own threshold of 30.
        /// </summary>
        public const int NUM_OF_BITS_PER_BLOCK_64QAM = 60;
        /// <summary>
        /// With -1, the test j &lt; burstSymbols is false for every j from 0 up, so no symbol is
        /// blanked.
        /// </summary>
        public const int NO_BURST_SYMBOLS = -1;
        public const int INVALID_PILOT_BIT_LENGTH = 0;
        /// <summary>
        /// Slot labels wrap modulo this value; for example, slotNum 13 with slotLength 4 gives the
        /// labels 13, 14, 0, 1.
        /// </summary>
        public const int NUM_OF_SLOTS_IN_FRAME = 15;
        /// <summary>
        /// Holds the per-slot bit counts of each field for one code level, filled by the
        /// constructor from a fixed table.
        /// </summary>
        public struct BitPositionTableDpch
        {
            public int bitsPerSlot;
            public int data1Bits;
            public int tpcBits;
            public int tfciBits;
            public int data2Bits;

            /// <summary>
            /// Only codeLevel 8 and 7 read pilotBits: there data2Bits takes whatever the slot has
            /// left. Every other row is fixed and ignores pilotBits.
            /// </summary>
            public BitPositionTableDpch(int codeLevel, int pilotBits)
            {
                switch (codeLevel)
                {
                    case 9:       // SF = 512
                        {
                            bitsPerSlot = 10;
                            data1Bits = 0;
                            tpcBits = 2;
                            tfciBits = 2;
                            data2Bits = 2;
                            break;
                        }
                    case 8:       // SF = 256
                        {
                            bitsPerSlot = 20;
                            data1Bits = 2;
                            tpcBits = 2;
                            tfciBits = 2;
                            // Example with pilotBits 8: 20 - 8 - 2 - 2 - 2 = 6 data2 bits.
                            data2Bits = bitsPerSlot - pilotBits - data1Bits - tpcBits - tfciBits;
                            break;
                        }
                    case 7:       // SF = 128
                        {
                            bitsPerSlot = 40;
                            data1Bits = 6;
                            tpcBits = 2;
                            tfciBits = 2;
                            // Example with pilotBits 8: 40 - 8 - 6 - 2 - 2 = 22 data2 bits.
                            data2Bits = bitsPerSlot - pilotBits - data1Bits - tpcBits - tfciBits;
                            break;
                        }
                    case 6:       // SF = 64
                        {
                            bitsPerSlot = 80;
                            data1Bits = 12;
                            tpcBits = 4;
                            tfciBits = 8;
                            // In the fixed rows the four fields do not fill the slot: here 12 + 4
                            // + 8 + 48 = 72 of the 80 bits.
                            data2Bits = 48;
                            break;
                        }
                    case 5:       // SF = 32
                        {
                            bitsPerSlot = 160;
                            data1Bits = 28;
                            tpcBits = 4;
                            tfciBits = 8;
                            data2Bits = 112;
                            break;
                        }
                    case 4:       // SF = 16
                        {
                            bitsPerSlot = 320;
                            data1Bits = 56;
                            tpcBits = 8;
                            tfciBits = 8;
                            data2Bits = 232;
                            break;
                        }
                    case 3:       // SF = 8
                        {
                            bitsPerSlot = 640;
                            data1Bits = 120;
                            tpcBits = 8;
                            tfciBits = 8;
                            data2Bits = 488;
                            break;
                        }
                    case 2:       // SF = 4
                        {
                            bitsPerSlot = 1280;
                            data1Bits = 248;
                            tpcBits = 8;
                            tfciBits = 8;
                            data2Bits = 1000;
                            break;
                        }
                    // Any codeLevel outside 2 to 9 (for example 1 or 10) gets the same row as
                    // codeLevel 9.
                    default:     // SF = 512
                        {
                            bitsPerSlot = 10;
                            data1Bits = 0;
                            tpcBits = 2;
                            tfciBits = 2;
                            data2Bits = 2;
                            break;
                        }
                }
            }
        }

        /// <summary>
        /// Holds the TFCI, FBI and TPC bit counts for one slot, chosen either by slot format or by
        /// pilot length.
        /// </summary>
        public struct BitPositionTableDpcch
        {
            public int tfciBits;
            public int fbiBits;
            public int tpcBits;

            /// <summary>
            /// All three fields start at zero so that each one is set before any case runs. Slot
            /// formats 0 to 5 use fixed rows; any other format falls through to a lookup by
            /// pilotBits.
            /// </summary>
            public BitPositionTableDpcch(int slotFormat, int pilotBits)
            {
                tfciBits = 0;
                fbiBits = 0;
                tpcBits = 0;

                switch (slotFormat)
                {
                    case 0:     // DS0 = PC8TFCI2FBI0
                        {
                            tpcBits = 2;
                            tfciBits = 2;
                            fbiBits = 0;
                            break;
                        }
                    case 1:     // DS1 = PC8TFCI0FBI0
                        {
                            tpcBits = 2;
                            tfciBits = 0;
                            fbiBits = 0;
                            break;
                        }
                    case 2:     // DS2 = PC8TFCI2FBI1
                        {
                            tpcBits = 2;
                            tfciBits = 2;
                            fbiBits = 1;
                            break;
                        }
                    case 3:     // DS3 = PC8TFCI0FBI1
                        {
                            tpcBits = 2;
                            tfciBits = 0;
                            fbiBits = 1;
                            break;
                        }
                    case 4:     // DS4 = PC8TFCI0FBI0
                        {
                            tpcBits = 4;
                            tfciBits = 0;
                            fbiBits = 0;
                            break;
                        }
                    case 5:     // DS5 = PC8TFCI2FBI2
                        {
                            tpcBits = 1;
                            tfciBits = 2;
                            fbiBits = 2;
                            break;
                        }
                    // Example: slotFormat -1 with pilotBits 5 gives tpc 2, tfci 2, fbi 1. Each row
                    // in this fallback has tpcBits 2.
                    default:
                        {
                            switch (pilotBits)
                            {
                                case 8:         // PC8TFCI0FBI0
                                    {
                                        tpcBits = 2;
                                        tfciBits = 0;
                                        fbiBits = 0;
                                        break;
                                    }
                                case 7:         // PC7TFCI0FBI1
                                    {
                                        tpcBits = 2;
                                        tfciBits = 0;
                                        fbiBits = 1;
                                        break;
                                    }
                                case 6:         // PC6TFCI2FBI0
                                    {
                                        tpcBits = 2;
                                        tfciBits = 2;
                                        fbiBits = 0;
                                        break;
                                    }
                                case 5:         // PC5TFCI2FBI1
                                    {
                                        tpcBits = 2;
                                        tfciBits = 2;
                                        fbiBits = 1;
                                        break;
                                    }
                                case 4:         // PC4TFCI4FBI0
                                    {
                                        tpcBits = 2;
                                        tfciBits = 4;
                                        fbiBits = 0;
                                        break;
                                    }
                                case 3:         // PC3TFCI4FBI1
                                    {
                                        tpcBits = 2;
                                        tfciBits = 4;
                                        fbiBits = 1;
                                        break;
                                    }
                                // A pilot length outside 3 to 8 gets the same counts as pilotBits
                                // 6: tpc 2, tfci 2, fbi 0.
                                default:
                                    {
                                        tpcBits = 2;
                                        tfciBits = 2;
                                        fbiBits = 0;
                                        break;
                                    }
                            }

                            break;
                        }
                }
            }
        }

        /// <summary>
        /// Returns the bit count for one branch of one slot. The non-BPSK value is 20 × 2^(8 −
        /// codeLevel) and the BPSK value is half of that; for example, codeLevel 5 gives 160, or 80
        /// when isBpsk is set.
        /// </summary>
        private static int GetBitsPerSlotSingleMS(int codeLevel, bool isBpsk)
        {
            int numBitsInSymbols;

            switch (codeLevel)
            {
                case 9:       // SF = 512, BitPerSymbol = 1
                    {
                        numBitsInSymbols = isBpsk ? 5 : 10;
                        break;
                    }
                case 8:       // SF = 256, BitPerSymbol = 2
                    {
                        numBitsInSymbols = isBpsk ? 10 : 20;
                        break;
                    }
                case 7:       // SF = 128, BitPerSymbol = 4
                    {
                        numBitsInSymbols = isBpsk ? 20 : 40;
                        break;
                    }
                case 6:       // SF = 64, BitPerSymbol = 8
                    {
                        numBitsInSymbols = isBpsk ? 40 : 80;
                        break;
                    }
                case 5:       // SF = 32, BitPerSymbol = 16
                    {
                        numBitsInSymbols = isBpsk ? 80 : 160;
                        break;
                    }
                case 4:       // SF = 16, BitPerSymbol = 32
                    {
                        numBitsInSymbols = isBpsk ? 160 : 320;
                        break;
                    }
                case 3:       // SF = 8, BitPerSymbol = 64
                    {
                        numBitsInSymbols = isBpsk ? 320 : 640;
                        break;
                    }
                case 2:       // SF = 4, BitPerSymbol = 128
                    {
                        numBitsInSymbols = isBpsk ? 640 : 1280;
                        break;
                    }
                case 1:       // SF = 2, BitPerSymbol = 256
                    {
                        numBitsInSymbols = isBpsk ? 1280 : 2560;
                        break;
                    }
                // codeLevel 0, a negative level, or anything above 9 gets the codeLevel 8 counts
                // of 20 or 10.
                default:     // same as the case 8
                    {
                        numBitsInSymbols = isBpsk ? 10 : 20;
                        break;
                    }
            }

            return numBitsInSymbols;
        }

        /// <summary>
        /// For a single branch, returns that branch's count. For any other iqPart, adds up both
        /// branches, each taken as BPSK or non-BPSK depending on the scheme.
        /// </summary>
        public static int GetBitsPerSlotMS(int codeLevel, DemodIqBranchType iqPart, WcdmaDemodCommon.DemodModSchemeType modScheme)
        {
            int bitsPerSlot;

            if (iqPart == DemodIqBranchType.I_Branch || iqPart == DemodIqBranchType.Q_Branch)
            {
                bool isBpsk = true;
                // && binds tighter than ||, so each line is one complete branch-and-scheme pair.
                // For example, I_Branch with Hpsk16Qam is not listed, so that branch stays BPSK
                // and codeLevel 8 gives 10.
                if (iqPart == DemodIqBranchType.I_Branch && modScheme == WcdmaDemodCommon.DemodModSchemeType.Hpsk4Pam ||
                    iqPart == DemodIqBranchType.I_Branch && modScheme == WcdmaDemodCommon.DemodModSchemeType.Hpsk64Qam ||
                    iqPart == DemodIqBranchType.I_Branch && modScheme == WcdmaDemodCommon.DemodModSchemeType.Hpsk4PamQbpsk ||
                    iqPart == DemodIqBranchType.Q_Branch && modScheme == WcdmaDemodCommon.DemodModSchemeType.Hpsk16Qam ||
                    iqPart == DemodIqBranchType.Q_Branch && modScheme == WcdmaDemodCommon.DemodModSchemeType.Hpsk64Qam ||
                    iqPart == DemodIqBranchType.Q_Branch && modScheme == WcdmaDemodCommon.DemodModSchemeType.Hpsk4PamIBpskQ)
                {
                    isBpsk = false;
                }
                bitsPerSlot = GetBitsPerSlotSingleMS(codeLevel, isBpsk);
            }
            else if (modScheme == WcdmaDemodCommon.DemodModSchemeType.Hpsk64Qam)
            {
                // Both branches are non-BPSK; at codeLevel 8 this gives 20 × 2 = 40.
                bitsPerSlot = GetBitsPerSlotSingleMS(codeLevel, false) * 2;
            }
            else if (modScheme == WcdmaDemodCommon.DemodModSchemeType.Hpsk4PamQbpsk || modScheme == WcdmaDemodCommon.DemodModSchemeType.Hpsk4PamIBpskQ)
            {
                // One BPSK branch plus one non-BPSK branch; at codeLevel 8 this gives 10 + 20 =
                // 30.
                bitsPerSlot = GetBitsPerSlotSingleMS(codeLevel, true) + GetBitsPerSlotSingleMS(codeLevel, false);
            }
            else
            {
                // Every other scheme is counted as two BPSK branches; at codeLevel 8 this gives 10
                // × 2 = 20.
                bitsPerSlot = GetBitsPerSlotSingleMS(codeLevel, true) * 2;
            }

            return bitsPerSlot;
        }
        /// <summary>
        /// Uses exact comparisons, so only 0, 1 and -1 have their own symbols; any other value, for
        /// example 2, also prints "0". Callers cast floats to int first, which truncates toward
        /// zero, so 0.9 reaches here as 0 and prints "0".
        /// </summary>
        public static string BitToDigitString(double bit)
        {
            string digit;
            if (bit == 0.0)
            {
                digit = "0";
            }
            else if (bit == 1.0)
            {
                digit = "1";
            }
            else if (bit == -1.0)
            {
                digit = "X";
            }
            else
            {
                digit = "0";
            }
            return digit;
        }

        /// <summary>
        /// Writes six rows per line group, labelled I1, Q1, I2, Q2, I3, Q3. Each consecutive group
        /// of 6 values adds one column, in that same order, to the six rows.
        /// </summary>
        public static string GenerateDemodBitsString64Qam(int slotNum,
                        int slotLength, int bitsPerSlot, int headLength, SAListValue<float> bitsData)
        {
            // Build headString first.
            StringBuilder headI1 = new StringBuilder();
            StringBuilder headQ1 = new StringBuilder();
            StringBuilder headI2 = new StringBuilder();
            StringBuilder headQ2 = new StringBuilder();
            StringBuilder headI3 = new StringBuilder();
            StringBuilder headQ3 = new StringBuilder();

            string strI1 = " I1: ";
            string strQ1 = " Q1: ";
            string strI2 = " I2: ";
            string strQ2 = " Q2: ";
            string strI3 = " I3: ";
            string strQ3 = " Q3: ";
            StringBuilder bitsStr = new StringBuilder("");

            // Returns an empty string when the data is null or shorter than bitsPerSlot ×
            // slotLength; for example, 60 bits per slot over 3 slots needs at least 180 entries. A
            // slotLength of 0 also returns empty, because the loop never runs.
            if (bitsData == null || bitsData.Length < bitsPerSlot * slotLength)
            {
                return bitsStr.ToString();
            }

            for (int i = 0; i < slotLength; i++)
            {
                // i is the position among the displayed slots, and slotIndex is the number
                // printed. A negative slotNum gives a negative label, because C# % keeps the sign
                // of the dividend.
                int slotIndex = (slotNum + i) % (NUM_OF_SLOTS_IN_FRAME);
                string slotNumStr = slotIndex.ToString() + "  ";
                // For non-negative slotNum the index has one or two digits, so the string is 3 or
                // 4 characters long and is always padded to 6; for example, "1  " becomes "   1
                // ".
                if (slotNumStr.Length < 6)
                {
                    slotNumStr = slotNumStr.PadLeft(6);
                }

                string headStrI1 = slotNumStr + strI1;
                // Only the first row of a slot carries the slot number. The other rows are padded
                // to the same headLength so that the bit columns line up. PadLeft leaves a string
                // unchanged if it is already longer than headLength.
                headStrI1 = headStrI1.PadLeft(headLength);
                string headStrQ1 = strQ1.PadLeft(headLength);
                string headStrI2 = strI2.PadLeft(headLength);
                string headStrQ2 = strQ2.PadLeft(headLength);
                string headStrI3 = strI3.PadLeft(headLength);
                string headStrQ3 = strQ3.PadLeft(headLength);

                // The builders are reused from slot to slot, so they are emptied here to keep any
                // text from the previous slot out of this one.
                headI1.Remove(0, headI1.Length);
                headQ1.Remove(0, headQ1.Length);
                headI2.Remove(0, headI2.Length);
                headQ2.Remove(0, headQ2.Length);
                headI3.Remove(0, headI3.Length);
                headQ3.Remove(0, headQ3.Length);

                headI1.Append(headStrI1);
                headQ1.Append(headStrQ1);
                headI2.Append(headStrI2);
                headQ2.Append(headStrQ2);
                headI3.Append(headStrI3);
                headQ3.Append(headStrQ3);

                // Data for slot i starts at bitsPerSlot × i, counted from the first displayed
                // slot, not from slotIndex.
                int slotStartBitIndex = bitsPerSlot * i;
                int bitsPerBlock = 0;
                int linesPerSlot = 0;
                // Integer division drops a trailing partial group; for example, bitsPerSlot 64
                // gives 10 groups and leaves 4 values unprinted.
                for (int j = 0; j < (bitsPerSlot / 6); j++)
                {
                    // The cast truncates each float toward zero before BitToDigitString maps it to
                    // a symbol.
                    int tempI1Bit = (int)bitsData[slotStartBitIndex + 6 * j];
                    int tempQ1Bit = (int)bitsData[slotStartBitIndex + 6 * j + 1];
                    int tempI2Bit = (int)bitsData[slotStartBitIndex + 6 * j + 2];
                    int tempQ2Bit = (int)bitsData[slotStartBitIndex + 6 * j + 3];
                    int tempI3Bit = (int)bitsData[slotStartBitIndex + 6 * j + 4];
                    int tempQ3Bit = (int)bitsData[slotStartBitIndex + 6 * j + 5];
                    headI1.Append(BitToDigitString(tempI1Bit));
                    headQ1.Append(BitToDigitString(tempQ1Bit));
                    headI2.Append(BitToDigitString(tempI2Bit));
                    headQ2.Append(BitToDigitString(tempQ2Bit));
                    headI3.Append(BitToDigitString(tempI3Bit));
                    headQ3.Append(BitToDigitString(tempQ3Bit));
                    bitsPerBlock += 6;
                    // A block closes every 10 groups. linesPerSlot counts the blocks finished on
                    // the current line, not lines.
                    if (bitsPerBlock >= NUM_OF_BITS_PER_BLOCK_64QAM)
                    {
                        linesPerSlot++;
                        // The fifth block ends the line: each row gets a newline and is appended
                        // in fixed row order. The builders then restart with continuation labels
                        // that carry no slot number.
                        if (linesPerSlot >= NUM_OF_BLOCKS_PER_LINE)
                        {
                            headI1.Append("\n");
                            headQ1.Append("\n");
                            headI2.Append("\n");
                            headQ2.Append("\n");
                            headI3.Append("\n");
                            headQ3.Append("\n");
                            bitsStr.Append(headI1.ToString()).Append(headQ1.ToString()).Append(headI2.ToString()).Append(headQ2.ToString()).Append(headI3.ToString()).Append(headQ3.ToString());
                            headI1.Remove(0, headI1.Length);
                            headQ1.Remove(0, headQ1.Length);
                            headI2.Remove(0, headI2.Length);
                            headQ2.Remove(0, headQ2.Length);
                            headI3.Remove(0, headI3.Length);
                            headQ3.Remove(0, headQ3.Length);
                            headI1.Append(strI1.PadLeft(headLength));
                            headQ1.Append(strQ1.PadLeft(headLength));
                            headI2.Append(strI2.PadLeft(headLength));
                            headQ2.Append(strQ2.PadLeft(headLength));
                            headI3.Append(strI3.PadLeft(headLength));
                            headQ3.Append(strQ3.PadLeft(headLength));
                            linesPerSlot = 0;
                        }
                        else
                        {
                            // Blocks one to four of a line are each followed by a single space
                            // separator.
                            headI1.Append(" ");
                            headQ1.Append(" ");
                            headI2.Append(" ");
                            headQ2.Append(" ");
                            headI3.Append(" ");
                            headQ3.Append(" ");
                        }
                        bitsPerBlock = 0;
                    }
                }
                // linesPerSlot is always below 5 here, because reaching 5 resets it to 0, so the
                // rows in the builders are appended at the end of every slot. Example: bitsPerSlot
                // 180 gives 30 groups, which is 3 blocks, written as one line.
                if (linesPerSlot < NUM_OF_BLOCKS_PER_LINE)
                {
                    headI1.Append("\n");
                    headQ1.Append("\n");
                    headI2.Append("\n");
                    headQ2.Append("\n");
                    headI3.Append("\n");
                    headQ3.Append("\n");
                    bitsStr.Append(headI1.ToString()).Append(headQ1.ToString()).Append(headI2.ToString()).Append(headQ2.ToString()).Append(headI3.ToString()).Append(headQ3.ToString());
                }
            }
            return bitsStr.ToString();
        }

        /// <summary>
        /// Writes one row per line group, and each 6-bit group becomes a single value formatted by
        /// WcdmaCommonUtil.GetHexMultiDigits.
        /// </summary>
        public static string GenerateDemodBitsString64QamHex(int slotNum, int slotLength,
            int bitsPerSlot, int headLength, SAListValue<float> bitsData)
        {
            string strHex = " 0x: ";
            StringBuilder head = new StringBuilder();
            StringBuilder bitsStr = new StringBuilder("");

            if (bitsData == null || bitsData.Length < bitsPerSlot * slotLength)
            {
                return bitsStr.ToString();
            }

            for (int i = 0; i < slotLength; i++)
            {
                int slotIndex = (slotNum + i) % (NUM_OF_SLOTS_IN_FRAME);
                string slotNumStr = slotIndex.ToString() + "  ";
                if (slotNumStr.Length < 6)
                {
                    slotNumStr = slotNumStr.PadLeft(6);
                }

                string headStr = slotNumStr + strHex;
                // The slot number and the " 0x: " label are padded together to headLength so that
                // every row's values start in the same column.
                headStr = headStr.PadLeft(headLength);
                head.Remove(0, head.Length);
                head.Append(headStr);

                int slotStartBitIndex = bitsPerSlot * i;
                int bitsPerBlock = 0;
                int linesPerSlot = 0;
                // Integer division drops leftover values that do not fill a group of 6.
                for (int j = 0; j < (bitsPerSlot / 6); j++)
                {
                    int tempI1Bit = (int)bitsData[slotStartBitIndex + 6 * j];
                    int tempQ1Bit = (int)bitsData[slotStartBitIndex + 6 * j + 1];
                    int tempI2Bit = (int)bitsData[slotStartBitIndex + 6 * j + 2];
                    int tempQ2Bit = (int)bitsData[slotStartBitIndex + 6 * j + 3];
                    int tempI3Bit = (int)bitsData[slotStartBitIndex + 6 * j + 4];
                    int tempQ3Bit = (int)bitsData[slotStartBitIndex + 6 * j + 5];
                    // Packs the group with I1 as the most significant bit; for example, the bits
                    // 1,0,1,1,0,1 give 32 + 0 + 8 + 4 + 0 + 1 = 45.
                    int value = (tempI1Bit << 5) + (tempQ1Bit << 4) + (tempI2Bit << 3) + (tempQ2Bit << 2) + (tempI3Bit << 1) + tempQ3Bit;
                    string hexStr = WcdmaCommonUtil.GetHexMultiDigits(value, true);
                    head.Append(hexStr);
                    bitsPerBlock += 6;
                    // With 6 per group and a threshold of 30, a block closes after 5 hex values,
                    // not after 10 columns as in the text forms.
                    if (bitsPerBlock >= 30)
                    {
                        linesPerSlot++;
                        if (linesPerSlot >= NUM_OF_BLOCKS_PER_LINE)
                        {
                            head.Append("\n");
                            bitsStr.Append(head.ToString());
                            head.Remove(0, head.Length);
                            // Continuation lines of the same slot get the label padded to
                            // headLength but no slot number.
                            head.Append(strHex.PadLeft(headLength));
                            linesPerSlot = 0;
                        }
                        else
                        {
                            head.Append(" ");
                        }
                        bitsPerBlock = 0;
                    }
                }
                // The counter is reset on reaching 5, so the last partial line of each slot is
                // always appended here.
                if (linesPerSlot < NUM_OF_BLOCKS_PER_LINE)
                {
                    head.Append("\n");
                    bitsStr.Append(head.ToString());
                }
            }

            return bitsStr.ToString();
        }

        /// <summary>
        /// Writes four rows per line group, labelled I1, Q1, I2, Q2. Each group of 4 consecutive
        /// values adds one column to each row.
        /// </summary>
        public static string GenerateDemodBitsString16Qam(int slotNum,
                int slotLength, int bitsPerSlot, int headLength, SAListValue<float> bitsData)
        {
            // Build headString first.
            StringBuilder headI1 = new StringBuilder();
            StringBuilder headQ1 = new StringBuilder();
            StringBuilder headI2 = new StringBuilder();
            StringBuilder headQ2 = new StringBuilder();

            string strI1 = " I1: ";
            string strQ1 = " Q1: ";
            string strI2 = " I2: ";
            string strQ2 = " Q2: ";
            StringBuilder bitsStr = new StringBuilder("");

            // The length check needs bitsPerSlot × slotLength entries; null or short data gives an
            // empty string.
            if (bitsData == null || bitsData.Length < bitsPerSlot * slotLength)
            {
                return bitsStr.ToString();
            }

            for (int i = 0; i < slotLength; i++)
            {
                int slotIndex = (slotNum + i) % (NUM_OF_SLOTS_IN_FRAME);
                string slotNumStr = slotIndex.ToString() + "  ";
                if (slotNumStr.Length < 6)
                {
                    slotNumStr = slotNumStr.PadLeft(6);
                }

                // Only the I1 row shows the slot number; Q1, I2 and Q2 carry only their padded
                // labels.
                string headStrI1 = slotNumStr + strI1;
                headStrI1 = headStrI1.PadLeft(headLength);
                string headStrQ1 = strQ1.PadLeft(headLength);
                string headStrI2 = strI2.PadLeft(headLength);
                string headStrQ2 = strQ2.PadLeft(headLength);

                headI1.Remove(0, headI1.Length);
                headQ1.Remove(0, headQ1.Length);
                headI2.Remove(0, headI2.Length);
                headQ2.Remove(0, headQ2.Length);

                headI1.Append(headStrI1);
                headQ1.Append(headStrQ1);
                headI2.Append(headStrI2);
                headQ2.Append(headStrQ2);

                int slotStartBitIndex = bitsPerSlot * i;
                int bitsPerBlock = 0;
                int linesPerSlot = 0;
                // Groups of 4 in the order I1, Q1, I2, Q2; a remainder smaller than 4 is not
                // printed.
                for (int j = 0; j < (bitsPerSlot / 4); j++)
                {
                    int tempI1Bit = (int)bitsData[slotStartBitIndex + 4 * j];
                    int tempQ1Bit = (int)bitsData[slotStartBitIndex + 4 * j + 1];
                    int tempI2Bit = (int)bitsData[slotStartBitIndex + 4 * j + 2];
                    int tempQ2Bit = (int)bitsData[slotStartBitIndex + 4 * j + 3];
                    headI1.Append(BitToDigitString(tempI1Bit));
                    headQ1.Append(BitToDigitString(tempQ1Bit));
                    headI2.Append(BitToDigitString(tempI2Bit));
                    headQ2.Append(BitToDigitString(tempQ2Bit));
                    bitsPerBlock += 4;
                    // 4 per group against 40 closes a block after 10 groups.
                    if (bitsPerBlock >= NUM_OF_BITS_PER_BLOCK_16QAM)
                    {
                        linesPerSlot++;
                        // On the fifth block all four rows are flushed together, so the rows of
                        // one line always stay adjacent in the output.
                        if (linesPerSlot >= NUM_OF_BLOCKS_PER_LINE)
                        {
                            headI1.Append("\n");
                            headQ1.Append("\n");
                            headI2.Append("\n");
                            headQ2.Append("\n");
                            bitsStr.Append(headI1.ToString()).Append(headQ1.ToString()).Append(headI2.ToString()).Append(headQ2.ToString());
                            headI1.Remove(0, headI1.Length);
                            headQ1.Remove(0, headQ1.Length);
                            headI2.Remove(0, headI2.Length);
                            headQ2.Remove(0, headQ2.Length);
                            headI1.Append(strI1.PadLeft(headLength));
                            headQ1.Append(strQ1.PadLeft(headLength));
                            headI2.Append(strI2.PadLeft(headLength));
                            headQ2.Append(strQ2.PadLeft(headLength));
                            linesPerSlot = 0;
                        }
                        else
                        {
                            headI1.Append(" ");
                            headQ1.Append(" ");
                            headI2.Append(" ");
                            headQ2.Append(" ");
                        }
                        bitsPerBlock = 0;
                    }
                }
                if (linesPerSlot < NUM_OF_BLOCKS_PER_LINE)
                {
                    headI1.Append("\n");
                    headQ1.Append("\n");
                    headI2.Append("\n");
                    headQ2.Append("\n");
                    bitsStr.Append(headI1.ToString()).Append(headQ1.ToString()).Append(headI2.ToString()).Append(headQ2.ToString());
                }
            }
            return bitsStr.ToString();
        }

        /// <summary>
        /// Writes one row per line group, and each group of 4 values becomes one hex digit from
        /// WcdmaCommonUtil.GetHexDigit.
        /// </summary>
        public static string GenerateDemodBitsString16QamHex(int slotNum, int slotLength,
            int bitsPerSlot, int headLength, SAListValue<float> bitsData)
        {
            string strHex = " 0x: ";
            StringBuilder head = new StringBuilder();
            StringBuilder bitsStr = new StringBuilder("");

            if (bitsData == null || bitsData.Length < bitsPerSlot * slotLength)
            {
                return bitsStr.ToString();
            }

            for (int i = 0; i < slotLength; i++)
            {
                int slotIndex = (slotNum + i) % (NUM_OF_SLOTS_IN_FRAME);
                string slotNumStr = slotIndex.ToString() + "  ";
                if (slotNumStr.Length < 6)
                {
                    slotNumStr = slotNumStr.PadLeft(6);
                }

                string headStr = slotNumStr + strHex;
                headStr = headStr.PadLeft(headLength);
                head.Remove(0, head.Length);
                head.Append(headStr);

                int slotStartBitIndex = bitsPerSlot * i;
                int bitsPerBlock = 0;
                int linesPerSlot = 0;
                for (int j = 0; j < (bitsPerSlot / 4); j++)
                {
                    int tempI1Bit = (int)bitsData[slotStartBitIndex + 4 * j];
                    int tempQ1Bit = (int)bitsData[slotStartBitIndex + 4 * j + 1];
                    int tempI2Bit = (int)bitsData[slotStartBitIndex + 4 * j + 2];
                    int tempQ2Bit = (int)bitsData[slotStartBitIndex + 4 * j + 3];
                    // Packs the group with I1 as the most significant bit; for example, 1,1,0,1
                    // gives 8 + 4 + 0 + 1 = 13, which fits in one digit when each value is 0 or 1.
                    int value = (tempI1Bit << 3) + (tempQ1Bit << 2) + (tempI2Bit << 1) + tempQ2Bit;
                    string hexStr = WcdmaCommonUtil.GetHexDigit(value, true);
                    head.Append(hexStr);
                    bitsPerBlock += 4;
                    // Uses the 16QAM block size, so a block holds 10 hex digits.
                    if (bitsPerBlock >= NUM_OF_BITS_PER_BLOCK_16QAM)
                    {
                        linesPerSlot++;
                        if (linesPerSlot >= NUM_OF_BLOCKS_PER_LINE)
                        {
                            head.Append("\n");
                            bitsStr.Append(head.ToString());
                            head.Remove(0, head.Length);
                            head.Append(strHex.PadLeft(headLength));
                            linesPerSlot = 0;
                        }
                        else
                        {
                            head.Append(" ");
                        }
                        bitsPerBlock = 0;
                    }
                }
                // Appends the rest of the slot's last line; the counter is always below 5 here.
                if (linesPerSlot < NUM_OF_BLOCKS_PER_LINE)
                {
                    head.Append("\n");
                    bitsStr.Append(head.ToString());
                }
            }

            return bitsStr.ToString();
        }

        public static string GenerateDemodBitsStringQpsk(int slotNum,
            int slotLength, int bitsPerSlot, int headLength, SAListValue<float> bitsData, int burstSymbols)
        {
            // Build headString first.
            StringBuilder headI = new StringBuilder();
            StringBuilder headQ = new StringBuilder();

            string strI = " I: ";
            string strQ = " Q: ";
            StringBuilder bitsStr = new StringBuilder("");
            bitsStr.Append("");

            // Returns an empty string when the data is missing or shorter than bitsPerSlot ×
            // slotLength.
            if (bitsData == null || bitsData.Length < bitsPerSlot * slotLength)
            {
                return bitsStr.ToString();
            }

            for (int i = 0; i < slotLength; i++)
            {
                int slotIndex = (slotNum + i) % (NUM_OF_SLOTS_IN_FRAME);
                string slotNumStr = slotIndex.ToString() + "  ";
                if (slotNumStr.Length < 6)
                {
                    slotNumStr = slotNumStr.PadLeft(6);
                }

                string headStrI = slotNumStr + strI;
                headStrI = headStrI.PadLeft(headLength);
                string headStrQ = strQ.PadLeft(headLength);

                headI.Remove(0, headI.Length);
                headQ.Remove(0, headQ.Length);
                headI.Append(headStrI);
                headQ.Append(headStrQ);

                int slotStartBitIndex = bitsPerSlot * i;
                int bitsPerBlock = 0;
                int linesPerSlot = 0;
                // One iteration per I/Q pair, so bitsPerSlot 20 gives 10 columns; an odd last
                // value is not printed.
                for (int j = 0; j < (bitsPerSlot / 2); j++)
                {
                    int tempI1Bit = (int)bitsData[slotStartBitIndex + 2 * j];
                    int tempQ1Bit = (int)bitsData[slotStartBitIndex + 2 * j + 1];
                    string tempI1 = BitToDigitString(tempI1Bit);
                    string tempQ1 = BitToDigitString(tempQ1Bit);
                    // The first burstSymbols pairs of every slot print as spaces but still count
                    // toward the block, so the columns stay aligned. For example, burstSymbols 3
                    // blanks columns 0 to 2 of each slot, and NO_BURST_SYMBOLS blanks none.
                    if (j < burstSymbols)
                    {
                        tempI1 = " ";
                        tempQ1 = " ";
                    }
                    headI.Append(tempI1);
                    headQ.Append(tempQ1);
                    bitsPerBlock += 2;
                    // 2 per pair against 20 closes a block after 10 columns.
                    if (bitsPerBlock >= NUM_OF_BITS_PER_BLOCK)
                    {
                        linesPerSlot++;
                        if (linesPerSlot >= NUM_OF_BLOCKS_PER_LINE)
                        {
                            headI.Append("\n");
                            headQ.Append("\n");
                            bitsStr.Append(headI.ToString()).Append(headQ.ToString());
                            headI.Remove(0, headI.Length);
                            headQ.Remove(0, headQ.Length);
                            headI.Append(strI.PadLeft(headLength));
                            headQ.Append(strQ.PadLeft(headLength));
                            linesPerSlot = 0;
                        }
                        else
                        {
                            headI.Append(" ");
                            headQ.Append(" ");
                        }
                        bitsPerBlock = 0;
                    }
                }
                // Flushes the slot's last, possibly partial, line; the counter is always below 5
                // here.
                if (linesPerSlot < NUM_OF_BLOCKS_PER_LINE)
                {
                    headI.Append("\n");
                    headQ.Append("\n");
                    bitsStr.Append(headI.ToString()).Append(headQ.ToString());
                }
            }
            return bitsStr.ToString();
        }

        /// <summary>
        /// Handles the total signal or a single branch. For the total signal the values are
        /// interleaved I/Q pairs; for a single branch each value is one column of that branch
        /// alone.
        /// </summary>
        public static string GenerateDemodBitsStringHpsk(int slotNum, int slotLength,
            int bitsPerSlot, int headLength, SAListValue<float> bitsData, DemodIqBranchType iqPart, int burstSymbols)
        {
            // Build headString first.
            StringBuilder headI = new StringBuilder();
            StringBuilder headQ = new StringBuilder();

            string strI = " I: ";
            string strQ = " Q: ";
            StringBuilder bitsStr = new StringBuilder("");
            bitsStr.Append("");

            if (bitsData == null || bitsData.Length < bitsPerSlot * slotLength)
            {
                return bitsStr.ToString();
            }

            for (int i = 0; i < slotLength; i++)
            {
                int slotIndex = (slotNum + i) % (NUM_OF_SLOTS_IN_FRAME);
                string slotNumStr = slotIndex.ToString() + "  ";
                if (slotNumStr.Length < 6)
                {
                    slotNumStr = slotNumStr.PadLeft(6);
                }

                // Only the builders for the chosen branch get a header. With a single branch the
                // other builder is still filled, but it is never appended.
                string headStrI = "";
                string headStrQ = "";
                if (iqPart == DemodIqBranchType.Total)
                {
                    headStrI = slotNumStr + strI;
                    headStrI = headStrI.PadLeft(headLength);
                    headStrQ = strQ.PadLeft(headLength);
                }
                else if (iqPart == DemodIqBranchType.I_Branch)
                {
                    headStrI = slotNumStr + strI;
                    headStrI = headStrI.PadLeft(headLength);
                }
                else
                {
                    headStrQ = slotNumStr + strQ;
                    headStrQ = headStrQ.PadLeft(headLength);
                }

                headI.Remove(0, headI.Length);
                headQ.Remove(0, headQ.Length);
                headI.Append(headStrI);
                headQ.Append(headStrQ);

                int slotStartBitIndex = bitsPerSlot * i;
                int bitsPerBlock = 0;
                int linesPerSlot = 0;
                // The total signal is read as pairs, so it takes bitsPerSlot / 2 iterations; a
                // single branch takes one value per iteration. For example, bitsPerSlot 20 gives
                // 10 columns for Total and 20 for I_Branch.
                int loopCount = (iqPart == DemodIqBranchType.Total) ? bitsPerSlot / 2 : bitsPerSlot;
                for (int j = 0; j < loopCount; j++)
                {
                    int tempI1Bit;
                    int tempQ1Bit;
                    if (iqPart == DemodIqBranchType.Total)
                    {
                        tempI1Bit = (int)bitsData[slotStartBitIndex + 2 * j];
                        tempQ1Bit = (int)bitsData[slotStartBitIndex + 2 * j + 1];
                    }
                    else if (iqPart == DemodIqBranchType.I_Branch)
                    {
                        tempI1Bit = (int)bitsData[slotStartBitIndex + j];
                        // Fills the row that is not printed with 0, so the shared code below can
                        // run without a separate branch.
                        tempQ1Bit = 0;
                    }
                    else
                    {
                        tempI1Bit = 0;
                        tempQ1Bit = (int)bitsData[slotStartBitIndex + j];
                    }
                    string tempI1 = BitToDigitString(tempI1Bit);
                    string tempQ1 = BitToDigitString(tempQ1Bit);
                    // Blanking counts iterations, so for a single branch it blanks individual
                    // values rather than pairs.
                    if (j < burstSymbols)
                    {
                        tempI1 = " ";
                        tempQ1 = " ";
                    }
                    headI.Append(tempI1);
                    headQ.Append(tempQ1);
                    // Adding 2 per iteration, even when only one value is read, gives 10 columns
                    // per block in both modes.
                    bitsPerBlock += 2;
                    if (bitsPerBlock >= NUM_OF_BITS_PER_BLOCK)
                    {
                        linesPerSlot++;
                        if (linesPerSlot >= NUM_OF_BLOCKS_PER_LINE)
                        {
                            headI.Append("\n");
                            headQ.Append("\n");
                            // Appends only the rows that belong to the selected branch, in the
                            // same order the headers were built.
                            if (iqPart == DemodIqBranchType.Total)
                            {
                                bitsStr.Append(headI.ToString()).Append(headQ.ToString());
                            }
                            else if (iqPart == DemodIqBranchType.I_Branch)
                            {
                                bitsStr.Append(headI.ToString());
                            }
                            else
                            {
                                bitsStr.Append(headQ.ToString());
                            }
                            headI.Remove(0, headI.Length);
                            headQ.Remove(0, headQ.Length);
                            headI.Append(strI.PadLeft(headLength));
                            headQ.Append(strQ.PadLeft(headLength));
                            linesPerSlot = 0;
                        }
                        else
                        {
                            headI.Append(" ");
                            headQ.Append(" ");
                        }
                        bitsPerBlock = 0;
                    }
                }
                // Writes the slot's final line using the same branch selection as the full-line
                // flush above.
                if (linesPerSlot < NUM_OF_BLOCKS_PER_LINE)
                {
                    headI.Append("\n");
                    headQ.Append("\n");
                    if (iqPart == DemodIqBranchType.Total)
                    {
                        bitsStr.Append(headI.ToString()).Append(headQ.ToString());
                    }
                    else if (iqPart == DemodIqBranchType.I_Branch)
                    {
                        bitsStr.Append(headI.ToString());
                    }
                    else
                    {
                        bitsStr.Append(headQ.ToString());
                    }
                }
            }
            return bitsStr.ToString();
        }

        /// <summary>
        /// Maps codes 1 to 4 to labels with two leading spaces, which separate the label from the
        /// bits. Any other code, including 0, gives an empty string, so nothing is added to the
        /// line.
        /// </summary>
        private static string GetHArqString(int HArqValue)
        {
            if (HArqValue == 1)
                return "  ACK";
            else if (HArqValue == 2)
                return "  NACK";
            else if (HArqValue == 3)
                return "  PRE";
            else if (HArqValue == 4)
                return "  POST";
            else
                return "";
        }

        /// <summary>
        /// Works like GenerateDemodBitsStringHpsk, but each iteration reads a full column and the
        /// slot's last line gets an HARQ or CQI note taken from slotHArqCqi.
        /// </summary>
        public static string GenerateDemodBitsStringHpskHArq(int slotNum, int slotLength,
            int bitsPerSlot, int headLength, SAListValue<float> bitsData, DemodIqBranchType iqPart, int burstSymbols,
            int[] slotHArqCqi)
        {
            // Build headString first.
            StringBuilder headI = new StringBuilder();
            StringBuilder headQ = new StringBuilder();

            string strI = " I: ";
            string strQ = " Q: ";
            StringBuilder bitsStr = new StringBuilder("");
            bitsStr.Append("");

            if (iqPart == DemodIqBranchType.Total)
            {
                if (bitsData == null || bitsData.Length < bitsPerSlot * slotLength * 2)
                {
                    return bitsStr.ToString();
                }
            }
            else
            {
                if (bitsData == null || bitsData.Length < bitsPerSlot * slotLength)
                {
                    return bitsStr.ToString();
                }
            }

            for (int i = 0; i < slotLength; i++)
            {
                int slotIndex = (slotNum + i) % (NUM_OF_SLOTS_IN_FRAME);
                string slotNumStr = slotIndex.ToString() + "  ";
                if (slotNumStr.Length < 6)
                {
                    slotNumStr = slotNumStr.PadLeft(6);
                }

                string headStrI = "";
                string headStrQ = "";
                if (iqPart == DemodIqBranchType.Total)
                {
                    headStrI = slotNumStr + strI;
                    headStrI = headStrI.PadLeft(headLength);
                    headStrQ = strQ.PadLeft(headLength);
                }
                else if (iqPart == DemodIqBranchType.I_Branch)
                {
                    headStrI = slotNumStr + strI;
                    headStrI = headStrI.PadLeft(headLength);
                }
                else
                {
                    headStrQ = slotNumStr + strQ;
                    headStrQ = headStrQ.PadLeft(headLength);
                }

                headI.Remove(0, headI.Length);
                headQ.Remove(0, headQ.Length);
                headI.Append(headStrI);
                headQ.Append(headStrQ);

                int slotStartBitIndex = bitsPerSlot * i;
                int bitsPerBlock = 0;
                int linesPerSlot = 0;
                // Runs bitsPerSlot iterations in every mode; in Total mode each iteration reads
                // two values.
                for (int j = 0; j < bitsPerSlot; j++)
                {
                    int tempI1Bit;
                    int tempQ1Bit;
                    if (iqPart == DemodIqBranchType.Total)
                    {
                        // Slot i starts at 2 × bitsPerSlot × i; for example, bitsPerSlot 10, i = 1
                        // and j = 0 read entries 20 and 21.
                        tempI1Bit = (int)bitsData[2 * slotStartBitIndex + 2 * j];
                        tempQ1Bit = (int)bitsData[2 * slotStartBitIndex + 2 * j + 1];
                    }
                    else if (iqPart == DemodIqBranchType.I_Branch)
                    {
                        tempI1Bit = (int)bitsData[slotStartBitIndex + j];
                        tempQ1Bit = 0;
                    }
                    else
                    {
                        tempI1Bit = 0;
                        tempQ1Bit = (int)bitsData[slotStartBitIndex + j];
                    }
                    string tempI1 = BitToDigitString(tempI1Bit);
                    string tempQ1 = BitToDigitString(tempQ1Bit);
                    // The first burstSymbols columns of each slot print as blanks but still count
                    // toward the block.
                    if (j < burstSymbols)
                    {
                        tempI1 = " ";
                        tempQ1 = " ";
                    }
                    headI.Append(tempI1);
                    headQ.Append(tempQ1);
                    bitsPerBlock += 2;
                    // 2 per column against 20 gives 10 columns per block, whichever branch is
                    // shown.
                    if (bitsPerBlock >= NUM_OF_BITS_PER_BLOCK)
                    {
                        linesPerSlot++;
                        if (linesPerSlot >= NUM_OF_BLOCKS_PER_LINE)
                        {
                            headI.Append("\n");
                            headQ.Append("\n");
                            if (iqPart == DemodIqBranchType.Total)
                            {
                                bitsStr.Append(headI.ToString()).Append(headQ.ToString());
                            }
                            else if (iqPart == DemodIqBranchType.I_Branch)
                            {
                                bitsStr.Append(headI.ToString());
                            }
                            else
                            {
                                bitsStr.Append(headQ.ToString());
                            }
                            headI.Remove(0, headI.Length);
                            headQ.Remove(0, headQ.Length);
                            headI.Append(strI.PadLeft(headLength));
                            headQ.Append(strQ.PadLeft(headLength));
                            linesPerSlot = 0;
                        }
                        else
                        {
                            headI.Append(" ");
                            headQ.Append(" ");
                        }
                        bitsPerBlock = 0;
                    }
                }

                // The slot number modulo 3 picks the note: 0 gives the HARQ label, 1 gives CQI-1
                // and 2 gives CQI-2. For example, slotIndex 4 gives 1, so a value of 7 appends "
                // CQI-1 : 7".
                int tmpSlot = slotIndex % 3;
                if (tmpSlot == 0)
                {
                    // slotHArqCqi is indexed by the display position i, not by slotIndex, so it
                    // needs at least slotLength entries in display order.
                    headI.Append(GetHArqString(slotHArqCqi[i]));
                    headQ.Append(GetHArqString(slotHArqCqi[i]));
                }
                else if (tmpSlot == 1)
                {
                    // A CQI value of 0 or below adds no note.
                    if (slotHArqCqi[i] > 0)
                    {
                        headI.Append("  CQI-1 : " + slotHArqCqi[i].ToString());
                        headQ.Append("  CQI-1 : " + slotHArqCqi[i].ToString());
                    }
                }
                else if (tmpSlot == 2)
                {
                    if (slotHArqCqi[i] > 0)
                    {
                        headI.Append("  CQI-2 : " + slotHArqCqi[i].ToString());
                        headQ.Append("  CQI-2 : " + slotHArqCqi[i].ToString());
                    }
                }

                // The note was added to the builders before this flush, so it appears at the end
                // of the slot's last printed row or rows.
                if (linesPerSlot < NUM_OF_BLOCKS_PER_LINE)
                {
                    headI.Append("\n");
                    headQ.Append("\n");
                    if (iqPart == DemodIqBranchType.Total)
                    {
                        bitsStr.Append(headI.ToString()).Append(headQ.ToString());
                    }
                    else if (iqPart == DemodIqBranchType.I_Branch)
                    {
                        bitsStr.Append(headI.ToString());
                    }
                    else
                    {
                        bitsStr.Append(headQ.ToString());
                    }
                }
            }
            return bitsStr.ToString();
        }

        /// <summary>
        /// Chooses a layout from the modulation scheme and passes the arguments on. Only the
        /// Hpsk4Pam and the plain HPSK paths receive burstSymbols, and only those two use iqPart.
        /// </summary>
        public static string GenerateDemodBitsStringHpskIQ(
						DemodIqBranchType iqPart, WcdmaDemodCommon.DemodModSchemeType modScheme, int slotNum, int slotLength,
            int bitsPerSlot, int headLength, SAListValue<float> bitsData, int burstSymbols)
        {
            string bitsStr;
            // 4-PAM and 16QAM share the single-branch, two-row layout, with labels taken from
            // iqPart.
            if (modScheme == WcdmaDemodCommon.DemodModSchemeType.Hpsk4Pam || modScheme == WcdmaDemodCommon.DemodModSchemeType.Hpsk16Qam)
            {
                bitsStr = GenerateDemodBitsStringHpsk4Pam(iqPart, slotNum, slotLength,
            bitsPerSlot, headLength, bitsData, burstSymbols);
            }
            else if (modScheme == WcdmaDemodCommon.DemodModSchemeType.Hpsk64Qam)
            {
                bitsStr = GenerateDemodBitsStringHpskI4PamQ4Pam(slotNum, slotLength,
            bitsPerSlot, headLength, bitsData);
            }
            else if (modScheme == WcdmaDemodCommon.DemodModSchemeType.Hpsk4PamQbpsk)
            {
                bitsStr = GenerateDemodBitsStringHpskI4PamQBpsk(slotNum, slotLength,
            bitsPerSlot, headLength, bitsData);
            }
            else if (modScheme == WcdmaDemodCommon.DemodModSchemeType.Hpsk4PamIBpskQ)
            {
                bitsStr = GenerateDemodBitsStringHpskIBpskQ4Pam(slotNum, slotLength,
            bitsPerSlot, headLength, bitsData);
            }
            else
            {
                // Any other scheme uses the plain HPSK layout, which follows iqPart for Total or
                // single-branch output.
                bitsStr = GenerateDemodBitsStringHpsk(slotNum, slotLength,
                                    bitsPerSlot, headLength, bitsData, iqPart, burstSymbols);
            }

            return bitsStr;
        }

        /// <summary>
        /// Writes one branch as two rows: I1/I2 when iqPart is I_Branch, and Q1/Q2 for any other
        /// value. Consecutive pairs of values fill the two rows.
        /// </summary>
        private static string GenerateDemodBitsStringHpsk4Pam(DemodIqBranchType iqPart,
            int slotNum, int slotLength,
            int bitsPerSlot, int headLength, SAListValue<float> bitsData, int burstSymbols)
        {
            // Build headString first.
            StringBuilder headI1 = new StringBuilder();
            StringBuilder headI2 = new StringBuilder();

            string strI1;
            string strI2;
            if (iqPart == DemodIqBranchType.I_Branch)
            {
                strI1 = " I1: ";
                strI2 = " I2: ";
            }
            else
            {
                strI1 = " Q1: ";
                strI2 = " Q2: ";
            }
            StringBuilder bitsStr = new StringBuilder("");
            bitsStr.Append("");

            // Needs bitsPerSlot × slotLength entries, otherwise it returns an empty string.
            if (bitsData == null || bitsData.Length < bitsPerSlot * slotLength)
            {
                return bitsStr.ToString();
            }

            for (int i = 0; i < slotLength; i++)
            {
                int slotIndex = (slotNum + i) % (NUM_OF_SLOTS_IN_FRAME);
                string slotNumStr = slotIndex.ToString() + "  ";
                if (slotNumStr.Length < 6)
                {
                    slotNumStr = slotNumStr.PadLeft(6);
                }

                string headStrI1 = slotNumStr + strI1;
                headStrI1 = headStrI1.PadLeft(headLength);
                string headStrI2 = strI2.PadLeft(headLength);

                headI1.Remove(0, headI1.Length);
                headI2.Remove(0, headI2.Length);
                headI1.Append(headStrI1);
                headI2.Append(headStrI2);

                int slotStartBitIndex = bitsPerSlot * i;
                int bitsPerBlock = 0;
                int linesPerSlot = 0;
                // One column per pair, so bitsPerSlot 20 gives 10 columns, which is one block.
                for (int j = 0; j < (bitsPerSlot / 2); j++)
                {
                    int tempI1Bit = (int)bitsData[slotStartBitIndex + 2 * j];
                    int tempI2Bit = (int)bitsData[slotStartBitIndex + 2 * j + 1];
                    string tempI1 = BitToDigitString(tempI1Bit);
                    string tempI2 = BitToDigitString(tempI2Bit);
                    // The first burstSymbols columns of every slot print as spaces but keep their
                    // positions.
                    if (j < burstSymbols)
                    {
                        tempI1 = " ";
                        tempI2 = " ";
                    }
                    headI1.Append(tempI1);
                    headI2.Append(tempI2);
                    bitsPerBlock += 2;
                    if (bitsPerBlock >= NUM_OF_BITS_PER_BLOCK)
                    {
                        linesPerSlot++;
                        // After 5 blocks both rows are flushed together and restart with labels
                        // that carry no slot number.
                        if (linesPerSlot >= NUM_OF_BLOCKS_PER_LINE)
                        {
                            headI1.Append("\n");
                            headI2.Append("\n");
                            bitsStr.Append(headI1.ToString()).Append(headI2.ToString());
                            headI1.Remove(0, headI1.Length);
                            headI2.Remove(0, headI2.Length);
                            headI1.Append(strI1.PadLeft(headLength));
                            headI2.Append(strI2.PadLeft(headLength));
                            linesPerSlot = 0;
                        }
                        else
                        {
                            headI1.Append(" ");
                            headI2.Append(" ");
                        }
                        bitsPerBlock = 0;
                    }
                }
                if (linesPerSlot < NUM_OF_BLOCKS_PER_LINE)
                {
                    headI1.Append("\n");
                    headI2.Append("\n");
                    bitsStr.Append(headI1.ToString()).Append(headI2.ToString());
                }
            }
            return bitsStr.ToString();
        }

        private static string GenerateDemodBitsStringHpskI4PamQ4Pam(
            int slotNum, int slotLength,
            int bitsPerSlot, int headLength, SAListValue<float> bitsData)
        {
            // Build headString first.
            StringBuilder headI1 = new StringBuilder();
            StringBuilder headI2 = new StringBuilder();
            StringBuilder headQ1 = new StringBuilder();
            StringBuilder headQ2 = new StringBuilder();

            string strI1 = " I1: ";
            string strI2 = " I2: ";
            string strQ1 = " Q1: ";
            string strQ2 = " Q2: ";
            StringBuilder bitsStr = new StringBuilder("");

            if (bitsData == null || bitsData.Length < bitsPerSlot * slotLength)
            {
                return bitsStr.ToString();
            }

            for (int i = 0; i < slotLength; i++)
            {
                int slotIndex = (slotNum + i) % (NUM_OF_SLOTS_IN_FRAME);
                string slotNumStr = slotIndex.ToString() + "  ";
                if (slotNumStr.Length < 6)
                {
                    slotNumStr = slotNumStr.PadLeft(6);
                }

                string headStrI1 = slotNumStr + strI1;
                headStrI1 = headStrI1.PadLeft(headLength);
                string headStrI2 = strI2.PadLeft(headLength);
                string headStrQ1 = strQ1.PadLeft(headLength);
                string headStrQ2 = strQ2.PadLeft(headLength);

                headI1.Remove(0, headI1.Length);
                headI2.Remove(0, headI2.Length);
                headQ1.Remove(0, headQ1.Length);
                headQ2.Remove(0, headQ2.Length);
                headI1.Append(headStrI1);
                headI2.Append(headStrI2);
                headQ1.Append(headStrQ1);
                headQ2.Append(headStrQ2);

                int slotStartBitIndex = bitsPerSlot * i;
                int bitsPerBlock = 0;
                int linesPerSlot = 0;
                // Groups of 4, so bitsPerSlot 80 gives 20 columns; a remainder smaller than 4 is
                // dropped.
                for (int j = 0; j < (bitsPerSlot / 4); j++)
                {
                    int tempI1Bit = (int)bitsData[slotStartBitIndex + 4 * j];
                    int tempI2Bit = (int)bitsData[slotStartBitIndex + 4 * j + 1];
                    int tempQ1Bit = (int)bitsData[slotStartBitIndex + 4 * j + 2];
                    int tempQ2Bit = (int)bitsData[slotStartBitIndex + 4 * j + 3];
                    headI1.Append(BitToDigitString(tempI1Bit));
                    headI2.Append(BitToDigitString(tempI2Bit));
                    headQ1.Append(BitToDigitString(tempQ1Bit));
                    headQ2.Append(BitToDigitString(tempQ2Bit));
                    bitsPerBlock += 4;
                    // Reuses the 16QAM block size: 4 per group against 40 gives 10 columns per
                    // block.
                    if (bitsPerBlock >= NUM_OF_BITS_PER_BLOCK_16QAM)
                    {
                        linesPerSlot++;
                        if (linesPerSlot >= NUM_OF_BLOCKS_PER_LINE)
                        {
                            headI1.Append("\n");
                            headI2.Append("\n");
                            headQ1.Append("\n");
                            headQ2.Append("\n");
                            bitsStr.Append(headI1.ToString()).Append(headI2.ToString()).Append(headQ1.ToString()).Append(headQ2.ToString());
                            headI1.Remove(0, headI1.Length);
                            headI2.Remove(0, headI2.Length);
                            headQ1.Remove(0, headQ1.Length);
                            headQ2.Remove(0, headQ2.Length);
                            headI1.Append(strI1.PadLeft(headLength));
                            headI2.Append(strI2.PadLeft(headLength));
                            headQ1.Append(strQ1.PadLeft(headLength));
                            headQ2.Append(strQ2.PadLeft(headLength));
                            linesPerSlot = 0;
                        }
                        else
                        {
                            headI1.Append(" ");
                            headI2.Append(" ");
                            headQ1.Append(" ");
                            headQ2.Append(" ");
                        }
                        bitsPerBlock = 0;
                    }
                }
                // Appends the slot's last line; the counter is always below 5 here because
                // reaching 5 resets it.
                if (linesPerSlot < NUM_OF_BLOCKS_PER_LINE)
                {
                    headI1.Append("\n");
                    headI2.Append("\n");
                    headQ1.Append("\n");
                    headQ2.Append("\n");
                    bitsStr.Append(headI1.ToString()).Append(headI2.ToString()).Append(headQ1.ToString()).Append(headQ2.ToString());
                }
            }
            return bitsStr.ToString();
        }

        /// <summary>
        /// Writes three rows: I1, I2 and Q. Each group of 3 values is read in that order.
        /// </summary>
        private static string GenerateDemodBitsStringHpskI4PamQBpsk(int slotNum, int slotLength,
            int bitsPerSlot, int headLength, SAListValue<float> bitsData)
        {
            // Build headString first.
            StringBuilder headI1 = new StringBuilder();
            StringBuilder headI2 = new StringBuilder();
            StringBuilder headQ = new StringBuilder();

            string strI1 = " I1: ";
            string strI2 = " I2: ";
            string strQ = "  Q: ";
            StringBuilder bitsStr = new StringBuilder("");

            if (bitsData == null || bitsData.Length < bitsPerSlot * slotLength)
            {
                return bitsStr.ToString();
            }

            for (int i = 0; i < slotLength; i++)
            {
                int slotIndex = (slotNum + i) % (NUM_OF_SLOTS_IN_FRAME);
                string slotNumStr = slotIndex.ToString() + "  ";
                if (slotNumStr.Length < 6)
                {
                    slotNumStr = slotNumStr.PadLeft(6);
                }

                string headStrI1 = slotNumStr + strI1;
                headStrI1 = headStrI1.PadLeft(headLength);
                string headStrI2 = strI2.PadLeft(headLength);
                string headStrQ = strQ.PadLeft(headLength);

                headI1.Remove(0, headI1.Length);
                headI2.Remove(0, headI2.Length);
                headQ.Remove(0, headQ.Length);
                headI1.Append(headStrI1);
                headI2.Append(headStrI2);
                headQ.Append(headStrQ);

                int slotStartBitIndex = bitsPerSlot * i;
                int bitsPerBlock = 0;
                int linesPerSlot = 0;
                // Groups of 3, so bitsPerSlot 30 gives 10 columns; a remainder of 1 or 2 values is
                // not printed.
                for (int j = 0; j < (bitsPerSlot / 3); j++)
                {
                    int tempI1Bit = (int)bitsData[slotStartBitIndex + 3 * j];
                    int tempI2Bit = (int)bitsData[slotStartBitIndex + 3 * j + 1];
                    int tempQBit = (int)bitsData[slotStartBitIndex + 3 * j + 2];
                    headI1.Append(BitToDigitString(tempI1Bit));
                    headI2.Append(BitToDigitString(tempI2Bit));
                    headQ.Append(BitToDigitString(tempQBit));
                    // Adding 4 per 3-value group against the 40 threshold closes a block after 10
                    // groups, the same 10 columns as the other layouts.
                    bitsPerBlock += 4;
                    if (bitsPerBlock >= NUM_OF_BITS_PER_BLOCK_16QAM)
                    {
                        linesPerSlot++;
                        if (linesPerSlot >= NUM_OF_BLOCKS_PER_LINE)
                        {
                            headI1.Append("\n");
                            headI2.Append("\n");
                            headQ.Append("\n");
                            bitsStr.Append(headI1.ToString()).Append(headI2.ToString()).Append(headQ.ToString());
                            headI1.Remove(0, headI1.Length);
                            headI2.Remove(0, headI2.Length);
                            headQ.Remove(0, headQ.Length);
                            headI1.Append(strI1.PadLeft(headLength));
                            headI2.Append(strI2.PadLeft(headLength));
                            headQ.Append(strQ.PadLeft(headLength));
                            linesPerSlot = 0;
                        }
                        else
                        {
                            headI1.Append(" ");
                            headI2.Append(" ");
                            headQ.Append(" ");
                        }
                        bitsPerBlock = 0;
                    }
                }
                // Flushes the slot's final line with all three rows in I1, I2, Q order.
                if (linesPerSlot < NUM_OF_BLOCKS_PER_LINE)
                {
                    headI1.Append("\n");
                    headI2.Append("\n");
                    headQ.Append("\n");
                    bitsStr.Append(headI1.ToString()).Append(headI2.ToString()).Append(headQ.ToString());
                }
            }
            return bitsStr.ToString();
        }

        /// <summary>
        /// Writes three rows: I, Q1 and Q2. Each group of 3 values is read in that order.
        /// </summary>
        private static string GenerateDemodBitsStringHpskIBpskQ4Pam(
            int slotNum, int slotLength,
            int bitsPerSlot, int headLength, SAListValue<float> bitsData)
        {
            // Build headString first.
            StringBuilder headI = new StringBuilder();
            StringBuilder headQ1 = new StringBuilder();
            StringBuilder headQ2 = new StringBuilder();

            // Two leading spaces give this label the width of " Q1: ", so all three rows start
            // their bits in the same column.
            string strI = "  I: ";
            string strQ1 = " Q1: ";
            string strQ2 = " Q2: ";
            StringBuilder bitsStr = new StringBuilder("");

            if (bitsData == null || bitsData.Length < bitsPerSlot * slotLength)
            {
                return bitsStr.ToString();
            }

            for (int i = 0; i < slotLength; i++)
            {
                int slotIndex = (slotNum + i) % (NUM_OF_SLOTS_IN_FRAME);
                string slotNumStr = slotIndex.ToString() + "  ";
                if (slotNumStr.Length < 6)
                {
                    slotNumStr = slotNumStr.PadLeft(6);
                }

                string headStrI = slotNumStr + strI;
                headStrI = headStrI.PadLeft(headLength);
                string headStrQ1 = strQ1.PadLeft(headLength);
                string headStrQ2 = strQ2.PadLeft(headLength);

                headI.Remove(0, headI.Length);
                headQ1.Remove(0, headQ1.Length);
                headQ2.Remove(0, headQ2.Length);
                headI.Append(headStrI);
                headQ1.Append(headStrQ1);
                headQ2.Append(headStrQ2);

                int slotStartBitIndex = bitsPerSlot * i;
                int bitsPerBlock = 0;
                int linesPerSlot = 0;
                // Groups of 3 in the order I, Q1, Q2; leftover values that do not fill a group are
                // skipped.
                for (int j = 0; j < (bitsPerSlot / 3); j++)
                {
                    int tempIBit = (int)bitsData[slotStartBitIndex + 3 * j];
                    int tempQ1Bit = (int)bitsData[slotStartBitIndex + 3 * j + 1];
                    int tempQ2Bit = (int)bitsData[slotStartBitIndex + 3 * j + 2];
                    headI.Append(BitToDigitString(tempIBit));
                    headQ1.Append(BitToDigitString(tempQ1Bit));
                    headQ2.Append(BitToDigitString(tempQ2Bit));
                    // As in the I4PamQBpsk layout, 4 per group against 40 closes a block after 10
                    // groups.
                    bitsPerBlock += 4;
                    if (bitsPerBlock >= NUM_OF_BITS_PER_BLOCK_16QAM)
                    {
                        linesPerSlot++;
                        if (linesPerSlot >= NUM_OF_BLOCKS_PER_LINE)
                        {
                            headI.Append("\n");
                            headQ1.Append("\n");
                            headQ2.Append("\n");
                            bitsStr.Append(headI.ToString()).Append(headQ1.ToString()).Append(headQ2.ToString());
                            headI.Remove(0, headI.Length);
                            headQ1.Remove(0, headQ1.Length);
                            headQ2.Remove(0, headQ2.Length);
                            headI.Append(strI.PadLeft(headLength));
                            headQ1.Append(strQ1.PadLeft(headLength));
                            headQ2.Append(strQ2.PadLeft(headLength));
                            linesPerSlot = 0;
                        }
                        else
                        {
                            headI.Append(" ");
                            headQ1.Append(" ");
                            headQ2.Append(" ");
                        }
                        bitsPerBlock = 0;
                    }
                }
                // Appends the slot's last line; the counter is always below 5 here, so every slot
                // contributes at least one line group.
                if (linesPerSlot < NUM_OF_BLOCKS_PER_LINE)
                {
                    headI.Append("\n");
                    headQ1.Append("\n");
                    headQ2.Append("\n");
                    bitsStr.Append(headI.ToString()).Append(headQ1.ToString()).Append(headQ2.ToString());
                }
            }
            return bitsStr.ToString();
        }
    }
}

/*
 * Builds a full set of LTE demodulation settings in data dictionaries, one for a downlink carrier
 * and one for an uplink carrier, runs UIHelper.PopulateRbAllocData for each into a new DemodLTE,
 * and checks that the settings arrive in the matching properties. The Fill helpers write one key
 * per name, built as prefix + name + suffix, as a scalar for auto users, as a per-user array for
 * manual users, or as per-user lists for allocations and slots. NewValue hands out a fresh value
 * from a counter on each call, so numeric settings all differ and an assertion can only pass if
 * the value was read from its own key. Get, At and ListAt read the expected values back out of the
 * same dictionaries.
 */
using System;
using Agilent.SA.Measurements.LteAdvEvm;
using Agilent.Vsa.LTE;
using Keysight.Ccl.Api.UI;
using Keysight.SA.Data;
using Xunit;

namespace GPSA.Tests
{
    public class LteAdvEvmTests
    {
        // Names shared by the manual (per-user array) and the auto (U1 scalar) keys.
        private static readonly string[] DlInts = { "RNTI", "UERSNScId", "NumLayers", "NumCodewords", "CodebookIdx" };
        /// <summary>
        /// With a prefix and suffix these names become keys such as DemodLTE_DL_U_UERSActive_Array
        /// for manual users or DemodLTE_Auto_DL_U1_UERSActive for the auto user.
        /// </summary>
        private static readonly string[] DlBools = { "UERSActive", "ModTypeCpl", "BoostCpl", "PerAntennaEPRECpl", "CW1_ModTypeCpl", "CW1_BoostCpl", "CW0_Enabled", "CW1_Enabled", "FrameIndexCpl" };
        private static readonly string[] DlDoubles = { "UERSBoost", "Boost", "PerAntennaEPRE", "CW1_Boost" };
        /// <summary>
        /// Uplink names carry their channel, PUSCH, PUCCH, PRACH or SRS, as a prefix inside the
        /// name, giving keys such as DemodLTE_UL_U_PUSCH_RbEnd_Array.
        /// </summary>
        private static readonly string[] UlInts =
        {
            "CellID", "RNTI", "SysFrameNo", "PUSCH_SyncSlot", "PUSCH_nDMRS1", "PUSCH_nDMRS2", "PUSCH_Delta_ss", "PUSCH_RbStart",
            "PUSCH_RbEnd", "PUSCH_DmrsGroup", "PUSCH_DmrsSeq", "PUSCH_DmrsAlpha", "PUSCH_FreqHopOffset", "PUSCH_FreqHopNsb",
            "PUSCH_CSFieldFromDCI", "PUSCH_PuschLayerIdx", "PUCCH_SyncSlot", "PUCCH_N_RB2", "PUCCH_N_CS1", "PUCCH_N1", "PUCCH_N2",
            "PUCCH_N3", "PUCCH_Delta_shift", "PUCCH_RbStart", "PUCCH_Alpha", "PUCCH_DmrsGroup", "PRACH_FirstRB", "PRACH_ConfigIdx",
            "PRACH_RootSeqIdx", "PRACH_CSConfig", "PRACH_PreambleID", "PRACH_SyncResource", "SRS_SyncSlot", "SRS_CyclicShift",
            "SRS_BWConfig", "SRS_BW", "SRS_SubcarOffset", "SRS_HoppingBW", "SRS_FreqDomainPos", "SRS_SubframeConfig",
            "SRS_ConfigIdx", "SRS_NraS1", "SRS_NraS6"
        };
        private static readonly string[] UlBools =
        {
            "GroupHop", "SeqHop", "PUSCH_Active", "PUSCH_AutoSync", "PUSCH_UseChParams", "PUSCH_RbStartCpl", "PUSCH_RbEndCpl",
            "PUSCH_ModTypeCpl", "PUSCH_BoostCpl", "PUSCH_DmrsGroupCpl", "PUSCH_DmrsSeqCpl", "PUSCH_DmrsAlphaCpl",
            "PUSCH_DmrsPowerCpl", "PUSCH_MirroringCpl", "PUSCH_UseCSFromDCI", "PUCCH_Active", "PUCCH_AutoSync",
            "PUCCH_UseChParams", "PUCCH_AutoDetectParams", "PUCCH_N1Cpl", "PUCCH_N3Cpl", "PUCCH_RbStartCpl",
            "PUCCH_PucchFormatCpl", "PUCCH_AlphaCpl", "PUCCH_OsCpl", "PUCCH_BoostCpl", "PUCCH_DmrsGroupCpl",
            "PUCCH_DmrsPowerCpl", "PRACH_Active", "SRS_Active", "SRS_AutoSync", "SRS_MaxUpPTS"
        };
        private static readonly string[] UlDoubles = { "PUSCH_Boost", "PUSCH_DmrsPower", "PUCCH_Boost", "PUCCH_DmrsPower", "PRACH_Boost", "SRS_Boost" };

        /// <summary>
        /// Counter behind NewValue; it starts at 1 and every value drawn advances it. xUnit builds
        /// a new test class object for each test, so each test starts again from 1.
        /// </summary>
        private int m_next = 1;

        [Fact]
        public void PopulateRbAllocDataCopiesCarrierUsersAllocationsAndAutoDetect()
        {
            // The top dictionary holds the link type and duplex mode, and under the first two
            // parameter-set names one dictionary per carrier; the carrier index passed below, 0 or
            // 1, matches that position.
            var data = new DataDictionary();
            var dl = new DataDictionary();
            var ul = new DataDictionary();
            data[LteAdvEvmNameStrings.LteAdvParamSet[0]] = dl;
            data[LteAdvEvmNameStrings.LteAdvParamSet[1]] = ul;
            Put(data, "DemodLTEDuplexMode", LteDuplexMode.TDD);
            foreach (DataDictionary cc in new[] { dl, ul })
            {
                // An empty suffix and zero users give scalar keys such as DemodLTEBW; ShowMapping
                // takes no prefix at all.
                Fill(cc, "DemodLTE", "", 0, typeof(LteBandwidthType), "BW");
                Fill(cc, "", "", 0, typeof(LteFrameNum), "ShowMapping");
                Fill(cc, "DemodLTE", "", 0, typeof(LteUlDlAllocationType), "UlDlAllocation");
                Fill(cc, "DemodLTE", "", 0, typeof(LteDwGPUpConfigType), "DwGPUpLengthConfig");
                Fill(cc, "DemodLTE", "", 0, typeof(LteCpLengthMode), "CpLengthMode");
                // Two-frame analysis is on only for the downlink carrier, so the two results
                // checked below tell the carriers apart.
                Put(cc, "DemodLTETwoFrameAnalysisEnabled", cc == dl);
                Put(cc, "DemodLTERbAutoDetectEnabled", true);
            }
            // Two antennas on the downlink and one on the uplink come back as TxPorts 2 and 1.
            Put(dl, "DemodLTENumTxAntenna", LteNumTxAntenna.Two);
            Put(ul, "DemodLTENumTxAntenna", LteNumTxAntenna.One);

            // Downlink carrier: two manual users with two and one allocations, one power-based
            // and one decode-based auto user.
            FillDownlinkUser(dl, "DemodLTE_DL_U_", "_Array", 2);
            // Include and FrameIndex per manual user are written apart from FillDownlinkUser's
            // names; the counts declare two manual users, the first with two allocations and the
            // second with one.
            Fill(dl, "DemodLTE_DL_U_", "_Array", 2, typeof(LteInclude), "Include");
            Fill(dl, "DemodLTE_DL_U_", "_Array", 2, typeof(LteFrameNum), "FrameIndex");
            Put(dl, "DemodLTE_DL_Count", 2);
            Put(dl, "DemodLTE_DL_U_Count_Array", new[] { 2, 1 });
            // dlAllocs gives the list length per user for each allocation key:
            // DemodLTE_DL_U_Alloc_RbStart_Array holds two values for user 0 and one for user 1.
            int[] dlAllocs = { 2, 1 };
            Fill(dl, "DemodLTE_DL_U_Alloc_", "_Array", dlAllocs, typeof(int), "RbStart", "RbEnd", "SlotStart", "SlotEnd");
            Fill(dl, "DemodLTE_DL_U_Alloc_", "_Array", dlAllocs, typeof(double), "Boost", "CW1_Boost", "PerAntennaEPRE");
            Fill(dl, "DemodLTE_DL_U_Alloc_", "_Array", dlAllocs, typeof(LteModFormatType), "ModType", "CW1_ModType");
            Fill(dl, "DemodLTE_DL_U_Alloc_", "_Array", dlAllocs, typeof(LteFrameNum), "FrameIndex");
            // The power-based auto user takes scalar keys with the DemodLTE_Auto_DL_U1_ prefix and
            // no suffix, and its name is set to text the assertion can recognise.
            FillDownlinkUser(dl, "DemodLTE_Auto_DL_U1_", "", 0);
            Put(dl, "DemodLTE_Auto_DL_U1_Name", "Auto QPSK");
            Put(dl, "QPSKInclude", LteInclude.Include);
            Put(dl, "DemodLTE_Auto_DL_Count", 1);
            // The decode-based auto user takes one-entry arrays under DemodLTE_Auto_DL_U_ keys.
            Fill(dl, "DemodLTE_Auto_DL_U_", "_Array", 1, typeof(LteInclude), "Include");
            Fill(dl, "DemodLTE_Auto_DL_U_", "_Array", 1, typeof(bool), "CW0_Enabled", "CW1_Enabled");
            Fill(dl, "DemodLTE_Auto_DL_U_", "_Array", 1, typeof(double), "Boost", "PerAntennaEPRE", "CW1_Boost");
            Put(dl, "DemodLTE_Auto_Decode_DL_Count", 1);
            // Decode mode and the power-level flags are checked below as RbAutoDetectMode,
            // AutoDetectPowerLevels and UsePerAntennaEPRE.
            Put(dl, "DemodLTERbAutoDetectMode", LteRbAutoDetectMode.Decode);
            Put(dl, "DemodLTEAutoDetectPowerLevels", true);
            Put(dl, "DemodLTEAutoDetectPowerLevelsInPowerMode", false);
            Put(dl, "DemodLTEUsePerAntennaEPRE", true);

            // Uplink carrier: one manual user with two PUSCH allocations and three PUCCH slots,
            // PRACH and SRS; the one auto user.
            FillUplinkUser(ul, "DemodLTE_UL_U_", "_Array", 1);
            // Include settings for each uplink channel and its DMRS, as one-entry arrays for the
            // single manual user.
            Fill(ul, "DemodLTE_UL_U_", "_Array", 1, typeof(LteInclude),
                "PUSCH_Include", "PUSCH_IncludeDmrs", "PUCCH_Include", "PUCCH_IncludeDmrs", "PRACH_Include", "SRS_Include");
            Fill(ul, "DemodLTE_UL_U_", "_Array", 1, typeof(LteModFormatType), "PUSCH_ModType");
            Fill(ul, "DemodLTE_UL_U_", "_Array", 1, typeof(LtePuschMirroring), "PUSCH_Mirroring");
            Put(ul, "DemodLTE_UL_Count", 1);
            // Two PUSCH allocations and three PUCCH slot entries; pusch and pucch repeat these
            // counts as list lengths for the slot keys.
            Put(ul, "DemodLTE_UL_U_PUSCH_Count_Array", new[] { 2 });
            Put(ul, "DemodLTE_UL_U_PUCCH_Count_Array", new[] { 3 });
            int[] pusch = { 2 }, pucch = { 3 };
            Fill(ul, "DemodLTE_UL_U_Slot_PUSCH_", "_Array", pusch, typeof(int), "RbStart", "RbEnd", "SlotStart", "DmrsGroup", "DmrsSeq", "DmrsAlpha");
            Fill(ul, "DemodLTE_UL_U_Slot_PUSCH_", "_Array", pusch, typeof(double), "Boost", "DmrsPower");
            Fill(ul, "DemodLTE_UL_U_Slot_PUSCH_", "_Array", pusch, typeof(LteModFormatType), "ModType");
            Fill(ul, "DemodLTE_UL_U_Slot_PUSCH_", "_Array", pusch, typeof(LtePuschMirroring), "Mirroring");
            // Each of the three PUCCH entries gets its own RbStart, SlotStart and other values, so
            // the allocation checks below show which entry each allocation took.
            Fill(ul, "DemodLTE_UL_U_Slot_PUCCH_", "_Array", pucch, typeof(int), "RbStart", "SlotStart", "Alpha", "DmrsGroup", "N1", "N3");
            Fill(ul, "DemodLTE_UL_U_Slot_PUCCH_", "_Array", pucch, typeof(double), "Boost", "DmrsPower");
            Fill(ul, "DemodLTE_UL_U_Slot_PUCCH_", "_Array", pucch, typeof(LtePucchFormatType), "PucchFormat");
            Fill(ul, "DemodLTE_UL_U_Slot_PUCCH_", "_Array", pucch, typeof(LteOsIndexType), "Os");
            // The auto uplink user is scalar keys under DemodLTE_Auto_UL_U1_, and the channel
            // include settings for auto detection are scalar keys with no prefix.
            FillUplinkUser(ul, "DemodLTE_Auto_UL_U1_", "", 0);
            Fill(ul, "", "", 0, typeof(LteInclude),
                "PuschAutoInclude", "PuschDmrsAutoInclude", "PucchAutoInclude", "PucchDmrsAutoInclude", "PrachAutoInclude", "SrsAutoInclude");
            Put(ul, "DemodLTEAutoDetectULPowerLevels", true);

            var helper = new UIHelper();
            var dlDemod = new DemodLTE();
            // Link type lives in the top dictionary and is set before each call, so each DemodLTE
            // is populated as the carrier it is asserted to be; the uplink uses (LteLinkType)1.
            Put(data, "DemodLTELinkType", LteLinkType.Downlink);
            // Each call gets a fresh DemodLTE and user mapping; carrier index 0 reads dl and 1
            // reads ul.
            helper.PopulateRbAllocData(dlDemod, 0, data, new LteCevmUserMapping());
            var ulDemod = new DemodLTE();
            Put(data, "DemodLTELinkType", (LteLinkType)1);
            helper.PopulateRbAllocData(ulDemod, 1, data, new LteCevmUserMapping());

            // Carrier settings; the TDD frame settings are written for TDD.
            Assert.Equal(LteLinkType.Downlink, dlDemod.Direction);
            Assert.Equal((LteLinkType)1, ulDemod.Direction);
            Assert.Equal(2, dlDemod.TxPorts);
            Assert.Equal(1, ulDemod.TxPorts);
            // TDD was put only in the top dictionary, yet must reach the carrier's DuplexMode.
            Assert.Equal(LteDuplexMode.TDD, dlDemod.DuplexMode);
            Assert.Equal(Get<LteBandwidthType>(dl, "DemodLTEBW"), dlDemod.Bandwidth);
            Assert.Equal(Get<LteBandwidthType>(ul, "DemodLTEBW"), ulDemod.Bandwidth);
            // The uplink frame index to show comes from the unprefixed ShowMapping key.
            Assert.Equal(Get<LteFrameNum>(ul, "ShowMapping"), ulDemod.ShowFrameIndex);
            Assert.True(dlDemod.TwoFrameAnalysis);
            Assert.False(ulDemod.TwoFrameAnalysis);
            Assert.Equal(Get<LteUlDlAllocationType>(dl, "DemodLTEUlDlAllocation"), dlDemod.UlDlAllocation);
            Assert.Equal(Get<LteDwGPUpConfigType>(dl, "DemodLTEDwGPUpLengthConfig"), dlDemod.DwGPUpConfig);
            Assert.Equal(Get<LteCpLengthMode>(ul, "DemodLTECpLengthMode"), ulDemod.CpLengthMode);

            // Downlink: the two manual users and their allocations.
            Assert.Equal(2, dlDemod.ManualDownlinkUsers.Count);
            // Manual users are named User01, User02 and allocations Alloc01, Alloc02 by position;
            // every other field must equal its own key's entry for user u.
            for (int u = 0; u < 2; u++)
            {
                _LteDownlinkUser user = dlDemod.ManualDownlinkUsers[u];
                Assert.Equal("User0" + (u + 1), user.Name);
                // Include is a bool on the user, true only where the array holds
                // LteInclude.Include, which NewValue gives for even counter values.
                Assert.Equal(At<LteInclude>(dl, "DemodLTE_DL_U_Include_Array", u) == LteInclude.Include, user.Include);
                Assert.Equal(At<int>(dl, "DemodLTE_DL_U_RNTI_Array", u), user.RNTI);
                // The stored value is an int, so UERSNScId is compared as one.
                Assert.Equal(At<int>(dl, "DemodLTE_DL_U_UERSNScId_Array", u), (int)user.UERSNScId);
                Assert.Equal(At<LteModFormatType>(dl, "DemodLTE_DL_U_ModType_Array", u), user.ModType);
                Assert.Equal(At<double>(dl, "DemodLTE_DL_U_Boost_Array", u), user.PowerBoost);
                Assert.Equal(At<double>(dl, "DemodLTE_DL_U_CW1_Boost_Array", u), user.CW1PowerBoost);
                Assert.Equal(At<bool>(dl, "DemodLTE_DL_U_CW1_Enabled_Array", u), user.CW1Enable);
                Assert.Equal(At<LteFrameNum>(dl, "DemodLTE_DL_U_FrameIndex_Array", u), user.FrameIndex);
                // User 0 must have two allocations and user 1 one, as dlAllocs says; allocation a
                // reads element a of that user's list.
                Assert.Equal(dlAllocs[u], user.Allocations.Count);
                for (int a = 0; a < dlAllocs[u]; a++)
                {
                    _LteAllocation alloc = user.Allocations[a];
                    Assert.Equal("Alloc0" + (a + 1), alloc.Name);
                    Assert.Equal(ListAt<int>(dl, "DemodLTE_DL_U_Alloc_RbStart_Array", u, a), alloc.RBStart);
                    Assert.Equal(ListAt<int>(dl, "DemodLTE_DL_U_Alloc_RbEnd_Array", u, a), alloc.RBEnd);
                    Assert.Equal(ListAt<int>(dl, "DemodLTE_DL_U_Alloc_SlotStart_Array", u, a), alloc.SlotStart);
                    Assert.Equal(ListAt<int>(dl, "DemodLTE_DL_U_Alloc_SlotEnd_Array", u, a), alloc.SlotEnd);
                    Assert.Equal(ListAt<LteModFormatType>(dl, "DemodLTE_DL_U_Alloc_ModType_Array", u, a), alloc.ModType);
                    Assert.Equal(ListAt<LteModFormatType>(dl, "DemodLTE_DL_U_Alloc_CW1_ModType_Array", u, a), alloc.CW1ModType);
                    Assert.Equal(ListAt<double>(dl, "DemodLTE_DL_U_Alloc_Boost_Array", u, a), alloc.PowerBoost);
                    Assert.Equal(ListAt<double>(dl, "DemodLTE_DL_U_Alloc_CW1_Boost_Array", u, a), alloc.CW1PowerBoost);
                    Assert.Equal(ListAt<double>(dl, "DemodLTE_DL_U_Alloc_PerAntennaEPRE_Array", u, a), alloc.PerAntennaEPRE);
                    Assert.Equal(ListAt<LteFrameNum>(dl, "DemodLTE_DL_U_Alloc_FrameIndex_Array", u, a), alloc.FrameIndex);
                }
            }

            // Downlink auto detection: the power-based and decode-based users and the flags.
            _LteDownlinkUser auto = Assert.Single(dlDemod.PowerBasedAutoDownlinkUsers);
            // The name comes from DemodLTE_Auto_DL_U1_Name, and Include is expected true, with
            // QPSKInclude set to Include.
            Assert.Equal("Auto QPSK", auto.Name);
            Assert.True(auto.Include);
            Assert.Equal(Get<LteModFormatType>(dl, "DemodLTE_Auto_DL_U1_ModType"), auto.ModType);
            Assert.Equal(Get<double>(dl, "DemodLTE_Auto_DL_U1_Boost"), auto.PowerBoost);
            Assert.Equal(Get<double>(dl, "DemodLTE_Auto_DL_U1_UERSBoost"), auto.UERSPowerBoost);
            Assert.Equal(Get<int>(dl, "DemodLTE_Auto_DL_U1_CodebookIdx"), auto.CodeBookIdx);
            // The decode-based user's fields come from entry 0 of the DemodLTE_Auto_DL_U_ arrays.
            _LteDownlinkUser decoded = Assert.Single(dlDemod.DecodeBasedAutoDownlinkUsers);
            Assert.Equal(At<LteInclude>(dl, "DemodLTE_Auto_DL_U_Include_Array", 0) == LteInclude.Include, decoded.Include);
            Assert.Equal(At<double>(dl, "DemodLTE_Auto_DL_U_PerAntennaEPRE_Array", 0), decoded.PerAntennaEPRE);
            Assert.Equal(At<double>(dl, "DemodLTE_Auto_DL_U_CW1_Boost_Array", 0), decoded.CW1PowerBoost);
            Assert.True(dlDemod.RbAutoDetect);
            Assert.Equal(LteRbAutoDetectMode.Decode, dlDemod.RbAutoDetectMode);
            Assert.True(dlDemod.AutoDetectPowerLevels);
            Assert.True(dlDemod.UsePerAntennaEPRE);
            // The downlink carrier fills no uplink user lists, and the uplink carrier below fills
            // no downlink ones.
            Assert.Empty(dlDemod.ManualUplinkUsers);
            Assert.Empty(dlDemod.AutoUplinkUsers);

            // Uplink: the manual user with PUSCH, PUCCH, PRACH and SRS.
            _LteUplinkUser ulUser = Assert.Single(ulDemod.ManualUplinkUsers);
            // The single manual uplink user reads every channel's fields from index 0 of the
            // DemodLTE_UL_U_ arrays.
            Assert.Equal("User01", ulUser.Name);
            Assert.Equal(At<int>(ul, "DemodLTE_UL_U_CellID_Array", 0), ulUser.CellID);
            Assert.Equal(At<int>(ul, "DemodLTE_UL_U_SysFrameNo_Array", 0), ulUser.SysFrameNo);
            Assert.Equal(At<LteInclude>(ul, "DemodLTE_UL_U_PUCCH_IncludeDmrs_Array", 0) == LteInclude.Include, ulUser.IncludePucchDmrs);
            Assert.Equal(At<LteInclude>(ul, "DemodLTE_UL_U_PUSCH_Include_Array", 0) == LteInclude.Include, ulUser.PUSCH.Include);
            Assert.Equal(At<int>(ul, "DemodLTE_UL_U_PUSCH_RbEnd_Array", 0), ulUser.PUSCH.RBEnd);
            Assert.Equal(At<LteModFormatType>(ul, "DemodLTE_UL_U_PUSCH_ModType_Array", 0), ulUser.PUSCH.ModType);
            Assert.Equal(At<double>(ul, "DemodLTE_UL_U_PUSCH_Boost_Array", 0), ulUser.PUSCH.PowerBoost);
            Assert.Equal(At<double>(ul, "DemodLTE_UL_U_PUSCH_DmrsPower_Array", 0), ulUser.PUSCH.DmrsPowerBoost);
            Assert.Equal(At<int>(ul, "DemodLTE_UL_U_PUSCH_PuschLayerIdx_Array", 0), ulUser.PUSCH.LayerIdx);
            // One PUSCH allocation per element of the user's PUSCH slot lists; DmrsAlpha lands in
            // DmrsCyclicShift.
            Assert.Equal(2, ulUser.PUSCH.Allocations.Count);
            for (int a = 0; a < 2; a++)
            {
                _LteAllocation alloc = ulUser.PUSCH.Allocations[a];
                Assert.Equal(ListAt<int>(ul, "DemodLTE_UL_U_Slot_PUSCH_RbStart_Array", 0, a), alloc.RBStart);
                Assert.Equal(ListAt<int>(ul, "DemodLTE_UL_U_Slot_PUSCH_RbEnd_Array", 0, a), alloc.RBEnd);
                Assert.Equal(ListAt<int>(ul, "DemodLTE_UL_U_Slot_PUSCH_SlotStart_Array", 0, a), alloc.SlotStart);
                Assert.Equal(ListAt<LteModFormatType>(ul, "DemodLTE_UL_U_Slot_PUSCH_ModType_Array", 0, a), alloc.ModType);
                Assert.Equal(ListAt<double>(ul, "DemodLTE_UL_U_Slot_PUSCH_Boost_Array", 0, a), alloc.PowerBoost);
                Assert.Equal(ListAt<int>(ul, "DemodLTE_UL_U_Slot_PUSCH_DmrsGroup_Array", 0, a), alloc.DmrsGroup);
                Assert.Equal(ListAt<int>(ul, "DemodLTE_UL_U_Slot_PUSCH_DmrsSeq_Array", 0, a), alloc.DmrsSeq);
                Assert.Equal(ListAt<int>(ul, "DemodLTE_UL_U_Slot_PUSCH_DmrsAlpha_Array", 0, a), alloc.DmrsCyclicShift);
                Assert.Equal(ListAt<double>(ul, "DemodLTE_UL_U_Slot_PUSCH_DmrsPower_Array", 0, a), alloc.DmrsPowerBoost);
                Assert.Equal(ListAt<LtePuschMirroring>(ul, "DemodLTE_UL_U_Slot_PUSCH_Mirroring_Array", 0, a), alloc.Mirroring);
            }

            // PUCCH power boost and DMRS power come from their own keys.
            _LtePUCCH ulPucch = ulUser.PUCCH;
            // Drawn from distinct counter values, the PUCCH boost and DMRS power differ from the
            // PUSCH ones, so these checks fail if PUSCH values were read instead.
            Assert.Equal(At<double>(ul, "DemodLTE_UL_U_PUCCH_Boost_Array", 0), ulPucch.PowerBoost);
            // Couple flags are bools with only two values, so they can only catch a value read
            // with the wrong truth.
            Assert.Equal(At<bool>(ul, "DemodLTE_UL_U_PUCCH_BoostCpl_Array", 0), ulPucch.PowerBoostCouple);
            Assert.Equal(At<double>(ul, "DemodLTE_UL_U_PUCCH_DmrsPower_Array", 0), ulPucch.DmrsPowerBoost);
            Assert.Equal(At<bool>(ul, "DemodLTE_UL_U_PUCCH_DmrsPowerCpl_Array", 0), ulPucch.DmrsPowerBoostCouple);
            Assert.Equal(At<int>(ul, "DemodLTE_UL_U_PUCCH_N3_Array", 0), ulPucch.N3);
            // Three slot entries fill two subframes of two slots: the third entry fills both slots
            // of the second subframe.
            int[] slotEntry = { 0, 1, 2, 2 };
            // Allocation a takes entry slotEntry[a]: allocations 0 and 1 take entries 0 and 1,
            // while allocations 2 and 3 both repeat entry 2.
            Assert.Equal(4, ulPucch.Allocations.Count);
            for (int a = 0; a < 4; a++)
            {
                _LteAllocation alloc = ulPucch.Allocations[a];
                int e = slotEntry[a];
                Assert.Equal(ListAt<int>(ul, "DemodLTE_UL_U_Slot_PUCCH_RbStart_Array", 0, e), alloc.RBStart);
                Assert.Equal(ListAt<int>(ul, "DemodLTE_UL_U_Slot_PUCCH_SlotStart_Array", 0, e), alloc.SlotStart);
                Assert.Equal(ListAt<LtePucchFormatType>(ul, "DemodLTE_UL_U_Slot_PUCCH_PucchFormat_Array", 0, e), alloc.Format);
                // The entry's Alpha lands in CyclicShift and its Os in OS.
                Assert.Equal(ListAt<int>(ul, "DemodLTE_UL_U_Slot_PUCCH_Alpha_Array", 0, e), alloc.CyclicShift);
                Assert.Equal(ListAt<LteOsIndexType>(ul, "DemodLTE_UL_U_Slot_PUCCH_Os_Array", 0, e), alloc.OS);
                Assert.Equal(ListAt<double>(ul, "DemodLTE_UL_U_Slot_PUCCH_Boost_Array", 0, e), alloc.PowerBoost);
                Assert.Equal(ListAt<int>(ul, "DemodLTE_UL_U_Slot_PUCCH_DmrsGroup_Array", 0, e), alloc.DmrsGroup);
                Assert.Equal(ListAt<double>(ul, "DemodLTE_UL_U_Slot_PUCCH_DmrsPower_Array", 0, e), alloc.DmrsPowerBoost);
                Assert.Equal(ListAt<int>(ul, "DemodLTE_UL_U_Slot_PUCCH_N1_Array", 0, e), alloc.N1);
                Assert.Equal(ListAt<int>(ul, "DemodLTE_UL_U_Slot_PUCCH_N3_Array", 0, e), alloc.N3);
            }
            Assert.Equal(At<LteInclude>(ul, "DemodLTE_UL_U_PRACH_Include_Array", 0) == LteInclude.Include, ulUser.PRACH.Include);
            // PRACH RootSeqIdx lands in LRSIndex, and below SRS FreqDomainPos lands in NRrc.
            Assert.Equal(At<int>(ul, "DemodLTE_UL_U_PRACH_RootSeqIdx_Array", 0), ulUser.PRACH.LRSIndex);
            Assert.Equal(At<double>(ul, "DemodLTE_UL_U_PRACH_Boost_Array", 0), ulUser.PRACH.PowerBoost);
            Assert.Equal(At<int>(ul, "DemodLTE_UL_U_SRS_FreqDomainPos_Array", 0), ulUser.SRS.NRrc);
            Assert.Equal(At<double>(ul, "DemodLTE_UL_U_SRS_Boost_Array", 0), ulUser.SRS.PowerBoost);
            // MaxUpPTS is a bool in the dictionary and an enum on the user: true gives Enable,
            // false Disable.
            Assert.Equal(At<bool>(ul, "DemodLTE_UL_U_SRS_MaxUpPTS_Array", 0) ? LteSRSMaxUpPTSEnable.Enable : LteSRSMaxUpPTSEnable.Disable, ulUser.SRS.MaxUpPTS);

            // Uplink auto detection: the one auto user and the flags.
            _LteUplinkUser ulAuto = Assert.Single(ulDemod.AutoUplinkUsers);
            // Auto uplink fields come from the scalar DemodLTE_Auto_UL_U1_ keys, and PUSCH Include
            // from the unprefixed PuschAutoInclude.
            Assert.Equal(Get<int>(ul, "DemodLTE_Auto_UL_U1_RNTI"), ulAuto.RNTI);
            Assert.Equal(Get<LteInclude>(ul, "PuschAutoInclude") == LteInclude.Include, ulAuto.PUSCH.Include);
            Assert.Equal(Get<int>(ul, "DemodLTE_Auto_UL_U1_PUSCH_RbStart"), ulAuto.PUSCH.RBStart);
            Assert.Equal(Get<double>(ul, "DemodLTE_Auto_UL_U1_PUCCH_Boost"), ulAuto.PUCCH.PowerBoost);
            Assert.Equal(Get<double>(ul, "DemodLTE_Auto_UL_U1_PUCCH_DmrsPower"), ulAuto.PUCCH.DmrsPowerBoost);
            Assert.Equal(Get<bool>(ul, "DemodLTE_Auto_UL_U1_PUCCH_AutoDetectParams"), ulAuto.PUCCH.AutoDetectPUCCHParams);
            Assert.Equal(Get<int>(ul, "DemodLTE_Auto_UL_U1_PRACH_PreambleID"), ulAuto.PRACH.PreambleID);
            Assert.Equal(Get<int>(ul, "DemodLTE_Auto_UL_U1_SRS_ConfigIdx"), ulAuto.SRS.ConfigIndex);
            // Slot entries are written only for the manual user, and the auto user's PUCCH must
            // hold no allocations.
            Assert.Empty(ulAuto.PUCCH.Allocations);
            Assert.True(ulDemod.RbAutoDetect);
            Assert.True(ulDemod.AutoDetectULPowerLevels);
            Assert.Empty(ulDemod.ManualDownlinkUsers);
        }

        /// <summary>
        /// Writes every downlink user setting named by the Dl arrays and the enum names listed
        /// here; users = 0 gives the auto user's scalar keys, users &gt; 0 per-user arrays.
        /// </summary>
        private void FillDownlinkUser(DataDictionary cc, string prefix, string suffix, int users)
        {
            Fill(cc, prefix, suffix, users, typeof(int), DlInts);
            Fill(cc, prefix, suffix, users, typeof(bool), DlBools);
            Fill(cc, prefix, suffix, users, typeof(double), DlDoubles);
            Fill(cc, prefix, suffix, users, typeof(LteInclude), "UERSInclude");
            Fill(cc, prefix, suffix, users, typeof(LteUERSTxPortNo), "UERSTxPortNo");
            Fill(cc, prefix, suffix, users, typeof(LtePrecodingType), "Precoding");
            Fill(cc, prefix, suffix, users, typeof(LteCDDType), "CDD");
            Fill(cc, prefix, suffix, users, typeof(LteModFormatType), "ModType", "CW1_ModType");
        }

        /// <summary>
        /// Writes every uplink user setting the same way, from the Ul arrays and the uplink enum
        /// names.
        /// </summary>
        private void FillUplinkUser(DataDictionary cc, string prefix, string suffix, int users)
        {
            Fill(cc, prefix, suffix, users, typeof(int), UlInts);
            Fill(cc, prefix, suffix, users, typeof(bool), UlBools);
            Fill(cc, prefix, suffix, users, typeof(double), UlDoubles);
            Fill(cc, prefix, suffix, users, typeof(LteFreqHoppingType), "PUSCH_FreqHopping");
            Fill(cc, prefix, suffix, users, typeof(LteOCC), "PUSCH_OCC");
            Fill(cc, prefix, suffix, users, typeof(LtePucchFormatType), "PUCCH_PucchFormat");
            Fill(cc, prefix, suffix, users, typeof(LteOsIndexType), "PUCCH_Os");
            Fill(cc, prefix, suffix, users, typeof(LtePrachCyclicShiftSetType), "PRACH_CSSet");
        }

        // A new value of a type on every call, so that no two settings hold the same number.
        private object NewValue(Type type)
        {
            // Ints are the counter itself and doubles the counter plus 0.25, which is exact in
            // binary, so equality holds: the seventh call gives 7 or 7.25. Bools and LteInclude
            // follow the counter's parity and so repeat; other enums take the counter as their
            // underlying number, whether or not a member carries it.
            int n = m_next++;
            if (type == typeof(int)) return n;
            if (type == typeof(bool)) return n % 2 == 0;
            if (type == typeof(double)) return n + 0.25;
            if (type == typeof(LteInclude)) return n % 2 == 0 ? LteInclude.Include : LteInclude.NoInclude;
            return Enum.ToObject(type, n);
        }

        // Puts prefix + name + suffix for each name: a scalar for users = 0, else an array with a
        // value per user.
        private void Fill(DataDictionary cc, string prefix, string suffix, int users, Type type, params string[] names)
        {
            foreach (string name in names)
            {
                if (users == 0)
                {
                    // With users = 0 each name gets one scalar: Fill(cc, "DemodLTE", "", 0, ...)
                    // with BW puts DemodLTEBW.
                    Put(cc, prefix + name + suffix, NewValue(type));
                    continue;
                }
                // Enum values go into an object array because Put's default branch casts to
                // object[] to build an EnumParameterArray, and an array typed as the enum cannot
                // be cast that way; ints, bools and doubles get typed arrays that match Put's
                // int[], bool[] and double[] cases.
                Array values = type.IsEnum ? new object[users] : Array.CreateInstance(type, users);
                for (int u = 0; u < users; u++)
                {
                    // Each user draws its own value, so users of the same numeric key differ.
                    values.SetValue(NewValue(type), u);
                }
                Put(cc, prefix + name + suffix, values);
            }
        }

        // Puts list arrays: for each user a list of counts[user] values.
        private void Fill(DataDictionary cc, string prefix, string suffix, int[] counts, Type type, params string[] names)
        {
            foreach (string name in names)
            {
                // One ListValue per user: with counts {2, 1} user 0's list holds two values and
                // user 1's one; these lists are typed arrays, enums included.
                var lists = new ListValue[counts.Length];
                for (int u = 0; u < counts.Length; u++)
                {
                    Array values = Array.CreateInstance(type, counts[u]);
                    for (int i = 0; i < counts[u]; i++)
                    {
                        values.SetValue(NewValue(type), i);
                    }
                    lists[u] = new ListValue(values);
                }
                Put(cc, prefix + name + suffix, lists);
            }
        }

        /// <summary>
        /// Chooses the parameter class from the value's runtime type: scalars by type with double
        /// as a relative amplitude, any boxed enum as an enum parameter, int, bool, double and
        /// ListValue arrays by element type, and anything else as an enum array after a cast to
        /// object[]. Array classes also take the key and length when built.
        /// </summary>
        private static void Put(DataDictionary d, string key, object value)
        {
            IDataObject item;
            switch (value)
            {
                case int _: item = new IntParameter(); break;
                case bool _: item = new BooleanParameter(); break;
                case double _: item = new RelativeAmplitudeParameter(); break;
                case string _: item = new StringParameter(); break;
                case Enum _: item = new EnumParameter(); break;
                case int[] a: item = new IntParameterArray(key, a.Length); break;
                case bool[] a: item = new BooleanParameterArray(key, a.Length); break;
                case double[] a: item = new RelativeAmplitudeParameterArray(key, a.Length); break;
                case ListValue[] a: item = new ListParameterArray(key, a.Length); break;
                default: item = new EnumParameterArray(key, ((object[])value).Length, null); break;
            }
            // The key is set on every item here, so the scalar parameters, built without one, get
            // it before the item is added.
            item.Key = key;
            item.Value = value;
            d.Add(item);
        }

        private static T Get<T>(IDataDictionary d, string key)
        {
            // Reads a scalar key's value and unboxes it to T, so T has to match what Fill stored.
            return (T)((IDataObject)d[key]).Value;
        }

        private static T At<T>(IDataDictionary d, string key, int user)
        {
            // Indexes the per-user array by user and unboxes that entry's value.
            return (T)((IDataObject)((IParameterArray)d[key])[user]).Value;
        }

        private static T ListAt<T>(IDataDictionary d, string key, int user, int index)
        {
            // Takes the user's list from the list array, then its element at index.
            return (T)((IListParameterArray)d[key])[user].Value[index];
        }
    }
}

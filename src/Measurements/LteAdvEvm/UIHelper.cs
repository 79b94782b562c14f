/*
 * Loads one carrier's LTE settings from the measurement's parameter dictionaries into a DemodLTE
 * object. PopulateRbAllocData is the entry point: it picks the carrier dictionary, copies
 * link-wide settings, fills the manual user list for the link direction, then rebuilds that
 * direction's auto-detection user lists. Each manual copy first refreshes cached parameter-array
 * fields from the carrier dictionary, then walks users by index, reading per-user values at that
 * index and allocations from per-user lists. Those cached fields are instance state shared by the
 * refresh and copy methods, so the refresh must run first. Static helpers build indexed name
 * tables and convert include flags.
 */
using System;
using Agilent.SA.InstInterfaces;
using Agilent.SA.GpsaTypes;
using Agilent.SA.GpsaEngine;
using Agilent.SA.Types;
using Keysight.SA.Data;
using Agilent.SA.Application.ResourceCatalog;
using Agilent.SA.Measurements.Lte;
using Keysight.Ccl.Api.UI;
using Agilent.Vsa.LTE;


namespace Agilent.SA.Measurements.LteAdvEvm
{
    /// <summary>
    /// The only state an instance keeps is the allocation-name table and references into the last
    /// carrier dictionary it read. One instance can serve several carriers in turn, because every
    /// manual copy pass fetches those references again before using them.
    /// </summary>
    public class UIHelper
    {
        /// <summary>
        /// Display names for manual users, "User01" through "User50", shared by every instance.
        /// Both manual copy methods take names from this table by user position. A user count above
        /// 50 would index past its end and throw IndexOutOfRangeException.
        /// </summary>
        private static readonly string[] UserNames = GetIndexedNameArray("User", 50, false, "00");
        /// <summary>
        /// Allocation names "Alloc01" through "Alloc250", indexed by allocation position when
        /// downlink allocations are built. The "00" format only pads to at least two digits, so
        /// entries from the hundredth on are "Alloc100" to "Alloc250" and are never cut short. A
        /// downlink user with more than 250 allocations would index past the end.
        /// </summary>
        string[] m_allocNames;
        public UIHelper()
        {
            // The 250 names are built once per instance in the constructor and reused by every
            // downlink copy pass.
            m_allocNames = GetIndexedNameArray("Alloc", 250, false, "00");
        }

        #region DL Members
        /// <summary>
        /// Downlink user count parameter, refreshed together with the arrays below. The downlink
        /// copy reads the count straight from the dictionary, so the two always come from the same
        /// carrier dictionary.
        /// </summary>
        IIntParameter m_dlUserCount;
        /// <summary>
        /// Per-user downlink arrays. Element i of each array belongs to manual downlink user i, so
        /// each array must hold at least as many elements as the downlink user count when
        /// CopyDownlinkParametersToUI runs.
        /// </summary>
        IEnumParameterArray m_dlUserIncludeArray;
        IIntParameterArray m_dlUserRntiArray;
        IBooleanParameterArray m_dlUserUERSActiveArray;
        IEnumParameterArray m_dlUserUERSIncludeArray;
        IRelativeAmplitudeParameterArray m_dlUserUERSPowerBoostArray;
        IEnumParameterArray m_dlUserUERSTxPortNumberArray;
        IIntParameterArray m_dlUserUERSNScIdArray;
        IEnumParameterArray m_dlUserPrecodingTypeArray;
        IIntParameterArray m_dlUserNumLayersArray;
        IIntParameterArray m_dlUserNumCodeWordsArray;
        IEnumParameterArray m_dlUserCDDArray;
        IIntParameterArray m_dlUserCodeBookIndexArray;
        IEnumParameterArray m_dlUserModTypeArray;
        /// <summary>
        /// A boolean array whose name adds Couple to that of a value array carries a per-user flag.
        /// The flag is copied into the matching Couple property of the demod user. This class only
        /// moves the flag and never evaluates it.
        /// </summary>
        IBooleanParameterArray m_dlUserModTypeCoupleArray;
        IRelativeAmplitudeParameterArray m_dlUserPowerBoostArray;
        IBooleanParameterArray m_dlUserPowerBoostCoupleArray;
        IRelativeAmplitudeParameterArray m_dlUserEpreArray;
        IBooleanParameterArray m_dlUserEpreCoupleArray;
        IEnumParameterArray m_dlUserCW1ModTypeArray;
        IBooleanParameterArray m_dlUserCW1ModTypeCoupleArray;
        IRelativeAmplitudeParameterArray m_dlUserCW1PowerBoostArray;
        IBooleanParameterArray m_dlUserCW1PowerBoostCoupleArray;
        IBooleanParameterArray m_dlUserCW0EnabledArray;
        IBooleanParameterArray m_dlUserCW1EnabledArray;
        IEnumParameterArray m_dlUserFrameIndexArray;
        IBooleanParameterArray m_dlUserFrameIndexCoupleArray;
        /// <summary>
        /// Allocation count per downlink user. Entry i sets how many items the copy loop reads from
        /// each allocation list array for user i.
        /// </summary>
        IIntParameterArray m_dlAllocCountArray;
        /// <summary>
        /// Each list array holds one list per user. Value[k] of user i's list is the setting for
        /// allocation k, so every list must hold at least as many items as that user's allocation
        /// count.
        /// </summary>
        IListParameterArray m_dlAllocRbStart;
        IListParameterArray m_dlAllocRbEnd;
        IListParameterArray m_dlAllocSlotStart;
        IListParameterArray m_dlAllocSlotEnd;
        IListParameterArray m_dlAllocModType;
        IListParameterArray m_dlAllocCW1ModType;
        IListParameterArray m_dlAllocPowerBoost;
        IListParameterArray m_dlAllocCW1PowerBoost;
        IListParameterArray m_dlAllocEpre;
        IListParameterArray m_dlAllocFrameIndex;
        #endregion
        LteUserConfig m_dlUserConfig;
        LteUserConfig m_ulUserConfig;
        #region UL Members
        IEnumParameterArray[] m_ulUserIncludeArrays;
        /// <summary>
        /// Uplink counterparts of the downlink references, filled by UpdateLocalReferenceForUplink.
        /// The same indexing rule holds: element i of every per-user array belongs to manual uplink
        /// user i.
        /// </summary>
        IIntParameter m_ulUserCount;
        IIntParameterArray m_ulUserCellIdArray;
        IIntParameterArray m_ulUserRntiArray;
        IIntParameterArray m_ulUserSysFrameNoArray;
        IBooleanParameterArray m_ulUserGroupHoppingArray;
        IBooleanParameterArray m_ulUserSeqHoppingArray;
        /// <summary>
        /// Include flags per channel and per reference signal. Each one goes through IncludeToBool
        /// when copied, so only the Include value counts as included.
        /// </summary>
        IEnumParameterArray m_ulUserPuschIncludeArray;
        IEnumParameterArray m_ulUserPuschDmrsIncludeArray;
        IEnumParameterArray m_ulUserPucchIncludeArray;
        IEnumParameterArray m_ulUserPucchDmrsIncludeArray;
        IEnumParameterArray m_ulUserPrachIncludeArray;
        IEnumParameterArray m_ulUserSrsIncludeArray;
        IBooleanParameterArray m_ulUserPuschActiveArray;
        IIntParameterArray m_ulUserPuschSyncSlotArray;
        IBooleanParameterArray m_ulUserPuschAutoSyncArray;
        IBooleanParameterArray m_ulUserPuschUseChParamsArray;
        IIntParameterArray m_ulUserPuschNDmrs1Array;
        IIntParameterArray m_ulUserPuschNDmrs2Array;
        IIntParameterArray m_ulUserPuschDeltaSsArray;
        IIntParameterArray m_ulUserPuschRbStartArray;
        IBooleanParameterArray m_ulUserPuschRbStartCoupleArray;
        IIntParameterArray m_ulUserPuschRbEndArray;
        IBooleanParameterArray m_ulUserPuschRbEndCoupleArray;
        IEnumParameterArray m_ulUserPuschModTypeArray;
        IBooleanParameterArray m_ulUserPuschModTypeCoupleArray;
        IRelativeAmplitudeParameterArray m_ulUserPuschPowerBoostArray;
        IBooleanParameterArray m_ulUserPuschPowerBoostCoupleArray;
        IIntParameterArray m_ulUserPuschDmrsGroupArray;
        IBooleanParameterArray m_ulUserPuschDmrsGroupCoupleArray;
        IIntParameterArray m_ulUserPuschDmrsSeqArray;
        IBooleanParameterArray m_ulUserPuschDmrsSeqCoupleArray;
        IIntParameterArray m_ulUserPuschDmrsCyclicShiftArray;
        IBooleanParameterArray m_ulUserPuschDmrsCyclicShiftCoupleArray;
        IRelativeAmplitudeParameterArray m_ulUserPuschDmrsPowerBoostArray;
        IBooleanParameterArray m_ulUserPuschDmrsPowerBoostCoupleArray;
        IEnumParameterArray m_ulUserPuschMirroringArray;
        IBooleanParameterArray m_ulUserPuschMirroringCoupleArray;
        IEnumParameterArray m_ulUserPuschFreqHoppingArray;
        IIntParameterArray m_ulUserPuschFreqHopOffsetArray;
        IIntParameterArray m_ulUserPuschFreqHopNsbArray;
        /// <summary>
        /// Per-user PUSCH allocation count. It sets how many items are read from each m_ulPuschSlot
        /// list for that user.
        /// </summary>
        IIntParameterArray m_ulPuschSlotCountArray;
        IBooleanParameterArray m_UlUserPuschCSFromDciArray;
        IIntParameterArray m_UlUserPuschCSFieldArray;
        IIntParameterArray m_UlUserPuschLayerIndexArray;
        IEnumParameterArray m_UlUserPuschOccArray;
        IListParameterArray m_ulPuschSlotRbStart;
        IListParameterArray m_ulPuschSlotRbEnd;
        IListParameterArray m_ulPuschSlotSlotStart;
        IListParameterArray m_ulPuschSlotModType;
        IListParameterArray m_ulPuschSlotPowerBoost;
        IListParameterArray m_ulPuschSlotDmrsGroup;
        IListParameterArray m_ulPuschSlotDmrsSeq;
        IListParameterArray m_ulPuschSlotDmrsCyclicShift;
        IListParameterArray m_ulPuschSlotDmrsPowerBoost;
        IListParameterArray m_ulPuschSlotMirroring;
        IBooleanParameterArray m_ulUserPucchActiveArray;
        IIntParameterArray m_ulUserPucchSyncSlotArray;
        IBooleanParameterArray m_ulUserPucchAutoSyncArray;
        IBooleanParameterArray m_ulUserPucchUseChParamsArray;
        IIntParameterArray m_ulUserPucchNRb2Array;
        IIntParameterArray m_ulUserPucchNCs1Array;
        IIntParameterArray m_ulUserPucchN1Array;
        IBooleanParameterArray m_ulUserPucchN1CoupleArray;
        IIntParameterArray m_ulUserPucchN2Array;
        IIntParameterArray m_ulUserPucchN3Array;
        IBooleanParameterArray m_ulUserPucchN3CoupleArray;
        IIntParameterArray m_ulUserPucchDeltaShiftArray;
        IIntParameterArray m_ulUserPucchFirstRbArray;
        IBooleanParameterArray m_ulUserPucchFirstRbCoupleArray;
        IEnumParameterArray m_ulUserPucchFormatArray;
        IBooleanParameterArray m_ulUserPucchFormatCoupleArray;
        IIntParameterArray m_ulUserPucchCyclicShiftArray;
        IBooleanParameterArray m_ulUserPucchCyclicShiftCoupleArray;
        IEnumParameterArray m_ulUserPucchOsArray;
        IBooleanParameterArray m_ulUserPucchOsCoupleArray;
        IRelativeAmplitudeParameterArray m_ulUserPucchPowerBoostArray;
        IBooleanParameterArray m_ulUserPucchPowerBoostCoupleArray;
        IIntParameterArray m_ulUserPucchDmrsGroupArray;
        IBooleanParameterArray m_ulUserPucchDmrsGroupCoupleArray;
        IRelativeAmplitudeParameterArray m_ulUserPucchDmrsPowerBoostArray;
        IBooleanParameterArray m_ulUserPucchDmrsPowerBoostCoupleArray;
        /// <summary>
        /// Per-user count of stored PUCCH entries. The copy loop uses these entries two at a time
        /// to fill slot pairs, so this count is entries, not allocations.
        /// </summary>
        IIntParameterArray m_ulPucchSlotCountArray;
        IListParameterArray m_ulPucchSlotFirstRb;
        IListParameterArray m_ulPucchSlotSlotStart;
        IListParameterArray m_ulPucchSlotFormat;
        IListParameterArray m_ulPucchSlotCyclicShift;
        IListParameterArray m_ulPucchSlotOs;
        IListParameterArray m_ulPucchSlotPowerBoost;
        IListParameterArray m_ulPucchSlotDmrsGroup;
        IListParameterArray m_ulPucchSlotDmrsPowerBoost;
        IListParameterArray m_ulPucchSlotN1;
        IListParameterArray m_ulPucchSlotN3;
        /// <summary>
        /// The PRACH and SRS arrays hold one value per user, with no Couple flags and no list
        /// arrays. Each user therefore gets a single PRACH and a single SRS configuration.
        /// </summary>
        IBooleanParameterArray m_ulUserPrachActiveArray;
        IIntParameterArray m_ulUserPrachNRaPrbArray;
        IIntParameterArray m_ulUserPrachConfigIndexArray;
        IIntParameterArray m_ulUserPrachLogicalRootSeqIndexArray;
        IEnumParameterArray m_ulUserPrachCyclicShiftSetArray;
        IIntParameterArray m_ulUserPrachCyclicShiftConfigArray;
        IIntParameterArray m_ulUserPrachPreambleIDArray;
        IRelativeAmplitudeParameterArray m_ulUserPrachPowerBoostArray;
        IIntParameterArray m_ulUserPrachSyncResourceArray;
        IBooleanParameterArray m_ulUserSrsActiveArray;
        IIntParameterArray m_ulUserSrsSyncSlotArray;
        IBooleanParameterArray m_ulUserSrsAutoSyncArray;
        IIntParameterArray m_ulUserSrsCyclicShiftArray;
        IIntParameterArray m_ulUserSrsBandwidthConfigArray;
        IIntParameterArray m_ulUserSrsBandwidthArray;
        IIntParameterArray m_ulUserSrsSubcarrierOffsetArray;
        IIntParameterArray m_ulUserSrsHoppingBandwidthArray;
        IIntParameterArray m_ulUserSrsFreqDomainPositionArray;
        IIntParameterArray m_ulUserSrsSubframeConfigArray;
        IRelativeAmplitudeParameterArray m_ulUserSrsPowerBoostArray;
        IIntParameterArray m_ulUserSrsConfigIndexArray;
        /// <summary>
        /// Stored as booleans. When copied, each value is mapped to the LteSRSMaxUpPTSEnable enum.
        /// </summary>
        IBooleanParameterArray m_ulUserSrsMaxUpPTSArray;
        IIntParameterArray m_ulUserSrsNraS1Array;
        IIntParameterArray m_ulUserSrsNraS6Array;
        #endregion

        /// <summary>
        /// Builds arrayLength names, each a prefix followed by a formatted number, numbered from 0
        /// or from 1. For example, prefix "User", length 3, isZeroBased false and format "00" give
        /// "User01", "User02", "User03". With isZeroBased true the same call gives "User00" to
        /// "User02". A length of zero gives an empty array, and a negative length makes the array
        /// allocation throw.
        /// </summary>
        static string[] GetIndexedNameArray(string prefix, int arrayLength, bool isZeroBased, string formatString)
        {
            string[] retVal = new string[arrayLength];
            for (int index = 0; index < arrayLength; index++)
            {
                // Zero-based numbering uses the slot index itself. Otherwise one is added, so with
                // format "00" the first name ends in 01. The format string goes to int.ToString,
                // so it sets a minimum digit count and never truncates: index 99 in one-based mode
                // gives 100.
                if (isZeroBased)
                    retVal[index] = prefix + index.ToString(formatString);
                else
                    retVal[index] = prefix + (index + 1).ToString(formatString); // 1-based
            }
            return retVal;
        }

        #region LTE Demod stratrgy: produce a LTE DemodOptionsUL/DL data structure to Demod library
        /// <summary>
        /// Loads one carrier into demod. Link direction and duplex mode come from the shared
        /// top-level dictionary. Bandwidth, antenna count, TDD frame settings and all user data
        /// come from the carrier's own dictionary. The manual users are filled first by the
        /// matching copy method, then the auto-detection lists are cleared and rebuilt. Calling
        /// this again therefore replaces users rather than appending them. ccIndex must be a valid
        /// index into LteAdvEvmNameStrings.LteAdvParamSet.
        /// </summary>
        public void PopulateRbAllocData(DemodLTE demod, int ccIndex, IDataDictionary data, LteCevmUserMapping userMapping)
        {
            // ccIndex selects which dictionary key is used. Apart from link type and duplex mode,
            // every setting below is read from this dictionary, so each carrier can have its own
            // bandwidth, antennas and users.
            IDataDictionary _dataDictionaryCC = data.SafeGet<DataDictionary>(LteAdvEvmNameStrings.LteAdvParamSet[ccIndex]);

            // Enum values are cast across by number, so the parameter's values must line up with
            // LteLinkType. The branch near the end tests demod.Direction, which is why the
            // direction has to be set here first.
            demod.Direction = (LteLinkType)data.SafeGet<IEnumParameter>("DemodLTELinkType").Value;
            demod.Bandwidth = (LteBandwidthType)_dataDictionaryCC.SafeGet<IEnumParameter>("DemodLTEBW").Value;
            // Duplex mode must be assigned before the TDD test below, which reads the value back
            // from demod rather than from the dictionary.
            demod.DuplexMode = (LteDuplexMode)data.SafeGet<IEnumParameter>("DemodLTEDuplexMode").Value;

            LteNumTxAntenna numTxAntenna = (LteNumTxAntenna)_dataDictionaryCC.SafeGet<IEnumParameter>("DemodLTENumTxAntenna").Value;
            // Maps the antenna enum to a port count: One gives 1, Two gives 2 and Four gives 4.
            // The default label shares the One case, so any other enum value sets one port instead
            // of leaving TxPorts at its earlier value.
            switch (numTxAntenna)
            {
                default:
                case LteNumTxAntenna.One: demod.TxPorts = 1; break;
                case LteNumTxAntenna.Two: demod.TxPorts = 2; break;
                case LteNumTxAntenna.Four: demod.TxPorts = 4; break;
            }

            // These settings are read only for TDD: frame display, two-frame analysis,
            // uplink/downlink allocation, the DwGPUp configuration and CP length mode. For any
            // other duplex mode these demod properties keep whatever values they already held.
            if (demod.DuplexMode == LteDuplexMode.TDD)
            {
                demod.ShowFrameIndex = (LteFrameNum)_dataDictionaryCC.SafeGet<IEnumParameter>("ShowMapping").Value;
                demod.TwoFrameAnalysis = _dataDictionaryCC.SafeGet<IBooleanParameter>("DemodLTETwoFrameAnalysisEnabled").Value;
                demod.UlDlAllocation = (LteUlDlAllocationType)_dataDictionaryCC.SafeGet<IEnumParameter>("DemodLTEUlDlAllocation").Value;
                demod.DwGPUpConfig = (LteDwGPUpConfigType)_dataDictionaryCC.SafeGet<IEnumParameter>("DemodLTEDwGPUpLengthConfig").Value;
                demod.CpLengthMode = (LteCpLengthMode)_dataDictionaryCC.SafeGet<IEnumParameter>("DemodLTECpLengthMode").Value;
            }

            // Any direction other than Downlink takes the uplink branch.
            if (demod.Direction == LteLinkType.Downlink)
            {
                // Runs first, so the manual downlink users and the cached downlink references are
                // current before the auto lists are rebuilt. The auto lists below read the
                // dictionary directly and do not use those cached fields.
                CopyDownlinkParametersToUI(_dataDictionaryCC, data, demod, userMapping);
                // The power-based list is cleared before refilling, so entries from an earlier
                // call do not remain.
                LteDownlinkUsers dlUsers = demod.PowerBasedAutoDownlinkUsers;
                dlUsers.Clear();
                // Number of power-based auto users to create. Indexes 0 to 2 map to the U1 to U3
                // keys, and every higher index maps to U4.
                int numUsers = _dataDictionaryCC.SafeGet<IIntParameter>("DemodLTE_Auto_DL_Count").Value;
                for (int index = 0; index < numUsers; index++)
                {
                    IStringParameter userName;
                    IEnumParameter user_Include;
                    IBooleanParameter user_CW0_Enabled;
                    IEnumParameter user_ModType;
                    IRelativeAmplitudeParameter user_PowerBoost;
                    IRelativeAmplitudeParameter user_PerAntennaEPRE;
                    IBooleanParameter user_CW1_Enabled;
                    IEnumParameter user_CW1_ModType;
                    IRelativeAmplitudeParameter user_CW1_PowerBoost;
                    IEnumParameter user_Precoding;
                    IIntParameter user_NumLayers;
                    IIntParameter user_NumCodeWords;
                    IEnumParameter user_CDD;
                    IIntParameter user_CodeBookIdx;
                    IIntParameter user_RNTI;
                    IBooleanParameter user_UERSActive;
                    IEnumParameter user_UERSInclude;
                    IDoubleParameter user_UERSPowerBoost;
                    IEnumParameter user_UERSTxPortNo;
                    IIntParameter user_UERSNScId;

                    // The default label shares case 3. This lets the compiler treat every local as
                    // definitely assigned after the switch. It also means that with a count of 6,
                    // the fourth, fifth and sixth users are all built from the U4 keys and come
                    // out identical.
                    switch (index)
                    {
                        case 0:
                            userName = _dataDictionaryCC.SafeGet<IStringParameter>("DemodLTE_Auto_DL_U1_Name");
                            // Each auto user's include flag comes from its own key, not from a
                            // U-numbered one: QPSKInclude for the first user, then QAM16Include,
                            // QAM64Include and QAM256Include for the next three.
                            user_Include = _dataDictionaryCC.SafeGet<IEnumParameter>("QPSKInclude");
                            user_CW0_Enabled = _dataDictionaryCC.SafeGet<IBooleanParameter>("DemodLTE_Auto_DL_U1_CW0_Enabled");
                            user_ModType = _dataDictionaryCC.SafeGet<IEnumParameter>("DemodLTE_Auto_DL_U1_ModType");
                            user_PowerBoost = _dataDictionaryCC.SafeGet<IRelativeAmplitudeParameter>("DemodLTE_Auto_DL_U1_Boost");
                            user_PerAntennaEPRE = _dataDictionaryCC.SafeGet<IRelativeAmplitudeParameter>("DemodLTE_Auto_DL_U1_PerAntennaEPRE");
                            user_CW1_Enabled = _dataDictionaryCC.SafeGet<IBooleanParameter>("DemodLTE_Auto_DL_U1_CW1_Enabled");
                            user_CW1_ModType = _dataDictionaryCC.SafeGet<IEnumParameter>("DemodLTE_Auto_DL_U1_CW1_ModType");
                            user_CW1_PowerBoost = _dataDictionaryCC.SafeGet<IRelativeAmplitudeParameter>("DemodLTE_Auto_DL_U1_CW1_Boost");
                            user_Precoding = _dataDictionaryCC.SafeGet<IEnumParameter>("DemodLTE_Auto_DL_U1_Precoding");
                            user_NumLayers = _dataDictionaryCC.SafeGet<IIntParameter>("DemodLTE_Auto_DL_U1_NumLayers");
                            user_NumCodeWords = _dataDictionaryCC.SafeGet<IIntParameter>("DemodLTE_Auto_DL_U1_NumCodewords");
                            user_CDD = _dataDictionaryCC.SafeGet<IEnumParameter>("DemodLTE_Auto_DL_U1_CDD");
                            user_CodeBookIdx = _dataDictionaryCC.SafeGet<IIntParameter>("DemodLTE_Auto_DL_U1_CodebookIdx");
                            user_RNTI = _dataDictionaryCC.SafeGet<IIntParameter>("DemodLTE_Auto_DL_U1_RNTI");
                            user_UERSActive = _dataDictionaryCC.SafeGet<IBooleanParameter>("DemodLTE_Auto_DL_U1_UERSActive");
                            user_UERSInclude = _dataDictionaryCC.SafeGet<IEnumParameter>("DemodLTE_Auto_DL_U1_UERSInclude");
                            // Here the UERS boost is read as a plain double parameter. The manual
                            // path reads it from a relative amplitude array.
                            user_UERSPowerBoost = _dataDictionaryCC.SafeGet<IDoubleParameter>("DemodLTE_Auto_DL_U1_UERSBoost");
                            user_UERSTxPortNo = _dataDictionaryCC.SafeGet<IEnumParameter>("DemodLTE_Auto_DL_U1_UERSTxPortNo");
                            user_UERSNScId = _dataDictionaryCC.SafeGet<IIntParameter>("DemodLTE_Auto_DL_U1_UERSNScId");

                            break;
                        case 1:
                            userName = _dataDictionaryCC.SafeGet<IStringParameter>("DemodLTE_Auto_DL_U2_Name");
                            user_Include = _dataDictionaryCC.SafeGet<IEnumParameter>("QAM16Include");
                            user_CW0_Enabled = _dataDictionaryCC.SafeGet<IBooleanParameter>("DemodLTE_Auto_DL_U2_CW0_Enabled");
                            user_ModType = _dataDictionaryCC.SafeGet<IEnumParameter>("DemodLTE_Auto_DL_U2_ModType");
                            user_PowerBoost = _dataDictionaryCC.SafeGet<IRelativeAmplitudeParameter>("DemodLTE_Auto_DL_U2_Boost");
                            user_PerAntennaEPRE = _dataDictionaryCC.SafeGet<IRelativeAmplitudeParameter>("DemodLTE_Auto_DL_U2_PerAntennaEPRE");
                            user_CW1_Enabled = _dataDictionaryCC.SafeGet<IBooleanParameter>("DemodLTE_Auto_DL_U2_CW1_Enabled");
                            user_CW1_ModType = _dataDictionaryCC.SafeGet<IEnumParameter>("DemodLTE_Auto_DL_U2_CW1_ModType");
                            user_CW1_PowerBoost = _dataDictionaryCC.SafeGet<IRelativeAmplitudeParameter>("DemodLTE_Auto_DL_U2_CW1_Boost");
                            user_Precoding = _dataDictionaryCC.SafeGet<IEnumParameter>("DemodLTE_Auto_DL_U2_Precoding");
                            user_NumLayers = _dataDictionaryCC.SafeGet<IIntParameter>("DemodLTE_Auto_DL_U2_NumLayers");
                            user_NumCodeWords = _dataDictionaryCC.SafeGet<IIntParameter>("DemodLTE_Auto_DL_U2_NumCodewords");
                            user_CDD = _dataDictionaryCC.SafeGet<IEnumParameter>("DemodLTE_Auto_DL_U2_CDD");
                            user_CodeBookIdx = _dataDictionaryCC.SafeGet<IIntParameter>("DemodLTE_Auto_DL_U2_CodebookIdx");
                            user_RNTI = _dataDictionaryCC.SafeGet<IIntParameter>("DemodLTE_Auto_DL_U2_RNTI");
                            user_UERSActive = _dataDictionaryCC.SafeGet<IBooleanParameter>("DemodLTE_Auto_DL_U2_UERSActive");
                            user_UERSInclude = _dataDictionaryCC.SafeGet<IEnumParameter>("DemodLTE_Auto_DL_U2_UERSInclude");
                            user_UERSPowerBoost = _dataDictionaryCC.SafeGet<IDoubleParameter>("DemodLTE_Auto_DL_U2_UERSBoost");
                            user_UERSTxPortNo = _dataDictionaryCC.SafeGet<IEnumParameter>("DemodLTE_Auto_DL_U2_UERSTxPortNo");
                            user_UERSNScId = _dataDictionaryCC.SafeGet<IIntParameter>("DemodLTE_Auto_DL_U2_UERSNScId");
                            break;
                        case 2:
                            userName = _dataDictionaryCC.SafeGet<IStringParameter>("DemodLTE_Auto_DL_U3_Name");
                            user_Include = _dataDictionaryCC.SafeGet<IEnumParameter>("QAM64Include");
                            user_CW0_Enabled = _dataDictionaryCC.SafeGet<IBooleanParameter>("DemodLTE_Auto_DL_U3_CW0_Enabled");
                            user_ModType = _dataDictionaryCC.SafeGet<IEnumParameter>("DemodLTE_Auto_DL_U3_ModType");
                            user_PowerBoost = _dataDictionaryCC.SafeGet<IRelativeAmplitudeParameter>("DemodLTE_Auto_DL_U3_Boost");
                            user_PerAntennaEPRE = _dataDictionaryCC.SafeGet<IRelativeAmplitudeParameter>("DemodLTE_Auto_DL_U3_PerAntennaEPRE");
                            user_CW1_Enabled = _dataDictionaryCC.SafeGet<IBooleanParameter>("DemodLTE_Auto_DL_U3_CW1_Enabled");
                            user_CW1_ModType = _dataDictionaryCC.SafeGet<IEnumParameter>("DemodLTE_Auto_DL_U3_CW1_ModType");
                            user_CW1_PowerBoost = _dataDictionaryCC.SafeGet<IRelativeAmplitudeParameter>("DemodLTE_Auto_DL_U3_CW1_Boost");
                            user_Precoding = _dataDictionaryCC.SafeGet<IEnumParameter>("DemodLTE_Auto_DL_U3_Precoding");
                            user_NumLayers = _dataDictionaryCC.SafeGet<IIntParameter>("DemodLTE_Auto_DL_U3_NumLayers");
                            user_NumCodeWords = _dataDictionaryCC.SafeGet<IIntParameter>("DemodLTE_Auto_DL_U3_NumCodewords");
                            user_CDD = _dataDictionaryCC.SafeGet<IEnumParameter>("DemodLTE_Auto_DL_U3_CDD");
                            user_CodeBookIdx = _dataDictionaryCC.SafeGet<IIntParameter>("DemodLTE_Auto_DL_U3_CodebookIdx");
                            user_RNTI = _dataDictionaryCC.SafeGet<IIntParameter>("DemodLTE_Auto_DL_U3_RNTI");
                            user_UERSActive = _dataDictionaryCC.SafeGet<IBooleanParameter>("DemodLTE_Auto_DL_U3_UERSActive");
                            user_UERSInclude = _dataDictionaryCC.SafeGet<IEnumParameter>("DemodLTE_Auto_DL_U3_UERSInclude");
                            user_UERSPowerBoost = _dataDictionaryCC.SafeGet<IDoubleParameter>("DemodLTE_Auto_DL_U3_UERSBoost");
                            user_UERSTxPortNo = _dataDictionaryCC.SafeGet<IEnumParameter>("DemodLTE_Auto_DL_U3_UERSTxPortNo");
                            user_UERSNScId = _dataDictionaryCC.SafeGet<IIntParameter>("DemodLTE_Auto_DL_U3_UERSNScId");
                            break;
                        default:
                        case 3:
                            userName = _dataDictionaryCC.SafeGet<IStringParameter>("DemodLTE_Auto_DL_U4_Name");
                            user_Include = _dataDictionaryCC.SafeGet<IEnumParameter>("QAM256Include");
                            user_CW0_Enabled = _dataDictionaryCC.SafeGet<IBooleanParameter>("DemodLTE_Auto_DL_U4_CW0_Enabled");
                            user_ModType = _dataDictionaryCC.SafeGet<IEnumParameter>("DemodLTE_Auto_DL_U4_ModType");
                            user_PowerBoost = _dataDictionaryCC.SafeGet<IRelativeAmplitudeParameter>("DemodLTE_Auto_DL_U4_Boost");
                            user_PerAntennaEPRE = _dataDictionaryCC.SafeGet<IRelativeAmplitudeParameter>("DemodLTE_Auto_DL_U4_PerAntennaEPRE");
                            user_CW1_Enabled = _dataDictionaryCC.SafeGet<IBooleanParameter>("DemodLTE_Auto_DL_U4_CW1_Enabled");
                            user_CW1_ModType = _dataDictionaryCC.SafeGet<IEnumParameter>("DemodLTE_Auto_DL_U4_CW1_ModType");
                            user_CW1_PowerBoost = _dataDictionaryCC.SafeGet<IRelativeAmplitudeParameter>("DemodLTE_Auto_DL_U4_CW1_Boost");
                            user_Precoding = _dataDictionaryCC.SafeGet<IEnumParameter>("DemodLTE_Auto_DL_U4_Precoding");
                            user_NumLayers = _dataDictionaryCC.SafeGet<IIntParameter>("DemodLTE_Auto_DL_U4_NumLayers");
                            user_NumCodeWords = _dataDictionaryCC.SafeGet<IIntParameter>("DemodLTE_Auto_DL_U4_NumCodewords");
                            user_CDD = _dataDictionaryCC.SafeGet<IEnumParameter>("DemodLTE_Auto_DL_U4_CDD");
                            user_CodeBookIdx = _dataDictionaryCC.SafeGet<IIntParameter>("DemodLTE_Auto_DL_U4_CodebookIdx");
                            user_RNTI = _dataDictionaryCC.SafeGet<IIntParameter>("DemodLTE_Auto_DL_U4_RNTI");
                            user_UERSActive = _dataDictionaryCC.SafeGet<IBooleanParameter>("DemodLTE_Auto_DL_U4_UERSActive");
                            user_UERSInclude = _dataDictionaryCC.SafeGet<IEnumParameter>("DemodLTE_Auto_DL_U4_UERSInclude");
                            user_UERSPowerBoost = _dataDictionaryCC.SafeGet<IDoubleParameter>("DemodLTE_Auto_DL_U4_UERSBoost");
                            user_UERSTxPortNo = _dataDictionaryCC.SafeGet<IEnumParameter>("DemodLTE_Auto_DL_U4_UERSTxPortNo");
                            user_UERSNScId = _dataDictionaryCC.SafeGet<IIntParameter>("DemodLTE_Auto_DL_U4_UERSNScId");
                            break;
                    }

                    // Each pass appends one user through NewUser and fills it from the parameters
                    // chosen above. That covers name, include, both codewords, precoding, layers,
                    // CDD, codebook, RNTI and the UERS settings.
                    _LteDownlinkUser dlUser = dlUsers.NewUser();
                    dlUser.Name = userName.Value;
                    // Goes through IncludeToBool, so any stored value other than
                    // LteInclude.Include gives false.
                    dlUser.Include = IncludeToBool((LteInclude)user_Include.Value);
                    dlUser.CW0Enable = user_CW0_Enabled.Value;
                    dlUser.ModType = (LteModFormatType)user_ModType.Value;
                    dlUser.PowerBoost = user_PowerBoost.Value;
                    dlUser.PerAntennaEPRE = user_PerAntennaEPRE.Value;
                    dlUser.CW1Enable = user_CW1_Enabled.Value;
                    dlUser.CW1ModType = (LteModFormatType)user_CW1_ModType.Value;
                    dlUser.CW1PowerBoost = user_CW1_PowerBoost.Value;
                    dlUser.Precoding = (LtePrecodingType)user_Precoding.Value;
                    dlUser.NumOfLayers = user_NumLayers.Value;
                    dlUser.NumOfCodeWords = user_NumCodeWords.Value;
                    dlUser.CDD = (LteCDDType)user_CDD.Value;
                    dlUser.CodeBookIdx = user_CodeBookIdx.Value;
                    dlUser.RNTI = user_RNTI.Value;
                    dlUser.UERSActive = user_UERSActive.Value;
                    dlUser.UERSInclude = IncludeToBool((LteInclude)user_UERSInclude.Value);
                    dlUser.UERSPowerBoost = user_UERSPowerBoost.Value;
                    dlUser.UERSTxPortNo = (LteUERSTxPortNo)user_UERSTxPortNo.Value;
                    // The integer is cast to LteUERSNScId without a range check, so its numeric
                    // value is passed through unchanged.
                    dlUser.UERSNScId = (LteUERSNScId)user_UERSNScId.Value;
                }

                // The same local now points at the decode-based list, which is cleared and
                // refilled the same way.
                dlUsers = demod.DecodeBasedAutoDownlinkUsers;
                dlUsers.Clear();
                // Decode-based users are read from parameter arrays whose keys come from
                // NameStringLte.GetArrayKey, indexed by user. Each array must hold at least
                // numDecodeUsers entries.
                int numDecodeUsers = _dataDictionaryCC.SafeGet<IIntParameter>("DemodLTE_Auto_Decode_DL_Count").Value;
                IEnumParameterArray user_IncludeArray = _dataDictionaryCC.SafeGet<IEnumParameterArray>(
                           NameStringLte.GetArrayKey("_Include", true, true));
                IBooleanParameterArray user_CW0_EnabledArray = _dataDictionaryCC.SafeGet<IBooleanParameterArray>(
                           NameStringLte.GetArrayKey("_CW0_Enabled", true, true));
                IRelativeAmplitudeParameterArray user_PowerBoostArray = _dataDictionaryCC.SafeGet<IRelativeAmplitudeParameterArray>(
                           NameStringLte.GetArrayKey("_Boost", true, true));
                IRelativeAmplitudeParameterArray user_PerAntennaEPREArray = _dataDictionaryCC.SafeGet<IRelativeAmplitudeParameterArray>(
                           NameStringLte.GetArrayKey("_PerAntennaEPRE", true, true));
                IBooleanParameterArray user_CW1_EnabledArray = _dataDictionaryCC.SafeGet<IBooleanParameterArray>(
                           NameStringLte.GetArrayKey("_CW1_Enabled", true, true));
                IRelativeAmplitudeParameterArray user_CW1_PowerBoostArray = _dataDictionaryCC.SafeGet<IRelativeAmplitudeParameterArray>(
                           NameStringLte.GetArrayKey("_CW1_Boost", true, true));
                // Decode-based users only get include, codeword enables, boosts and per-antenna
                // EPRE. Name, modulation, precoding, RNTI and the UERS settings stay at whatever
                // defaults NewUser gives.
                for (int index = 0; index < numDecodeUsers; index++)
                {
                    _LteDownlinkUser dlUser = dlUsers.NewUser();
                    dlUser.Include = IncludeToBool((LteInclude)user_IncludeArray[index].Value);
                    dlUser.CW0Enable = user_CW0_EnabledArray[index].Value;
                    dlUser.PowerBoost = user_PowerBoostArray[index].Value;
                    dlUser.PerAntennaEPRE = user_PerAntennaEPREArray[index].Value;
                    dlUser.CW1Enable = user_CW1_EnabledArray[index].Value;
                    dlUser.CW1PowerBoost = user_CW1_PowerBoostArray[index].Value;
                }

                // Detection settings are written after both user lists are built.
                demod.RbAutoDetect = _dataDictionaryCC.SafeGet<IBooleanParameter>("DemodLTERbAutoDetectEnabled").Value;
                demod.RbAutoDetectMode = (LteRbAutoDetectMode)_dataDictionaryCC.SafeGet<IEnumParameter>("DemodLTERbAutoDetectMode").Value;
                // Decode mode reads DemodLTEAutoDetectPowerLevels. Every other mode reads
                // DemodLTEAutoDetectPowerLevelsInPowerMode. The two settings are stored
                // separately, and only the one for the current mode reaches demod.
                if (demod.RbAutoDetectMode == LteRbAutoDetectMode.Decode)
                {
                    demod.AutoDetectPowerLevels = _dataDictionaryCC.SafeGet<IBooleanParameter>("DemodLTEAutoDetectPowerLevels").Value;
                }
                else
                {
                    demod.AutoDetectPowerLevels = _dataDictionaryCC.SafeGet<IBooleanParameter>("DemodLTEAutoDetectPowerLevelsInPowerMode").Value;
                }
                // Read for every downlink detection mode.
                demod.UsePerAntennaEPRE = _dataDictionaryCC.SafeGet<IBooleanParameter>("DemodLTEUsePerAntennaEPRE").Value;
            }
            else // for UL
            {
                // Uplink counterpart: the manual uplink users are filled and the uplink references
                // refreshed before the auto user is built.
                CopyUplinkParametersToUI(_dataDictionaryCC, data, demod, userMapping);
                // The auto list is cleared and gets exactly one user per call, built from the U1
                // keys.
                LteUplinkUsers ulUsers = demod.AutoUplinkUsers;
                ulUsers.Clear();

                // only one user is supported for auto detection scheme
                _LteUplinkUser ulUser = ulUsers.NewUser();

                ulUser.CellID = _dataDictionaryCC.SafeGet<IIntParameter>("DemodLTE_Auto_UL_U1_CellID").Value;
                ulUser.RNTI = _dataDictionaryCC.SafeGet<IIntParameter>("DemodLTE_Auto_UL_U1_RNTI").Value;
                ulUser.SysFrameNo = _dataDictionaryCC.SafeGet<IIntParameter>("DemodLTE_Auto_UL_U1_SysFrameNo").Value;
                ulUser.GroupHopping = _dataDictionaryCC.SafeGet<IBooleanParameter>("DemodLTE_Auto_UL_U1_GroupHop").Value;
                ulUser.SequenceHopping = _dataDictionaryCC.SafeGet<IBooleanParameter>("DemodLTE_Auto_UL_U1_SeqHop").Value;
                // The DMRS include flags for PUSCH and PUCCH are set on the user itself, not on
                // the channel objects.
                ulUser.IncludePuschDmrs = UIHelper.IncludeToBool((LteInclude)_dataDictionaryCC.SafeGet<IEnumParameter>("PuschDmrsAutoInclude").Value);
                ulUser.IncludePucchDmrs = UIHelper.IncludeToBool((LteInclude)_dataDictionaryCC.SafeGet<IEnumParameter>("PucchDmrsAutoInclude").Value);

                // PUSCH, PUCCH, PRACH and SRS are objects held by the user. The code writes into
                // them in place rather than assigning new ones.
                _LtePUSCH puschUser = ulUser.PUSCH;
                puschUser.Include = IncludeToBool((LteInclude)_dataDictionaryCC.SafeGet<IEnumParameter>("PuschAutoInclude").Value);
                puschUser.Active = _dataDictionaryCC.SafeGet<IBooleanParameter>("DemodLTE_Auto_UL_U1_PUSCH_Active").Value;
                puschUser.SyncSlot = _dataDictionaryCC.SafeGet<IIntParameter>("DemodLTE_Auto_UL_U1_PUSCH_SyncSlot").Value;
                puschUser.AutoSync = _dataDictionaryCC.SafeGet<IBooleanParameter>("DemodLTE_Auto_UL_U1_PUSCH_AutoSync").Value;
                puschUser.UseChannelParams = _dataDictionaryCC.SafeGet<IBooleanParameter>("DemodLTE_Auto_UL_U1_PUSCH_UseChParams").Value;
                puschUser.n_dmrs1 = _dataDictionaryCC.SafeGet<IIntParameter>("DemodLTE_Auto_UL_U1_PUSCH_nDMRS1").Value;
                puschUser.n_dmrs2 = _dataDictionaryCC.SafeGet<IIntParameter>("DemodLTE_Auto_UL_U1_PUSCH_nDMRS2").Value;
                puschUser.DeltaSS = _dataDictionaryCC.SafeGet<IIntParameter>("DemodLTE_Auto_UL_U1_PUSCH_Delta_ss").Value;
                // The auto PUSCH gets only this RB range. Unlike the manual path, it gets no
                // couple flags, modulation type, mirroring or allocation list.
                puschUser.RBStart = _dataDictionaryCC.SafeGet<IIntParameter>("DemodLTE_Auto_UL_U1_PUSCH_RbStart").Value;
                puschUser.RBEnd = _dataDictionaryCC.SafeGet<IIntParameter>("DemodLTE_Auto_UL_U1_PUSCH_RbEnd").Value;
                puschUser.PowerBoost = _dataDictionaryCC.SafeGet<IRelativeAmplitudeParameter>("DemodLTE_Auto_UL_U1_PUSCH_Boost").Value;
                puschUser.DmrsGroup = _dataDictionaryCC.SafeGet<IIntParameter>("DemodLTE_Auto_UL_U1_PUSCH_DmrsGroup").Value;
                puschUser.DmrsSeq = _dataDictionaryCC.SafeGet<IIntParameter>("DemodLTE_Auto_UL_U1_PUSCH_DmrsSeq").Value;
                puschUser.DmrsCyclicShift = _dataDictionaryCC.SafeGet<IIntParameter>("DemodLTE_Auto_UL_U1_PUSCH_DmrsAlpha").Value;
                puschUser.DmrsPowerBoost = _dataDictionaryCC.SafeGet<IRelativeAmplitudeParameter>("DemodLTE_Auto_UL_U1_PUSCH_DmrsPower").Value;
                puschUser.FreqHopping = (LteFreqHoppingType)_dataDictionaryCC.SafeGet<IEnumParameter>("DemodLTE_Auto_UL_U1_PUSCH_FreqHopping").Value;
                puschUser.FreqHoppingOffset = _dataDictionaryCC.SafeGet<IIntParameter>("DemodLTE_Auto_UL_U1_PUSCH_FreqHopOffset").Value;
                puschUser.n_sb = _dataDictionaryCC.SafeGet<IIntParameter>("DemodLTE_Auto_UL_U1_PUSCH_FreqHopNsb").Value;
                puschUser.UseCSFromDCI = _dataDictionaryCC.SafeGet<IBooleanParameter>("DemodLTE_Auto_UL_U1_PUSCH_UseCSFromDCI").Value;
                puschUser.CSFieldFromDCI = _dataDictionaryCC.SafeGet<IIntParameter>("DemodLTE_Auto_UL_U1_PUSCH_CSFieldFromDCI").Value;
                puschUser.LayerIdx = _dataDictionaryCC.SafeGet<IIntParameter>("DemodLTE_Auto_UL_U1_PUSCH_PuschLayerIdx").Value;
                puschUser.OCC = (LteOCC)_dataDictionaryCC.SafeGet<IEnumParameter>("DemodLTE_Auto_UL_U1_PUSCH_OCC").Value;

                _LtePUCCH pucchUser = ulUser.PUCCH;
                pucchUser.Include = UIHelper.IncludeToBool((LteInclude)_dataDictionaryCC.SafeGet<IEnumParameter>("PucchAutoInclude").Value);
                pucchUser.Active = _dataDictionaryCC.SafeGet<IBooleanParameter>("DemodLTE_Auto_UL_U1_PUCCH_Active").Value;
                pucchUser.SyncSlot = _dataDictionaryCC.SafeGet<IIntParameter>("DemodLTE_Auto_UL_U1_PUCCH_SyncSlot").Value;
                pucchUser.AutoSync = _dataDictionaryCC.SafeGet<IBooleanParameter>("DemodLTE_Auto_UL_U1_PUCCH_AutoSync").Value;
                pucchUser.UseChannelParams = _dataDictionaryCC.SafeGet<IBooleanParameter>("DemodLTE_Auto_UL_U1_PUCCH_UseChParams").Value;
                pucchUser.N_RB2 = _dataDictionaryCC.SafeGet<IIntParameter>("DemodLTE_Auto_UL_U1_PUCCH_N_RB2").Value;
                pucchUser.N_CS1 = _dataDictionaryCC.SafeGet<IIntParameter>("DemodLTE_Auto_UL_U1_PUCCH_N_CS1").Value;
                pucchUser.N1 = _dataDictionaryCC.SafeGet<IIntParameter>("DemodLTE_Auto_UL_U1_PUCCH_N1").Value;
                pucchUser.N2 = _dataDictionaryCC.SafeGet<IIntParameter>("DemodLTE_Auto_UL_U1_PUCCH_N2").Value;
                pucchUser.N3 = _dataDictionaryCC.SafeGet<IIntParameter>("DemodLTE_Auto_UL_U1_PUCCH_N3").Value;
                pucchUser.Delta_shift_PUCCH = _dataDictionaryCC.SafeGet<IIntParameter>("DemodLTE_Auto_UL_U1_PUCCH_Delta_shift").Value;
                // Only the auto user gets AutoDetectPUCCHParams. The manual uplink copy does not
                // set it.
                pucchUser.AutoDetectPUCCHParams = _dataDictionaryCC.SafeGet<IBooleanParameter>("DemodLTE_Auto_UL_U1_PUCCH_AutoDetectParams").Value;
                pucchUser.RBStart = _dataDictionaryCC.SafeGet<IIntParameter>("DemodLTE_Auto_UL_U1_PUCCH_RbStart").Value;
                pucchUser.Format = (LtePucchFormatType)_dataDictionaryCC.SafeGet<IEnumParameter>("DemodLTE_Auto_UL_U1_PUCCH_PucchFormat").Value;
                pucchUser.CyclicShift = _dataDictionaryCC.SafeGet<IIntParameter>("DemodLTE_Auto_UL_U1_PUCCH_Alpha").Value;
                pucchUser.OS = (LteOsIndexType)_dataDictionaryCC.SafeGet<IEnumParameter>("DemodLTE_Auto_UL_U1_PUCCH_Os").Value;
                pucchUser.PowerBoost = _dataDictionaryCC.SafeGet<IRelativeAmplitudeParameter>("DemodLTE_Auto_UL_U1_PUCCH_Boost").Value;
                pucchUser.DmrsGroup = _dataDictionaryCC.SafeGet<IIntParameter>("DemodLTE_Auto_UL_U1_PUCCH_DmrsGroup").Value;
                pucchUser.DmrsPowerBoost = _dataDictionaryCC.SafeGet<IRelativeAmplitudeParameter>("DemodLTE_Auto_UL_U1_PUCCH_DmrsPower").Value;

                _LtePRACH _ltePrachUser = ulUser.PRACH;
                _ltePrachUser.Include = UIHelper.IncludeToBool((LteInclude)_dataDictionaryCC.SafeGet<IEnumParameter>("PrachAutoInclude").Value);
                _ltePrachUser.Active  = _dataDictionaryCC.SafeGet<IBooleanParameter>("DemodLTE_Auto_UL_U1_PRACH_Active").Value;
                // The FirstRB key feeds NRaPrb, and RootSeqIdx feeds LRSIndex.
                _ltePrachUser.NRaPrb  = _dataDictionaryCC.SafeGet<IIntParameter>("DemodLTE_Auto_UL_U1_PRACH_FirstRB").Value;
                _ltePrachUser.ConfigIndex = _dataDictionaryCC.SafeGet<IIntParameter>("DemodLTE_Auto_UL_U1_PRACH_ConfigIdx").Value;
                _ltePrachUser.LRSIndex = _dataDictionaryCC.SafeGet<IIntParameter>("DemodLTE_Auto_UL_U1_PRACH_RootSeqIdx").Value;
                _ltePrachUser.CyclicShiftSet = (LtePrachCyclicShiftSetType)_dataDictionaryCC.SafeGet<IEnumParameter>("DemodLTE_Auto_UL_U1_PRACH_CSSet").Value;
                _ltePrachUser.NCsConfig = _dataDictionaryCC.SafeGet<IIntParameter>("DemodLTE_Auto_UL_U1_PRACH_CSConfig").Value;
                _ltePrachUser.PreambleID = _dataDictionaryCC.SafeGet<IIntParameter>("DemodLTE_Auto_UL_U1_PRACH_PreambleID").Value;
                _ltePrachUser.PowerBoost = _dataDictionaryCC.SafeGet<IRelativeAmplitudeParameter>("DemodLTE_Auto_UL_U1_PRACH_Boost").Value;
                _ltePrachUser.SyncResource = _dataDictionaryCC.SafeGet<IIntParameter>("DemodLTE_Auto_UL_U1_PRACH_SyncResource").Value;
                

                _LteSRS _srsUser = ulUser.SRS;
                _srsUser.Include = UIHelper.IncludeToBool((LteInclude)_dataDictionaryCC.SafeGet<IEnumParameter>("SrsAutoInclude").Value);
                _srsUser.Active = _dataDictionaryCC.SafeGet<IBooleanParameter>("DemodLTE_Auto_UL_U1_SRS_Active").Value;
                _srsUser.SyncSlot = _dataDictionaryCC.SafeGet<IIntParameter>("DemodLTE_Auto_UL_U1_SRS_SyncSlot").Value;
                _srsUser.AutoSync = _dataDictionaryCC.SafeGet<IBooleanParameter>("DemodLTE_Auto_UL_U1_SRS_AutoSync").Value;
                _srsUser.CyclicShift = _dataDictionaryCC.SafeGet<IIntParameter>("DemodLTE_Auto_UL_U1_SRS_CyclicShift").Value;
                _srsUser.BWConfig = _dataDictionaryCC.SafeGet<IIntParameter>("DemodLTE_Auto_UL_U1_SRS_BWConfig").Value;
                _srsUser.BW = _dataDictionaryCC.SafeGet<IIntParameter>("DemodLTE_Auto_UL_U1_SRS_BW").Value;
                _srsUser.SubCarrierOffset = _dataDictionaryCC.SafeGet<IIntParameter>("DemodLTE_Auto_UL_U1_SRS_SubcarOffset").Value;
                _srsUser.HoppingBW = _dataDictionaryCC.SafeGet<IIntParameter>("DemodLTE_Auto_UL_U1_SRS_HoppingBW").Value;
                // The FreqDomainPos key feeds NRrc.
                _srsUser.NRrc = _dataDictionaryCC.SafeGet<IIntParameter>("DemodLTE_Auto_UL_U1_SRS_FreqDomainPos").Value;
                _srsUser.SubframeConfig = _dataDictionaryCC.SafeGet<IIntParameter>("DemodLTE_Auto_UL_U1_SRS_SubframeConfig").Value;
                _srsUser.PowerBoost = _dataDictionaryCC.SafeGet<IRelativeAmplitudeParameter>("DemodLTE_Auto_UL_U1_SRS_Boost").Value;
                _srsUser.ConfigIndex = _dataDictionaryCC.SafeGet<IIntParameter>("DemodLTE_Auto_UL_U1_SRS_ConfigIdx").Value;
                // A stored true maps to Enable and false maps to Disable.
                _srsUser.MaxUpPTS = (_dataDictionaryCC.SafeGet<IBooleanParameter>("DemodLTE_Auto_UL_U1_SRS_MaxUpPTS").Value) ? LteSRSMaxUpPTSEnable.Enable : LteSRSMaxUpPTSEnable.Disable;
                _srsUser.NraS1 = _dataDictionaryCC.SafeGet<IIntParameter>("DemodLTE_Auto_UL_U1_SRS_NraS1").Value;
                _srsUser.NraS6 = _dataDictionaryCC.SafeGet<IIntParameter>("DemodLTE_Auto_UL_U1_SRS_NraS6").Value;

                demod.RbAutoDetect = _dataDictionaryCC.SafeGet<IBooleanParameter>("DemodLTERbAutoDetectEnabled").Value;
                // Uplink has its own power-level flag, and unlike downlink no detection mode is
                // checked to choose its source.
                demod.AutoDetectULPowerLevels = _dataDictionaryCC.SafeGet<IBooleanParameter>("DemodLTEAutoDetectULPowerLevels").Value;
            }
        }

        /// <summary>
        /// Fetches every uplink parameter-array reference from the given carrier dictionary into
        /// the instance fields. It must run before the uplink copy loop, because that loop reads
        /// only the fields. Without it the loop would use references from the carrier processed
        /// before, or null fields on first use. This method stores references only; values are read
        /// later during the copy.
        /// </summary>
        void UpdateLocalReferenceForUplink(IDataDictionary _dataDictionaryCC)
        {
            // Per-user array keys follow the pattern DemodLTE_UL_U_<setting>_Array. Couple flags
            // add Cpl to the setting part of the key.
            m_ulUserCount = _dataDictionaryCC.SafeGet<IIntParameter>("DemodLTE_UL_Count");
            m_ulUserCellIdArray = _dataDictionaryCC.SafeGet<IIntParameterArray>(
                "DemodLTE_UL_U_CellID_Array");
            m_ulUserRntiArray = _dataDictionaryCC.SafeGet<IIntParameterArray>(
                "DemodLTE_UL_U_RNTI_Array");
            m_ulUserSysFrameNoArray = _dataDictionaryCC.SafeGet<IIntParameterArray>(
                "DemodLTE_UL_U_SysFrameNo_Array");
            m_ulUserGroupHoppingArray = _dataDictionaryCC.SafeGet<IBooleanParameterArray>(
                "DemodLTE_UL_U_GroupHop_Array");
            m_ulUserSeqHoppingArray = _dataDictionaryCC.SafeGet<IBooleanParameterArray>(
                "DemodLTE_UL_U_SeqHop_Array");
            m_ulUserPuschIncludeArray = _dataDictionaryCC.SafeGet<IEnumParameterArray>(
                "DemodLTE_UL_U_PUSCH_Include_Array");
            m_ulUserPuschDmrsIncludeArray = _dataDictionaryCC.SafeGet<IEnumParameterArray>(
                "DemodLTE_UL_U_PUSCH_IncludeDmrs_Array");
            m_ulUserPucchIncludeArray = _dataDictionaryCC.SafeGet<IEnumParameterArray>(
                "DemodLTE_UL_U_PUCCH_Include_Array");
            m_ulUserPucchDmrsIncludeArray = _dataDictionaryCC.SafeGet<IEnumParameterArray>(
                "DemodLTE_UL_U_PUCCH_IncludeDmrs_Array");
            m_ulUserPrachIncludeArray = _dataDictionaryCC.SafeGet<IEnumParameterArray>(
                "DemodLTE_UL_U_PRACH_Include_Array");
            m_ulUserSrsIncludeArray = _dataDictionaryCC.SafeGet<IEnumParameterArray>(
                "DemodLTE_UL_U_SRS_Include_Array");
            m_ulUserPuschActiveArray = _dataDictionaryCC.SafeGet<IBooleanParameterArray>(
                "DemodLTE_UL_U_PUSCH_Active_Array");
            m_ulUserPuschSyncSlotArray = _dataDictionaryCC.SafeGet<IIntParameterArray>(
                "DemodLTE_UL_U_PUSCH_SyncSlot_Array");
            m_ulUserPuschAutoSyncArray = _dataDictionaryCC.SafeGet<IBooleanParameterArray>(
                "DemodLTE_UL_U_PUSCH_AutoSync_Array");
            m_ulUserPuschUseChParamsArray = _dataDictionaryCC.SafeGet<IBooleanParameterArray>(
                "DemodLTE_UL_U_PUSCH_UseChParams_Array");
            m_ulUserPuschNDmrs1Array = _dataDictionaryCC.SafeGet<IIntParameterArray>(
                "DemodLTE_UL_U_PUSCH_nDMRS1_Array");
            m_ulUserPuschNDmrs2Array = _dataDictionaryCC.SafeGet<IIntParameterArray>(
                "DemodLTE_UL_U_PUSCH_nDMRS2_Array");
            m_ulUserPuschDeltaSsArray = _dataDictionaryCC.SafeGet<IIntParameterArray>(
                "DemodLTE_UL_U_PUSCH_Delta_ss_Array");
            m_ulUserPuschRbStartArray = _dataDictionaryCC.SafeGet<IIntParameterArray>(
                "DemodLTE_UL_U_PUSCH_RbStart_Array");
            m_ulUserPuschRbStartCoupleArray = _dataDictionaryCC.SafeGet<IBooleanParameterArray>(
                "DemodLTE_UL_U_PUSCH_RbStartCpl_Array");
            m_ulUserPuschRbEndArray = _dataDictionaryCC.SafeGet<IIntParameterArray>(
                "DemodLTE_UL_U_PUSCH_RbEnd_Array");
            m_ulUserPuschRbEndCoupleArray = _dataDictionaryCC.SafeGet<IBooleanParameterArray>(
                "DemodLTE_UL_U_PUSCH_RbEndCpl_Array");
            m_ulUserPuschModTypeArray = _dataDictionaryCC.SafeGet<IEnumParameterArray>(
                "DemodLTE_UL_U_PUSCH_ModType_Array");
            m_ulUserPuschModTypeCoupleArray = _dataDictionaryCC.SafeGet<IBooleanParameterArray>(
                "DemodLTE_UL_U_PUSCH_ModTypeCpl_Array");
            m_ulUserPuschPowerBoostArray = _dataDictionaryCC.SafeGet<IRelativeAmplitudeParameterArray>(
                "DemodLTE_UL_U_PUSCH_Boost_Array");
            m_ulUserPuschPowerBoostCoupleArray = _dataDictionaryCC.SafeGet<IBooleanParameterArray>(
                "DemodLTE_UL_U_PUSCH_BoostCpl_Array");
            m_ulUserPuschDmrsGroupArray = _dataDictionaryCC.SafeGet<IIntParameterArray>(
                "DemodLTE_UL_U_PUSCH_DmrsGroup_Array");
            m_ulUserPuschDmrsGroupCoupleArray = _dataDictionaryCC.SafeGet<IBooleanParameterArray>(
                "DemodLTE_UL_U_PUSCH_DmrsGroupCpl_Array");
            m_ulUserPuschDmrsSeqArray = _dataDictionaryCC.SafeGet<IIntParameterArray>(
                "DemodLTE_UL_U_PUSCH_DmrsSeq_Array");
            m_ulUserPuschDmrsSeqCoupleArray = _dataDictionaryCC.SafeGet<IBooleanParameterArray>(
                "DemodLTE_UL_U_PUSCH_DmrsSeqCpl_Array");
            m_ulUserPuschDmrsCyclicShiftArray = _dataDictionaryCC.SafeGet<IIntParameterArray>(
                "DemodLTE_UL_U_PUSCH_DmrsAlpha_Array");
            m_ulUserPuschDmrsCyclicShiftCoupleArray = _dataDictionaryCC.SafeGet<IBooleanParameterArray>(
                "DemodLTE_UL_U_PUSCH_DmrsAlphaCpl_Array");
            m_ulUserPuschDmrsPowerBoostArray = _dataDictionaryCC.SafeGet<IRelativeAmplitudeParameterArray>(
                "DemodLTE_UL_U_PUSCH_DmrsPower_Array");
            m_ulUserPuschDmrsPowerBoostCoupleArray = _dataDictionaryCC.SafeGet<IBooleanParameterArray>(
                "DemodLTE_UL_U_PUSCH_DmrsPowerCpl_Array");
            m_ulUserPuschMirroringArray = _dataDictionaryCC.SafeGet<IEnumParameterArray>(
                "DemodLTE_UL_U_PUSCH_Mirroring_Array");
            m_ulUserPuschMirroringCoupleArray = _dataDictionaryCC.SafeGet<IBooleanParameterArray>(
                "DemodLTE_UL_U_PUSCH_MirroringCpl_Array");
            m_ulUserPuschFreqHoppingArray = _dataDictionaryCC.SafeGet<IEnumParameterArray>(
                "DemodLTE_UL_U_PUSCH_FreqHopping_Array");
            m_ulUserPuschFreqHopOffsetArray = _dataDictionaryCC.SafeGet<IIntParameterArray>(
                "DemodLTE_UL_U_PUSCH_FreqHopOffset_Array");
            m_ulUserPuschFreqHopNsbArray = _dataDictionaryCC.SafeGet<IIntParameterArray>(
                "DemodLTE_UL_U_PUSCH_FreqHopNsb_Array");
            m_ulPuschSlotCountArray = _dataDictionaryCC.SafeGet<IIntParameterArray>(
                "DemodLTE_UL_U_PUSCH_Count_Array");
            m_UlUserPuschCSFromDciArray = _dataDictionaryCC.SafeGet<IBooleanParameterArray>(
                "DemodLTE_UL_U_PUSCH_UseCSFromDCI_Array");
            m_UlUserPuschCSFieldArray = _dataDictionaryCC.SafeGet<IIntParameterArray>(
                "DemodLTE_UL_U_PUSCH_CSFieldFromDCI_Array");
            m_UlUserPuschLayerIndexArray = _dataDictionaryCC.SafeGet<IIntParameterArray>(
                "DemodLTE_UL_U_PUSCH_PuschLayerIdx_Array");
            m_UlUserPuschOccArray = _dataDictionaryCC.SafeGet<IEnumParameterArray>(
                "DemodLTE_UL_U_PUSCH_OCC_Array");
            // Slot list arrays hold one list per user, with one item per PUSCH allocation. Their
            // keys contain Slot_PUSCH.
            m_ulPuschSlotRbStart = _dataDictionaryCC.SafeGet<IListParameterArray>(
                "DemodLTE_UL_U_Slot_PUSCH_RbStart_Array");
            m_ulPuschSlotRbEnd = _dataDictionaryCC.SafeGet<IListParameterArray>(
                "DemodLTE_UL_U_Slot_PUSCH_RbEnd_Array");
            m_ulPuschSlotSlotStart = _dataDictionaryCC.SafeGet<IListParameterArray>(
                "DemodLTE_UL_U_Slot_PUSCH_SlotStart_Array");
            m_ulPuschSlotModType = _dataDictionaryCC.SafeGet<IListParameterArray>(
                "DemodLTE_UL_U_Slot_PUSCH_ModType_Array");
            m_ulPuschSlotPowerBoost = _dataDictionaryCC.SafeGet<IListParameterArray>(
                "DemodLTE_UL_U_Slot_PUSCH_Boost_Array");
            m_ulPuschSlotDmrsGroup = _dataDictionaryCC.SafeGet<IListParameterArray>(
                "DemodLTE_UL_U_Slot_PUSCH_DmrsGroup_Array");
            m_ulPuschSlotDmrsSeq = _dataDictionaryCC.SafeGet<IListParameterArray>(
                "DemodLTE_UL_U_Slot_PUSCH_DmrsSeq_Array");
            m_ulPuschSlotDmrsCyclicShift = _dataDictionaryCC.SafeGet<IListParameterArray>(
                "DemodLTE_UL_U_Slot_PUSCH_DmrsAlpha_Array");
            m_ulPuschSlotDmrsPowerBoost = _dataDictionaryCC.SafeGet<IListParameterArray>(
                "DemodLTE_UL_U_Slot_PUSCH_DmrsPower_Array");
            m_ulPuschSlotMirroring = _dataDictionaryCC.SafeGet<IListParameterArray>(
                "DemodLTE_UL_U_Slot_PUSCH_Mirroring_Array");
            m_ulUserPucchActiveArray = _dataDictionaryCC.SafeGet<IBooleanParameterArray>(
                "DemodLTE_UL_U_PUCCH_Active_Array");
            m_ulUserPucchSyncSlotArray = _dataDictionaryCC.SafeGet<IIntParameterArray>(
                "DemodLTE_UL_U_PUCCH_SyncSlot_Array");
            m_ulUserPucchAutoSyncArray = _dataDictionaryCC.SafeGet<IBooleanParameterArray>(
                "DemodLTE_UL_U_PUCCH_AutoSync_Array");
            m_ulUserPucchUseChParamsArray = _dataDictionaryCC.SafeGet<IBooleanParameterArray>(
                "DemodLTE_UL_U_PUCCH_UseChParams_Array");
            m_ulUserPucchNRb2Array = _dataDictionaryCC.SafeGet<IIntParameterArray>(
                "DemodLTE_UL_U_PUCCH_N_RB2_Array");
            m_ulUserPucchNCs1Array = _dataDictionaryCC.SafeGet<IIntParameterArray>(
                "DemodLTE_UL_U_PUCCH_N_CS1_Array");
            m_ulUserPucchN1Array = _dataDictionaryCC.SafeGet<IIntParameterArray>(
                "DemodLTE_UL_U_PUCCH_N1_Array");
            m_ulUserPucchN1CoupleArray = _dataDictionaryCC.SafeGet<IBooleanParameterArray>(
                "DemodLTE_UL_U_PUCCH_N1Cpl_Array");
            m_ulUserPucchN2Array = _dataDictionaryCC.SafeGet<IIntParameterArray>(
                "DemodLTE_UL_U_PUCCH_N2_Array");
            m_ulUserPucchN3Array = _dataDictionaryCC.SafeGet<IIntParameterArray>(
                "DemodLTE_UL_U_PUCCH_N3_Array");
            m_ulUserPucchN3CoupleArray = _dataDictionaryCC.SafeGet<IBooleanParameterArray>(
                "DemodLTE_UL_U_PUCCH_N3Cpl_Array");
            m_ulUserPucchDeltaShiftArray = _dataDictionaryCC.SafeGet<IIntParameterArray>(
                "DemodLTE_UL_U_PUCCH_Delta_shift_Array");
            m_ulUserPucchFirstRbArray = _dataDictionaryCC.SafeGet<IIntParameterArray>(
                "DemodLTE_UL_U_PUCCH_RbStart_Array");
            m_ulUserPucchFirstRbCoupleArray = _dataDictionaryCC.SafeGet<IBooleanParameterArray>(
                "DemodLTE_UL_U_PUCCH_RbStartCpl_Array");
            m_ulUserPucchFormatArray = _dataDictionaryCC.SafeGet<IEnumParameterArray>(
                "DemodLTE_UL_U_PUCCH_PucchFormat_Array");
            m_ulUserPucchFormatCoupleArray = _dataDictionaryCC.SafeGet<IBooleanParameterArray>(
                "DemodLTE_UL_U_PUCCH_PucchFormatCpl_Array");
            m_ulUserPucchCyclicShiftArray = _dataDictionaryCC.SafeGet<IIntParameterArray>(
                "DemodLTE_UL_U_PUCCH_Alpha_Array");
            m_ulUserPucchCyclicShiftCoupleArray = _dataDictionaryCC.SafeGet<IBooleanParameterArray>(
                "DemodLTE_UL_U_PUCCH_AlphaCpl_Array");
            m_ulUserPucchOsArray = _dataDictionaryCC.SafeGet<IEnumParameterArray>(
                "DemodLTE_UL_U_PUCCH_Os_Array");
            m_ulUserPucchOsCoupleArray = _dataDictionaryCC.SafeGet<IBooleanParameterArray>(
                "DemodLTE_UL_U_PUCCH_OsCpl_Array");
            m_ulUserPucchPowerBoostArray = _dataDictionaryCC.SafeGet<IRelativeAmplitudeParameterArray>(
                "DemodLTE_UL_U_PUCCH_Boost_Array");
            m_ulUserPucchPowerBoostCoupleArray = _dataDictionaryCC.SafeGet<IBooleanParameterArray>(
                "DemodLTE_UL_U_PUCCH_BoostCpl_Array");
            m_ulUserPucchDmrsGroupArray = _dataDictionaryCC.SafeGet<IIntParameterArray>(
                "DemodLTE_UL_U_PUCCH_DmrsGroup_Array");
            m_ulUserPucchDmrsGroupCoupleArray = _dataDictionaryCC.SafeGet<IBooleanParameterArray>(
                "DemodLTE_UL_U_PUCCH_DmrsGroupCpl_Array");
            m_ulUserPucchDmrsPowerBoostArray = _dataDictionaryCC.SafeGet<IRelativeAmplitudeParameterArray>(
                "DemodLTE_UL_U_PUCCH_DmrsPower_Array");
            m_ulUserPucchDmrsPowerBoostCoupleArray = _dataDictionaryCC.SafeGet<IBooleanParameterArray>(
                "DemodLTE_UL_U_PUCCH_DmrsPowerCpl_Array");
            m_ulPucchSlotCountArray = _dataDictionaryCC.SafeGet<IIntParameterArray>(
                "DemodLTE_UL_U_PUCCH_Count_Array");
            // PUCCH slot lists. The copy loop reads their items two at a time, one for each slot
            // of an allocation pair.
            m_ulPucchSlotFirstRb = _dataDictionaryCC.SafeGet<IListParameterArray>(
                "DemodLTE_UL_U_Slot_PUCCH_RbStart_Array");
            m_ulPucchSlotSlotStart = _dataDictionaryCC.SafeGet<IListParameterArray>(
                "DemodLTE_UL_U_Slot_PUCCH_SlotStart_Array");
            m_ulPucchSlotFormat = _dataDictionaryCC.SafeGet<IListParameterArray>(
                "DemodLTE_UL_U_Slot_PUCCH_PucchFormat_Array");
            m_ulPucchSlotCyclicShift = _dataDictionaryCC.SafeGet<IListParameterArray>(
                "DemodLTE_UL_U_Slot_PUCCH_Alpha_Array");
            m_ulPucchSlotOs = _dataDictionaryCC.SafeGet<IListParameterArray>(
                "DemodLTE_UL_U_Slot_PUCCH_Os_Array");
            m_ulPucchSlotPowerBoost = _dataDictionaryCC.SafeGet<IListParameterArray>(
                "DemodLTE_UL_U_Slot_PUCCH_Boost_Array");
            m_ulPucchSlotDmrsGroup = _dataDictionaryCC.SafeGet<IListParameterArray>(
                "DemodLTE_UL_U_Slot_PUCCH_DmrsGroup_Array");
            m_ulPucchSlotDmrsPowerBoost = _dataDictionaryCC.SafeGet<IListParameterArray>(
                 "DemodLTE_UL_U_Slot_PUCCH_DmrsPower_Array");
            m_ulPucchSlotN1 = _dataDictionaryCC.SafeGet<IListParameterArray>(
                 "DemodLTE_UL_U_Slot_PUCCH_N1_Array");
            m_ulPucchSlotN3 = _dataDictionaryCC.SafeGet<IListParameterArray>(
                 "DemodLTE_UL_U_Slot_PUCCH_N3_Array");
            // PRACH and SRS keep one value per user, so no list arrays are cached for them.
            m_ulUserPrachActiveArray = _dataDictionaryCC.SafeGet<IBooleanParameterArray>(
                "DemodLTE_UL_U_PRACH_Active_Array");
            m_ulUserPrachNRaPrbArray = _dataDictionaryCC.SafeGet<IIntParameterArray>(
                "DemodLTE_UL_U_PRACH_FirstRB_Array");
            m_ulUserPrachConfigIndexArray = _dataDictionaryCC.SafeGet<IIntParameterArray>(
                "DemodLTE_UL_U_PRACH_ConfigIdx_Array");
            m_ulUserPrachLogicalRootSeqIndexArray = _dataDictionaryCC.SafeGet<IIntParameterArray>(
                "DemodLTE_UL_U_PRACH_RootSeqIdx_Array");
            m_ulUserPrachCyclicShiftSetArray = _dataDictionaryCC.SafeGet<IEnumParameterArray>(
                "DemodLTE_UL_U_PRACH_CSSet_Array");
            m_ulUserPrachCyclicShiftConfigArray = _dataDictionaryCC.SafeGet<IIntParameterArray>(
                "DemodLTE_UL_U_PRACH_CSConfig_Array");
            m_ulUserPrachPreambleIDArray = _dataDictionaryCC.SafeGet<IIntParameterArray>(
                "DemodLTE_UL_U_PRACH_PreambleID_Array");
            m_ulUserPrachPowerBoostArray = _dataDictionaryCC.SafeGet<IRelativeAmplitudeParameterArray>(
                "DemodLTE_UL_U_PRACH_Boost_Array");
            m_ulUserPrachSyncResourceArray = _dataDictionaryCC.SafeGet<IIntParameterArray>(
                "DemodLTE_UL_U_PRACH_SyncResource_Array");
            m_ulUserSrsActiveArray = _dataDictionaryCC.SafeGet<IBooleanParameterArray>(
                "DemodLTE_UL_U_SRS_Active_Array");
            m_ulUserSrsSyncSlotArray = _dataDictionaryCC.SafeGet<IIntParameterArray>(
                "DemodLTE_UL_U_SRS_SyncSlot_Array");
            m_ulUserSrsAutoSyncArray = _dataDictionaryCC.SafeGet<IBooleanParameterArray>(
                "DemodLTE_UL_U_SRS_AutoSync_Array");
            m_ulUserSrsCyclicShiftArray = _dataDictionaryCC.SafeGet<IIntParameterArray>(
                "DemodLTE_UL_U_SRS_CyclicShift_Array");
            m_ulUserSrsBandwidthConfigArray = _dataDictionaryCC.SafeGet<IIntParameterArray>(
                "DemodLTE_UL_U_SRS_BWConfig_Array");
            m_ulUserSrsBandwidthArray = _dataDictionaryCC.SafeGet<IIntParameterArray>(
                "DemodLTE_UL_U_SRS_BW_Array");
            m_ulUserSrsSubcarrierOffsetArray = _dataDictionaryCC.SafeGet<IIntParameterArray>(
                "DemodLTE_UL_U_SRS_SubcarOffset_Array");
            m_ulUserSrsHoppingBandwidthArray = _dataDictionaryCC.SafeGet<IIntParameterArray>(
                "DemodLTE_UL_U_SRS_HoppingBW_Array");
            m_ulUserSrsFreqDomainPositionArray = _dataDictionaryCC.SafeGet<IIntParameterArray>(
                "DemodLTE_UL_U_SRS_FreqDomainPos_Array");
            m_ulUserSrsSubframeConfigArray = _dataDictionaryCC.SafeGet<IIntParameterArray>(
                "DemodLTE_UL_U_SRS_SubframeConfig_Array");
            m_ulUserSrsPowerBoostArray = _dataDictionaryCC.SafeGet<IRelativeAmplitudeParameterArray>(
                "DemodLTE_UL_U_SRS_Boost_Array");
            m_ulUserSrsConfigIndexArray = _dataDictionaryCC.SafeGet<IIntParameterArray>(
                "DemodLTE_UL_U_SRS_ConfigIdx_Array");
            m_ulUserSrsMaxUpPTSArray = _dataDictionaryCC.SafeGet<IBooleanParameterArray>(
                "DemodLTE_UL_U_SRS_MaxUpPTS_Array");
            m_ulUserSrsNraS1Array = _dataDictionaryCC.SafeGet<IIntParameterArray>(
                "DemodLTE_UL_U_SRS_NraS1_Array");
            m_ulUserSrsNraS6Array = _dataDictionaryCC.SafeGet<IIntParameterArray>(
                "DemodLTE_UL_U_SRS_NraS6_Array");
        }

        /// <summary>
        /// Downlink version of UpdateLocalReferenceForUplink. It stores the downlink
        /// parameter-array references from the carrier dictionary in the instance fields, so
        /// CopyDownlinkParametersToUI can index them. Only references are stored; values are read
        /// later during the copy.
        /// </summary>
        void UpdateLocalReferenceForDownlink(IDataDictionary _dataDictionaryCC)
        {
            m_dlUserCount = _dataDictionaryCC.SafeGet<IIntParameter>("DemodLTE_DL_Count");
            m_dlUserIncludeArray = _dataDictionaryCC.SafeGet<IEnumParameterArray>(
                "DemodLTE_DL_U_Include_Array");
            m_dlUserRntiArray = _dataDictionaryCC.SafeGet<IIntParameterArray>(
                "DemodLTE_DL_U_RNTI_Array");
            m_dlUserUERSActiveArray = _dataDictionaryCC.SafeGet<IBooleanParameterArray>(
                "DemodLTE_DL_U_UERSActive_Array");
            m_dlUserUERSIncludeArray = _dataDictionaryCC.SafeGet<IEnumParameterArray>(
                "DemodLTE_DL_U_UERSInclude_Array");
            m_dlUserUERSPowerBoostArray = _dataDictionaryCC.SafeGet<IRelativeAmplitudeParameterArray>(
                "DemodLTE_DL_U_UERSBoost_Array");
            m_dlUserUERSTxPortNumberArray = _dataDictionaryCC.SafeGet<IEnumParameterArray>(
                "DemodLTE_DL_U_UERSTxPortNo_Array");
            m_dlUserUERSNScIdArray = _dataDictionaryCC.SafeGet<IIntParameterArray>(
                "DemodLTE_DL_U_UERSNScId_Array");
            m_dlUserPrecodingTypeArray = _dataDictionaryCC.SafeGet<IEnumParameterArray>(
                "DemodLTE_DL_U_Precoding_Array");
            m_dlUserNumLayersArray = _dataDictionaryCC.SafeGet<IIntParameterArray>(
                "DemodLTE_DL_U_NumLayers_Array");
            m_dlUserNumCodeWordsArray = _dataDictionaryCC.SafeGet<IIntParameterArray>(
                "DemodLTE_DL_U_NumCodewords_Array");
            m_dlUserCDDArray = _dataDictionaryCC.SafeGet<IEnumParameterArray>(
                "DemodLTE_DL_U_CDD_Array");
            m_dlUserCodeBookIndexArray = _dataDictionaryCC.SafeGet<IIntParameterArray>(
                "DemodLTE_DL_U_CodebookIdx_Array");
            m_dlUserModTypeArray = _dataDictionaryCC.SafeGet<IEnumParameterArray>(
                "DemodLTE_DL_U_ModType_Array");
            m_dlUserModTypeCoupleArray = _dataDictionaryCC.SafeGet<IBooleanParameterArray>(
                "DemodLTE_DL_U_ModTypeCpl_Array");
            m_dlUserPowerBoostArray = _dataDictionaryCC.SafeGet<IRelativeAmplitudeParameterArray>(
                "DemodLTE_DL_U_Boost_Array");
            m_dlUserPowerBoostCoupleArray = _dataDictionaryCC.SafeGet<IBooleanParameterArray>(
                "DemodLTE_DL_U_BoostCpl_Array");
            m_dlUserEpreArray = _dataDictionaryCC.SafeGet<IRelativeAmplitudeParameterArray>(
                "DemodLTE_DL_U_PerAntennaEPRE_Array");
            m_dlUserEpreCoupleArray = _dataDictionaryCC.SafeGet<IBooleanParameterArray>(
                "DemodLTE_DL_U_PerAntennaEPRECpl_Array");
            m_dlUserCW1ModTypeArray = _dataDictionaryCC.SafeGet<IEnumParameterArray>(
                "DemodLTE_DL_U_CW1_ModType_Array");
            m_dlUserCW1ModTypeCoupleArray = _dataDictionaryCC.SafeGet<IBooleanParameterArray>(
                "DemodLTE_DL_U_CW1_ModTypeCpl_Array");
            m_dlUserCW1PowerBoostArray = _dataDictionaryCC.SafeGet<IRelativeAmplitudeParameterArray>(
                "DemodLTE_DL_U_CW1_Boost_Array");
            m_dlUserCW1PowerBoostCoupleArray = _dataDictionaryCC.SafeGet<IBooleanParameterArray>(
                "DemodLTE_DL_U_CW1_BoostCpl_Array");
            m_dlUserCW0EnabledArray = _dataDictionaryCC.SafeGet<IBooleanParameterArray>(
                "DemodLTE_DL_U_CW0_Enabled_Array");
            m_dlUserCW1EnabledArray = _dataDictionaryCC.SafeGet<IBooleanParameterArray>(
                "DemodLTE_DL_U_CW1_Enabled_Array");
            m_dlUserFrameIndexArray = _dataDictionaryCC.SafeGet<IEnumParameterArray>(
                "DemodLTE_DL_U_FrameIndex_Array");
            m_dlUserFrameIndexCoupleArray = _dataDictionaryCC.SafeGet<IBooleanParameterArray>(
                "DemodLTE_DL_U_FrameIndexCpl_Array");
            // The allocation count array comes first, then the allocation list arrays with one
            // list per user. The Alloc part of each key marks per-allocation data.
            m_dlAllocCountArray = _dataDictionaryCC.SafeGet<IIntParameterArray>(
                "DemodLTE_DL_U_Count_Array");
            m_dlAllocRbStart = _dataDictionaryCC.SafeGet<IListParameterArray>(
                "DemodLTE_DL_U_Alloc_RbStart_Array");
            m_dlAllocRbEnd = _dataDictionaryCC.SafeGet<IListParameterArray>(
                "DemodLTE_DL_U_Alloc_RbEnd_Array");
            m_dlAllocSlotStart = _dataDictionaryCC.SafeGet<IListParameterArray>(
                "DemodLTE_DL_U_Alloc_SlotStart_Array");
            m_dlAllocSlotEnd = _dataDictionaryCC.SafeGet<IListParameterArray>(
                "DemodLTE_DL_U_Alloc_SlotEnd_Array");
            m_dlAllocModType = _dataDictionaryCC.SafeGet<IListParameterArray>(
                "DemodLTE_DL_U_Alloc_ModType_Array");
            m_dlAllocCW1ModType = _dataDictionaryCC.SafeGet<IListParameterArray>(
                "DemodLTE_DL_U_Alloc_CW1_ModType_Array");
            m_dlAllocPowerBoost = _dataDictionaryCC.SafeGet<IListParameterArray>(
                "DemodLTE_DL_U_Alloc_Boost_Array");
            m_dlAllocCW1PowerBoost = _dataDictionaryCC.SafeGet<IListParameterArray>(
                "DemodLTE_DL_U_Alloc_CW1_Boost_Array");
            m_dlAllocEpre = _dataDictionaryCC.SafeGet<IListParameterArray>(
                "DemodLTE_DL_U_Alloc_PerAntennaEPRE_Array");
            m_dlAllocFrameIndex = _dataDictionaryCC.SafeGet<IListParameterArray>(
                "DemodLTE_DL_U_Alloc_FrameIndex_Array");
        }

        /// <summary>
        /// Rebuilds demod.ManualDownlinkUsers from the carrier dictionary in this order: read the
        /// user count, refresh the cached downlink references, clear the list, then append one user
        /// per index with its allocations. The user count must not exceed the 50 entries of
        /// UserNames, and every per-user array must cover that count.
        /// </summary>
        void CopyDownlinkParametersToUI(IDataDictionary _dataDictionaryCC, IDataDictionary _dataDictionary, DemodLTE demod, LteCevmUserMapping _userMapping)
        {
            // The count is read before the references are refreshed. Both come from the same
            // dictionary, so this order does not change the result.
            int numUsers = _dataDictionaryCC.SafeGet<IIntParameter>("DemodLTE_DL_Count").Value;
            // Must come before the loop, which reads only the cached fields.
            UpdateLocalReferenceForDownlink(_dataDictionaryCC);

            LteDownlinkUsers dlUsers = demod.ManualDownlinkUsers;
            // Cleared first, so repeated calls replace the list instead of appending to it.
            dlUsers.Clear();

            for (int userIndex = 0; userIndex < numUsers; userIndex++)
            {
                _LteDownlinkUser dlUser = dlUsers.NewUser();

                // Names come from the static table by position, so user index 0 becomes User01.
                dlUser.Name = UserNames[userIndex];
                dlUser.Include = IncludeToBool((LteInclude)m_dlUserIncludeArray[userIndex].Value);
                dlUser.RNTI = m_dlUserRntiArray[userIndex].Value;
                dlUser.UERSActive = m_dlUserUERSActiveArray[userIndex].Value;
                dlUser.UERSInclude = IncludeToBool((LteInclude)m_dlUserUERSIncludeArray[userIndex].Value);
                dlUser.UERSPowerBoost = m_dlUserUERSPowerBoostArray[userIndex].Value;
                dlUser.UERSTxPortNo = (LteUERSTxPortNo)m_dlUserUERSTxPortNumberArray[userIndex].Value;
                dlUser.UERSNScId = (LteUERSNScId)m_dlUserUERSNScIdArray[userIndex].Value;
                dlUser.Precoding = (LtePrecodingType)m_dlUserPrecodingTypeArray[userIndex].Value;
                dlUser.NumOfLayers = m_dlUserNumLayersArray[userIndex].Value;
                dlUser.NumOfCodeWords = m_dlUserNumCodeWordsArray[userIndex].Value;
                dlUser.CDD = (LteCDDType)m_dlUserCDDArray[userIndex].Value;
                dlUser.CodeBookIdx = m_dlUserCodeBookIndexArray[userIndex].Value;
                dlUser.ModType = (LteModFormatType)m_dlUserModTypeArray[userIndex].Value;
                // Each Couple flag is copied right after its value, from the same user index.
                dlUser.ModTypeCouple = m_dlUserModTypeCoupleArray[userIndex].Value;
                dlUser.PowerBoost = m_dlUserPowerBoostArray[userIndex].Value;
                dlUser.PowerBoostCouple = m_dlUserPowerBoostCoupleArray[userIndex].Value;
                dlUser.PerAntennaEPRE = m_dlUserEpreArray[userIndex].Value;
                dlUser.PerAntennaEPRECouple = m_dlUserEpreCoupleArray[userIndex].Value;
                dlUser.CW1ModType = (LteModFormatType)m_dlUserCW1ModTypeArray[userIndex].Value;
                dlUser.CW1ModTypeCouple = m_dlUserCW1ModTypeCoupleArray[userIndex].Value;
                dlUser.CW1PowerBoost = m_dlUserCW1PowerBoostArray[userIndex].Value;
                dlUser.CW1PowerBoostCouple = m_dlUserCW1PowerBoostCoupleArray[userIndex].Value;
                dlUser.CW0Enable = m_dlUserCW0EnabledArray[userIndex].Value;
                dlUser.CW1Enable = m_dlUserCW1EnabledArray[userIndex].Value;
                dlUser.FrameIndex = (LteFrameNum)m_dlUserFrameIndexArray[userIndex].Value;
                dlUser.FrameIndexCouple = m_dlUserFrameIndexCoupleArray[userIndex].Value;

                // Allocation count for this user. A count of zero leaves the user with no
                // allocations.
                int numAllocs = m_dlAllocCountArray[userIndex].Value;
                for (int allocIndex = 0; allocIndex < numAllocs; allocIndex++)
                {
                    _LteAllocation alloc = dlUser.Allocations.NewAlloc();
                    // Allocation index 0 gets Alloc01 and index 9 gets Alloc10.
                    alloc.Name = m_allocNames[allocIndex];
                    // Each list item is read by allocation index and cast to the type of its
                    // property: int for RB and slot bounds, double for boosts and EPRE, and the
                    // enum types for modulation and frame index.
                    alloc.RBStart = (int)m_dlAllocRbStart[userIndex].Value[allocIndex];
                    alloc.RBEnd = (int)m_dlAllocRbEnd[userIndex].Value[allocIndex];
                    alloc.SlotStart = (int)m_dlAllocSlotStart[userIndex].Value[allocIndex];
                    alloc.SlotEnd = (int)m_dlAllocSlotEnd[userIndex].Value[allocIndex];
                    alloc.ModType = (LteModFormatType)m_dlAllocModType[userIndex].Value[allocIndex];
                    alloc.PowerBoost = (double)m_dlAllocPowerBoost[userIndex].Value[allocIndex];
                    alloc.PerAntennaEPRE = (double)m_dlAllocEpre[userIndex].Value[allocIndex];
                    alloc.CW1ModType = (LteModFormatType)m_dlAllocCW1ModType[userIndex].Value[allocIndex];
                    alloc.CW1PowerBoost = (double)m_dlAllocCW1PowerBoost[userIndex].Value[allocIndex];
                    alloc.FrameIndex = (LteFrameNum)m_dlAllocFrameIndex[userIndex].Value[allocIndex];
                }
            }
        }

        /// <summary>
        /// Rebuilds demod.ManualUplinkUsers in the same order as the downlink copy: count,
        /// reference refresh, clear, then one user per index. Each user gets its common fields, a
        /// PUSCH with its allocation list, a PUCCH whose stored entries are folded into slot pairs,
        /// and single PRACH and SRS settings. The user count must stay within the 50 names of
        /// UserNames.
        /// </summary>
        void CopyUplinkParametersToUI(IDataDictionary _dataDictionaryCC, IDataDictionary _dataDictionary, DemodLTE demod, LteCevmUserMapping _userMapping)
        {
            int numUsers = _dataDictionaryCC.SafeGet<IIntParameter>("DemodLTE_UL_Count").Value;
            // Must come before the loop, because every per-user read below goes through the cached
            // fields.
            UpdateLocalReferenceForUplink(_dataDictionaryCC);

            LteUplinkUsers ulUsers = demod.ManualUplinkUsers;
            ulUsers.Clear();

            for (int userIndex = 0; userIndex < numUsers; userIndex++)
            {
                _LteUplinkUser ulUser = ulUsers.NewUser();
                // Uplink users share the name table with downlink users, so user index 3 is User04
                // in both directions.
                ulUser.Name = UserNames[userIndex];
                ulUser.CellID = m_ulUserCellIdArray[userIndex].Value;
                ulUser.RNTI = m_ulUserRntiArray[userIndex].Value;
                ulUser.SysFrameNo = m_ulUserSysFrameNoArray[userIndex].Value;
                ulUser.GroupHopping = m_ulUserGroupHoppingArray[userIndex].Value;
                ulUser.SequenceHopping = m_ulUserSeqHoppingArray[userIndex].Value;
                // The DMRS include flags belong to the user, not to the channel objects filled
                // below.
                ulUser.IncludePuschDmrs = UIHelper.IncludeToBool((LteInclude)m_ulUserPuschDmrsIncludeArray[userIndex].Value);
                ulUser.IncludePucchDmrs = UIHelper.IncludeToBool((LteInclude)m_ulUserPucchDmrsIncludeArray[userIndex].Value);

                // PUSCH values are copied in pairs: each value is followed by its couple flag
                // where one exists.
                _LtePUSCH puschUser = ulUser.PUSCH;
                puschUser.Include = IncludeToBool((LteInclude)m_ulUserPuschIncludeArray[userIndex].Value);
                puschUser.Active = m_ulUserPuschActiveArray[userIndex].Value;
                puschUser.SyncSlot = m_ulUserPuschSyncSlotArray[userIndex].Value;
                puschUser.AutoSync = m_ulUserPuschAutoSyncArray[userIndex].Value;
                puschUser.UseChannelParams = m_ulUserPuschUseChParamsArray[userIndex].Value;
                puschUser.n_dmrs1 = m_ulUserPuschNDmrs1Array[userIndex].Value;
                puschUser.n_dmrs2 = m_ulUserPuschNDmrs2Array[userIndex].Value;
                puschUser.DeltaSS = m_ulUserPuschDeltaSsArray[userIndex].Value;
                puschUser.RBStart = m_ulUserPuschRbStartArray[userIndex].Value;
                puschUser.RBStartCouple = m_ulUserPuschRbStartCoupleArray[userIndex].Value;
                puschUser.RBEnd = m_ulUserPuschRbEndArray[userIndex].Value;
                puschUser.RBEndCouple = m_ulUserPuschRbEndCoupleArray[userIndex].Value;
                puschUser.ModType = (LteModFormatType)m_ulUserPuschModTypeArray[userIndex].Value;
                puschUser.ModTypeCouple = m_ulUserPuschModTypeCoupleArray[userIndex].Value;
                puschUser.PowerBoost = m_ulUserPuschPowerBoostArray[userIndex].Value;
                puschUser.PowerBoostCouple = m_ulUserPuschPowerBoostCoupleArray[userIndex].Value;
                puschUser.DmrsGroup = m_ulUserPuschDmrsGroupArray[userIndex].Value;
                puschUser.DmrsGroupCouple = m_ulUserPuschDmrsGroupCoupleArray[userIndex].Value;
                puschUser.DmrsSeq = m_ulUserPuschDmrsSeqArray[userIndex].Value;
                puschUser.DmrsSeqCouple = m_ulUserPuschDmrsSeqCoupleArray[userIndex].Value;
                puschUser.DmrsCyclicShift = m_ulUserPuschDmrsCyclicShiftArray[userIndex].Value;
                puschUser.DmrsCyclicShiftCouple = m_ulUserPuschDmrsCyclicShiftCoupleArray[userIndex].Value;
                puschUser.DmrsPowerBoost = m_ulUserPuschDmrsPowerBoostArray[userIndex].Value;
                puschUser.DmrsPowerBoostCouple = m_ulUserPuschDmrsPowerBoostCoupleArray[userIndex].Value;
                puschUser.Mirroring = (LtePuschMirroring)m_ulUserPuschMirroringArray[userIndex].Value;
                puschUser.MirroringCouple = m_ulUserPuschMirroringCoupleArray[userIndex].Value;
                puschUser.FreqHopping = (LteFreqHoppingType)m_ulUserPuschFreqHoppingArray[userIndex].Value;
                puschUser.FreqHoppingOffset = m_ulUserPuschFreqHopOffsetArray[userIndex].Value;
                puschUser.n_sb = m_ulUserPuschFreqHopNsbArray[userIndex].Value;
                puschUser.UseCSFromDCI = m_UlUserPuschCSFromDciArray[userIndex].Value;
                puschUser.CSFieldFromDCI = m_UlUserPuschCSFieldArray[userIndex].Value;
                puschUser.LayerIdx = m_UlUserPuschLayerIndexArray[userIndex].Value;
                puschUser.OCC = (LteOCC)m_UlUserPuschOccArray[userIndex].Value;

                // PUSCH allocation count. Each allocation reads item allocIndex from every PUSCH
                // slot list of this user.
                int numAllocs = m_ulPuschSlotCountArray[userIndex].Value;
                for (int allocIndex = 0; allocIndex < numAllocs; allocIndex++)
                {
                    // PUSCH allocations get no name, unlike downlink allocations, and no end slot
                    // is set on them.
                    _LteAllocation alloc = puschUser.Allocations.NewAlloc();
                    alloc.RBStart = (int)m_ulPuschSlotRbStart[userIndex].Value[allocIndex];
                    alloc.RBEnd = (int)m_ulPuschSlotRbEnd[userIndex].Value[allocIndex];
                    alloc.SlotStart = (int)m_ulPuschSlotSlotStart[userIndex].Value[allocIndex];
                    alloc.ModType = (LteModFormatType)m_ulPuschSlotModType[userIndex].Value[allocIndex];
                    alloc.PowerBoost = (double)m_ulPuschSlotPowerBoost[userIndex].Value[allocIndex];
                    alloc.DmrsGroup = (int)m_ulPuschSlotDmrsGroup[userIndex].Value[allocIndex];
                    alloc.DmrsSeq = (int)m_ulPuschSlotDmrsSeq[userIndex].Value[allocIndex];
                    alloc.DmrsCyclicShift = (int)m_ulPuschSlotDmrsCyclicShift[userIndex].Value[allocIndex];
                    alloc.DmrsPowerBoost = (double)m_ulPuschSlotDmrsPowerBoost[userIndex].Value[allocIndex];
                    alloc.Mirroring = (LtePuschMirroring)m_ulPuschSlotMirroring[userIndex].Value[allocIndex];
                }

                _LtePUCCH pucchUser = ulUser.PUCCH;
                pucchUser.Include = IncludeToBool((LteInclude)m_ulUserPucchIncludeArray[userIndex].Value);
                pucchUser.Active = m_ulUserPucchActiveArray[userIndex].Value;
                pucchUser.SyncSlot = m_ulUserPucchSyncSlotArray[userIndex].Value;
                pucchUser.AutoSync = m_ulUserPucchAutoSyncArray[userIndex].Value;
                pucchUser.UseChannelParams = m_ulUserPucchUseChParamsArray[userIndex].Value;
                pucchUser.N_RB2 = m_ulUserPucchNRb2Array[userIndex].Value;
                pucchUser.N_CS1 = m_ulUserPucchNCs1Array[userIndex].Value;
                pucchUser.N1 = m_ulUserPucchN1Array[userIndex].Value;
                pucchUser.N1Couple = m_ulUserPucchN1CoupleArray[userIndex].Value;
                pucchUser.N2 = m_ulUserPucchN2Array[userIndex].Value;
                pucchUser.N3 = m_ulUserPucchN3Array[userIndex].Value;
                pucchUser.N3Couple = m_ulUserPucchN3CoupleArray[userIndex].Value;
                pucchUser.Delta_shift_PUCCH = m_ulUserPucchDeltaShiftArray[userIndex].Value;
                pucchUser.RBStart = m_ulUserPucchFirstRbArray[userIndex].Value;
                pucchUser.RBStartCouple = m_ulUserPucchFirstRbCoupleArray[userIndex].Value;
                pucchUser.Format = (LtePucchFormatType)m_ulUserPucchFormatArray[userIndex].Value;
                pucchUser.FormatCouple = m_ulUserPucchFormatCoupleArray[userIndex].Value;
                pucchUser.CyclicShift = m_ulUserPucchCyclicShiftArray[userIndex].Value;
                pucchUser.CyclicShiftCouple = m_ulUserPucchCyclicShiftCoupleArray[userIndex].Value;
                pucchUser.OS = (LteOsIndexType)m_ulUserPucchOsArray[userIndex].Value;
                pucchUser.OSCouple = m_ulUserPucchOsCoupleArray[userIndex].Value;
                pucchUser.PowerBoost = m_ulUserPucchPowerBoostArray[userIndex].Value;
                pucchUser.PowerBoostCouple = m_ulUserPucchPowerBoostCoupleArray[userIndex].Value;
                pucchUser.DmrsGroup = m_ulUserPucchDmrsGroupArray[userIndex].Value;
                pucchUser.DmrsGroupCouple = m_ulUserPucchDmrsGroupCoupleArray[userIndex].Value;
                pucchUser.DmrsPowerBoost = m_ulUserPucchDmrsPowerBoostArray[userIndex].Value;
                pucchUser.DmrsPowerBoostCouple = m_ulUserPucchDmrsPowerBoostCoupleArray[userIndex].Value;

                // numAllocs is reused for the PUCCH entry count; the PUSCH loop is already done
                // with it.
                numAllocs = m_ulPucchSlotCountArray[userIndex].Value;
                // Each pass consumes two stored entries, slot 0 and then slot 1, because
                // allocIndex is advanced again inside the body. With numAllocs = 4, entries 0 and
                // 1 fill the first pair and entries 2 and 3 fill the second, giving two passes. With
                // an odd count the last entry fills both slots of the last pair.
                for (int allocIndex = 0; allocIndex < numAllocs; allocIndex++)
                {
                    // Each pass appends one allocation and then fetches the one after it. This
                    // relies on the collection holding an item at alloc.Index + 1 once NewAlloc
                    // returns.
                    _LteAllocation alloc = pucchUser.Allocations.NewAlloc();

                    // In CortexA we have 1ms alloc while in CortextM we have 0.5ms frame. Thus create and copy alloc for both slots.
                    _LteAllocation allocSlot1 = pucchUser.Allocations.Item(alloc.Index + 1);

                    // The first slot of the pair takes the entry at the current allocIndex. With
                    // numAllocs = 4, the first pass reads entry 0 here and the second pass reads
                    // entry 2.
                    alloc.RBStart = (int)m_ulPucchSlotFirstRb[userIndex].Value[allocIndex];
                    alloc.SlotStart = (int)m_ulPucchSlotSlotStart[userIndex].Value[allocIndex];
                    alloc.Format = (LtePucchFormatType)m_ulPucchSlotFormat[userIndex].Value[allocIndex];
                    alloc.CyclicShift = (int)m_ulPucchSlotCyclicShift[userIndex].Value[allocIndex];
                    alloc.OS = (LteOsIndexType)m_ulPucchSlotOs[userIndex].Value[allocIndex];
                    alloc.PowerBoost = (double)m_ulPucchSlotPowerBoost[userIndex].Value[allocIndex];
                    alloc.DmrsGroup = (int)m_ulPucchSlotDmrsGroup[userIndex].Value[allocIndex];
                    alloc.DmrsPowerBoost = (double)m_ulPucchSlotDmrsPowerBoost[userIndex].Value[allocIndex];
                    alloc.N1 = (int)m_ulPucchSlotN1[userIndex].Value[allocIndex];
                    alloc.N3 = (int)m_ulPucchSlotN3[userIndex].Value[allocIndex];

                    // Copy to Slot1 allocation.
                    if (allocIndex + 1 < numAllocs)
                        allocIndex++;
                    // The second slot reads whichever entry the conditional step left allocIndex
                    // on. With numAllocs = 1 there is a single pass, and entry 0 fills both slots
                    // because the index is not advanced. With numAllocs = 0 the loop body never
                    // runs and PUCCH gets no allocations.
                    allocSlot1.RBStart = (int)m_ulPucchSlotFirstRb[userIndex].Value[allocIndex];
                    allocSlot1.SlotStart = (int)m_ulPucchSlotSlotStart[userIndex].Value[allocIndex];
                    allocSlot1.Format = (LtePucchFormatType)m_ulPucchSlotFormat[userIndex].Value[allocIndex];
                    allocSlot1.CyclicShift = (int)m_ulPucchSlotCyclicShift[userIndex].Value[allocIndex];
                    allocSlot1.OS = (LteOsIndexType)m_ulPucchSlotOs[userIndex].Value[allocIndex];
                    allocSlot1.PowerBoost = (double)m_ulPucchSlotPowerBoost[userIndex].Value[allocIndex];
                    allocSlot1.DmrsGroup = (int)m_ulPucchSlotDmrsGroup[userIndex].Value[allocIndex];
                    allocSlot1.DmrsPowerBoost = (double)m_ulPucchSlotDmrsPowerBoost[userIndex].Value[allocIndex];
                    allocSlot1.N1 = (int)m_ulPucchSlotN1[userIndex].Value[allocIndex];
                    allocSlot1.N3 = (int)m_ulPucchSlotN3[userIndex].Value[allocIndex];
                }

                // UL PRACH
                _LtePRACH _ltePrachUser = ulUser.PRACH;
                // PRACH holds one configuration per user, with no couple flags and no allocation
                // list.
                _ltePrachUser.Include = IncludeToBool((LteInclude)m_ulUserPrachIncludeArray[userIndex].Value);
                _ltePrachUser.Active = m_ulUserPrachActiveArray[userIndex].Value;
                _ltePrachUser.NRaPrb = m_ulUserPrachNRaPrbArray[userIndex].Value;
                _ltePrachUser.ConfigIndex = m_ulUserPrachConfigIndexArray[userIndex].Value;
                _ltePrachUser.LRSIndex = m_ulUserPrachLogicalRootSeqIndexArray[userIndex].Value;
                _ltePrachUser.CyclicShiftSet = (LtePrachCyclicShiftSetType)m_ulUserPrachCyclicShiftSetArray[userIndex].Value;
                _ltePrachUser.NCsConfig = m_ulUserPrachCyclicShiftConfigArray[userIndex].Value;
                _ltePrachUser.PreambleID = m_ulUserPrachPreambleIDArray[userIndex].Value;
                _ltePrachUser.PowerBoost = m_ulUserPrachPowerBoostArray[userIndex].Value;
                _ltePrachUser.SyncResource = m_ulUserPrachSyncResourceArray[userIndex].Value;

                // UL SRS
                _LteSRS _srsUser = ulUser.SRS;
                // SRS is copied the same way, one configuration per user.
                _srsUser.Include = IncludeToBool((LteInclude)m_ulUserSrsIncludeArray[userIndex].Value);
                _srsUser.Active = m_ulUserSrsActiveArray[userIndex].Value;
                _srsUser.SyncSlot = m_ulUserSrsSyncSlotArray[userIndex].Value;
                _srsUser.AutoSync = m_ulUserSrsAutoSyncArray[userIndex].Value;
                _srsUser.CyclicShift = m_ulUserSrsCyclicShiftArray[userIndex].Value;
                _srsUser.BWConfig = m_ulUserSrsBandwidthConfigArray[userIndex].Value;
                _srsUser.BW = m_ulUserSrsBandwidthArray[userIndex].Value;
                _srsUser.SubCarrierOffset = m_ulUserSrsSubcarrierOffsetArray[userIndex].Value;
                _srsUser.HoppingBW = m_ulUserSrsHoppingBandwidthArray[userIndex].Value;
                // The frequency-domain position array feeds NRrc.
                _srsUser.NRrc = m_ulUserSrsFreqDomainPositionArray[userIndex].Value;
                _srsUser.SubframeConfig = m_ulUserSrsSubframeConfigArray[userIndex].Value;
                _srsUser.PowerBoost = m_ulUserSrsPowerBoostArray[userIndex].Value;
                _srsUser.ConfigIndex = m_ulUserSrsConfigIndexArray[userIndex].Value;

                // True maps to Enable and false to Disable, the same mapping as the auto path.
                _srsUser.MaxUpPTS = (m_ulUserSrsMaxUpPTSArray[userIndex].Value) ? LteSRSMaxUpPTSEnable.Enable : LteSRSMaxUpPTSEnable.Disable;
                _srsUser.NraS1 = m_ulUserSrsNraS1Array[userIndex].Value;
                _srsUser.NraS6 = m_ulUserSrsNraS6Array[userIndex].Value;
            }


        }

        /// <summary>
        /// Groups several parameter arrays that each hold one element per user, so one call can
        /// preset or copy a whole user's configuration across every array. It keeps the arrays
        /// exactly as passed in.
        /// </summary>
        class LteUserConfig
        {
            IParameterArray[] m_paramArrays;

            /// <summary>
            /// Stores the params array itself. With no arguments the group is empty, and Preset and
            /// Copy then do nothing.
            /// </summary>
            public LteUserConfig(params IParameterArray[] relatedParamArrays)
            {
                m_paramArrays = relatedParamArrays;
            }

            /// <summary>
            /// Resets the element at userIndex in each grouped array through ISetting.Preset. The
            /// cast throws InvalidCastException if an element does not implement ISetting.
            /// </summary>
            public void Preset(int userIndex)
            {
                // Arrays are reset in the order they were given to the constructor.
                foreach (IParameterArray paramArray in m_paramArrays)
                    ((ISetting)paramArray[userIndex]).Preset();
            }

            /// <summary>
            /// Copies each grouped array's value at srcIndex onto dstIndex, one array at a time. If
            /// srcIndex equals dstIndex, each value is written back to itself. Elements must
            /// implement IDataObject for the casts to succeed.
            /// </summary>
            public void Copy(int srcIndex, int dstIndex)
            {
                foreach (IParameterArray paramArray in m_paramArrays)
                {
                    IDataObject dstObj = (IDataObject)paramArray[dstIndex];
                    IDataObject srcObj = (IDataObject)paramArray[srcIndex];
                    // Only Value is copied; any other state on the destination object stays as it
                    // was.
                    dstObj.Value = srcObj.Value;
                }
            }
        }
        #endregion
        /// <summary>
        /// Only LteInclude.Include gives true; NoInclude and any other enum value give false. Every
        /// include flag copied in this class depends on that mapping.
        /// </summary>
        public static bool IncludeToBool(LteInclude target)
        {
            return (target == LteInclude.Include);
        }

        /// <summary>
        /// Inverse of IncludeToBool: false gives NoInclude and true gives Include, so converting a
        /// bool and back returns the same bool.
        /// </summary>
        public static LteInclude BoolToInclude(bool target)
        {
            return ((target == false) ? LteInclude.NoInclude : LteInclude.Include);
        }
    }
}

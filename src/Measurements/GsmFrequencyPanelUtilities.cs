/*
 * Produces the channel-number (ARFCN) label for a GSM centre frequency and adds spaces to grouped
 * frequency text. The ARFCN, BmtARFCN and BmtFrequency parameters are looked up once, when the
 * object is built. An ArfcnManager built over the same dictionary converts between frequencies and
 * channel numbers. The three-argument constructor also stores an event connection manager, and the
 * panel context handlers use it to connect events when the panel becomes active and disconnect
 * them when it becomes inactive.
 */
using System;
using Agilent.SA.UIUtils.FormUtil;
using Agilent.SA.Application;
using Agilent.SA.InstInterfaces;
using Agilent.SA.PlatformDatabase;
using Agilent.SA.Utils;
using Agilent.SA.Vsa;
using Keysight.SA.Data;
using Agilent.SA.AppCommon;

namespace Agilent.SA.Measurements
{
    public class GsmFrequencyPanelUtilities
    {
        /// <summary>
        /// The data dictionary which has all the gsm center frequency related parameters.
        /// </summary>
        IDataDictionary m_dict;

        SoftPanelContainer m_softPanelContainer;
        /// <summary>
        /// Assigned only by the three-argument constructor; the dictionary-only constructor leaves
        /// it null.
        /// </summary>
        EventConnectionManager m_eventConnectionManager;

        /// <summary>
        /// GSM ARFCN Manager.
        /// </summary>
        ArfcnManager m_arfcnManager;

        /// <summary>
        /// GSM medium ARFCN frequency.
        /// </summary>
        IDoubleParameterArray m_bmtFrequencyArray;

        /// <summary>
        /// GSM medium ARFCN.
        /// </summary>
        IIntParameterArray m_bmtArfcnArray;

        /// <summary>
        /// GSM channel number.
        /// </summary>
        IIntParameter m_arfcn;

        public GsmFrequencyPanelUtilities(IDataDictionary dict)
        {
            m_dict = dict;
            BindData();
            m_arfcnManager = new ArfcnManager(m_dict);
        }

        public GsmFrequencyPanelUtilities(IApplication app, SoftPanelContainer softPanelContainer, EventConnectionManager eventConnectionManager)
        {
            m_dict = app.DataDictionary;
            m_softPanelContainer = softPanelContainer;
            m_eventConnectionManager = eventConnectionManager;

            BindData();
            m_arfcnManager = new ArfcnManager(m_dict);
        }

        void BindData()
        {
            // The three parameters are bound once, so later lookups reuse these references instead
            // of querying the dictionary again.
            m_arfcn = m_dict.SafeGet<IIntParameter>("ARFCN");
            m_bmtArfcnArray = m_dict.SafeGet<IIntParameterArray>("BmtARFCN");
            m_bmtFrequencyArray = m_dict.SafeGet<IDoubleParameterArray>("BmtFrequency");
        }

        private void OnFrequencyPanel_ActiveContext(object sender, EventArgs e)
        {
            // Events are connected only when they are not already connected, while the inactive
            // handler below always disconnects them.
            if (!m_eventConnectionManager.IsConnected)
            {
                m_eventConnectionManager.ConnectEvents();
            }
        }

        private void OnFrequencyPanel_InActiveContext(object sender, EventArgs e)
        {
            m_eventConnectionManager.DisconnectEvents();
        }

        /// <summary>
        /// Gsm copy main unique functionality
        /// </summary>
        public string InsertSpaceEveryThreeDigit(string freq)
        {
            // Only text ending in "Hz" is changed, and it is expected to contain a dot and a space
            // before the unit. Example: "1.234567890 GHz" has dotPos 1 and its space at 11, so
            // numPartLength is 10. The first space goes in at 1+3+1 = 5, giving "1.234 567890
            // GHz". The second goes in at 6+3 = 9, giving "1.234 567 890 GHz".
            if (freq.EndsWith("Hz"))     //Hz 
            {
                int dotPos = freq.IndexOf(".");                      // "."
                int numPartLength = freq.IndexOf(" ") - dotPos;
                int cnt = 0;

                // G
                if (numPartLength > 6)                      
                {
                    cnt = dotPos + 3 + 1;
                    freq = freq.Insert(cnt, " ");
                    cnt++;
                }
                // M
                if (numPartLength > 9)                      
                {
                    cnt += 3;
                    freq = freq.Insert(cnt, " ");
                }
            }
            return freq;
        }

        public string GetArfcnString(double centerFreq)
        {
            bool belowOrAboveGsmBMT = false;
            // Only elements 0 and 2 of the BMT arrays are read here; they serve as the lowest and
            // highest band points.
            if (centerFreq < m_bmtFrequencyArray[0].Value)
            {
                belowOrAboveGsmBMT = true;
                return "< " + m_bmtArfcnArray[0].FormattedValue;
            }

            if (centerFreq > m_bmtFrequencyArray[2].Value)
            {
                belowOrAboveGsmBMT = true;
                return "> " + m_bmtArfcnArray[2].FormattedValue;
            }

            if (!belowOrAboveGsmBMT)
            {
                // The computed channel is converted back to a frequency, and the difference from
                // the input, when it is at least 1.0 in either direction in the units of the
                // frequency values, picks the "> " or "< " prefix. The number shown is always the
                // ARFCN parameter's formatted value.
                int Arfcn = m_arfcnManager.FrequencyToArfcn(centerFreq);
                double freqOff = centerFreq - m_arfcnManager.ArfcnToFrequency(Arfcn);
                if (freqOff >= 1.0)
                {
                    return "> " + m_arfcn.FormattedValue;
                }
                else if (freqOff <= -1.0)
                {
                    return "< " + m_arfcn.FormattedValue;
                }
            }
            return m_arfcn.FormattedValue;
        }
    }
}

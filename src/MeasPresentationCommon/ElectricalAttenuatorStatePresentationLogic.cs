/*
 * Keeps a softkey's binary element hidden while the "Electrical Atten State" boolean parameter is
 * true and visible while it is false. The visibility is set only when the parameter's value
 * changes, not at construction.
 */
using System;

using Agilent.SA.InstInterfaces;

using Keysight.SA.Data;

namespace MeasPresentationCommon
{
    public class ElectricalAttenuatorStatePresentationLogic
    {
        public ElectricalAttenuatorStatePresentationLogic(SoftkeyAbstraction softkey, IDataDictionary dataDictionary)
        {
            Softkey = softkey;
            DataDictionary = dataDictionary;

            // The subscription comes after DataDictionary is assigned because the
            // ElectricalAttenuatorState property looks the parameter up through it.
            ElectricalAttenuatorState.AfterValueChanged += OnElectricalAttenuatorStateChanged;
        }

        public SoftkeyAbstraction Softkey { get; private set; }

        public IDataDictionary DataDictionary { get; private set; }

        /// <summary>
        /// The parameter is fetched from the dictionary on every read rather than cached.
        /// </summary>
        private IBooleanParameter ElectricalAttenuatorState { get { return DataDictionary.SafeGet<IBooleanParameter>("Electrical Atten State"); } }

        private void OnElectricalAttenuatorStateChanged(object sender, EventArgs e)
        {
            if (ElectricalAttenuatorState.Value)
            {
                Softkey.BinaryElementVisible = false;
            }
            else
            {
                Softkey.BinaryElementVisible = true;
            }
        }
    }

    public abstract class SoftkeyAbstraction
    {
        public abstract bool BinaryElementVisible { get; set; }
    }
}

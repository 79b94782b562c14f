/*
 * Shows the acquisition bandwidth on the PVT display. Span's value is copied into a private
 * frequency parameter, used only for formatting, and the result is written into the display's RBW
 * annotation slot on the display's thread whenever Span changes. ConnectEvents also runs this
 * update once at once.
 */
using System.Windows.Forms;
using Agilent.SA.Types;
using Agilent.SA.GPSA;
using Agilent.SA.Panel;
using Agilent.SA.InstInterfaces;
using Agilent.SA.Dbase;
using Agilent.SA.Utils;
using Agilent.SA.Application;
using Keysight.SA.Data;
using Keysight.Ccl.Api.UI;
using Keysight.SA.Utilities;
using ApplicationRes = Agilent.SA.Application.ResourceCatalog;

namespace Agilent.SA.Measurements.Rtsa
{
	internal class PvtBandwidthDisplayAdapter : BandwidthDisplayAdapter
	{
        private IFrequencyParameter m_span;

        /// <summary>
        /// Never registered in the data dictionary. It exists only to turn Span into display text
        /// with the format and accuracy set in the constructor.
        /// </summary>
        private IFrequencyParameter m_xAcqBwAnnot;  // used to format the acq bw on the screen

	    internal PvtBandwidthDisplayAdapter(GPSADisplay display, IDataDictionary state)
			: base(display, state)
		{
            m_span = state.SafeGet<IFrequencyParameter>("Span");

            m_xAcqBwAnnot = new FrequencyParameter();
            m_xAcqBwAnnot.FormatString = "{0:A4}Hz";
            m_xAcqBwAnnot.Accuracy = new ComplexAccuracy(12);

            m_xAcqBwAnnot.Value = m_span.Value;
		}

        /// <summary>
        /// Left empty, so this adapter sets up nothing here. Its only subscription is the Span
        /// handler added in ConnectEvents.
        /// </summary>
        protected override void InitializeDataObjects()
        {
        }

        protected override void InitializeEvents()
        {
        }

        public override void ConnectEvents()
        {
            base.ConnectEvents();

            m_span.AfterValueChanged += OnSpanChanged;
            // The direct call shows the current span immediately instead of waiting for the first
            // change.
            OnSpanChanged(this, System.EventArgs.Empty);
        }

        public override void DisconnectEvents()
        {
            // Unsubscribes before calling the base, the reverse of the order in ConnectEvents.
            m_span.AfterValueChanged -= OnSpanChanged;

            base.DisconnectEvents();
        }


        private void OnSpanChanged(object sender, System.EventArgs e)
        {
            m_xAcqBwAnnot.Value = m_span.Value;

            MethodInvoker invoke = delegate()
            {
                m_display.Annotation.XAxis.Rbw.FormatedString = m_xAcqBwAnnot.FormattedValue;
                m_display.RefreshAnnotation = true;
            };

            // The annotation update is queued to the display's thread, and the refresh flag tells
            // the display to redraw the annotations.
            ControlsHelper.SafeBeginInvoke(m_display, invoke);
        }

	}
}

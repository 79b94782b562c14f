/*
 * A graph display for PVT results. It forces a time-domain x-axis, hides or renames the frequency
 * annotations, shows second-based edge labels and a scale-per-division readout, and enables the
 * range of PVT traces. Initialize must run after construction; PvtResultData calls it.
 */
using System.Drawing;
using System.Collections.Generic;
using Agilent.SA.GPSA;
using Agilent.SA.Graph;
using Agilent.SA.Utils;

namespace Agilent.SA.Measurements.Rtsa
{
    public class PvtDisplay : GPSADisplay
    {
        public PvtDisplay(int numOfTraces)
            : base(numOfTraces)
        {
            InitializeComponent();
            // Set in the constructor, before Initialize configures the annotations.
            ForceTimeDomain = true;
        }
        
        public void Initialize()
        {
            Title = "Power Versus Time";
            TitleVisible = true;

            Name = "PvtDisplay";
            Annotation.XOffset = -35;

            // Turn off all the frequency specific text values
            ((SimpleTextDisplay)Annotation.XAxis.Vbw).Visible = false;
            ((SimpleTextDisplay)Annotation.XAxis.Rbw).Name = Application.ResourceCatalog.SoftpanelResources.AcqBW;
            // The Rbw text then comes from outside; PvtBandwidthDisplayAdapter writes it as an
            // acquisition bandwidth.
            Annotation.XAxis.Rbw.UseExternalFormat = true;
            ((SimpleTextDisplay)Annotation.XAxis.X1).Name = string.Empty;
            ((SimpleTextDisplay)Annotation.XAxis.X2).Name = string.Empty;

            ((SimpleTextDisplay)XLeftText).Visible = true;
            // Edge labels show seconds with four decimals.
            XLeftText.FormatedString = "{0:F4}s";
            XLeftText.FormatType = "F4";
            ((SimpleTextDisplay)XRightText).Visible = true;
            XRightText.FormatedString = "{0:F4}s";
            XRightText.FormatType = "F4";

            // Initialize time specific values
            Annotation.XAxis.FreqOffset = new TimeDisplay(Application.ResourceCatalog.SoftpanelResources.ScalePerDiv);
            ((SimpleTextDisplay)Annotation.XAxis.FreqOffset).Visible = true;
            ((SimpleTextDisplay)Annotation.XAxis.FreqOffset).Name = Application.ResourceCatalog.SoftpanelResources.ScalePerDiv;
            // Initial format only. PvtSweptDisplayAdapter replaces it to match the displayed scale
            // value.
            Annotation.XAxis.FreqOffset.FormatType = "0.000";

            ConfigureTraces();
        }

        public override void UpdateConfig()
        {

        }

        /// <summary>
        /// Every assignment reapplies trace colors and coordinates through OnTraceListChanged.
        /// </summary>
        public override List<int> TraceList
        {
            get { return base.TraceList; }
            set
            {
                base.TraceList = value;
                OnTraceListChanged();
            }
        }

        /// <summary>
        /// Enables the inclusive index range from RtsaCommon, giving each trace 1024 valid points.
        /// Only the first trace is switched on, with ViewMode false.
        /// </summary>
        private void ConfigureTraces()
        {
            int startIndex = RtsaCommon.GetPvtStartIndex();
            int endIndex = RtsaCommon.GetPvtEndIndex();

            List<int> validTraces = new List<int>();
            for (int ii = startIndex; ii <= endIndex; ++ii)
            {
                validTraces.Add(ii);
                this.Traces.Items[ii].NumValidPoints = 1024;
            }
            
            // Assigning through the property, rather than the base, triggers OnTraceListChanged.
            TraceList = validTraces;

            Traces.Items[startIndex].On = true;
            Traces.Items[startIndex].ViewMode = false;
        }

        /// <summary>
        /// Colors are picked by trace index modulo the palette length; for example, trace 13 with
        /// 12 colors takes color 1. Empty palettes are skipped, which avoids a modulo by zero.
        /// </summary>
        private void OnTraceListChanged()
        {
            // go through the traces and assign a color to each of them.
            Color[] colors = Traces.GetTraceColors();
            Color[] dimColors = Traces.GetTraceDimColors();
            foreach (int tr in TraceList)
            {
                Traces.Items[tr].UseParentCoordinate = true;
            }
            if (colors.Length > 0)
            {
                foreach (int tr in TraceList)
                {
                    int colorIndex = tr % colors.Length;
                    Traces.Items[tr].NormalColor = colors[colorIndex];
                }
            }

            if (dimColors.Length > 0)
            {
                foreach (int tr in TraceList)
                {
                    int colorIndex = tr % dimColors.Length;
                    Traces.Items[tr].ViewColor = dimColors[colorIndex];
                }
            }
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        }
    }
}

/*
 * Draws a histogram-style graph on top of GPSADisplay. The constructor records trace 0's starting
 * color and can swap it for white, copying it to the limit trace. It also sets magnitude drawing,
 * hides the VBW annotation and turns on the histogram graticule. After the base data pass,
 * OnDrawAfterData reapplies the color from GetTraceColor and redraws every trace that is on and
 * has data, then the limit trace in trace 0's color. Because the color is chosen again on each
 * draw, IsWhiteTrace can be changed at any time and takes effect on the next paint.
 */
namespace Agilent.SA.GPSA
{
    using Agilent.SA.GpsaEngine.GpsaAPI;
    using Agilent.SA.Graph;
    using Agilent.SA.Graph.DrawEngine;
    using Agilent.SA.UserInterface.Presentation.AppFramework;
    using Agilent.SA.UserInterface.Presentation.Controls;
    using Agilent.SA.Vsa.Identifiers.UI.ObjectModel;
    using Agilent.SA.Vsa.UI.ObjectModel;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using Xsa.Presentation.DrawEngineBase;

    [DesignerCategory("")]
    public class HistogramDisplay : GPSADisplay
    {
        /// <summary>
        /// Trace 0's color as the base display set it, captured in the constructor so GetTraceColor
        /// can fall back to it whenever IsWhiteTrace is false.
        /// </summary>
        private System.Drawing.Color m_defaultNormalColor;
        private IContainer components;
        public bool UseGtcForHistogram;

        public HistogramDisplay(int numOfTraces) : base(numOfTraces)
        {
            this.InitializeComponent();
            if (numOfTraces > 0)
            {
                this.m_defaultNormalColor = base.Traces.Items[0].NormalColor;
                if (this.IsWhiteTrace)
                {
                    base.Traces.Items[0].NormalColor = this.GetTraceColor();
                    // The limit trace at LimitTraceStartIndex is kept in the same color as trace
                    // 0; OnDrawAfterData repeats this copy on every draw.
                    base.Traces.Items[LimitTraceStartIndex].NormalColor = base.Traces.Items[0].NormalColor;
                }
                base.Traces[0].DrawMode = TraceDrawMode.Magnitude;
            }
            base.Annotation.XAxis.Vbw.Visible = false;
            // The color-map settings in this block apply only if UseGtcForHistogram is already
            // true when this line runs; they set up a continuous summed map with a fixed scale
            // from 1 to 0x100 and a threshold of 1.0.
            if (this.UseGtcForHistogram)
            {
                base.CMap.Appearance = (Xsa.Presentation.DrawEngineBase.MapType)Agilent.SA.Graph.DrawEngine.MapType.Sum;
                base.CMap.ColorType = (Xsa.Presentation.DrawEngineBase.MapColorType)Agilent.SA.Graph.DrawEngine.MapColorType.AbsoluteHeight;
                base.CMap.IsSumContinuous = true;
                base.CMap.SumDataBytes = 4;
                base.CMap.IsSumScaleAuto = false;
                base.CMap.SumScaleMax = 0x100;
                base.CMap.SumScaleMin = 1;
                base.CMap.Threshold = 1.0;
            }
            base.Graticule.HistogramOn = true;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                this.components?.Dispose();
            }
            base.Dispose(disposing);
        }

        protected override void DrawColorBarGraph(Graphics g)
        {
            // The color bar is a strip 14 pixels wide against the right edge of the graticule draw
            // area, starting at Yorig and as tall as the graticule; the bar graph, if present, is
            // drawn afterwards so it lands on top.
            this.DrawColorBarGraph(g, (Xsa.Presentation.DrawEngineBase.Rectangle)new System.Drawing.Rectangle(base.Graticule.DrawArea.Right, base.Graticule.Yorig, 14, base.Graticule.Height), this);
            if (base.BarGraph != null)
            {
                base.BarGraph.Draw(g, base.Coordinate);
            }
        }

        /// <summary>
        /// Returns white when IsWhiteTrace is set and otherwise the color captured at construction,
        /// so clearing IsWhiteTrace restores the original trace color on the next draw.
        /// </summary>
        private System.Drawing.Color GetTraceColor()
        {
            System.Drawing.Color color = this.m_defaultNormalColor;
            if (this.IsWhiteTrace)
            {
                color = System.Drawing.Color.White;
            }
            return color;
        }

        private void InitializeComponent()
        {
            this.components = new Container();
            this.AutoScaleMode = AutoScaleMode.Font;
        }

        protected override void OnDrawAfterData(DrawTraceEventArgs e)
        {
            base.OnDrawAfterData(e);
            // Trace 0's color is set again on every pass, so the limit trace copy below always
            // sees the current choice.
            base.Traces.Items[0].NormalColor = this.GetTraceColor();
            base.Graticule.HistogramOn = true;
            for (int i = 0; i < base.m_TraceList.Count; i++)
            {
                // Traces that are switched off or hold no raw data are skipped rather than drawn
                // empty.
                if ((base.Traces.Items[i].RawData.Length != 0) && base.Traces.Items[i].On)
                {
                    base.Traces.Items[i].Draw(base.Coordinate, e.Graphics);
                }
            }
            if ((base.Traces.Items[LimitTraceStartIndex].RawData.Length != 0) && base.Traces.Items[LimitTraceStartIndex].On)
            {
                // The limit trace takes trace 0's color just before it is drawn, so the two always
                // match even if trace 0's color changed since the last paint.
                base.Traces.Items[LimitTraceStartIndex].NormalColor = base.Traces.Items[0].NormalColor;
                base.Traces.Items[LimitTraceStartIndex].Draw(base.Coordinate, e.Graphics);
            }
        }

        public bool IsWhiteTrace { get; set; }
    }
}

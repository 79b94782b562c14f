/*
 * Extends a spectral graph control to show trace data, limit lines, an amplitude-correction
 * (Ampcor) curve, markers and paint-time overlays. The base graph's trace slots are split into
 * fixed blocks: normal traces, limit, margin, Ampcor, DRI, limit extrema and margin extrema, and
 * the index properties locate each block. Callers hand new trace data to UpdateTraces, which
 * stores it under a lock on Traces; DrawResults later copies any pending data and picks one kind
 * of refresh from the annotation, dirty and marker flags. Limit curves are built by calling
 * ClearTraceNumWithYLimit, then LimitAssignments and SetLimitAssignments for each limit, then
 * UpdateLimitLine and UpdateLimitPassFail. The paint overrides add the Cf triangles, the DRI fill,
 * the correction trace, pass/fail text, the editor circle and the color bar.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

using Agilent.SA.UI;
using Agilent.SA.Spectrum;
using Agilent.SA.Graph;
using Agilent.SA.Graph.DrawEngine;
using Agilent.SA.FrameworkPresentation;
using Agilent.SA.Measurements;
using Agilent.SA.Measurements.SweptSA;
using Agilent.SA.GPSA.X9064A.UI;
using Keysight.NativeMemory.Arrays;
using Agilent.SA.FrameworkCore;
using Xsa.Presentation.DrawEngineBase;

namespace Agilent.SA.GPSA
{
   [DesignerCategory("")]
   public class GPSADisplay : SpectralGraph, ISynchronizedSADisplay {
      /// <summary>
      /// X value, in graph units, at which DrawCfTriangles places its pair of triangles; it is
      /// mapped to pixels through Coordinate.XTransform on every paint.
      /// </summary>
      public double CfTriangleX {
         get;
         set;
      }

      // Measurement
      Agilent.SA.Graph.HorizDisplayLine m_displayLine;               //Pnoise display line
      CommonBarGraph m_BarGraph;       // Bar graph 
      CommonBarGraphColors m_BarGraphColors; // Bar graph colors
      
      System.ComponentModel.Container components;
      const int m_numExtraDisplayLines = 4;
      /// <summary>
      /// Both arrays hold the base graph's extra display lines, taken and labelled in the
      /// constructor; their length matches NumExtraDisplayLines.
      /// </summary>
      HorizDisplayLine[] m_extraHoriDisplayLines = new HorizDisplayLine[m_numExtraDisplayLines];
      VertDisplayLine[] m_extraVertDisplayLines = new VertDisplayLine[m_numExtraDisplayLines];
      bool[] m_extraHoriDisplayLinesStates;
      bool[] m_extraVertDisplayLinesStates;

      HorizDisplayLine m_pnoiseHorzDL = new HorizDisplayLine();
      VertDisplayLine m_pnoiseVertDL = new VertDisplayLine();
      bool[] m_pnoiseHorzVertState;
      VertDisplayLine[] m_extraDispVertDLForMainCH = new VertDisplayLine[8];
      bool[] m_extraDispVertDLForMainCHStates;
      VertDisplayLine[] m_extraDispVertDLForSubCH = new VertDisplayLine[12];
      bool[] m_extraDispVertDLForSubCHStates;

      PeakAnnotation m_peakAnnot;
      /// <summary>
      /// Drawn in OnDrawAfterData; the peak excursion display is drawn with it only while this line
      /// is visible.
      /// </summary>
      HorizDisplayLine m_pkThresholdLine = new HorizDisplayLine { Label = { UseExternalFormat = true } };
      PeakExcursionDisplay m_pkExcDisplay;
      HorizDisplayLine m_correctionRefLine;
      CorrectionTrace m_correctionTrace;
      /// <summary>
      /// Data-space point where DrawTableEditorCircle marks the entry being edited; set through
      /// EditXY.
      /// </summary>
      PointD m_editXY = new PointD(0, 0);
      ResultDisplay m_thirdLineDisplay;

      /// <summary>
      /// Pending data from the last UpdateTraces call. UpdateTracesInternal reads and then nulls
      /// both fields, so each batch is copied into the graph only once.
      /// </summary>
      UserTrace[] m_traceData;
      DoubleArray[] m_scaledYData;

      /// <summary>
      /// X values shared by all limit extrema curves; each SetLimitAssignments call for a limit
      /// that is on replaces it. Its starting length of one sets the point count UpdateLimitLine
      /// uses until then.
      /// </summary>
      double[] m_xLimit;
      /// <summary>
      /// Per-limit Y buffers, indexed by limit position and sized by LimitAssignments. The first
      /// limit on a trace also serves as that trace's combined envelope buffer.
      /// </summary>
      double[][] m_yLimit;
      double[][] m_yLimitMargin;
      /// <summary>
      /// Each of these maps a trace number to the envelope buffer for that side (lower or upper)
      /// and kind (limit or margin). Entries stay until ClearTraceNumWithYLimit.
      /// </summary>
      Hashtable m_traceNumWithYLimitLower;
      Hashtable m_traceNumWithYLimitMarginLower;
      Hashtable m_traceNumWithYLimitUpper;
      Hashtable m_traceNumWithYLimitMarginUpper;
      /// <summary>
      /// Per normal trace: 0 no result, 1 pass, 2 margin, 3 fail. The value -1 in element 0 means
      /// limit testing is off and hides the pass/fail text.
      /// </summary>
      int[] m_tracePassFail;

      /// <summary>
      /// While set, UpdateAmpcor and UpdateMPAdapterAmpcor write the Ampcor slot and
      /// OnDrawAfterData draws the editor circle; m_editLimit also enables the circle.
      /// </summary>
      bool m_editAmpcor;
      bool m_editLimit;

      /// <summary>
      /// Reallocated on each paint that draws the DRI fill, sized to trace 0's raw data.
      /// </summary>
      System.Drawing.PointF[] m_driPoints;
      bool m_driTraceOn;
      /// <summary>
      /// These refresh flags are read and cleared by DrawResults, which turns the highest-priority
      /// set flag into a single repaint.
      /// </summary>
      bool m_refreshAnnotation;
      bool m_refreshMarkers;
      /// <summary>
      /// When set, UpdateMarkers copies only markers on trace 1 and the color bar is drawn beside
      /// the graticule.
      /// </summary>
      bool m_drawSpectColorBar;
      protected bool m_screenAnnotState;
      System.Drawing.Pen m_tePen;
      ColorBar m_colorBar = new ColorBar();

      private MAMDisplayControl m_mamDisplay;
      private Xsa.Presentation.DrawEngineBase.GTCDrawEngineAdapter m_spectrogramCtrl;

      const int m_numNormalTraceDefault = 6;
      /// <summary>
      /// Count of normal traces. Every block in the slot layout is sized from this value.
      /// </summary>
      int m_numTrace; // Normal traces

      // Total num tracess :
      //    Normal traces
      //    + Limit traces (for each trace)
      //    + Margin traces (for each trace)
      //    + AmpCor trace (one trace)
      //    + DRI trace (one trace)
      //    + Limit extrema traces (for each trace)
      //    + Margin extrema traces (for each trace)
      static private int GetTotalNumTraces(int numTraces)
      {
         // With the default six normal traces: n = 6*4+2 = 26, total = 32. That gives slots 0-5
         // normal, 6-11 limit, 12-17 margin, 18 Ampcor, 19 DRI, 20-25 limit extrema and 26-31
         // margin extrema.
         int n = numTraces * 4 + 2;
         int total = numTraces + n;
         return total;
      }

      /// <summary>
      /// Each block starts where the previous one ends. For six traces, MarginTraceStartIndex is 12
      /// and AmpcorTraceIndex is 18.
      /// </summary>
      public int LimitTraceStartIndex
      { get { return m_numTrace; } }

      public int MarginTraceStartIndex
      { get { return LimitTraceStartIndex + m_numTrace; } }

      public int AmpcorTraceIndex
      { get { return MarginTraceStartIndex + m_numTrace; } }

      /// <summary>
      /// The Ampcor and DRI blocks each hold one slot, so the limit extrema block starts two past
      /// AmpcorTraceIndex (20 for six traces).
      /// </summary>
      public int DriTraceIndex
      { get { return AmpcorTraceIndex + 1; } }

      public int LimitExtremaStartIndex
      { get { return DriTraceIndex + 1; } }

      public int MarginExtremaStartIndex
      { get { return LimitExtremaStartIndex + m_numTrace; } }

      /// <summary>
      /// Uses six normal traces, which gives 32 slots in all.
      /// </summary>
      public GPSADisplay() : this(m_numNormalTraceDefault)
      {}

      /// <summary>
      /// The base graph is created with the full slot count before m_numTrace is assigned. The
      /// index properties read m_numTrace, so they must not be used until it is set below.
      /// </summary>
      public GPSADisplay(int numTrace) : base(GetTotalNumTraces(numTrace))
      {
         //
         // Required for Windows Form Designer support
         //
         InitializeComponent();
         m_numTrace = numTrace;

         // Only trace indices in this list receive data in UpdateTracesInternal. It starts with
         // every normal trace index, 0 to m_numTrace-1.
         m_TraceList = new List<int>(m_numTrace);
         for (int i = 0; i < m_numTrace; i++)
            m_TraceList.Add(i);

         int totalTrace = GetTotalNumTraces(numTrace);

         // The MAM control takes trace 0's color. It is added hidden, 41 pixels below the top of
         // the graticule draw area.
         m_mamDisplay = new MAMDisplayControl(this.Traces[0].NormalColor);
         m_mamDisplay.Visible = false;
         this.Add(m_mamDisplay);
         m_mamDisplay.Top = this.Graticule.DrawArea.Top + 41;

         int shift = 3;
         Graticule.LogLinYPos -= shift;
         YRef.X = 100;
         RefOffset.X = YRef.X;
         YCenter.X = YRef.X + 200;
         YCenter.Visible = false;
         Annotation.XOffset = -100;

         // Setting up data marker
         m_displayLine = (Agilent.SA.Graph.HorizDisplayLine)this.HDisplayLines[0];
         m_displayLine.Label.UseExternalFormat = true;
         m_displayLine.Label.Visible = true;
         this.ExtraDisplayLinesGreen = true;        

         for (int i = 0; i < m_extraHoriDisplayLines.Length; i++)
         {
            m_extraHoriDisplayLines[i] = (HorizDisplayLine)this.ExtraHDisplayLines[i];
            m_extraHoriDisplayLines[i].Label.UseExternalFormat = true;
            m_extraHoriDisplayLines[i].Label.Visible = true;
            m_extraHoriDisplayLines[i].Label.FormatedString = "H Line " + (i + 1);
         }
         m_extraHoriDisplayLinesStates = this.ExtraHDisplayLinesStates;

         for (int i = 0; i < m_extraVertDisplayLines.Length; i++)
         {
            m_extraVertDisplayLines[i] = (VertDisplayLine)this.ExtraVDisplayLines[i];
            m_extraVertDisplayLines[i].Label.UseExternalFormat = true;
            m_extraVertDisplayLines[i].Label.Visible = true;
            m_extraVertDisplayLines[i].Label.FormatedString = "V Line " + (i + 1);
         }
         m_extraVertDisplayLinesStates = this.ExtraVDisplayLinesStates;

         // These casts replace the objects the field initializers created, so PnoiseHorzDL and
         // PnoiseVertDL expose the base graph's own lines.
         m_pnoiseHorzDL = (HorizDisplayLine)this.PnoiseHorzDisplayLine;
         m_pnoiseVertDL = (VertDisplayLine)this.PnoiseVertDisplayLine;
         m_pnoiseHorzVertState = this.PnoiseHorzVertDisplayLinesStates;
         m_extraDispVertDLForMainCHStates = this.ExtraVMainCHDisplayLineStates;
         m_extraDispVertDLForSubCHStates = this.ExtraVSubCHDisplayLineStates;

         m_peakAnnot = new PeakAnnotation();
         m_pkExcDisplay = new PeakExcursionDisplay(this);
         m_correctionRefLine = new HorizDisplayLine();
         // The reference line starts hidden at 0. Its Value is added to Ampcor curve points and to
         // the editor circle's Y while Ampcor is being edited.
         m_correctionRefLine.Value = 0.0;
         m_correctionRefLine.Visible = false;
         m_correctionRefLine.LineColor = System.Drawing.Color.FromArgb(20, System.Drawing.Color.Blue);
         m_correctionRefLine.LineWidth = 3.0f;
         m_correctionRefLine.Label.UseExternalFormat = true;
         m_correctionRefLine.Label.Visible = true;
         m_correctionRefLine.Label.FormatedString = "0 dB CORREC";

         m_correctionTrace = new CorrectionTrace(this);
         // The Ampcor slot starts switched off; UpdateAmpcor fills it only while Ampcor editing is
         // enabled.
         Traces[AmpcorTraceIndex].On = false;

         //Setting CDraw
         List<System.Drawing.Color> altColors = new List<System.Drawing.Color>();
         // altColors and mgnColors get one entry per normal trace; DrawLimitAnnotation reads them
         // back through CDraw.AltColor[i] and CDraw.MgnColor[i].
         List<System.Drawing.Color> mgnColors = new List<System.Drawing.Color>();
         // lineType receives 5n+2 entries in the same block order as the index properties,
         // matching GetTotalNumTraces. Only the third block and the last block get
         // LineType.Margin.
         List<LineType> lineType = new List<LineType>();
         LineType tmpNormal = LineType.Normal;
         LineType tmpDim = LineType.Normal;
         LineType tmpMgn = LineType.Margin;
         LineType tmpAlt = LineType.Normal;
         LineType tmpThick = LineType.Normal;

         //Setting base config for traces
         m_tracePassFail = new int[m_numTrace];
         for( int i = 0; i < m_numTrace; i++)
         {
            m_tracePassFail[i] = 0;
            altColors.Add(System.Drawing.Color.Red);
            mgnColors.Add(System.Drawing.Color.FromArgb(255,160,0));
         }

         //Limit line
         for( int i = 0; i < m_numTrace; i++)
         {
            lineType.Add(tmpNormal);
         }
         //Dim Line
         for( int i = 0; i < m_numTrace; i++)
         {
            lineType.Add(tmpDim);
         }
         //Margin Line
         for( int i = 0; i < m_numTrace; i++)
         {
            lineType.Add(tmpMgn);
         }
         //Ampcor
         lineType.Add(tmpThick);
         //DRI
         lineType.Add(tmpAlt);
         //Limit Extrema
         for( int i = 0; i < m_numTrace; i++)
         {
            lineType.Add(tmpDim);
         }
         //Margin Extrema
         for( int i = 0; i < m_numTrace; i++)
         {
            lineType.Add(tmpMgn);
         }

         // Starts with limit testing treated as off, so no pass/fail text is drawn until
         // UpdateLimitPassFail runs with testing on.
         m_tracePassFail[0] = -1;
         CDraw.SetAltColors(altColors.ToArray());
         CDraw.SetMgnColors(mgnColors.ToArray());
         CDraw.SetLineType(lineType.ToArray());

            m_tePen = new System.Drawing.Pen(Themes.PassColor, 2.0f);
            m_driPoints = new System.Drawing.PointF[0];
            
         // Set up Result Solver
         m_thirdLineDisplay = new ResultDisplay();
         InitializeBarGraph();

         // Hashtable capacity and the per-limit buffer arrays are sized by the total slot count.
         // The buffers themselves stay null until LimitAssignments allocates them.
         m_traceNumWithYLimitLower = new Hashtable(totalTrace);
         m_traceNumWithYLimitMarginLower = new Hashtable(totalTrace);
         m_traceNumWithYLimitUpper = new Hashtable(totalTrace);
         m_traceNumWithYLimitMarginUpper = new Hashtable(totalTrace);
         m_yLimit = new double[totalTrace][];
         m_yLimitMargin = new double[totalTrace][];
         m_xLimit = new double[1];
      }
 
      #region Bar Graph
      /// <summary>
      /// The bar graph is created hidden with its value text hidden. DrawColorBarGraph still calls
      /// its Draw on every paint.
      /// </summary>
      private void InitializeBarGraph()
      {
         m_BarGraph = new CommonBarGraph();
         m_BarGraph.Visible = false;
         m_BarGraph.ValueText.Visible = false;
         m_BarGraphColors = new CommonBarGraphColors(System.Drawing.Color.Blue);
      }
      #endregion

      /// <summary>
      /// True when the current Y unit of the unit converter is a linear unit, as judged by
      /// MarkerResults.YUnitConvert.
      /// </summary>
      public bool IsYLinUnit()
      {
         return MarkerResults.YUnitConvert.IsLinUnit(YUnitConversion.CurrentUnit);
      }
      
      public bool RefreshAnnotation
      {
         get { return m_refreshAnnotation; }
         set { m_refreshAnnotation = value; }
      }

      /// <summary>
      /// Alias for the base graph's DirtyFlag, which DrawResults clears when it issues a Dirty
      /// refresh.
      /// </summary>
      public bool RefreshData
      {
         get { return this.DirtyFlag; }
         set { this.DirtyFlag = value; }
      }   

      public bool RefreshMarkers
      {
         get { return m_refreshMarkers; }
         set { m_refreshMarkers = value; }
      }   

      public ResultDisplay ThirdLineDisplay
      {
         get { return m_thirdLineDisplay; }
      }

      /// <summary>
      /// Tells the base graph to create four extra lines of each kind, the count the constructor's
      /// loops rely on.
      /// </summary>
      protected override int NumExtraDisplayLines()
      {
         return m_numExtraDisplayLines;
      }

      /// <summary>
      /// Does nothing after Dispose has begun or while hidden. Repainted is raised, with null
      /// arguments, before the repaint. The enum is converted to the draw-engine RefreshType by its
      /// underlying value.
      /// </summary>
      private void RefreshPaint(Agilent.SA.Graph.DrawEngine.RefreshType rType)
      {
         if (m_shutdown || this.Visible == false)
            return;

         if (Repainted != null)
            Repainted(this, null);

         // IsRefreshOnChanged is true only for the duration of this Refresh call.
         IsRefreshOnChanged = true;
         this.Refresh((Xsa.Presentation.DrawEngineBase.RefreshType)rType);
         IsRefreshOnChanged = false;
      }

      /// <summary>
      /// Called to push pending data to the screen. At most one repaint is issued per call, chosen
      /// in this priority order: annotation refresh, then dirty data, then markers only.
      /// </summary>
      public void DrawResults()
      {
         // ForceTraceUpdate allows a hidden control to consume pending data.
         if (this.Visible == false && !ForceTraceUpdate)
            return;

         // The same lock is taken in UpdateTraces, so a data hand-off and this copy never
         // interleave.
         lock (this.Traces)
         {
            if (m_traceData != null)
               UpdateTracesInternal(0, false, 0.0, 0);
         }

         // A full immediate redraw also covers data and markers, so all three flags are cleared.
         if (RefreshAnnotation)
         {
            m_refreshAnnotation = false;
            DirtyFlag = false;
            m_refreshMarkers = false;
            RefreshPaint(Agilent.SA.Graph.DrawEngine.RefreshType.DrawImmediately);
         }
         else if (DirtyFlag)
         {
            DirtyFlag = false;
            m_refreshMarkers = false;
            RefreshPaint(Agilent.SA.Graph.DrawEngine.RefreshType.Dirty);
         }
         else if (RefreshMarkers)
         {
            m_refreshMarkers = false;
            RefreshPaint(Agilent.SA.Graph.DrawEngine.RefreshType.RefreshMarker);
         }
      }

      public Agilent.SA.Graph.HorizDisplayLine DisplayLine
      {
         get { return m_displayLine; }
      }

      public Agilent.SA.Graph.HorizDisplayLine PnoiseHorzDL
      {
         get { return m_pnoiseHorzDL; }
      }

      public Agilent.SA.Graph.VertDisplayLine PnoiseVertDL
      {
         get { return m_pnoiseVertDL; }
      }

      public bool[] PnoiseHorzVertDLStates
      {
         get { return m_pnoiseHorzVertState; }
      }

      public Agilent.SA.Graph.HorizDisplayLine[] ExtraHoriDisplayLines
      {
         get { return m_extraHoriDisplayLines; }
      }

      public bool[] ExtraHoriDisplayLinesStates
      {
         get { return m_extraHoriDisplayLinesStates; }
      }

      public VertDisplayLine[] ExtraVertDisplayLines
      {
         get { return m_extraVertDisplayLines; }
      }

      public bool[] ExtraVertDisplayLinesStates
      {
         get { return m_extraVertDisplayLinesStates; }
      }

      public HorizDisplayLine CorrectionRefLine
      {
         get { return m_correctionRefLine; }
      }

      public CorrectionTrace CorrectionLine
      {
         get { return m_correctionTrace; }
      }
      public PeakAnnotation PeakAnnot
      {
         get { return m_peakAnnot; }
      }

      public HorizDisplayLine PkThreshLine
      {
         get { return m_pkThresholdLine; }
      }

      public PeakExcursionDisplay PeakExcDisplay
      {
         get { return m_pkExcDisplay; }
      }

      public CommonBarGraph BarGraph
      {
         get { return m_BarGraph; }
         set { m_BarGraph = value; }
      }

      public CommonBarGraphColors BarGraphColors
      {
         get { return m_BarGraphColors; }
         set { m_BarGraphColors = value; }
      }

      public void UpdateTraces(UserTrace[] newData, DoubleArray[] scaledYData, int maxPoints, bool cleared, double zoomCF, int zoomPts)
      {
         lock (this.Traces)
         {
            // Save data for locked update, it will be locked update later
            m_traceData = newData;
            m_scaledYData = scaledYData;

            // When hidden and not forced, the data stays pending and the next visible DrawResults
            // copies it.
            if (this.Visible == true || ForceTraceUpdate)
               UpdateTracesInternal(maxPoints, cleared, zoomCF, zoomPts);

         }
      }
      /// <summary>
      /// Both overloads pass null scaled data, so Y values come from each trace's output slot.
      /// </summary>
      public void UpdateTraces(UserTrace[] newData, int maxPoints, bool cleared)
      {
         UpdateTraces(newData,null,maxPoints,cleared,0.0,0);
      }
      public void UpdateTraces(UserTrace[] newData, int maxPoints, bool cleared, double zoomCF, int zoomPts)
      {
         UpdateTraces(newData,null,maxPoints,cleared,zoomCF,zoomPts);
      }


      /// <summary>
      /// Copies each listed trace from the pending batch into its graph slot, choosing how many
      /// points are valid and, when zooming, a window of zoomPts points around zoomCF. The caller
      /// must hold the Traces lock, and m_traceData must be non-null.
      /// </summary>
      protected void UpdateTracesInternal(int maxPoints, bool cleared, double zoomCF, int zoomPts)
      {
         UserTrace[] traceData;
         DoubleArray[] scaledYData;
         traceData = m_traceData;
         scaledYData = m_scaledYData;
         // Clearing the pending fields marks the batch as consumed.
         m_traceData = null;
         m_scaledYData = null;

         for( int i = 0; i < traceData.Length; ++i )
         {
            // Traces left out of TraceList keep their previous graph data.
            if (m_TraceList.Contains(i))
            {
               ITimePlots outputSpectrum = traceData[i].Output;

               // A trace shown but not updating is static; a trace that is neither updating nor
               // displayed gets no valid-point count from the first rule.
               bool staticTrace = !traceData[i].Update && traceData[i].Display;
               bool updateOrDisplay = traceData[i].Update || traceData[i].Display;

               int pointsToDraw = 0;
               // Example: NumPoints 1001, NumValidPoints 400 and maxPoints 600 give 600. With
               // maxPoints 1200 the result is 1200, which the next test lowers to 1001.
               if( outputSpectrum.NumValidPoints > 0 && updateOrDisplay )
                  pointsToDraw = System.Math.Max(outputSpectrum.NumValidPoints, maxPoints);

               // && binds tighter than ||, so a count of zero is raised to the full count only
               // when cleared is true. Static traces and traces read from a slot above 0 always
               // draw every point.
               if( staticTrace || pointsToDraw > outputSpectrum.NumPoints || pointsToDraw == 0 && cleared || outputSpectrum.SlotNumber > 0 )
                  pointsToDraw = outputSpectrum.NumPoints;

               // Caller-scaled Y data takes priority; otherwise Y comes from the output's array
               // for its current slot.
               DoubleArray zArray = scaledYData != null ? scaledYData[i] : outputSpectrum.FindYArrayFromZIndex(outputSpectrum.SlotNumber);
               int numPoints = outputSpectrum.NumPoints;

               // Zoom applies only when enabled, when zoomPts is non-zero and when zoomPts fits in
               // the trace.
               if (ForTraceZoom && zoomPts != 0 &&zoomPts <= numPoints)
               {    
                  // This divides by numPoints-1, so it depends on a trace with more than one point.
                  double span = outputSpectrum.X[numPoints-1] - outputSpectrum.X[0];
                  // Assumes evenly spaced X. Example: X from 0 to 1000 over 1001 points gives a
                  // step of 1.
                  double step = span / (numPoints-1);
                  double xbega = outputSpectrum.X[0];
                  // Nearest index at or below zoomCF. With the example spacing, zoomCF 500 gives
                  // offset 500.
                  int offset = (int)((zoomCF - xbega)/step);
                  // A centre left of the first X falls back to an offset of zoomPts. With zoomPts
                  // 101 the window then starts at 51.
                  if (offset < 0)
                     offset = zoomPts;
                  // Centres the window on the offset, then clamps it inside the trace. Example:
                  // offset 500 and zoomPts 101 give start 450. Offset 990 gives 940, which is
                  // clamped to 1001-101 = 900.
                  int start = offset - zoomPts/2;
                  if (start < 0)
                     start = 0;
                  if (start > (numPoints-zoomPts))
                     start = (numPoints-zoomPts);
                  Traces.Items[i].Update(outputSpectrum.X,zArray, zoomPts, zoomPts,start);
                  Traces.Items[i].NumValidPoints = zoomPts;            
               }
               else
               {
                  // Never claims more points than the Y array holds.
                  pointsToDraw = pointsToDraw > zArray.Length ? zArray.Length : pointsToDraw;

                  Traces.Items[i].Update( outputSpectrum.X, zArray, outputSpectrum.NumPoints, pointsToDraw, 0 );
                  // A static trace that is only partly valid is reported as fully valid, so its
                  // whole stored curve stays visible.
                  if( staticTrace && outputSpectrum.NumValidPoints < outputSpectrum.NumPoints)
                  {
                     Traces.Items[i].NumValidPoints = outputSpectrum.NumPoints;
                  }
                  else
                  {
                     Traces.Items[i].NumValidPoints = outputSpectrum.NumValidPoints;
                  }
               }
            }            
         }
      }

      /// <summary>
      /// Prepares limit index before SetLimitAssignments. It unlinks every limit and margin extrema
      /// slot from CData[index] (-1) and makes sure both Y buffers have exactly points entries,
      /// reusing them when the length already matches.
      /// </summary>
      public void LimitAssignments(int index, int points)
      {
         CData[index].AltLimitTraceLower = -1;
         CData[index].AltLimitTraceUpper = -1;
         CData[index].MgnTraceLower = -1;
         CData[index].MgnTraceUpper = -1;
         if (m_yLimit[index] == null || m_yLimit[index].Length != points)
            m_yLimit[index] = new double[points];
         if (m_yLimitMargin[index] == null || m_yLimitMargin[index].Length != points)
            m_yLimitMargin[index] = new double[points];
      }

      /// <summary>
      /// Must run before each new round of SetLimitAssignments calls. Otherwise a trace's envelope
      /// would be combined with stale curves from the previous round.
      /// </summary>
      public void ClearTraceNumWithYLimit()
      {        
         m_traceNumWithYLimitLower.Clear();
         m_traceNumWithYLimitMarginLower.Clear();
         m_traceNumWithYLimitUpper.Clear();
         m_traceNumWithYLimitMarginUpper.Clear();
      }

      /// <summary>
      /// Merges limit i's curve into its trace's envelope: the lowest value at each point across
      /// upper limits and the highest across lower limits, so the envelope is the tightest bound.
      /// The buffers for index i must already exist (see LimitAssignments).
      /// </summary>
      public void SetLimitAssignments(int i, Limit limit, double[] y, double[] marginY)
      {
         if (limit.On)
         {
            // Every limit that is on overwrites the shared X, so the last limit processed supplies
            // the X for all extrema curves.
            m_xLimit = limit.Spectrum.X;

            if (limit.Upper)
            {
               // Example: two upper limits on one trace with values 10 and 8 at a point leave 8 in
               // the envelope.
               if (m_traceNumWithYLimitUpper.Contains(limit.TraceNum))
               {
                  MinimizeLimit((double[])m_traceNumWithYLimitUpper[limit.TraceNum], y);
               }
               else
               {
                  // The first upper limit on a trace lends its own buffer as the envelope. Later
                  // limits change that buffer in place, so it no longer holds the first limit's
                  // own curve.
                  m_traceNumWithYLimitUpper[limit.TraceNum] = m_yLimit[i];
                  CopyLimit((double[])m_traceNumWithYLimitUpper[limit.TraceNum], y);
               }
               if (marginY != null)
               {
                  if (m_traceNumWithYLimitMarginUpper.Contains(limit.TraceNum))
                  {
                     MinimizeLimit((double[])m_traceNumWithYLimitMarginUpper[limit.TraceNum], marginY);
                  }
                  else
                  {
                     m_traceNumWithYLimitMarginUpper[limit.TraceNum] = m_yLimitMargin[i];
                     CopyLimit((double[])m_traceNumWithYLimitMarginUpper[limit.TraceNum], marginY);
                  }
               }

               // The trace is linked to the extrema slot of the last limit processed for it. Every
               // such slot shows the same envelope after UpdateLimitLine.
               CData[limit.TraceNum].AltLimitTraceUpper = LimitExtremaStartIndex + i;
               // The margin extrema link is made only when the limit has a non-zero margin, even
               // when marginY was merged.
               if (limit.Margin != 0)
                  CData[limit.TraceNum].MgnTraceUpper = MarginExtremaStartIndex + i;
            }
            else
            {
               // Lower limits mirror the upper branch, using the pointwise maximum.
               if (m_traceNumWithYLimitLower.Contains(limit.TraceNum))
               {
                  MaximizeLimit((double[])m_traceNumWithYLimitLower[limit.TraceNum], y);
               }
               else
               {
                  m_traceNumWithYLimitLower[limit.TraceNum] = m_yLimit[i];
                  CopyLimit((double[])m_traceNumWithYLimitLower[limit.TraceNum], y);
               }
               if (marginY != null)
               {
                  if (m_traceNumWithYLimitMarginLower.Contains(limit.TraceNum))
                  {
                     MaximizeLimit((double[])m_traceNumWithYLimitMarginLower[limit.TraceNum], marginY);
                  }
                  else
                  {
                     m_traceNumWithYLimitMarginLower[limit.TraceNum] = m_yLimitMargin[i];
                     CopyLimit((double[])m_traceNumWithYLimitMarginLower[limit.TraceNum], marginY);
                  }
               }

               CData[limit.TraceNum].AltLimitTraceLower = LimitExtremaStartIndex + i;
               if (limit.Margin != 0)
                  CData[limit.TraceNum].MgnTraceLower = MarginExtremaStartIndex + i;
            }
         }
      }
  
	  /// <summary>
	  /// In-place pointwise minimum. The target is left unchanged when the source is shorter than
	  /// it.
	  /// </summary>
	  protected void MinimizeLimit(double[] target, double[] source)
      {
         int n = target.Length;
         if (n <= source.Length)
         {
            for (int i = 0; i < n; i++)
            {
               target[i] = System.Math.Min(target[i], source[i]);
            }
         }
      }

      /// <summary>
      /// In-place pointwise maximum, with the same length guard as MinimizeLimit.
      /// </summary>
      protected void MaximizeLimit(double[] target, double[] source)
      {
         int n = target.Length;
         if (n <= source.Length)
         {
            for (int i = 0; i < n; i++)
            {
               target[i] = System.Math.Max(target[i], source[i]);
            }
         }
      }

      /// <summary>
      /// Copies the first target.Length values. Nothing is copied when the source is shorter.
      /// </summary>
      protected void CopyLimit(double[] target, double[] source)
      {
         int n = target.Length;
         if (n <= source.Length)
         {
            for (int i = 0; i < n; i++)
            {
               target[i] = source[i];
            }
         }
      }

      /// <summary>
      /// Draws limit i: its own curve goes in the limit slot, its trace's envelope in the limit
      /// extrema slot, and the same for margin when marginY is given. SetLimitAssignments should
      /// have run for every limit first so the envelopes are complete.
      /// </summary>
      public void UpdateLimitLine(int i, Limit limit, double[] y, double[] marginY)
      {
         // The point count comes from the shared X set by SetLimitAssignments, not from this
         // limit's own spectrum.
         int n = m_xLimit.Length;

         // Data and colors are refreshed only when every point of the limit spectrum is valid.
         // Otherwise the slots keep their previous curves.
         if (limit.On && limit.Spectrum.NumPoints == limit.Spectrum.NumValidPoints) 
         {
            Traces.Items[LimitTraceStartIndex + i].Update(limit.Spectrum.X , y, n, n);
            // Limit curves use the owning trace's color with saturation changed to 0.35; margin
            // curves below use 0.15 and are dotted.
            Traces.Items[LimitTraceStartIndex + i].NormalColor = Traces.Items[LimitTraceStartIndex + i].ViewColor
               = RGBHSL.ModifySaturation(Traces.Items[limit.TraceNum].NormalColor, 0.35);

            if (limit.Upper == false)
            {
               if (m_traceNumWithYLimitLower.Contains(limit.TraceNum))
               {
                  Traces.Items[LimitExtremaStartIndex + i].Update(m_xLimit, (double[])m_traceNumWithYLimitLower[limit.TraceNum], n, n);
               }
            }
            else
            {
               if (m_traceNumWithYLimitUpper.Contains(limit.TraceNum))
               {
                  Traces.Items[LimitExtremaStartIndex + i].Update(m_xLimit, (double[])m_traceNumWithYLimitUpper[limit.TraceNum], n, n);
               }
            }

            Traces.Items[LimitExtremaStartIndex + i].NormalColor = Traces.Items[LimitExtremaStartIndex + i].ViewColor
                    = RGBHSL.ModifySaturation(Traces.Items[limit.TraceNum].NormalColor, 0.35);

            if (marginY != null)
            {
               Traces.Items[MarginTraceStartIndex + i].Update(limit.Spectrum.X , marginY, n, n);
               Traces.Items[MarginTraceStartIndex + i].NormalColor = Traces.Items[MarginTraceStartIndex + i].ViewColor
                  = RGBHSL.ModifySaturation(Traces.Items[limit.TraceNum].NormalColor, 0.15);
               Traces.Items[MarginTraceStartIndex + i].DrawMode = TraceDrawMode.Dotted;

               if (limit.Upper == false)
               {
                  if (m_traceNumWithYLimitMarginLower.Contains(limit.TraceNum))
                  {
                     Traces.Items[MarginExtremaStartIndex + i].Update(m_xLimit, (double[])m_traceNumWithYLimitMarginLower[limit.TraceNum], n, n);
                  }
               }
               else
               {
                  if (m_traceNumWithYLimitMarginUpper.Contains(limit.TraceNum))
                  {
                     Traces.Items[MarginExtremaStartIndex + i].Update(m_xLimit, (double[])m_traceNumWithYLimitMarginUpper[limit.TraceNum], n, n);
                  }
               }

               Traces.Items[MarginExtremaStartIndex + i].NormalColor = Traces.Items[MarginExtremaStartIndex + i].ViewColor
                        = RGBHSL.ModifySaturation(Traces.Items[limit.TraceNum].NormalColor, 0.15);
               Traces.Items[MarginExtremaStartIndex + i].DrawMode = TraceDrawMode.Dotted;

            }
         }


         // Visibility follows the limit's On state whether or not the data was refreshed above.
         // Margin slots also need a non-null marginY.
         Traces.Items[LimitTraceStartIndex + i].On = limit.On;
         Traces.Items[MarginTraceStartIndex + i].On = limit.On && marginY != null;

         Traces.Items[LimitExtremaStartIndex + i].On = limit.On;
         Traces.Items[MarginExtremaStartIndex + i].On = limit.On && marginY != null;
      }

      /// <summary>
      /// Recomputes each normal trace's pass/fail state from the handler's limits. When a trace has
      /// several limits, the worst result wins: fail over margin over pass.
      /// </summary>
      public void UpdateLimitPassFail(LimitHandler handler)
      {
         if (handler.TestLimits)
         {
            //reset limit
            for( int i = 0; i < m_numTrace; i++)
            {
               // Resetting to 0 also clears a -1 left in element 0, which turns the text display
               // back on.
               m_tracePassFail[i] = 0;
            }
            // Only limits that are on and whose trace is on count toward a result.
            for (int i = 0; i < handler.Length; i++)
            {
               if (handler[i].On)
               {
                  int traceIndex = handler[i].TraceNum;
                  if (Traces[traceIndex].On)
                  {
                     // Pass is recorded only when nothing has been recorded yet, and margin only
                     // when nothing worse is recorded. Example: limits giving Pass and then Margin
                     // on one trace leave 2.
                     if (handler[i].PassFail == LimitPassEnum.Pass && m_tracePassFail[traceIndex] < 1)
                     {
                        m_tracePassFail[traceIndex] = 1;
                     }
                     if (handler[i].PassFail == LimitPassEnum.Margin && m_tracePassFail[traceIndex] < 2)
                     {
                        m_tracePassFail[traceIndex] = 2;
                     }
                     // Fail is recorded unconditionally because it is the worst state.
                     if (handler[i].PassFail == LimitPassEnum.Fail)
                     {
                        m_tracePassFail[traceIndex] = 3;
                     }
                  }
               }
            }
         }
         else
         {
            // Only element 0 is set to -1; OnDrawAfterData tests that element alone to skip the
            // pass/fail text.
            m_tracePassFail[0] = -1;
         }
      }

      /// <summary>
      /// While Ampcor editing is enabled, draws the correction curve in the Ampcor slot, shifted by
      /// the reference line's Value. Example: Value -10 and a point of 3 dB give -13.
      /// </summary>
      public void UpdateAmpcor(int i, Ampcor ampcor, double[] y)
      {
         if (m_editAmpcor)
         {
            int n = y.Length;
            double[] newY = new double[y.Length];

            for (int j = 0; j < newY.Length; j++)
            {
               newY[j] = y[j] + m_correctionRefLine.Value;
            }

            if (ampcor.Spectrum != null)
            {
               Traces.Items[AmpcorTraceIndex].Update(ampcor.Spectrum.X, newY, n, n);
            }
            else
            {
               // Without a spectrum, a one-element zero X array is passed with n set to the Y
               // length.
               Traces.Items[AmpcorTraceIndex].Update(new double[1], newY, n, n);
            }

            Traces.Items[AmpcorTraceIndex].NormalColor = Traces.Items[AmpcorTraceIndex].ViewColor = Themes.PassColor;
         }
      }

      /// <summary>
      /// Same as UpdateAmpcor for an IMPAdapterAmpcor source.
      /// </summary>
      public void UpdateMPAdapterAmpcor( int i, IMPAdapterAmpcor ampcor, double[] y )
      {
         if (m_editAmpcor)
         {
            int n = y.Length;
            double[] newY = new double[y.Length];

            for (int j = 0; j < newY.Length; j++)
            {
               newY[j] = y[j] + m_correctionRefLine.Value;
            }

            if (ampcor.Spectrum != null)
            {
               Traces.Items[AmpcorTraceIndex].Update(ampcor.Spectrum.X, newY, n, n);
            }
            else
            {
               Traces.Items[AmpcorTraceIndex].Update(new double[1], newY, n, n);
            }

            Traces.Items[AmpcorTraceIndex].NormalColor = Traces.Items[AmpcorTraceIndex].ViewColor = Themes.PassColor;
         }
      }

      /// <summary>
      /// Sets the first result line to the selected marker's X in the current X unit. In delta mode
      /// the value is taken relative to the reference marker. SelectedMarker and RefMarkerNum are
      /// one-based.
      /// </summary>
      public void UpdateMarkerX(Marker[] markerData)
      {
         ITimePlots plot = (ITimePlots)markerData[SelectedMarker - 1].Plot;
         int index = markerData[SelectedMarker - 1].XIndex;
         int refMarker = markerData[SelectedMarker - 1].RefMarkerNum;
         ITimePlots refPlot = plot;
         int refIndex = 0;
         
         if (markerData[SelectedMarker - 1].Mode == Agilent.SA.UI.MarkerMode.Deltas)
         {
            refPlot = (ITimePlots)markerData[refMarker - 1].Plot;
            refIndex = markerData[refMarker - 1].XIndex;
         }

         // will be negative for denormal markers in window moving
         if (index < 0 || refIndex < 0)
         {
            if (markerData[SelectedMarker - 1].Mode != Agilent.SA.UI.MarkerMode.Deltas)
               MarkerResults.FirstLine.Value = markerData[SelectedMarker - 1].X;
            else
               MarkerResults.FirstLine.Value = markerData[SelectedMarker - 1].DeltaX;
            return;
         }

         // Inverse units take the reciprocal after differencing. Example: times 2 ms and 1.5 ms
         // give 1/0.0005 = 2000 for an InverseTime delta.
         switch(MarkerResults.XUnit)
         {
            case XUnitType.Freq:
               if (markerData[SelectedMarker - 1].Mode != Agilent.SA.UI.MarkerMode.Deltas)
                  MarkerResults.FirstLine.Value = plot.Freq[index];
               else
                  MarkerResults.FirstLine.Value = plot.Freq[index] - refPlot.Freq[refIndex];
               break;

            case XUnitType.InverseTime:
               if (markerData[SelectedMarker - 1].Mode != Agilent.SA.UI.MarkerMode.Deltas)
                  MarkerResults.FirstLine.Value = 1.0 / plot.Time[index];
               else
                  MarkerResults.FirstLine.Value = 1.0 / (plot.Time[index] - refPlot.Time[refIndex]);
               break;

            case XUnitType.InverseFreq:
               if (markerData[SelectedMarker - 1].Mode != Agilent.SA.UI.MarkerMode.Deltas)
                  MarkerResults.FirstLine.Value = 1.0 / plot.Freq[index];
               else
                  MarkerResults.FirstLine.Value = 1.0 / (plot.Freq[index] - refPlot.Freq[refIndex]);
               break;

            case XUnitType.Time:
               if (markerData[SelectedMarker - 1].Mode != Agilent.SA.UI.MarkerMode.Deltas)
                  MarkerResults.FirstLine.Value = plot.Time[index];
               else
                  MarkerResults.FirstLine.Value = plot.Time[index] - refPlot.Time[refIndex];
               break;
         }
      }

      /// <summary>
      /// Copies engine marker state into the graph's markers while holding the Markers lock. The
      /// graph's marker count drives the loop, so the engine must supply at least that many
      /// markers.
      /// </summary>
      public void UpdateMarkers(GpsaEngine dataSource)
      {
         Marker[] theData = dataSource.Markers;
         BandFunctionMode[] theBFCTMode = dataSource.BandFunctionModes;
         bool showHat = dataSource.ContPkOn;

         if (theData == null)
            return;

         lock (this.Markers)
         {
            for( int i = 0; i < Markers.Items.Length; ++i )
            {
               // The mode is written for every marker, including those that are off or skipped
               // below.
               Markers.Items[i].Mode = DetermineMarkerMode(dataSource, theData[i].Mode, i);

               if (theData[i].Mode != Agilent.SA.UI.MarkerMode.Off)
               {
                  // With the spectrogram color bar on, only markers on trace 1 take new positions;
                  // the others keep their previous values.
                  if(!m_drawSpectColorBar || (theData[i].TraceNum == 1 && m_drawSpectColorBar))
                  {
                     Markers.Items[i].Number = theData[i].MarkerNum;
                     Markers.Items[i].Width = theData[i].Width;
                     Markers.Items[i].X = theData[i].X;
                     Markers.Items[i].Y = theData[i].Y;
                     Markers.Items[i].RefNumber = theData[i].RefMarkerNum;
                     // TraceNum is one-based, so trace 1 maps to slot 0.
                     Markers.Items[i].TraceData = Traces.Items[theData[i].TraceNum-1];
                  }
               }

               // With continuous peak on, only the selected marker shows the hat; otherwise no
               // marker does.
               if (!showHat)
               {
                  Markers.Items[i].WithHat = false;
               }
               else if (i == (SelectedMarker - 1))
               {
                  Markers.Items[i].WithHat = true;
               }
               else
               {
                  Markers.Items[i].WithHat = false;
               }
            }        

            // Returning here still releases the lock, because the return is inside the lock block.
            if( theBFCTMode == null )
               return;

            for( int j = 0; j < theBFCTMode.Length; j++ )
               Markers.Items[j].WidthVisible = theBFCTMode[j] == BandFunctionMode.Off ?  false : true;

         }
      }

      /// <summary>
      /// Maps the UI mode to the graph mode, then turns the marker off when it was placed on a
      /// different slot (ZIndex) than the one its trace currently shows.
      /// </summary>
      public Agilent.SA.Graph.MarkerMode DetermineMarkerMode( GpsaEngine dataSource, Agilent.SA.UI.MarkerMode theMode, int markerIndex )
      {
         int idx = markerIndex;
         Agilent.SA.Graph.MarkerMode newMkrMode = UpdateMarkerMode(theMode);
         if (dataSource != null && newMkrMode != Agilent.SA.Graph.MarkerMode.Off)
         {
            Marker[] mkrData = dataSource.Markers;
            int markerZIndex = mkrData[idx].ZIndex;
            int markerTraceIndex = mkrData[idx].TraceNum - 1;
            int theTraceZindex = dataSource.UserTraces[markerTraceIndex].Output.SlotNumber;

            if (markerZIndex != theTraceZindex)
               newMkrMode = Agilent.SA.Graph.MarkerMode.Off;
         }

         return newMkrMode;
      }

      public  Agilent.SA.Graph.MarkerMode UpdateMarkerMode(Agilent.SA.UI.MarkerMode theMode)
      {
         return GpsaGraphUtils.UpdateMarkerMode(theMode);
      }

      /// <summary>
      /// Modes not listed leave yDisplay.BFMode unchanged.
      /// </summary>
      public void TransferBFMode(MarkerYDisplay yDisplay, BandFunctionMode selectedMode)
      {
         switch(selectedMode)
         {
            case BandFunctionMode.Off:
               yDisplay.BFMode = BandFunctionType.Off;
               break;
            case BandFunctionMode.Deltap:
               yDisplay.BFMode = BandFunctionType.Deltap;
               break;
            case BandFunctionMode.Power:
               yDisplay.BFMode = BandFunctionType.Power;
               break;
            case BandFunctionMode.AveragePower:
               yDisplay.BFMode = BandFunctionType.AveragePower;
               break;
         }
      }

      /// <summary>
      /// Returns the Y to show for a marker. A band function's result replaces the raw Y for any
      /// marker whose band mode is on, and in delta mode each side is chosen this way before
      /// subtracting.
      /// </summary>
      public double UpdateMarkerYValue( int markerIndex, Agilent.SA.UI.Marker[] markerData,
         IBandFunction[] bfctData, BandFunctionMode[] bfctMode )
      {
         double value;
         int refIndex = markerData[markerIndex].RefMarkerNum - 1;
         // markerIndex is zero-based here, unlike SelectedMarker; refIndex is converted from the
         // one-based RefMarkerNum.
         if (markerData[markerIndex].Mode != Agilent.SA.UI.MarkerMode.Deltas)
         {
            value = markerData[markerIndex].Y;
            if (bfctMode[markerIndex] != BandFunctionMode.Off)
            {
               value = bfctData[markerIndex].Result;
            }
         }
         else
         {
            value = markerData[markerIndex].DeltaY;
            if (bfctMode[markerIndex] != BandFunctionMode.Off)
            {
               if (bfctMode[refIndex] != BandFunctionMode.Off)
               {
                  // Example: marker result -20 and reference raw Y -30 (band function off) give 10
                  // through the next branch; with both band functions on, their results are
                  // subtracted.
                  value = bfctData[markerIndex].Result - bfctData[refIndex].Result;
               }
               else
               {
                  value = bfctData[markerIndex].Result - markerData[refIndex].Y;
               }
            }
            else if (bfctMode[refIndex] != BandFunctionMode.Off)
            {
               value = markerData[markerIndex].Y - bfctData[refIndex].Result;
            }
            else
            {
               value = markerData[markerIndex].Y - markerData[refIndex].Y;                  
            }
         }

         return value;

      }

      /// <summary>
      /// Shows the marker result area only when the selected marker is on. The domain flag comes
      /// from that marker's band-function trace data, which must be an ISpectrum.
      /// </summary>
      public void UpdateResults(Agilent.SA.UI.Marker[] markerData,
         IBandFunction[] bfctData, BandFunctionMode[] bfctMode)
      {
         if (markerData[SelectedMarker - 1].Mode == Agilent.SA.UI.MarkerMode.Off)
         {
            MarkerResults.IsVisible = false;
         }
         else
         {
            MarkerResults.IsVisible = true;
            MarkerResults.IsFreqDomain = ((ISpectrum)bfctData[SelectedMarker - 1].TraceData).IsFreqDomain;
         }
      }

      /// <summary>
      /// Index i of the nDB points pairs with marker i and reuses that marker's trace. ndbData must
      /// have at least as many entries as NdBPts.Items.
      /// </summary>
      public void UpdateNdBPts(NdBPoint[] ndbData)
      {
         if (ndbData == null) 
            return;

         for (int i = 0; i < NdBPts.Items.Length; ++i)
         {
            NdBPts.Items[i].Visible = ndbData[i].Active;
            // Inactive points are only hidden; their previous positions are kept.
            if (ndbData[i].Active)
            {
               NdBPts.Items[i].Valid = ndbData[i].Valid;
               NdBPts.Items[i].Reference = new PointDStr(ndbData[i].PositionX, ndbData[i].PositionY);
               NdBPts.Items[i].Left = new PointDStr(ndbData[i].LeftPointX, ndbData[i].LeftPointY);
               NdBPts.Items[i].Right = new PointDStr(ndbData[i].RightPointX, ndbData[i].RightPointY);
               NdBPts.Items[i].TraceData = Markers.Items[i].TraceData;
            }
         }
         // Uses the same one-based selection as the markers.
         NdBPts.Selected = SelectedMarker;
      
      }

      /// <summary>
      /// When the time domain is forced, the X range runs from ZeroSpanStartTime for one sweep
      /// time. Example: start 0 and sweep 0.01 s give 0 to 0.01; otherwise the base range is used.
      /// </summary>
      public override void UpdateConfig()
      {
         if(m_forceTimeDomain)
         {
            m_startFreqXRange = ZeroSpanStartTime;
            m_stopFreqXRange = Annotation.XAxis.SweepTime.Value + ZeroSpanStartTime;
            SetUpXRange(m_startFreqXRange,m_stopFreqXRange);
         }
         else
         {
            base.UpdateConfig();
         }
      }

      /// <summary>
      /// Replacing the list changes which normal traces UpdateTracesInternal updates.
      /// </summary>
      public virtual List<int> TraceList 
      {
         get
         {
            return m_TraceList;
         }
         set
         {
            m_TraceList = value;
         }
      }
      protected List<int> m_TraceList;
      private void InitializeComponent()
      {
         this.SuspendLayout();
         this.DataAsStrings = new string[] {
                                              ""};
         this.GridText = new string[] {
                                         ""};
         this.IsChanged = false;
         this.Name = "GPSADisplay";
         this.VisibleChanged += new System.EventHandler(this.OnVisibleChanged);
         this.ResumeLayout(false);

      }

      bool m_shutdown = false;
      /// <summary>
      /// m_shutdown is set first so RefreshPaint stops drawing during and after disposal. Any
      /// exception raised while disposing is discarded.
      /// </summary>
      protected override void Dispose( bool disposing )
      {
         m_shutdown = true;
         try
         {
            if( disposing )
            {
               if (m_colorBar != null)
               {
                  m_colorBar.Dispose();
                  m_colorBar = null;
               }
               if (components != null)
               {
                  components.Dispose();
               }
            }
            base.Dispose(disposing);
         }
         catch
         {}
      }

      /// <summary>
      /// Raised by RefreshPaint before each repaint, with null event arguments.
      /// </summary>
      public event EventHandler Repainted;

      bool m_forceTimeDomain = false;
      /// <summary>
      /// Lets UpdateTraces and DrawResults copy data while the control is hidden.
      /// </summary>
      public bool ForceTraceUpdate {get;set;}
      public MAMDisplayControl MaMDisplay
      {
         get { return m_mamDisplay; }
      }

    public GTCDrawEngineAdapter SpectrogramDrawEngine 
    { 
        get 
        { 
            return m_spectrogramCtrl; 
        } 
        set 
        { 
            m_spectrogramCtrl = value; 
        } 
    }

    public bool ForceTimeDomain 
    {
       get { return m_forceTimeDomain; }
       set { m_forceTimeDomain = value; }
    }

    public bool TitleVisible 
    {
      get { return m_title.Visible; } 
      set { m_title.Visible = value; }
    }

      /// <summary>
      /// Enables the translucent fill under trace 0 drawn in OnDrawBeforeDataTrace.
      /// </summary>
      public bool DRITrace
      {
         set
         {
            m_driTraceOn = value;
         }
      }

      /// <summary>
      /// Dim gray at alpha 15, so the DRI fill barely tints the graph.
      /// </summary>
      public System.Drawing.Brush GrayBrush 
      {
	      get
	      {
            return PenBrushFontFactory.GetSolidBrush(System.Drawing.Color.FromArgb(15, System.Drawing.Color.DimGray));
	      }
      }

      /// <summary>
      /// Draws beneath the data traces: the Cf triangles, the correction reference line and, when
      /// enabled, the DRI fill under trace 0.
      /// </summary>
      protected override void OnDrawBeforeDataTrace(DrawTraceEventArgs e)
      {
         base.OnDrawBeforeDataTrace(e);
         DrawCfTriangles(e.Graphics);

         // The line color is set from the theme's edit color on every paint, replacing the blue
         // set in the constructor.
         m_correctionRefLine.LineColor = System.Drawing.Color.FromArgb(20, Themes.EditColor);
         m_correctionRefLine.Draw(Coordinate, e.Graphics, true, -1);

         //Draw DRI
         if( m_driTraceOn && Traces.Items[0].RawData.Length != 0)
         {
            int Length = Traces.Items[0].RawData.Length;
            m_driPoints = new System.Drawing.PointF[Length];
            float xbeg = Coordinate.HorzIntRange.RangeBegin;
            float xend = Coordinate.HorzIntRange.RangeEnd;
            float yend = Coordinate.VertIntRange.RangeEnd;
            // Maps trace 0's raw data to screen points, then replaces the first and last points
            // (not adds to them) with the ends of the horizontal range at the vertical range end.
            // This closes the outline so FillPolygon covers the area between the trace and that
            // edge.
            Coordinate.TransformFloatStr(Traces.Items[0].RawData, m_driPoints);
            m_driPoints[0].X = xbeg;
            m_driPoints[0].Y = yend;
            m_driPoints[Length-1].X = xend;
            m_driPoints[Length-1].Y = yend;

            e.Graphics.FillPolygon(GrayBrush, m_driPoints);
         }
      }

      /// <summary>
      /// Draws above the data in this order: correction trace, threshold line with peak excursions,
      /// pass/fail text, editor circle, color bar and bar graph.
      /// </summary>
      protected override void OnDrawAfterData(DrawTraceEventArgs e)
      {
         base.OnDrawAfterData(e);

         m_correctionTrace.Draw(Coordinate, e.Graphics);

         if (m_pkThresholdLine != null)
         {
            m_pkThresholdLine.Draw(Coordinate, e.Graphics, this.AnnotationOn, -1);
            if (m_pkThresholdLine.Visible && m_pkExcDisplay != null)
               m_pkExcDisplay.Draw(e.Graphics);
         }

         // Element 0 equal to -1 means limit testing is off.
         if (m_tracePassFail[0] != -1)
         {
            DrawLimitAnnotation(e.Graphics);
         }
        
         if (m_editAmpcor || m_editLimit)
         {
            DrawTableEditorCircle(e.Graphics);
         }
         
         //Draw bar Graph
            DrawColorBarGraph(e.Graphics);
      }

      /// <summary>
      /// Draws a 10-pixel-wide, 9-pixel-tall triangle pointing inward at the top and bottom of the
      /// graticule, at CfTriangleX, in the graticule's current color.
      /// </summary>
      private void DrawCfTriangles(System.Drawing.Graphics g)
      {
         System.Drawing.Brush CFBrush = new System.Drawing.SolidBrush(Graticule.CurrentColor);
         float x = Coordinate.XTransform(CfTriangleX);
         float y = Graticule.Yorig + 2;

         System.Drawing.PointF[] points = new System.Drawing.PointF[3];
         points[0].X = x - 5;
         points[0].Y = y;
         points[1].X = x + 5;
         points[1].Y = y;
         points[2].X = x;
         points[2].Y = y + 9;
         g.FillPolygon(CFBrush, points);

         // Moves to Yorig + Height - 2, so the lower triangle sits 2 pixels inside the bottom
         // edge, like the upper one does at the top.
         y += Graticule.Height - 4;

         points[0].X = x - 5;
         points[0].Y = y;
         points[1].X = x + 5;
         points[1].Y = y;
         points[2].X = x;
         points[2].Y = y - 9;
         g.FillPolygon(CFBrush, points);

         CFBrush.Dispose();
      }

      /// <summary>
      /// Marks the edited point with a 10x10 circle offset by 6 and 5 pixels from the point.
      /// </summary>
      private void DrawTableEditorCircle(System.Drawing.Graphics g)
      {
         System.Drawing.Pen cirPen = new System.Drawing.Pen( Themes.PassColor, 2.0f );
         // While Ampcor is edited, the circle is shifted by the reference line Value so it sits on
         // the shifted curve drawn by UpdateAmpcor.
         double value = m_editXY.Y + (m_editAmpcor ? this.m_correctionRefLine.Value : 0.0);

         g.DrawEllipse(cirPen,
            Coordinate.XTransform(m_editXY.X) - 6,
            Coordinate.YTransform(value) - 5,
            10, 10);
         cirPen.Dispose();
      }

      /// <summary>
      /// Writes one line for each trace with a result, 19 pixels apart, so traces without a result
      /// leave no gaps. Labels are one-based, for example "Trace 2 Fail Margin".
      /// </summary>
      public void DrawLimitAnnotation(System.Drawing.Graphics g)
      {
         float xLoc = Graticule.XMarginLeft + 7;
         float yLoc = Graticule.YMarginTop + 10;
       
         using (System.Drawing.Font font = new System.Drawing.Font("Microsoft Sans Serif",14.0f))
         {
            for (int i = 0; i < m_numTrace; i++)
            {
               if (m_tracePassFail[i] != 0)
               {
                  if (m_tracePassFail[i] == 1)
                  {
                     using (System.Drawing.Brush passBrush = new System.Drawing.SolidBrush(Themes.PassColor))
                     {
                        g.DrawString("Trace " + (i + 1) +" Pass", font, passBrush, xLoc, yLoc);
                     }
                  }
                  else if (m_tracePassFail[i] == 2)
                  {
                     // Margin and fail text use the per-trace colors set in the constructor
                     // through CDraw.
                     using (System.Drawing.Brush mgnBrush = new System.Drawing.SolidBrush(CDraw.MgnColor[i]))
                     {
                        g.DrawString("Trace " + (i + 1) +" Fail Margin", font, mgnBrush, xLoc, yLoc);
                     }
                  }
                  else
                  {
                     using (System.Drawing.Brush failBrush = new System.Drawing.SolidBrush(CDraw.AltColor[i]))
                     {
                        g.DrawString("Trace " + (i + 1) +" Fail", font, failBrush, xLoc, yLoc);
                     }
                  }
                  yLoc += 19;
               }
            }
         }
      }

      public bool EditAmpcor
      {
         set
         {
            m_editAmpcor = value;
         }
      }
      
      public bool EditLimit
      {
         set
         {
            m_editLimit = value;
         }
      }


      /// <summary>
      /// Takes the point in graph data units; the circle is placed on the next paint.
      /// </summary>
      public void EditXY(double x, double y)
      {
         m_editXY.X = x;
         m_editXY.Y = y;
      }

      /// <summary>
      /// Only a change of state is applied, and it is also passed to the graticule. It affects
      /// which markers UpdateMarkers copies.
      /// </summary>
      public bool DrawSpectrogramColorBar
      {
         set
         {
            if (m_drawSpectColorBar != value)
            {
               m_drawSpectColorBar = value;
               Graticule.SpectrogramOn = value;
            }
         }
      }

      /// <summary>
      /// The color bar is 14 pixels wide and spans the graticule height at Xorig, or 15 pixels left
      /// of it when the screen annotation state is set.
      /// </summary>
      protected virtual void DrawColorBarGraph(System.Drawing.Graphics g)
      {
         if (m_drawSpectColorBar)
            DrawColorBarGraph(g, new Xsa.Presentation.DrawEngineBase.Rectangle(new System.Drawing.Rectangle(m_screenAnnotState ? Graticule.Xorig - 15 : Graticule.Xorig,
                Graticule.Yorig, 14, Graticule.Height)),m_spectrogramCtrl);

         if( m_BarGraph != null )
            m_BarGraph.Draw( g, this.Coordinate );
      }

         /// <summary>
         /// Draws nothing unless both the graphics object and the draw engine are present, so no
         /// color bar appears before SpectrogramDrawEngine is set.
         /// </summary>
         protected void DrawColorBarGraph(System.Drawing.Graphics g, Xsa.Presentation.DrawEngineBase.Rectangle drawRegion, GTCDrawEngineAdapter drawEngine)
         {
            if (g == null)
                return;
            if (drawEngine == null)
                return;

            m_colorBar.DrawColorBarGraph(g, (System.Drawing.Rectangle)drawRegion, System.Drawing.Color.Empty, false);
         }


      /// <summary>
      /// YMinLin and YMaxLin pass straight through to the coordinate system.
      /// </summary>
      public double YMinLin
      {
         get { return Coordinate.YMinLin; }
         set { Coordinate.YMinLin = value; }
      }
      public double YMaxLin
      {
         get { return Coordinate.YMaxLin; }
         set { Coordinate.YMaxLin = value; }
      }
      //ISynchronizedSADisplay members
      bool ISynchronizedSADisplay.DirtyFlag
      {
         // The interface's DirtyFlag and frequency range members forward to the base graph.
         get 
         {
            return DirtyFlag;
         }
         set
         {
            DirtyFlag = value;
         }
      }
      double ISynchronizedSADisplay.StartFreqXRange
      {
         get {return StartFreqXRange;}
      }
      double ISynchronizedSADisplay.StopFreqXRange
      {
         get {return StopFreqXRange;}
      }

      // mod ColorBar
      public void UpdateLeftColorBarColors( Xsa.Presentation.BaseColor.Color[] userColors )
      {
         // The overloads take colors from three different color types; each left-side overload
         // hands them to the color bar.
         m_colorBar.UpdateColors( userColors );
      }

      public void UpdateRightColorBarColors( Xsa.Presentation.BaseColor.Color[] userColors )
      {
      }
      public void UpdateLeftColorBarColors( System.Drawing.Color[] userColors )
      {
         m_colorBar.UpdateColors( userColors);
      }
      public void UpdateRightColorBarColors( System.Drawing.Color[] userColors )
      {
      }
      public void UpdateLeftColorBarColors(System.Windows.Media.Color[] userColors )
      {
         m_colorBar.UpdateColors( userColors);
      }
      public void UpdateRightColorBarColors( System.Windows.Media.Color[] userColors )
      {
      }

		/// <summary>
		/// After the base colors are applied, the limit extrema slots get the theme's dim trace
		/// colors.
		/// </summary>
		public override void UpdateColors(CommonColorMetrics colorMetrics, bool needRefresh)
		{
			base.UpdateColors(colorMetrics, needRefresh);
			UpdateLimitLineColors(colorMetrics);
		}

		private void UpdateLimitLineColors(CommonColorMetrics colorMetrics)
		{
			// Colors as many slots as both color lists cover. Example: 6 dim and 8 trace colors
			// color slots LimitExtremaStartIndex to LimitExtremaStartIndex+5. UpdateLimitLine
			// replaces these colors whenever it redraws a limit that is on and fully valid.
			int numLimits = Math.Min(colorMetrics.TraceDimColors.Length, colorMetrics.TraceColors.Length);
			if (numLimits > 0)
			{
				for (int i = LimitExtremaStartIndex; i < LimitExtremaStartIndex + numLimits; i++)
				{
					Traces[i].NormalColor = colorMetrics.TraceDimColors[i - LimitExtremaStartIndex];
				}
			}
		}

      /// <summary>
      /// Peak annotations are drawn before the base class's custom markers.
      /// </summary>
      protected override void OnDrawCustomMarker(DrawTraceEventArgs e)
      {
         if (m_peakAnnot != null)
         {
            m_peakAnnot.Draw(this, e.Graphics);
         }
         base.OnDrawCustomMarker(e);
      }

		#region ResultDisplayPlugin
		/// <summary>
		///   Caption to be displayed in the user interface for the instrument result.
		/// </summary>
		[Browsable(true)]
		[Category("Custom")]
		[Description("Specifies the caption shown on the control frame.")]
		[DefaultValue("Window")]
		[Localizable(true)]
		public virtual string Caption
		{
			get { return _caption; }
			set { _caption = value; }
		}

		string _caption = "";

		/// <summary>
		///  Default for this control when the control are added programmatically
		/// </summary>
		[Browsable(true)]
		[Category("Custom")]
		[Description("Default Size when the controls are added programmatically.")]
		[Localizable(true)]
		public virtual Size DesiredSize
		{
			get { return _desiredSize; }
			set { _desiredSize = value; }
		}

		/// <summary>
		/// Default size used when the control is added from code.
		/// </summary>
		Size _desiredSize = new Size(120, 232);

		/// <summary>
		/// Name to identify this control uniquely.
		/// </summary>
		[Browsable(true)]
		[Category("Custom")]
		[Description("This name is used identify the the result control uniquely")]
		public virtual string ResultName
		{
			get
			{
				// Falls back to the control's Name on the first read while empty, and keeps that
				// value afterwards.
				if (_name.Length == 0)
					_name = Name;
				return _name;
			}
			set { _name = value; }
		}

		string _name = string.Empty;

		public void HideOutline()
		{
		}

		public void ShowOutline()
		{
		}

		public virtual bool ScreenAnnotationVisible
		{
			set
			{
			}
		}

		public virtual bool TraceAnnotationVisible
		{
			set
			{
			}
		}
		#endregion

		/// <summary>
		/// Becoming visible requests a full annotation refresh, so the next DrawResults repaints
		/// everything that was skipped while hidden.
		/// </summary>
		private void OnVisibleChanged(object sender, EventArgs e)
		{
			if (Visible == true)
				m_refreshAnnotation = true;
		}
		/// <summary>
		/// Moves the spectrogram color bar 15 pixels left of the graticule in DrawColorBarGraph.
		/// </summary>
		public bool ScreenAnnotState
		{
			set 
            {
               m_screenAnnotState = value;
            }
		}
	}
}

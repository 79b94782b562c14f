using System;
using System.Drawing;
using System.Windows.Forms;
using Agilent.SA.GPSA;
using Agilent.SA.Measurements.Rtsa;
using Agilent.SA.Types;
using Keysight.SA.Data;

namespace GPSAManualTest
{
    /// <summary>
    /// The simulator program: a window holding the swept display, fed by the simulated
    /// instrument.
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// Builds the measurement, applies the settings file named by the first argument, creates
        /// the display classes of the state's view type and sweeps the engine on a timer.
        /// </summary>
        /// <param name="args">Optional path of a settings file.</param>
        [STAThread]
        public static void Main(string[] args)
        {
            var meas = new GPSAMeasurement(GPSAMeasurement.CreateDefaultState());
            DataDictionary state = meas.DataDictionary;
            string settings = args.Length > 0 ? args[0] : null;
            // The view is taken from the settings first; the other settings are applied once the
            // view's events are connected, so each reaches the display as a change of the state.
            if (settings != null)
            {
                SettingsFile.Apply(state, settings, key => key == "ViewType" || key == "GramType");
            }
            GpsaEngine engine = meas.Engine;

            var form = new Form { Text = meas.CurrentMeasurementName, ClientSize = new Size(1000, 700) };
            var control = new GPSADisplayControl { Dock = DockStyle.Fill };
            form.Controls.Add(control);

            // Each view creates the display and result-data classes it is shown with; drawResults
            // draws the latest sweep.
            var viewType = (GpsaViewType)state.SafeGet<IEnumParameter>("ViewType").Value;
            Action drawResults;
            switch (viewType)
            {
                case GpsaViewType.Pvt:
                    // Power versus time: the window shows a PvtDisplay in place of the swept graph.
                    var pvtDisplay = new PvtDisplay(GpsaEngine.NumTraces) { Dock = DockStyle.Fill };
                    form.Controls.Remove(control);
                    form.Controls.Add(pvtDisplay);
                    var pvt = new PvtResultData(meas, pvtDisplay);
                    pvt.InitializeEvents();
                    drawResults = pvt.DrawResults;
                    break;
                case GpsaViewType.Intensity:
                    // Density: the histogram graph with the engine's density picture under its
                    // traces and the palette in its colour strip.
                    var histogramDisplay = new HistogramDisplay(GpsaEngine.NumTraces);
                    form.Controls.Remove(control);
                    form.Controls.Add(histogramDisplay);
                    var density = new SweptMeasResultData(meas, viewType, histogramDisplay);
                    density.InitializeEvents();
                    var renderer = new HistogramRenderer { ResultData = engine.RtsaResults };
                    var bridge = new HistogramRendererStateBridge(state, renderer);
                    bridge.PaletteChanged += colors => histogramDisplay.UpdateLeftColorBarColors(colors);
                    bridge.RepaintRequest += (sender, e) => histogramDisplay.Invalidate();
                    bridge.ConnectEvents();
                    bridge.InitializePalette();
                    histogramDisplay.DrawAfterBackground += (sender, e) => renderer.DrawHistogram(e.Graphics, histogramDisplay.Graticule.DrawArea);
                    drawResults = density.DrawResults;
                    break;
                case GpsaViewType.SgramFreq:
                case GpsaViewType.SgramAmpl:
                    // Spectrogram: the gram control under the swept graph, which shows the trace
                    // the gram's trace marker selects and the gram's colour bar; the settings give
                    // the gram type.
                    var spectCtl = new GpsaSpectCtl { Dock = DockStyle.Bottom, Height = 330 };
                    form.Controls.Add(spectCtl);
                    var sweptOfGram = new SweptMeasResultData(meas, viewType, control.GpsaScreen);
                    sweptOfGram.InitializeEvents();
                    var gramType = (StoredGramType)state.SafeGet<IEnumParameter>("GramType").Value;
                    var gram = new SpectrogramResultData(meas, spectCtl, control.GpsaScreen, gramType);
                    gram.PaletteChanged += colors => control.GpsaScreen.UpdateLeftColorBarColors(colors);
                    gram.SetXMarginDefault(control.GpsaScreen.Graticule.XMarginLeft, control.GpsaScreen.Graticule.XMarginRight);
                    // Theme and palette settings recolour the map and the bar.
                    foreach (string key in new[] { "Themes", "SpectrogramHue", "SpectrogramRefHuePosition", "SpectrogramBottomHuePosition", "PowergramHue", "PowergramRefHuePosition", "PowergramBottomHuePosition" })
                    {
                        ((Keysight.SA.Data.IDataObject)state[key]).ValueChanged += (sender, e) => gram.UpdateColorBar();
                    }
                    gram.Activate();
                    gram.ConnectEvents();
                    drawResults = () =>
                    {
                        sweptOfGram.DrawResults();
                        gram.DrawResults();
                    };
                    break;
                default:
                    var swept = new SweptMeasResultData(meas, viewType, control.GpsaScreen);
                    swept.InitializeEvents();
                    drawResults = swept.DrawResults;
                    break;
            }

            if (settings != null)
            {
                // A zoom request acts on the sweeps the gram holds, as on a running instrument: it
                // follows a first sweep over the other settings.
                Func<string, bool> zoomRequest = key => key.StartsWith("GramZoomMonitor");
                SettingsFile.Apply(state, settings, key => key != "ViewType" && key != "GramType" && !zoomRequest(key));
                engine.TakeSweep();
                SettingsFile.Apply(state, settings, zoomRequest);
            }

            IBooleanParameter splitScreen = state.SafeGet<IBooleanParameter>("SplitScreen");
            var timer = new Timer { Interval = 200 };
            timer.Tick += (sender, e) =>
            {
                engine.TakeSweep();
                drawResults();
                control.SplitScreen = splitScreen.Value;
                control.FreqCountOn = engine.FreqCntHandler.CounterOn;
                control.Update(engine);
                control.UpdateFreqCountResult(engine);
            };
            form.Shown += (sender, e) => timer.Start();
            Application.Run(form);
        }
    }
}

/*
 * Mirrors per-marker instrument parameters onto a GPSADisplay's markers and builds the selected
 * marker's X readout and spectrogram time (Z) readout. The constructor fetches the parameters from
 * the state dictionary and registers handlers with an EventConnectionManager; ConnectEvents
 * attaches these and also hooks the display's Repainted event. Drawing properties such as width,
 * reference number, lines and hat are copied straight to the marker. Changes affecting the
 * selected marker's text only set the m_xUpdate or m_zUpdate flag and request a marker refresh.
 * MarkerXFormat and MarkerZFormat then rebuild the readout strings on the next repaint. Edits made
 * on the display itself, such as selection and X position, are pushed back into the parameters.
 */
namespace Agilent.SA.GPSA
{
    using Agilent.SA.Application;
    using Agilent.SA.Graph;
    using Agilent.SA.InstInterfaces;
    using Agilent.SA.Spectrum;
    using Keysight.SA.Data;
    using System;
    using System.Globalization;

    public class MarkerDisplayAdapter
    {
        /// <summary>
        /// Tracks the optional "FrequencyAnnotationVisible" parameter. When false, non-delta
        /// frequency readouts show "--- Hz". It starts true, so readouts show normally if the
        /// parameter does not exist.
        /// </summary>
        private bool m_frequencyAnnotationVisible = true;
        private Agilent.SA.Application.EventConnectionManager m_eventConnectionManager;
        private GPSADisplay m_display;
        private IIntParameter m_selectMarker;
        private IEnumParameterArray m_markerMode;
        private IEnumParameterArray m_markerFunc;
        private IDoubleParameterArray m_markerX;
        private ITimeFreqParameterArray m_markerXRead;
        private ITimeFreqParameterArray m_markerZRead;
        private IIntParameterArray m_markerZSlotNumber;
        private IDoubleParameterArray m_markerWidth;
        private IIntParameterArray m_refMarker;
        private IBooleanParameterArray m_contPeak;
        private IEnumParameterArray m_xReadOutType;
        private IBooleanParameterArray m_lines;
        private IBooleanParameter m_spectrogramOn;
        private IBooleanParameterArray m_markerCountState;
        private IFrequencyParameterArray m_markerCountResults;
        private IDataDictionary m_state;
        /// <summary>
        /// Dirty flags set by UpdateMarkerXResult and UpdateMarkerZResult. They are cleared only
        /// when the matching repaint handler gets through to writing the readout, so any early
        /// return leaves them set and the next repaint tries again.
        /// </summary>
        private bool m_xUpdate;
        private bool m_zUpdate;

        /// <summary>
        /// InitializeDataObjects must run before InitializeEvents, because the handlers are
        /// registered on the parameter objects it fetches.
        /// </summary>
        public MarkerDisplayAdapter(GPSADisplay display, IDataDictionary state)
        {
            this.m_display = display;
            this.m_state = state;
            this.m_eventConnectionManager = new Agilent.SA.Application.EventConnectionManager();
            this.m_display.IsCustomerMarker = true;
            this.m_display.MarkerResults.FirstLine.UseExternalFormat = true;
            this.InitializeDataObjects();
            this.InitializeEvents();
        }

        /// <summary>
        /// NaN becomes "--- Hz". Any other value uses en-US "N" formatting with three decimals and
        /// a space as the group separator, so 1234567.891 gives "1 234 567.891 Hz".
        /// </summary>
        public static string FormatCountResult(double result)
        {
            string formatedString;
            if (double.IsNaN(result))
            {
                formatedString = "---";
            }
            else
            {
                NumberFormatInfo format = new CultureInfo("en-US", false).NumberFormat;
                format.NumberGroupSeparator = " ";
                format.NumberDecimalDigits = 3;
                formatedString = result.ToString("N", format);
            }
            formatedString = formatedString + " Hz";
            return formatedString;
        }

        /// <summary>
        /// Parameters are looked up once by name. The loop seeds each display marker's reference
        /// number and width, using MarkerRef's Size as the marker count, so the display's marker
        /// list and MarkerWidth must have at least that many entries.
        /// </summary>
        private void InitializeDataObjects()
        {
            this.m_selectMarker = this.m_state.SafeGet<IIntParameter>("SelectedMarker");
            this.m_markerMode = this.m_state.SafeGet<IEnumParameterArray>("MarkerMode");
            this.m_markerFunc = this.m_state.SafeGet<IEnumParameterArray>("MarkerFunction");
            this.m_markerX = this.m_state.SafeGet<IDoubleParameterArray>("MarkerXBase");
            this.m_refMarker = this.m_state.SafeGet<IIntParameterArray>("MarkerRef");
            this.m_markerWidth = this.m_state.SafeGet<IDoubleParameterArray>("MarkerWidth");
            for (int i = 0; i < this.m_refMarker.Size; i++)
            {
                this.m_display.Markers[i].RefNumber = this.m_refMarker[i].Value;
                this.m_display.Markers.Items[i].Width = this.m_markerWidth[i].Value;
            }
            this.m_contPeak = this.m_state.SafeGet<IBooleanParameterArray>("ContinuousPeak");
            this.m_markerCountState = this.m_state.SafeGet<IBooleanParameterArray>("MarkerCountState");
            this.m_markerCountResults = this.m_state.SafeGet<IFrequencyParameterArray>("MarkerCountResults");
            this.m_xReadOutType = this.m_state.SafeGet<IEnumParameterArray>("MarkerXReadOut");
            this.m_markerXRead = this.m_state.SafeGet<ITimeFreqParameterArray>("MarkerXAnnot");
            this.m_markerZRead = this.m_state.SafeGet<ITimeFreqParameterArray>("MarkerZAnnot");
            this.m_markerZSlotNumber = this.m_state.SafeGet<IIntParameterArray>("MarkerZSlotNumber");
            this.m_lines = this.m_state.SafeGet<IBooleanParameterArray>("MarkerLines");
            this.m_spectrogramOn = this.m_state.SafeGet<IBooleanParameter>("SpectrogramResultState");
        }

        /// <summary>
        /// The two display events are subscribed directly. All parameter handlers are registered
        /// with the connection manager and are attached or detached as a group by ConnectEvents and
        /// DisconnectEvents. MarkerMode's Size sets the loop count, so every other per-marker array
        /// must be at least that long.
        /// </summary>
        private void InitializeEvents()
        {
            this.m_display.SelectMarkerXChanged += new EventHandler(this.OnSelectMarkerXChanged);
            this.m_display.SelectMarkerNumChanged += new EventHandler(this.OnSelectMarkerNumChanged);
            this.m_eventConnectionManager.Add(this.m_selectMarker, new EventHandler(this.SelectMarkerNumChanged));
            IBooleanParameter freqAnnotVisible = this.m_state["FrequencyAnnotationVisible"] as IBooleanParameter;
            if (freqAnnotVisible != null)
            {
                this.m_eventConnectionManager.Add(freqAnnotVisible, new EventHandler(this.OnFrequencyAnnotationVisibleChanged));
                // Applies the parameter's current value right away instead of waiting for its
                // first change.
                this.OnFrequencyAnnotationVisibleChanged(freqAnnotVisible, EventArgs.Empty);
            }
            for (int i = 0; i < this.m_markerMode.Size; i++)
            {
                this.m_eventConnectionManager.Add(this.m_markerMode[i], new EventHandler(this.MarkerModeChanged));
                this.m_eventConnectionManager.Add(this.m_markerFunc[i], new EventHandler(this.MarkerFuncChanged));
                this.m_eventConnectionManager.Add(this.m_markerX[i], new EventHandler(this.MarkerXChanged));
                this.m_eventConnectionManager.Add(this.m_refMarker[i], new EventHandler(this.RefMarkerNumChanged));
                this.m_eventConnectionManager.Add(this.m_markerWidth[i], new EventHandler(this.MarkerWidthChanged));
                this.m_eventConnectionManager.Add(this.m_contPeak[i], new EventHandler(this.OnContPeakChanged));
                this.m_eventConnectionManager.Add(this.m_markerCountState[i], new EventHandler(this.MarkerCountStateChanged));
                this.m_eventConnectionManager.Add(this.m_markerCountResults[i], new EventHandler(this.MarkerCountResultsChanged));
                this.m_eventConnectionManager.Add(this.m_xReadOutType[i], new EventHandler(this.OnReadOutTypeChanged));
                this.m_eventConnectionManager.Add(this.m_markerXRead[i], new EventHandler(this.MarkerXReadChanged));
                this.m_eventConnectionManager.Add(this.m_markerZRead[i], new EventHandler(this.MarkerZReadChanged));
                this.m_eventConnectionManager.Add(this.m_lines[i], new EventHandler(this.LineStateChanged));
            }
        }

        /// <summary>
        /// FindIndex maps the sending element to its marker index. One boolean drives both the
        /// horizontal and vertical lines, and a redraw is requested only when the marker is on.
        /// </summary>
        private void LineStateChanged(object sender, EventArgs e)
        {
            int index = this.m_lines.FindIndex(sender);
            this.m_display.Markers[index].DrawHLine = this.m_lines[index].Value;
            this.m_display.Markers[index].DrawVLine = this.m_lines[index].Value;
            if (this.m_display.Markers[index].Mode != Agilent.SA.Graph.MarkerMode.Off)
            {
                this.m_display.RefreshMarkers = true;
            }
        }

        public void MarkerCountResultsChanged(object sender, EventArgs e)
        {
            int index = this.m_markerCountResults.FindIndex(sender);
            // SelectedMarker is 1-based while the parameter arrays are 0-based, hence the -1.
            // Count changes on other markers do not affect the single readout line.
            if (index == (this.m_display.SelectedMarker - 1))
            {
                this.UpdateMarkerXResult();
            }
        }

        public void MarkerCountStateChanged(object sender, EventArgs e)
        {
            int index = this.m_markerCountState.FindIndex(sender);
            if (index == (this.m_display.SelectedMarker - 1))
            {
                this.UpdateMarkerXResult();
            }
        }

        /// <summary>
        /// The band width is shown for every function except BandOff. Wings are full height for
        /// every function except Band.
        /// </summary>
        private void MarkerFuncChanged(object sender, EventArgs e)
        {
            int index = this.m_markerFunc.FindIndex(sender);
            BandFunctionMode mode = (BandFunctionMode)this.m_markerFunc[index].Value;
            this.m_display.Markers.Items[index].WidthVisible = mode != BandFunctionMode.BandOff;
            if (mode == BandFunctionMode.Band)
            {
                this.m_display.Markers.Items[index].WingFullHeight = false;
            }
            else
            {
                this.m_display.Markers.Items[index].WingFullHeight = true;
            }
            this.m_display.RefreshMarkers = true;
        }

        /// <summary>
        /// For the selected marker, both readouts are marked dirty, which also requests a refresh.
        /// For any other marker only a redraw is needed.
        /// </summary>
        private void MarkerModeChanged(object sender, EventArgs e)
        {
            int index = this.m_markerMode.FindIndex(sender);
            if (index == (this.m_display.SelectedMarker - 1))
            {
                this.UpdateMarkerXResult();
                this.UpdateMarkerZResult();
            }
            else
            {
                this.m_display.RefreshMarkers = true;
            }
        }

        private void MarkerWidthChanged(object sender, EventArgs e)
        {
            int index = this.m_markerWidth.FindIndex(sender);
            this.m_display.Markers.Items[index].Width = this.m_markerWidth[index].Value;
            this.m_display.RefreshMarkers = true;
        }

        /// <summary>
        /// A NaN X is ignored, so the display marker keeps its last position.
        /// </summary>
        private void MarkerXChanged(object sender, EventArgs e)
        {
            int index = this.m_markerX.FindIndex(sender);
            if (!double.IsNaN(this.m_markerX[index].Value))
            {
                this.m_display.Markers.Items[index].X = this.m_markerX[index].Value;
            }
        }

        /// <summary>
        /// Runs on every repaint but acts only when the display is visible and the X readout is
        /// dirty. It builds the first readout line for the selected marker. In count mode the line
        /// is "Cnt"/"ΔCnt" plus the marker number with the counter result; otherwise it is
        /// "Mkr"/"ΔMkr" with the formatted X annotation. For example, marker 2 in delta mode with
        /// counting on is named "ΔCnt2".
        /// </summary>
        private void MarkerXFormat(object sender, EventArgs e)
        {
            if (!this.m_display.Visible || !this.m_xUpdate)
            {
                return;
            }
            int index = this.m_selectMarker.Value - 1;
            MarkerMode mode = (MarkerMode)this.m_markerMode[index].Value;
            if (mode == MarkerMode.Off)
            {
                return;
            }
            lock (this.m_display.MarkerResults)
            {
                if (this.m_markerCountState[index].Value.Equals(true))
                {
                    if (mode != MarkerMode.Delta)
                    {
                        this.m_display.MarkerResults.FirstLine.Name = "Cnt" + (index + 1).ToString();
                    }
                    else
                    {
                        this.m_display.MarkerResults.FirstLine.Name = "ΔCnt" + (index + 1).ToString();
                    }
                    this.m_display.MarkerResults.FirstLine.Value = this.m_markerCountResults[index].Value;
                    // Count lines join name and value with two spaces, e.g. "Cnt1  1 000.000 Hz"
                    // for a result of 1000.
                    this.m_display.MarkerResults.FirstLine.FormatedString = this.m_display.MarkerResults.FirstLine.Name + "  " + FormatCountResult(this.m_markerCountResults[index].Value);
                }
                else
                {
                    if (mode != MarkerMode.Delta)
                    {
                        this.m_display.MarkerResults.FirstLine.Name = "Mkr" + (index + 1).ToString();
                    }
                    else
                    {
                        this.m_display.MarkerResults.FirstLine.Name = "ΔMkr" + (index + 1).ToString();
                    }
                    this.m_display.MarkerResults.FirstLine.Value = this.m_markerXRead[index].Value;
                    lock (this.m_markerXRead)
                    {
                        bool maskFrequency = false;
                        string formatString = this.m_markerXRead[index].FormatString ?? "";
                        // If the format string does not yet carry the unit that matches the
                        // internal unit, or there is none yet, the value is still mid-update, so
                        // formatting is skipped and the dirty flag stays set.
                        if (this.m_markerXRead[index].InternalUnit == TimeFrequencyUnit.Frequency)
                        {
                            // Masking applies only to non-delta markers while frequency annotation
                            // is hidden. It is decided before the unit check, which can still
                            // return first.
                            maskFrequency = !this.m_frequencyAnnotationVisible && (mode != MarkerMode.Delta);
                            if (formatString.IndexOf("Hz") < 0)
                            {
                                return;
                            }
                        }
                        else if (formatString.IndexOf("s") < 0)
                        {
                            return;
                        }
                        // InsertWhiteSpace groups the fractional digits of the annotation, e.g.
                        // "1.2345678 GHz" becomes "1.234 567 8 GHz".
                        string formatedValue = maskFrequency ? "--- Hz" : InsertWhiteSpace.Format(this.m_markerXRead[index].FormattedValue);
                        this.m_display.MarkerResults.FirstLine.FormatedString = this.m_display.MarkerResults.FirstLine.Name + " " + formatedValue;
                    }
                }
            }
            // Reached only after a line was written. The returns for a marker that is off or a
            // format string without its unit skip this, so the flag stays set.
            this.m_xUpdate = false;
        }

        private void MarkerXReadChanged(object sender, EventArgs e)
        {
            int index = this.m_markerXRead.FindIndex(sender);
            if (index == (this.m_display.SelectedMarker - 1))
            {
                this.UpdateMarkerXResult();
            }
        }

        /// <summary>
        /// While the spectrogram result is off, the 3D readout is switched off on every repaint and
        /// m_zUpdate stays set, so the time line is written on the first visible repaint after it
        /// turns on. A null format string goes on to formatting. A non-null one without "s" returns
        /// before Is3D is set and leaves the flag set. The time line goes into ThirdLineDisplay and
        /// is then handed to MarkerReadOut as its third line.
        /// </summary>
        private void MarkerZFormat(object sender, EventArgs e)
        {
            if (!this.m_spectrogramOn.Value)
            {
                this.m_display.MarkerReadOut.Is3D = false;
            }
            else if (this.m_display.Visible && this.m_zUpdate)
            {
                int index = this.m_selectMarker.Value - 1;
                MarkerMode mode = (MarkerMode)this.m_markerMode[index].Value;
                if (mode != MarkerMode.Off)
                {
                    lock (this.m_display.MarkerResults)
                    {
                        this.m_display.ThirdLineDisplay.FirstLine.Value = this.m_markerZRead[index].Value;
                        string formatString = this.m_markerZRead[index].FormatString;
                        lock (this.m_markerZRead)
                        {
                            if ((formatString != null) && (formatString.IndexOf("s") < 0))
                            {
                                return;
                            }
                            this.m_display.ThirdLineDisplay.XUnit = XUnitType.Time;
                            this.m_display.ThirdLineDisplay.FirstLine.FormatedString = this.m_display.ThirdLineDisplay.FirstLine.Name + " " + InsertWhiteSpace.Format(this.m_markerZRead[index].FormattedValue);
                        }
                        this.m_display.MarkerReadOut.Is3D = true;
                        this.m_display.MarkerReadOut.ThirdLineText = this.m_display.ThirdLineDisplay.FirstLine;
                    }
                    this.m_zUpdate = false;
                }
            }
        }

        private void MarkerZReadChanged(object sender, EventArgs e)
        {
            int index = this.m_markerZRead.FindIndex(sender);
            if (index == (this.m_display.SelectedMarker - 1))
            {
                this.UpdateMarkerZResult();
            }
        }

        private void OnContPeakChanged(object sender, EventArgs e)
        {
            int index = this.m_contPeak.FindIndex(sender);
            // WithHat mirrors the ContinuousPeak flag for that marker.
            this.m_display.Markers[index].WithHat = this.m_contPeak[index].Value;
            this.m_display.RefreshMarkers = true;
        }

        private void OnFrequencyAnnotationVisibleChanged(object sender, EventArgs e)
        {
            // The sender is always the FrequencyAnnotationVisible parameter, both for change
            // events and for the direct call in InitializeEvents.
            this.m_frequencyAnnotationVisible = ((IBooleanParameter)sender).Value;
            this.UpdateMarkerXResult();
        }

        /// <summary>
        /// Maps the readout type to the display's X unit: Frequency→Freq, Period→Time,
        /// Time→SweepTime, InverseTime→InverseTime, and any other value leaves it unchanged. The
        /// unit is set on the shared MarkerResults whichever marker changed, but the readout is
        /// only re-marked for the selected one.
        /// </summary>
        private void OnReadOutTypeChanged(object sender, EventArgs e)
        {
            int index = this.m_xReadOutType.FindIndex(sender);
            switch (((MarkerReadOutType)this.m_xReadOutType[index].Value))
            {
                case MarkerReadOutType.Frequency:
                    this.m_display.MarkerResults.XUnit = XUnitType.Freq;
                    break;

                case MarkerReadOutType.Period:
                    this.m_display.MarkerResults.XUnit = XUnitType.Time;
                    break;

                case MarkerReadOutType.Time:
                    this.m_display.MarkerResults.XUnit = XUnitType.SweepTime;
                    break;

                case MarkerReadOutType.InverseTime:
                    this.m_display.MarkerResults.XUnit = XUnitType.InverseTime;
                    break;
            }
            if (index == (this.m_display.SelectedMarker - 1))
            {
                this.UpdateMarkerXResult();
            }
        }

        /// <summary>
        /// Pushes a selection made on the display into the SelectedMarker parameter. A resulting
        /// change event on that parameter reaches SelectMarkerNumChanged, which marks the readouts
        /// dirty.
        /// </summary>
        private void OnSelectMarkerNumChanged(object sender, EventArgs e)
        {
            if (this.m_selectMarker != null)
            {
                this.m_selectMarker.Value = this.m_display.SelectedMarker;
            }
        }

        /// <summary>
        /// Copies a marker position changed on the display into MarkerXBase for the selected
        /// marker, then reapplies its line state from MarkerLines.
        /// </summary>
        private void OnSelectMarkerXChanged(object sender, EventArgs e)
        {
            if (this.m_markerX != null)
            {
                int index = this.m_display.SelectedMarker - 1;
                this.m_markerX[index].Value = this.m_display.Markers.Items[index].X;
                this.m_display.Markers[index].DrawHLine = this.m_lines[index].Value;
                this.m_display.Markers[index].DrawVLine = this.m_lines[index].Value;
            }
        }

        private void RefMarkerNumChanged(object sender, EventArgs e)
        {
            int index = this.m_refMarker.FindIndex(sender);
            // The reference number is always copied; the readouts are refreshed only when the
            // selected marker's reference changed.
            this.m_display.Markers.Items[index].RefNumber = this.m_refMarker[index].Value;
            if (index == (this.m_display.SelectedMarker - 1))
            {
                this.UpdateMarkerXResult();
                this.UpdateMarkerZResult();
            }
        }

        public void SelectMarkerNumChanged(object sender, EventArgs e)
        {
            // Keeps the display's selection in step with the parameter, then marks both readouts
            // dirty for the newly selected marker.
            this.m_display.SelectedMarker = this.m_selectMarker.Value;
            this.UpdateMarkerXResult();
            this.UpdateMarkerZResult();
        }

        /// <summary>
        /// Besides the managed handlers, this subscribes each X annotation's FormattedValueChanged
        /// event, which is separate from its value-change handler MarkerXReadChanged. It also adds
        /// both repaint formatters; each call adds one more subscription of each.
        /// </summary>
        public virtual void ConnectEvents()
        {
            this.m_eventConnectionManager.ConnectEvents();
            for (int i = 0; i < this.m_markerXRead.Size; i++)
            {
                this.m_markerXRead[i].FormattedValueChanged += new EventHandler(this.UpdateMarkerXResult);
            }
            this.m_display.Repainted += new EventHandler(this.MarkerXFormat);
            this.m_display.Repainted += new EventHandler(this.MarkerZFormat);
        }

        /// <summary>
        /// Removing with a new delegate works because delegates compare equal by target and method.
        /// </summary>
        public virtual void DisconnectEvents()
        {
            this.m_eventConnectionManager.DisconnectEvents();
            for (int i = 0; i < this.m_markerXRead.Size; i++)
            {
                this.m_markerXRead[i].FormattedValueChanged -= new EventHandler(this.UpdateMarkerXResult);
            }
            this.m_display.Repainted -= new EventHandler(this.MarkerXFormat);
            this.m_display.Repainted -= new EventHandler(this.MarkerZFormat);
        }

        /// <summary>
        /// Does no formatting itself. It marks the X readout dirty and requests a marker refresh;
        /// the text is rebuilt in MarkerXFormat on the display's Repainted event.
        /// </summary>
        private void UpdateMarkerXResult()
        {
            this.m_xUpdate = true;
            this.m_display.RefreshMarkers = true;
        }

        /// <summary>
        /// Handler for FormattedValueChanged; only the selected marker's annotation marks the
        /// readout dirty.
        /// </summary>
        private void UpdateMarkerXResult(object sender, EventArgs e)
        {
            int index = this.m_markerXRead.FindIndex(sender);
            if (index == (this.m_display.SelectedMarker - 1))
            {
                this.UpdateMarkerXResult();
            }
        }

        /// <summary>
        /// Z counterpart of UpdateMarkerXResult; the text is rebuilt in MarkerZFormat on repaint.
        /// </summary>
        private void UpdateMarkerZResult()
        {
            this.m_zUpdate = true;
            this.m_display.RefreshMarkers = true;
        }
    }
}

// Stand-in for the instrument's swept measurement engine: simulates each sweep from the
// measurement state and derives the traces, markers, band functions, N dB points, limit tests,
// amplitude corrections and marker counts from it.
namespace Agilent.SA.GPSA
{
    using System;
    using Agilent.SA.Measurements.Rtsa;
    using Agilent.SA.Types;
    using Agilent.SA.UI;
    using Keysight.SA.Data;
    using TraceType = Agilent.SA.GpsaEngine.TraceType;

    /// <summary>
    /// The simulated analyzer. <see cref="TakeSweep"/> sweeps once over the frequency (or, in zero
    /// span, time) axis of the state: a noise floor plus the simulated signals, each shaped by
    /// the RBW filter, read through each trace's detector. The instance is also the lock of its
    /// results.
    /// </summary>
    public partial class GpsaEngine
    {
        /// <summary>Number of user traces.</summary>
        public const int NumTraces = 6;

        /// <summary>Number of markers.</summary>
        public const int NumMarkers = 12;

        /// <summary>Number of limit lines.</summary>
        public const int NumLimits = 6;

        /// <summary>Number of amplitude corrections of each kind.</summary>
        public const int NumCorrections = 4;

        /// <summary>Samples each trace point is detected from.</summary>
        private const int SamplesPerPoint = 5;

        /// <summary>Frequency columns and amplitude rows of the density histogram.</summary>
        private const int DensityWidth = 401;
        private const int DensityHeight = 100;

        /// <summary>Noise density at 0 dB attenuation, in dBm/Hz.</summary>
        private const double NoiseDensity = -160.0;

        private readonly IDataDictionary m_state;
        private readonly Random m_random = new Random();
        private readonly AmpcorHandler m_ampcor = new AmpcorHandler(NumCorrections);
        private readonly AmpcorHandler m_mpaAmpcor = new AmpcorHandler(NumCorrections);
        private double m_rbw;

        /// <summary>
        /// What a results change is about.
        /// </summary>
        public enum Data
        {
            Traces,
        }

        /// <summary>
        /// Tells what the engine's results change is about.
        /// </summary>
        public class DataChangeEventArgs : EventArgs
        {
            /// <summary>Creates the arguments.</summary>
            public DataChangeEventArgs(Data changedData)
            {
                ChangedData = changedData;
            }

            /// <summary>What changed.</summary>
            public Data ChangedData { get; }
        }

        /// <summary>
        /// Creates the engine over a measurement state.
        /// </summary>
        public GpsaEngine(IDataDictionary state)
        {
            m_state = state;
            UserTraces = new UserTrace[NumTraces];
            for (int i = 0; i < NumTraces; i++)
            {
                UserTraces[i] = new UserTrace();
            }
            Markers = new Marker[NumMarkers];
            NdBPoints = new NdBPoint[NumMarkers];
            BandFunctions = new IBandFunction[NumMarkers];
            BandFunctionModes = new BandFunctionMode[NumMarkers];
            for (int i = 0; i < NumMarkers; i++)
            {
                Markers[i] = new Marker { MarkerNum = i + 1, TraceNum = 1, RefMarkerNum = 1, XIndex = -1, Y = double.NaN, Plot = UserTraces[0].Output };
                NdBPoints[i] = new NdBPoint();
                BandFunctions[i] = new BandFunction { TraceData = UserTraces[0].Result };
            }
            ReadTraceStates();
            LimitHandler = new LimitHandler(NumLimits);
            FreqCntHandler = new FreqCounter(NumMarkers);
            Sweep = new SweepControl { AmpcorHandler = m_ampcor, MPAdapterAmpcorHandler = m_mpaAmpcor };
            RtsaResults = new RtsaResults(DensityWidth, DensityHeight);
        }

        /// <summary>Raised after each sweep.</summary>
        public event EventHandler ResultsChanged;

        /// <summary>Raised when the measurement is about to pause.</summary>
        public event EventHandler Pausing;

        /// <summary>Raised when the measurement has paused.</summary>
        public event EventHandler Paused;

        /// <summary>Raised when the measurement resumes.</summary>
        public event EventHandler Resumed;

        /// <summary>The user traces.</summary>
        public UserTrace[] UserTraces { get; }

        /// <summary>The markers as placed on the last sweep.</summary>
        public Marker[] Markers { get; }

        /// <summary>The N dB points of each marker.</summary>
        public NdBPoint[] NdBPoints { get; }

        /// <summary>The band function result of each marker.</summary>
        public IBandFunction[] BandFunctions { get; }

        /// <summary>The band function of each marker.</summary>
        public BandFunctionMode[] BandFunctionModes { get; }

        /// <summary>True when the selected marker follows the highest peak each sweep.</summary>
        public bool ContPkOn { get; private set; }

        /// <summary>The limit lines and their tests.</summary>
        public LimitHandler LimitHandler { get; }

        /// <summary>The sweep settings and amplitude corrections.</summary>
        public SweepControl Sweep { get; }

        /// <summary>The marker counter.</summary>
        public FreqCounter FreqCntHandler { get; }

        /// <summary>The density of trace 1's points over the sweeps, while the density result is on.</summary>
        public RtsaResults RtsaResults { get; }

        /// <summary>
        /// Sweeps once from the current state, derives all results from the new traces and raises
        /// <see cref="ResultsChanged"/>.
        /// </summary>
        public void TakeSweep()
        {
            if (PauseAtSweepBoundary())
            {
                return;
            }
            lock (DataObject.SyncRoot)
            {
                lock (this)
                {
                    m_ampcor.Load(m_state, "Ampcor");
                    m_mpaAmpcor.Load(m_state, "MPAdapterAmpcor");
                    SizeTraceHistory();
                    SweepTraces();
                    ReadTraceHistory();
                    AccumulateDensity();
                    UpdateMarkers();
                    UpdateBandFunctions();
                    UpdateNdBPoints();
                    UpdateLimits();
                    UpdateCounter();
                    UpdatePeakList();
                    UpdateMeasureAtMarker();
                }
            }
            ResultsChanged?.Invoke(this, new DataChangeEventArgs(Data.Traces));
        }

        private T Get<T>(string key) where T : class
        {
            return m_state.SafeGet<T>(key);
        }

        private void SweepTraces()
        {
            SweepInputs inputs = Sweep.Inputs;
            // With a frequency offset the analyzer tunes to the entered center less the offset;
            // the trace's X are the tuned (input) frequencies.
            inputs.CenterFrequency = Get<IFrequencyParameter>("Center Frequency").Value - Get<IFrequencyParameter>("Frequency Offset").Value;
            inputs.Span = Get<IFrequencyParameter>("Span").Value;
            // The power-versus-time view acquires the span over its own time and points.
            bool pvt = (GpsaViewType)Get<IEnumParameter>("ViewType").Value == GpsaViewType.Pvt;
            inputs.SweepTime = Get<ITimeParameter>(pvt ? "PvtSweepTime" : "Sweep Time").Value;
            m_rbw = Get<IFrequencyParameter>("Resolution Band Width").Value;
            int points = Math.Max(2, Get<IIntParameter>(pvt ? "PvtPoints" : "Sweep Points").Value);
            bool zeroSpan = pvt || inputs.Span <= 0;
            double start = inputs.CenterFrequency - inputs.Span / 2.0;
            double atten = Get<IRelativeAmplitudeParameter>("Mechanical Atten").Value;
            double noise = Math.Pow(10.0, (NoiseDensity + 10.0 * Math.Log10(m_rbw) + atten) / 10.0);
            double refOffset = Get<IRelativeAmplitudeParameter>("ReferenceLevelOffset").Value;

            ReadTraceStates();
            IEnumParameterArray detector = Get<IEnumParameterArray>("Detector");
            IEnumParameterArray traceType = Get<IEnumParameterArray>("Trace Type");
            AverageType averageType = (AverageType)Get<IEnumParameter>("Average Type").Value;
            bool useMPAdapter = Get<IBooleanParameter>("Multiport Adapter Used").Value;
            AmpcorHandler ampcor = useMPAdapter ? m_mpaAmpcor : m_ampcor;

            for (int t = 0; t < NumTraces; t++)
            {
                UserTrace trace = UserTraces[t];
                if (!trace.Update && trace.Result.NumPoints == points)
                {
                    continue;
                }
                SweptSpectrum data = trace.Data;
                bool keep = data.NumPoints == points && data.IsFreqDomain == !zeroSpan;
                data.Resize(points);
                data.IsFreqDomain = !zeroSpan;
                Detector det = (Detector)detector[t].Value;
                TraceType type = (TraceType)traceType[t].Value;
                for (int i = 0; i < points; i++)
                {
                    double time = inputs.SweepTime * i / (points - 1);
                    double freq = zeroSpan ? inputs.CenterFrequency : start + inputs.Span * i / (points - 1);
                    double y = (pvt ? PvtPower(time, inputs, noise) : DetectPoint(freq, inputs.Span / (points - 1), noise, det, averageType, i)) + ampcor.At(freq) + refOffset;
                    if (keep && type == TraceType.MaxHold)
                    {
                        y = Math.Max(y, data.Y[i]);
                    }
                    else if (keep && type == TraceType.MinHold)
                    {
                        y = Math.Min(y, data.Y[i]);
                    }
                    data.X[i] = zeroSpan ? time : freq;
                    data.Freq[i] = freq;
                    data.Time[i] = time;
                    data.Y[i] = y;
                }
                data.Publish();
            }
        }

        /// <summary>
        /// Takes whether each trace is shown and updated from the state.
        /// </summary>
        private void ReadTraceStates()
        {
            IBooleanParameterArray display = Get<IBooleanParameterArray>("Trace Display");
            IBooleanParameterArray update = Get<IBooleanParameterArray>("Trace Update");
            for (int t = 0; t < NumTraces; t++)
            {
                UserTraces[t].Display = display[t].Value;
                UserTraces[t].Update = update[t].Value;
            }
        }

        /// <summary>
        /// Detects one trace point from samples spread over the point's bin, in dBm.
        /// </summary>
        private double DetectPoint(double freq, double bin, double noise, Detector det, AverageType averageType, int index)
        {
            double max = double.MinValue;
            double min = double.MaxValue;
            double sumPower = 0.0;
            double sumVolts = 0.0;
            double sumLog = 0.0;
            double middle = 0.0;
            for (int k = 0; k < SamplesPerPoint; k++)
            {
                double f = freq + bin * ((k + 0.5) / SamplesPerPoint - 0.5);
                double signal = SignalPower(f);
                double noiseSample = -noise * Math.Log(1.0 - m_random.NextDouble());
                double power = signal + noiseSample + 2.0 * Math.Sqrt(signal * noiseSample) * Math.Cos(2.0 * Math.PI * m_random.NextDouble());
                power = Math.Max(power, noise * 1e-3);
                max = Math.Max(max, power);
                min = Math.Min(min, power);
                sumPower += power;
                sumVolts += Math.Sqrt(power);
                sumLog += 10.0 * Math.Log10(power);
                if (k == SamplesPerPoint / 2)
                {
                    middle = power;
                }
            }
            double result;
            switch (det)
            {
                case Detector.PosPeak:
                case Detector.EMIPosPeak:
                    result = max;
                    break;
                case Detector.NegPeak:
                    result = min;
                    break;
                case Detector.Sample:
                    result = middle;
                    break;
                case Detector.Average:
                    if (averageType == AverageType.Log)
                    {
                        return sumLog / SamplesPerPoint;
                    }
                    result = averageType == AverageType.Voltage ? Math.Pow(sumVolts / SamplesPerPoint, 2.0) : sumPower / SamplesPerPoint;
                    break;
                case Detector.RMSAvg:
                case Detector.EMINegPeak:
                    result = sumPower / SamplesPerPoint;
                    break;
                default:
                    // Normal: the peak where a signal rises out of the noise, else peak and pit
                    // on alternate points.
                    result = max > 10.0 * noise || index % 2 == 0 ? max : min;
                    break;
            }
            return 10.0 * Math.Log10(result);
        }

        /// <summary>
        /// Power of the simulated signals seen through the Gaussian RBW filter at a frequency, in
        /// mW.
        /// </summary>
        private double SignalPower(double f)
        {
            IDoubleParameterArray freqs = Get<IDoubleParameterArray>("SimSignalFreq");
            IDoubleParameterArray levels = Get<IDoubleParameterArray>("SimSignalLevel");
            double power = 0.0;
            for (int i = 0; i < freqs.Size; i++)
            {
                double offset = (f - freqs[i].Value) / m_rbw;
                power += Math.Pow(10.0, levels[i].Value / 10.0) * Math.Exp(-4.0 * Math.Log(2.0) * offset * offset);
            }
            return power;
        }

        /// <summary>
        /// Power in the acquisition bandwidth (the span around the center) at a time, in dBm: the
        /// simulated signals inside it add as phasors turning at their offsets from the center, so
        /// two of them beat, plus the noise over the bandwidth.
        /// </summary>
        private double PvtPower(double time, SweepInputs inputs, double noise)
        {
            IDoubleParameterArray freqs = Get<IDoubleParameterArray>("SimSignalFreq");
            IDoubleParameterArray levels = Get<IDoubleParameterArray>("SimSignalLevel");
            double re = 0.0;
            double im = 0.0;
            for (int i = 0; i < freqs.Size; i++)
            {
                double offset = freqs[i].Value - inputs.CenterFrequency;
                if (Math.Abs(offset) <= inputs.Span / 2.0)
                {
                    double amplitude = Math.Sqrt(Math.Pow(10.0, levels[i].Value / 10.0));
                    re += amplitude * Math.Cos(2.0 * Math.PI * offset * time);
                    im += amplitude * Math.Sin(2.0 * Math.PI * offset * time);
                }
            }
            double noiseAmplitude = Math.Sqrt(-noise * Math.Max(inputs.Span, m_rbw) / m_rbw * Math.Log(1.0 - m_random.NextDouble()));
            double phase = 2.0 * Math.PI * m_random.NextDouble();
            re += noiseAmplitude * Math.Cos(phase);
            im += noiseAmplitude * Math.Sin(phase);
            return 10.0 * Math.Log10(Math.Max(re * re + im * im, 1e-30));
        }

        /// <summary>
        /// While the density result is on, adds trace 1 of this sweep to the density histogram,
        /// whose rows span the Y axis from the reference level down over ten divisions; cells fade
        /// over the persistence time (never with max persistence).
        /// </summary>
        private void AccumulateDensity()
        {
            if (!Get<IBooleanParameter>("DensityResultState").Value)
            {
                return;
            }
            SweptSpectrum data = UserTraces[0].Data;
            double[] y = new double[data.NumPoints];
            Array.Copy(data.Y, y, y.Length);
            double dbPerRow = Get<IRelativeAmplitudeParameter>("YScalePerDiv").Value * 10.0 / DensityHeight;
            double persistence = Get<IBooleanParameter>("MaxPersistence").Value ? double.PositiveInfinity : Get<IDoubleParameter>("Persistence").Value;
            RtsaResults.Accumulate(y, Get<IAmplitudeParameter>("YRefValue").Value, dbPerRow, Sweep.Inputs.SweepTime, persistence);
        }

        private void UpdateMarkers()
        {
            IEnumParameterArray mode = Get<IEnumParameterArray>("MarkerMode");
            IIntParameterArray traceNum = Get<IIntParameterArray>("MarkerTraceNum");
            IDoubleParameterArray markerX = Get<IDoubleParameterArray>("MarkerXBase");
            IIntParameterArray refMarker = Get<IIntParameterArray>("MarkerRef");
            IDoubleParameterArray width = Get<IDoubleParameterArray>("MarkerWidth");
            IBooleanParameterArray contPeak = Get<IBooleanParameterArray>("ContinuousPeak");
            int selected = Get<IIntParameter>("SelectedMarker").Value - 1;
            ContPkOn = contPeak[selected].Value;

            for (int i = 0; i < NumMarkers; i++)
            {
                Marker marker = Markers[i];
                marker.Mode = (MarkerMode)mode[i].Value;
                marker.TraceNum = traceNum[i].Value;
                marker.RefMarkerNum = refMarker[i].Value;
                marker.Width = width[i].Value;
                SweptSpectrum data = UserTraces[marker.TraceNum - 1].Data;
                marker.Plot = data;
                if (marker.Mode == MarkerMode.Off || data.NumPoints == 0)
                {
                    continue;
                }
                if (contPeak[i].Value)
                {
                    markerX[i].Value = data.X[PeakIndex(data)];
                }
                else if (double.IsNaN(markerX[i].Value))
                {
                    // A marker not yet placed starts at the center of the axis.
                    markerX[i].Value = data.X[data.NumPoints / 2];
                }
                marker.XIndex = IndexOf(data, markerX[i].Value);
                marker.X = data.X[marker.XIndex];
                marker.Y = data.Y[marker.XIndex];
            }

            // Deltas after all positions are known, as a reference may come later in the list.
            for (int i = 0; i < NumMarkers; i++)
            {
                Marker reference = Markers[Markers[i].RefMarkerNum - 1];
                Markers[i].DeltaX = Markers[i].X - reference.X;
                Markers[i].DeltaY = Markers[i].Y - reference.Y;
            }
        }

        private static int PeakIndex(SweptSpectrum data)
        {
            int peak = 0;
            for (int i = 1; i < data.NumPoints; i++)
            {
                if (data.Y[i] > data.Y[peak])
                {
                    peak = i;
                }
            }
            return peak;
        }

        private static int IndexOf(SweptSpectrum data, double x)
        {
            int n = data.NumPoints;
            double step = (data.X[n - 1] - data.X[0]) / (n - 1);
            int index = step == 0 ? 0 : (int)Math.Round((x - data.X[0]) / step);
            return Math.Max(0, Math.Min(n - 1, index));
        }

        /// <summary>
        /// Band functions, then the marker readouts of the state: X and Y (relative to the
        /// reference for a delta marker), or the band function result.
        /// </summary>
        private void UpdateBandFunctions()
        {
            IEnumParameterArray function = Get<IEnumParameterArray>("MarkerFunction");
            IMarkerYParameterArray markerY = Get<IMarkerYParameterArray>("MarkerY");
            ITimeFreqParameterArray markerXAnnot = Get<ITimeFreqParameterArray>("MarkerXAnnot");
            for (int i = 0; i < NumMarkers; i++)
            {
                Marker marker = Markers[i];
                SweptSpectrum data = (SweptSpectrum)marker.Plot;
                BandFunction band = (BandFunction)BandFunctions[i];
                BandFunctionModes[i] = (BandFunctionMode)function[i].Value;
                band.TraceData = data;
                if (marker.Mode == MarkerMode.Off || data.NumPoints == 0)
                {
                    continue;
                }
                band.Result = BandResult(data, marker, BandFunctionModes[i]);

                bool delta = marker.Mode == MarkerMode.Delta;
                double y = BandFunctionModes[i] == BandFunctionMode.Off ? marker.Y : band.Result;
                markerY[i].NanAllowed = true;
                markerY[i].Value = delta ? y - Markers[marker.RefMarkerNum - 1].Y : y;
                markerXAnnot[i].InternalUnit = data.IsFreqDomain ? TimeFrequencyUnit.Hz : TimeFrequencyUnit.S;
                XSigDigits.Format(data, markerXAnnot[i]);
                markerXAnnot[i].Value = delta ? marker.DeltaX : marker.X + (data.IsFreqDomain ? Get<IFrequencyParameter>("Frequency Offset").Value : 0.0);
            }
        }

        private double BandResult(SweptSpectrum data, Marker marker, BandFunctionMode mode)
        {
            if (mode == BandFunctionMode.Off)
            {
                return double.NaN;
            }
            int n = data.NumPoints;
            double bin = Math.Abs(data.X[n - 1] - data.X[0]) / (n - 1);
            double sum = 0.0;
            int count = 0;
            for (int i = 0; i < n; i++)
            {
                if (Math.Abs(data.X[i] - marker.X) <= marker.Width / 2.0)
                {
                    sum += Math.Pow(10.0, data.Y[i] / 10.0);
                    count++;
                }
            }
            if (count == 0)
            {
                return marker.Y;
            }
            // Band power: the points' powers over the filter's noise bandwidth (1.06 RBW for a
            // Gaussian filter).
            double power = 10.0 * Math.Log10(sum * bin / (1.06 * m_rbw));
            switch (mode)
            {
                case BandFunctionMode.AveragePower:
                    return 10.0 * Math.Log10(sum / count);
                case BandFunctionMode.Deltap:
                    return power - 10.0 * Math.Log10(Math.Max(marker.Width, bin));
                default:
                    return power;
            }
        }

        /// <summary>
        /// The N dB points of the selected marker: where its trace falls (or rises) by the N dB
        /// value on each side of the marker.
        /// </summary>
        private void UpdateNdBPoints()
        {
            bool on = Get<IBooleanParameter>("NdBState").Value;
            double ndb = Get<IRelativeAmplitudeParameter>("NdBValue").Value;
            ITimeFreqParameter result = Get<ITimeFreqParameter>("NdBResult");
            int selected = Get<IIntParameter>("SelectedMarker").Value - 1;
            double width = -100.0;
            for (int i = 0; i < NumMarkers; i++)
            {
                NdBPoint point = NdBPoints[i];
                Marker marker = Markers[i];
                point.Active = on && i == selected && marker.Mode != MarkerMode.Off;
                point.Valid = false;
                if (!point.Active)
                {
                    continue;
                }
                SweptSpectrum data = (SweptSpectrum)marker.Plot;
                double target = marker.Y + ndb;
                point.PositionX = marker.X;
                point.PositionY = marker.Y;
                point.LeftPointY = target;
                point.RightPointY = target;
                double left = Crossing(data, marker.XIndex, -1, target, ndb < 0);
                double right = Crossing(data, marker.XIndex, 1, target, ndb < 0);
                point.LeftPointX = left;
                point.RightPointX = right;
                point.Valid = !double.IsNaN(left) && !double.IsNaN(right);
                if (point.Valid)
                {
                    width = right - left;
                }
            }
            result.Value = width;
        }

        /// <summary>
        /// X where the trace first passes the target walking from a point in a direction,
        /// linear between points; NaN when it never does.
        /// </summary>
        private static double Crossing(SweptSpectrum data, int from, int direction, double target, bool below)
        {
            for (int i = from + direction; i >= 0 && i < data.NumPoints; i += direction)
            {
                bool past = below ? data.Y[i] <= target : data.Y[i] >= target;
                if (past)
                {
                    int prev = i - direction;
                    double dy = data.Y[i] - data.Y[prev];
                    double fraction = dy == 0 ? 0 : (target - data.Y[prev]) / dy;
                    return data.X[prev] + fraction * (data.X[i] - data.X[prev]);
                }
            }
            return double.NaN;
        }

        /// <summary>
        /// Builds each limit line from the limit state and tests it against its trace.
        /// </summary>
        private void UpdateLimits()
        {
            IBooleanParameterArray state = Get<IBooleanParameterArray>("LimitState");
            IBooleanParameterArray upper = Get<IBooleanParameterArray>("LimitUpper");
            IIntParameterArray trace = Get<IIntParameterArray>("LimitTrace");
            IRelativeAmplitudeParameterArray margin = Get<IRelativeAmplitudeParameterArray>("LimitMargin");
            IRelativeAmplitudeParameterArray offset = Get<IRelativeAmplitudeParameterArray>("LimitYOffset");
            IListParameterArray freqs = Get<IListParameterArray>("LimitFreqData");
            IListParameterArray ampls = Get<IListParameterArray>("LimitAmplData");
            LimitHandler.TestLimits = Get<IBooleanParameter>("LimitTest").Value;
            for (int i = 0; i < NumLimits; i++)
            {
                Limit limit = LimitHandler[i];
                double[] x = freqs[i].Value == null ? new double[0] : (double[])freqs[i].Value.ToArray();
                double[] y = ampls[i].Value == null ? new double[0] : (double[])ampls[i].Value.ToArray();
                bool changed = limit.On != state[i].Value || limit.Upper != upper[i].Value || limit.TraceNum != trace[i].Value - 1
                    || limit.Margin != margin[i].Value || !SamePoints(limit, x, y, offset[i].Value);
                limit.On = state[i].Value;
                limit.Upper = upper[i].Value;
                limit.TraceNum = trace[i].Value - 1;
                limit.Margin = margin[i].Value;
                if (changed)
                {
                    limit.SetPoints(x, y, offset[i].Value);
                    limit.Changed = true;
                }
                if (limit.On)
                {
                    limit.Test(UserTraces[limit.TraceNum].Result);
                }
            }
        }

        private static bool SamePoints(Limit limit, double[] x, double[] y, double offset)
        {
            ISpectrum line = limit.Spectrum;
            if (line.NumPoints != Math.Min(x.Length, y.Length))
            {
                return false;
            }
            for (int i = 0; i < line.NumPoints; i++)
            {
                if (line.X[i] != x[i] || line.Y[i] != y[i] + offset)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Counts at each marker whose counter is on: the frequency of the simulated signal
        /// nearest the marker; a delta marker counts the difference to its reference marker's.
        /// </summary>
        private void UpdateCounter()
        {
            IBooleanParameterArray countState = Get<IBooleanParameterArray>("MarkerCountState");
            IFrequencyParameterArray countResults = Get<IFrequencyParameterArray>("MarkerCountResults");
            int selected = Get<IIntParameter>("SelectedMarker").Value - 1;
            FreqCntHandler.CounterOn = countState[selected].Value;
            for (int i = 0; i < NumMarkers; i++)
            {
                double counted = double.NaN;
                if (countState[i].Value && Markers[i].Mode != MarkerMode.Off)
                {
                    counted = CountAt(Markers[i]);
                    if (Markers[i].Mode == MarkerMode.Delta)
                    {
                        counted -= CountAt(Markers[Markers[i].RefMarkerNum - 1]);
                    }
                }
                FreqCntHandler.Results[i] = counted;
                countResults[i].Value = counted;
            }
        }

        /// <summary>
        /// The frequency of the simulated signal nearest a marker.
        /// </summary>
        private double CountAt(Marker marker)
        {
            IDoubleParameterArray freqs = Get<IDoubleParameterArray>("SimSignalFreq");
            double at = ((SweptSpectrum)marker.Plot).Freq[Math.Max(0, marker.XIndex)];
            double counted = double.NaN;
            for (int s = 0; s < freqs.Size; s++)
            {
                if (double.IsNaN(counted) || Math.Abs(freqs[s].Value - at) < Math.Abs(counted - at))
                {
                    counted = freqs[s].Value;
                }
            }
            return counted;
        }

        /// <summary>
        /// The peak list of trace 1 while the peak table is on: points higher than both
        /// neighbours that rise by the peak excursion (when on) over the lowest point on each
        /// side before a higher point, and reach the peak threshold (when on), highest first.
        /// </summary>
        private void UpdatePeakList()
        {
            if (!Get<IBooleanParameter>("PeakTableState").Value)
            {
                return;
            }
            ITimeFreqParameterArray peakX = Get<ITimeFreqParameterArray>("PeakListX");
            IAmplitudeParameterArray peakY = Get<IAmplitudeParameterArray>("PeakListY");
            double excursion = Get<IBooleanParameter>("PeakExcursionOn").Value ? Get<IRelativeAmplitudeParameter>("PeakExcursion").Value : 0.0;
            double threshold = Get<IBooleanParameter>("PeakThreshLineState").Value ? Get<IAmplitudeParameter>("PeakThreshold").Value : double.MinValue;
            SweptSpectrum data = UserTraces[0].Data;
            var found = new System.Collections.Generic.List<int>();
            for (int i = 1; i < data.NumPoints - 1; i++)
            {
                double y = data.Y[i];
                if (y > data.Y[i - 1] && y >= data.Y[i + 1] && y >= threshold
                    && y - LowestBeforeHigher(data, i, -1) >= excursion && y - LowestBeforeHigher(data, i, 1) >= excursion)
                {
                    found.Add(i);
                }
            }
            found.Sort((a, b) => data.Y[b].CompareTo(data.Y[a]));
            for (int p = 0; p < peakX.Size; p++)
            {
                peakX[p].InternalUnit = data.IsFreqDomain ? TimeFrequencyUnit.Hz : TimeFrequencyUnit.S;
                peakX[p].Value = p < found.Count ? data.X[found[p]] : double.NaN;
                peakY[p].NanAllowed = true;
                peakY[p].Value = p < found.Count ? data.Y[found[p]] : double.NaN;
            }
            IBooleanParameter changed = Get<IBooleanParameter>("PeakListChanged");
            changed.Value = !changed.Value;
        }

        private static double LowestBeforeHigher(SweptSpectrum data, int peak, int direction)
        {
            double lowest = data.Y[peak];
            for (int i = peak + direction; i >= 0 && i < data.NumPoints && data.Y[i] <= data.Y[peak]; i += direction)
            {
                lowest = Math.Min(lowest, data.Y[i]);
            }
            return lowest;
        }

        /// <summary>
        /// While the measure-at-marker window is on, the level at its frequency read through each
        /// of its three detectors; -999 for a detector that is off.
        /// </summary>
        private void UpdateMeasureAtMarker()
        {
            if (!Get<IBooleanParameter>("MAMWindow").Value)
            {
                return;
            }
            double freq = Get<IFrequencyParameter>("MAMFrequency").Value;
            IEnumParameterArray detector = Get<IEnumParameterArray>("MAMDetector");
            IAmplitudeParameterArray value = Get<IAmplitudeParameterArray>("MAMDetValue");
            double atten = Get<IRelativeAmplitudeParameter>("Mechanical Atten").Value;
            double noise = Math.Pow(10.0, (NoiseDensity + 10.0 * Math.Log10(m_rbw) + atten) / 10.0);
            for (int i = 0; i < detector.Size; i++)
            {
                Detector det;
                AverageType averageType = AverageType.Voltage;
                switch ((DetectorMAM)detector[i].Value)
                {
                    case DetectorMAM.OFF:
                        value[i].Value = -999;
                        continue;
                    case DetectorMAM.PEAK:
                        det = Detector.PosPeak;
                        break;
                    case DetectorMAM.NEGATIVE_PEAK:
                        det = Detector.NegPeak;
                        break;
                    case DetectorMAM.SAMPLE:
                        det = Detector.Sample;
                        break;
                    case DetectorMAM.QUASI_PEAK:
                        det = Detector.EMIPosPeak;
                        break;
                    case DetectorMAM.RMS_AVERAGE:
                        det = Detector.RMSAvg;
                        break;
                    case DetectorMAM.NORMAL:
                        det = Detector.Normal;
                        break;
                    default:
                        det = Detector.Average;
                        break;
                }
                value[i].Value = DetectPoint(freq, 0.0, noise, det, averageType, 0);
            }
        }
    }
}

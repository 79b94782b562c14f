/*
 * Keeps a histogram renderer and its palette generator in step with a set of data-dictionary
 * parameters. The constructor looks the parameters up and registers one handler per parameter with
 * an event connection manager. ConnectEvents switches those handlers on and replays each one once
 * with repaint suppressed, so the renderer starts from the current values. Later changes copy
 * scaled values into the renderer and raise RepaintRequest and/or PaletteChanged for listeners.
 * DisconnectEvents detaches them again.
 */
using System;
using System.Drawing;
using Agilent.SA.Application;
using Agilent.SA.InstInterfaces;
using Agilent.SA.PlatformDatabase;
using Agilent.SA.Types;
using Keysight.SA.Data;
using Keysight.SA.Signals;

namespace Agilent.SA.Measurements.Rtsa
{
    public class HistogramRendererStateBridge
    {
        /// <summary>
        /// Both hue positions hold percentages. The handlers divide them by 100 before passing them
        /// to the renderer.
        /// </summary>
        IDoubleParameter _refHuePosition;
        IDoubleParameter _bottomHuePosition;
        IDoubleParameter _histWeight;
        IDoubleParameter _persistence;
        IBooleanParameter _maxPersist;
        IBooleanParameter _histogramOn;

        IEnumParameter _palette;
        IEnumParameter _theme;

        EventConnectionManager _eventConnectionManager;
        /// <summary>
        /// Guards ConnectEvents and DisconnectEvents, so repeated calls do not add or remove
        /// handlers twice.
        /// </summary>
        private bool _connected;

        /// <summary>
        /// True only during the replay in ConnectEvents. It stops the handlers from raising repaint
        /// or palette events.
        /// </summary>
        private bool _suppressRepaint;
        private HistogramPalette _palGen;
        private HistogramRenderer _render;

        public delegate void ColorArrayEventHandler(Color[] userPalette);
        public event ColorArrayEventHandler PaletteChanged;
        public event EventHandler RepaintRequest;

        public HistogramRendererStateBridge(IDataDictionary data, HistogramRenderer renderer)
        {
            _render = renderer;
            _palGen = renderer.PaletteGenerator;

            _eventConnectionManager = new EventConnectionManager(true, false);

            _refHuePosition = data.SafeGet<IDoubleParameter>("HistogramHuePosition");
            _bottomHuePosition = data.SafeGet<IDoubleParameter>("HistogramBottomHuePosition");
            _histWeight = data.SafeGet<IDoubleParameter>("HistogramWeight");
            _persistence = data.SafeGet<IDoubleParameter>("Persistence");
            _maxPersist = data.SafeGet<IBooleanParameter>("MaxPersistence");
            _palette = data.SafeGet<IEnumParameter>("RtsaColorPalette");
            _theme = data.SafeGet<IEnumParameter>("Themes");
            _histogramOn = data.SafeGet<IBooleanParameter>("DensityResultState");

            _eventConnectionManager.Add(_refHuePosition, RefHuePositionChanged);
            _eventConnectionManager.Add(_bottomHuePosition, BottomHuePositionChanged);
            _eventConnectionManager.Add(_histWeight, HistogramWeightChanged);
            _eventConnectionManager.Add(_persistence, PersistenceChanged);
            // Both parameters feed one handler, since either can change the effective persistence.
            _eventConnectionManager.Add(_maxPersist, PersistenceChanged);
            _eventConnectionManager.Add(_theme, ThemeChanged);
            _eventConnectionManager.Add(_palette, UserPaletteChanged);
            _eventConnectionManager.Add(_histogramOn, HistogramActiveChanged);
        }

        public void ConnectEvents()
        {
            if (_connected)
            {
                return;
            }

            _connected = true;

            _eventConnectionManager.ConnectEvents();

            // With suppression on, ConnectEvents itself raises neither RepaintRequest nor
            // PaletteChanged. It only sets renderer and palette state.
            _suppressRepaint = true;

            RefHuePositionChanged(this, EventArgs.Empty);
            BottomHuePositionChanged(this, EventArgs.Empty);
            HistogramWeightChanged(this, EventArgs.Empty);
            PersistenceChanged(this, EventArgs.Empty);
            ThemeChanged(this, EventArgs.Empty);
            UserPaletteChanged(this, EventArgs.Empty); // only this regens the palette, so we need to rerun this.
            HistogramActiveChanged(this, EventArgs.Empty);

            _suppressRepaint = false;
        }
        public void DisconnectEvents()
        {
            if (!_connected)
            {
                return;
            }
            _connected = false;

            _eventConnectionManager.DisconnectEvents();
        }

        /// <summary>
        /// Ignores the suppression flag and never asks for a repaint.
        /// </summary>
        private void HistogramActiveChanged(object sender, EventArgs eventArgs)
        {
            _render.Active = _histogramOn.Value;
        }

        void RefHuePositionChanged(object sender, EventArgs e)
        {
            // Percent to fraction, for example 50 becomes 0.5.
            _render.RefHuePosition = _refHuePosition.Value / 100;

            if (!_suppressRepaint)
            {
                SignalTriggerRepaint();
            }
        }
        void BottomHuePositionChanged(object sender, EventArgs e)
        {
            _render.BottomHuePosition = _bottomHuePosition.Value / 100;

            if (!_suppressRepaint)
            {
                SignalTriggerRepaint();
            }
        }
        /// <summary>
        /// Max persistence overrides the numeric value with infinity. This handler requests no
        /// repaint.
        /// </summary>
        void PersistenceChanged(object sender, EventArgs e)
        {
            if (_maxPersist.Value)
            {
                _render.Persistence = float.PositiveInfinity;
            }
            else
            {
                _render.Persistence = (float)_persistence.Value;
            }
        }
        void HistogramWeightChanged(object sender, EventArgs e)
        {
            // Maps the weight from percent to a factor with an offset, for example -100 gives 0, 0
            // gives 1 and 100 gives 2.
            _render.HistWeight = (_histWeight.Value + 100) / 100;
            if (!_suppressRepaint)
            {
                SignalTriggerRepaint();
            }
        }
        void ThemeChanged(object sender, EventArgs e)
        {
            // A theme change notifies palette listeners first and then asks for a repaint.
            _palGen.Theme = (Themes)_theme.Value;
            if (!_suppressRepaint)
            {
                SignalPaletteChanged();
                SignalTriggerRepaint();
            }
        }
        void UserPaletteChanged(object sender, EventArgs e)
        {
            _palGen.UserPalette = (RtsaColorPalette)_palette.Value;
            if (!_suppressRepaint)
            {
                SignalPaletteChanged();
                SignalTriggerRepaint();
            }
        }

        /// <summary>
        /// ForcePaint is set even when nothing subscribes to RepaintRequest.
        /// </summary>
        protected void SignalTriggerRepaint()
        {
            _render.ForcePaint = true;
            if (RepaintRequest != null)
            {
                RepaintRequest(this, EventArgs.Empty);
            }
        }
        private void SignalPaletteChanged()
        {
            if (PaletteChanged != null)
            {
                // Sends the generator's current palette colors, after the theme or user palette
                // has been applied.
                PaletteChanged(_palGen.Palette.Colors);
            }
        }

        /// <summary>
        /// Runs UserPaletteChanged directly. Outside the ConnectEvents replay the suppression flag
        /// is false, so it also raises PaletteChanged and RepaintRequest.
        /// </summary>
        public void InitializePalette()
        {
            UserPaletteChanged(this, EventArgs.Empty);
        }
    }
}

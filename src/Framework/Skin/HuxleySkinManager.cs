/*
 * Holds the current skin and serves its palette and font, falling back to the Modern entries when
 * the current skin has none. SkinChanged is raised only when CurrentSkin changes to a different
 * value, a handler is attached at most once, and Dispose releases each registered font.
 */
using System;
using System.Collections.Generic;

namespace VALNEVIK.Huxley.UI.Framework.Skin
{
    using EventArgs = System.EventArgs;
    public class HuxleySkinManager : ISkinManager, IDisposable
    {
        /// <summary>
        /// Mirrors the handlers attached to _skinChanged; the add accessor checks it, so adding the
        /// same handler twice leaves one subscription.
        /// </summary>
        private readonly List<EventHandler> _allSkinChangedHandlers = new List<EventHandler>();

        private readonly Dictionary<HuxleySkin, ISkinFont> _skinFonts = new Dictionary<HuxleySkin, ISkinFont>
        {
            {HuxleySkin.Modern, new ModernSkinFont()}
        };

        private readonly Dictionary<HuxleySkin, ISkinPalette> _skinPalettes = new Dictionary<HuxleySkin, ISkinPalette>
        {
            {HuxleySkin.Modern, new ModernSkinPalette()}
        };

        private HuxleySkin _currentSkin;

        private bool _disposed;

        public static ISkinManager Instance { get; } = new HuxleySkinManager();

        #region Implementation of ISkinManager

        public bool IsEnabled { get; set; }

        /// <summary>
        /// Only Modern is registered, so any other skin value resolves to the Modern palette, and
        /// SkinFont below does the same.
        /// </summary>
        public ISkinPalette SkinPalette =>
            _skinPalettes.TryGetValue(_currentSkin, out var palette)
                ? palette
                : _skinPalettes[HuxleySkin.Modern];

        public ISkinFont SkinFont =>
            _skinFonts.TryGetValue(_currentSkin, out var skinFont) ? skinFont : _skinFonts[HuxleySkin.Modern];

        public HuxleySkin CurrentSkin
        {
            get => _currentSkin;
            set
            {
                // Setting the same skin again returns early, so subscribers are never notified
                // without an actual change.
                if (value == _currentSkin)
                {
                    return;
                }

                _currentSkin = value;
                _skinChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public event EventHandler SkinChanged
        {
            add
            {
                if (_allSkinChangedHandlers.Contains(value))
                {
                    return;
                }

                _skinChanged += value;
                _allSkinChangedHandlers.Add(value);
            }

            remove
            {
                // Removing a handler that was never added leaves both the delegate and the list
                // unchanged.
                _skinChanged -= value;
                _allSkinChangedHandlers.Remove(value);
            }
        }

        private event EventHandler _skinChanged;

        public void Dispose()
        {
            if (_disposed)
            {
                return;
            }

            _disposed = true;

            foreach (var font in _skinFonts.Values)
            {
                font?.Dispose();
            }
        }

        #endregion
    }
}

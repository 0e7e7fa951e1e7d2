using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace RalreRio
{
    /// <summary>
    /// Implements IDisposable so can be used in a <c>using</c> statement.
    /// </summary>
    public class SmoothingModeGraphics : IDisposable
    {
        /// <summary>
        /// Holds the mode in effect before construction so Dispose can put it back; nesting works
        /// only if instances are disposed in reverse order.
        /// </summary>
        private SmoothingMode _oldMode;
        private Graphics _graphics;

        /// <summary>
        /// Sets <c>SmoothingMode</c> to <see cref="SmoothingMode.AntiAlias"/> and
        /// stores the current setting in a private field.
        /// </summary>
        /// <seealso cref="SmoothingModeGraphics.Dispose"/>
        public SmoothingModeGraphics(Graphics graphics)
            : this(graphics, SmoothingMode.AntiAlias)
        { }


        /// <summary>
        /// Sets <c>SmoothingMode</c> to the parameter value and
        /// stores the current setting in a private field.
        /// </summary>
        /// <seealso cref="SmoothingModeGraphics.Dispose"/>
        public SmoothingModeGraphics(Graphics graphics, SmoothingMode newMode)
        {
            _graphics = graphics;
            // Must be read before the assignment below, or the saved value would be the new mode
            // and Dispose would restore nothing.
            _oldMode = graphics.SmoothingMode;
            graphics.SmoothingMode = newMode;
        }


        /// <summary>
        /// Sets back <c>SmoothingMode</c> to the value stored in the private field.
        /// </summary>
        /// <seealso cref="SmoothingModeGraphics.SmoothingModeGraphics"/>
        public void Dispose()
        {
            // Restores the saved mode; calling it twice is harmless since it only reassigns the
            // same value.
            _graphics.SmoothingMode = _oldMode;
        }
    }

}

/*
 * Scales a number into the range 1 to 1000 in steps of 1000 and tracks a metric prefix from pico
 * to tera. Index 4 stands for no prefix. Format returns the scaled magnitude, and Unit gives the
 * prefix chosen by the last Format call, so Format must be called first.
 */
namespace Agilent.SA.GPSA
{
    using System;

    public class MultTransform
    {
        private int m_index;
        private string[] m_units;
        private double m_displayVal;

        public MultTransform()
        {
            this.m_index = 4;
            this.Init();
        }

        public double Format(double val)
        {
            // Each call starts again from the unscaled index, so no prefix carries over from the
            // previous value.
            this.m_index = 4;
            double prefixStep = 1000.0;
            // The sign is dropped, so callers must add it back themselves.
            this.m_displayVal = Math.Abs(val);
            if (this.m_displayVal >= prefixStep)
            {
                // Stops at "T", so values of 1e15 and above come back as 1000 or more; for example
                // 4.2e9 becomes 4.2 with "G".
                while ((this.m_index < (this.m_units.Length - 1)) && (this.m_displayVal >= prefixStep))
                {
                    this.m_displayVal /= prefixStep;
                    this.m_index++;
                }
            }
            else if (this.m_displayVal < 1.0)
            {
                // Stops at "p", so tiny values stay below 1 and zero becomes 0 with "p"; for
                // example 0.0025 becomes 2.5 with "m".
                while ((this.m_index > 0) && (this.m_displayVal < 1.0))
                {
                    this.m_displayVal *= prefixStep;
                    this.m_index--;
                }
            }
            return this.m_displayVal;
        }

        private void Init()
        {
            this.m_units = new string[9];
            this.m_units[0] = "p";
            this.m_units[1] = "n";
            this.m_units[2] = "μ";
            this.m_units[3] = "m";
            this.m_units[4] = "";
            this.m_units[5] = "k";
            this.m_units[6] = "M";
            this.m_units[7] = "G";
            this.m_units[8] = "T";
        }

        public string Unit
        {
            get
            {
                return this.m_units[this.m_index];
            }
        }
    }
}

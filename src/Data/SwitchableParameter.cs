namespace Keysight.SA.Data
{
    using System;

    /// <summary>
    /// One of several parameters, the active one chosen by index; its value is the active one's.
    /// </summary>
    public class SwitchableParameter : ISwitchableParameter
    {
        private readonly IParameter[] m_parameters;
        private int m_activeIndex;

        /// <summary>Creates the switch over its parameters, the first active.</summary>
        public SwitchableParameter(params IParameter[] parameters)
        {
            m_parameters = parameters;
        }

        /// <inheritdoc/>
        public string Key { get; set; }

        /// <inheritdoc/>
        public int ActiveParameterIndex
        {
            get { return m_activeIndex; }
            set
            {
                if (m_activeIndex != value)
                {
                    m_activeIndex = value;
                    ValueChanged?.Invoke(this, EventArgs.Empty);
                    AfterValueChanged?.Invoke(this, EventArgs.Empty);
                }
                DataTouched?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <inheritdoc/>
        public IParameter ActiveParameter
        {
            get { return m_parameters[m_activeIndex]; }
        }

        /// <inheritdoc/>
        public object Value
        {
            get { return ActiveParameter.Value; }
            set { ActiveParameter.Value = value; }
        }

        /// <inheritdoc/>
        public event EventHandler ValueChanged;

        /// <inheritdoc/>
        public event EventHandler AfterValueChanged;

        /// <inheritdoc/>
        public event EventHandler DataTouched;
    }
}

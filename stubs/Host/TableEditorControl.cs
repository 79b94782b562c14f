// Stand-in for the host application's table editor control (limit and correction tables).
namespace Agilent.SA.Application.Controls
{
    using System;
    using System.Collections.Generic;
    using Keysight.SA.Data;

    /// <summary>
    /// Table editor of limit or correction points; shows the row being edited as parameters.
    /// </summary>
    public class TableEditorControl
    {
        /// <summary>The cells of the row being edited: [0] X, [1] Y; null before a table is loaded.</summary>
        public List<INumericParameter> EditParameter { get; private set; }

        /// <summary>Raised when a table has been loaded and EditParameter is set.</summary>
        public event EventHandler SourceLoaded;

        /// <summary>Raised when a cell of the row being edited changes.</summary>
        public event EventHandler EditValueChanged;

        /// <summary>
        /// Loads a table: its row being edited gets two cells, X and Y.
        /// </summary>
        public void LoadSource()
        {
            EditParameter = new List<INumericParameter> { new DoubleParameter(), new DoubleParameter() };
            foreach (INumericParameter cell in EditParameter)
            {
                cell.ValueChanged += (s, e) => EditValueChanged?.Invoke(s, e);
            }
            SourceLoaded?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Edits the row: sets its X and Y cells.
        /// </summary>
        public void Edit(double x, double y)
        {
            EditParameter[0].Value = x;
            EditParameter[1].Value = y;
        }
    }
}

/*
 * A DataGrid bound to a marker table that always has twelve rows and nine columns. The constructor
 * numbers the rows 1 to 12 and leaves every other cell as DBNull. It binds the grid to the table
 * and turns off navigation, sorting and drag-drop. Callers read the table through MarkerTable and
 * write cells into it, and the binding carries the changes to the grid.
 */
namespace Agilent.SA.GPSA
{
    using System;
    using System.Data;
    using System.Windows.Forms;

    public class MarkerTableDataGrid : DataGrid
    {
        /// <summary>
        /// Fixes how many marker rows the table holds; rows are created once here and never added
        /// or removed in this class.
        /// </summary>
        private const int m_maxRows = 12;
        private DataTable m_markerTable;

        public MarkerTableDataGrid()
        {
            this.m_markerTable = new DataTable("MarkerTable");
            // Column order matters: the row setup below fills cells by index, so index 0 is MKR
            // and index 8 is FUNCTION VALUE.
            DataColumn column = new DataColumn {
                ColumnName = "MKR",
                DataType = typeof(int)
            };
            this.m_markerTable.Columns.Add(column);
            column = new DataColumn {
                ColumnName = "MODE",
                DataType = typeof(string)
            };
            this.m_markerTable.Columns.Add(column);
            column = new DataColumn {
                ColumnName = "TRC",
                DataType = typeof(int)
            };
            this.m_markerTable.Columns.Add(column);
            column = new DataColumn {
                ColumnName = "SCL",
                DataType = typeof(string)
            };
            this.m_markerTable.Columns.Add(column);
            column = new DataColumn {
                ColumnName = "X",
                DataType = typeof(string)
            };
            this.m_markerTable.Columns.Add(column);
            column = new DataColumn {
                ColumnName = "Y",
                DataType = typeof(string)
            };
            this.m_markerTable.Columns.Add(column);
            column = new DataColumn {
                ColumnName = "FUNCTION",
                DataType = typeof(string)
            };
            this.m_markerTable.Columns.Add(column);
            column = new DataColumn {
                ColumnName = "FUNCTION WIDTH",
                DataType = typeof(string)
            };
            this.m_markerTable.Columns.Add(column);
            column = new DataColumn {
                ColumnName = "FUNCTION VALUE",
                DataType = typeof(string)
            };
            this.m_markerTable.Columns.Add(column);
            for (int i = 0; i < m_maxRows; i++)
            {
                DataRow row = this.m_markerTable.NewRow();
                // MKR holds the one-based marker number, so row index 0 reads 1 and the last row
                // reads 12; all other cells start as DBNull until a marker is placed.
                row[0] = i + 1;
                row[1] = DBNull.Value;
                row[2] = DBNull.Value;
                row[3] = DBNull.Value;
                row[4] = DBNull.Value;
                row[5] = DBNull.Value;
                row[6] = DBNull.Value;
                row[7] = DBNull.Value;
                row[8] = DBNull.Value;
                this.m_markerTable.Rows.Add(row);
            }
            // The grid is bound only after all rows exist, so it shows all twelve rows from the
            // start.
            base.DataSource = this.m_markerTable;
            // User painting with double buffering lets the custom column styles draw each cell
            // without flicker.
            base.SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer, true);
            base.AllowDrop = false;
            this.AllowNavigation = false;
            this.AllowSorting = false;
        }

        /// <summary>
        /// Returns the bound table itself, not a copy, so writing a cell here updates the grid on
        /// its next paint.
        /// </summary>
        public DataTable MarkerTable
        {
            get
            {
                return this.m_markerTable;
            }
        }
    }
}

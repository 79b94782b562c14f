using System;
using System.Data;
using System.Windows.Forms;



namespace Agilent.SA.GPSA
{
	/// <summary>
	/// Grid bound to a fixed 20-row table; rows are created once here and only their values change
	/// later.
	/// </summary>
	public class PkTableDataGrid : DataGrid
	{
		/// <summary>
		/// Column Init calls must use this count, since the custom columns index their buffers by
		/// grid row.
		/// </summary>
		private const int m_maxRows = 20;
		private DataTable m_peakTable = null;

		public PkTableDataGrid():base()
		{
			// Create a Table structure
			m_peakTable	= new DataTable("PeakTable");

			// Add the peak number column
			DataColumn pkNumValueCol= new DataColumn();
			// These column names must match the MappingName values of the custom column styles.
			pkNumValueCol.ColumnName= "PkNum";
			pkNumValueCol.DataType	= System.Type.GetType("System.Int32");
			pkNumValueCol.ReadOnly	= true;
			m_peakTable.Columns.Add(pkNumValueCol);

			// Add the X value column
			DataColumn xValueCol= new DataColumn();
			xValueCol.ColumnName= "X_Value";
			xValueCol.DataType	= System.Type.GetType("System.String");
			m_peakTable.Columns.Add(xValueCol);

			// Add the Y value column
			DataColumn yValueCol= new DataColumn();
			yValueCol.ColumnName= "Y_Value";
			yValueCol.DataType	= System.Type.GetType("System.String");
			m_peakTable.Columns.Add(yValueCol);

			// Add the delta X value column
			DataColumn deltaValueCol= new DataColumn();
			deltaValueCol.ColumnName= "Delta_Value";
			deltaValueCol.DataType	= System.Type.GetType("System.String");
			m_peakTable.Columns.Add(deltaValueCol);

			// Add the rows
			DataRow row;

			for (int i = 0; i < m_maxRows; i++) 
			{
				row = m_peakTable.NewRow();
				row["PkNum"]	= i + 1;
				// Value cells start as DBNull, so the columns' NullText of a single space shows
				// until data arrives.
				row["X_Value"]	= System.DBNull.Value;
				row["Y_Value"]	= System.DBNull.Value;
				row["Delta_Value"] = System.DBNull.Value;
				m_peakTable.Rows.Add(row);
			}
			// Bind the DataGrid control to the DataTable
			DataSource = m_peakTable;
	
			// These styles ensures smooth repainting when the tabel is refreshed
			SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer, true);
		}
		public DataTable PeakTable
		{
			get{ return m_peakTable;}
		}

		public int MaxRows
		{
			get{ return m_maxRows;}
		}

	}

}

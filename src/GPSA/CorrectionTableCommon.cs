/*
 * Sets up a fixed-size editable grid for a correction table of frequency and correction pairs. The
 * grid builds its own DataTable with two string columns and a set number of blank rows, binds
 * itself to that table, and hands the same table out through CorrectionTable, so edits made in the
 * grid show up in it directly. The two column styles differ only in their mapping names, which
 * match the grid's column names, and both show empty cells as blank.
 */
using System;
using System.Windows.Forms;
using System.Data;
using Agilent.SA.FrameworkPresentation;
using Agilent.SA.FrameworkCore;
using Agilent.SA.GpsaTypes;
using Agilent.SA.Graph;

namespace Agilent.SA.GPSA
{
	/// <summary>
	/// Summary description for CorrectionTableFreqColumn.
	/// </summary>
	public class CorrectionTableFreqColumn : System.Windows.Forms.DataGridTextBoxColumn
	{
		public CorrectionTableFreqColumn():base()
		{
			this.Alignment = HorizontalAlignment.Center;
			this.Format = "A";
            this.FormatInfo = null;
			this.HeaderText = " ";
			// Must equal the column name CorrectionTableDataGrid gives its table, or this style
			// maps to no column.
			this.MappingName = "Frequency";
			// Rows start out as DBNull, so unfilled cells show this blank instead of the default
			// null text.
			this.NullText = " ";
			this.Width = 100;
		}
	}
	/// <summary>
	/// Summary description for CorrectionTableAmplColumn.
	/// </summary>
	public class CorrectionTableAmplColumn : System.Windows.Forms.DataGridTextBoxColumn
	{
		public CorrectionTableAmplColumn():base()
		{
			this.Alignment = HorizontalAlignment.Center;
			this.Format = "A";
            this.FormatInfo = null;
			this.HeaderText = " ";
			this.MappingName = "Correction";
			this.NullText = " ";
			this.Width = 100;
		}
	}

	/// <summary>
	/// Summary description for CorrectionTableDataGrid.
	/// </summary>
	public class CorrectionTableDataGrid : System.Windows.Forms.DataGrid
	{
		private const int m_maxRows = 201;
		private System.Data.DataTable m_correctionTable;
		
		/// <summary>
		/// The rows are all added before DataSource is set, so the grid opens with every row
		/// already present and empty.
		/// </summary>
		public CorrectionTableDataGrid():base()
		{
			m_correctionTable = new DataTable("CorrectionTable");
			DataColumn dataColumn = new DataColumn();
			dataColumn.ColumnName = "Frequency";
			// Cells hold text, and no numeric check is made on them here.
			dataColumn.DataType = typeof(String);
			m_correctionTable.Columns.Add(dataColumn);

			dataColumn = new DataColumn();
			dataColumn.ColumnName = "Correction";
			dataColumn.DataType = typeof(String);
			m_correctionTable.Columns.Add(dataColumn);

			for (int i=0; i < m_maxRows; i++)
			{
				DataRow dataRow;
				dataRow = m_correctionTable.NewRow();
				dataRow["Frequency"] = System.DBNull.Value;
				dataRow["Correction"] = System.DBNull.Value;
				m_correctionTable.Rows.Add(dataRow);
			}
			this.DataSource = m_correctionTable;
        }

		public DataTable CorrectionTable
		{
			get { return m_correctionTable; }
		}
	}
}

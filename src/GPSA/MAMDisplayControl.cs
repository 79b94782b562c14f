/*
 * Shows a frequency readout and three detector readouts, each a name and a value, on a themed
 * panel. Callers stage new values through write-only properties, which only store them. Nothing on
 * screen changes until UpdateMAM runs. UpdateMAM either hides the control or moves it and applies
 * the theme when flagged. It then rewrites only the labels whose text differs and refreshes each
 * changed label at once. A numeric value of -999.0 for a detector means no reading, and that
 * detector's label shows "---" in place of its staged string.
 */
namespace Agilent.SA.GPSA
{
    using Agilent.SA.InstInterfaces;
    using Agilent.SA.Types;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    public class MAMDisplayControl : UserControl
    {
        private IContainer components;
        private Agilent.SA.Types.DetectorMAM m_mamDetector0;
        private Agilent.SA.Types.DetectorMAM m_mamDetector1;
        private Agilent.SA.Types.DetectorMAM m_mamDetector2;
        /// <summary>
        /// Each detector has two staged values: the string is the text to show, and the matching
        /// double with a trailing underscore decides whether that text is shown or replaced by
        /// "---".
        /// </summary>
        private string m_mamDetectorVal0;
        private double m_mamDetectorVal0_;
        private string m_mamDetectorVal1;
        private double m_mamDetectorVal1_;
        private string m_mamDetectorVal2;
        private double m_mamDetectorVal2_;
        private string m_mamFrequency;
        private System.Drawing.Color m_mamForeColor;
        private int m_mamPosition;
        private Agilent.SA.Types.LeftRight m_mamPosition2;
        private Panel pnlMAM;
        private System.Drawing.Color m_mamBackColor;
        /// <summary>
        /// Set through DirtyBit and cleared by SetTheme, so the theme colors are applied once per
        /// request rather than on every UpdateMAM.
        /// </summary>
        private bool m_dirtyBit;
        private bool m_dirtyMarker;
        private System.Drawing.Color m_dirtyMarkerColor;
        private Label lblFreqValue;
        private Label lblDet3Value;
        private Label lblDet2Value;
        private Label lblDet1Value;
        private Label lblDetector3;
        private Label lblDetector2;
        private Label lblDetector1;
        private Label lblFrequency;

        public MAMDisplayControl(System.Drawing.Color color)
        {
            this.InitializeComponent();
            this.m_dirtyMarkerColor = color;
            // All three numeric values start at the -999.0 sentinel, so until a caller supplies
            // readings the first UpdateMAM shows "---" for each detector.
            this.m_mamDetectorVal0_ = -999.0;
            this.m_mamDetectorVal1_ = -999.0;
            this.m_mamDetectorVal2_ = -999.0;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                this.components?.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the panel and its eight labels with fixed positions and placeholder text;
        /// UpdateMAM overwrites that text on its first visible pass.
        /// </summary>
        private void InitializeComponent()
        {
            this.pnlMAM = new Panel();
            this.lblFreqValue = new Label();
            this.lblDet3Value = new Label();
            this.lblDet2Value = new Label();
            this.lblDet1Value = new Label();
            this.lblDetector3 = new Label();
            this.lblDetector2 = new Label();
            this.lblDetector1 = new Label();
            this.lblFrequency = new Label();
            this.pnlMAM.SuspendLayout();
            base.SuspendLayout();
            this.pnlMAM.BackColor = System.Drawing.Color.Black;
            this.pnlMAM.Controls.Add(this.lblFreqValue);
            this.pnlMAM.Controls.Add(this.lblDet3Value);
            this.pnlMAM.Controls.Add(this.lblDet2Value);
            this.pnlMAM.Controls.Add(this.lblDet1Value);
            this.pnlMAM.Controls.Add(this.lblDetector3);
            this.pnlMAM.Controls.Add(this.lblDetector2);
            this.pnlMAM.Controls.Add(this.lblDetector1);
            this.pnlMAM.Controls.Add(this.lblFrequency);
            this.pnlMAM.Location = new System.Drawing.Point(3, 3);
            this.pnlMAM.Name = "pnlMAM";
            this.pnlMAM.Size = new System.Drawing.Size(0x13a, 100);
            this.pnlMAM.TabIndex = 8;
            this.lblFreqValue.Anchor = AnchorStyles.None;
            this.lblFreqValue.Font = new System.Drawing.Font("Arial", 14f, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.lblFreqValue.Location = new System.Drawing.Point(0x43, 6);
            this.lblFreqValue.Name = "lblFreqValue";
            this.lblFreqValue.Size = new System.Drawing.Size(0xf4, 0x16);
            this.lblFreqValue.TabIndex = 15;
            this.lblFreqValue.Text = "100.000 MHz";
            this.lblFreqValue.TextAlign = ContentAlignment.MiddleRight;
            this.lblFreqValue.UseCompatibleTextRendering = true;
            this.lblDet3Value.BackColor = System.Drawing.Color.Black;
            this.lblDet3Value.Font = new System.Drawing.Font("Arial", 14f, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.lblDet3Value.Location = new System.Drawing.Point(0x90, 0x4a);
            this.lblDet3Value.Name = "lblDet3Value";
            this.lblDet3Value.Size = new System.Drawing.Size(0xa7, 0x16);
            this.lblDet3Value.TabIndex = 14;
            this.lblDet3Value.Text = "-60.12 dBuV";
            this.lblDet3Value.TextAlign = ContentAlignment.MiddleRight;
            this.lblDet3Value.UseCompatibleTextRendering = true;
            this.lblDet2Value.BackColor = System.Drawing.Color.Black;
            this.lblDet2Value.Font = new System.Drawing.Font("Arial", 14f, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.lblDet2Value.Location = new System.Drawing.Point(0x90, 0x34);
            this.lblDet2Value.Name = "lblDet2Value";
            this.lblDet2Value.Size = new System.Drawing.Size(0xa7, 0x16);
            this.lblDet2Value.TabIndex = 13;
            this.lblDet2Value.Text = "-65.01 dBuV";
            this.lblDet2Value.TextAlign = ContentAlignment.MiddleRight;
            this.lblDet2Value.UseCompatibleTextRendering = true;
            this.lblDet1Value.BackColor = System.Drawing.Color.Black;
            this.lblDet1Value.Font = new System.Drawing.Font("Arial", 14f, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.lblDet1Value.Location = new System.Drawing.Point(0x90, 30);
            this.lblDet1Value.Name = "lblDet1Value";
            this.lblDet1Value.Size = new System.Drawing.Size(0xa7, 0x16);
            this.lblDet1Value.TabIndex = 12;
            this.lblDet1Value.Text = "-63.2 dBuV";
            this.lblDet1Value.TextAlign = ContentAlignment.MiddleRight;
            this.lblDet1Value.UseCompatibleTextRendering = true;
            this.lblDetector3.BackColor = System.Drawing.Color.Black;
            this.lblDetector3.Font = new System.Drawing.Font("Arial", 14f, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.lblDetector3.Location = new System.Drawing.Point(3, 0x4a);
            this.lblDetector3.Name = "lblDetector3";
            this.lblDetector3.Size = new System.Drawing.Size(0x87, 0x16);
            this.lblDetector3.TabIndex = 11;
            this.lblDetector3.Text = "3 Peak";
            this.lblDetector3.TextAlign = ContentAlignment.MiddleLeft;
            this.lblDetector3.UseCompatibleTextRendering = true;
            this.lblDetector2.BackColor = System.Drawing.Color.Black;
            this.lblDetector2.Font = new System.Drawing.Font("Arial", 14f, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.lblDetector2.Location = new System.Drawing.Point(3, 0x34);
            this.lblDetector2.Name = "lblDetector2";
            this.lblDetector2.Size = new System.Drawing.Size(0x87, 0x16);
            this.lblDetector2.TabIndex = 10;
            this.lblDetector2.Text = "2 Average";
            this.lblDetector2.TextAlign = ContentAlignment.MiddleLeft;
            this.lblDetector2.UseCompatibleTextRendering = true;
            this.lblDetector1.BackColor = System.Drawing.Color.Black;
            this.lblDetector1.Font = new System.Drawing.Font("Arial", 14f, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.lblDetector1.Location = new System.Drawing.Point(3, 30);
            this.lblDetector1.Name = "lblDetector1";
            this.lblDetector1.Size = new System.Drawing.Size(0x87, 0x16);
            this.lblDetector1.TabIndex = 9;
            this.lblDetector1.Text = "1 Voltage Avg";
            this.lblDetector1.TextAlign = ContentAlignment.MiddleLeft;
            this.lblDetector1.UseCompatibleTextRendering = true;
            this.lblFrequency.Font = new System.Drawing.Font("Arial", 14f, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.lblFrequency.Location = new System.Drawing.Point(3, 6);
            this.lblFrequency.Name = "lblFrequency";
            this.lblFrequency.Size = new System.Drawing.Size(0x60, 0x16);
            this.lblFrequency.TabIndex = 8;
            this.lblFrequency.Text = "Freq";
            this.lblFrequency.TextAlign = ContentAlignment.MiddleLeft;
            this.lblFrequency.UseCompatibleTextRendering = true;
            base.AutoScaleDimensions = new SizeF(6f, 13f);
            base.AutoScaleMode = AutoScaleMode.Font;
            base.BackColor = System.Drawing.Color.White;
            base.BorderStyle = BorderStyle.FixedSingle;
            base.Controls.Add(this.pnlMAM);
            base.ForeColor = SystemColors.ActiveCaptionText;
            base.Name = "MAMDisplayControl";
            base.Size = new System.Drawing.Size(320, 0x6a);
            this.pnlMAM.ResumeLayout(false);
            base.ResumeLayout(false);
        }

        /// <summary>
        /// Maps a detector setting to the name shown after its row number, for example PEAK becomes
        /// "Peak" and the third row reads "3 Peak"; values not listed give an empty name.
        /// </summary>
        private string MamDetectorName(Agilent.SA.Types.DetectorMAM mamDetector)
        {
            switch (mamDetector)
            {
                case Agilent.SA.Types.DetectorMAM.OFF:
                    return "Off";

                case Agilent.SA.Types.DetectorMAM.NORMAL:
                    return "Normal";

                case Agilent.SA.Types.DetectorMAM.VOLTAGE_AVERAGE:
                    return "Voltage Avg";

                case Agilent.SA.Types.DetectorMAM.PEAK:
                    return "Peak";

                case Agilent.SA.Types.DetectorMAM.SAMPLE:
                    return "Sample";

                case Agilent.SA.Types.DetectorMAM.NEGATIVE_PEAK:
                    return "Neg Peak";

                case Agilent.SA.Types.DetectorMAM.QUASI_PEAK:
                    return "Quasi Peak";

                case Agilent.SA.Types.DetectorMAM.EMI_AVERAGE:
                    return "EMI Avg";

                case Agilent.SA.Types.DetectorMAM.RMS_AVERAGE:
                    return "RMS Avg";
            }
            return "";
        }

        /// <summary>
        /// With blnWindow false the control is only hidden and no label is touched, so staged
        /// values wait for the next visible update. Otherwise each label is compared with its
        /// expected text first, so unchanged labels are not repainted.
        /// </summary>
        public void UpdateMAM(bool blnWindow)
        {
            if (!blnWindow)
            {
                base.Visible = false;
            }
            else
            {
                // The position is reapplied only when it differs, which avoids a relayout on every
                // update.
                if (base.Left != this.m_mamPosition)
                {
                    base.Left = this.m_mamPosition;
                }
                // The theme is applied before any text changes, so the labels refreshed below
                // repaint in the new colors.
                if (this.m_dirtyBit)
                {
                    this.SetTheme();
                }
                // Detector names carry a row prefix of "1 ", "2 " or "3 ", which is part of the
                // comparison; Refresh repaints the label immediately rather than waiting for the
                // next paint cycle.
                if (this.lblDetector1.Text != ("1 " + this.MamDetectorName(this.m_mamDetector0)))
                {
                    this.lblDetector1.Text = "1 " + this.MamDetectorName(this.m_mamDetector0);
                    this.lblDetector1.Refresh();
                }
                if (this.lblDetector2.Text != ("2 " + this.MamDetectorName(this.m_mamDetector1)))
                {
                    this.lblDetector2.Text = "2 " + this.MamDetectorName(this.m_mamDetector1);
                    this.lblDetector2.Refresh();
                }
                if (this.lblDetector3.Text != ("3 " + this.MamDetectorName(this.m_mamDetector2)))
                {
                    this.lblDetector3.Text = "3 " + this.MamDetectorName(this.m_mamDetector2);
                    this.lblDetector3.Refresh();
                }
                // The comparison is exact, so only a value set to precisely -999.0 shows "---"; in
                // that case the staged string is ignored even if it holds text.
                if (this.m_mamDetectorVal0_ == -999.0)
                {
                    if (this.lblDet1Value.Text != "---")
                    {
                        this.lblDet1Value.Text = "---";
                        this.lblDet1Value.Refresh();
                    }
                }
                else if (this.lblDet1Value.Text != this.m_mamDetectorVal0)
                {
                    this.lblDet1Value.Text = this.m_mamDetectorVal0;
                    this.lblDet1Value.Refresh();
                }
                if (this.m_mamDetectorVal1_ == -999.0)
                {
                    if (this.lblDet2Value.Text != "---")
                    {
                        this.lblDet2Value.Text = "---";
                        this.lblDet2Value.Refresh();
                    }
                }
                else if (this.lblDet2Value.Text != this.m_mamDetectorVal1)
                {
                    this.lblDet2Value.Text = this.m_mamDetectorVal1;
                    this.lblDet2Value.Refresh();
                }
                if (this.m_mamDetectorVal2_ == -999.0)
                {
                    if (this.lblDet3Value.Text != "---")
                    {
                        this.lblDet3Value.Text = "---";
                        this.lblDet3Value.Refresh();
                    }
                }
                else if (this.lblDet3Value.Text != this.m_mamDetectorVal2)
                {
                    this.lblDet3Value.Text = this.m_mamDetectorVal2;
                    this.lblDet3Value.Refresh();
                }
                // The whole control is shown and refreshed before the frequency label is checked,
                // so a frequency change is repainted on its own after the rest.
                base.Visible = true;
                base.Refresh();
                if (this.lblFreqValue.Text != this.m_mamFrequency)
                {
                    this.lblFreqValue.Text = this.m_mamFrequency;
                    this.lblFreqValue.Refresh();
                }
            }
        }

        /// <summary>
        /// Clears the flag first, then gives every label and the panel the staged back and fore
        /// colors; colors that were never set keep their default value.
        /// </summary>
        private void SetTheme()
        {
            this.m_dirtyBit = false;
            this.lblDetector1.BackColor = this.m_mamBackColor;
            this.lblDetector1.ForeColor = this.m_mamForeColor;
            this.lblDetector2.BackColor = this.m_mamBackColor;
            this.lblDetector2.ForeColor = this.m_mamForeColor;
            this.lblDetector3.BackColor = this.m_mamBackColor;
            this.lblDetector3.ForeColor = this.m_mamForeColor;
            this.lblDet1Value.ForeColor = this.m_mamForeColor;
            this.lblDet1Value.BackColor = this.m_mamBackColor;
            this.lblDet2Value.ForeColor = this.m_mamForeColor;
            this.lblDet2Value.BackColor = this.m_mamBackColor;
            this.lblDet3Value.ForeColor = this.m_mamForeColor;
            this.lblDet3Value.BackColor = this.m_mamBackColor;
            this.lblFrequency.BackColor = this.m_mamBackColor;
            this.lblFrequency.ForeColor = this.m_mamForeColor;
            this.lblFreqValue.BackColor = this.m_mamBackColor;
            this.lblFreqValue.ForeColor = this.m_mamForeColor;
            this.pnlMAM.BackColor = this.m_mamBackColor;
            this.pnlMAM.ForeColor = this.m_mamForeColor;
        }

        /// <summary>
        /// Setting this to true makes the next visible UpdateMAM apply MamBackColor and
        /// MamForeColor to all labels.
        /// </summary>
        public bool DirtyBit
        {
            set
            {
                this.m_dirtyBit = value;
            }
        }

        public bool DirtyMarker
        {
            set
            {
                this.m_dirtyMarker = value;
            }
        }

        /// <summary>
        /// The strings below are shown as given, without formatting, unless the matching numeric
        /// value is -999.0.
        /// </summary>
        public string DetectorVal0
        {
            set
            {
                this.m_mamDetectorVal0 = value;
            }
        }

        public string DetectorVal1
        {
            set
            {
                this.m_mamDetectorVal1 = value;
            }
        }

        public string DetectorVal2
        {
            set
            {
                this.m_mamDetectorVal2 = value;
            }
        }

        /// <summary>
        /// Setting -999.0 here makes the first detector row show "---" on the next UpdateMAM.
        /// </summary>
        public double DetectorVal0_
        {
            set
            {
                this.m_mamDetectorVal0_ = value;
            }
        }

        public double DetectorVal1_
        {
            set
            {
                this.m_mamDetectorVal1_ = value;
            }
        }

        public double DetectorVal2_
        {
            set
            {
                this.m_mamDetectorVal2_ = value;
            }
        }

        /// <summary>
        /// Chooses the name shown in the first detector row through MamDetectorName.
        /// </summary>
        public Agilent.SA.Types.DetectorMAM Detector0
        {
            set
            {
                this.m_mamDetector0 = value;
            }
        }

        public Agilent.SA.Types.DetectorMAM Detector1
        {
            set
            {
                this.m_mamDetector1 = value;
            }
        }

        public Agilent.SA.Types.DetectorMAM Detector2
        {
            set
            {
                this.m_mamDetector2 = value;
            }
        }

        /// <summary>
        /// Shown as given in the frequency label; no unit or formatting is added.
        /// </summary>
        public string MamFrequency
        {
            set
            {
                this.m_mamFrequency = value;
            }
        }

        public System.Drawing.Color MamBackColor
        {
            set
            {
                this.m_mamBackColor = value;
            }
        }

        public System.Drawing.Color MamForeColor
        {
            set
            {
                this.m_mamForeColor = value;
            }
        }

        /// <summary>
        /// Horizontal offset in pixels that UpdateMAM assigns to the control's Left edge.
        /// </summary>
        public int MamPosition
        {
            set
            {
                this.m_mamPosition = value;
            }
        }

        public Agilent.SA.Types.LeftRight MamPosition2
        {
            set
            {
                this.m_mamPosition2 = value;
            }
        }
    }
}

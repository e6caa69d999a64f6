/*
 * Shows a window that lists a leak test's correlations, lets the user tick one, and derives a
 * propagation velocity and leak position from it together with the outer (reference) correlation.
 * The static Show creates the form, which shows itself and calls RefreshAll. RefreshAll runs
 * RefreshPipe, then RefreshCorrelations, which rebuilds the list and finds the outer correlation,
 * then RefreshVelocity, which calculates and fills the labels. The m_bUserEntry flag keeps the
 * ItemChecked handler from reacting to check changes made by the code itself. ValmebexButton is a
 * flat button that swaps between two bitmaps and tooltips when it has a second bitmap.
 */
using System;
using System.Collections.Generic;
using Valmebex.Correlators.Entities;
using Valmebex.EurekaDigital.Entities;
using Valmebex.Correlators.Controls;

namespace Valmebex.EurekaDigital.Host
{
	/// <summary>
	/// Summary description for ThreeChannelVelocity.
	/// </summary>
	public class ThreeChannelVelocity : System.Windows.Forms.Form
	{
		#region Private/Protected Members

		private System.ComponentModel.IContainer components;

		private System.Windows.Forms.ListView listViewCorrelations;
		private Valmebex.Correlators.Controls.PipeSpan pipeSpanWithTransducers1;
		private System.Windows.Forms.PictureBox pictureBoxLeft;
		private System.Windows.Forms.PictureBox pictureBoxRight;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label labelLeakPositionDescription;
		private System.Windows.Forms.Label labelLeakPosition;
		private System.Windows.Forms.Label labelVelocity;
		private System.Windows.Forms.Button buttonCancel;
		private System.Windows.Forms.PictureBox pictureBoxMiddle;
		private System.Windows.Forms.ImageList imageList1;

		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.PictureBox pictureBoxReference;

		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Label labelReferenceLength;
		private System.Windows.Forms.Label labelReferenceTimeDelay;
		private System.Windows.Forms.Label label5;

		/// <summary>
		/// Gap in pixels left between this form's bottom edge and the main form's bottom edge.
		/// </summary>
		public static int M_HeightOffSet = 10;
		private System.Windows.Forms.ColumnHeader columnHeaderSelected;
		private System.Windows.Forms.ColumnHeader columnHeaderPipeLength;
		private System.Windows.Forms.ColumnHeader columnHeaderTimeDelay;

		private PipeEditor m_PipeEditorControl;
		private LeakTest m_LeakTest;
		private PipeModel m_PipeModel;
		private double m_Velocity;
		private double m_Position;

		/// <summary>
		/// False while the code itself changes check states, so listViewCorrelations_ItemChecked
		/// ignores those changes and does not recurse into EnsureMaxOneSelection or
		/// RefreshVelocity.
		/// </summary>
		private bool m_bUserEntry = true;

		#endregion

		#region Control Controller

		/// <summary>
		/// Set by RefreshVelocity and read through GetRefinedLeakPositionIsFromLeft; it tells which
		/// end the calculated position is measured from.
		/// </summary>
		private bool m_bRefinedLeakPositionIsFromLeft = true;

		private ThreeChannelVelocity(MainForm mainForm, PipeEditor pipeEditorControl, LeakTest leakTest)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// Only imperial units rewrite these captions; otherwise the text applied from
			// resources stays.
			if (Valmebex.Common.Settings.Instance.UnitsUsed == Common.Units.eUnits.Imperial)
			{
				label4.Text = string.Format("{0} {1}", Language.strPipeLength, Language.strFeet);
				columnHeaderPipeLength.Text = label4.Text;
				label2.Text = Language.strCalculatedVelocityImperial;
				labelLeakPositionDescription.Text = string.Format("{0}\r\n{1}", Language.strCalculatedLeak, Language.strPositionFromLeftImperial);
			}

			m_PipeEditorControl = pipeEditorControl;
			m_Velocity = 0;
			m_Position = 0;
			m_LeakTest = leakTest;
			m_PipeModel = leakTest.PipeModel;

			// Centres horizontally on the main form and sits near its bottom; e.g. main Left 100
			// and Width 800 with this Width 400 gives Left = 100 + 400 - 200 = 300.
			Left = mainForm.Left + mainForm.Width / 2 - Width / 2;
			Top = mainForm.Bottom - Height - ThreeChannelVelocity.M_HeightOffSet;

			// Show raises Load, whose handler already calls RefreshAll; the explicit call repeats
			// it, and checking item 0 afterwards goes through ItemChecked with m_bUserEntry true,
			// so the velocity is recalculated for that first correlation.
			Show(mainForm);
			RefreshAll();
			if (listViewCorrelations.Items.Count > 0)
			{
				listViewCorrelations.Items[0].Checked = true;
			}
		}

		public void OnCursorMoved()
		{
			RefreshAll();
		}

		private void RefreshPipe()
		{
			pictureBoxLeft.BackColor = m_PipeModel.LeftTransducer.GetColor();
			pictureBoxMiddle.BackColor = m_PipeModel.MiddleTransducer.GetColor();
			pictureBoxRight.BackColor = m_PipeModel.RightTransducer.GetColor();
		}

		/// <summary>
		/// Returns ticked items in list order; an item whose Tag is not a RealTimeCorrelation adds
		/// null because of the as cast.
		/// </summary>
		private List<RealTimeCorrelation> GetCheckedCorrelations()
		{
			List<RealTimeCorrelation> returnList = new List<RealTimeCorrelation>();
			foreach (System.Windows.Forms.ListViewItem item in listViewCorrelations.Items)
			{
				if (item.Checked)
				{
					returnList.Add(item.Tag as RealTimeCorrelation);
				}
			}
			return returnList;
		}

		private void CalculateVelocity()
		{
			// Zeroing first means every early return leaves velocity and position at 0.
			m_Velocity = 0;
			m_Position = 0;

			List<RealTimeCorrelation> leftRight = GetCheckedCorrelations();
			// Needs a ticked correlation and an outer correlation found by the last
			// RefreshCorrelations; only the first ticked one is used.
			if (leftRight.Count < 1 || outerRealtimeRealTimeCorrelation == null)
			{
				return;
			}

			// guaranteed by above if statement
			float timeOuter = outerRealtimeRealTimeCorrelation.CursorPositionSeconds;
			float timeMiddle = leftRight[0].CursorPositionSeconds;

			double lengthOuter = outerRealtimeRealTimeCorrelation.GetLocalPipeModel().GetLength();
			double lengthMiddle = leftRight[0].GetLocalPipeModel().GetLength();

			// Equal cursor times would divide by zero, so the result stays 0.
			if (timeMiddle - timeOuter == 0f)
			{
				return;
			}

			// Example: outer length 100 at 0.02 s, ticked length 60 at -0.01 s gives (60 - 100) /
			// (-0.01 - 0.02) = 1333.3, then position = (60 - 1333.3 * -0.01) / 2 = 36.67.
			m_Velocity = (lengthMiddle - lengthOuter) / (timeMiddle - timeOuter);
			m_Position = (lengthMiddle - m_Velocity * timeMiddle) / 2.0;

			// The sign is dropped only after the position has used the signed velocity.
			m_Velocity = System.Math.Abs(m_Velocity);
		}

		/// <summary>
		/// Returns 0 when the velocity is outside the material limits, otherwise the position to
		/// one decimal, in the unconverted units that CalculateVelocity works in.
		/// </summary>
		public double GetPosition()
		{
			if (IsVelocityOutofRange())
			{
				return 0.0;
			}
			return System.Math.Round(m_Position, 1);
		}

		public double GetVelocity()
		{
			if (IsVelocityOutofRange())
			{
				return 0.0;
			}
			return System.Math.Round(m_Velocity, 1);
		}

		/// <summary>
		/// Order matters: RefreshCorrelations sets the outer correlation and rebuilds the ticked
		/// items that RefreshVelocity reads, and m_bUserEntry is false so re-ticking rebuilt items
		/// does not fire the handler logic.
		/// </summary>
		public void RefreshAll()
		{
			m_bUserEntry = false;
			RefreshPipe();
			RefreshCorrelations();
			RefreshVelocity();
			m_bUserEntry = true;
		}

		/// <summary>
		/// Becomes true only through the apply button, so after the form closes a caller can tell
		/// apply from cancel.
		/// </summary>
		public bool m_bApply = false;

		private bool IsVelocityOutofRange()
		{
			return m_Velocity > MaterialVelocity.GetMaxVelocity() || m_Velocity < MaterialVelocity.GetMinVelocity();
		}

		private void RefreshVelocity()
		{
			CalculateVelocity();
			string velocityText;
			string positionText;
			bool bvelocityOutOfRange = IsVelocityOutofRange();
			double velocity = m_Velocity;
			double position = m_Position;
			// Converts only for display; m_Velocity and m_Position keep their original units.
			if (Valmebex.Common.Settings.Instance.UnitsUsed == Common.Units.eUnits.Imperial)
			{
				velocity = Common.Units.Convert(velocity, Common.Units.eUnitsType.eLength, Common.Units.eUnitsType.ePipeLengthImperial);
				position = Common.Units.Convert(position, Common.Units.eUnitsType.eLength, Common.Units.eUnitsType.ePipeLengthImperial);
			}
			int numberOfCorrelationsChecked = GetCheckedCorrelations().Count;
			// With nothing ticked both labels ask for a selection, so the out-of-range text is not
			// shown.
			if (numberOfCorrelationsChecked < 1)
			{
				velocityText = Language.ThreeChannelVelocity_Select_a_correlation;
				positionText = Language.ThreeChannelVelocity_Select_a_correlation;
			}
			else
			{
				velocityText = bvelocityOutOfRange ? Language.TwoChannelVelocity_out_of_range : velocity.ToString("f1");
				positionText = bvelocityOutOfRange ? Language.TwoChannelVelocity_out_of_range : position.ToString("f1");
			}

			labelVelocity.Text = velocityText;
			labelLeakPosition.Text = positionText;

			RealTimeCorrelation leftRight = GetCheckedCorrelations().Count > 0 ? GetCheckedCorrelations()[0] : null;
			// The position counts from the left when nothing is ticked or when the ticked
			// correlation's left transducer is the main model's left transducer; otherwise from
			// the right.
			m_bRefinedLeakPositionIsFromLeft = (leftRight == null) || (m_PipeModel.LeftTransducer == leftRight.GetLocalPipeModel().LeftTransducer);
			string units = "";

			if (Valmebex.Common.Settings.Instance.UnitsUsed == Common.Units.eUnits.Imperial)
			{
				units = Language.strFeet;
			}
			else
			{
				units = string.Format("({0})", Language.PipeEditor_m);
			}
			string text = Language.ThreeChannelVelocity_Calculated_Leak_Position + "\n" + Language.ThreeChannelVelocity_From + " " + (m_bRefinedLeakPositionIsFromLeft ? Language.strLeft : Language.strRight) + units + ":";
			labelLeakPositionDescription.Text = text;
		}

		public bool GetRefinedLeakPositionIsFromLeft()
		{
			return m_bRefinedLeakPositionIsFromLeft;
		}

		/// <summary>
		/// Captures the ticked correlations before Items.Clear so Contains can re-tick the same
		/// correlations on the rebuilt items.
		/// </summary>
		private void RefreshCorrelations()
		{
			listViewCorrelations.SuspendLayout();
			outerRealtimeRealTimeCorrelation = null;

			List<RealTimeCorrelation> correlationsToSelectList = GetCheckedCorrelations();

			listViewCorrelations.Items.Clear();

			// add back in 
			foreach (RealTimeCorrelation realTimeCorrelation in m_LeakTest.GetCorrelations())
			{
				if (!realTimeCorrelation.HasCorrelation())
				{
					continue;
				}
				PipeModel pipeModel = realTimeCorrelation.GetLocalPipeModel();
				// Cursor time shown in milliseconds, e.g. 0.0123 s becomes 12.3.
				double timeDelay = realTimeCorrelation.CursorPositionSeconds * 1000.0f;
				double roundedTimeDelay = System.Math.Round(timeDelay, 1);
				string timeDelayValue = roundedTimeDelay.ToString("f1");
				// Concatenated colour ids of both transducers form the image key used for the list
				// icon and for the embedded reference icon name.
				string imageKeyValue = pipeModel.LeftTransducer.colorId.ToString() + pipeModel.RightTransducer.colorId.ToString();
				// An outer correlation is shown in the reference box instead of the list; if
				// several match, the last one wins.
				if (m_PipeModel.IsOuter(realTimeCorrelation.GetLocalPipeModel()))
				{
					outerRealtimeRealTimeCorrelation = realTimeCorrelation;
					string iconName = "Icons." + imageKeyValue + ".ico";
					pictureBoxReference.Image = new System.Drawing.Icon(typeof(ThreeChannelVelocity), iconName).ToBitmap();
					labelReferenceLength.Text = pipeModel.GetLength().ToString();
					labelReferenceTimeDelay.Text = timeDelayValue;
				}
				else
				{
					System.Windows.Forms.ListViewItem newItem = new System.Windows.Forms.ListViewItem("", 0);
					newItem.Tag = realTimeCorrelation;
					newItem.ImageKey = imageKeyValue;

					double length = pipeModel.GetLength();
					if (Valmebex.Common.Settings.Instance.UnitsUsed == Common.Units.eUnits.Imperial)
					{
						length = Common.Units.Convert(length, Common.Units.eUnitsType.eLength, Common.Units.eUnitsType.ePipeLengthImperial);
					}

					// Format "#.00" keeps two decimals but drops a leading zero, so 0.5 prints as
					// .50.
					newItem.SubItems.Add(length.ToString("#.00"));
					newItem.SubItems.Add(timeDelayValue);

					if (correlationsToSelectList.Contains(realTimeCorrelation))
					{
						newItem.Checked = true;
					}
					listViewCorrelations.Items.Add(newItem);
				}
			}
			listViewCorrelations.ResumeLayout();
		}

		/// <summary>
		/// Unchecks the first other ticked item so at most one stays ticked; only one needs
		/// removing because the list held at most one before this tick. The flag suppresses the
		/// ItemChecked raised by that uncheck.
		/// </summary>
		private void EnsureMaxOneSelection(System.Windows.Forms.ItemCheckedEventArgs e)
		{
			m_bUserEntry = false;
			if (GetCheckedCorrelations().Count > 1)
			{
				foreach (System.Windows.Forms.ListViewItem item in listViewCorrelations.Items)
				{
					if (item != e.Item && item.Checked)
					{
						item.Checked = false;
						m_bUserEntry = true;
						break;
					}
				}
			}
			m_bUserEntry = true;
		}

		private void comboBox1_MeasureItem(object sender, System.Windows.Forms.MeasureItemEventArgs e)
		{
			// Sizes each item to the measured height and width of the font name drawn in the
			// form's font.
			System.Drawing.SizeF size = e.Graphics.MeasureString(this.Font.Name, this.Font);
			e.ItemHeight = (int)size.Height;
			e.ItemWidth = (int)size.Width;
		}

		private void comboBox1_DrawItem(object sender, System.Windows.Forms.DrawItemEventArgs e)
		{
			System.Windows.Forms.ComboBox box = sender as System.Windows.Forms.ComboBox;
			if (e.Index < 0)
			{
				return;
			}

			const int offset = 2;
			e.DrawBackground();
			PipeModel pipeModel = box.Items[e.Index] as PipeModel;
			e.Graphics.SetClip(e.Bounds);

			System.Drawing.SolidBrush drawBrush = new System.Drawing.SolidBrush(pipeModel.LeftTransducer.GetColor());
			// Splits the item into left and right halves coloured by the two transducers, each
			// inset by offset; e.g. bounds 100 by 20 at x gives halves 48 by 16 starting at x + 2
			// and x + 52.
			System.Drawing.Rectangle drawRectangle = new System.Drawing.Rectangle(e.Bounds.X + offset, e.Bounds.Y + offset, e.Bounds.Width / 2 - offset, e.Bounds.Height - 2 * offset);
			e.Graphics.FillRectangle(drawBrush, drawRectangle);

			drawBrush = new System.Drawing.SolidBrush(pipeModel.RightTransducer.GetColor());
			drawRectangle = new System.Drawing.Rectangle(e.Bounds.X + e.Bounds.Width / 2 + offset, e.Bounds.Y + offset, e.Bounds.Width / 2 - offset, e.Bounds.Height - 2 * offset);
			e.Graphics.FillRectangle(drawBrush, drawRectangle);

			e.DrawFocusRectangle();
			drawBrush.Dispose();
		}

		private void buttonClose_Click(object sender, System.EventArgs e)
		{
			Close();
			// The pipe editor is told after Close in both the cancel and the apply paths.
			m_PipeEditorControl.OnVelocityCalcClosed();
		}

		private void ThreeChannelVelocity_Load(object sender, System.EventArgs e)
		{
			RefreshAll();
		}

		private void listViewCorrelations_ItemChecked(object sender, System.Windows.Forms.ItemCheckedEventArgs e)
		{
			// Only ticks made by the user enforce the single selection and recalculate.
			if (m_bUserEntry)
			{
				EnsureMaxOneSelection(e);
				RefreshVelocity();
			}
		}

		private void buttonApply_Click(object sender, System.EventArgs e)
		{
			m_bApply = true;
			Close();
			m_PipeEditorControl.OnVelocityCalcClosed();
		}

		#region Dispose/InitializeComponent

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ThreeChannelVelocity));
			this.listViewCorrelations = new System.Windows.Forms.ListView();
			this.columnHeaderSelected = new System.Windows.Forms.ColumnHeader();
			this.columnHeaderPipeLength = new System.Windows.Forms.ColumnHeader();
			this.columnHeaderTimeDelay = new System.Windows.Forms.ColumnHeader();
			this.imageList1 = new System.Windows.Forms.ImageList(this.components);
			this.pictureBoxLeft = new System.Windows.Forms.PictureBox();
			this.pictureBoxRight = new System.Windows.Forms.PictureBox();
			this.label2 = new System.Windows.Forms.Label();
			this.labelLeakPositionDescription = new System.Windows.Forms.Label();
			this.labelLeakPosition = new System.Windows.Forms.Label();
			this.labelVelocity = new System.Windows.Forms.Label();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.pipeSpanWithTransducers1 = new Valmebex.Correlators.Controls.PipeSpan();
			this.pictureBoxMiddle = new System.Windows.Forms.PictureBox();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.label5 = new System.Windows.Forms.Label();
			this.labelReferenceLength = new System.Windows.Forms.Label();
			this.labelReferenceTimeDelay = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.pictureBoxReference = new System.Windows.Forms.PictureBox();
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxLeft)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxRight)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxMiddle)).BeginInit();
			this.groupBox1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxReference)).BeginInit();
			this.SuspendLayout();
			// 
			// listViewCorrelations
			// 
			resources.ApplyResources(this.listViewCorrelations, "listViewCorrelations");
			this.listViewCorrelations.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.listViewCorrelations.CheckBoxes = true;
			this.listViewCorrelations.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeaderSelected,
            this.columnHeaderPipeLength,
            this.columnHeaderTimeDelay});
			this.listViewCorrelations.MultiSelect = false;
			this.listViewCorrelations.Name = "listViewCorrelations";
			this.listViewCorrelations.SmallImageList = this.imageList1;
			this.listViewCorrelations.UseCompatibleStateImageBehavior = false;
			this.listViewCorrelations.View = System.Windows.Forms.View.Details;
			this.listViewCorrelations.ItemChecked += new System.Windows.Forms.ItemCheckedEventHandler(this.listViewCorrelations_ItemChecked);
			// 
			// columnHeaderSelected
			// 
			resources.ApplyResources(this.columnHeaderSelected, "columnHeaderSelected");
			// 
			// columnHeaderPipeLength
			// 
			resources.ApplyResources(this.columnHeaderPipeLength, "columnHeaderPipeLength");
			// 
			// columnHeaderTimeDelay
			// 
			resources.ApplyResources(this.columnHeaderTimeDelay, "columnHeaderTimeDelay");
			// 
			// imageList1
			// 
			this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
			this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
			this.imageList1.Images.SetKeyName(0, "BlueRed");
			this.imageList1.Images.SetKeyName(1, "BlueYellow");
			this.imageList1.Images.SetKeyName(2, "Redblue");
			this.imageList1.Images.SetKeyName(3, "RedYellow");
			this.imageList1.Images.SetKeyName(4, "Yellowblue");
			this.imageList1.Images.SetKeyName(5, "YellowRed");
			// 
			// pictureBoxLeft
			// 
			resources.ApplyResources(this.pictureBoxLeft, "pictureBoxLeft");
			this.pictureBoxLeft.BackColor = System.Drawing.Color.Red;
			this.pictureBoxLeft.Name = "pictureBoxLeft";
			this.pictureBoxLeft.TabStop = false;
			// 
			// pictureBoxRight
			// 
			resources.ApplyResources(this.pictureBoxRight, "pictureBoxRight");
			this.pictureBoxRight.BackColor = System.Drawing.Color.Blue;
			this.pictureBoxRight.Name = "pictureBoxRight";
			this.pictureBoxRight.TabStop = false;
			// 
			// label2
			// 
			resources.ApplyResources(this.label2, "label2");
			this.label2.Name = "label2";
			// 
			// labelLeakPositionDescription
			// 
			resources.ApplyResources(this.labelLeakPositionDescription, "labelLeakPositionDescription");
			this.labelLeakPositionDescription.Name = "labelLeakPositionDescription";
			// 
			// labelLeakPosition
			// 
			resources.ApplyResources(this.labelLeakPosition, "labelLeakPosition");
			this.labelLeakPosition.Name = "labelLeakPosition";
			// 
			// labelVelocity
			// 
			resources.ApplyResources(this.labelVelocity, "labelVelocity");
			this.labelVelocity.Name = "labelVelocity";
			// 
			// buttonCancel
			// 
			resources.ApplyResources(this.buttonCancel, "buttonCancel");
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.UseVisualStyleBackColor = true;
			this.buttonCancel.Click += new System.EventHandler(this.buttonClose_Click);
			// 
			// pipeSpanWithTransducers1
			// 
			resources.ApplyResources(this.pipeSpanWithTransducers1, "pipeSpanWithTransducers1");
			this.pipeSpanWithTransducers1.ForeColor = System.Drawing.Color.Black;
			this.pipeSpanWithTransducers1.Hue = 150;
			this.pipeSpanWithTransducers1.LabelText = null;
			this.pipeSpanWithTransducers1.Name = "pipeSpanWithTransducers1";
			this.pipeSpanWithTransducers1.PipeSection = null;
			this.pipeSpanWithTransducers1.Saturation = 180;
			// 
			// pictureBoxMiddle
			// 
			resources.ApplyResources(this.pictureBoxMiddle, "pictureBoxMiddle");
			this.pictureBoxMiddle.BackColor = System.Drawing.Color.Yellow;
			this.pictureBoxMiddle.Name = "pictureBoxMiddle";
			this.pictureBoxMiddle.TabStop = false;
			// 
			// groupBox1
			// 
			resources.ApplyResources(this.groupBox1, "groupBox1");
			this.groupBox1.Controls.Add(this.label5);
			this.groupBox1.Controls.Add(this.labelReferenceLength);
			this.groupBox1.Controls.Add(this.labelReferenceTimeDelay);
			this.groupBox1.Controls.Add(this.label1);
			this.groupBox1.Controls.Add(this.label4);
			this.groupBox1.Controls.Add(this.pictureBoxReference);
			this.groupBox1.Controls.Add(this.listViewCorrelations);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.TabStop = false;
			// 
			// label5
			// 
			resources.ApplyResources(this.label5, "label5");
			this.label5.Name = "label5";
			// 
			// labelReferenceLength
			// 
			resources.ApplyResources(this.labelReferenceLength, "labelReferenceLength");
			this.labelReferenceLength.Name = "labelReferenceLength";
			// 
			// labelReferenceTimeDelay
			// 
			resources.ApplyResources(this.labelReferenceTimeDelay, "labelReferenceTimeDelay");
			this.labelReferenceTimeDelay.Name = "labelReferenceTimeDelay";
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// label4
			// 
			resources.ApplyResources(this.label4, "label4");
			this.label4.Name = "label4";
			// 
			// pictureBoxReference
			// 
			resources.ApplyResources(this.pictureBoxReference, "pictureBoxReference");
			this.pictureBoxReference.Name = "pictureBoxReference";
			this.pictureBoxReference.TabStop = false;
			// 
			// ThreeChannelVelocity
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ControlBox = false;
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this.pictureBoxMiddle);
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.labelVelocity);
			this.Controls.Add(this.labelLeakPosition);
			this.Controls.Add(this.labelLeakPositionDescription);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.pictureBoxRight);
			this.Controls.Add(this.pictureBoxLeft);
			this.Controls.Add(this.pipeSpanWithTransducers1);
			this.Name = "ThreeChannelVelocity";
			this.ShowInTaskbar = false;
			this.Load += new System.EventHandler(this.ThreeChannelVelocity_Load);
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxLeft)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxRight)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxMiddle)).EndInit();
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxReference)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		#endregion
		#endregion

		#region Static Control Creator

		/// <summary>
		/// Constructing the form already shows it, so the returned instance is visible.
		/// </summary>
		public static ThreeChannelVelocity Show(MainForm mainForm, PipeEditor pipeEditorControl, LeakTest leakTest)
		{
			return new ThreeChannelVelocity(mainForm, pipeEditorControl, leakTest);
		}

		#endregion

		/// <summary>
		/// Set by RefreshCorrelations and required by CalculateVelocity; null when no correlation's
		/// pipe model is outer to the main model.
		/// </summary>
		private RealTimeCorrelation outerRealtimeRealTimeCorrelation = null;
	}

	/// <summary>
	/// Flat borderless button that shows the first bitmap and tooltip, or the second pair while
	/// toggleable and not toggled.
	/// </summary>
	public class ValmebexButton : System.Windows.Forms.Button
	{
		#region Private members
		string m_FirstTooltipString;
		string m_SecondTooltipString;
		System.Drawing.Bitmap m_FirstBitmap;
		System.Drawing.Bitmap m_SecondBitmap;
		bool m_bHovering;
		bool m_bIsToggleable;
		/// <summary>
		/// Starts toggled, so the first bitmap and tooltip show until the first click.
		/// </summary>
		bool m_bIsToggled = true;
		System.Windows.Forms.ToolTip m_Tooltip = new System.Windows.Forms.ToolTip();
		#endregion

		#region Constructors
		public ValmebexButton()
		{
			MouseHover += new EventHandler(OnMouseHover);
			MouseLeave += new EventHandler(OnMouseLeave);
			Click += new EventHandler(OnClick);
			Disposed += new EventHandler(OnDispose);

			FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			FlatAppearance.BorderSize = 0;
			FlatAppearance.BorderColor = System.Drawing.SystemColors.Control;
		}
		#endregion

		#region Public/Protected Methods
		/// <summary>
		/// A null second bitmap makes the button non-toggleable; clicks then still flip
		/// m_bIsToggled but the first bitmap and tooltip always show.
		/// </summary>
		public void Initialise(System.Drawing.Bitmap firstBitmap, string firstTooltipString, System.Drawing.Bitmap secondBitmap, string secondTooltipString)
		{
			m_FirstTooltipString = firstTooltipString;
			m_SecondTooltipString = secondTooltipString;
			m_FirstBitmap = firstBitmap;
			m_SecondBitmap = secondBitmap;
			if (secondBitmap == null)
			{
				m_bIsToggleable = false;
			}
			else
			{
				m_bIsToggleable = true;
			}
			RefreshAll();
		}

		public void SetIsToggled(bool bIsToggled)
		{
			m_bIsToggled = bIsToggled;
			RefreshAll();
		}

		public bool IsToggled()
		{
			return m_bIsToggled;
		}
		#endregion

		#region Private Methods
		private bool HasTooltip()
		{
			// Tooltips are handled only when a first tooltip string was given.
			return m_FirstTooltipString != null;
		}

		private void RefreshAll()
		{
			if (HasTooltip())
			{
				if (m_bHovering)
				{
					// Shows the tooltip 20 pixels above the button's top-left corner while
					// hovering.
					m_Tooltip.Show(((m_bIsToggleable && !m_bIsToggled) ? m_SecondTooltipString : m_FirstTooltipString), this, 0, -20);
				}
				else
				{
					m_Tooltip.Hide(this);
				}
			}
			// The image is left untouched until Initialise supplies a first bitmap.
			if (m_FirstBitmap != null)
			{
				Image = (m_bIsToggleable && !m_bIsToggled) ? m_SecondBitmap : m_FirstBitmap;
			}
		}
		#endregion

		#region Events
		private void OnDispose(object sender, System.EventArgs e)
		{
			// Removing a new delegate with the same target and method detaches the handlers added
			// in the constructor.
			MouseHover -= new EventHandler(OnMouseHover);
			MouseLeave -= new EventHandler(OnMouseLeave);
			Click -= new EventHandler(OnClick);
		}

		private void OnMouseHover(object sender, System.EventArgs e)
		{
			m_bHovering = true;
			RefreshAll();
		}

		private void OnMouseLeave(object sender, System.EventArgs e)
		{
			m_bHovering = false;
			RefreshAll();
		}

		private void OnClick(object sender, System.EventArgs e)
		{
			// Flips the state, then SetIsToggled refreshes the image and tooltip.
			m_bIsToggled = !m_bIsToggled;
			SetIsToggled(m_bIsToggled);
		}
		#endregion
	}
}

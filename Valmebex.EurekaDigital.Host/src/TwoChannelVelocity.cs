/*
 * Keeps a velocity estimate in step with the leak test's last correlation. RefreshAll reloads the
 * spacing and cursor delay, and RefreshVelocity recomputes from them and the form's entries.
 * Spacing, distance and velocity are held in metres and converted to feet only for display and
 * entry under imperial units. Apply sets m_bApply before the window closes and the editor is told,
 * and GetVelocity then gives back the rounded metric value.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Valmebex.Correlators.Entities;
using Valmebex.EurekaDigital.Entities;

namespace Valmebex.EurekaDigital.Host
{
    /// <summary>
    /// Works out the sound speed from one correlation: the user puts the correlation cursor on the
    /// peak of a noise source at a known place, outside the transducer pair or between them at a
    /// given distance from the left one. Shown modeless like ThreeChannelVelocity; the pipe editor
    /// reads the result once it is told the window closed.
    /// </summary>
    public class TwoChannelVelocity : Form
    {
        private RadioButton radioButtonOutside = new RadioButton();
        private RadioButton radioButtonBetween = new RadioButton();
        private Label labelDistance = new Label();
        private NumericUpDown numericUpDownDistance = new NumericUpDown();
        private Label labelDelayDescription = new Label();
        private Label labelDelay = new Label();
        private Label labelVelocityDescription = new Label();
        private Label labelVelocity = new Label();
        private Button buttonApply = new Button();
        private Button buttonCancel = new Button();

        private PipeEditor m_PipeEditorControl;
        private LeakTest m_LeakTest;
        private double m_Spacing;
        private float m_DelaySeconds;
        private double m_Velocity;
        private bool m_bBetweenTransducers;

        public bool m_bApply = false;

        private TwoChannelVelocity(MainForm mainForm, PipeEditor pipeEditorControl, LeakTest leakTest)
        {
            InitializeComponent();

            m_PipeEditorControl = pipeEditorControl;
            m_LeakTest = leakTest;

            // Placed like ThreeChannelVelocity: centred over the main form, just above its bottom.
            Left = mainForm.Left + mainForm.Width / 2 - Width / 2;
            Top = mainForm.Bottom - Height - ThreeChannelVelocity.M_HeightOffSet;

            // Show makes the window modeless and owned by the main form, so the constructor
            // returns at once and the static Show hands back an already visible window.
            Show(mainForm);
            RefreshAll();
        }

        public static TwoChannelVelocity Show(MainForm mainForm, PipeEditor pipeEditorControl, LeakTest leakTest)
        {
            return new TwoChannelVelocity(mainForm, pipeEditorControl, leakTest);
        }

        /// <summary>
        /// A source outside the pair reaches one transducer after crossing the whole spacing, so
        /// velocity = spacing / |delay|. A source between them, distanceFromLeft from the left
        /// one, gives velocity = |2 * distanceFromLeft - spacing| / |delay|. A zero delay gives 0.
        /// </summary>
        public static double CalculateVelocity(double spacing, double delaySeconds, bool bBetweenTransducers, double distanceFromLeft)
        {
            if (delaySeconds == 0)
            {
                return 0;
            }
            // Example: spacing 100 m and delay 0.1 s give 1000 m/s outside; between, at 30 m, |60
            // - 100| = 40 m gives 400 m/s, and at 50 m (midway) the velocity is 0.
            double pathDifference = bBetweenTransducers ? Math.Abs(2 * distanceFromLeft - spacing) : spacing;
            return pathDifference / Math.Abs(delaySeconds);
        }

        public void OnCursorMoved()
        {
            RefreshAll();
        }

        public double GetVelocity()
        {
            // Gives 0 rather than an out-of-range figure; otherwise the metric value rounded to
            // 0.1, whatever units are displayed.
            if (IsVelocityOutofRange())
            {
                return 0.0;
            }
            return Math.Round(m_Velocity, 1);
        }

        public bool IsBetweenTransducers()
        {
            return m_bBetweenTransducers;
        }

        private bool IsVelocityOutofRange()
        {
            return m_Velocity > MaterialVelocity.GetMaxVelocity() || m_Velocity < MaterialVelocity.GetMinVelocity();
        }

        private bool IsImperial()
        {
            return Valmebex.Common.Settings.Instance.UnitsUsed == Common.Units.eUnits.Imperial;
        }

        /// <summary>
        /// Takes the delay and spacing from the last correlation with a result, the one the pipe
        /// editor checked for before opening this window.
        /// </summary>
        private void RefreshAll()
        {
            RealTimeCorrelation correlation = null;
            // Keeps the last correlation with a result, not the first; with none, spacing and
            // delay stay 0 and the velocity works out to 0.
            foreach (RealTimeCorrelation item in m_LeakTest.GetCorrelations())
            {
                if (item.HasCorrelation())
                {
                    correlation = item;
                }
            }
            m_Spacing = correlation == null ? 0 : correlation.GetLocalPipeModel().GetLength();
            m_DelaySeconds = correlation == null ? 0 : correlation.CursorPositionSeconds;

            double spacing = IsImperial() ? Common.Units.Convert(m_Spacing, Common.Units.eUnitsType.Metres, Common.Units.eUnitsType.Feet) : m_Spacing;
            // Limits the distance entry to the spacing in display units, rounded to 0.1;
            // NumericUpDown pulls a larger current value down to a new, smaller maximum.
            numericUpDownDistance.Maximum = (decimal)Math.Round(spacing, 1);
            // Delay is shown in milliseconds with one decimal, for example 0.0123 s as 12.3.
            labelDelay.Text = (m_DelaySeconds * 1000.0).ToString("f1");
            RefreshVelocity();
        }

        private void RefreshVelocity()
        {
            m_bBetweenTransducers = radioButtonBetween.Checked;
            // The distance only matters between the transducers, so the entry is disabled
            // otherwise; its value is still read but CalculateVelocity ignores it.
            numericUpDownDistance.Enabled = m_bBetweenTransducers;

            double distance = (double)numericUpDownDistance.Value;
            if (IsImperial())
            {
                // Converted back so it shares metres with m_Spacing before the calculation.
                distance = Common.Units.Convert(distance, Common.Units.eUnitsType.Feet, Common.Units.eUnitsType.Metres);
            }
            m_Velocity = CalculateVelocity(m_Spacing, m_DelaySeconds, m_bBetweenTransducers, distance);

            double velocity = IsImperial() ? Common.Units.Convert(m_Velocity, Common.Units.eUnitsType.Metres, Common.Units.eUnitsType.Feet) : m_Velocity;
            // The range check uses the metric m_Velocity, not the converted display value.
            labelVelocity.Text = IsVelocityOutofRange() ? Language.TwoChannelVelocity_out_of_range : velocity.ToString("f1");
        }

        /// <summary>
        /// Wired to the outside button's CheckedChanged and the distance's ValueChanged; checking
        /// the between button unchecks the outside one and so raises that event, letting one
        /// handler cover both buttons.
        /// </summary>
        private void OnEntryChanged(object sender, EventArgs e)
        {
            RefreshVelocity();
        }

        private void buttonApply_Click(object sender, EventArgs e)
        {
            // Set before Close so the editor can tell Apply from Cancel.
            m_bApply = true;
            Close();
            m_PipeEditorControl.OnVelocityCalcClosed();
        }

        private void buttonClose_Click(object sender, EventArgs e)
        {
            // Tells the editor the same way as Apply but leaves m_bApply false.
            Close();
            m_PipeEditorControl.OnVelocityCalcClosed();
        }

        /// <summary>
        /// With ControlBox off there is no title-bar close, leaving Apply and Cancel, which both
        /// notify the editor; the manual start position keeps the placement set in the constructor.
        /// </summary>
        private void InitializeComponent()
        {
            SuspendLayout();
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            ControlBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.Manual;
            Text = Language.PipeEditor_Velocity;
            ClientSize = new Size(360, 200);

            radioButtonOutside.Text = "Noise source outside the transducers";
            radioButtonOutside.Checked = true;
            radioButtonOutside.SetBounds(12, 10, 336, 22);
            radioButtonOutside.CheckedChanged += new EventHandler(OnEntryChanged);
            radioButtonBetween.Text = "Noise source between the transducers";
            radioButtonBetween.SetBounds(12, 34, 336, 22);

            labelDistance.Text = IsImperial() ? Language.strLabelDistanceImperial : Language.TwoChannelVelocity_distance + " (" + Language.PipeEditor_m + ")";
            labelDistance.SetBounds(30, 62, 180, 20);
            numericUpDownDistance.DecimalPlaces = 1;
            numericUpDownDistance.Increment = 0.1m;
            numericUpDownDistance.SetBounds(220, 60, 128, 20);
            numericUpDownDistance.ValueChanged += new EventHandler(OnEntryChanged);

            labelDelayDescription.Text = Language.CorrelationTracker_Delay + " (ms)";
            labelDelayDescription.SetBounds(12, 94, 200, 20);
            labelDelay.SetBounds(220, 94, 128, 20);

            labelVelocityDescription.Text = IsImperial() ? Language.strVelocityFeet : Language.strVelocityShort;
            labelVelocityDescription.SetBounds(12, 120, 200, 20);
            labelVelocity.SetBounds(220, 120, 128, 40);

            buttonApply.Text = "Apply";
            buttonApply.SetBounds(192, 166, 75, 24);
            buttonApply.Click += new EventHandler(buttonApply_Click);
            buttonCancel.Text = "Cancel";
            buttonCancel.SetBounds(273, 166, 75, 24);
            buttonCancel.Click += new EventHandler(buttonClose_Click);

            Controls.AddRange(new Control[] { radioButtonOutside, radioButtonBetween, labelDistance, numericUpDownDistance,
                labelDelayDescription, labelDelay, labelVelocityDescription, labelVelocity, buttonApply, buttonCancel });
            ResumeLayout(false);
        }
    }
}

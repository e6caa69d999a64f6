using System;
using System.Windows.Forms;

namespace Valmebex.EurekaDigital.Host
{
        /// <summary>
        /// This class is a Numeric entry Field that can be used with a range and Automatic out of range checking.
        /// The usual windows control are a PE (Numeric Edit boxes)
        /// 
        /// Use the Initialise methods to restrict the entry to a certain range of values.
        /// The Windows events 
        ///     Leave event, 
        ///     TextChanged event and 
        ///     KeyPress event  
        /// are automatically captured, so validation is automated.
        /// Call Restrict to force the value into the legal range.
        /// 
        /// To read the Value, use the GetValue method.
        /// 
        /// </summary>
    class ValmebexNumericEntryField : TextBox
    {

        /// <summary>
        /// Gets and sets the Minimum that is allowed for the field.
        /// </summary>
        public double Min
        {
            set
            {
                m_Min = value;
            }
            get
            {
                return m_Min;
            }
        }
        private double m_Max;
        /// <summary>
        /// Gets and sets the Maxmimum that is allowed for the field.
        /// </summary>
        public double Max
        {
            set
            {
                m_Max = value;
            }
            get
            {
                return m_Max;
            }
        }
        double m_Min;
        bool m_bUserEntry = true;
        ErrorProvider m_ErrorProvider = new ErrorProvider();
        int m_NoOfDecimalPlaces = 1;
        string m_Quantity;
        string m_Units;

        /// <summary>
        /// Holds the last typed character for DoNotHandle.
        /// </summary>
        char m_LastChar;

        public ValmebexNumericEntryField()
        {
            this.Leave += new EventHandler(OnLeave);
            this.TextChanged += new EventHandler(OnTextChanged);
            this.KeyPress += new KeyPressEventHandler(OnKeyPress);
            this.Disposed += new EventHandler(OnDispose);
        }

        /// <summary>
        /// Initialise the object with the names used in error messages and the range.
        /// </summary>
        /// <param name="quantity">The name of the Quantity eg Water Pipe Velocity</param>
        /// <param name="units">The units eg 'm/s'</param>
        /// <param name="max">The maximum allowed</param>
        /// <param name="min">the minimum allowed</param>
        public void Initialise(string quantity, string  units, double max, double min)
        {
            m_Quantity = quantity;
            m_Units = units;

            m_Max = max;
            m_Min = min;
        }
        public void Initialise(double max, double min)
        {
            m_Max = max;
            m_Min = min;
        }

        // return the PE value or the minimum if the text is empty or corrupted
        public double GetValue()
        {
            
            double  val;
            // An empty or unparsable box yields Min rather than an exception.
            val = double.TryParse(this.Text, out val) ? val : m_Min;
            return val;
        }

        // Restrict the PE value to legal range
        public void Restrict()
        {
            // Clearing m_bUserEntry stops OnTextChanged from validating while Text is rewritten
            // below.
            m_bUserEntry = false;
            double val;
            val = double.TryParse(this.Text, out val) ? val : m_Min;
            if (val > m_Max)
            {
                this.Text = m_Max.ToString();
            }
            else if (val < m_Min)
            {
                this.Text = m_Min.ToString();
            }
            else
            {
                // Only in-range values are rounded, to m_NoOfDecimalPlaces (1), so 2.46 becomes
                // "2.5". Out-of-range values are replaced by Max or Min unrounded.
                val = Math.Round(val, m_NoOfDecimalPlaces);
                this.Text = val.ToString();
            }
            m_bUserEntry = true;
            // The error is cleared because the text now always holds a value within the range.
            m_ErrorProvider.SetError(this, "");
        }

        public bool DoNotHandle()
        {
            // Returns true for an unfinished entry, such as text ending in a just-typed separator
            // like "3.", or an empty box.
            return new string(m_LastChar, 1) == System.Threading.Thread.CurrentThread.CurrentUICulture.NumberFormat.NumberDecimalSeparator || this.Text == "";
        }
        private void OnDispose(object sender, EventArgs e)
        {
            this.Leave            -= new EventHandler(OnLeave);
            
            this.TextChanged      -= new EventHandler(OnTextChanged);
            
            this.KeyPress         -= new KeyPressEventHandler(OnKeyPress);
        }
        private void OnLeave(object sender, EventArgs e)
        {
            ValidateRange();
        }

        private void OnTextChanged(object sender, EventArgs e)
        {
            if (m_bUserEntry)
            {
                ValidateRange();
            }
        }

        private void OnKeyPress(object sender, KeyPressEventArgs e)
        {
            m_LastChar = e.KeyChar;
            Boolean bPermitKeyStroke = IsPositiveDecimalKeyStroke(this.Text, e);
            // Setting Handled to true drops the keystroke before it reaches the text.
            e.Handled = !bPermitKeyStroke;
        }
        private void ValidateRange()
        {
            double val;
            // Empty or unparsable text counts as Min, so it passes the range check and shows no
            // error.
            val = double.TryParse(this.Text, out val) ? val : m_Min;
            if (val > m_Max)
            {
                // m_Quantity and m_Units stay null after the two-argument Initialise.
                // Concatenation treats null as empty, so the message then starts with a space.
                m_ErrorProvider.SetError(this,
                                            m_Quantity 
                                            + " " 
                                            + Language.PipeEditor_must_be_less_than
                                            + " "
                                            + m_Max.ToString()
                                            + " "
                                            + m_Units
                                            +".");
            }
            else if (val < m_Min)
            {
                m_ErrorProvider.SetError(this,
                                             m_Quantity 
                                             + " " 
                                             + Language.PipeEditor_must_be_greater_than
                                             +" "
                                             + m_Min.ToString()
                                             + " "
                                             + m_Units
                                             +".");
            }
            else
            {
                m_ErrorProvider.SetError(this, "");
            }
        }
        private bool IsPositiveDecimalKeyStroke(string contents, KeyPressEventArgs e)
        {
            bool allowed;
            // Accepts digits, backspace, the control codes for copy, paste, cut and undo, and the
            // decimal separator only if the text has none yet. No minus sign is ever accepted, so
            // typed values cannot be negative.
            bool isKey = Char.IsDigit(e.KeyChar)

                    || (e.KeyChar == '\b')

                    || (e.KeyChar == 3) || (e.KeyChar == 22) || (e.KeyChar == 24) || (e.KeyChar == 26) // Copy, paste, cut and undo

                    || (new string(e.KeyChar, 1) == System.Threading.Thread.CurrentThread.CurrentCulture.NumberFormat.NumberDecimalSeparator
                                && (!contents.Contains(System.Threading.Thread.CurrentThread.CurrentCulture.NumberFormat.NumberDecimalSeparator)))
                    ;
            allowed = isKey;
            if (allowed)
            {
                try
                {
                    if (Char.IsDigit(e.KeyChar) || (new string(e.KeyChar, 1) == System.Threading.Thread.CurrentThread.CurrentCulture.NumberFormat.NumberDecimalSeparator))
                    {
                        contents = contents + e.KeyChar;
                    }
                    // Control keys leave contents unchanged, and empty contents are allowed
                    // without parsing.
                    if (contents != "")
                    {
                        double val;
                        // Some sequences are still rejected here. For example, a separator typed
                        // into an empty box gives text such as "." with no digits, which fails to
                        // parse.
                        allowed = double.TryParse(contents, out val);

                    }
                }
                catch (Exception)
                {
                    allowed = false;
                }
            }
            return allowed;
        }
    }
}

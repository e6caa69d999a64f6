using System;

namespace Valmebex.Correlators.Entities
{
    // Represents a vector of floats
    public class FloatVector
    {
        // The vector
        private float[] m_fltArray = null;

        // Constructs a float vector from an array
        public FloatVector(float[] a_fltArray)
        {
            // The array is cloned so later changes to the caller's array do not affect this
            // vector.
            m_fltArray = (float[])a_fltArray.Clone();
        }

        // Calculate the RMS of the vector
        public double RMS
        {
            get
            {
                double dblValue = 0f;

                // Squares are summed in double to limit float rounding. A null array makes this
                // return 0; an empty array gives 0/0, so the result is NaN.
                try { foreach (float fltValue in m_fltArray) dblValue += (double)fltValue * fltValue; dblValue /= m_fltArray.Length; }
                catch { dblValue = 0; }

                return System.Math.Sqrt(dblValue);
            }
        }

        //calculate the mean of the vector
        public float Mean()
        {
            float fltValue = 0f;

            // An empty array makes the mean NaN (0/0); a null array throws.
            foreach (float fltTempValue in m_fltArray) fltValue += fltTempValue; fltValue /= m_fltArray.Length;

            return fltValue;
        }

        // Finds the index of the peak value
        public int IndexOfPeak
        {
            get
            {
                // The search starts below every value, so only a vector with no comparable value returns -1.
                int intReturnValue = -1;
                float fltPeak = float.NegativeInfinity;
                for (int intIndex = 0; intIndex < m_fltArray.Length; intIndex++)
                    if (m_fltArray[intIndex] > fltPeak)
                    {
                        intReturnValue = intIndex;
                        fltPeak = m_fltArray[intIndex];
                    }

                return intReturnValue;
            }
        }

        // Returns the maximum value in the vector
        public float Max
        {
            get
            {
                int intIndex = this.IndexOfPeak;
                // If no peak index exists (e.g. an empty vector), Max is 0.
                float fltReturnValue = (intIndex >= 0 && intIndex < m_fltArray.Length) ? m_fltArray[intIndex] : 0;
                return fltReturnValue;
            }
        }

        // Returns the minimum value in the vector
        public float Min
        {
            get
            {
                if (m_fltArray.Length == 0)
                    return 0f;

                // The loop compares element 0 against itself once, which does not change the
                // result.
                float fltValue = m_fltArray[0];
                for (int intIndex = 0; intIndex < m_fltArray.Length; intIndex++)
                    if (m_fltArray[intIndex] < fltValue) fltValue = m_fltArray[intIndex];

                return fltValue;
            }
        }

        // Returns a Normalised version of the vector
        public FloatVector Normalise(float peak)
        {
            float[] fltArray = new float[m_fltArray.Length];
            for (int i = 0; i < m_fltArray.Length; i++)
            {
                // A peak of 0 yields infinities or NaN here, not an exception.
                fltArray[i] = m_fltArray[i] / peak;
            }
            return new FloatVector(fltArray);
        }

        // Returns a subrange of the vector
        public FloatVector SubRange(int low, int high)
        {
            // high is exclusive: low=2, high=5 copies elements 2, 3 and 4. high below low throws.
            float[] fltArray = new float[high - low];
            Array.Copy(m_fltArray, low, fltArray, 0, fltArray.Length);
            return new FloatVector(fltArray);
        }

        // Scale vector by a value
        public void Scale(float a_fltScaleValue)
        {
            // Scales in place, unlike Normalise, which returns a new vector.
            for (int intIndex = 0; intIndex < m_fltArray.Length; intIndex++)
                m_fltArray[intIndex] *= a_fltScaleValue;
        }

        // indexer to access vector elements
        public float this[int a_intIndex]
        {
            get
            {
                float value = 0;
                // Out-of-range or null access is swallowed and reads as 0.
                try
                {
                    value = m_fltArray[a_intIndex];
                }
                catch
                {
                }

                return value;
            }
            set
            {
                // Writes to an invalid index are silently dropped.
                try
                {
                    m_fltArray[a_intIndex] = value;
                }
                catch
                {
                }
            }
        }

        // Returns the length of the vector
        public int Length
        {
            get
            {
                int intVectorLength = 0;
                try
                {
                    intVectorLength = m_fltArray.Length;
                }
                catch
                {
                    intVectorLength = 0;
                }

                return intVectorLength;
            }
        }
    }
}

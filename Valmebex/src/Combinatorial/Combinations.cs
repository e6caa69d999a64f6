using System;
using System.Collections;

namespace Combinatorial
{
	/// <summary>
	/// Provide the algorithm to calculate all possible combination for the given
	/// set of k objects chosen from the set of n objects (order does not matter).
	/// Notes:
	///		1. valid for any Array or IList object type;
	///		2. the generated collection consists of Array references;
	///		3. as the algorithm does not verify the uniqueness of the initial objects,
	///			duplicate groupings may be created in case of the initial duplicates;
	///		4. so as in many other cases it is more efficient to declare result type
	///			as IEnumerator and to generate the next combination on demand (see NextElement) 
	/// </summary>
	public class Combinations : CombinatorialBase
	{
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="arrayObjects">a source array</param>
        /// <param name="nKlass">a size of a combination</param>
        public Combinations( Array arrayObjects, int nKlass )
            :
            base(arrayObjects, nKlass)
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="listObjects">a source array</param>
        /// <param name="nKlass">a size of a combination</param>
        public Combinations( IList listObjects, int nKlass )
            :
            base(listObjects, nKlass)
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="enumeratorObjects">a source array</param>
        /// <param name="nKlass">a size of a combination</param>
        public Combinations( IEnumerator enumeratorObjects, int nKlass )
            :
            base(enumeratorObjects, nKlass)
        {
        }

        //
        // ICombinatoricGenerator overrides
        //

        // legacy C code:
        //
        // generate combinations
        //        C(k,n) = C[i1] C[i2] ... C[ik]
        // where
        //        0 <= i1 < i2 < ... < ik <= n-1
        // and these subscripts increment lexicographically.
        // 
        // Notation
        //        n     the number of items 
        //        k  the number of items in a combination
        // 
        // Example: Generate C(2,4) combinations of the 4 objects stored in c[0]...c[3] 
        // 
        //        i1 i2 combination
        // 
        //        0  1    c[0] c[1]
        //        0  2     c[0] c[2]
        //        0  3     c[0] c[3]
        //        1  2     c[1] c[2]
        //        1  3  c[1] c[3]
        //        2     3  c[2] c[3]
        protected override int[] NextIndeces( bool bReturnDublicate )
        {
            // j starts at k as a sentinel meaning no index could be incremented.
            int i, j = m_nKlass;
            // The first call returns the starting indices 0..k-1 instead of advancing.
            if (!m_bInitialized)
                return this.FirstIndeces( false );

            //
            // find position of item that can be incremented
            //
            for (i = m_arrayIndeces.Length - 1; i >= 0; i--)
                if (m_arrayIndeces[i] < m_nMaxIndex - (m_nKlass - 1 - i))
                {
                    // Position i may hold at most maxIndex-(k-1-i) so the later positions still
                    // fit; for n=4, k=2 the limits are 2 and 3.
                    j = i;
                    break;
                }

            // Every position is at its limit, so the sequence is exhausted and an empty array
            // marks the end.
            if (j == m_nKlass)
                return new int[0];

            m_arrayIndeces[j]++;
            // Positions after j restart just above their left neighbour, so the indices stay
            // strictly increasing.
            for (i = j + 1; i < m_arrayIndeces.Length; i++)
                m_arrayIndeces[i] = m_arrayIndeces[i - 1] +1 ;
                    
            // Returns the internal array, which the next call overwrites; a caller that keeps
            // results must ask for the copy.
            if( bReturnDublicate == false )
                return m_arrayIndeces;
            
            // in other case make copy and return it
            int[] arrayIndecesCopy = new int[m_nKlass];
            Array.Copy( m_arrayIndeces, arrayIndecesCopy, m_nKlass );
            return arrayIndecesCopy;
        }
	} // class Combinations
} // namespace Combinatorial

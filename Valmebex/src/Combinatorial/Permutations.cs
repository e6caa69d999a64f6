using System;

namespace Combinatorial
{
	/// <summary>
	/// Provides for the Permutation algorithm.
	/// All items available.
	/// Result will contain items in different order.
	/// The order of the result is lexicographical.
	/// e.g. A,B,C 
	/// result: ABC, ACB, BAC, BCA, CAB, CBA
	/// </summary>
	public class Permutations : CombinatorialBase
	{
        /// <summary>
        /// Initializes a new instance of the <see cref="Permutations"/> class.
        /// </summary>
        /// <param name="arrayObjects">The array objects.</param>
		public Permutations(System.Array arrayObjects) : base(arrayObjects,arrayObjects.Length)
		{
		}

        /// <summary>
        /// Initializes a new instance of the <see cref="Permutations"/> class.
        /// </summary>
        /// <param name="listObjects">The list objects.</param>
        public Permutations(System.Collections.IList listObjects)
            : base(listObjects, listObjects.Count)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Permutations"/> class.
        /// </summary>
        /// <param name="enumeratorObjects">The enumerator objects.</param>
        public Permutations(System.Collections.IEnumerator enumeratorObjects)
            : base(enumeratorObjects, 1)
        {
            // The base is given a class size of 1, so the arrays are re-allocated here to span
            // every item, m_nMaxIndex + 1.
            m_nKlass = m_nMaxIndex + 1;
            m_arrayIndeces = new int[m_nKlass];
            m_arrayCurrentObj = new object[m_nKlass];
        }

        /// <summary>
        /// Nexts the indeces.
        /// </summary>
        /// <param name="bReturnDublicate">if set to <c>true</c> a copy of the indeces is returned.</param>
        /// <returns></returns>
		protected override int[] NextIndeces(bool bReturnDublicate)
		{
			// The first call returns the starting order from FirstIndeces.
			if(this.m_bInitialized==false)
				return this.FirstIndeces(false);

			// Next lexicographic order: find the rightmost i with a[i] < a[i+1], the rightmost j
			// with a[j] > a[i], swap them, then reverse after i. For 0,2,1: i = 0 and j = 2, the
			// swap gives 1,2,0, and the reverse gives 1,0,2. m_nKlass is the "not found" marker.
			int ndxArray		= m_arrayIndeces.Length-1;
			int nIndexSecond	= m_nKlass;
			int nIndexFirst		= ndxArray-1;
					
			// find the first index which is smaller than the next
			while(nIndexFirst >= 0)
			{
				// Using >= skips equal neighbours, so repeated indices yield no duplicate orders.
				if(!(m_arrayIndeces[nIndexFirst] >= m_arrayIndeces[nIndexFirst+1]))
				{
					nIndexSecond = nIndexFirst;
					break;
				}
				nIndexFirst--;
			}

			nIndexFirst = ndxArray;
			int nIndexReverse = nIndexFirst;
			// find the first index higher than the founded index
			while(nIndexReverse > nIndexSecond)
			{
				if(!(m_arrayIndeces[nIndexReverse] <= m_arrayIndeces[nIndexSecond]))
				{
					nIndexFirst = nIndexReverse;
					break;
				}
				nIndexReverse--;
			}

			// the last permutation was already reached
			if(nIndexSecond==m_nKlass) 
				return new int [0];

			// swap
			int ndxSwap						= m_arrayIndeces[nIndexSecond];
			m_arrayIndeces[nIndexSecond]	= m_arrayIndeces[nIndexFirst];
			m_arrayIndeces[nIndexFirst]		= ndxSwap;
			
			// reverse from nNext+1 to ndxArray
			for(int nIndex=nIndexSecond+1, nHelpIndex = ndxArray; nIndex<nHelpIndex ;nIndex++,nHelpIndex--)
			{
				ndxSwap						= m_arrayIndeces[nIndex];
				m_arrayIndeces[nIndex]		= m_arrayIndeces[nHelpIndex];
				m_arrayIndeces[nHelpIndex]	= ndxSwap;
			}

			// if a dublicate is requested - return a copy
			if(bReturnDublicate)
			{
				// Each call returns a new copy. Without a copy the live state is returned and must
				// not be modified.
				int[] arrayIndecesCopy = new int[m_nKlass];
				System.Array.Copy(m_arrayIndeces,arrayIndecesCopy,m_nKlass);

				return arrayIndecesCopy;
			}

			return m_arrayIndeces;
		}
	}
}

/*
 * Copies the source items once, then walks index tuples: MoveNext asks the derived NextIndeces for
 * the next tuple, maps it onto the items, and reports the end when an empty tuple comes back.
 * FirstIndeces supplies the starting tuple and sets m_bInitialized, which Reset clears.
 */
using System;
using System.Collections;

namespace Combinatorial
{
	/// <summary>
	/// Base of the combinatorial generators: holds the source items and the current index
	/// tuple, and enumerates the groupings that the derived class's NextIndeces produces.
	/// </summary>
	public abstract class CombinatorialBase : IEnumerator, IEnumerable
	{
		private object[] m_arrayObjects;
		protected int m_nKlass;
		protected int m_nMaxIndex;
		protected int[] m_arrayIndeces;
		protected object[] m_arrayCurrentObj;
		protected bool m_bInitialized;

		protected CombinatorialBase( Array arrayObjects, int nKlass )
		{
			// A copy, so later changes to the source do not alter the enumeration.
			m_arrayObjects = new object[arrayObjects.Length];
			arrayObjects.CopyTo( m_arrayObjects, 0 );
			Initialise( nKlass );
		}

		protected CombinatorialBase( IList listObjects, int nKlass )
		{
			m_arrayObjects = new object[listObjects.Count];
			listObjects.CopyTo( m_arrayObjects, 0 );
			Initialise( nKlass );
		}

		protected CombinatorialBase( IEnumerator enumeratorObjects, int nKlass )
		{
			ArrayList list = new ArrayList();
			while (enumeratorObjects.MoveNext())
				list.Add( enumeratorObjects.Current );
			m_arrayObjects = list.ToArray();
			Initialise( nKlass );
		}

		private void Initialise( int nKlass )
		{
			m_nKlass = nKlass;
			// -1 for no items, so FirstIndeces then rejects every k.
			m_nMaxIndex = m_arrayObjects.Length - 1;
			m_arrayIndeces = new int[Math.Max( nKlass, 0 )];
			m_arrayCurrentObj = new object[Math.Max( nKlass, 0 )];
			m_bInitialized = false;
		}

		/// <summary>
		/// The first tuple 0,1,...,k-1; an empty array when k does not fit the items.
		/// </summary>
		protected int[] FirstIndeces( bool bReturnDublicate )
		{
			// Example: with 3 items, k = 2 gives {0, 1}; k = 0, a negative k or k = 4 gives an
			// empty array, which MoveNext treats as the end.
			if (m_nKlass < 1 || m_nKlass > m_nMaxIndex + 1)
				return new int[0];
			for (int i = 0; i < m_nKlass; i++)
				m_arrayIndeces[i] = i;
			m_bInitialized = true;
			if (bReturnDublicate == false)
				return m_arrayIndeces;
			int[] arrayIndecesCopy = new int[m_nKlass];
			Array.Copy( m_arrayIndeces, arrayIndecesCopy, m_nKlass );
			return arrayIndecesCopy;
		}

		protected abstract int[] NextIndeces( bool bReturnDublicate );

		public bool MoveNext()
		{
			int[] indeces = NextIndeces( false );
			if (indeces.Length == 0)
				return false;
			for (int i = 0; i < indeces.Length; i++)
				m_arrayCurrentObj[i] = m_arrayObjects[indeces[i]];
			return true;
		}

		public object Current
		{
			// A clone, so a held Current is not changed by the next MoveNext.
			get { return m_arrayCurrentObj.Clone(); }
		}

		public void Reset()
		{
			m_bInitialized = false;
		}

		public IEnumerator GetEnumerator()
		{
			// Returns this same object, so two enumerations of one instance share and reset each
			// other's position.
			Reset();
			return this;
		}
	}
}

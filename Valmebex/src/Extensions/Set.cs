/*
 * Treats a Hashtable as a set whose elements are keys with null values. Union, intersection,
 * symmetric difference and difference are all built from one filter, Generate, which copies the
 * keys of one set according to their membership in another.
 */
using System.Collections;

namespace Extensions
{
  /// <summary>
  /// Summary description for Set.<p/>
  /// This class inherits off HashTable and overloding the Add method to make
  /// switching between a HashTable/Set class easier.<p/>
  /// Also stripped down the unused methods.<p/>
  /// </summary>
  public class Set : Hashtable
  {
    public Set(){}
    public Set(Set otherSet) : base(otherSet){}
    public Set(int capacity) : base(capacity){}
    public Set(Set otherSet,float loadFactor) : base(otherSet,loadFactor){}
    public Set(IEqualityComparer equalityComparer) : base( equalityComparer ){}
    public Set(int capacity,float loadFactor) : base(capacity,loadFactor){}
    public Set(Set otherSet,IEqualityComparer equalityComparer) : base(otherSet,equalityComparer){}
    public Set(int capacity,IEqualityComparer equalityComparer) : base(capacity,equalityComparer){}
    public Set(Set otherSet,float loadFactor,IEqualityComparer equalityComparer) : base(otherSet,loadFactor,equalityComparer){}
    public Set(int capacity,float loadFactor,IEqualityComparer equalityComparer) : base(capacity,loadFactor,equalityComparer){}
    
    /// <summary>
    /// Stores the element as a key with a null value; a key already present makes Hashtable.Add
    /// throw.
    /// </summary>
    public void Add(object entry){
      base.Add(entry,null);
    }
    
    /// <summary>
    /// Adds each key of iterSet whose presence in containsSet equals containment, putting it into
    /// startingSet or else into a new set with iterSet's comparer.
    /// </summary>
    private static Set Generate(Set iterSet,Set containsSet,Set startingSet,bool containment)
    {
      Set resultSet= startingSet == null ? new Set( iterSet.EqualityComparer ) : startingSet; // either use startingSet or create a new set.
      foreach (object item in iterSet.Keys)
        if (!(containment ^ containsSet.ContainsKey(item)))
          resultSet.Add(item);
          
      return resultSet;
    }
    
    public static Set operator|(Set set1,Set set2)
    {
        Set newSet= new Set( set1 , set1.EqualityComparer );
        // newSet is both the membership test and the target, so keys of set2 already present are
        // skipped.
        return Generate(set2,newSet,newSet,false);
    }
    public Set Union(Set otherSet)
    {
      return this | otherSet;
    }
    
    public static Set operator&(Set set1,Set set2)
    {
      // Iterates the smaller set and probes the larger.
      return Generate(set1.Count > set2.Count ? set2 : set1,set1.Count > set2.Count ? set1 : set2,null,true);
    }
    public Set Intersection(Set otherSet)
    {
      return this & otherSet;
    }
    
    public static Set operator^(Set set1,Set set2)
    {
        // Example: {1,2,3} ^ {3,4}: the inner call gives {1,2}, then the outer call adds 4.
        return Generate(set2,set1,Generate(set1,set2,null,false),false);
    }
    public Set ExclusiveOr(Set otherSet)
    {
      return this ^ otherSet;
    }
    
    public static Set operator-(Set set1,Set set2)
    {
      return Generate(set1,set2,null,false);
    }
    public Set Difference(Set otherSet)
    {
      return this - otherSet;
    }
  }
}

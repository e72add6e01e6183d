/*
 * Generates permutations in two ways. Permute lazily yields every ordered selection of count
 * items: it takes each element in turn and recurses over the rest, using AllExcept and Concat.
 * GetPermutations instead reorders the list in place by swapping, and passes each full arrangement
 * to a callback until the callback returns true.
 */
using System;
using System.Collections.Generic;

public class PermuteUtils
{
	public static IEnumerable<IEnumerable<T>> Permute<T>(IEnumerable<T> list, int count)
	{
	    if (count == 0)
	    {
	        // With count 0, one empty sequence is yielded, which ends the recursion; for example,
	        // Permute({a,b},1) yields {a} and then {b}.
	        yield return new T[0];
	    }
	    else
	    {
	        int startingElementIndex = 0;
	        foreach (T startingElement in list)
	        {
	            // Skipping by index rather than by value keeps equal elements distinct, so {x,x}
	            // with count 2 yields two permutations.
	            IEnumerable<T> remainingItems = AllExcept(list, startingElementIndex);
	            
	            foreach (IEnumerable<T> permutationOfRemainder in Permute(remainingItems, count - 1))
	            {
					// If count exceeds the number of items, the inner recursion runs out of
					// elements and nothing is yielded.
					yield return Concat(new[] { startingElement }, permutationOfRemainder);
	            }
	    
	            startingElementIndex++;
	        }
	    }
	}
	
	public static IEnumerable<T> Concat<T>(IEnumerable<T> a, IEnumerable<T> b)
	{
	    foreach (T item in a)
	    {
	        yield return item;
	    }
	
	    foreach (T item in b)
	    {
	        yield return item;
	    }
	}
	
	public static IEnumerable<T> AllExcept<T>(IEnumerable<T> input, int indexToSkip)
	{
	    int index = 0;
	
	    foreach (T item in input)
	    {
	        if (index != indexToSkip) yield return item;
	        index++;
	    }
	}
	
	private static void Swap<T>(IList<T> list, int a, int b)
	{
	    if (a == b)
	    {
	        return;
	    }
	
	    T tmp = list[a];
	
	    list[a] = list[b];
	
	    list[b] = tmp;
	}
	/// <summary>
	/// GetPermutations of a list given a permutation function.
	/// </summary>
	public static void GetPermutations<T>(IList<T> list, Func<IList<T>, bool> permutationAction)
	{
	    // For an empty list, maxIndex is -1, the loop below never runs, and the callback is never
	    // called.
	    int maxIndex = list.Count - 1;
	    GetPermutations(list, 0, maxIndex, permutationAction);
	}
	
	/// <summary>
	/// Position k takes each element from k to m in turn, and the second Swap restores the order
	/// for the next iteration; returning true unwinds without undoing swaps, so the list stays in
	/// the arrangement the callback accepted.
	/// </summary>
	private static bool GetPermutations<T>(IList<T> list, int k, int m, Func<IList<T>, bool> permutationAction)
	{
	    if (k == m)
	    {
	        if (permutationAction(list))
	        {
	            return true;
	        }
	    }
	    else
	    {
	        for (int i = k; i <= m; i++)
	        {
	            Swap(list, k, i);
	            if (GetPermutations(list, k + 1, m, permutationAction))
	            {
	                return true;
	            }
	            Swap(list, k, i);
	        }
	
	    }
	    return false;
	}
}

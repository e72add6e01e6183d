using System;
using System.Collections.Generic;

public static class WeightedRandomizer
{
	public static WeightedRandomizer<R> From<R>(Dictionary<R, int> spawnRate)
	{
		return new WeightedRandomizer<R>(spawnRate);
	}
}


/// <summary>
/// The "weight" in "WeightedRandomizer" is a multiplier that affects each
/// potential values' chance to be chosen. Greater values correspond to a
/// higher chance to be chosen.
/// </summary>
public class WeightedRandomizer<T>
{
	private Dictionary<T, int> _weights;

	/// <summary>
	/// Keeps the caller's dictionary, so later changes to it affect picks.
	/// </summary>
	public WeightedRandomizer(Dictionary<T, int> weights)
{
		this._weights = weights;
	}

	/// <summary>
	/// One generator is shared by every instance.
	/// </summary>
	private static Random _random = new Random();

	/// <summary>
	/// Randomly selects one of the potential values. The likelihood of a given
	/// value being selected is relative to the other values given weights.
	/// </summary>
	public T TakeOne()
	{
		// Walks weights in ascending order, subtracting each until the roll falls inside one.
		// Example: a=1, b=3 gives a total of 4. A roll of 0 picks a; 1 to 3 pick b.
		var sorted = Sort(_weights);

		var totalWeight = 0;
		foreach (var value in _weights) {
			totalWeight += value.Value;
		}

		// The upper bound is exclusive, so the roll is 0 to total-1. Needs at least one entry and
		// a total of zero or more.
		var randomNumber = _random.Next(0, totalWeight);
		// The heaviest entry is the fallback if no weight catches the roll.
		var selected = sorted[sorted.Count - 1].Key;
		foreach (var weight in sorted)
		 {
			if (randomNumber < weight.Value) {
				selected = weight.Key;
				break;
			}
			randomNumber -= weight.Value;
		}
		return selected;
	}

	private List<KeyValuePair<T, int>> Sort(Dictionary<T, int> weights)
	{
		var list = new List<KeyValuePair<T, int>>(weights);
		list.Sort(delegate(KeyValuePair<T, int> firstPair,
		KeyValuePair<T, int> nextPair)
		{
		    return firstPair.Value.CompareTo(nextPair.Value);
		});

		return list;
	}
}

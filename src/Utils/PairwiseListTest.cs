/*
 * Checks the order in which PairwiseCollection yields pairs. With one list, each element is paired
 * with every later element; with two lists, every element of the first is paired with every
 * element of the second. Each test builds the expected pairs in that order, and CheckPairs
 * compares them position by position.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NUnit.Framework;
using Utils;

namespace Tests.Utils
{
    [TestFixture]
	public class PairwiseListTest
	{
		[Test]
		public void IteratesListProperly() {
		    var items = new List<int>();
		    // Items 1 through 9 give 9*8/2 = 36 pairs, from (1,2), (1,3) up to (8,9).
		    for (int i = 1; i < 10; i++) { items.Add(i); }
		    var pairs = new PairwiseCollection<int>(items);

		    // each element paired with every later element
		    var expected = new List<Pair>();
		    for (int i = 1; i < 10; i++) {
		        for (int j = i + 1; j < 10; j++) {
		            expected.Add(new Pair(i, j));
		        }
		    }

		    CheckPairs(pairs, expected);
		}

		[Test]
		public void IteratesDualListsProperly() {
		    var items = new List<int>();
		    for (int i = 1; i < 10; i++) { items.Add(i); }
		    // ToList copies items, so the two lists are distinct objects with equal contents,
		    // giving 9*9 = 81 pairs, including (i,i).
		    var others = items.ToList();
		    var pairs = new PairwiseCollection<int>(items, others);

		    // every element of the first list with every element of the second
		    var expected = new List<Pair>();
		    for (int i = 1; i < 10; i++) {
		        for (int j = 1; j < 10; j++) {
		            expected.Add(new Pair(i, j));
		        }
		    }

		    CheckPairs(pairs, expected);
		}

		[Test]
		public void IteratesListsWithTwoElementListProperly() {
		    var items = new List<int> { 1, 2 };
		    var pairs = new PairwiseCollection<int>(items);
		    var expected = new List<Pair> { new Pair(1, 2) };

		    CheckPairs(pairs, expected);
		}

		[Test]
		public void IteratesDualListsWithOneElementEachProperly() {
		    var items = new List<int> { 1 };
		    var others = new List<int> { 2 };
		    var pairs = new PairwiseCollection<int>(items, others);
		    var expected = new List<Pair> { new Pair(1, 2) };

		    CheckPairs(pairs, expected);
		}

		private static void CheckPairs(PairwiseCollection<int> pairs, List<Pair> expected) {
		    int count = 0;
		    // The i-th yielded pair must equal expected[i]. The final count check catches too few
		    // pairs, while an extra pair makes expected[count] throw ArgumentOutOfRangeException.
		    foreach (Pair<int, int> pair in pairs) {
		        Assert.AreEqual(pair.A, expected[count].first);
		        Assert.AreEqual(pair.B, expected[count].second);
		        count++;
		    }
		    Assert.AreEqual(expected.Count, count);
		}

		private class Pair {
		    public int first;
		    public int second;

		    public Pair(int first, int second) {
		        this.first = first;
		        this.second = second;
		    }
		}
	}
}

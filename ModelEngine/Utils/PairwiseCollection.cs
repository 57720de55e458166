using System.Collections;
using System.Collections.Generic;

namespace Utils
{
    /// <summary>
    /// Two values held together.
    /// </summary>
    public class Pair<TA, TB>
    {
        public Pair(TA a, TB b)
        {
            A = a;
            B = b;
        }

        public TA A { get; private set; }
        public TB B { get; private set; }
    }

    /// <summary>
    /// Enumerates pairs: from one list, each element with every later element; from two lists,
    /// every element of the first with every element of the second.
    /// </summary>
    public class PairwiseCollection<T> : IEnumerable<Pair<T, T>>
    {
        private readonly IList<T> first;
        private readonly IList<T> second;

        public PairwiseCollection(IList<T> items)
        {
            first = items;
        }

        public PairwiseCollection(IList<T> items, IList<T> others)
        {
            first = items;
            second = others;
        }

        public IEnumerator<Pair<T, T>> GetEnumerator()
        {
            for (int i = 0; i < first.Count; i++)
            {
                if (second == null)
                {
                    for (int j = i + 1; j < first.Count; j++)
                    {
                        yield return new Pair<T, T>(first[i], first[j]);
                    }
                }
                else
                {
                    foreach (T other in second)
                    {
                        yield return new Pair<T, T>(first[i], other);
                    }
                }
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}

using System;
using System.IO;
using System.Linq;
using Data;

namespace TestData
{
    /// <summary>
    /// Writes the peak walk-to-transit skims, Peak_WTrn.DAT: 3000 zones, 18 cores. All 18 cores
    /// of 3000 rows would be 1.3 GB, so only the rows of zones 1-45, 155-170 and 2945-3000 are
    /// written (about 50 MB): the cells the tests read and the zones of the sample households;
    /// other rows read 0. A cell is a + b * distance for its core, 0 on the diagonal, where the
    /// distance is half a mile a step on a grid 60 zones wide; the cells the tests fix override it.
    /// </summary>
    public static class Skims
    {
        private const int Zones = 3000;
        private static readonly string[] Cores = { "WLKACC", "DRACC", "WLKXFER", "WLKEGR", "IWAIT", "XWAIT", "LBTIME", "EBTIME",
            "CBTIME", "RLTIME", "CRTIME", "TRNTIME", "BRDG", "FARE", "DISTTRN", "DRDIST", "UNWEITTIME", "WEITTIME" };
        private static readonly double[] A = { 4, 3, 2, 4, 5, 3, 10, 8, 6, 5, 4, 20, 1, 1.5, 0, 0, 25, 30 };
        private static readonly double[] B = { .1, .05, .1, .1, .05, .1, 2.5, 1.8, 1.5, 1.2, 1, 2, .02, .05, 1.1, 1.2, 2.5, 3 };

        // Rows that MatrixDataReferenceTest reads, from zone 1: core, row, cells.
        private static readonly Tuple<int, int, double[]>[] Fixed =
        {
            Tuple.Create(3, 2, new[] { 1.6, 0, 1.4, 1.61, 0.6, 2.66, 0.4, 1, 2.18, 1.44, 2.31, 3.57 }),
            Tuple.Create(4, 11, new[] { 5.4545, 5.4545, 11.1667, 2.4, 11.1667, 5.4545, 4.4776, 5.4545, 7.0588, 5.4545, 0 }),
            Tuple.Create(6, 6, new[] { .4637, .4637, 1.3558, 2.7455, 2.3288, 0.0, .5081, .5081, .8658, .4637, 1.8683, .9877, 1.8683 }),
        };

        public static void Write(string folder)
        {
            using (MatrixWriter writer = new MatrixWriter(Path.Combine(folder, "Peak_WTrn.DAT"), Zones, Cores.Length, Cores))
            {
                if (!writer.IsValid)
                    throw new IOException(writer.ErrorMsg);
                foreach (int i in Enumerable.Range(1, 45).Concat(Enumerable.Range(155, 16)).Concat(Enumerable.Range(2945, 56)))
                    for (int c = 0; c < Cores.Length; c++)
                    {
                        double[] row = new double[Zones];
                        for (int j = 1; j <= Zones; j++)
                            if (i != j)
                                row[j - 1] = A[c] + B[c] * .5 * (Math.Abs((i - 1) % 60 - (j - 1) % 60) + Math.Abs((i - 1) / 60 - (j - 1) / 60));
                        foreach (Tuple<int, int, double[]> f in Fixed.Where(f => f.Item1 == c && f.Item2 == i))
                            f.Item3.CopyTo(row, 0);
                        writer[Cores[c], i] = row;
                    }
            }
        }
    }
}

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Data;

namespace TestData
{
    /// <summary>
    /// The sample region's land use, zones.dbf (one row a zone, 1-3000), and its highway skims,
    /// Peak_Hwy.DAT and OffPeak_Hwy.DAT (cores TIME in minutes, DIST in miles, TOLL in dollars).
    /// Activity (employment, enrolment) lies in the zones whose skim rows are written: 1-99, 155-170
    /// and 2945-3000, which hold every household; other rows read 0. Distance is half a mile a
    /// step on the grid of Peak_WTrn.DAT, a quarter mile within a zone.
    /// </summary>
    public static class Zones
    {
        private const int Count = 3000;

        public static IEnumerable<int> Active
        {
            get { return Enumerable.Range(1, 99).Concat(Enumerable.Range(155, 16)).Concat(Enumerable.Range(2945, 56)); }
        }

        public static void Write(string folder, Dictionary<int, int> households)
        {
            var random = new Random(2012);
            var active = new HashSet<int>(Active);
            Population.WriteDbf(Path.Combine(folder, "zones.dbf"),
                "ZONE:N4 HH:N4 TOTEMP:N5 RETEMP:N5 SVCEMP:N5 ENRK12:N5 ENRUNI:N5 AREATYPE:N1 PARKCOST:N4",
                Enumerable.Range(1, Count).Select(z =>
                {
                    int retail = active.Contains(z) ? random.Next(400) : 0, service = active.Contains(z) ? random.Next(900) : 0;
                    int school = active.Contains(z) && z % 4 == 0 ? 300 + random.Next(900) : 0;
                    int university = z == 40 || z == 160 || z == 2950 ? 8000 : 0;
                    int type = retail + service > 900 ? 1 : retail + service > 400 ? 2 : 3;
                    int hh;
                    households.TryGetValue(z, out hh);
                    return new[] { z, hh, retail + service + (active.Contains(z) ? random.Next(600) : 0), retail, service, school, university, type, type == 1 ? 300 : 0 };
                }));
            WriteHighway(Path.Combine(folder, "Peak_Hwy.DAT"), 3, 2.2);
            WriteHighway(Path.Combine(folder, "OffPeak_Hwy.DAT"), 2, 1.6);
        }

        /// <summary>Time is fixed + perMile x distance; a trip of more than 10 miles pays a toll of $1.</summary>
        private static void WriteHighway(string path, double fixedMinutes, double perMile)
        {
            using (var writer = new MatrixWriter(path, Count, 3, new[] { "TIME", "DIST", "TOLL" }))
            {
                if (!writer.IsValid)
                    throw new IOException(writer.ErrorMsg);
                foreach (int i in Active)
                {
                    double[] distance = new double[Count];
                    for (int j = 1; j <= Count; j++)
                        distance[j - 1] = i == j ? .25 : .5 * (Math.Abs((i - 1) % 60 - (j - 1) % 60) + Math.Abs((i - 1) / 60 - (j - 1) / 60));
                    writer["TIME", i] = distance.Select(d => fixedMinutes + perMile * d).ToArray();
                    writer["DIST", i] = distance;
                    writer["TOLL", i] = distance.Select(d => d > 10 ? 1.0 : 0).ToArray();
                }
            }
        }
    }
}

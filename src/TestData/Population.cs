using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using SocialExplorer.IO.FastDBF;

namespace TestData
{
    /// <summary>
    /// The sample region's population: households.dbf and persons.dbf (by HHZON, then HHID),
    /// households_2010.dbf (the same households and five that left, in zones 10-14; by HHID) and
    /// DBFReadTestFile.dbf (autos a household; by householdId descending). The households and
    /// persons that tests name are fixed below; the others are drawn from a fixed seed.
    /// Person types: 1 full-time worker, 2 part-time worker, 3 university student, 4 non-working
    /// adult, 5 senior, 6 driving-age child (16-17), 7 school child (6-15), 8 preschool child.
    /// </summary>
    public static class Population
    {
        private class Person
        {
            public int Id, Age, Gender, Type;
        }

        private class Household
        {
            public int Id, Zone, Income;
            public List<Person> Persons = new List<Person>();
        }

        /// <summary>"zone hhid" then "personId,age,gender,type" a person; id 0: next free id.</summary>
        private static readonly string[] fixedHouseholds =
        {
            "22 1256425 1256425,47,1,1 3761252,22,1,3", "22 1256426 1256426,42,1,1",
            "26 219927 2340633,26,2,3 219927,38,1,4", "26 219928 219928,58,1,4 2340634,55,2,4",
            "26 219929 2340635,44,2,2 219929,46,1,4", "26 219931 2340637,24,2,3 219931,27,1,1",
            "26 1256486 1256486,39,2,1", "32 1256512 1256512,24,1,1", "32 1256555 1256555,46,2,1",
            "40 1256595 1256595,28,1,1", "40 1256596 1256596,47,1,1 0,52,2,2", "42 1256793 1256793,31,2,1",
            "60 8005525 8005525,35,2,1", "3000 837989 837989,46,2,1 0,21,1,3", "3000 2051039 2051039,49,1,1"
        };

        /// <summary>Zone, households, persons (0: drawn) of the zones whose counts tests fix.</summary>
        private static readonly int[] fixedZones =
        {
            22, 2, 3, 26, 90, 126, 32, 60, 75, 35, 18, 0, 158, 268, 0, 166, 31, 0,
            2949, 1385, 0, 2950, 202, 0, 2951, 630, 0, 3000, 417, 0
        };

        private const string HouseholdColumns = "HHZON:C4 HHID:C8 HHINC5S:C1 HHINCDUMMY:N1 HFTW:N2 HPTW:N2 HSTUD:N2 HSEN:C2 "
            + "HCHILD1:N2 HCHILD2:N2 HCHILD3:C1 HNWA:C1 HHSIZE:C2 NUMWORKERS:N2 NKIDS:N2 HH1PERSON:N1 ADULT1KIDS:N1";

        /// <summary>Writes the files; returns the number of households in each zone that has any.</summary>
        public static Dictionary<int, int> Write(string folder)
        {
            var random = new Random(2010);
            var households = Fixed().ToList();
            households.ForEach(h => h.Income = Income(random, h));
            var total = new SortedDictionary<int, int>();
            var persons = new Dictionary<int, int>();
            for (int i = 0; i < fixedZones.Length; i += 3)
            {
                total[fixedZones[i]] = fixedZones[i + 1];
                persons[fixedZones[i]] = fixedZones[i + 2];
            }
            foreach (var h in households.Where(h => !total.ContainsKey(h.Zone)))
            {
                total[h.Zone] = total.TryGetValue(h.Zone, out int n) ? n + 1 : 1;
            }
            // The other households live in zones 36-99, so that zones sort alike as text and numbers.
            while (total.Values.Sum() < 5806)
            {
                int zone = 36 + random.Next(64);
                total[zone] = total.TryGetValue(zone, out int n) ? n + 1 : 1;
            }
            // Drawn households are numbered in zone order so that zone 2949 starts at 818282.
            int nextId = 818282 - total.Where(z => z.Key < 2949).Sum(z => z.Value - households.Count(h => h.Zone == z.Key));
            int nextPerson = 4000000;
            foreach (var zone in total)
            {
                var fixedHere = households.Where(h => h.Zone == zone.Key).ToList();
                int n = zone.Value - fixedHere.Count;
                int extra = persons.TryGetValue(zone.Key, out int p) && p > 0 ? p - fixedHere.Sum(h => h.Persons.Count) - n : -1;
                var sizes = Enumerable.Range(0, n).Select(i => extra < 0 ? Size(random) : 1).ToArray();
                for (; extra > 0; extra--)
                {
                    sizes[random.Next(n)]++;
                }
                foreach (int size in sizes)
                {
                    var h = Draw(random, zone.Key, size, nextId++);
                    h.Persons.Skip(1).ToList().ForEach(q => q.Id = nextPerson++);
                    households.Add(h);
                }
            }
            households = households.OrderBy(h => h.Zone).ThenBy(h => h.Id).ToList();
            foreach (var q in households.SelectMany(h => h.Persons).Where(q => q.Id == 0))
            {
                q.Id = nextPerson++;
            }

            WriteDbf(Path.Combine(folder, "households.dbf"), HouseholdColumns, households.Select(HouseholdRow));
            WriteDbf(Path.Combine(folder, "persons.dbf"),
                "PERSONID:N8 HHID:N8 HHSIZE:N2 HHZON:N4 HCHILD1:N2 HCHILD2:N2 HCHILD3:N2 HSTUD:N2 HFTW:N2 HPTW:N2 HNWA:N2 HSEN:N2 GENDER:N1 AGE:N3 PTYPE:N1",
                households.SelectMany(h => h.Persons.Select(q =>
                {
                    int[] c = Counts(h);
                    return new[] { q.Id, h.Id, h.Persons.Count, h.Zone, c[8], c[7], c[6], c[3], c[1], c[2], c[4], c[5], q.Gender, q.Age, q.Type };
                })));
            // The 2010 file also holds five households that have left since; sorted by HHZON they come first.
            var left = new[] { 946983, 7, 947010, 3, 1265663, 1, 1265496, 3, 1265495, 5 };
            var households2010 = households.Concat(Enumerable.Range(0, 5).Select(i => Draw(random, 10 + i, left[2 * i + 1], left[2 * i])));
            WriteDbf(Path.Combine(folder, "households_2010.dbf"), HouseholdColumns, households2010.OrderBy(h => h.Id).Select(HouseholdRow));
            WriteDbf(Path.Combine(folder, "DBFReadTestFile.dbf"), "householdId:N8 chosenValue:N1",
                households.OrderByDescending(h => h.Id).Select(h => new[] { h.Id, Autos(h) }));
            return households.GroupBy(h => h.Zone).ToDictionary(g => g.Key, g => g.Count());
        }

        private static IEnumerable<Household> Fixed()
        {
            foreach (string line in fixedHouseholds)
            {
                string[] parts = line.Split(' ');
                var h = new Household { Zone = int.Parse(parts[0]), Id = int.Parse(parts[1]) };
                foreach (string person in parts.Skip(2))
                {
                    int[] v = person.Split(',').Select(int.Parse).ToArray();
                    h.Persons.Add(new Person { Id = v[0], Age = v[1], Gender = v[2], Type = v[3] });
                }
                yield return h;
            }
        }

        /// <summary>Household size: 35 % one person, 32 % two, 14 % three, 12 % four, 7 % five to seven.</summary>
        private static int Size(Random random)
        {
            double u = random.NextDouble();
            return 1 + new[] { .35, .67, .81, .93, .97, .99 }.Count(c => u > c);
        }

        /// <summary>
        /// A household of the given size: a head aged 22-85, a partner in 60 % of the households of two
        /// or more, the others children (0-24) of the head.
        /// </summary>
        private static Household Draw(Random random, int zone, int size, int id)
        {
            var h = new Household { Zone = zone, Id = id };
            int head = 22 + random.Next(45) + random.Next(20);
            h.Persons.Add(Draw(random, head, random.Next(2) + 1));
            h.Persons[0].Id = id;
            for (int i = 1; i < size; i++)
            {
                h.Persons.Add(i == 1 && random.NextDouble() < 0.6
                    ? Draw(random, Math.Max(18, head - 4 + random.Next(9)), 3 - h.Persons[0].Gender)
                    : Draw(random, random.Next(Math.Min(25, head - 17)), random.Next(2) + 1));
            }
            h.Income = Income(random, h);
            return h;
        }

        /// <summary>Income class 1-5: one a full-time worker, one for two part-time workers, plus 0-3 drawn.</summary>
        private static int Income(Random random, Household h)
        {
            int[] c = Counts(h);
            return Math.Max(1, Math.Min(5, c[1] + (c[2] + 1) / 2 + random.Next(4)));
        }

        /// <summary>A person of the given age whose type follows the age: adults work, study or stay home.</summary>
        private static Person Draw(Random random, int age, int gender)
        {
            double u = random.NextDouble();
            int type = age < 6 ? 8 : age < 16 ? 7 : age < 18 ? 6
                : age >= 65 ? (u < 0.15 ? 2 : 5)
                : age < 25 && u < 0.5 || age < 35 && u > 0.9 ? 3
                : u < 0.65 ? 1 : u < 0.8 ? 2 : 4;
            return new Person { Age = age, Gender = gender, Type = type };
        }

        /// <summary>Persons of the household by type (index 1-8).</summary>
        private static int[] Counts(Household h)
        {
            var c = new int[9];
            h.Persons.ForEach(q => c[q.Type]++);
            return c;
        }

        private static int[] HouseholdRow(Household h)
        {
            int[] c = Counts(h);
            int size = h.Persons.Count, kids = c[6] + c[7] + c[8];
            return new[]
            {
                h.Zone, h.Id, h.Income, h.Income == 1 ? 1 : 0, c[1], c[2], c[3], c[5], c[8], c[7], c[6], c[4], size,
                c[1] + c[2], kids, size == 1 ? 1 : 0, size - kids == 1 && kids > 0 ? 1 : 0
            };
        }

        /// <summary>Autos: one for income classes 1-2, two for 3-4, three for 5, no more than its drivers (aged 16+); none for a poor household without workers.</summary>
        private static int Autos(Household h)
        {
            int[] c = Counts(h);
            int drivers = h.Persons.Count(q => q.Age >= 16);
            return Math.Min(drivers, h.Income == 1 && c[1] + c[2] == 0 ? 0 : (h.Income + 1) / 2);
        }

        /// <summary>Writes rows of whole numbers under columns given as "NAME:C4" (type C or N, width).</summary>
        internal static void WriteDbf(string path, string columns, IEnumerable<int[]> rows)
        {
            var file = new DbfFile();
            file.Open(path, FileMode.Create);
            foreach (string c in columns.Split(' '))
            {
                var type = c[c.Length - 2] == 'C' ? DbfColumn.DbfColumnType.Character : DbfColumn.DbfColumnType.Number;
                file.Header.AddColumn(new DbfColumn(c.Substring(0, c.Length - 3), type, c[c.Length - 1] - '0', 0));
            }
            var record = new DbfRecord(file.Header);
            foreach (int[] row in rows)
            {
                for (int i = 0; i < row.Length; i++)
                {
                    record[i] = row[i].ToString();
                }
                file.Write(record, true);
            }
            file.Close();
        }
    }
}

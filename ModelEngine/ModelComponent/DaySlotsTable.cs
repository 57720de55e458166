using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ModelFramework;

namespace ModelComponent
{
    /// <summary>
    /// The persons' days (PersonTourDaySlots) as a table: PERSONID and the three bit maps USED,
    /// ARRIVE and DEPART; a file name is relative to the component's BasePath.
    /// </summary>
    public static class DaySlotsTable
    {
        private static readonly string[] Columns = { "PERSONID", "USED", "ARRIVE", "DEPART" };

        /// <summary>Adds the days of the file to days; no file name adds none.</summary>
        public static void Read(ModelComponent component, string file, Dictionary<long, PersonTourDaySlots> days)
        {
            if (file == null)
            {
                return;
            }
            var input = new DbfDataReference(new Dictionary<string, object>
            {
                { "name", "Days" }, { "filename", Path.Combine(component.BasePath ?? "", file) }, { "columns", Columns }
            });
            foreach (IList row in input)
            {
                days[Convert.ToInt64(row[0])] = new PersonTourDaySlots(Convert.ToUInt64(row[1]), Convert.ToUInt64(row[2]), Convert.ToUInt64(row[3]));
            }
        }

        /// <summary>The person's day, a new empty one when the person has none yet.</summary>
        public static PersonTourDaySlots Day(Dictionary<long, PersonTourDaySlots> days, long person)
        {
            PersonTourDaySlots day;
            if (!days.TryGetValue(person, out day))
            {
                days[person] = day = new PersonTourDaySlots();
            }
            return day;
        }

        /// <summary>Writes the days by PERSONID; no file name writes nothing.</summary>
        public static void Write(ModelComponent component, string file, Dictionary<long, PersonTourDaySlots> days)
        {
            if (file == null)
            {
                return;
            }
            var output = new MemoryDataReference<object>("Days", Columns);
            output.AllData = days.OrderBy(p => p.Key).Select(p =>
            {
                ulong used, arrive, depart;
                p.Value.ExportBitwiseEncodedValues(out used, out arrive, out depart);
                return (IList)new object[] { p.Key, used, arrive, depart };
            }).ToList();
            component.DBPersist.Save(output, Path.Combine(component.BasePath ?? "", file));
        }
    }
}

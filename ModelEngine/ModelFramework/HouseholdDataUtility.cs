using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace ModelFramework
{
    /// <summary>
    /// Finds a zone's households and their persons in household and person references that are
    /// both sorted by zone. Zones must be asked for in ascending order.
    /// </summary>
    public class HouseholdDataUtility : IDisposable
    {
        private readonly DbfDataChunker households;
        private readonly DbfDataChunker persons;
        private readonly int hhIdColumn;
        private readonly int personHhIdColumn;
        private List<IList> zonePersons = new List<IList>();

        public HouseholdDataUtility(DbfDataReference householdData, DbfDataReference personData,
            int hhIdColumn, int personHhIdColumn, int hhZoneColumn, int personZoneColumn)
        {
            households = new DbfDataChunker(householdData, hhZoneColumn);
            persons = new DbfDataChunker(personData, personZoneColumn);
            this.hhIdColumn = hhIdColumn;
            this.personHhIdColumn = personHhIdColumn;
        }

        /// <summary>The household's row in the zone, or null when the zone has no such household.</summary>
        public IList GetHouseholdData(int zone, int hhid)
        {
            List<IList> zoneHouseholds = households.GetMatchingChunk(zone);
            zonePersons = persons.GetMatchingChunk(zone);
            return zoneHouseholds.FirstOrDefault(h => Convert.ToInt32(h[hhIdColumn]) == hhid);
        }

        /// <summary>The household's persons among those of the zone last asked for.</summary>
        public List<IList> GetPersonsForHousehold(int hhid)
        {
            return zonePersons.Where(p => Convert.ToInt32(p[personHhIdColumn]) == hhid).ToList();
        }

        public void Dispose()
        {
            households.Dispose();
            persons.Dispose();
        }
    }
}

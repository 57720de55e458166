/*
 * Checks HouseholdDataUtility, which is built from the Households and Persons DBF references that
 * a test script loads. The utility looks up a household by zone and household id and returns that
 * household's persons. Each step calls GetHouseholdData for a zone and id, then
 * GetPersonsForHousehold for the same id. It then asserts whether a record exists, how many
 * persons it has and what their ages are. The household id often carries over from one zone to the
 * next, so the same id is checked both inside and outside its zone.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using ModelComponent;
using ModelFramework;
using ModelFramework.Extensions;
using NUnit.Framework;

namespace Tests.ModelFramework
{
    [TestFixture]
    public class HouseholdDataUtilityTest : ScriptTest
    {
        #region Fields (1) 

        /// <summary>
        /// Offset of the age column in person rows; it is set partway through the test, so
        /// CheckAgeIsInList only gives valid results once that assignment has run.
        /// </summary>
        int col_persons_age;

        #endregion Fields 

        #region Methods (2) 

        // Public Methods (1) 
        [Test]
        // The test data I was originally using was from iteration 3 of the PreProcessor run prior to the data refactor.
        // These results are wrong but shouldn't effect 
        // the underlying goal of the test, which is to make sure that the HouseholdDataUtility returns
        // the same values as ModelComponent.GetHouseholds().  These values are based on the
        // S:\[modelname]RT\PreProcessor_SD_11\Input\hh_1700_(and)_Pers.dbf datasets from iteration 3 pre-iteration
        public void GetsCorrectHHSetForZone()
        {
            // The as-cast yields null if the script builds some other component type, and the
            // DataReferences lookups below would then throw NullReferenceException.
            ModelComponentForTests script = GenerateFromScript("HouseholdDataUtilityTest.py") as ModelComponentForTests;
            DbfDataReference dbfreference_hh = script.DataReferences["Households"] as DbfDataReference;
            DbfDataReference dbfreference_pers = script.DataReferences["Persons"] as DbfDataReference;
            // The four offsets are, in order, the id columns and then the zone columns of the
            // household and person files; the zone column name is spelled differently in each
            // file.
            HouseholdDataUtility hdu = new HouseholdDataUtility(dbfreference_hh, dbfreference_pers,
                dbfreference_hh.GetDataOffset("hhid"),
                dbfreference_pers.GetDataOffset("hhid"),
                dbfreference_hh.GetDataOffset("HHZON"),
                dbfreference_pers.GetDataOffset("hhzon")
            );
            col_persons_age = dbfreference_pers.GetDataOffset("age");

            // small test 1
            int zone = 1;
            int hhid = 1256425;
            IList hh = hdu.GetHouseholdData(zone, hhid);
            Assert.IsNull(hh); // zone 1 has no hhs
            // large test 1
            zone = 22;
            // The same id 1256425 that gave null for zone 1 is found here, so a lookup depends on
            // the zone as well as the id.
            hh = hdu.GetHouseholdData(zone, hhid);
            Assert.IsNotNull(hh);
            List<IList> persons = hdu.GetPersonsForHousehold(hhid);
            Assert.AreEqual(2, persons.Count);
            CheckAgeIsInList(persons, new int[] { 47, 22 });
            hhid = 1256426;
            hh = hdu.GetHouseholdData(zone, hhid);
            Assert.IsNotNull(hh);
            persons = hdu.GetPersonsForHousehold(hhid);
            Assert.AreEqual(1, persons.Count);
            CheckAgeIsInList(persons, new int[] { 42 });
            // small test 2
            zone = 23;
            // hhid is still 1256426, which was found in zone 22; null here shows an id is only
            // matched within its own zone.
            hh = hdu.GetHouseholdData(zone, hhid);
            Assert.IsNull(hh); // hh doesn't hit criteria
            // The same id gave one person under zone 22, so zero here shows the person lookup
            // follows the result of the preceding GetHouseholdData call rather than the id alone.
            persons = hdu.GetPersonsForHousehold(hhid);
            Assert.AreEqual(0, persons.Count); // no hh
            // large test 2
            zone = 26;
            hhid = 219927;
            hh = hdu.GetHouseholdData(zone, hhid);
            Assert.IsNotNull(hh);
            persons = hdu.GetPersonsForHousehold(hhid);
            Assert.AreEqual(2, persons.Count);
            CheckAgeIsInList(persons, new int[] { 38, 26 });
            hhid = 1256486;
            hh = hdu.GetHouseholdData(zone, hhid);
            Assert.IsNotNull(hh);
            persons = hdu.GetPersonsForHousehold(hhid);
            Assert.AreEqual(1, persons.Count);
            CheckAgeIsInList(persons, new int[] { 39 });
            hhid = 1256512;
            hh = hdu.GetHouseholdData(zone, hhid);
            Assert.IsNull(hh);
            persons = hdu.GetPersonsForHousehold(hhid);
            Assert.AreEqual(0, persons.Count);
            // small test 3
            zone = 32;
            // hhid is still 1256512, which gave null in zone 26 but is expected to be found here
            // in zone 32.
            hh = hdu.GetHouseholdData(zone, hhid);
            Assert.IsNotNull(hh);
            persons = hdu.GetPersonsForHousehold(hhid);
            Assert.AreEqual(1, persons.Count);
            CheckAgeIsInList(persons, new int[] { 24 });
            hhid = 1256555;
            hh = hdu.GetHouseholdData(zone, hhid);
            Assert.IsNotNull(hh);
            persons = hdu.GetPersonsForHousehold(hhid);
            Assert.AreEqual(1, persons.Count);
            CheckAgeIsInList(persons, new int[] { 46 });
            // large test 3
            zone = 40;
            // 1256555 carries over from zone 32 and must not match in zone 40.
            hh = hdu.GetHouseholdData(zone, hhid);
            Assert.IsNull(hh);
            persons = hdu.GetPersonsForHousehold(hhid);
            Assert.AreEqual(0, persons.Count);
            hhid = 1256500;
            hh = hdu.GetHouseholdData(zone, hhid);
            Assert.IsNull(hh);
            persons = hdu.GetPersonsForHousehold(hhid);
            Assert.AreEqual(0, persons.Count);
            hhid = 1256595;
            hh = hdu.GetHouseholdData(zone, hhid);
            Assert.IsNotNull(hh);
            persons = hdu.GetPersonsForHousehold(hhid);
            Assert.AreEqual(1, persons.Count);
            CheckAgeIsInList(persons, new int[] { 28 });
            hhid = 1256596;
            hh = hdu.GetHouseholdData(zone, hhid);
            Assert.IsNotNull(hh);
            persons = hdu.GetPersonsForHousehold(hhid);
            Assert.AreEqual(2, persons.Count);
            CheckAgeIsInList(persons, new int[] { 47, 52 });
            // large test 4
            zone = 42;
            hhid = 1256793;
            hh = hdu.GetHouseholdData(zone, hhid);
            Assert.IsNotNull(hh);
            persons = hdu.GetPersonsForHousehold(hhid);
            Assert.AreEqual(1, persons.Count);
            CheckAgeIsInList(persons, new int[] { 31 });
            hhid = 220014;
            hh = hdu.GetHouseholdData(zone, hhid);
            Assert.IsNull(hh); // hhid out of zone
            persons = hdu.GetPersonsForHousehold(hhid);
            Assert.AreEqual(0, persons.Count);
            // small test 4
            zone = script.NZONES;
            hhid = 2039225;
            hh = hdu.GetHouseholdData(zone, hhid);
            Assert.IsNull(hh);
            persons = hdu.GetPersonsForHousehold(hhid);
            Assert.AreEqual(0, persons.Count);
            hhid = 837989;
            hh = hdu.GetHouseholdData(zone, hhid);
            Assert.IsNotNull(hh);
            persons = hdu.GetPersonsForHousehold(hhid);
            Assert.AreEqual(2, persons.Count);
            CheckAgeIsInList(persons, new int[] { 46, 21 });
            hhid = 2051039;
            hh = hdu.GetHouseholdData(zone, hhid);
            Assert.IsNotNull(hh);
            persons = hdu.GetPersonsForHousehold(hhid);
            Assert.AreEqual(1, persons.Count);
            CheckAgeIsInList(persons, new int[] { 49 });
            // nonexistent zone
            zone = 5000;
            hhid = 0;
            hh = hdu.GetHouseholdData(zone, hhid);
            Assert.IsNull(hh);
            persons = hdu.GetPersonsForHousehold(hhid);
            Assert.AreEqual(0, persons.Count);
        }

        /// <summary>
        /// Asserts that every person's age appears in the expected array, but not that each
        /// expected age is used: ages 47 and 47 would pass against { 47, 22 }. The count assertion
        /// made before each call is what catches a missing or extra person.
        /// </summary>
        private void CheckAgeIsInList(List<IList> persons, int[] ages)
        {
            int age;
            foreach (IList plist in persons)
            {
                age = Convert.ToInt32(plist[col_persons_age]);
                Assert.Contains(age, ages);
            }
    }

    #endregion Methods 
}
}

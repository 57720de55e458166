# What the pass models read: each person with the household's autos, the usual workplace and
# school zones (0 for none) and the parking cost at the workplace; data/PrePassPersons.dbf.
from datarefs import ref, dbf, output
import postaa

COLUMNS = postaa.PERSON + postaa.PERSONTERMS + ["HHSIZE", "HHINC5S", "HHINCDUMMY", "NUMWORKERS", "AUTOS"]

# The joined person references, which the pass models and the daily pattern pre-processor list too.
PERSONS = [
    dbf("Persons", "../data/PersonsWithAutos.dbf", COLUMNS),
    dbf("Workplaces", "../data/OutputPersonsWorkplaceLocationTest.Dbf", ["PERSONID", "WORKZONE"], optional=True),
    dbf("Schools", "../data/SchoolLocationAssignment.Dbf", ["PERSONID", "SCHOOLZONE"], optional=True),
    dbf("Zones", "../data/zones.dbf", ["ZONE", "PARKCOST"], key="ZONE", on="WORKZONE", optional=True),
    ref("computed", "Terms", expressions=[("WORKPARK", "PARKCOST")]),
]

config = {
    "type": "DataAssemblyComponent",
    "key": "PERSONID",
    "dataReferences": PERSONS + [
        output("PrePass", "../data/PrePassPersons.dbf", COLUMNS + ["WORKZONE", "SCHOOLZONE", "WORKPARK"]),
    ],
}

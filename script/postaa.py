# Shared by the post vehicle availability assemblies: joins a household autos table into the
# persons (every person) and the households (one row a household, from its head, whose PERSONID
# is the HHID) of the sample region.
from datarefs import ref, dbf, output

HOUSEHOLD = ["HHID", "HHZON", "HHSIZE", "HHINC5S", "HHINCDUMMY", "NUMWORKERS", "NKIDS", "HCHILD1", "HCHILD2", "HCHILD3"]
PERSON = ["PERSONID", "HHID", "HHZON", "AGE", "GENDER", "PTYPE"]

def config(autos, autosColumn, persons, households):
    """autos: the reference holding each household's autos in autosColumn; the two output files."""
    return {
        "type": "DataAssemblyComponent",
        "key": "HHID",
        "dataReferences": [
            dbf("Persons", "../data/persons.dbf", PERSON),
            dbf("Households", "../data/households.dbf", HOUSEHOLD[:1] + HOUSEHOLD[2:]),
            autos,
            ref("computed", "PostAA", expressions=[("AUTOS", autosColumn), ("HEAD", "PERSONID == HHID")]),
            output("PersonsOut", persons, PERSON + ["HHSIZE", "HHINC5S", "NUMWORKERS", "AUTOS"]),
        ] + ([output("HouseholdsOut", households, HOUSEHOLD + ["AUTOS"], where="HEAD")] if households else []),
    }

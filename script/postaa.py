# Shared by the post vehicle availability assemblies: joins a household autos table into the
# persons (every person) and the households (one row a household, from its head, whose PERSONID
# is the HHID) of the sample region.
from datarefs import ref, dbf, output

HOUSEHOLD = ["HHID", "HHZON", "HHSIZE", "HHINC5S", "HHINCDUMMY", "NUMWORKERS", "NKIDS", "HCHILD1", "HCHILD2", "HCHILD3"]
PERSON = ["PERSONID", "HHID", "HHZON", "AGE", "GENDER", "PTYPE"]

PERSONTERMS = ["MALE", "WORKER", "STUDENT"]

def config(autos, autosColumn, persons, households, children=None):
    """autos: the reference holding each household's autos in autosColumn; the output files (the
    children, persons of school age, only when given)."""
    return {
        "type": "DataAssemblyComponent",
        "key": "HHID",
        "dataReferences": [
            dbf("Persons", "../data/persons.dbf", PERSON),
            dbf("Households", "../data/households.dbf", HOUSEHOLD[:1] + HOUSEHOLD[2:]),
            autos,
            ref("computed", "PostAA", expressions=[
                ("AUTOS", autosColumn), ("HEAD", "PERSONID == HHID"), ("MALE", "GENDER == 1"),
                ("WORKER", "PTYPE == FullTimeWorker or PTYPE == PartTimeWorker"),
                ("STUDENT", "PTYPE == UniversityStudent or PTYPE == DrivingAgeChild or PTYPE == PreDrivingAgeChild"),
                ("CHILD", "PTYPE == DrivingAgeChild or PTYPE == PreDrivingAgeChild")]),
            output("PersonsOut", persons, PERSON + PERSONTERMS + ["HHSIZE", "HHINC5S", "HHINCDUMMY", "NUMWORKERS", "AUTOS"]),
        ] + ([output("HouseholdsOut", households, HOUSEHOLD + ["AUTOS"], where="HEAD")] if households else [])
          + ([output("ChildrenOut", children, PERSON + PERSONTERMS + ["HHSIZE", "HHINC5S", "HHINCDUMMY", "NUMWORKERS", "AUTOS"], where="CHILD")] if children else []),
    }

# School escort: who takes each school child to school and back (an adult leaving or coming home
# then, an adult on an escort tour, or no one); data/SchoolEscort.dbf (TOURID, PERSONID, HHID,
# OUTESCORT, OUTTYPE, INESCORT, INTYPE), the days to data/SlotsAfterEscort.dbf.
from datarefs import dbf, output
import DailyActivityPatternModel as dap

config = {
    "type": "SchoolEscortModel",
    "where": "ISSCHOOL",
    "slotsInput": "../data/SlotsAfterMandatory.dbf",
    "slotsOutput": "../data/SlotsAfterEscort.dbf",
    "coefficients": {"ALONE": -1.5, "AGE": 0.2, "RIDESHARE": 0.5, "ESCORT": -0.5, "FEMALE": 0.4, "NONWORKER": 0.6},
    "dataReferences": [
        dbf("SchoolTours", "../data/MandatoryToursTOD.dbf", ["TOURID", "PERSONID", "HHID", "AGE", "ISSCHOOL", "ARRIVE", "DEPART"]),
        dbf("Adults", "../data/PersonPatterns.dbf", ["PERSONID", "HHID", "PTYPE", "MALE", "WORKER", "DAP"], join=False),
        output("Escort", "../data/SchoolEscort.dbf", ["TOURID", "PERSONID", "HHID", "OUTESCORT", "OUTTYPE", "INESCORT", "INTYPE"]),
    ],
}

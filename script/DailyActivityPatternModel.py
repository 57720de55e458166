# Daily activity patterns with all submodels: each person's pattern (DAP: 1 mandatory, 2
# non-mandatory, 3 at home) by person type, and for a mandatory pattern the mandatory tours
# (MANDTOURS: 1-2 work, 1-2 school, 1-2 university, work and school, work and university).
# data/PersonPatterns.dbf, one row a person; data/MandatoryTours.dbf, one row a mandatory tour
# (TOURID = PERSONID x 100 + 10 + TOURNUM; DEST 0 but the school zone for school tours).
from datarefs import ref, dbf, output
import DailyActivityPatternModelPreProcessor as pre

WORK, UNIVERSITY, SCHOOL = 1, 2, 3

def tours(value, purposes, constant, unavailable):
    return {"value": value, "tours": purposes, "constant": constant, "coefficients": dict((u, -999) for u in unavailable)}

TOURCOLUMNS = ["TOURID", "PERSONID", "HHID", "TOURNUM", "TOURPURP", "DEST", "HHZON", "PTYPE", "AGE", "MALE", "WORKER", "STUDENT",
               "HHSIZE", "HHINC5S", "HHINCDUMMY", "NUMWORKERS", "AUTOS", "TRNPASS", "WORKZONE", "SCHOOLZONE"]

config = {
    "type": "ChoiceComponent",
    "key": "PERSONID",
    "tourKind": 1,
    "choices": [
        {"name": "DAP", "alternatives": [
            {"value": 1, "coefficients": {"FTW": 2.3, "PTW": 1.3, "UNI": 1.4, "DCH": 2.5, "PCH": 2.8, "NOMAND": -999}},
            {"value": 2, "constant": 0.9, "coefficients": {"AUTOS": 0.1, "SENIOR": -0.3}},
            {"value": 3}]},
        {"name": "MANDTOURS", "when": "DAP", "whenValue": 1, "alternatives": [
            tours(1, [WORK], 0, ["NOWORK"]), tours(2, [WORK, WORK], -3.0, ["NOWORK"]),
            tours(3, [SCHOOL], 0, ["NOSCHOOL"]), tours(4, [SCHOOL, SCHOOL], -4.0, ["NOSCHOOL"]),
            tours(5, [UNIVERSITY], 0, ["NOUNI"]), tours(6, [UNIVERSITY, UNIVERSITY], -2.5, ["NOUNI"]),
            tours(7, [WORK, SCHOOL], -3.0, ["NODCH"]), tours(8, [WORK, UNIVERSITY], -2.5, ["NOUNI"])]},
    ],
    "dataReferences": [
        dbf("Persons", "../data/DAPPersons.dbf", pre.COLUMNS),
        ref("computed", "PersonTypes", expressions=[
            ("FTW", "PTYPE == FullTimeWorker"), ("PTW", "PTYPE == PartTimeWorker"), ("UNI", "PTYPE == UniversityStudent"),
            ("DCH", "PTYPE == DrivingAgeChild"), ("PCH", "PTYPE == PreDrivingAgeChild"), ("SENIOR", "PTYPE == Retired"),
            ("NOMAND", "PTYPE == NonWorkingAdult or PTYPE == Retired or PTYPE == PreschoolChild"),
            ("NOWORK", "not WORKER"), ("NOSCHOOL", "not (DCH or PCH)"), ("NOUNI", "not UNI"), ("NODCH", "not DCH"),
            ("DEST", "SCHOOLZONE")]),
        output("Patterns", "../data/PersonPatterns.dbf", pre.COLUMNS + ["DAP", "MANDTOURS"]),
        output("MandatoryTours", "../data/MandatoryTours.dbf", TOURCOLUMNS, expanded=True),
    ],
}

# Individual non-mandatory tours: each person's pattern of up to three meal, shopping, personal
# business, social/recreation and escort tours (INMPATTERN, a TourGenerationEnum name), none for
# persons at home; data/INMPatterns.dbf, one row a person, and data/INMTours.dbf, one row a tour
# (TOURID = PERSONID x 100 + 30 + TOURNUM), no destination or times yet.
from itertools import combinations_with_replacement
from datarefs import ref, dbf, output
import IndividualNonMandatoryPreProcessor as pre

# Each tour of a purpose adds its constant and coefficients; more tours need free time.
PURPOSES = [
    ("Meal", -3.6, {"WORKER": -0.3}),
    ("Shopping", -2.7, {"NONWORKER": 0.6, "HHJOINT": -0.4}),
    ("PB", -2.9, {"NONWORKER": 0.5, "AUTOS": 0.1}),
    ("SocRec", -2.9, {"CHILD": 0.4, "HHJOINT": -0.3}),
    ("Escort", -3.2, {"HASKIDS": 1.2, "NONWORKER": 0.3}),
]
SINGLE = {"PB": "PersonalBusinessTour"}

def pattern(combination):
    if not combination:
        return {"value": "NoTours"}
    names = [p[0] for p in combination]
    value = SINGLE.get(names[0], names[0] + "Tour") if len(names) == 1 else "".join(names)
    coefficients = {"ATHOME": -999, "FREESLOTS": 0.04 * len(names), "MANDATORY": -0.8 * len(names)}
    for name, constant, terms in combination:
        for k, v in terms.items():
            coefficients[k] = coefficients.get(k, 0) + v
    return {"value": value, "constant": sum(p[1] for p in combination) - 0.5 * (len(names) - 1), "coefficients": coefficients}

PATTERNS = [pattern(c) for n in range(4) for c in combinations_with_replacement(PURPOSES, n)]

TOURCOLUMNS = ["TOURID", "PERSONID", "HHID", "TOURNUM", "TOURPURP", "DEST", "HHZON", "PTYPE", "AGE", "MALE", "WORKER", "STUDENT",
               "HHSIZE", "HHINC5S", "HHINCDUMMY", "NUMWORKERS", "AUTOS", "TRNPASS", "ARRIVE", "DEPART", "START", "END"]

config = {
    "type": "TourGeneration",
    "key": "PERSONID",
    "tourKind": 3,
    "choices": [{"name": "INMPATTERN", "alternatives": PATTERNS}],
    "dataReferences": [
        dbf("Persons", "../data/INMPersons.dbf", pre.COLUMNS),
        dbf("Households", "../data/HouseholdsWithAutos.dbf", ["HHID", "NKIDS"], key="HHID"),
        ref("computed", "Terms", expressions=[
            ("ATHOME", "DAP == 3"), ("MANDATORY", "DAP == 1"), ("NONWORKER", "not WORKER"),
            ("CHILD", "PTYPE >= DrivingAgeChild"), ("HASKIDS", "NKIDS > 0 and PTYPE <= Retired"),
            ("DEST", "0"), ("ARRIVE", "-1"), ("DEPART", "-1"), ("START", "0"), ("END", "0")]),
        output("Patterns", "../data/INMPatterns.dbf", ["PERSONID", "HHID", "INMPATTERN"]),
        output("Tours", "../data/INMTours.dbf", TOURCOLUMNS, expanded=True),
    ],
}

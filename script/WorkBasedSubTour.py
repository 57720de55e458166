# Work-based sub-tours: each work tour's sub-tours (none, one or two: meal, business, personal
# business, shopping) by the time at work and the mode to work (SUBTOURS, a TourGenerationEnum
# name); data/WorkBasedTours.dbf, one row a sub-tour (TOURID = PARENTID x 100 + 40 + TOURNUM).
from datarefs import ref, dbf, output
import WorkBasedSubTourPreProcessor as pre

def pattern(value, constant, coefficients={}):
    return {"value": value, "constant": constant, "coefficients": coefficients}

TOURCOLUMNS = ["TOURID", "PARENTID", "PERSONID", "HHID", "TOURNUM", "TOURPURP", "DEST", "WORKZONE", "HHZON", "PTYPE", "AGE",
               "MALE", "WORKER", "STUDENT", "HHSIZE", "HHINC5S", "HHINCDUMMY", "NUMWORKERS", "AUTOS", "TRNPASS",
               "PARENTARR", "PARENTDEP", "PARENTMODE", "ARRIVE", "DEPART", "START", "END"]

config = {
    "type": "TourGeneration",
    "key": "PARENTID",
    "tourKind": 4,
    "choices": [{"name": "SUBTOURS", "alternatives": [
        pattern("NoTours", 0),
        pattern("MealTour", -3.0, {"ATWORK": 0.15}),
        pattern("WorkTour", -3.5, {"ATWORK": 0.1, "HHINC5S": 0.1}),
        pattern("PersonalBusinessTour", -4.0, {"ATWORK": 0.1, "DROVE": 0.5}),
        pattern("ShoppingTour", -4.5, {"ATWORK": 0.1, "DROVE": 0.5}),
        pattern("WorkMeal", -7.0, {"ATWORK": 0.25}),
        pattern("WorkWork", -7.5, {"ATWORK": 0.2}),
    ]}],
    "dataReferences": [
        dbf("WorkTours", "../data/WorkToursForSubTours.dbf", pre.COLUMNS),
        ref("computed", "Terms", expressions=[
            ("ATWORK", "PARENTDEP - PARENTARR"), ("DROVE", "PARENTMODE == 1"),
            ("DEST", "0"), ("ARRIVE", "-1"), ("DEPART", "-1"), ("START", "0"), ("END", "0")]),
        output("SubTours", "../data/WorkBasedTours.dbf", TOURCOLUMNS, expanded=True),
    ],
}

# Fully joint tours: each household's joint tour (JOINT: none or its purpose), the party's
# composition (COMPOS: 1 adults, 2 children, 3 mixed) and who takes part (PARTY, PART1-PART6); none
# where no two active members share free time, and no composition whose members share none;
# data/JointTours.dbf, one row a joint tour (TOURID = HHID x 100 + 20 + TOURNUM), no destination or
# times yet.
from datarefs import ref, dbf, output
import FullyJointTourPreProcessor as pre

SHOPPING, MEAL, PERSONALBUSINESS, SOCIALRECREATION = 5, 6, 7, 8

def purpose(value, constant):
    return {"value": value, "tours": [value], "constant": constant, "coefficients": {"NOPAIR": -999, "HHOVLP": 0.06, "AUTOS": 0.1}}

PARTY = ["PARTY"] + ["PART%d" % p for p in range(1, 7)]
TOURCOLUMNS = ["TOURID", "HHID", "TOURNUM", "TOURPURP", "COMPOS", "DEST", "HHZON", "HHSIZE", "HHINC5S", "HHINCDUMMY",
               "NUMWORKERS", "AUTOS", "ARRIVE", "DEPART", "START", "END"] + PARTY

config = {
    "type": "FullyJointTour",
    "key": "HHID",
    "tourKind": 2,
    "choices": [
        {"name": "JOINT", "alternatives": [
            {"value": 0}, purpose(SHOPPING, -3.0), purpose(MEAL, -3.6), purpose(PERSONALBUSINESS, -3.8), purpose(SOCIALRECREATION, -3.2)]},
        {"name": "COMPOS", "when": "JOINT", "alternatives": [
            {"value": 1, "coefficients": {"NOADULTS": -999, "ADULTOVLP": 0.03}},
            {"value": 2, "constant": -1.5, "coefficients": {"NOCHILDREN": -999, "CHILDOVLP": 0.03}},
            {"value": 3, "constant": 0.5, "coefficients": {"NOMIXED": -999, "MIXOVLP": 0.03}}]},
    ],
    "participation": {"constant": 0.8, "coefficients": {"WORKER": -0.6}},
    "dataReferences": [
        dbf("Households", "../data/JointTourHouseholds.dbf", pre.COLUMNS),
        dbf("Persons", "../data/PersonPatterns.dbf", ["PERSONID", "HHID", "PTYPE", "DAP", "WORKER"], join=False),
        ref("computed", "Terms", expressions=[
            ("NOPAIR", "ADULTS + CHILDREN < 2 or HHOVLP == 0"), ("NOADULTS", "ADULTS < 2 or ADULTOVLP == 0"),
            ("NOCHILDREN", "CHILDREN < 2 or CHILDOVLP == 0"), ("NOMIXED", "ADULTS < 1 or CHILDREN < 1 or MIXOVLP == 0"),
            ("DEST", "0"), ("ARRIVE", "-1"), ("DEPART", "-1"), ("START", "0"), ("END", "0")]),
        output("JointChoices", "../data/JointTourChoices.dbf", ["HHID", "JOINT", "COMPOS"]),
        output("JointTours", "../data/JointTours.dbf", TOURCOLUMNS, expanded=True),
    ],
}

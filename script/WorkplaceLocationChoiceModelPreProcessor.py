# Usual workplace existence: whether each worker has a usual workplace (USUALWP 1) or works at
# home or at changing places (0), by binary logit; data/Workers.dbf, one row a worker.
from datarefs import ref, dbf, output

COLUMNS = ["PERSONID", "HHID", "HHZON", "AGE", "PTYPE", "MALE", "WORKER", "STUDENT", "HHSIZE", "HHINC5S", "HHINCDUMMY", "NUMWORKERS", "AUTOS"]

config = {
    "type": "ChoiceComponent",
    "key": "PERSONID",
    "where": "WORKER",
    "choices": [{"name": "USUALWP", "alternatives": [
        {"value": 0},
        {"value": 1, "constant": 2.2, "coefficients": {"PARTTIME": -1.0, "SENIOR": -0.8, "HHINC5S": 0.1}},
    ]}],
    "dataReferences": [
        dbf("Persons", "../data/PersonsWithAutos.dbf", COLUMNS),
        ref("computed", "Terms", expressions=[("PARTTIME", "PTYPE == PartTimeWorker"), ("SENIOR", "AGE >= 65")]),
        output("Workers", "../data/Workers.dbf", COLUMNS + ["USUALWP"]),
    ],
}

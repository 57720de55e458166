from datarefs import dbf

config = {
    "type": "ModelComponentForTests",
    "NZONES": 3000,
    "dataReferences": [
        dbf("Households", "../data/households.dbf", ["HHID", "HHZON"]),
        dbf("Persons", "../data/persons.dbf", ["PERSONID", "HHID", "HHZON", "AGE"]),
    ],
}

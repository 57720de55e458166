from datarefs import dbf

# Households by zone. The column specs customise how the columns would be written: all as text.
config = {
    "type": "DummyComponent",
    "dataReferences": [
        dbf("HouseholdsTest", "../data/households_2010.dbf",
            ["HHZON", "HHID", "HHINC5S", "HSEN", "HCHILD3", "HHSIZE", "HNWA"],
            sort=[["HHZON", True]],
            columnSpecs=[["hhzon", "Character", 4, 0], ["hhid", "Character", 8, 0],
                         ["hhinc5s", "Character", 1, 0], ["hsen", "Character", 2, 0],
                         ["hchild3", "Character", 1, 0], ["hnwa", "Character", 1, 0],
                         ["hhsize", "Character", 2, 0]]),
    ],
}

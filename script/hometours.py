# Every home-based tour: the mandatory, fully joint and individual non-mandatory tours, read one
# file after the other (a column that a file lacks, such as a joint tour's PERSONID, reads 0).
from datarefs import ref

FILES = ["../data/MandatoryToursTOD.dbf", "../data/JointTours.dbf", "../data/INMTours.dbf"]
COLUMNS = ["TOURID", "PERSONID", "HHID", "TOURNUM", "TOURPURP", "DEST", "HHZON", "PTYPE", "AGE", "MALE", "WORKER", "STUDENT",
           "HHSIZE", "HHINC5S", "HHINCDUMMY", "NUMWORKERS", "AUTOS", "TRNPASS", "ARRIVE", "DEPART", "START", "END", "PARTY"]

def tours(name="Tours", files=FILES, columns=COLUMNS):
    return ref("dbffile", name, filenames=files, columns=columns)

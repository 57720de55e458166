# Tour mode choice of every home-based tour (mandatory, fully joint, individual non-mandatory),
# with its stops; data/HomeBasedTourModes.dbf: the tours' columns and MODE.
import modechoice as mc
import hometours
import stopgeneration as sg
from datarefs import dbf, output

config = mc.config("TourModeChoiceLogit", key="TOURID", references=[
    hometours.tours(),
    dbf("Stops", "../data/TourStops.dbf", ["TOURID"] + sg.COUNTS),
    output("Modes", "../data/HomeBasedTourModes.dbf", hometours.COLUMNS + ["MODE"]),
])

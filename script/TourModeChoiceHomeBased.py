# Tour mode choice of every home-based tour (mandatory, fully joint, individual non-mandatory),
# with its stops; an individual escort tour (no PARTY) takes the escorted person along, a party of
# two, as its logsum does; data/HomeBasedTourModes.dbf: the tours' columns and MODE.
import modechoice as mc
import hometours
import stopgeneration as sg
from datarefs import ref, dbf, output

config = mc.config("TourModeChoiceLogit", key="TOURID", references=[
    hometours.tours(),
    ref("computed", "Party", expressions=[("PARTY", "2 if TOURPURP == Escort else PARTY")]),
    dbf("Stops", "../data/TourStops.dbf", ["TOURID"] + sg.COUNTS),
    output("Modes", "../data/HomeBasedTourModes.dbf", hometours.COLUMNS + ["MODE"]),
])

# Tour mode choice of the work-based sub-tours, from the workplace (TourModeChoiceLogsumWorkBased),
# with their stops; data/WorkBasedTourModes.dbf: the sub-tours' columns and MODE.
import modechoice as mc
import stopgeneration as sg
import WorkBasedSubTour as wbs
from datarefs import dbf, output

config = mc.config("TourModeChoiceLogsumWorkBased", key="TOURID", constants={mc.WALK: 1.0, mc.SR: -0.5}, references=[
    dbf("Tours", "../data/WorkBasedTours.dbf", wbs.TOURCOLUMNS),
    dbf("Stops", "../data/WorkBasedTourStops.dbf", ["TOURID"] + sg.COUNTS),
    output("Modes", "../data/WorkBasedTourModes.dbf", wbs.TOURCOLUMNS + ["MODE"]),
])

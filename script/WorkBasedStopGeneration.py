# Stop generation on the work-based sub-tours: up to two shopping, meal or personal business stops;
# data/WorkBasedTourStops.dbf and data/WorkBasedStops.dbf.
import stopgeneration as sg
import WorkBasedSubTour as wbs
from datarefs import dbf

config = sg.config(dbf("Tours", "../data/WorkBasedTours.dbf", wbs.TOURCOLUMNS), "TOURID", wbs.TOURCOLUMNS, 2,
                   [sg.SHOPPING, sg.MEAL, sg.PERSONALBUSINESS], {sg.SHOPPING: -3.5, sg.MEAL: -3.5, sg.PERSONALBUSINESS: -3.5},
                   "../data/WorkBasedTourStops.dbf", "../data/WorkBasedStops.dbf", "WORKZONE")

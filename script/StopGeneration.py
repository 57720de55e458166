# Stop generation on the home-based tours: up to three stops on each half tour;
# data/TourStops.dbf (TOURID, PERSONID, HHID, OSTOPS1-9, RSTOPS1-9) and data/Stops.dbf, one row a stop.
import stopgeneration as sg
import hometours

config = sg.config(hometours.tours(), "TOURID", hometours.COLUMNS, 3,
                   [sg.ESCORT, sg.SHOPPING, sg.MEAL, sg.PERSONALBUSINESS, sg.SOCIALRECREATION],
                   {sg.ESCORT: -3.5, sg.SHOPPING: -2.6, sg.MEAL: -3.6, sg.PERSONALBUSINESS: -3.0, sg.SOCIALRECREATION: -3.4},
                   "../data/TourStops.dbf", "../data/Stops.dbf")

# Work tour mode choice logsums (TourModeChoiceLogit): commuters drive alone more.
import modechoice as mc

config = mc.config("TourModeChoiceLogit", constants={mc.SR: -0.5})

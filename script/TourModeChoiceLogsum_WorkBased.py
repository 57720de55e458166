# Work-based sub-tour mode choice logsums (TourModeChoiceLogsumWorkBased), from the workplace.
import modechoice as mc

config = mc.config("TourModeChoiceLogsumWorkBased", constants={mc.WALK: 1.0, mc.SR: -0.5})

# School and university tour mode choice logsums (SchoolLocationTourModeChoiceLogsum): students
# walk and take transit more, and a child rides along.
import modechoice as mc

config = mc.config("SchoolLocationTourModeChoiceLogsum", constants={mc.SR: 1.0, mc.WALK: 0.5, mc.TRANSIT: 0.5})

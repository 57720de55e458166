#!/usr/bin/env bash
# Builds the program and the tests, makes the sample region in data/, and runs the test
# assembly under Mono with bin/ as working directory. Exits non-zero when a test fails.
set -euo pipefail
cd "$(dirname "$0")"

dotnet build src/Tests.csproj -nologo -v q
dotnet build src/TestData/TestData.csproj -nologo -v q
mkdir -p data
(cd bin && MONO_IOMAP=all mono TestData.exe ../data)

# The model steps, in run order (SimpleIntegration.FullModelRun's), through the program's start: each line is a
# script and, for a component that uses a mode choice logsum, the logsum script. A step whose
# component does not return 0 stops the test command.
STEPS=(
    'VehicleAvailabilityModel.py'
    'VehicleAvailabilityModelPostProcessor.py'
    'SchoolLocationConstrChoice.py'
    'WorkplaceLocationChoiceModelPreProcessor.py'
    'UsualWorkplaceLocationChoiceModel.py UsualWorkplaceLocationTourModeChoiceLogsumModel.py'
    'PassModels.py'
    'DailyActivityPatternModelPreProcessor.py'
    'DailyActivityPatternModel.py'
    'TourDestinationChoiceUniversity.py TourModeChoiceLogsum_SchoolLocation.py'
    'TourDestinationChoiceWork.py TourModeChoiceLogsum_Work.py'
    'MandatoryTourTimeOfDayChoiceModelPreProcessor.py'
    'TourTimeOfDayDAPFirstTours.py'
    'TourTimeOfDayDAPSecondTours.py'
    'SchoolEscortModel.py'
    'FullyJointTourPreProcessor.py'
    'FullyJointTour.py'
    'FullyJointTourDestinationChoice.py TourModeChoiceLogsum_FullyJoint.py'
    'FullyJointTourTimeOfDay.py'
    'IndividualNonMandatoryPreProcessor.py'
    'IndividualNonMandatory.py'
    'IndividualNonMandatoryTourDestinationChoice.py TourModeChoiceLogsum_IndividualNonMandatory.py'
    'IndividualNonMandatoryEscortTourDestinationChoice.py TourModeChoiceLogsum_IndividualNonMandatory_Escort.py'
    'TourTimeOfDayIndNonMandNonEscort.py'
    'TourTimeOfDayIndNonMandEscort.py'
    'StopGeneration.py'
    'TourModeChoiceHomeBased.py'
    'WorkBasedSubTourPreProcessor.py'
    'WorkBasedSubTour.py'
    'WorkBasedTourDestinationChoice.py TourModeChoiceLogsum_WorkBased.py'
    'WorkBasedTourTimeOfDay.py'
    'WorkBasedStopGeneration.py'
    'WorkBasedTourModeChoice.py'
    'StopDestination.py'
    'StopTimeOfDay.py'
    'TripModeChoice.py'
)
for step in "${STEPS[@]}"; do
    echo "Model step: $step"
    args=()
    for script in $step; do args+=("../script/$script"); done
    (cd bin && MONO_IOMAP=all mono ModelEngine.exe "${args[@]}")
done

runner="$(find "${NUGET_PACKAGES:-$HOME/.nuget/packages}/nunit.consolerunner/3.16.3" -name nunit3-console.exe | head -1)"
cd bin
# In process: under Mono the separate test agent now and then loses its remoting connection on exit.
MONO_IOMAP=all mono "$runner" Tests.dll --inprocess --noheader "$@"

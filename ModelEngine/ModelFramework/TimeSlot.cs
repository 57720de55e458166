namespace ModelFramework
{
    /// <summary>
    /// The 48 half hours of the model day, counted from 03:00: Slot0 is 03:00-03:30, Slot42
    /// midnight, Slot47 02:30-03:00.
    /// </summary>
    public enum TimeSlot
    {
        Slot0, Slot1, Slot2, Slot3, Slot4, Slot5, Slot6, Slot7, Slot8, Slot9, Slot10, Slot11,
        Slot12, Slot13, Slot14, Slot15, Slot16, Slot17, Slot18, Slot19, Slot20, Slot21, Slot22, Slot23,
        Slot24, Slot25, Slot26, Slot27, Slot28, Slot29, Slot30, Slot31, Slot32, Slot33, Slot34, Slot35,
        Slot36, Slot37, Slot38, Slot39, Slot40, Slot41, Slot42, Slot43, Slot44, Slot45, Slot46, Slot47
    }
}

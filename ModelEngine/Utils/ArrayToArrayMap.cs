namespace Utils
{
    /// <summary>
    /// Where a run of values is copied: from SourceOffset in one array to DestinationOffset in
    /// another, Length values.
    /// </summary>
    public class ArrayToArrayMap
    {
        public readonly int SourceOffset;
        public readonly int DestinationOffset;
        public readonly int Length;

        public ArrayToArrayMap(int sourceOffset, int destinationOffset, int length)
        {
            SourceOffset = sourceOffset;
            DestinationOffset = destinationOffset;
            Length = length;
        }
    }
}

/*
 * Groups three search tallies: total, processed and found. As a struct, it is copied on every
 * assignment.
 */
namespace FindInvalidObjectsViews
{
    internal struct SearchCounters
    {
        public int Total;
        public int Processed;
        public int Found;
    }
}

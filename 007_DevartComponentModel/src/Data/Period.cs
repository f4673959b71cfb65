using System;

namespace Devart.ComponentModel.Data
{
    /// <summary>
    /// A span of time a user can pick, with the name it is shown under.
    /// </summary>
    public class Period
    {
        private readonly string name;

        public Period(string name, DateTime start, DateTime end)
        {
            this.name = name;
            Start = start;
            End = end;
        }

        public DateTime Start { get; }

        public DateTime End { get; }

        public string GetName() => name ?? string.Format("{0:d} - {1:d}", Start, End);

        public override string ToString() => GetName();
    }
}

using System;

namespace Calvalin.CoinKeeper.Data
{
    /// <summary>
    /// A span of whole days. The flags say whether the given start and end days belong to it;
    /// the properties give the first day in it, the first day after it and the last day in it.
    /// </summary>
    public class DateInterval
    {
        public DateInterval(DateTime start, bool includeStart, DateTime end, bool includeEnd)
        {
            StartDateInclude = includeStart ? start.Date : start.Date.AddDays(1);
            EndDateExclude = includeEnd ? end.Date.AddDays(1) : end.Date;
        }

        public DateTime StartDateInclude { get; private set; }

        public DateTime EndDateExclude { get; private set; }

        public DateTime EndDateInclude
        {
            get { return EndDateExclude.AddDays(-1); }
        }

        public override string ToString()
        {
            return string.Format("[{0:yyyy-MM-dd}, {1:yyyy-MM-dd})", StartDateInclude, EndDateExclude);
        }
    }
}

/*
 * Describes a time span between two dates and compares, merges and measures spans against each
 * other. The containment and intersection checks are the building blocks: Merge and IsOverlap try
 * them in turn, and GetOverlappingDuration uses all four.
 */
namespace GraphicsUtility.App.Models
{
    /// <summary>
    /// Model that encapsulates functionality for working with the date range
    /// </summary>
    public class DateRange
    {
        /// <summary>
        /// Represents the start date 
        /// </summary>
        public DateTime Start { get; }
        /// <summary>
        /// Represents the end date
        /// </summary>
        public DateTime End { get; }

        /// <summary>
        /// Initializes a new instance of the DateRange
        /// </summary>
        /// <param name="start">Start date</param>
        /// <param name="end">End date</param>
        public DateRange(DateTime start, DateTime end)
        {
            // Start and End are not checked for order, so an End before Start gives negative
            // durations.
            Start = start;
            End = end;
        }

        /// <summary>
        /// A method that checks if the given range is within the current range
        /// </summary>
        /// <param name="dateRange">Range to be checked</param>
        /// <returns>true - if the given date range is contained in the current date range</returns>
        public bool ContainsRange(DateRange dateRange)
        {
            // Bounds are inclusive, so two equal ranges contain each other.
            return Start <= dateRange.Start && End >= dateRange.End;
        }
        /// <summary>
        /// The method checks whether the current range is completely contained in the transferred one
        /// </summary>
        /// <param name="dateRange"></param>
        /// <returns>true - if the date range is completely included in the given one</returns>
        public bool IsContainedInRange(DateRange dateRange)
        {
            return Start >= dateRange.Start && End <= dateRange.End;
        }

        /// <summary>
        /// The method checks whether the date range is intersected by the given range in the range end
        /// </summary>
        /// <param name="dateRange">Range to be checked</param>
        /// <returns>true -if the range is intersecting with the end of the range. Otherwise, false</returns>
        public bool IsIntersectedByRangeInEnd(DateRange dateRange)
        {
            // Both comparisons are strict: 10:00 to 12:00 against 11:00 to 13:00 is true, but
            // against 12:00 to 13:00 it is false, since touching ends do not count.
            return End > dateRange.Start && dateRange.End > End;
        }

        /// <summary>
        /// The method checks if the range is intersected by the given range in its start
        /// </summary>
        /// <param name="dateRange">Range to be checked</param>
        /// <returns>true if the range is intersecting at its start. Otherwise, false</returns>
        public bool IsIntersectedByRangeInStart(DateRange dateRange)
        {
            // Mirror of the end check: the other range must start before Start and end after it,
            // so touching ranges again give false.
            return Start < dateRange.End && dateRange.Start < Start;
        }

        /// <summary>
        /// The method makes a merge (union) with the given range
        /// </summary>
        /// <param name="dateRange2">The range that the current range is combined</param>
        /// <returns>A new range that is equal to the union</returns>
        public DateRange Merge(DateRange dateRange2)
        {
            // This range contains the argument range
            if (ContainsRange(dateRange2)) return new DateRange(Start, End);
            // This range is contained into
            if (IsContainedInRange(dateRange2)) return new DateRange(dateRange2.Start, dateRange2.End);
            // This range intersect to the Start
            if (IsIntersectedByRangeInStart(dateRange2)) return new DateRange(dateRange2.Start, End);
            // This range intersect to the End
            if (IsIntersectedByRangeInEnd(dateRange2)) return new DateRange(Start, dateRange2.End);
            // Disjoint or touching ranges fall through here, so 10:00 to 11:00 merged with 12:00
            // to 13:00 stays 10:00 to 11:00.
            return new DateRange(Start, End);
        }

        /// <summary>
        /// The method calculates the coincidence time interval within the two ranges
        /// </summary>
        /// <param name="dateRange">The range</param>
        /// <returns>STime range, which is equal to the time range of the coincidence</returns>
        public TimeSpan GetOverlappingDuration(DateRange dateRange)
        {
            if (ContainsRange(dateRange)) return dateRange.End - dateRange.Start;
            if (IsContainedInRange(dateRange)) return End - Start;
            // For 10:00 to 12:00 against 11:00 to 13:00 the end check holds and the result is
            // 12:00 minus 11:00, one hour.
            if (IsIntersectedByRangeInEnd(dateRange)) return End - dateRange.Start;
            if (IsIntersectedByRangeInStart(dateRange)) return dateRange.End - Start;
            // If there is no intersection
            return TimeSpan.Zero;
        }

        /// <summary>
        /// Проверка дат двух диапозонов
        /// </summary>
        /// <param name="dateRange"></param>
        /// <returns>true если даты начала и конца этих диапазонов совпадают</returns>
        public bool Equal(DateRange dateRange)
        {
            // DateTime.Equals compares ticks only, so ranges with the same instants but a
            // different Kind are still equal.
            return End.Equals(dateRange.End)
                && Start.Equals(dateRange.Start);
        }
        /// <summary>
        /// The method checks whether the given date range is overlapping with the current one.
        /// </summary>
        /// <param name="dateRange2">The range</param>
        /// <returns> true - if they overlap. Otherwise, false</returns>
        public bool IsOverlap(DateRange dateRange2)
        {
            // This range contains the argument range
            if (ContainsRange(dateRange2)) return true;
            // This range is contained into
            if (IsContainedInRange(dateRange2)) return true;
            // This range intersect to the Start or the End
            if (IsIntersectedByRangeInStart(dateRange2) || IsIntersectedByRangeInEnd(dateRange2)) return true;
            // Touching ranges reach here and count as not overlapping.
            return false;
        }

        /// <summary>
        /// Gets duration of range
        /// </summary>
        /// <returns> Time duration</returns>
        public TimeSpan GetDuration()
        {
            // Negative when End precedes Start.
            return End - Start;
        }
    }
}

using System;

namespace Jalmenex.Updater
{
    /// <summary>
    /// Compares two version values to determine if an update is available.
    /// </summary>
    internal class VersionChecker
    {
        private readonly Version _baseVersion;

        /// <param name="baseVersion">The currently installed version to compare against.</param>
        /// <exception cref="ArgumentNullException">Throws if baseVersion is null.</exception>
        public VersionChecker(Version baseVersion)
        {
            // Rejecting null here keeps the left operand of the comparison below non-null, which
            // the Version less-than operator requires.
            _baseVersion = baseVersion ?? throw new ArgumentNullException(nameof(baseVersion));
        }

        /// <summary>
        /// Determines if the new version is higher than the current/base version.
        /// </summary>
        /// <param name="newVersion">
        /// The new version to compare against.
        /// If null, will always return false.
        /// </param>
        /// <returns>
        /// True if the new version is greater than the current/base version.
        /// </returns>
        public bool IsNewVersionHigher(Version newVersion)
        {
            // A null newVersion yields false, since Version.CompareTo ranks any instance above
            // null. Missing components count as lower, so base 1.2 against new 1.2.0 reports a
            // newer version.
            return _baseVersion < newVersion;
        }
    }
}

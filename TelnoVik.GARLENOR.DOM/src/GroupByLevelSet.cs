/*
 * Splits an error log into Error and Warning groups once, at construction, and serves them by
 * level through the indexer.
 */
using System.Collections.Generic;
using System.Linq;

namespace TelnoVik.GARLENOR.DOM
{
    public class GroupByLevelSet
    {
        public GroupByLevelSet(ErrorLog errorLog)
        {
            dictionary[ErrorLevel.Error] = CreateGroupByLevel(ErrorLevel.Error, errorLog);
            dictionary[ErrorLevel.Warning] = CreateGroupByLevel(ErrorLevel.Warning, errorLog);
        }

        public GroupByLevel this[ErrorLevel errorLevel]
        {
            get
            {
                // Only the two levels filled in the constructor exist, so any other level throws
                // KeyNotFoundException.
                return dictionary[errorLevel];
            }
        }

        private GroupByLevel CreateGroupByLevel(ErrorLevel errorLevel, ErrorLog errorLog)
        {
            // Distinct drops repeats according to Error's own equality, keeping the log's order.
            var errors = new List<Error>(
                errorLog
                    .FindAll(e => e.Level == errorLevel)
                    .Distinct()
            );

            return new GroupByLevel(errorLevel, errors);
        }

        private readonly Dictionary<ErrorLevel, GroupByLevel> dictionary = new Dictionary<ErrorLevel, GroupByLevel>();
    }
}

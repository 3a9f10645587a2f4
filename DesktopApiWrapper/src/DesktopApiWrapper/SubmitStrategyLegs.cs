/*
 * A list of SubmitStrategyLeg items with lookups by symbol and by index.
 */
using System.Collections.Generic;

namespace DesktopApiWrapper
{
    public class SubmitStrategyLegs : List<SubmitStrategyLeg>
    {
        #region Methods

        public SubmitStrategyLeg FindByLegSymbol(string symbol)
        {
            if (Count > 0)
            {
                // The comparison ignores case. The first leg whose symbol matches is returned, and
                // no match gives null.
                foreach (var i in this)
                    if (string.Compare(i.Symbol, symbol, true) == 0)
                        return i;
            }
            return null;
        }

        public SubmitStrategyLeg GetLegByIndex(int legIndex)
        {
            // An empty list gives null for any index. Otherwise, an index outside 0 to Count-1
            // makes the indexer throw ArgumentOutOfRangeException.
            return Count <= 0 ? null : this[legIndex];
        }

        #endregion
    }
}

/*
 * Weighted grid-graph contract: the step cost between two IntVector2 cells and each cell's
 * neighbours.
 */
using System.Collections.Generic;

public interface WeightedGraph<L>
{
    int Cost(IntVector2 a, IntVector2 b);

    IEnumerable<IntVector2> Neighbors(IntVector2 id);
}

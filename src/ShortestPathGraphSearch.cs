using System.Collections.Generic;

/// <summary>
/// A* (best-first) search over an IShortestPath problem.
/// </summary>
public class ShortestPathGraphSearch<TState, TAction>
{
    class SearchNode
    {
        public TState state;
        public SearchNode parent;
        public TAction action;
        // Cost so far (g) and cost so far plus the heuristic (f).
        public float g;
        public float f;
        public bool closed;
    }

    private IShortestPath<TState, TAction> info;

    public ShortestPathGraphSearch(IShortestPath<TState, TAction> info)
    {
        this.info = info;
    }

    /// <summary>
    /// Returns the actions that lead from fromState to a state equal to toState along the cheapest
    /// path. The list is empty when fromState already equals toState, and also when no path exists
    /// (callers walk the result without a null check).
    /// </summary>
    public List<TAction> GetShortestPath(TState fromState, TState toState)
    {
        // Every state seen so far, by state equality; a state is expanded once (closed).
        var nodes = new Dictionary<TState, SearchNode>();
        var open = new List<SearchNode>();

        var start = new SearchNode();
        start.state = fromState;
        start.g = 0;
        start.f = info.Heuristic(fromState, toState);
        nodes[fromState] = start;
        open.Add(start);

        while (open.Count > 0)
        {
            // Lowest f first; on equal f the node opened first wins, which keeps the search
            // deterministic.
            int best = 0;
            for (int i = 1; i < open.Count; i++)
            {
                if (open[i].f < open[best].f)
                {
                    best = i;
                }
            }
            SearchNode node = open[best];
            open.RemoveAt(best);

            if (node.state.Equals(toState))
            {
                return BuildPath(node);
            }
            node.closed = true;

            foreach (TAction action in info.Expand(node.state))
            {
                TState next = info.ApplyAction(node.state, action);
                float g = node.g + info.ActualCost(node.state, action);

                SearchNode known;
                if (nodes.TryGetValue(next, out known))
                {
                    // Already expanded, or already waiting with a path at least as cheap.
                    if (known.closed || known.g <= g)
                    {
                        continue;
                    }
                    // A cheaper way to a waiting state: it keeps its place in open with new values.
                    known.state = next;
                    known.parent = node;
                    known.action = action;
                    known.f = g + (known.f - known.g);
                    known.g = g;
                    continue;
                }

                var child = new SearchNode();
                child.state = next;
                child.parent = node;
                child.action = action;
                child.g = g;
                child.f = g + info.Heuristic(next, toState);
                nodes[next] = child;
                open.Add(child);
            }
        }

        return new List<TAction>();
    }

    List<TAction> BuildPath(SearchNode node)
    {
        var path = new List<TAction>();
        while (node.parent != null)
        {
            path.Add(node.action);
            node = node.parent;
        }
        path.Reverse();
        return path;
    }
}

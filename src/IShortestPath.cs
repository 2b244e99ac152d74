using System.Collections.Generic;

/// <summary>
/// A search problem for ShortestPathGraphSearch: states are joined by actions, each action has a
/// cost, and the heuristic estimates the remaining cost to a goal. For A* to find the cheapest path
/// the heuristic must never overestimate. States are compared with Equals/GetHashCode.
/// </summary>
public interface IShortestPath<TState, TAction>
{
    /// <summary>
    /// Estimated cost from fromLocation to toLocation.
    /// </summary>
    float Heuristic(TState fromLocation, TState toLocation);

    /// <summary>
    /// The actions that can be taken in the given state.
    /// </summary>
    List<TAction> Expand(TState position);

    /// <summary>
    /// Cost of taking action in fromLocation.
    /// </summary>
    float ActualCost(TState fromLocation, TAction action);

    /// <summary>
    /// The state reached by taking action in location.
    /// </summary>
    TState ApplyAction(TState location, TAction action);
}

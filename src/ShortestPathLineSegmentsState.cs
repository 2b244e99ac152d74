/*
 * Search state holding a current position and a flag per line segment saying whether it has been
 * used. Actions produce new states without changing the old one. Equality and hashing use only
 * currentState, so two states at the same position but with different used segments count as the
 * same key in sets and dictionaries.
 */
using UnityEngine;

public class ShortestPathLineSegmentsState
{
    public bool[] usedSegments;
    public int currentState;

    public ShortestPathLineSegmentsState(int currentState, bool[] usedSegments)
    {
        this.currentState = currentState;
        this.usedSegments = usedSegments;
    }

    public ShortestPathLineSegmentsState ApplyAction(int action, int newState)
    {
        // The flag array is cloned, so the new state's change does not show in this state.
        var newUsedSegments = this.usedSegments.Clone() as bool[];
        ShortestPathLineSegmentsState result = new ShortestPathLineSegmentsState(newState, newUsedSegments);
        result.usedSegments[action] = true;

        return result;
    }

    public override bool Equals(object obj)
    {
        if (obj == null)
        {
            return false;
        }

        ShortestPathLineSegmentsState g = obj as ShortestPathLineSegmentsState;

        if (g == null)
        {
            return false;
        }

        return this.currentState == g.currentState;
    }

    public bool Equals(ShortestPathLineSegmentsState p)
    {
        if ((object)p == null)
        {
            return false;
        }

        return this.currentState == p.currentState;
    }

    public override int GetHashCode()
    {
        return this.currentState;
    }
}

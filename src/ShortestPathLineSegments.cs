using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shortest path search on a line segment graph
/// </summary>
public class ShortestPathLineSegments : IShortestPath<ShortestPathLineSegmentsState, int>
{
    /// <summary>
    /// Each tuple is one undirected segment, given as two indices into positions.
    /// </summary>
    private List<Tuple<int, int>> indices;
    private Vector3[] positions; 

    public ShortestPathLineSegments(List<Tuple<int,int>> indices, Vector3[] positions) 
    {
        this.indices = indices;
        this.positions = positions;
    }

    /// <summary>
    /// Returns a path from the given line segment indices on a simple trajectory path
    /// </summary>
    /// <param name="idx">The A/B section indices</param>
    /// <param name="positions">The entire position array</param>
    /// <param name="initialSegment">The place on where to insert the first segment</param>
    /// <returns></returns>
    public static List<int> FindShortestPath(List<int> idx, Vector3[] positions, int initialSegment = 0)
    {
        var lineSegments = new List<Tuple<int, int>>();
        // idx is read in pairs and needs an even count: {4,7,7,2} gives segments (4,7) and (7,2).
        for (var i = 0; i < idx.Count; i += 2)
        {
            lineSegments.Add(new Tuple<int, int>(idx[i], idx[i+1]));
        }

        var sp = new ShortestPathLineSegments(lineSegments, positions);
        var gs = new ShortestPathGraphSearch<ShortestPathLineSegmentsState, int>(sp);


        var startSectionFlags = new bool[lineSegments.Count];
        // The initial segment starts out used, so the search never takes it as an action;
        // initialSegment must be a valid segment index.
        startSectionFlags[initialSegment] = true;

        // The initial segment is walked first, so the search goes from its end back to its start.
        var startState = new ShortestPathLineSegmentsState(lineSegments[initialSegment].Item2, startSectionFlags);
        var goalState = new ShortestPathLineSegmentsState(lineSegments[initialSegment].Item1, startSectionFlags);

        var result = gs.GetShortestPath(startState, goalState);

        // format the result back to indices
        var resultIndices = new List<int>();
        // The initial segment leads the output because it never appears among the search actions.
        resultIndices.Add(lineSegments[initialSegment].Item1);
        resultIndices.Add(lineSegments[initialSegment].Item2);

        foreach (var ls in result)
        {
            var seg = lineSegments[ls];

            Debug.Assert(resultIndices.Count != 0);

            // Each segment is oriented to continue from the last written endpoint, so every
            // segment adds two entries and shared endpoints repeat. If the last entry is 7,
            // segment (2,7) adds 7 then 2.
            if (seg.Item1 == resultIndices[resultIndices.Count - 1])
            {
                resultIndices.Add(seg.Item1);
                resultIndices.Add(seg.Item2);
            }
            else
            {
                resultIndices.Add(seg.Item2);
                resultIndices.Add(seg.Item1);
            }
        }

        return resultIndices;
    }

    /// <summary>
    /// Estimate the distance to the goal of a state
    /// </summary>
    public float Heuristic(ShortestPathLineSegmentsState fromLocation, ShortestPathLineSegmentsState toLocation)
    {
        // Straight-line distance between the two current vertices.
        return Vector3.Distance(positions[fromLocation.currentState], positions[toLocation.currentState]);
    }

    /// <summary>
    /// Find state expand options
    /// </summary>
    public List<int> Expand(ShortestPathLineSegmentsState position)
    {
        var expand = new List<int>();

        for (var i = 0; i < indices.Count; i++)
        {
            // Used segments are skipped, so each segment is traversed at most once.
            if (position.usedSegments[i])
                continue;

            // A segment can be entered from either endpoint.
            if (position.currentState == indices[i].Item1 || position.currentState == indices[i].Item2)
            {
                expand.Add(i);
            }
        }
        return expand;
    }

    /// <summary>
    /// Cost of traveling between two states
    /// </summary>
    public float ActualCost(ShortestPathLineSegmentsState fromLocation, int action)
    {
        // The cost is the segment length, the same in both directions.
        return Vector3.Distance(positions[indices[action].Item2], positions[indices[action].Item1]);
    }

    /// <summary>
    /// Apply action to a state
    /// </summary>
    public ShortestPathLineSegmentsState ApplyAction(ShortestPathLineSegmentsState location, int action)
    {
        var seg = indices[action];

        // Moves to whichever endpoint is not the current vertex.
        var nextstate = seg.Item1;
        if (nextstate == location.currentState)
            nextstate = seg.Item2;
        
        return location.ApplyAction(action, nextstate);
    }
}

/*
 * Finds a path in a directed graph stored as vertex values plus index pairs. The graph search
 * starts at one vertex index and returns the indices from start to the first vertex whose value
 * passes the match function, or null if none can be reached. Both searches record each visited
 * vertex's predecessor, use -1 for the start, and walk that chain back to build the path. BFS
 * returns a path with the fewest edges; DFS returns whichever path its stack order reaches first.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class GraphSearch
{
    public class Graph<T>
    {
        private Dictionary<int, IList<int>> edgeDictionary;

        public Graph(T[] vertices, TupleList<int, int> edges)
        {
            Edges = edges;
            Vertices = vertices;
            edgeDictionary = new Dictionary<int, IList<int>>();
            // Groups the edges' target indices by source index, keeping the edges' order within
            // each group.
            foreach (var edge in edges)
            {
                if (edgeDictionary.ContainsKey(edge.Item1))
                {
                    (edgeDictionary[edge.Item1] as List<int>).Add(edge.Item2);
                }
                else
                {
                    edgeDictionary[edge.Item1] = new List<int>() { edge.Item2 };
                }
            }
        }

        public T[] Vertices { get; set; }
        private TupleList<int, int> Edges { get; set; }

        /// <summary>
        /// Scans every edge, so it costs time in the number of edges. It returns targets in the
        /// order the edges were added, or an empty list when none start at index.
        /// </summary>
        public IList<int> FindAllEdgesFrom(int index)
        {
            List<int> result = new List<int>();
            foreach (var edge in Edges)
            {
                if (edge.Item1 == index)
                {
                    result.Add(edge.Item2);
                }
            }

            return result;
        }
    }

    public class TupleList<T1, T2> : List<Tuple<T1, T2>>
    {
        public void Add(T1 item, T2 item2)
        {
            Add(new Tuple<T1, T2>(item, item2));
        }
    }

    /// <summary>
    /// Marks a vertex visited when it is popped, so a vertex pushed more than once is expanded only
    /// once. Neighbours are pushed in edge order, so the last-listed one is explored first. A start
    /// that matches returns just [startIndex]. Indices outside Vertices throw.
    /// </summary>
    public static IList<int> DfsGraphSearch<T>(Graph<T> grph, int startIndex, System.Func<T, bool> positiveMatchFunction)
    {
        Dictionary<int, int> prevIndex = new Dictionary<int, int>();

        Stack<Tuple<int, int>> stack = new Stack<Tuple<int, int>>();
        stack.Push(new Tuple<int, int>(startIndex, -1));

        while (stack.Count > 0)
        {
            var element = stack.Pop();
            if (prevIndex.ContainsKey(element.Item1))
                continue;

            prevIndex.Add(element.Item1, element.Item2);
            if (positiveMatchFunction(grph.Vertices[element.Item1]))
            {
                Stack<int> s = new Stack<int>();
                int val = element.Item2;
                s.Push(element.Item1);
                while (val != -1)
                {
                    s.Push(val);
                    val = prevIndex[val];
                }
                // Stack.ToArray yields the top first, so the result runs from the start to the
                // match.
                return s.ToArray();
            }

            var neighbours = grph.FindAllEdgesFrom(element.Item1);
            foreach (var outEdge in neighbours)
            {
                stack.Push(new Tuple<int, int>(outEdge, element.Item1));
            }
        }

        return null;
    }

    /// <summary>
    /// Same as the DFS version but with a FIFO queue, so vertices are expanded by distance from the
    /// start. In the test graph, searching from 0 for the value 6 returns [0, 1, 4, 5, 6].
    /// </summary>
    public static IList<int> BfsGraphSearch<T>(Graph<T> grph, int startIndex, System.Func<T, bool> positiveMatchFunction)
    {
        Dictionary<int, int> prevIndex = new Dictionary<int, int>();

        var queue = new Queue<Tuple<int, int>>();
        queue.Enqueue(new Tuple<int, int>(startIndex, -1));

        while (queue.Count > 0)
        {
            var element = queue.Dequeue();
            if (prevIndex.ContainsKey(element.Item1))
                continue;

            prevIndex.Add(element.Item1, element.Item2);

            if (positiveMatchFunction(grph.Vertices[element.Item1]))
            {
                Stack<int> s = new Stack<int>();
                int val = element.Item2;
                s.Push(element.Item1);
                while (val != -1)
                {
                    s.Push(val);
                    val = prevIndex[val];
                }
                return s.ToArray();
            }

            var neigbours = grph.FindAllEdgesFrom(element.Item1);
            foreach (var outEdge in neigbours)
            {
                queue.Enqueue(new Tuple<int, int>(outEdge, element.Item1));
            }
        }

        return null;
    }


    /// <summary>
    /// Undirected in effect: every edge is listed in both directions.
    /// </summary>
    static Graph<int> CreateTestGraph()
    {
        var vertices = new int[] { 0, 1, 2, 3, 4, 5, 6, 7 };
        var edges = new TupleList<int, int>
        {
            { 0, 1 },
            { 0, 2 },
            { 0, 3 },
            { 1, 4 },
            { 4, 5 },
            { 5, 6 },
            { 3, 7 },
            { 1, 7 },
            { 1, 0 },
            { 2, 0 },
            { 3, 0 },
            { 4, 1 },
            { 5, 4 },
            { 6, 5 },
            { 7, 3 },
            { 7, 1 }
        };

        return new Graph<int>(vertices, edges);
    }

}

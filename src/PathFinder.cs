/*
 * Finds the cat's route to the board's exit fields with Dijkstra's algorithm over the board grid.
 * reInit rebuilds the graph from the BoardGenerator fields, runs setDistances from currentId,
 * picks the cheapest reachable field in bg.edges and stores the route back to it in pathForCat.
 * moveCat then sends the cat to the step next to its current field.
 */
using UnityEngine;
using System.Collections.Generic;


public class PathFinder : MonoBehaviour
{
    
    /// <summary>
    /// Maps each field id to its neighbor ids and step costs; setGraph clears and refills it.
    /// </summary>
    Dictionary<int, Dictionary<int, int>> vertices = new Dictionary<int , Dictionary<int, int>>();
    public int currentId;
    Dictionary<int, int> distances;
    Dictionary<int, int> previous;
    public BoardGenerator bg;
    public List<int> pathForCat;
    public CatManager cat;

    public void add_vertex(int name, Dictionary<int,int> edges)
    {
        vertices[name] = edges;
    }

    /// <summary>
    /// Every neighbor id must also be a vertex key, or the distance lookups throw.
    /// </summary>
    public void setDistances()
    {
        previous = new Dictionary<int, int>();
        distances = new Dictionary<int, int>();
        var nodes = new List<int>();

        foreach (var vertex in vertices)
        {
            if (vertex.Key == currentId)
            {
                distances[vertex.Key] = 0;
            }
            else
            {
                distances[vertex.Key] = int.MaxValue;
            }
            nodes.Add(vertex.Key);
        }

        while (nodes.Count != 0)
        {
            // Re-sorting every pass puts the closest unvisited node first.
            nodes.Sort((x, y) => distances[x] - distances[y]);

            var smallest = nodes[0];
            nodes.Remove(smallest);

            // Only unreachable nodes remain, so stopping here also keeps int.MaxValue from being
            // added to.
            if (distances[smallest] == int.MaxValue)
            {
                break;
            }

            foreach (var neighbor in vertices[smallest])
            {                
                var alt = distances[smallest] + neighbor.Value;
                if (alt < distances[neighbor.Key])
                {
                    distances[neighbor.Key] = alt;
                    previous[neighbor.Key] = smallest;
                }
            }
        }      
    }

    /// <summary>
    /// Builds the path from finish back toward the start, leaving out the start itself. With
    /// previous[7]=6 and previous[6]=5, finish 7 gives [7, 6].
    /// </summary>
    public List<int> shortest_path(int finish)
    {       
        var path = new List<int>();

        var current = finish;

        while (previous.ContainsKey(current))
        {
            path.Add(current);
            current = previous[current];
        }

        return path;
    }

    /// <summary>
    /// Returns -1 when no edge field is reachable, which makes the path empty.
    /// </summary>
    int findClosestEdge()
    {
        int minDistance = int.MaxValue;
        int result = -1;
       
            for (int i = 0; i < bg.edges.Count; i ++)
            {
                var dist = distances[bg.edges[i]];
                if (dist < minDistance)
                {
                    result = bg.edges[i];
                    minDistance = dist;
                }
            }
        
        return result;
    }

	// Use this for initialization
	void Start ()
	{
        reInit(currentId);
	}

    public void reInit(int idCur)
    {
        setGraph();
        currentId = idCur;

        setDistances();
        pathForCat = shortest_path(findClosestEdge());
    }

    // Update is called once per frame
	void Update ()
	{
	
	}

    public bool moveCat()
    {
        if (pathForCat.Count > 0)
        {
            // The last entry is the step adjacent to the cat.
            int id = pathForCat[pathForCat.Count - 1];
            cat.move(id);
            currentId = id;
            return true;
        }
        else
        {
            return false;
        }
    }

    void setGraph()
    {        
        vertices.Clear();

        for (int i = 0; i < bg.numberFieldsWidth; i ++)
        {
            for (int j = 0; j < bg.numberFieldsHeight; j ++)
            {
                var fieldManager = bg.boardFieldManager[i, j];
                add_vertex(fieldManager.id, fieldManager.neighbors);
            }
        }
    }
}

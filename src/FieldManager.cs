/*
 * Holds one board cell: its grid coordinates, id, taken state and neighbor ids, with the color
 * refreshed from isEmpty every frame. Clicking an empty cell the cat is not on marks it taken,
 * rebuilds the board graph, lets the PathFinder move the cat from its current id, and ends the
 * game if the cat cannot move.
 */
using System.Collections.Generic;
using UnityEngine;

public class FieldManager : MonoBehaviour
{
    public Color emptyField;
    public Color takenField;
    SpriteRenderer spr;
    public int X;
    public int Y;
    public int id;
    private PathFinder pf;
    public Dictionary<int, int> neighbors;
    public bool isEmpty = true;
    public int neighborsCount = -1;
    private BoardGenerator bg;

    void Start()
    {
        // Both objects are found by name, so the scene needs objects named PathFinder and Board.
        pf = GameObject.Find("PathFinder").GetComponent<PathFinder>();
        spr = GetComponent<SpriteRenderer>();
        bg = GameObject.Find("Board").GetComponent<BoardGenerator>();
    }

    public void addNeighbor(int id)
    {
        if (neighbors == null)
        {
            neighbors = new Dictionary<int, int>();
        }
        neighbors.Add(id, 1);
        neighborsCount = neighbors.Count;
    }

    void Update()
    {
        if (isEmpty)
        {
            spr.color = emptyField;
        }
        else
        {
            spr.color = takenField;
        }
    }

    void OnMouseDown()
    {
        if (id != pf.currentId && isEmpty)
        {
            isEmpty = false;
            bg.createGraph();
            pf.reInit(pf.currentId);
            bool isMoved = pf.moveCat();
            if (!isMoved)
            {
                // A cat that cannot move while on an outer-ring cell sets the loss flag; anywhere
                // else it sets the win flag.
                if (bg.edges.Contains(pf.currentId))
                {
                    GameState.isGameLost = true;
                }
                else
                {
                    GameState.isGameWon = true;
                }
            }
        }
    }
}

/*
 * Builds the hex-style board in Awake. It creates one field per grid cell and records each cell's
 * world position and FieldManager. It notes which ids lie on the outer ring, randomly marks some
 * cells as taken, and then links every cell to its empty neighbors. createGraph is public so the
 * graph can be rebuilt after a cell changes, and idToPosition turns a field id back into grid
 * coordinates for other scripts. Because this all happens in Awake, scripts that read
 * boardPositions or edges in Start find them filled.
 */
using System.Collections.Generic;
using UnityEngine;

public class BoardGenerator : MonoBehaviour
{
    public int numberFieldsWidth;
    public int numberFieldsHeight;
    public float deltaX;
    public float deltaY;
    public float startY;
    public float startX;
    /// <summary>
    /// Odd rows use this as their x origin instead of startX, which offsets every other row.
    /// </summary>
    public float startX2;
    public GameObject field;
    public FieldManager[,] boardFieldManager;
    public Vector2[,] boardPositions;
    public List<int> edges = new List<int>();
    public PathFinder pf;
    public int fieldsToClose = 10;
       
    void Awake()
    {
        boardPositions = new Vector2[numberFieldsWidth, numberFieldsHeight];
        boardFieldManager = new FieldManager[numberFieldsWidth, numberFieldsHeight];
        // Ids are assigned column by column, so id equals i * numberFieldsHeight + j; with a
        // height of 11, cell (2, 3) gets id 25.
        int index = 0;
        for (int i = 0; i < numberFieldsWidth; i++)
        {
            for (int j = 0; j < numberFieldsHeight; j++)
            {
                GameObject insField = Object.Instantiate(field) as GameObject;
                float xVal = startX;
                if (j % 2 != 0)
                {
                    xVal = startX2;
                }
                FieldManager fieldManager = insField.GetComponent<FieldManager>();
                fieldManager.X = i;
                fieldManager.Y = j;
                fieldManager.id = index;
                index++;

                insField.transform.position = new Vector3(xVal + deltaX * i, startY + deltaY * j, 0);
                boardPositions[i, j] = new Vector2(insField.transform.position.x, insField.transform.position.y);
                boardFieldManager[i, j] = fieldManager;

                if (isEdge(i, j))
                {
                    edges.Add(fieldManager.id);
                }
            }
        }
        // Fields must be closed before createGraph, because fieldExist leaves taken cells out of
        // every neighbor list.
        closeRandomFields(fieldsToClose);
        createGraph();
    }

    private void closeRandomFields(int numberOfFieldsToClose)
    {
        for (int i = 0; i < numberOfFieldsToClose; i++)
        {
            // Random.Range with int bounds excludes the upper bound, so every drawn id names a
            // real cell. A repeated draw closes nothing new, so fewer fields than requested may
            // end up taken, and the cat's current field is skipped.
            int idToClose = Random.Range(0, numberFieldsWidth * numberFieldsHeight);
            if (idToClose != pf.currentId)
            {
                Vector2 position = idToPosition(idToClose);
                boardFieldManager[(int)position.x, (int)position.y].isEmpty = false;
            }
        }
    }

    public void createGraph()
    {
        for (int x = 0; x < numberFieldsWidth; x++)
        {
            for (int y = 0; y < numberFieldsHeight; y++)
            {
                // Clearing first lets this method run again after a click without Dictionary.Add
                // throwing on ids that are already present.
                if (boardFieldManager[x, y].neighbors != null)
                {
                    boardFieldManager[x, y].neighbors.Clear();
                }

                if (fieldExist(x - 1, y))
                {
                    boardFieldManager[x, y].addNeighbor(boardFieldManager[x - 1, y].id);
                }
                if (fieldExist(x + 1, y))
                {
                    boardFieldManager[x, y].addNeighbor(boardFieldManager[x + 1, y].id);
                }
                // Odd rows are placed from startX2, so their upper and lower neighbors sit at x
                // and x + 1: for (2, 3) that gives (2, 4), (3, 4), (2, 2) and (3, 2), besides (1,
                // 3) and (3, 3).
                if (y % 2 != 0)
                {
                    if (fieldExist(x, y + 1))
                    {
                        boardFieldManager[x, y].addNeighbor(boardFieldManager[x, y + 1].id);
                    }
                    if (fieldExist(x + 1, y + 1))
                    {
                        boardFieldManager[x, y].addNeighbor(boardFieldManager[x + 1, y + 1].id);
                    }
                    if (fieldExist(x, y - 1))
                    {
                        boardFieldManager[x, y].addNeighbor(boardFieldManager[x, y - 1].id);
                    }
                    if (fieldExist(x + 1, y - 1))
                    {
                        boardFieldManager[x, y].addNeighbor(boardFieldManager[x + 1, y - 1].id);
                    }
                }
                else
                {
                    // Even rows pair with the column to the left instead: (2, 2) links to (2, 3),
                    // (1, 3), (2, 1) and (1, 1).
                    if (fieldExist(x, y + 1))
                    {
                        boardFieldManager[x, y].addNeighbor(boardFieldManager[x, y + 1].id);
                    }
                    if (fieldExist(x - 1, y + 1))
                    {
                        boardFieldManager[x, y].addNeighbor(boardFieldManager[x - 1, y + 1].id);
                    }
                    if (fieldExist(x, y - 1))
                    {
                        boardFieldManager[x, y].addNeighbor(boardFieldManager[x, y - 1].id);
                    }
                    if (fieldExist(x - 1, y - 1))
                    {
                        boardFieldManager[x, y].addNeighbor(boardFieldManager[x - 1, y - 1].id);
                    }
                }
            }
        }
    }

    private bool isEdge(int x, int y)
    {
        // True for any cell in the first or last column or row; these ids make up edges.
        if (x == 0 || y == 0 || x == numberFieldsWidth - 1 || y == numberFieldsHeight - 1)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    private bool fieldExist(int x, int y)
    {
        // Out-of-range coordinates are rejected before the array is indexed, and a taken cell
        // counts as absent.
        if (x >= 0 && y >= 0 && x < numberFieldsWidth && y < numberFieldsHeight && boardFieldManager[x, y].isEmpty)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    public Vector2 idToPosition(int idOfField)
    {
        // Linear search over the whole board; returns (-1, -1) when no field carries the id.
        for (int x = 0; x < numberFieldsWidth; x++)
        {
            for (int y = 0; y < numberFieldsHeight; y++)
            {
                if (boardFieldManager[x, y].id == idOfField)
                {
                    return new Vector2(x, y);
                }
            }
        }
        return new Vector2(-1, -1);
    }

    void Update()
    {

    }
}

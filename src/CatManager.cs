/*
 * Places the cat sprite on a board cell, looking up world positions from BoardGenerator by grid
 * coordinates or by field id, and hides the sprite once either game-over flag is set.
 */
using UnityEngine;

public class CatManager : MonoBehaviour
{
    public int currentX;
    public int currentY;
    public BoardGenerator bg;
    public PathFinder pf;

    void Start()
    {
        Vector3 pos = bg.boardPositions[currentX, currentY];
        transform.position = pos;
    }

    public void move(int idOfField)
    {
        Vector2 positionOfCat = bg.idToPosition(idOfField);
        Vector3 posFromBoard = bg.boardPositions[(int)positionOfCat.x, (int)positionOfCat.y];
        transform.position = posFromBoard;
    }

    void Update()
    {
        if (GameState.isGameWon || GameState.isGameLost)
        {
            GetComponent<SpriteRenderer>().enabled = false;
        }
    }
}

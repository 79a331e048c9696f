using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// Owns the 2D list of cell objects, indexed cells[x][y] with each cell centred at (x + 0.5, y +
/// 0.5) in world units.
/// </summary>
public class FlowGrid : MonoBehaviour
{
    public GameInfo game;
    [SerializeField] public GameObject cellSprite;
    public List<List<GameObject>> cells;
    public GameObject hole;
    public GameObject teeBox;

    public int gridXSize;
    public int gridYSize;
    /// <summary>
    /// Building happens in Update the frame after init is set, so the creator can fill in size and
    /// game first.
    /// </summary>
    public bool init = false;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if (init)
        {
            cells = new List<List<GameObject>>();
            // Cleared before the loops so the grid is built exactly once per request.
            init = false;
            for (int a = 0; a < gridXSize; a++)
            {
                List<GameObject> temp = new List<GameObject>();
                for(int b = 0; b < gridYSize; b++)
                {
                    GameObject theCell = Instantiate(cellSprite);
                    Vector3 position = Vector3.zero;
                    position.x = a + 0.5f;
                    position.y = b + 0.5f;
                    theCell.transform.position = position;
                    //add cell component
                    theCell.AddComponent<Cell>();
                    theCell.GetComponent<Cell>().self = theCell;
                    theCell.GetComponent<Cell>().game = game;
                    // New cells start at cost 2 with type 0, i.e. a fairway one step below the
                    // brightest shade.
                    theCell.GetComponent<Cell>().baseCost = 2;
                    theCell.GetComponent<Cell>().Rerender(theCell);
                    temp.Add(theCell);
                    // add triangle to the cell (for flow)
                    GameObject theTriangle = Instantiate(game.Triangle);
                    theTriangle.GetComponent<Renderer>().material.color = Color.clear;
                    // Arrow draws above its cell (order 0); the ball uses order 2 to stay above
                    // both.
                    theTriangle.GetComponent<Renderer>().sortingOrder = 1;
                    theTriangle.transform.position = position;
                    theCell.GetComponent<Cell>().triangle = theTriangle;
                }
                cells.Add(temp);
            }
        }
    }
    public int CellType(int x, int y)
    {
        if (cells == null)
        {
            Debug.Log("Hey what?");
        }
        // Callers pass the integer part of a position inside the grid, so 0 <= x < gridXSize and 0
        // <= y < gridYSize.
        return cells[x][y].GetComponent<Cell>().type;
    }
    public Vector2 CellFlow(int x, int y)
    {
        if (cells == null)
        {
            Debug.Log("Hey what?");
        }
        return cells[x][y].GetComponent<Cell>().flowVector;
    }
    // saving the course: it all happens within this function.
    public void Save(string filename)
    {
        // File layout: one line "X Y", then X lines of types, then X lines of costs, each line
        // holding Y space-separated values in y order.
        using StreamWriter writer = new StreamWriter(filename + ".txt");
        string line = gridXSize.ToString() + " " + gridYSize.ToString(); // Save gridsize before we get into the members of the grid
        writer.WriteLine(line);
        for(int i = 0; i < gridXSize; i++) // writes a line for the cell type for those specific cells
        {
            line = "";
            for(int j = 0; j < gridYSize; j++)
            {
                line += cells[i][j].GetComponent<Cell>().type.ToString();
                // Every value including the last is followed by a space, so Split(' ') yields a
                // trailing empty entry that the loaders never index.
                line += " "; // this is so that we can split the strings later on
            }
            writer.WriteLine(line);
        }
        for(int i = 0; i < gridXSize; i++) // writes a line for the basecost of those cells
        {
            line = "";
            for (int j = 0; j < gridYSize; j++)
            {
                line += cells[i][j].GetComponent<Cell>().baseCost.ToString();
                line += " "; // this is so that we can split the strings later on
            }
            writer.WriteLine(line);
        }
        Debug.Log("Save Successful!"); // Always important to let the dev know what happened in the game :)
        writer.Close();// Close up the stream and the writer.
    }
    // this loads a saved course (.txt), stored in filename
    public void LoadInit(string filename)
    {
        // Reads the format written by Save; sizes from the file replace the ones given by
        // GameInfo.
        cells = new List<List<GameObject>>();
        using StreamReader reader = new StreamReader(filename + ".txt");
        string[] splitLine = reader.ReadLine().Split(' ');
        gridXSize = int.Parse(splitLine[0]);
        gridYSize = int.Parse(splitLine[1]);
        for (int i = 0; i < gridXSize; i++)
        {
            List<GameObject> temp = new List<GameObject>();
            splitLine = reader.ReadLine().Split(' ');
            for (int j = 0; j < gridYSize; j++)
            {

                GameObject theCell = Instantiate(cellSprite);
                Vector3 position = Vector3.zero;
                position.x = i + 0.5f;
                position.y = j + 0.5f;
                theCell.transform.position = position;
                //add cell component
                theCell.AddComponent<Cell>();
                theCell.GetComponent<Cell>().self = theCell;
                theCell.GetComponent<Cell>().game = game;
                theCell.GetComponent<Cell>().type = int.Parse(splitLine[j]);
                // Cost is a placeholder here; real costs are read in the second pass once all
                // cells exist, then each cell is repainted.
                theCell.GetComponent<Cell>().baseCost = 2;
                theCell.GetComponent<Cell>().Rerender(theCell);
                temp.Add(theCell);
                // add triangle to the cell (for flow)
                GameObject theTriangle = Instantiate(game.Triangle);
                theTriangle.GetComponent<Renderer>().material.color = Color.clear;
                theTriangle.GetComponent<Renderer>().sortingOrder = 1;
                theTriangle.transform.position = position;
                theCell.GetComponent<Cell>().triangle = theTriangle;
                
            }
            cells.Add(temp);
        }
        for (int i = 0; i < gridXSize; i++)// get the basecosts of the individual cells
        {
            splitLine = reader.ReadLine().Split(' ');
            for (int j = 0; j < gridYSize; j++)
            {
                cells[i][j].GetComponent<Cell>().baseCost = int.Parse(splitLine[j]);
                cells[i][j].GetComponent<Cell>().Rerender(cells[i][j]);
            }
        }
        reader.Close();
    }
    /// <summary>
    /// Gives each fairway, sand or water cell a vector summing the eight neighbour directions:
    /// toward lower-cost neighbours, away from higher ones, ignoring equal ones.
    /// </summary>
    public void Flow()
    {
        int holeCount = 0;
        int teeBoxCount = 0;
        for (int i = 0; i < gridXSize; i++) // checks to make sure there is one hole and one tee
        {
            for (int j = 0; j < gridYSize; j++)
            {
                if (cells[i][j].GetComponent<Cell>().type == 2) // type 2 = hole
                {
                    holeCount++;
                    if (holeCount > 1)
                    {
                        Debug.LogError("Cannot Calculate Flow. Multiple Holes!");
                        return;
                    }
                    // Remembered so the ball can be placed at the tee and hole cells later.
                    hole = cells[i][j];
                }
                if (cells[i][j].GetComponent<Cell>().type == 3) // type 3 = teebox
                {
                    teeBoxCount++;
                    if (teeBoxCount > 1)
                    {
                        Debug.LogError("Cannot Calculate Flow. Multiple Tees!");
                        return;
                    }
                    teeBox = cells[i][j];
                }
            }
        }
        // These checks only log; the flow pass still runs below.
        if(holeCount != 1)
        {
            Debug.LogError("Cannot Calculate Flow. No Hole!");
        }
        if (teeBoxCount != 1)
        {
            Debug.LogError("Cannot Calculate Flow. No Tee!");
        }

        // Create vectors to represent top left, top, top right, right, bottom right, bottom, bottom left, and left, respectively.
        Vector2 topLeft = Vector2.up + Vector2.left;
        Vector2 right = Vector2.right;
        Vector2 bottomRight = Vector2.down + Vector2.right;
        Vector2 bottom = Vector2.down;
        Vector2 top = Vector2.up;
        Vector2 topRight = Vector2.up + Vector2.right;
        Vector2 left = Vector2.left;
        Vector2 bottomLeft = Vector2.down + Vector2.left;

        // Create a vector that for valid types to check
        List<int> validTypes = new List<int> { 0, 4, 5 };
        for (int i = 0; i < gridXSize; i++) //go through the grid
        {
            for (int j = 0; j < gridYSize; j++)
            {
                if (validTypes.Contains(cells[i][j].GetComponent<Cell>().type))
                {
                    Vector2 temp = Vector2.zero;
                    // Neighbours at i - 1 exist only when i > 0; the j checks inside guard the
                    // other edge.
                    if (i != 0) // checks to make sure it isn't writing outside the upper bounds
                    {
                        // Example: if this cell costs 5 and the one at (i-1, j-1) costs 3,
                        // bottomLeft (-1,-1) is added; if it cost 7, (1,1) would be added instead.
                        if (j != 0 && validTypes.Contains(cells[i - 1][j - 1].GetComponent<Cell>().type)) // is the cell j-1, i-1 not out of bounds and is of a valid type
                        {
                            if(cells[i - 1][j - 1].GetComponent<Cell>().baseCost < cells[i][j].GetComponent<Cell>().baseCost)
                            { temp += bottomLeft; } // add bottomLeft vector to the temporary holder vector
                            else if (cells[i - 1][j - 1].GetComponent<Cell>().baseCost > cells[i][j].GetComponent<Cell>().baseCost)
                            { temp -= bottomLeft; } // else if the cost is higher on this cost, we assume it is flowing uphill, so subtract the flow vector in that case
                        }
                        if (validTypes.Contains(cells[i - 1][j].GetComponent<Cell>().type)) // is the cell j, i-1 not out of bounds and is of a valid type
                        {
                            if (cells[i - 1][j].GetComponent<Cell>().baseCost < cells[i][j].GetComponent<Cell>().baseCost)
                            { temp += left; }  // add left vector to the temporary holder vector
                            else if (cells[i - 1][j].GetComponent<Cell>().baseCost > cells[i][j].GetComponent<Cell>().baseCost) 
                            { temp -= left; } // else if the cost is higher on this cost, we assume it is flowing uphill, so subtract the flow vector in that case
                        }
                        if (j != gridYSize - 1 && validTypes.Contains(cells[i - 1][j + 1].GetComponent<Cell>().type)) // is the cell j+1, i-1 not out of bounds and is of a valid type
                        {
                            if (cells[i - 1][j + 1].GetComponent<Cell>().baseCost < cells[i][j].GetComponent<Cell>().baseCost)
                            { temp += topLeft; }  // add topLeft vector to the temporary holder vector
                            else if (cells[i - 1][j + 1].GetComponent<Cell>().baseCost > cells[i][j].GetComponent<Cell>().baseCost) 
                            { temp -= topLeft; } // else if the cost is higher on this cost, we assume it is flowing uphill, so subtract the flow vector in that case
                        }
                    }
                    if (j != 0 && validTypes.Contains(cells[i][j - 1].GetComponent<Cell>().type)) // is the cell j-1, i not out of bounds and is of a valid type
                    {
                        if (cells[i][j - 1].GetComponent<Cell>().baseCost < cells[i][j].GetComponent<Cell>().baseCost)
                        { temp += bottom; }  // add bottom vector to the temporary holder vector
                        else if (cells[i][j - 1].GetComponent<Cell>().baseCost > cells[i][j].GetComponent<Cell>().baseCost) 
                        { temp -= bottom; } // else if the cost is higher on this cost, we assume it is flowing uphill, so subtract the flow vector in that case
                    }
                    if (j != gridYSize - 1 && validTypes.Contains(cells[i][j + 1].GetComponent<Cell>().type)) // is the cell j+1, i not out of bounds and is of a valid type
                    {
                        if (cells[i][j + 1].GetComponent<Cell>().baseCost < cells[i][j].GetComponent<Cell>().baseCost)
                        { temp += top; } // add top vector to the temporary holder vector
                        else if (cells[i][j + 1].GetComponent<Cell>().baseCost > cells[i][j].GetComponent<Cell>().baseCost) 
                        { temp -= top; } // else if the cost is higher on this cost, we assume it is flowing uphill, so subtract the flow vector in that case
                    }
                    if (i != gridXSize - 1) // checks to make sure it isn't writing outside the lower bounds
                    {
                        if (j != 0 && validTypes.Contains(cells[i + 1][j - 1].GetComponent<Cell>().type)) // is the cell j-1, i+1 not out of bounds and is of a valid type
                        {
                            if (cells[i + 1][j - 1].GetComponent<Cell>().baseCost < cells[i][j].GetComponent<Cell>().baseCost)
                            { temp += bottomRight; } // add bottomRight vector to the temporary holder vector
                            else if (cells[i + 1][j - 1].GetComponent<Cell>().baseCost > cells[i][j].GetComponent<Cell>().baseCost) 
                            { temp -= bottomRight; } // else if the cost is higher on this cost, we assume it is flowing uphill, so subtract the flow vector in that case
                        }
                        if (validTypes.Contains(cells[i + 1][j].GetComponent<Cell>().type)) // is the cell j, i+1 not out of bounds and is of a valid type
                        {
                            if (cells[i + 1][j].GetComponent<Cell>().baseCost < cells[i][j].GetComponent<Cell>().baseCost)
                            { temp += right; } // add right vector to the temporary holder vector
                            else if (cells[i + 1][j].GetComponent<Cell>().baseCost > cells[i][j].GetComponent<Cell>().baseCost) 
                            { temp -= right; } // else if the cost is higher on this cost, we assume it is flowing uphill, so subtract the flow vector in that case
                        }
                        if (j != gridYSize - 1 && validTypes.Contains(cells[i + 1][j + 1].GetComponent<Cell>().type)) // is the cell j+1, i+1 not out of bounds and is of a valid type
                        {
                            if (cells[i + 1][j + 1].GetComponent<Cell>().baseCost < cells[i][j].GetComponent<Cell>().baseCost)
                            { temp += topRight; } // add topRight vector to the temporary holder vector
                            else if (cells[i + 1][j + 1].GetComponent<Cell>().baseCost > cells[i][j].GetComponent<Cell>().baseCost) 
                            { temp -= topRight; } // else if the cost is higher on this cost, we assume it is flowing uphill, so subtract the flow vector in that case
                        }
                    }

                    // Sums are not normalised, so magnitude can reach about 3 per axis when all
                    // neighbours slope one way.
                    cells[i][j].GetComponent<Cell>().flowVector = temp; // assign the temporary vector to the flowvector for the cell
                }
            }
        }
    }
}

using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Scene controller: camera panning, grid creation, size changes, flow toggling, save and load,
/// ball spawning and the shot display.
/// </summary>
public class GameInfo : MonoBehaviour
{
    [SerializeField] public int GridXSize;
    [SerializeField] public int GridYSize;
    [SerializeField] GameObject Camera;
    [SerializeField] GameObject Ball;
    [SerializeField] GameObject GridObject;
    [SerializeField] public GameObject Triangle;

    [SerializeField] Text gridText;
    [SerializeField] Text shotText;
    [SerializeField] Text fileName;
    public bool VisualizeFlow = false;
    public int shotCount = 0;

    private GameObject theGrid;
    private bool gridMade = false;
    private bool flowMade = false;

    // Start is called before the first frame update
    void Start()
    {
        // Only X is shown because the size keys always change X and Y together.
        gridText.text = "Grid Size: " + GridXSize.ToString() ;
    }

    // Update is called once per frame
    void Update()
    {
        // camera movement
        Vector3 position = Camera.transform.position;
        if (Input.GetKey(KeyCode.UpArrow))
        {
            position.y += 0.05f;
        }
        if (Input.GetKey(KeyCode.DownArrow))
        {
            position.y -= 0.05f;
        }
        if (Input.GetKey(KeyCode.LeftArrow))
        {
            position.x -= 0.05f;
        }
        if (Input.GetKey(KeyCode.RightArrow))
        {
            position.x += 0.05f;
        }
        Camera.transform.position = position;

        //If the grid currently doesn't exist, create it. if one already exists, don't.
        if (Input.GetKeyDown("g") && !gridMade)
        {
            GameObject holder = Instantiate(GridObject);
            holder.GetComponent<FlowGrid>().gridXSize = GridXSize;
            holder.GetComponent<FlowGrid>().gridYSize = GridYSize;
            holder.GetComponent<FlowGrid>().init = true;
            holder.GetComponent<FlowGrid>().game = this;
            theGrid = holder;
            gridMade = true;
        }
        // Decease grid size by 1
        if (Input.GetKeyDown(","))
        {
            // No lower bound; sizes may reach zero or negative and then produce an empty grid.
            GridXSize--;
            GridYSize--;
            gridText.text = "Grid Size: " + GridXSize.ToString();
        }
        // increase grid size by 1
        if (Input.GetKeyDown("."))
        {
            GridXSize++;
            GridYSize++;
            gridText.text = "Grid Size: " + GridXSize.ToString();
        }
        // Toggle the display of the flow vectors
        if (Input.GetKeyDown("v"))
        {
            if (VisualizeFlow)
            {
                VisualizeFlow = false;
            }
            else
            {
                VisualizeFlow = true;
            }
        }
        // run the flow algorithm, as long as the grid isn't null
        if (Input.GetKeyDown("f"))
        {
            if (gridMade)
            {
                theGrid.GetComponent<FlowGrid>().Flow();
                flowMade = true;
            }
            else
            {
                Debug.LogWarning("Create a grid first.");
            }
        }
        // Exit the game
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Application.Quit();
        }
        // reset shot count
        if (Input.GetKeyDown("z"))
        {
            shotCount = 0;
        }
        // save course
        if (Input.GetKeyDown(KeyCode.Return) && gridMade && fileName.text != "")
        {
            theGrid.GetComponent<FlowGrid>().Save(fileName.text);
        }
        // Make a grid and load the file \\ Only use this if there are no other grids on screen
        if (Input.GetKeyDown(KeyCode.Return) && !gridMade && fileName.text != "")
        {
            GameObject theGridObject = Instantiate(GridObject);
            theGridObject.GetComponent<FlowGrid>().game = this;
            theGrid = theGridObject;
            gridMade = true;
            theGrid.GetComponent<FlowGrid>().LoadInit(fileName.text);
        }
        // create a ball with stats
        if (Input.GetKeyDown("b") && gridMade && flowMade)
        {
            GameObject theBall = Instantiate(Ball);
            theBall.transform.position = theGrid.GetComponent<FlowGrid>().teeBox.transform.position; // put ball at teebox
            theBall.GetComponent<Renderer>().sortingOrder = 2; // Particle needs to be ABOVE the grid so that it can be seen at all times
            theBall.GetComponent<Particle>().theGrid = theGrid.GetComponent<FlowGrid>(); // set the particle to recieve a reference to the grid
            theBall.GetComponent<Particle>().MaxSpeed = 10f; // set max speed
            shotCount = 0; // reset shot count
        }

        shotText.text = "Shots: " + shotCount.ToString(); // update shot text
    }
}

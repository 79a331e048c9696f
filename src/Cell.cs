/*
 * One cell of the course grid: its type (0–5) and baseCost (1–10) are edited by hovering the mouse
 * and pressing w/s/a/d, and each edit recolors it through Rerender. FlowGrid creates the cells,
 * stores flowVector on them in Flow and reads type and flowVector back for Particle. Every frame,
 * Update shows a black triangle pointing along flowVector while game.VisualizeFlow is on, and
 * hides it otherwise.
 */
using UnityEngine;

public class Cell : MonoBehaviour
{
    public GameInfo game;
    /// <summary>
    /// The cell's own GameObject, passed to Rerender when a key edit changes the cell.
    /// </summary>
    public GameObject self;
    public int baseCost = 1;
    public GameObject triangle;
    /// <summary>
    /// Selects the color branch in Rerender; edits keep it in 0..5.
    /// </summary>
    public int type;
    /// <summary>
    /// Left at zero, this keeps the triangle hidden even while flow is visualized.
    /// </summary>
    public Vector2 flowVector = Vector2.zero;
    
    // Update is called once per frame
    void Update()
    {
        if (game.VisualizeFlow)
        {
            if (flowVector != Vector2.zero)
            {
                triangle.GetComponent<Renderer>().material.color = Color.black;
                // Adding and then subtracting the position cancels out, so this sets the
                // triangle's right axis to flowVector itself.
                triangle.transform.right = (Vector2)triangle.transform.position + flowVector - (Vector2)triangle.transform.position;
                // Turning by -90 degrees about z moves the right axis off the flow, so the
                // triangle's up axis now points along flowVector.
                triangle.transform.rotation *= Quaternion.Euler(0, 0, -90);
            }
            else
            {
                // A zero flow hides the triangle instead of turning it in no direction.
                triangle.GetComponent<Renderer>().material.color = Color.clear;
            }
        }
        else
        {
            triangle.GetComponent<Renderer>().material.color = Color.clear;
        }
        

        
    }
    /// <summary>
    /// Runs every frame while the pointer is over the cell, but GetKeyDown is true only on the
    /// frame a key goes down, so each press moves a value by exactly one step.
    /// </summary>
    void OnMouseOver()
    {
        bool changed = false;
        if (Input.GetKeyDown("w"))
        {
            baseCost++;
            changed = true;
        }
        if (Input.GetKeyDown("s"))
        {
            baseCost--;
            changed = true;
        }
        if (Input.GetKeyDown("a"))
        {
            type++;
            changed = true;
        }
        if (Input.GetKeyDown("d"))
        {
            type--;
            changed = true;
        }
        // The values wrap around instead of being clamped: cost 10 plus one becomes 1 and cost 1
        // minus one becomes 10; type 5 plus one becomes 0 and type 0 minus one becomes 5.
        if (changed)
        {
            if (baseCost > 10)
            {
                baseCost = 1;
            }
            if (type > 5)
            {
                type = 0;
            }
            if (baseCost == 0)
            {
                baseCost = 10;
            }
            if (type < 0)
            {
                type = 5;
            }
            // The cell is recolored only when a key actually changed a value.
            Rerender(self);
        }
    }
    // Regardless of whether or not the type changed, update the displayed color of the cell.
    public void Rerender(GameObject theObject)
    {
        // Any branch below that leaves this untouched paints the cell black.
        Color theColor = Color.black; // base color stuff is for black
        switch (type)
        {
            case 0: // Fairway
                // The green channel gets smaller as the cost goes up from 1 to 10; a cost outside
                // that range leaves green at zero, and the cell stays black.
                switch (baseCost) 
                {
                    case 1: // full green for the least costly fairway cells
                        theColor.g = 1.0f;       
                        break;
                    case 2: // the color becomes darker on each higher cost
                        theColor.g = 0.92156863137f;
                        break;
                    case 3:
                        theColor.g = 0.84313725490f;
                        break;
                    case 4:
                        theColor.g = 0.76470588235f;
                        break;
                    case 5:
                        theColor.g = 0.68627450980f;
                        break;
                    case 6:
                        theColor.g = 0.60784313725f;
                        break;
                    case 7:
                        theColor.g = 0.52941176470f;
                        break;
                    case 8:
                        theColor.g = 0.45098039215f;
                        break;
                    case 9:
                        theColor.g = 0.37254901960f;
                        break;
                    case 10:
                        theColor.g = 0.29411764705f;
                        break;
                }
                break;
            case 1: // Rough
                // Rough, hole and tee colors do not depend on baseCost.
                theColor = Color.grey;
                break;
            case 2: // Hole
                theColor = Color.black;
                break;
            case 3: // Tee
                theColor = Color.red;
                break;
            case 4: // Sand
                theColor = Color.yellow;
                // Red and green are lowered together so the yellow darkens as the cost rises; a
                // cost outside 1..10 keeps plain yellow.
                switch (baseCost)
                {
                    case 1:
                        theColor.r = 1.0f;
                        theColor.g = 1.0f;
                        break;
                    case 2:
                        theColor.r = 0.96078431372f;
                        theColor.g = 0.96078431372f;
                        break;
                    case 3:
                        theColor.r = 0.92156862745f;
                        theColor.g = 0.92156862745f;
                        break;
                    case 4:
                        theColor.r = 0.88235294117f;
                        theColor.g = 0.88235294117f;
                        break;
                    case 5:
                        theColor.r = 0.84313725490f;
                        theColor.g = 0.84313725490f;
                        break;
                    case 6:
                        theColor.r = 0.80392156862f;
                        theColor.g = 0.80392156862f;
                        break;
                    case 7:
                        theColor.r = 0.76470588235f;
                        theColor.g = 0.76470588235f;
                        break;
                    case 8:
                        theColor.r = 0.72549019607f;
                        theColor.g = 0.72549019607f;
                        break;
                    case 9:
                        theColor.r = 0.68627450980f;
                        theColor.g = 0.68627450980f;
                        break;
                    case 10:
                        theColor.r = 0.64705882352f;
                        theColor.g = 0.64705882352f;
                        break;
                }
                break;
            case 5: // Water
                theColor = Color.blue;
                // Only the blue channel changes, falling as the cost rises; a cost outside 1..10
                // keeps plain blue.
                switch (baseCost)
                {
                    
                    case 1:
                        theColor.b = 1.0f;
                        break;
                    case 2:
                        theColor.b = 0.92156862745f;
                        break;
                    case 3:
                        theColor.b = 0.84313725490f;
                        break;
                    case 4:
                        theColor.b = 0.76470588235f;
                        break;
                    case 5:
                        theColor.b = 0.68627450980f;
                        break;
                    case 6:
                        theColor.b = 0.60784313725f;
                        break;
                    case 7:
                        theColor.b = 0.52941176470f;
                        break;
                    case 8:
                        theColor.b = 0.45098039215f;
                        break;
                    case 9:
                        theColor.b = 0.37254901960f;
                        break;
                    case 10:
                        theColor.b = 0.29411764705f;
                        break;
                }
                break;
        }
        // The color goes to the object passed in, not to this component's own GameObject; callers
        // pass the cell itself.
        theObject.GetComponent<Renderer>().material.color = theColor;
    }
}

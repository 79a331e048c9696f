using UnityEngine;

/// <summary>
/// The ball; terrain under it sets acceleration each physics step and a mouse drag launches it.
/// </summary>
public class Particle : MonoBehaviour
{
    [SerializeField] public Vector2 Velocity;
    [SerializeField] public Vector2 Acceleration;
    [SerializeField] public float Mass;
    [SerializeField] public float Damping;
    [SerializeField] public float MaxSpeed;

    public FlowGrid theGrid;
    public bool Stopped = true;
    private bool StoppedCheck = false;
    public bool Listen = false;
    Vector2 mPos1 = Vector2.zero; // keeps track of previous mouse position

    GameObject self;
    private int lastX;
    private int lastY;
    public int test;

    // Start is called before the first frame update
    void Start()
    {
        self = this.gameObject; // get the GameObject that this script is attached to
    }

    // Update is called once per frame
    void Update()
    {
        // Counts a shot on each stopped-to-moving change: StoppedCheck arms when the ball moves
        // and resets once it stops.
        if(StoppedCheck && Stopped) // counter that keeps track of how many total shots have been taken
        {
            StoppedCheck = false;
        }
        if(!Stopped && !StoppedCheck)
        {
            theGrid.game.shotCount++;
            StoppedCheck = true;
            
        }


        
    }
    // FixedUpdate for the flow and springiness of the Particle
    void FixedUpdate()
    {
        // Check if the ball is currently on the grid or is within a valid position (prevents the final putt to remove the ball)
        if (self.transform.position.x > 0.0f && self.transform.position.x < theGrid.gridXSize
            && self.transform.position.y > 0.0f && self.transform.position.y < theGrid.gridYSize)
        {

            // Truncation maps the position to its cell index, valid because the bounds check keeps
            // both coordinates positive.
            int x = (int)self.transform.position.x; // the particle's x position
            int y = (int)self.transform.position.y; // the particle's y position
            int type = theGrid.CellType(x, y); // we store the type of cell that the particle is located on.
            test = type;
            switch (type) // type switch
            {
                case 0: // fairway:: inverse and proportional to its velocity.
                    // Drag of 30% of velocity plus the slope vector scaled by half the speed, so
                    // slopes only act on a moving ball.
                    Acceleration = Velocity * -0.3f + theGrid.CellFlow(x, y) * Velocity.magnitude / 2;
                    break;
                case 1: // Rough: bounces the ball
                    // Bounce flips the axis along which the ball just crossed into the rough cell,
                    // reflecting it back.
                    if(lastX != x)
                    {
                        Velocity.x *= -1;
                    }
                    if(lastY != y)
                    {
                        Velocity.y *= -1;
                    }
                    
                    break;
                case 2: // hole: removes the ball from the game
                    Destroy(self);
                    return; // no more flow calculations for a nonexistent ball.
                case 3: // tee: slows the ball down, without any flow
                    Acceleration = Velocity * -0.3f;
                    break;
                case 4: // sand: inverse and proportional to its velocity.
                    Acceleration = Velocity * -0.9f + theGrid.CellFlow(x, y) * Velocity.magnitude / 2;
                    break;
                case 5: // water: return the ball to the previous position.
                    Vector2 temp;
                    // lastX and lastY still hold the previous cell because they are updated after
                    // this switch.
                    temp.x = lastX + .5f; // add 0.5 to both, because the same conditions are used later and we want the ball to remain in the center
                    temp.y = lastY + .5f; //  of the cell
                    self.transform.position = temp;
                    Velocity = Vector2.zero;
                    Acceleration = Vector2.zero;
                    // Water costs a penalty stroke on top of the shot that caused it.
                    theGrid.game.shotCount++;
                    Stopped = true;
                    break;
            }
            
            lastX = x;
            lastY = y; // important line: this lets us keep track of the cell that we were in previously, since we only want the velocity for
            // a flow that occurs when the particle changes cells.

        }
        else
        {
            Destroy(self);
        }
        Integrator.Integrate(this); // Integrate
        // Speeds at or below 1 unit per second snap to zero, which ends the shot and lets the ball
        // be clicked again.
        if (Velocity.magnitude > 1f) // if the ball is going too slow, then stop the ball, and accomodate for that stop.
        {
            Stopped = false;
        }
        else
        {
            Velocity = Vector2.zero;
            Stopped = true;
        }
    }
    /// <summary>
    /// Drags start only on a resting ball.
    /// </summary>
    void OnMouseEnter()
    {
        if (Stopped)
        {
            Listen = true;
        }
    }
    void OnMouseExit()
    {
        Listen = false;
    }
    // Particles use a drag-and-drop system. and require that the ball is currently stopped to use.
    void OnMouseDown()
    {
        
        if (Listen)
        {
            mPos1 = Camera.main.ScreenToWorldPoint(Input.mousePosition); // previous mouse position
            
        }
    }
    void OnMouseUp()
    {
        // Zero marks no drag in progress; a drag that starts exactly at the world origin is
        // ignored.
        if(mPos1 != Vector2.zero) // making sure it has been initialized on mousedown
        {
            // Flick is opposite to the drag, at three times its length: dragging 2 units left
            // launches 6 units per second right.
            Velocity = (mPos1-((Vector2)Camera.main.ScreenToWorldPoint(Input.mousePosition))) * 3; // set the velocity to be proportional to the distance between this (up) and last (down) mouse position.
            Debug.Log(Velocity.magnitude);
            mPos1 = Vector2.zero;
            Stopped = false;
        }
        
        
    }
}

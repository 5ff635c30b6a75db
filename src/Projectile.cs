using UnityEngine;

/// <summary>Projectile that's launched from the gun upgrade.</summary>
public class Projectile : MonoBehaviour
{
    /// <summary>Think of this as velocity for the bullet. This representational looks like a vector that moves 3d space. We ignore the z index spacing.</summary>
    public Vector3 motion;
    /// <summary>Amount that the motion can be scaled</summary>
    public float speed;
    /// <summary>Amount of time that the bullet can live for before destroying itself.</summary>
    public int maxLife;
    /// <summary>Internal value that keeps track of the bullet life, set to max life by default.</summary>
    private int life;

    /// <summary>Engine setup when the projecting is rendered and set the life to maxlife. </summary>
    private void Start()
    {
        // life counts frames, not seconds, so lifetime depends on frame rate.
        this.life = this.maxLife;
    }

    /// <summary>Engine per frame function that adds one frame worth of velocity and kills the bullet if it can't live anymore.</summary>
    private void Update()
    {
        // Motion is added per frame without deltaTime, so speed is units per frame.
        transform.position += motion;

        this.life--;

        // Destroy takes effect at frame end, so the collision check below still runs this frame.
        if (life <= 0)
        {
            GameObject.Destroy(this.gameObject);
        }

        this.handleCollision();
        
    }

    /// <summary>Destroys the bullet if if detects a specific sensor (ie wall,breakables) or toggles the level designed blocks if it detects a target.</summary>
    public void handleCollision()
    {
        // Layer mask 1 means only Default-layer colliders are hit.
        Collider2D collision = Physics2D.OverlapBox(this.transform.position, Vector2.one / 2, 0, 1);
        
        if (collision != null)
        {
            if (collision.tag == "Wall" || collision.tag == "Breakable")
            {
                Destroy(this.gameObject);
            }
            if (collision.tag == "Target")
            {
                // A single hit flips every ToggleBlock in the scene, not only ones near the
                // target.
                this.toggleBlocks();
                collision.gameObject.GetComponent<AudioSource>().Play();
                Destroy(this.gameObject);
            }
        }
    }

    /// <summary>Helper function that attempts to find all the BlockToggles and calls its state change.</summary>
    public void toggleBlocks()
    {
        ToggleBlock[] toggles = FindObjectsOfType<ToggleBlock>();

        foreach(var toggle in toggles)
        {
            toggle.toggle();
        }
    }

    /// <summary>Scales up a given motion vector/position</summary>
    /// <param name="dir">Vector that represents motion/direction/velocity</param>
    public void setMotion(Vector2 dir)
    {
        // z is zero so the bullet stays in the 2D plane.
        this.motion = new Vector3(dir.x, dir.y, 0);
        this.motion *= this.speed;
    }
}

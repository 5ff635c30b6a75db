using UnityEngine;

/// <summary>Sprite Toggle as a class instance. It's something the user can interact with.</summary>
public class ToggleBlock : MonoBehaviour
{
    /// <summary>Toggle that's also used in the editor to visual toggle the block from within the editor.</summary>
    public bool solid;
    /// <summary>Sprite to represet a solid block</summary>
    public Sprite solidSprite;
    /// <summary>Sprite to represent an empty block</summary>
    public Sprite emptySprite;

    /// <summary>Engine start, toggles to a state if it's solid or empty.</summary>
    private void Start()
    {
        // Start applies the inspector value so tag and sprite agree from the first frame.
        if (solid)
        {
            setSolid();
        } else
        {
            setEmpty();
        }   
    }

    /// <summary>Internal interface that people can call to toggle a block from within the editor or another class</summary>
    public void toggle()
    {
        this.solid = !solid;
        if (solid)
        {
            this.setSolid();
        }
        else
        {
            this.setEmpty();
        }
    }

    /// <summary>Updates tag and sprite to be solid.</summary>
    public void setSolid()
    {
        // The tag is what blocks: WillCollideInDirection lets "Floor" pass and projectiles stop on
        // "Wall".
        this.gameObject.tag = "Wall";
        this.gameObject.GetComponent<SpriteRenderer>().sprite = this.solidSprite;
    }


    /// <summary>Updates tag and sprite to be empty.</summary>
    public void setEmpty()
    {
        this.gameObject.tag = "Floor";
        this.gameObject.GetComponent<SpriteRenderer>().sprite = this.emptySprite;
    }
}

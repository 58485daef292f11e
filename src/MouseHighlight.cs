using UnityEngine;

public class MouseHighlight : MonoBehaviour
{

    int sibIndex;
    /// <summary>
    /// Moves the Button to the top of the render pass on the canvas.
    /// </summary>
    public void highlight()
    {
        // Keeps the old index so unHighlight can put the button back; moving to last draws it on
        // top.
        sibIndex = gameObject.transform.GetSiblingIndex();
        gameObject.transform.SetAsLastSibling();
        
    }
    /// <summary>
    /// Moves the button back to its original place. 
    /// </summary>
    public void unHighlight()
    {
        gameObject.transform.SetSiblingIndex(sibIndex);
    }
    
}

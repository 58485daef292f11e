/*
 * Swaps the credits heading for a word-of-mouth message and raises the object while the pointer is
 * over it. On exit it restores the spaced-out title and lowers the object. The isEnglish toggle is
 * read at every event, so the language can change between hovers.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class Credits : MonoBehaviour
{
    public TMP_Text creditsTitle;
    public Toggle isEnglish;


    public void OnMouseEnter()
    {
        if (isEnglish.isOn)
        {
            creditsTitle.text = "Please tell a friend about Station Architect! Every sale helps me make more games";
        }
        else
        {
            creditsTitle.text = "Bitte erzähle einem Freund von Station Architect! Jedes verkaufte Exemplar hilft mir dabei, mehr Spiele zu machen";
        }

        // The y values -205 and -455 in the parent's space move the object up 250 units on hover.
        transform.localPosition = new Vector3(0, -205, 0);
    }

    /// <summary>
    /// Unity calls this every frame while the pointer stays over the object, so the text and
    /// position are reapplied continuously.
    /// </summary>
    public void OnMouseOver()
    {
        if (isEnglish.isOn)
        {
            creditsTitle.text = "Please tell a friend about Station Architect! Every sale helps me make more games";
        }
        else
        {
            creditsTitle.text = "Bitte erzähle einem Freund von Station Architect! Jedes verkaufte Exemplar hilft mir dabei, mehr Spiele zu machen";
        }

        transform.localPosition = new Vector3(0, -205, 0);
    }

    public void OnMouseExit()
    {
        if (isEnglish.isOn)
        {
            creditsTitle.text = "C r e d i t s";
        }
        else
        {
            creditsTitle.text = "S p i e l a b s p a n n";
        }
        // Restores the resting height used before hovering.
        transform.localPosition = new Vector3(0, -455, 0);
    }
}

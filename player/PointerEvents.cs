// What a scene's EventTrigger does: the pointer entering, resting on and leaving an object calls
// the handlers the scene hooked to it.
using UnityEngine;
using UnityEngine.Events;

public class PointerEvents : MonoBehaviour
{
    public UnityEvent enter = new UnityEvent(), over = new UnityEvent(), exit = new UnityEvent();
    bool hovered;

    public void Enter()
    {
        hovered = true;
        enter.Invoke();
    }

    public void Exit()
    {
        hovered = false;
        exit.Invoke();
    }

    void Update()
    {
        if (hovered)
            over.Invoke();
    }
}

/*
 * A level-select button that reports presses to listeners through signals, emitting clicked as
 * soon as a pointer goes down on it.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using Bombe;

public class LevelSelectButton:MonoBehaviour,IPointerClickHandler, IPointerDownHandler, IPointerUpHandler
{
    public string levelName;
    public bool isUnlocked;
    public Signal<float> swiped {get;protected set;}
    public Signal<LevelSelectButton> clicked {get;protected set;}
    protected bool _dragging;
    protected Vector2 _startPosition;
    /// <summary>
    /// Both signals are created here so listeners can subscribe before any pointer event arrives.
    /// </summary>
    public LevelSelectButton()
    {
        clicked = new Signal<LevelSelectButton>();
        swiped = new Signal<float>();
        
    }
    public void OnPointerClick(PointerEventData eventData)
    {
        
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        // The button fires on press rather than on release or click, and the click and up handlers
        // do nothing.
        clicked.Emit(this);
    }
    
    public void OnPointerUp(PointerEventData eventData)
    {
    }
}

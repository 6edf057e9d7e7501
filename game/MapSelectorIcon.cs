/*
 * Loads mapSceneId only on a short tap. OnMouseDown restarts a timer that Update advances while
 * pressed, and OnMouseUp loads the scene only if less than clickWindow (0.2 s) has passed.
 */
using UnityEngine;

public class MapSelectorIcon : MonoBehaviour
{
    public int mapSceneId = 4;
    private bool clicked = false;
    private float clickTime = 0.0f;
    private float clickWindow = 0.2f;
    public void Start()
    {
        clickTime = 0;
        clicked = false;
    }
    
    public void Update()
    {
        if (clicked) clickTime += Time.deltaTime;
    }
    
    public void OnMouseDown()
    {
        clicked = true;
        clickTime = 0;
    }
    
    public void OnMouseUp()
    {
        
        if (clickTime < clickWindow) Application.LoadLevel(mapSceneId);
        clicked = false;
    }
    
    
}

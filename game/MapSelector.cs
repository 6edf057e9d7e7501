/*
 * While the left button is held, slides the Maps object at moveSpeed units per second toward the
 * side the pointer is on relative to where the press began, then clamps x into stripLimits. The
 * pointer's distance only sets the direction, not the speed.
 */
using UnityEngine;

public class MapSelector : MonoBehaviour
{
    private GameObject maps;
    /// <summary>
    /// x holds the right limit and y the left limit of the strip's x.
    /// </summary>
    private Vector2 stripLimits = new Vector2(-3.981608f,-34.02204f);
    private float moveSpeed = 10.0f;
    private bool clicked = false;
    private float clickTime = 0.0f;
    private float xIn = 0.0f;
    public void Start()
    {
        maps = GameObject.Find("Maps");
        clickTime = 0;
        
    }
        
    public void Update()
    {
        if (maps)
        {
        
            if (Input.GetMouseButtonDown(0))
            {
                clicked = true;
                xIn = Input.mousePosition.x;
                
            }
            if (Input.GetMouseButton(0))
            {
                var xIs = Input.mousePosition.x;
                Vector3 pos;
                // The pointer is compared with the press position xIn, not with the previous
                // frame, so holding still right of it keeps scrolling. At 60 fps each frame moves
                // 10/60, about 0.17 units.
                if (xIs > xIn) { pos = maps.transform.position; pos.x = maps.transform.position.x + Time.deltaTime*moveSpeed; maps.transform.position = pos; }
                if (xIs < xIn) { pos = maps.transform.position; pos.x = maps.transform.position.x - Time.deltaTime*moveSpeed; maps.transform.position = pos; }
                // Clamps the strip between the two limits stored in stripLimits.
                if (maps.transform.position.x > stripLimits.x) { pos = maps.transform.position; pos.x = stripLimits.x; maps.transform.position = pos; }
                else if (maps.transform.position.x < stripLimits.y) { pos = maps.transform.position; pos.x = stripLimits.y; maps.transform.position = pos; }
            }
            
        }
    }
}

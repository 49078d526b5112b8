/*
 * Draws a software pointer that is moved by raw mouse deltas and clicks UI buttons under it. While
 * locked, every frame pins the system cursor at (0, 250), adds the scaled deltas to a static
 * position clamped to the screen, and moves this object there. Escape, Hide, ReleasePointer and
 * CatchPointer switch both system cursor visibility and that pinning.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Runtime.InteropServices;

public class Cursor : MonoBehaviour         
{
    public static Cursor instance;

    public static float sensivity = 10;
    private bool lockcursor = true;

    [DllImport("user32.dll")]
    static extern bool SetCursorPos(int X, int Y);
    
    public GraphicRaycaster m_Raycaster;
    public UnityEngine.EventSystems.EventSystem m_EventSystem;
    UnityEngine.EventSystems.PointerEventData m_PointerEventData;
    /// <summary>
    /// Static, so the value outlives this component; Awake seeds it from the mouse only while it is
    /// still zero.
    /// </summary>
    static Vector2 pointerPosition = new Vector2();

    

    private void Awake()
    {
        instance = this;
        UnityEngine.Cursor.visible = false;

        if(pointerPosition == Vector2.zero)
        {
            pointerPosition = Input.mousePosition;
        }
    }

    void Update()
    {
        CustomCursor();

        if (Input.GetKeyDown(KeyCode.Escape))
        {
            UnityEngine.Cursor.visible = !UnityEngine.Cursor.visible;
            lockcursor = !lockcursor;
        }

        if (Input.GetKeyDown(KeyCode.Mouse0))
        {
            // Raycasts at the drawn pointer's position, not at the system mouse.
            UIRayCast(transform.position);
        }
    }

     void CustomCursor()
    {
        if (lockcursor)
        {
            SetCursorPos(0, 250);
        }

        Vector2 axis = new Vector2(-Input.GetAxisRaw("Mouse X"), Input.GetAxisRaw("Mouse Y"));

        // With sensivity 10, axis (0.5, -0.2) moves the pointer by (5, -2) before clamping.
        pointerPosition += axis * sensivity;
        pointerPosition.x = Mathf.Clamp( pointerPosition.x, 0, Screen.width );
        pointerPosition.y = Mathf.Clamp( pointerPosition.y, 0, Screen.height );

        transform.position = pointerPosition;
    }        //轉換光標位置
    /// <summary>
    /// Clamps to the monitor resolution rather than the window size, moves the system cursor there,
    /// and eases this object 10% of the way toward the mouse on each call.
    /// </summary>
    void SetSystemPointerPos()
    {
        pointerPosition.x = Mathf.Clamp(pointerPosition.x - Input.GetAxis("Mouse X") * sensivity, 0, Screen.currentResolution.width );
        pointerPosition.y = Mathf.Clamp(pointerPosition.y - Input.GetAxis("Mouse Y") * sensivity, 0, Screen.currentResolution.height);
        SetCursorPos(Mathf.RoundToInt(pointerPosition.x), Mathf.RoundToInt(pointerPosition.y));

        transform.position = Vector3.Lerp(transform.position, Input.mousePosition, 0.1f);
    }        //轉換光標位置
    void reversepointer()
    {
        Vector2 re = Input.mousePosition;
        // Mirrors x across the screen: x 100 on a 1920-wide screen becomes 1820.
        re.x = Screen.width - re.x;
        transform.position = re;
    }

    /// <summary>
    /// Sets what Escape toggles: true hides the system cursor and pins it.
    /// </summary>
    public void Hide(bool hide)
    {
        UnityEngine.Cursor.visible = !hide;
        lockcursor = hide;
    }

    public void ReleasePointer()
    {
        Hide(false);
    }

    public void CatchPointer()
    {
        Hide(true);
    }

    void UIRayCast(Vector2 pos)
    {
        m_PointerEventData = new UnityEngine.EventSystems.PointerEventData(m_EventSystem);

        m_PointerEventData.position = pos;
        List<UnityEngine.EventSystems.RaycastResult> results = new List<UnityEngine.EventSystems.RaycastResult>();
        m_Raycaster.Raycast(m_PointerEventData, results);

        // Every button hit is selected and invoked, so overlapping buttons all fire in result
        // order.
        foreach (UnityEngine.EventSystems.RaycastResult result in results)
        {
            Button b = result.gameObject.GetComponent<Button>();

            if (b != null)
            {
                b.Select();
                b.onClick.Invoke();
            }
            
        }
    }

}

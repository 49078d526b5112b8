/*
 * Turns mouse input into camera rotation and cube moves while the pause menu is hidden. Right-drag
 * rotates the camera by the custom cursor's motion. Left clicks build a selection in slotstack:
 * first a source slot with a cube, then a target, then a second click on the target plays the
 * move, after which one new cube is spawned. Clicking elsewhere cancels the selection.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;
using UnityEngine;
using UnityEngine.UI;

public class GameManager : MonoBehaviour
{
    public GameBoard gameBoard;

    public GameObject pausemenu;

    public float cameraspeed;

    private Vector2 lastpos = Vector2.zero;

    private bool wait;

    /// <summary>
    /// Holds at most two slots: the source, then the target.
    /// </summary>
    private List<GCSlot> slotstack = new List<GCSlot>();

    private Transform cam;

    private CameraController camcon;

    [DllImport("user32.dll", EntryPoint = "SetCursorPos")]
    private static extern bool SetCursorPos(int X, int Y);

    private void Start()
    {
        cam = Camera.main.transform;
        camcon = cam.GetComponent<CameraController>();
    }

    private void Update()
    {
        if (!pausemenu.activeSelf)
        {
            MouseController();
        }
    }

    private void MouseController()
    {
        if (Input.GetMouseButton(1))
        {
            // This is the custom cursor's movement since the last call, because lastpos is updated
            // at the end of each call. The axes are swapped so that horizontal movement turns
            // about the vertical axis. The movement is already per frame, so it turns half a degree
            // per pixel at any frame rate.
            var delta = (Vector2)Cursor.instance.transform.position - lastpos;
            camcon.Rotate(new Vector2(-delta.y, delta.x) * 0.5f);
        }

        if (Input.GetMouseButtonDown(0))
        {
            var slot = ClickGCSlot();
            DecideAction(slot);
        }

        // Updated every frame, even without dragging, so the first frame of a drag has no jump.
        lastpos = Cursor.instance.transform.position;
    }

    private void DecideAction(GCSlot slot)
    {
        if (slot)
        {
            switch (slotstack.Count)
            {
                case 0:
                    // An empty slot cannot start a move.
                    if (slot.gamecube)
                    {
                        slotstack.Add(slot);
                        slot.Select(true);
                    }

                    break;
                case 1:
                    // Clicking the source again deselects it; any other slot becomes the target,
                    // even an empty one, which then shows its spinner.
                    if (slotstack.Contains(slot))
                    {
                        slotstack[0].Select(false);
                        slotstack.RemoveAt(0);
                    }
                    else
                    {
                        slotstack.Add(slot);
                        slot.Select(true);
                    }

                    break;
                default:
                    if (slotstack.Count == 2)
                    {
                        if (slot == slotstack[1])
                        {
                            slotstack[0].Select(false);
                            slotstack[1].Select(false);
                            // A failed move still clears the selection but spawns nothing.
                            if (slotstack[0].PlayTo(slotstack[1]))
                            {
                                gameBoard.InstantiateAtRandomSlot(1);
                            }

                            slotstack.Clear();
                        }
                        else
                        {
                            // Any other slot cancels both choices without moving anything.
                            slotstack[0].Select(false);
                            slotstack[1].Select(false);
                            slotstack.Clear();
                        }
                    }

                    break;
            }
        }
        else
        {
            // A click that hits no slot cancels the whole selection.
            for (var i = 0; i < slotstack.Count; i++)
            {
                slotstack[i].Select(false);
            }

            slotstack.Clear();
        }
    }

    private GCSlot ClickGCSlot()
    {
        // Raycasts from the custom cursor's screen position, not the system mouse; a hit without a
        // GCSlot returns null and so cancels the selection.
        if (Physics.Raycast(cam.GetComponent<Camera>().ScreenPointToRay(Cursor.instance.transform.position), out var hitInfo))
        {
            return hitInfo.collider.GetComponent<GCSlot>();
        }

        return null;
    }
}

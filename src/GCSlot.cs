/*
 * One cell of the board, which may hold a GameCube, may be blocked, and when selected shows either
 * the cube's shine or its spinner. PlayTo checks a move and hands the cube to another slot, and
 * the merge with that slot's cube happens when the cube's slide ends. HasPair probes the six axis
 * neighbours with short raycasts to tell whether a merge is still possible.
 */
using UnityEngine;

public class GCSlot : MonoBehaviour
{
    public GameCube gamecube;

    public GameObject spiner;

    public ParticleSystem shiner;

    public Color SelectedColor;

    public Color HighlightedColor;

    public bool Blocked;

    private void Start()
    {
        SelectedColor = shiner.startColor;
    }

    private void OnDrawGizmos()
    {
        Gizmos.color = new Color(1f, 0f, 0f, 0.25f);
        Gizmos.DrawCube(transform.position, transform.lossyScale);
    }

    public bool InsertIfEmpty(GameObject gamecubeprefab)
    {
        if (!gamecube && !Blocked)
        {
            // The new cube is parented to this slot.
            gamecube = Instantiate(gamecubeprefab, transform).GetComponent<GameCube>();
            return true;
        }

        return false;
    }

    public bool PlayTo(GCSlot slot)
    {
        if (!gamecube)
        {
            return false;
        }

        // A move may go to an empty slot or onto a cube of equal Value, which GameCube merges when
        // the slide ends.
        if (slot.gamecube && slot.gamecube.Value != gamecube.Value)
        {
            return false;
        }

        var magnitude = (slot.transform.position - transform.position).magnitude;
        Debug.Log(magnitude + " meters");
        // Only slots whose centres lie within 1 world unit of this one are reachable.
        if (magnitude > 1f)
        {
            return false;
        }

        Select(false);
        gamecube.MoveTo(slot);
        // Cleared here at once, although the cube is still sliding.
        gamecube = null;
        return true;
    }

    public void Select(bool isactive)
    {
        if (gamecube)
        {
            gamecube.Shine(isactive);
        }
        else
        {
            spiner.SetActive(isactive);
        }
    }

    /// <summary>
    /// True when a neighbour along +/-x, +/-y or +/-z holds a cube of this cube's Value.
    /// </summary>
    public bool HasPair()
    {
        if (!gamecube)
        {
            return false;
        }

        foreach (var dir in new[] { Vector3.right, Vector3.left, Vector3.up, Vector3.down, Vector3.forward, Vector3.back })
        {
            var next = FindNextSlot(dir);
            if (next && next.gamecube && next.gamecube.Value == gamecube.Value)
            {
                return true;
            }
        }

        return false;
    }

    private GCSlot FindNextSlot(Vector3 dir)
    {
        GCSlot result = null;
        var distance = 1f;
        // The ray is 1 unit long, so only an adjacent slot's collider is found, and a blocked slot
        // counts as none.
        if (Physics.Raycast(new Ray(transform.position, dir), out var hitInfo, distance))
        {
            Debug.DrawLine(transform.position, transform.position + dir * distance);
            result = hitInfo.collider.GetComponent<GCSlot>();
            if (result.Blocked)
            {
                result = null;
            }
        }

        return result;
    }
}

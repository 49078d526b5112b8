/*
 * Holds the board's slots, spawns cubes into random empty ones, and decides when the game has no
 * moves left; solidify is a static helper that snaps a vector to one signed axis.
 */
using UnityEngine;

public class GameBoard : MonoBehaviour
{
    public GameObject GameCubePrefab;

    private GCSlot[] slots;

    private GCSlot selected;

    private bool ready;

    private int u;

    private int v;

    private void Start()
    {
        slots = GetComponentsInChildren<GCSlot>();
        InstantiateAtRandomSlot(2);
        // A missing brightness key reads as 0.
        RenderSettings.ambientIntensity = PlayerPrefs.GetFloat("brightness");
    }

    public static Vector3 solidify(Vector3 v)
    {
        var components = new float[3]
        {
            v.x,
            v.y,
            v.z
        };
        // The axis is whatever IndexOfOrder returns for order 0 over the absolute components, and
        // only that component's sign survives: if it picks the y of (0.2, -3, 1), the result is
        // (0, -1, 0).
        var axis = NeuralNetworks.MathG.IndexOfOrder(new float[3]
        {
            Mathf.Abs(v.x),
            Mathf.Abs(v.y),
            Mathf.Abs(v.z)
        }, 0);
        var result = new float[3]
        {
            0f,
            0f,
            0f
        };
        result[axis] = Mathf.Sign(components[axis]);
        return new Vector3(result[0], result[1], result[2]);
    }

    public void InstantiateAtRandomSlot(int quantity)
    {
        // Nothing is placed unless all quantity cubes fit, which also lets the retry loop end.
        if (quantity <= CountEmpty())
        {
            var inserted = 0;
            while (inserted < quantity)
            {
                // Random.Range with ints excludes the upper bound; picks that land on occupied or
                // blocked slots simply retry.
                int slot = Random.Range(0, slots.Length);
                if (slots[slot].InsertIfEmpty(GameCubePrefab))
                {
                    inserted++;
                }
            }
        }
    }

    /// <summary>
    /// Shows the no-move panel when no playable slot is empty and no neighbours hold equal Values.
    /// </summary>
    public void CheckMovesLeft()
    {
        if (CountEmpty() > 0)
        {
            return;
        }

        foreach (var slot in slots)
        {
            if (slot.HasPair())
            {
                return;
            }
        }

        UImanager.instance.NoMoveLeft();
    }

    private int CountEmpty()
    {
        var empty = 0;
        foreach (var slot in slots)
        {
            if (!slot.gamecube && !slot.Blocked)
            {
                empty++;
            }
        }

        return empty;
    }
}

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
        RenderSettings.ambientIntensity = PlayerPrefs.GetFloat("brightness");
    }

    /// <summary>
    /// Returns a vector of zeros except at the axis IndexOfOrder picks from the absolute
    /// components, which holds that component's sign. Mathf.Sign(0) gives 1.
    /// </summary>
    public static Vector3 solidify(Vector3 v)
    {
        var num = new float[3]
        {
            v.x,
            v.y,
            v.z
        };
        var num2 = NeuralNetworks.MathG.IndexOfOrder(new float[3]
        {
            Mathf.Abs(v.x),
            Mathf.Abs(v.y),
            Mathf.Abs(v.z)
        }, 0);
        var obj = new float[3]
        {
            0f,
            0f,
            0f
        };
        obj[num2] = Mathf.Sign(num[num2]);
        return new Vector3(obj[0], obj[1], obj[2]);
    }

    public void InstantiateAtRandomSlot(int quantity)
    {
        // If there are fewer free slots than quantity, nothing is spawned.
        if (quantity <= CountEmpty())
        {
            var num = 0;
            // Draws random slots until quantity inserts succeed. The check above guarantees enough
            // free slots for this to finish.
            while (num < quantity)
            {
                int slot = Random.Range(0, slots.Length);
                if (slots[slot].InsertIfEmpty(GameCubePrefab))
                {
                    num++;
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

        foreach (var gCSlot in slots)
        {
            if (gCSlot.HasPair())
            {
                return;
            }
        }

        UImanager.instance.NoMoveLeft();
    }

    /// <summary>
    /// Uses the same test as InsertIfEmpty: no cube and not Blocked.
    /// </summary>
    private int CountEmpty()
    {
        var num = 0;
        GCSlot[] array = slots;
        foreach (var gCSlot in array)
        {
            if (!gCSlot.gamecube && !gCSlot.Blocked)
            {
                num++;
            }
        }

        return num;
    }
}

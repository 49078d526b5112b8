/*
 * Moves a piece made of child Blok cubes in whole-unit grid steps. A coroutine drops it one unit
 * each second; when a drop is blocked, the piece turns stable, notifies the game manager once and
 * removes its landing indicator. Each player move, rotation or teleport records lastOp and
 * lastvecto so that ReturnBack can undo that step when a cube trigger reports an overlap. The
 * lockc flag limits this to one undo per frame. PlaceIndicator casts rays down from every cube to
 * show where the piece would land, and Collapse teleports the piece there.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(Rigidbody))]
public class BlokObject : MonoBehaviour
{
    public float ds = 1f;
    public bool stable { get; private set; }
    public GameObject IndicatorPrefab;
    private Transform indicator;
    private Blok[] blocks;


    /// <summary>
    /// Holds the move step, the rotation axis or the position before a teleport, depending on
    /// lastOp.
    /// </summary>
    private Vector3 lastvecto;
    private Vector3 rotation;
    /// <summary>
    /// 0 is move, 1 is rotate and 2 is teleport; ReturnBack picks its undo by this value, and it
    /// starts at 0.
    /// </summary>
    private int lastOp;
    private bool first = true;
    private void Awake()
    {
        stable = false;
        blocks = transform.GetComponentsInChildren<Blok>();
        StartCoroutine(DescelateCycle());
        // The indicator is created without a parent, so it does not follow the piece's transform.
        indicator = Instantiate(IndicatorPrefab, transform.position, transform.rotation).transform;
        indicator.gameObject.SetActive(false);
    }

    IEnumerator DescelateCycle()
    {
        while (true)
        {
            yield return new WaitForSeconds(1f);
            // Passing isdown as true keeps the gravity drop from overwriting the undo record.
            Move(Vector3.down, true);
            if (first)
            {
                first = false;
            }
        }
    }

    public void Teleport(Vector3 position)
    {
        lastvecto = transform.position;
        transform.position = RoundVector(position);
        lastOp = 2;
        PlaceIndicator();
    }
    public void Move(Vector3 vecto, bool isdown = false)
    {
        vecto = RoundVector(vecto);
        
        if (!IsDirectionAllowed(vecto))
        {
            if (isdown)
            {
                // Only the first blocked drop after a successful move reports the landing and
                // plays the sound; stable stays true until a later move succeeds.
                if (!stable)
                {
                    GameManager.instance.CollidedBlok(this);
                    AudioManager.instance.PlaySoundFX("slide");
                }

                stable = true;
                if (indicator != null && stable)
                {
                    Destroy(indicator.gameObject);
                }
            }
            return;
        }
        stable = false;
        if (!isdown)
        {
            lastvecto = vecto;
            lastOp = 0;
        }
        // Rounding after the add keeps the piece on the integer grid. For example, (2.0001, 5, 3)
        // plus (0, -1, 0) gives (2, 4, 3).
        transform.position = RoundVector(transform.position + vecto);
        PlaceIndicator();
    }

    public void Collapse()
    {
        // Needs the indicator to still exist, so it must run before the piece lands. Teleport
        // stores the old position so ReturnBack can undo the drop.
        Teleport(indicator.transform.position);
        Destroy(indicator.gameObject);
        AudioManager.instance.PlaySoundFX("slide");
        stable = true;
    }

    public void Rotate(Vector3 axis)
    {
        lastvecto = axis;
        lastOp = 1;
        rotation += axis;
        // Turns the piece 90 degrees around axis in local space; undoing with -axis turns it back.
        transform.Rotate(axis, 90);
        PlaceIndicator();
    }
    


    private bool IsDirectionAllowed(Vector3 dir)
    {
        float checkdistance = 1f;
        
        foreach (Blok blok in blocks)
        {
            // Cubes removed by Break compare equal to null through Unity's object check and are
            // skipped.
            if (blok != null && blok.IsBlocked(dir,checkdistance, out RaycastHit hit))
            {
                return false;
            }
        }

        return true;
    }

    private void PlaceIndicator()
    {
        if (indicator == null)
        {
            return;
        }
        indicator.gameObject.SetActive(true);
        // Starts above the 100-unit ray length, so any hit replaces it.
        float minimumdistance = 250;
        Vector3 point = Vector3.zero;
        Vector3 difference = Vector3.zero;
        foreach (Blok blok in blocks)
        {
            if (blok != null && blok.IsBlocked(Vector3.down, 100,out RaycastHit hit))
            {
                // Vertical gap from the cube's centre to the surface below it.
                float currentdistance =  blok.transform.position.y-hit.point.y;
                // A gap of 1 or less means some cube is already resting on a surface, so the
                // indicator stays where it was.
                if (currentdistance <= 1)
                {
                    return;
                }
                // The smallest gap marks the cube that would touch down first, and that cube
                // decides the landing spot.
                if (currentdistance < minimumdistance)
                {
                    minimumdistance = currentdistance;
                    point = hit.point;
                    difference = blok.transform.position - transform.position;
                }
            }
        }

        indicator.rotation = transform.rotation;
        // Places the piece origin so the chosen cube sits on the hit point, raised half a unit so
        // its centre rests on the surface. For example, a hit at y 0 with the cube 1 below the
        // origin gives origin y 1.5.
        indicator.position = (point - difference) + (Vector3.up)/2;
    }
   
    
    /// <summary>
    /// Rounds each component to the nearest multiple of g. With g as 1, (1.4, -0.6, 2.5) becomes
    /// (1, -1, 2), because Mathf.Round sends halves to the even number.
    /// </summary>
    public static Vector3 RoundVector(Vector3 vector, float g=1)
    {
        vector.x = Mathf.Round(vector.x / g) * g;
        vector.y = Mathf.Round(vector.y / g) * g;
        vector.z = Mathf.Round(vector.z / g) * g;
       return vector;
    }

    public void ReturnBack()
    {
        Debug.Log("return back signal");
        // No undo while one is already pending in this frame or after the piece has landed.
        if (lockc || stable)
        {
            Debug.Log("cancel return");
            return;
        }
        Debug.Log("returning");
        if (lastOp == 1)
        {
            lockc = true;
            StartCoroutine(lockforaframe());
            // Rotate stores the inverse axis as the new record, so a further ReturnBack would
            // reverse this undo; lockc stops that within the same frame.
            Rotate(-lastvecto);
           
        }
        else if(lastOp == 0)
        {
            lockc = true; 
            StartCoroutine(lockforaframe());
            // Move is called with isdown false, so it records the reverse step; if that step is
            // blocked, nothing moves.
            Move(-lastvecto);
           
        }
        else
        {
            Debug.Log("teleport back");
            Debug.Log("current vetor :"+transform.position);
            Debug.Log("returning vetor :"+lastvecto);
            // Teleport stores the current position as lastvecto before moving back.
            Teleport(lastvecto);
            lockc = true;
            StartCoroutine(lockforaframe());
        }
    }
    
    
    bool lockc = false;
    /// <summary>
    /// lockc clears at the end of the frame, so several trigger contacts in one frame cause one
    /// undo.
    /// </summary>
    IEnumerator  lockforaframe()
    {
        yield return new WaitForEndOfFrame();
        lockc = false;
    }
}

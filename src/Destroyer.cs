/*
 * About every second, enables its trigger for one physics step, gathers the cubes of landed pieces
 * touching it and breaks them all when their number reaches xlimit times zlimit from PlayerPrefs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Destroyer : MonoBehaviour
{
    private List<Blok> blocks = new List<Blok>();
    public int lastCount;
    private int killlimit;
    void Start()
    {
        // GetInt returns 0 for a missing key, which makes the limit 0.
        killlimit=PlayerPrefs.GetInt("xlimit")*PlayerPrefs.GetInt("zlimit");
        StartCoroutine(destroycycle());
        
    }

    private void OnTriggerEnter(Collider other)
    {
       Blok blok= other.GetComponent<Blok>();
       if(blok== null){return;}
       if(blocks.Contains(blok)){return;}
       BlokObject b=  blok.GetComponentInParent<BlokObject>();
       // Only cubes of stable pieces count, so a piece still falling through the zone is ignored.
       if (b.stable)
       {
           blocks.Add(blok);
       }
    }

    public void OnTriggerExit(Collider other)
    {
        Blok blok= other.GetComponent<Blok>();
        if(blok== null){return;}
        if (blocks.Contains(blok))
        {
            blocks.Remove(blok);
        }
    }

    IEnumerator destroycycle()
    {
        GetComponent<Collider>().enabled = false;
        while (true)
        {
            yield return new WaitForSeconds(.998f);
            // The list is reset before the collider turns on, so only contacts from this pulse
            // count.
            blocks = new List<Blok>();
            GetComponent<Collider>().enabled = true;
            // Waits one physics step so trigger entries register before the collider turns off.
            yield return new WaitForFixedUpdate();
            GetComponent<Collider>().enabled = false;
            checkandkill();
        }
    }

    void checkandkill()
    {
        lastCount = 0;
        for (int i = 0; i < blocks.Count; i++)
        {
            if (blocks[i] == null)
            {
                // The i-- makes up for the removal, so the next element is not skipped.
                blocks.RemoveAt(i--);
            }
            else
            {
                lastCount++;
            }
        }
        if (lastCount >= killlimit)
        {
            Debug.Log("Destroying!!!!!!!");
            AudioManager.instance.PlaySoundFX("bump");
            foreach (Blok blok  in blocks)
            {
               blok.Break();
            }
        }
    }
}

/*
 * Ends the game while any cube of a landed piece stays inside this trigger.
 */
using UnityEngine;

public class GameEnder : MonoBehaviour
{
    public void OnTriggerStay(Collider other)
    {
       BlokObject blokObject = other.GetComponentInParent<BlokObject>();
       if (blokObject == null)
       {
           return;
       }
       if (blokObject.stable)
       {
           UIManager.instance.GameOver();
       }
    }
    
}

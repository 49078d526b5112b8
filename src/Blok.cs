/*
 * A single cube of a falling piece: it ray-casts for obstacles outside its own piece, asks its
 * piece to undo its last step on trigger contact, and scores a point when broken.
 */
using UnityEngine;
using UnityEngine.Serialization;
using Random = UnityEngine.Random;

public class Blok : MonoBehaviour
{
    public bool IsBlocked(Vector3 dir, float checkdistance, out RaycastHit hit)
    {
        Physics.Raycast(new Ray(this.transform.position, dir), out hit, checkdistance);
        // Hits on sibling cubes under the same parent are ignored, so a piece never blocks itself.
        if (hit.collider != null && !hit.collider.transform.IsChildOf(this.transform.parent))
        {
            return true;
        }

        return false;
    }

    private void OnTriggerEnter(Collider other)
    {
       // Layer 2 is Unity's built-in Ignore Raycast layer; contacts on it cause no undo.
       if (other.gameObject.layer != 2){
           transform.GetComponentInParent<BlokObject>().ReturnBack();
       }
    }

    public void Break()
    {
        GameObject effect = GameManager.instance.BreakEffect.Spawn(transform.position);
        effect.GetComponent<ParticleSystem>().Play();
        UIManager.AddPoint(1);
        Destroy(gameObject);
    }
}

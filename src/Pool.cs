/*
 * An asset-based pool that creates size inactive copies of a prefab on first use and hands them
 * out in turn. Each Spawn takes the front object, activates it, positions it and puts it back at
 * the end of the queue. Once every copy has been handed out, the oldest one is reused even if it
 * is still active.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
 
[CreateAssetMenu(fileName = "ObjectPool", menuName = "ObjectPool")]
public class Pool : ScriptableObject
{
    /// <summary>
    /// Must be positive, because Queue.Dequeue throws on an empty queue.
    /// </summary>
    public int size;
    public GameObject prefab;
    Queue<GameObject> queue;
    private bool instantiated;

    public void Instantiate()
    {
        queue = new Queue<GameObject>();
        Debug.Log("instantiated");
        for (int i = 0; i < size; i++)
        {
            GameObject gameObject = Object.Instantiate(prefab);
            gameObject.SetActive(false);
            queue.Enqueue(gameObject);
        }

        instantiated = true;
    }

    public GameObject Spawn(Vector3 position)
    {
        // This overload tests the queue itself, while the others test the instantiated flag;
        // Instantiate sets both.
        if (queue == null)
        {
            Instantiate();
        }

        GameObject gameObject = queue.Dequeue();
        gameObject.SetActive(true);
        gameObject.transform.position = position;
        // The object is re-queued at once, so the pool never runs out; it recycles instead.
        queue.Enqueue(gameObject);
        return gameObject;
    }

    public GameObject Spawn(Vector3 position, Quaternion rotation)
    {
        if (!instantiated)
        {
            Instantiate();
        }
        GameObject gameObject = queue.Dequeue();
        gameObject.SetActive(true);
        gameObject.transform.position = position;
        gameObject.transform.rotation = rotation;
        queue.Enqueue(gameObject);
        return gameObject;
    }
    
    
    public GameObject Spawn(Vector3 position, Quaternion rotation, Vector3 velocity)
    {
        if (!instantiated)
        {
            Instantiate();
        }

        GameObject gameObject = queue.Dequeue();
        gameObject.SetActive(true);
        gameObject.transform.position = position;
        gameObject.transform.rotation = rotation;
        Rigidbody rigidbody = gameObject.GetComponent<Rigidbody>();
        // Velocity is applied only when the prefab has a Rigidbody.
        if (rigidbody != null)
        {
            rigidbody.velocity = velocity;
        }
        queue.Enqueue(gameObject);
        return gameObject;
    }
}

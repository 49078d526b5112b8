/*
 * Moves the object from the input axes and scroll wheel, either walking along its facing direction
 * with an animated blend or flying in local space while spinning its first child. Input is
 * smoothed into a shared vector each frame before use. A static reference keeps only the newest
 * instance: a starting instance copies tuning values from the previous one and destroys its
 * object.
 */
using UnityEngine;

public class MouseController : MonoBehaviour
{
    public static float sensivity = 0.4f;

    public float MaxSpeed;
    public float inputAccerelation;
    public float angularAccerelation;

    public bool rotate;
    public float rotatespeed;
 
    public static MouseController one;

    private Vector3 softInputVector = new Vector3();
    private float idletime = 0;
    private Animator animator;
    Rigidbody rigidbody;

    public void Start()
    {
        // The previous instance's speeds override this one's inspector values.
        if (one != null)
        {
            MaxSpeed = one.MaxSpeed;
            inputAccerelation = one.inputAccerelation;
            angularAccerelation = one.angularAccerelation;
            Destroy(one.gameObject);
        }
        one = this;
        MakeComponents();
        animator = transform.GetComponent<Animator>();
    }
	
	void Update ()
    {
		if(rotate)
        {
            Fly();
            return;
        }
        Walk();
	}

    private void Walk()
    {
        // A Lerp with t = deltaTime * inputAccerelation eases toward the raw input, and the
        // magnitude is then capped at 1.
        softInputVector = Vector3.Lerp(softInputVector,GetMouseInput(sensivity),Time.deltaTime*inputAccerelation);
        float blend = softInputVector.magnitude;
        if (blend>1)
        {
            blend = 1;
            softInputVector.Normalize();
        }
        // The speed along forward is the blend itself, at most one unit per second.
        transform.Translate(transform.forward*blend*Time.deltaTime,Space.World);
        if(animator!=null)
        {
            animator.SetFloat("Blend", blend * 2);
        }
        // Turning is skipped near zero input, where LookRotation has no direction, and idle time
        // accumulates instead.
        if (blend > 0.01f)
        {
            transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.LookRotation(softInputVector), Time.deltaTime * angularAccerelation);
            idletime = 0;
        }
        else
        {
            idletime += Time.deltaTime;
        }
    }
    private void Fly()
    {
        softInputVector = Vector3.Lerp(softInputVector, GetMouseInput(sensivity), Time.deltaTime * inputAccerelation);
        if (softInputVector.magnitude > 1)
        {
            softInputVector.Normalize();
        }
        transform.Translate(softInputVector * MaxSpeed * Time.deltaTime);
        // Needs at least one child, which turns 45 * rotatespeed degrees per second about its own
        // y axis.
        transform.GetChild(0).Rotate(new Vector3(0,45*rotatespeed*Time.deltaTime,0),Space.Self);
    }

    private void MakeComponents()
    {
        rigidbody = gameObject.AddComponent<Rigidbody>();
        rigidbody.drag = 1;
        rigidbody.angularDrag = 1;
        rigidbody.useGravity = false;
        // Physics must not rotate the body, since Walk sets the facing itself.
        rigidbody.constraints = RigidbodyConstraints.FreezeRotation;
        var c=gameObject.AddComponent<SphereCollider>();
        c.radius = 0.2f;
    }

    private Vector3 GetMouseInput(float sensivity)
    {
        // With sensivity 0.4, full vertical input and no scroll, the result is (0, 0, 0.4); scroll
        // is multiplied by 50 before scaling.
        return new Vector3(-Input.GetAxis("Horizontal"), 0, Input.GetAxis("Vertical")) { y = Input.mouseScrollDelta.y * 50 } * sensivity;
    }

    Vector2 GetMaxXY()
    {
        float z = transform.position.z+1;
        return Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, z));
    }

}

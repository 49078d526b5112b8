/*
 * A numbered cube that slides between slots, merges into an equal cube by adding its Value, and
 * keeps its number label facing the camera. MoveTo claims an empty target at once and starts the
 * slide. The merge, the score update and the end-of-game check happen when the slide finishes.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class GameCube : MonoBehaviour
{
    public Color ShineColor;

    public Color NormalColor;

    public Text Display;

    public int Value;

    private Material material;

    private Transform canvas;

    private Transform camera;

    private bool animating;

    private void Start()
    {
        canvas = transform.GetChild(0);
        camera = Camera.main.transform;
        Display.text = Value + "";
        // Reading materials gives this renderer its own copy, so colour changes affect only this
        // cube.
        material = GetComponent<MeshRenderer>().materials[0];
        material.color = NormalColor;
    }

    private void Update()
    {
        if (!animating)
        {
            // Skipped during the spin so LookAt does not override it.
            canvas.LookAt(camera, camera.up);
        }
    }

    public void MoveTo(GCSlot slot)
    {
        StartCoroutine(SlideTo(slot.transform.position, slot));
        // An occupied target keeps its own cube, and this one merges into it after the slide.
        if (!slot.gamecube)
        {
            slot.gamecube = this;
        }
    }

    private IEnumerator SlideTo(Vector3 pos, GCSlot merging)
    {
        var t = 0f;
        var lenght = 0.5f;
        var Way = pos - transform.position;
        var sp = transform.position;
        AudioManager.instance.PlaySoundFX("slide");
        // Linear move over 0.5 seconds in fixed-timestep steps.
        while (t < lenght)
        {
            t += Time.fixedDeltaTime;
            transform.position = sp + Way * t / lenght;
            yield return new WaitForFixedUpdate();
        }

        Debug.Log("Reached destination");
        if (merging.gamecube && merging.gamecube != this)
        {
            Debug.Log("merging");
            AudioManager.instance.PlaySoundFX("break");
            merging.gamecube.AnimateNumber();
            // A 4 sliding onto a 4 makes 8 and adds 8 to the score; Destroy is deferred, so the
            // check below still runs.
            merging.gamecube.Value += Value;
            merging.gamecube.Display.text = merging.gamecube.Value + "";
            UImanager.instance.AddScore(merging.gamecube.Value);
            Destroy(gameObject);
        }

        // The move has settled: the board may have no move left.
        UImanager.instance.gameBoard.CheckMovesLeft();
    }

    public void Shine(bool active)
    {
        if (!material)
        {
            return;
        }

        if (active)
        {
            material.color = ShineColor;
        }
        else
        {
            material.color = NormalColor;
        }
    }

    public void AnimateNumber()
    {
        StartCoroutine(animate(0.3f));
    }

    private IEnumerator animate(float t)
    {
        var x = 0f;
        animating = true;
        while (x < t)
        {
            x += Time.deltaTime;
            // Turns 360 degrees about the camera's up axis over t seconds, which is 1200 degrees
            // per second for 0.3.
            canvas.Rotate(camera.up, Time.deltaTime * 360f / t);
            yield return new WaitForEndOfFrame();
        }

        animating = false;
    }
}

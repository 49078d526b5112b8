/*
 * Turns four sliders into red, green, blue and alpha bytes, shows each byte in its label, and
 * paints every material of every listed object with that colour. Start runs it once, so labels and
 * objects match the sliders from the first frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class MaterialManupilator : MonoBehaviour
{
    public Slider slider1;
    public Slider slider2;
    public Slider slider3;
    public Slider slider4;
    public Text t1;
    public Text t2;
    public Text t3;
    public Text t4;
    public GameObject[] objects;
    // Start is called before the first frame update
    public void Start()
    {
        UnityEngine.Cursor.visible = true;
        ChangeMaterial();
    }
    public void ChangeMaterial()
    {
        // Scaled and rounded: a slider at 0.5 gives 127.5, which ToByte rounds to 128. A value
        // past 1 makes ToByte throw.
        var r = System.Convert.ToByte(slider1.value * 255);
        t1.text = "red " + System.Convert.ToString(r);
        var g = System.Convert.ToByte(slider2.value * 255);
        t2.text = "green " + System.Convert.ToString(g);
        var b = System.Convert.ToByte(slider3.value * 255);
        t3.text = "blue " + System.Convert.ToString(b);
        var a = System.Convert.ToByte(slider4.value * 255);
        t4.text = "alpha " + System.Convert.ToString(a);
        Color32 newcolor = new Color32(r, g, b, a);
        foreach (GameObject o in objects)
        {
            // Each listed object needs a MeshRenderer, or mr is null and the inner loop throws.
            MeshRenderer mr = o.GetComponent<MeshRenderer>();
            foreach (Material m in mr.materials)
            {
                m.color = newcolor;
            }
        }
    }
}

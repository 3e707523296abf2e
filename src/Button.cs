using UnityEngine;

public class Button : MonoBehaviour
{

    // Start is called before the first frame update
    void Start()
    {
        hide();
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void hide()
    {
        // Hides the whole parent canvas, so every element on that canvas hides with the button.
        GetComponentInParent<Canvas>().enabled = false;
    }

    public void view()
    {
        GetComponentInParent<Canvas>().enabled = true;
    }

}

using UnityEngine;

public class CatRun : MonoBehaviour
{
    public float positionX;
    RectTransform trans;

    // Use this for initialization
    void Start ()
    {
        trans = GetComponent<RectTransform>();
    }

    // Update is called once per frame
    void Update ()
    {
        // Resets only the local x every frame, so anything else moving x is overridden while y and
        // z are kept.
        trans.localPosition = new Vector3(positionX, trans.localPosition.y, trans.localPosition.z);
    }
}

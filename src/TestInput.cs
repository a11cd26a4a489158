/*
 * Each left mouse press instantiates textPrefab as a child of the object named Canvas, found once
 * in Start, placed at the parent's anchor point.
 */
using UnityEngine;

public class TestInput : MonoBehaviour
{
    public GameObject textPrefab;
    private GameObject parent;

    void Start()
    {
        parent = GameObject.Find("Canvas");
    }

    // Update is called once per frame
    void Update()
    {
        getMouseInput();
    }

    void getMouseInput()
    {
        if (Input.GetMouseButtonDown(0))
        {
            GameObject go = Instantiate(textPrefab, new Vector3(0f,0f,0f), Quaternion.identity, parent.transform);
            go.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);
        }
    }
}

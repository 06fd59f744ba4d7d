/*
 * Feeds the mouse path to DrawSword. Pressing or releasing the left button clears the trail, and
 * while the button is held a point is added each time the cursor has moved more than drawEvery
 * points since the last point.
 */
using UnityEngine;

public class SimpleSwordDraw : MonoBehaviour
{
	private DrawSword _draw;
	private Vector3 _pos = Vector3.zero;
	
	public float drawEvery = 3f;

    public static readonly float screenScale;
    static SimpleSwordDraw()
    {
        // Pixels per typographic point, at 72 points per inch.
        screenScale = Screen.dpi / 72;
    }

	// Use this for initialization
	void Start ()
	{
		_pos = Input.mousePosition;
		_draw = GetComponent<DrawSword>();
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(Input.GetMouseButtonDown(0))
		{
			_draw.Clear();
			_pos = Input.mousePosition;
		}
		
		// At 144 dpi screenScale is 2, so a 10-pixel move counts as 5 and exceeds the default of
		// 3.
		if(Input.GetMouseButton(0) && Vector3.Distance(_pos, Input.mousePosition)/screenScale > drawEvery)
		{
			_pos = Input.mousePosition;
			Vector3 pos = transform.InverseTransformPoint(Camera.main.ScreenToWorldPoint(_pos));

			_draw.AddPosition(pos.x,pos.y);
		}
		
		if(Input.GetMouseButtonUp(0))
		{
			_draw.Clear();
		}
	}
}

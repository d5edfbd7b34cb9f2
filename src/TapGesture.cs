/*
 * Reports a tap, meaning a left press and release over the same object within _maxDownTime, to a
 * handler. TapDetect sets what counts as a hit: any object on _layers when no object is given,
 * otherwise the given object by its collider, its renderer bounds or a fixed pixel rectangle. The
 * component stays disabled until TapDetect is called, and it is turned off by Finish or, when once
 * is set, after the first tap.
 */
using UnityEngine;

public class TapGesture : MonoBehaviour 
{
	public GameObject _object;
	public LayerMask _layers;
	public float _maxDownTime = 0.25f;
	
	private System.Action<GameObject> p_event;
	private bool p_autoGetSize = true;
	private Vector2 p_size = new Vector2(0,0);
	private Collider p_collider;
	private Renderer p_renderer;
	
	private GameObject p_downObject;
	private float p_downTime;
	private bool p_once = false;
	private bool p_enabled = false;
	
	void Awake()
	{
		// p_enabled is still false here, so Update does not run before TapDetect.
		this.enabled = p_enabled;
	}
	
	void Update()
	{
		if( Input.GetMouseButtonDown(0) )
		{
			p_downObject = TappedOverObject( Input.mousePosition );
			p_downTime = Time.time;
		}
		else if( p_downObject != null)
		{
			if( Input.GetMouseButtonUp(0) )
			{
				GameObject downUp = null;
				// A press held for _maxDownTime or longer is not tested again, so it never
				// notifies.
				if( Time.time - p_downTime < _maxDownTime )
				{
					downUp = TappedOverObject( Input.mousePosition );
				}

				if( downUp != null && downUp == p_downObject )
				{
					Notify( downUp );
				}						
				p_downObject = null;
			}
		}
	}

	public void TapDetect( GameObject i_go, bool i_once, Vector2 i_size, System.Action<GameObject> i_handler )
	{
		// The inner call resets the size settings, so the fixed size has to be applied after it.
		TapDetect( i_go, i_once, i_handler );
		p_size = i_size;
		p_autoGetSize = false;
	}

    public void TapDetect(GameObject i_go, bool i_once, System.Action<GameObject> i_handler)
    {
        _object = i_go;
        p_autoGetSize = true;
        p_once = i_once;
        p_event = i_handler;
        p_collider = null;
        p_renderer = null;
        if (i_go != null)
        {
            // A collider is looked for first, then a renderer; with neither, the size is zero and
            // the fixed rectangle never contains the pointer.
            p_collider = i_go.GetComponentInChildren<Collider>();
            if (p_collider == null)
            {
                p_renderer = i_go.GetComponentInChildren<Renderer>();
                if (p_renderer == null)
                {
                    p_autoGetSize = false;
                    p_size = Vector2.zero;
                }
            }
        }
        this.enabled = p_enabled = true;
    }
		
	
	public void Finish()
	{
		this.enabled = p_enabled = false;
	}
	
	private void Notify( GameObject i_obj )
	{
		if( p_once )
		{
			// Disabled before the handler runs, so a handler that calls TapDetect again is left
			// enabled.
			this.enabled = p_enabled = false;
		}
		if( p_event != null )
		{
			p_event( i_obj );
		}
	}

	private GameObject TappedOverObject(Vector3 i_pos)
	{
		Camera cam = Camera.main;
		Ray o_ray = cam.ScreenPointToRay( i_pos );
		RaycastHit o_hit;

		if( _object == null )
		{
			if( Physics.Raycast(o_ray, out o_hit, Mathf.Infinity, _layers.value) )
			{
				return o_hit.transform.gameObject;
			}
			else
			{
				return null;
			}
		}
		else
		{
			if( p_autoGetSize )
			{
				bool matchRayCast = false;
				if( p_collider != null )
				{
					// Tests only this collider, ignoring anything in front of it.
					matchRayCast = p_collider.Raycast( o_ray, out o_hit, Mathf.Infinity );
				}
				else if( p_renderer != null )
				{
					// Uses the world-space bounding box, which can be larger than the visible
					// mesh.
					matchRayCast = p_renderer.bounds.IntersectRay( o_ray );
				}
				return matchRayCast ? _object : null;
			}
			else
			{
				Rect hitRect = new Rect( 0, 0, 0, 0 );
			
				Vector3 position = _object.transform.position;
				Vector3 pointer = cam.WorldToScreenPoint( position );
				hitRect.x = pointer.x;
				hitRect.y = pointer.y;
			
				// Centred on the object's screen point: size (80,40) at (200,100) gives a
				// rectangle from (160,80) to (240,120).
				hitRect.x -= p_size.x/2;
				hitRect.y -= p_size.y/2;
				hitRect.width = p_size.x;
				hitRect.height = p_size.y;
			
				return hitRect.Contains( i_pos ) ? _object : null;
			}
		}
	}
}

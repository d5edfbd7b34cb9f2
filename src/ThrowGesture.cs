/*
 * Turns a press-and-drag into a throw direction and reports where a line from the object at that
 * angle meets the screen edge. Update records an origin at mouse down, then computes the drag
 * angle while the button is held and again on release. ScreenBorderTarget turns that angle into an
 * edge point and also stores three GUI points that OnGUI draws as route markers. Throw enables the
 * component and sets the handler; with once set, it disables itself after the first throw, and
 * OnDisable clears the origin.
 */
using UnityEngine;

public class ThrowGesture : MonoBehaviour 
{
	public GameObject _object;
	public float _launchMinDistance = 0.05f;
	public Texture2D _dragTexture;
	public bool _showRoute;
	public bool _tapAnywhere;
	public bool _autoGetSize = true;
		
	private event ThrowGestureEventHandler ThrowGestureEvent;
	private Vector2 p_size = new Vector2(0,0);
	/// <summary>
	/// PositiveInfinity in x marks that no valid press is in progress.
	/// </summary>
	private Vector2 p_origin = new Vector2(float.PositiveInfinity,float.PositiveInfinity);
	private Vector2 p_launchPoint;
	
	private GameObject p_object;
	private bool p_once = false;
	private bool p_showingRoute = false;
	/// <summary>
	/// (-1,-1) means no route has been computed yet, so OnGUI draws nothing.
	/// </summary>
	private Vector2 p_0 = new Vector2(-1,-1);	
	private Vector2 p_y;
	private Vector2 p_x;
	
	public delegate void ThrowGestureEventHandler( Vector2 position );
	
	void Awake()
	{
		this.enabled = false;
	}
	
	public void Throw( GameObject i_go, bool i_once, Vector2 i_size, ThrowGestureEventHandler i_handler )
	{
		Throw( i_go, i_once, i_handler );
		// p_size is used only when _autoGetSize is false.
		p_size = i_size;
	}
		
	public void Throw( GameObject i_go, bool i_once, ThrowGestureEventHandler i_handler )
	{
		_object = i_go;
		p_once = i_once;
		ThrowGestureEvent = i_handler;
		this.enabled = true;
	}
	
	public void Finish()
	{
		this.enabled = false;
	}
	
	/// <summary>
	/// The branches use the angle's quadrant to pick which vertical edge (dist1) and which
	/// horizontal edge (dist2) the line can reach. The returned point is dist1 unless its y falls
	/// off screen. On an 800×600 screen, with the object at (200,100) and an angle of 45 degrees,
	/// dist1 is (800,700), which is off screen, so dist2, (700,600), is returned.
	/// </summary>
	private Vector2 ScreenBorderTarget( float i_angle )
	{
		Vector2 pos = (Vector2)Camera.main.WorldToScreenPoint( _object.transform.position );
		float tg = Mathf.Tan( i_angle*Mathf.Deg2Rad );
		
		Vector2 dist1;
		Vector2 dist2;
		Vector2 dist0 = pos;
		float x_h;
		float y_h;
		if( i_angle > 90 && i_angle <= 180 )
		{
			y_h = - pos.x * tg;
			x_h = ( CommonUtils.ScreenRect().height - pos.y ) / tg;
			dist1 = new Vector2( 0, y_h + dist0.y );
			dist2 = new Vector2( x_h + dist0.x, Screen.height );			
		}
		else if( i_angle > 180 && i_angle <= 270 )
		{
			y_h = - pos.x * tg;
			x_h = - pos.y / tg;
			dist1 = new Vector2( 0, y_h + dist0.y );
			dist2 = new Vector2( x_h + dist0.x, 0 );
		}
		else if( i_angle > 270 && i_angle <= 359 )
		{
			y_h = ( CommonUtils.ScreenRect().width - pos.x ) * tg;
			x_h = - pos.y / tg;
			dist1 = new Vector2( Screen.width, y_h + dist0.y );
			dist2 = new Vector2( x_h + dist0.x, 0 );
		}
		else
		{
			y_h = ( CommonUtils.ScreenRect().width - pos.x ) * tg;
			x_h = ( CommonUtils.ScreenRect().height - pos.y ) / tg;
			dist1 = new Vector2( Screen.width, y_h + dist0.y );
			dist2 = new Vector2( x_h + dist0.x, Screen.height );
		}
		
		// Route points in GUI coordinates: the object, the horizontal-edge hit and the
		// vertical-edge hit.
		p_0 = CommonUtils.ScreenToGUIPos( dist0 );
		p_x = CommonUtils.ScreenToGUIPos( dist2 );
		p_y = CommonUtils.ScreenToGUIPos( dist1 );
		
		p_showingRoute = true;
		
		if( dist1.y < 0 || dist1.y > Screen.height )
		{
			return dist2;
		}
		
		return dist1;		
	}

	private void Notify( Vector2 i_pos )
	{
		if( ThrowGestureEvent != null )
		{
			ThrowGestureEvent( i_pos );
		}
		// Disabling happens after the handler returns and uses p_once as it stands at that moment.
		if( p_once )
		{
			this.enabled = false;
		}
	}
	
	void OnGUI()
	{
		if( p_0.x == -1 && p_0.y == -1 )
		{
			return;
		}		
		
		if( !p_showingRoute )
		{
			return;
		}
		
		// Three 50-pixel markers, each tinted differently, at the object and at the two edge hits.
		Vector2 size = new Vector2( 50, 50 );
		GUI.color = new Color( 0.3f, 0.7f, 0.7f );
		GUI.DrawTexture( CommonUtils.RectFromVector2Centered( p_0, size ), _dragTexture );		
		GUI.color = new Color( 0.7f, 0.3f, 0.7f );
		GUI.DrawTexture( CommonUtils.RectFromVector2Centered( p_x, size ), _dragTexture );
		GUI.color = new Color( 0.7f, 0.7f, 0.3f );
		GUI.DrawTexture( CommonUtils.RectFromVector2Centered( p_y, size ), _dragTexture );
	}

	void Update()
	{
		if( Input.GetMouseButtonDown( 0 ) )
		{
			// Without _tapAnywhere, a press outside the object is ignored by invalidating the
			// origin.
			if( _tapAnywhere || TappedOverObject( CommonUtils.MousePosGet() ) )
			{
				p_origin = CommonUtils.MousePosGet();
			}
			else
			{
				p_origin.x = float.PositiveInfinity;
			}
		}
		else if( _showRoute && Input.GetMouseButton( 0 ) )
		{
			// While the button is held, the route is recomputed each frame only to update the
			// markers.
			float angle = GetCurrentAngle();
			if( angle != float.PositiveInfinity )
			{
				ScreenBorderTarget( angle );
			}
		}
		else if( Input.GetMouseButtonUp( 0 ) )
		{
			// Get current angle
			float angle = GetCurrentAngle();
			if( angle != float.PositiveInfinity )
			{
				Notify( ScreenBorderTarget( angle ) );
			}
			// Hides the markers after a release, whether or not a throw was reported.
			p_showingRoute = false;
		}
	}

	private bool TappedOverObject(Vector2 i_pos)
	{
		Rect hitRect = new Rect( 0, 0, 0, 0 );
		
		// The thrown object, which need not be the one holding this component.
		Vector3 position = _object.transform.position;
		Vector3 pointer = Camera.main.WorldToScreenPoint( position );
		hitRect.x = pointer.x;
		hitRect.y = pointer.y;
		
		Vector2 pixelSpaceSize = p_size;
		if( _autoGetSize )
		{
			// Projects the collider's world width and height onto the screen by shifting the
			// position along world x and y, so a collider is required when _autoGetSize is set.
			Vector3 spaceSize = _object.GetComponent<Collider>().bounds.size;
			Vector3 moveX = Camera.main.WorldToScreenPoint( position + new Vector3( spaceSize.x, 0, 0 ) );
			pixelSpaceSize.x = moveX.x - pointer.x;
			moveX = Camera.main.WorldToScreenPoint( position + new Vector3( 0, spaceSize.y, 0 ) );
			pixelSpaceSize.y = moveX.y - pointer.y;
		}
		hitRect.x -= pixelSpaceSize.x/2;
		hitRect.y -= pixelSpaceSize.y/2;
		hitRect.width = pixelSpaceSize.x;
		hitRect.height = pixelSpaceSize.y;
		
		return hitRect.Contains( i_pos );
	}	

	private float GetCurrentAngle()
	{
		float angle = float.PositiveInfinity;	
		p_launchPoint = CommonUtils.MousePosGet();	
		// No angle is produced unless a valid press exists and the pointer has moved more than
		// _launchMinDistance from it.
		if( p_origin.x != float.PositiveInfinity && p_origin.y != float.PositiveInfinity && 
			Vector2.Distance( p_launchPoint, p_origin ) > _launchMinDistance )
		{
			// Get angle to current position with origin in gesture start
			angle = Vector2.Angle( new Vector2( 1, 0 ), p_launchPoint - p_origin );
			// Vector2.Angle is unsigned (0 to 180), so a drag below the origin is mirrored to 360
			// - angle, giving a full counter-clockwise angle; dragging from (100,100) to (100,50)
			// gives 90, which becomes 270.
			if(  (p_launchPoint.y - p_origin.y) < 0 )
			{
				angle = 360 - angle;
			}
		}
		return angle;
	}

	public void OnDisable()
	{
		// Clears the origin so a press made before disabling cannot produce a throw.
		p_origin.x = float.PositiveInfinity;
	}
}

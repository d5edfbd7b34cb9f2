/*
 * Lets the player drag a scene object with the left mouse button and calls a handler on release,
 * either on any release or only when the pointer ends over a target. Each singleton keeps a list
 * of registered elements and enables itself only while that list is non-empty. At mouse down,
 * Update starts a drag on the first element under the pointer. While the drag lasts, a translucent
 * texture follows the pointer, and at mouse up the target is tested and DragEnd decides whether to
 * notify the element. DragAndDrop tests the objects' current state each time, by raycast or by
 * screen rectangle, while DragAndDropStatic fixes both rectangles when an element is registered.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Holds one draggable object, its optional target and the drop handler, and answers whether a
/// screen point or the current pointer is over either of them.
/// </summary>
public class DragAndDropElem
{
	private GameObject p_source;
    private GameObject p_dest;
	private bool p_withTarget;

	private Rect p_fromArea = new Rect( 0, 0, 0, 0 );
	private Rect p_toArea = new Rect( 0, 0, 0, 0 );
    /// <summary>
    /// Taken once in the constructor, so the source's test mode does not change if a collider is
    /// added or removed later.
    /// </summary>
    private bool p_hasCollider;
    private event DragAndDrop.DropEventHandler DropEvent;

	public DragAndDropElem( GameObject i_source, GameObject i_dest, bool i_withTarget, DragAndDrop.DropEventHandler i_handler )
	{
		p_source = i_source;
        p_dest = i_dest;
		p_withTarget = i_withTarget;
		DropEvent = i_handler;
        p_hasCollider = i_source.GetComponent<Collider>() != null;
	}

	public GameObject Source
	{
		get{ return p_source; }
	}

    public GameObject Dest
    {
        get { return p_dest; }
    }

	public bool WithTarget
	{
		get{ return p_withTarget; }
	}

	public void Notify()
	{
		if( DropEvent != null )
		{
			DropEvent( CommonUtils.MousePosGet() );
		}
	}

	/// <summary>
	/// Rebuilds the screen rectangles from the objects' current world positions and the main
	/// camera, so they follow moving objects. Each position is moved back by half the pixel size: a
	/// centre at (400,300) with size (100,60) becomes the corner (350,270). The target rectangle is
	/// zeroed when it is not requested or there is no target, and a zero-sized Rect contains no
	/// point.
	/// </summary>
	public void Calc( bool i_source, bool i_dest )
	{
		if( i_source )
		{
			Vector2 position = CommonUtils.Vector3To2( Camera.main.WorldToScreenPoint( p_source.transform.position ) );
			Vector2 pixelSize = (Vector2)CommonUtils.RendererPixelsSizeGet( p_source.GetComponent<Renderer>(), Camera.main );
			position -= pixelSize / 2;
			p_fromArea = CommonUtils.RectFromVector2( position, pixelSize );
		}

		if( i_dest && p_dest)
		{
			Vector2 position = CommonUtils.Vector3To2( Camera.main.WorldToScreenPoint( p_dest.transform.position ) );
			Vector2 pixelSize = (Vector2)CommonUtils.RendererPixelsSizeGet( p_source.GetComponent<Renderer>(), Camera.main );
			position -= pixelSize / 2;
			p_toArea = CommonUtils.RectFromVector2( position, pixelSize );
		}
		else
		{
			p_toArea = new Rect( 0, 0, 0, 0 );
		}
	}

	public bool IsIn( bool i_onSource, Vector2 i_pos )
	{
		// Only the side being asked about is rebuilt; asking about the source zeroes the target
		// rectangle.
		Calc( i_onSource, !i_onSource );
		if( i_onSource )
		{
			if( p_fromArea.Contains( i_pos ) )
			{
				return true;
			}
		}
		else
		{
			if( p_toArea.Contains( i_pos ) )
			{
				return true;
			}
		}
		return false;
	}

    /// <summary>
    /// Casts a ray from the main camera through the mouse position and checks whether the first
    /// collider hit is exactly the source or the target object; a hit on a child object does not
    /// count.
    /// </summary>
    private bool RayThrow(bool i_toSource)
    {
        bool isIn = false;
        RaycastHit hit;
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        if (Physics.Raycast(ray, out hit))
        {
            if (i_toSource && hit.transform.gameObject == p_source)
            {
                isIn = true;
            }
            else if (!i_toSource && hit.transform.gameObject == p_dest)
            {
                isIn = true;
            }
        }
        return isIn;
    }

    /// <summary>
    /// Chooses the test per side: objects with a collider use the physics raycast, and the others
    /// use the rectangle test at Input.mousePosition. The source's collider flag is cached, while
    /// the target's collider is looked up on each call.
    /// </summary>
    public bool TapCheck(bool i_onSource)
    {
        bool isIn = false;
        // The target is raycast only when it has a collider of its own.
        if( i_onSource ? p_hasCollider : p_dest.GetComponent<Collider>() != null )
        {
            isIn = RayThrow(i_onSource);
        }
        else
        {
            isIn = IsIn(i_onSource, Input.mousePosition);
        }
        return isIn;
    }
}

/// <summary>
/// Singleton that owns the list of object-based drags and runs the drag state machine in Update.
/// </summary>
public class DragAndDrop : Singleton<DragAndDrop, SingletonAutoCreatePolicy>
{
	public Texture2D _dragTexture;
	public float _size = 0.1f;

	private bool p_dragged = false;
	/// <summary>
	/// Index of the element being dragged, or -1 when idle; the mouse-down scan stops as soon as it
	/// is set.
	/// </summary>
	private int p_dragIndex = -1;
	private List<DragAndDropElem> p_list = new List<DragAndDropElem>();
	/// <summary>
	/// Comparand read by ExistsCheck; Add and Remove set it just before searching, since the List
	/// predicates receive only the element.
	/// </summary>
	private GameObject p_source = null;
	/// <summary>
	/// Set by Add, then overwritten by DragStart with the dragged element's flag, which is the
	/// value mouse up reads.
	/// </summary>
	private bool p_withTarget = false;
	private GameObject p_dragObject;

	public delegate void DropEventHandler( Vector2 position );
			
	/// <summary>
	/// Keeps Update off until something is registered; Add and Remove repeat this check after each
	/// change.
	/// </summary>
	void Start()
	{
		this.enabled = ( p_list.Count > 0 );		
	}

	/// <summary>
	/// Matches elements by the source object's instance ID, so a source is stored at most once.
	/// </summary>
	private bool ExistsCheck( DragAndDropElem i_elem )
	{
		if( i_elem.Source.GetInstanceID() == p_source.GetInstanceID() )
		{		
			return true;
		}
		return false;
	}

	/// <summary>
	/// Registers a drag that succeeds only when released over i_dest. If the source is already
	/// registered, the new element is not stored but is still returned; because Remove matches by
	/// source, passing that element to Remove deletes the stored one.
	/// </summary>
	public DragAndDropElem Add( GameObject i_source, GameObject i_dest, DropEventHandler i_handler )
	{
		p_withTarget = true;
		DragAndDropElem elem = new DragAndDropElem( i_source, i_dest, p_withTarget, i_handler );
		p_source = i_source;
		if( !p_list.Exists( ExistsCheck ) )
		{
			p_list.Add( elem );
		}
		this.enabled = ( p_list.Count > 0 );
		return elem;
	}

    /// <summary>
    /// Registers a drag with no target, so any release notifies the handler.
    /// </summary>
    public DragAndDropElem Add(GameObject i_source, DropEventHandler i_handler)
    {
        p_withTarget = false;
        DragAndDropElem elem = new DragAndDropElem(i_source, null, p_withTarget, i_handler);
        p_source = i_source;
        if (!p_list.Exists(ExistsCheck))
        {
            p_list.Add(elem);
        }
        this.enabled = (p_list.Count > 0);
        return elem;
    }

	/// <summary>
	/// Removes the first element with the same source object; an element that is not registered is
	/// ignored.
	/// </summary>
	public void Remove( DragAndDropElem i_elem )
	{
		p_source = i_elem.Source;
		int index = p_list.FindIndex( ExistsCheck );
		if( index >= 0 )
		{
			p_list.RemoveAt( index );
		}
		this.enabled = ( p_list.Count > 0 );
	}
	
	/// <summary>
	/// Marks the drag as active and copies the element's target flag for the mouse-up branch.
	/// </summary>
	private void DragStart( int i_index )
	{
		p_dragged = true;
		p_dragIndex = i_index;
		Highlight( true );
		p_withTarget = p_list[ p_dragIndex ].WithTarget;
	}
	
	/// <summary>
	/// Notifies on success, and on any release for elements without a target. It then returns to
	/// idle and destroys the drag marker.
	/// </summary>
	private void DragEnd( bool i_success )
	{
		if( i_success || !p_list[ p_dragIndex ].WithTarget )
		{
			p_list[ p_dragIndex ].Notify();
		}
		p_dragged = false;
		p_dragIndex = -1;
		Highlight( false );			
	}

	private void Highlight( bool i_on )
	{
		if( i_on )
		{
			p_dragObject = new GameObject( "Drag" );
			// Zero x and y scale leaves the GUITexture's size to pixelInset alone.
			p_dragObject.transform.localScale = new Vector3(0,0,1);
			p_dragObject.transform.position = new Vector3(0.5f,0.5f,0);
	        p_dragObject.AddComponent( typeof( GUITexture ) );
	        p_dragObject.GetComponent<GUITexture>().texture = _dragTexture;
	        // A square of Screen.height * _size pixels centred on the position; with a height of
	        // 1080 and _size 0.1 it is 108 pixels wide, with the inset starting at -54.
	        p_dragObject.GetComponent<GUITexture>().pixelInset = new Rect( - Screen.height * _size / 2, - Screen.height * _size / 2, Screen.height * _size, Screen.height * _size );
		    p_dragObject.GetComponent<GUITexture>().color = new Color(1,1,1,0.25f);
			// The pointer is divided by the screen size to give the 0 to 1 viewport position that
			// GUITexture uses; (960,540) on a 1920×1080 screen gives (0.5,0.5).
			p_dragObject.transform.position = new Vector3(CommonUtils.MousePosGet().x/ Screen.width, CommonUtils.MousePosGet().y/ Screen.height, 0);
		}
		else
		{
			Destroy( p_dragObject );
		}		
	}

	void Update()
	{
        if (Input.GetMouseButtonDown(0))
		{
			// The count is read once, and the scan stops at the first source under the pointer, so
			// with overlapping sources the earliest registered one wins.
			for( int i = 0, size = p_list.Count; i < size && p_dragIndex < 0; i++ )
			{
				if( p_list[i].TapCheck( true ) )
				{
					DragStart( i );					
				}
			}
		}
		if( Input.GetMouseButtonUp(0) )
		{
			if ( p_dragged )
			{
				// Elements without a target succeed on any release.
				if( p_withTarget )
				{		
					if( p_list[ p_dragIndex ].TapCheck( false ) )
					{
						DragEnd( true );
					}
					else
					{
						DragEnd( false );
					}
				}
				else
				{		
					DragEnd( true );				
				}
			}
		}
		
		// Keeps the marker under the pointer on each frame of a drag; Unity's bool conversion
		// skips a destroyed marker.
		if( p_dragged && p_dragObject )
		{
			p_dragObject.transform.position = new Vector3(CommonUtils.MousePosGet().x/ Screen.width, CommonUtils.MousePosGet().y/ Screen.height, 0);
		}
	}
}

/// <summary>
/// Holds fixed screen rectangles for a drag source and its optional target, captured when
/// registered, along with the drop handler.
/// </summary>
public class DragAndDropStaticElem
{
	private bool p_withTarget;
	
	private Rect p_fromArea = new Rect( 0, 0, 0, 0 );
	private Rect p_toArea = new Rect( 0, 0, 0, 0 );
	private event DragAndDropStatic.DropEventHandler DropEvent;
			
	public DragAndDropStaticElem( Rect i_fromArea, Rect i_toArea, bool i_withTarget, DragAndDropStatic.DropEventHandler i_handler )
	{
		p_fromArea = i_fromArea;
		p_toArea = i_toArea;
		p_withTarget = i_withTarget;
		DropEvent = i_handler;
	}
			
	public Rect FromArea
	{
		get{ return p_fromArea; }
	}
	
	public Rect ToArea
	{
		get{ return p_toArea; }
	}

	public bool WithTarget
	{
		get{ return p_withTarget; }
	}
	
	public void Notify()
	{
		if( DropEvent != null )
		{
			DropEvent( CommonUtils.MousePosGet() );
		}
	}
}

/// <summary>
/// Rectangle-based variant: the rectangles do not follow the objects after Add, so later movement
/// or camera changes are not seen.
/// </summary>
public class DragAndDropStatic : Singleton<DragAndDropStatic, SingletonAutoCreatePolicy>
{
	public Texture2D _dragTexture;
	public float _size = 0.1f;
		
	private bool p_dragged = false;
	private int p_dragIndex = -1;
	private List<DragAndDropStaticElem> p_list = new List<DragAndDropStaticElem>();
		
	private bool p_withTarget = false;
	/// <summary>
	/// p_fromArea is the comparand for ExistsCheck and is also overwritten during the mouse-down
	/// scan; p_toArea holds the dragged element's target rectangle from DragStart until mouse up.
	/// </summary>
	private Rect p_fromArea = new Rect( 0, 0, 0, 0 );
	private Rect p_toArea = new Rect( 0, 0, 0, 0 );
	private GameObject p_dragObject;
	
	public delegate void DropEventHandler( Vector2 position );
			
	public void Start()
	{
		this.enabled = ( p_list.Count > 0 );		
	}
	
	/// <summary>
	/// Duplicates are found by equal source rectangles, so two objects with the same screen spot
	/// and size count as one.
	/// </summary>
	private bool ExistsCheck( DragAndDropStaticElem i_elem )
	{
		if( i_elem.FromArea == p_fromArea )
		{		
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// The source rectangle uses i_from's renderer and the target rectangle i_to's.
	/// </summary>
	public DragAndDropStaticElem Add( GameObject i_from, GameObject i_to, DropEventHandler i_handler )
	{
		// Screen positions and sizes are measured once, here, through the main camera.
		Vector2 position = CommonUtils.Vector3To2( Camera.main.WorldToScreenPoint( i_from.transform.position ) );
        Vector2 position1 = CommonUtils.Vector3To2(Camera.main.WorldToScreenPoint(i_to.transform.position));
        Vector2 pixelSize = (Vector2)CommonUtils.RendererPixelsSizeGet(i_from.GetComponent<Renderer>(), Camera.main);
        Vector2 pixelSize1 = (Vector2)CommonUtils.RendererPixelsSizeGet(i_to.GetComponent<Renderer>(), Camera.main);
		// Moving back by half the size turns each centre into the rectangle's corner.
		position -= pixelSize / 2;
        position1 -= pixelSize1 / 2;

		p_fromArea = CommonUtils.RectFromVector2( position, pixelSize );
        p_toArea = CommonUtils.RectFromVector2( position1, pixelSize1 );
		p_withTarget = true;
		DragAndDropStaticElem elem = new DragAndDropStaticElem( p_fromArea, p_toArea, p_withTarget, i_handler );
		if( !p_list.Exists( ExistsCheck ) )
		{
			p_list.Add( elem );
		}
		this.enabled = ( p_list.Count > 0 );
		return elem;
	}
	
	public DragAndDropStaticElem Add( GameObject i_from, DropEventHandler i_handler )
	{
		Vector2 position = CommonUtils.Vector3To2( Camera.main.WorldToScreenPoint( i_from.transform.position ) );
		Vector2 pixelSize = (Vector2)CommonUtils.RendererPixelsSizeGet( i_from.GetComponent<Renderer>(), Camera.main );
		position -= pixelSize / 2;

		p_fromArea = CommonUtils.RectFromVector2( position, pixelSize );
		// An empty target rectangle; with p_withTarget false it is never tested.
		p_toArea = new Rect( 0, 0, 0, 0 );
		p_withTarget = false;
		DragAndDropStaticElem elem = new DragAndDropStaticElem( p_fromArea, p_toArea, p_withTarget, i_handler );
		if( !p_list.Exists( ExistsCheck ) )
		{
			p_list.Add( elem );
		}
		this.enabled = ( p_list.Count > 0 );
		return elem;
	}
	
	public void Remove( DragAndDropStaticElem i_elem )
	{
		// Matching is by source rectangle, so the first element with the same area is removed.
		p_fromArea = i_elem.FromArea;
		int index = p_list.FindIndex( ExistsCheck );
		if( index >= 0 )
		{
			p_list.RemoveAt( index );
		}
		this.enabled = ( p_list.Count > 0 );
	}
	
	private void DragStart( int i_index )
	{
		p_dragged = true;
		p_dragIndex = i_index;
		Highlight( true );
		// The target rectangle is copied here because mouse up tests p_toArea rather than the
		// list.
		p_toArea = p_list[ p_dragIndex ].ToArea;
		p_withTarget = p_list[ p_dragIndex ].WithTarget;
	}
	
	private void DragEnd( bool i_success )
	{
		// Unlike DragAndDrop.DragEnd, this reads the flag copied in DragStart.
		if( i_success || !p_withTarget )
		{
			p_list[ p_dragIndex ].Notify();
		}
		p_dragged = false;
		p_dragIndex = -1;
		Highlight( false );			
	}

	private void Highlight( bool i_on )
	{
		if( i_on )
		{
			p_dragObject = new GameObject( "Drag" );
			p_dragObject.transform.localScale = new Vector3(0,0,1);
			p_dragObject.transform.position = new Vector3(0.5f,0.5f,0);
	        p_dragObject.AddComponent( typeof( GUITexture ) );
	        p_dragObject.GetComponent<GUITexture>().texture = _dragTexture;
	        p_dragObject.GetComponent<GUITexture>().pixelInset = new Rect( - Screen.height * _size / 2, - Screen.height * _size / 2, Screen.height * _size, Screen.height * _size );
		    p_dragObject.GetComponent<GUITexture>().color = new Color(1,1,1,0.25f);
			p_dragObject.transform.position = new Vector3(CommonUtils.MousePosGet().x/ Screen.width, CommonUtils.MousePosGet().y/ Screen.height, 0);
		}
		else
		{
			Destroy( p_dragObject );
		}		
	}

	void Update()
	{
		if( Input.GetMouseButtonDown(0) )
		{
			for( int i = 0, size = p_list.Count; i < size && p_dragIndex < 0; i++ )
			{
				// Tests the pointer against each stored source rectangle, leaving p_fromArea
				// holding the last one checked.
				p_fromArea = p_list[i].FromArea;
				if( p_fromArea.Contains( CommonUtils.MousePosGet() ) )
				{
					Debug.Log("Drag..."+i);
					DragStart( i );					
				}
			}
		}
		if( Input.GetMouseButtonUp(0) )
		{
			if ( p_dragged )
			{
				if( p_withTarget )
				{		
					if( p_toArea.Contains( CommonUtils.MousePosGet() ) )
					{
						DragEnd( true );
					}
					else
					{
						DragEnd( false );
					}
				}
				else
				{		
					DragEnd( true );				
				}
			}
		}
		
		if( p_dragged && p_dragObject )
		{
			p_dragObject.transform.position = new Vector3(CommonUtils.MousePosGet().x/ Screen.width, CommonUtils.MousePosGet().y/ Screen.height, 0);
		}
	}
}

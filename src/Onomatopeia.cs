/*
 * Animates one onomatopoeia through grow, show and decline phases. The private Create applies a
 * config's material, size and anchor offsets to the scalable child and its panel grandchild, and
 * aims the look-at component at the main camera. Update scales the child up over the grow time,
 * waits out the lifetime, then gives the object back to InstanceManager. Play starts an instance
 * that was prepared without playing.
 */
using UnityEngine;

public class Onomatopeia : MonoBehaviour {
	public OnomatoConfig _config;

	public enum State{
		Grow,
		Show,
		Decline,
	}

	private Vector3 p_scale0 = new Vector3( 0.0f , 0.0f , 0.0f );
	private readonly Vector3 cp_scaleF = new Vector3( 1.0f , 1.0f , 1.0f );

	private Transform p_scalableObj;
	private GameObject p_panelObj;
	private FakeChild p_fChild;
	private SmoothLookAt p_lookAt;

	private State p_state;
	private Vector2 p_scale;
	private float p_progress;

	private Vector3 p_scalableObjOrigPos;
	private Vector3 p_panelObjOrigPos;

	/// <summary>
	/// Needs a child that has its own child; the component starts disabled, so Update does not run
	/// until Create or Play enables it.
	/// </summary>
	void Awake(){
		p_scalableObj = transform.GetChild( 0 );
		p_panelObj = p_scalableObj.GetChild( 0 ).gameObject;
		p_fChild = GetComponent<FakeChild>();

		p_scalableObjOrigPos = p_scalableObj.transform.localPosition;
		p_panelObjOrigPos = p_panelObj.transform.localPosition;

		enabled = false;
	}

	public void CreateButDontPlay( OnomatoConfig i_config ){
		Create( i_config , false );
	}

	public void Create( OnomatoConfig i_config ){
		Create( i_config , true );
	}

	private void Create( OnomatoConfig i_config , bool i_play ){
		_config = i_config;

		// Config sizes are divided by 1000: a 500 by 250 size gives a ratio of 0.5 by 0.25, used
		// for the anchor offsets and the panel scale.
		Vector2 scaleRatio = new Vector2( _config._size.x / 1000.0f , _config._size.y / 1000.0f );

		p_progress = 0.0f;
		p_state = State.Grow;

		// Starting scale relative to full size: an initial 100 by 50 against a size of 500 by 250
		// gives 0.2 by 0.2, with z left at 0.
		p_scale0 = new Vector3( _config._grow._initialSize.x / _config._size.x , _config._grow._initialSize.y / _config._size.y );

		p_panelObj.renderer.material = _config._material;

		p_scalableObj.transform.localPosition = p_scalableObjOrigPos;
		p_panelObj.transform.localPosition = p_panelObjOrigPos;
		// For edge and corner anchors the root moves by ratio times 5 (2.5 for ratio 0.5) and the
		// scalable child moves back by the same amount, so it keeps its world position while the
		// panel shifts off its origin in x and z; other anchors such as MiddleCenter get no shift.
		switch( _config._anchor ){
		case TextAnchor.LowerLeft:
			transform.Translate( -scaleRatio.x * 5.0f , scaleRatio.y * 5.0f , 0.0f , Space.World );
			p_scalableObj.Translate( scaleRatio.x * 5.0f , -scaleRatio.y * 5.0f , 0.0f , Space.World );
			p_panelObj.transform.Translate( -scaleRatio.x * 5.0f , 0 , -scaleRatio.y * 5.0f , Space.World );
		break;
		case TextAnchor.LowerCenter:
			transform.Translate( 0.0f , scaleRatio.y * 5.0f , 0.0f , Space.World );
			p_scalableObj.Translate( 0.0f , -scaleRatio.y * 5.0f , 0.0f , Space.World );
			p_panelObj.transform.Translate( 0.0f , 0 , -scaleRatio.y * 5.0f , Space.World );
		break;
		case TextAnchor.LowerRight:
			transform.Translate( scaleRatio.x * 5.0f , scaleRatio.y * 5.0f , 0.0f , Space.World );
			p_scalableObj.Translate( -scaleRatio.x * 5.0f , -scaleRatio.y * 5.0f , 0.0f , Space.World );
			p_panelObj.transform.Translate( scaleRatio.x * 5.0f , 0.0f , -scaleRatio.y * 5.0f , Space.World );
		break;
		case TextAnchor.MiddleLeft:
			transform.Translate( -scaleRatio.x * 5.0f , 0.0f , 0.0f , Space.World );
			p_scalableObj.Translate( scaleRatio.x * 5.0f , 0.0f , 0.0f , Space.World );
			p_panelObj.transform.Translate( -scaleRatio.x * 5.0f , 0 , 0.0f , Space.World );
		break;
		case TextAnchor.MiddleRight:
			transform.Translate( scaleRatio.x * 5.0f , 0.0f , 0.0f , Space.World );
			p_scalableObj.Translate( -scaleRatio.x * 5.0f , 0.0f , 0.0f , Space.World );
			p_panelObj.transform.Translate(  scaleRatio.x * 5.0f , 0 , 0.0f , Space.World );
		break;
		case TextAnchor.UpperLeft:
			transform.Translate( -scaleRatio.x * 5.0f , -scaleRatio.y * 5.0f , 0.0f , Space.World );
			p_scalableObj.Translate( scaleRatio.x * 5.0f , scaleRatio.y * 5.0f , 0.0f , Space.World );
			p_panelObj.transform.Translate( -scaleRatio.x * 5.0f , 0 , scaleRatio.y * 5.0f , Space.World );
		break;
		case TextAnchor.UpperCenter:
			transform.Translate( 0.0f , -scaleRatio.y * 5.0f , 0.0f , Space.World );
			p_scalableObj.Translate( 0.0f , scaleRatio.y * 5.0f , 0.0f , Space.World );
			p_panelObj.transform.Translate( 0.0f , 0 , scaleRatio.y * 5.0f , Space.World );
		break;
		case TextAnchor.UpperRight:
			transform.Translate( scaleRatio.x * 5.0f , -scaleRatio.y * 5.0f , 0.0f , Space.World );
			p_scalableObj.Translate( -scaleRatio.x * 5.0f , scaleRatio.y * 5.0f , 0.0f , Space.World );
			p_panelObj.transform.Translate( scaleRatio.x * 5.0f , 0.0f , scaleRatio.y * 5.0f , Space.World );
		break;
		}

		p_scalableObj.localScale = p_scale0;
		p_panelObj.transform.localScale = new Vector3( scaleRatio.x , 1.0f , scaleRatio.y );

		p_lookAt = GetComponent<SmoothLookAt>();

		if( Camera.main ){
			p_lookAt.target = Camera.main.transform;
		}

		if( p_fChild != null && p_fChild._parent != null ){
			p_fChild._localPosition = transform.position - p_fChild._parent.transform.position;
		}

		// enabled follows i_play, so an instance created without playing stays still until Play.
		CommonUtils.ActiveStateSet( gameObject , true , i_play );
		enabled = i_play;
	}

	/// <summary>
	/// After the normal setup it stops the look-at, fixes the yaw at 180 degrees and multiplies the
	/// panel scale by 100, so 0.5 by 0.25 becomes 50 by 25.
	/// </summary>
	public void CreateEx( OnomatoConfig i_config , bool i_play ){
		Create( i_config , i_play );
		p_lookAt.enabled = false;
		transform.localEulerAngles = new Vector3( 0.0f , 180.0f , 0.0f );
		p_panelObj.transform.localScale = new Vector3( p_panelObj.transform.localScale.x * 100.0f , 1.0f, p_panelObj.transform.localScale.z * 100.0f );
	}

	/// <summary>
	/// Hands the current parent to FakeChild along with the present world offset, then detaches, so
	/// an instance the manager parented stops being a real child before it animates.
	/// </summary>
	public void Play(){
		if( transform.parent != null ){
			if( p_fChild != null ){
				p_fChild._parent = transform.parent;
				p_fChild._localPosition = transform.position - p_fChild._parent.transform.position;
			}
			transform.parent = null;
		}
		CommonUtils.ActiveStateSet( gameObject , true , true );
		enabled = true;
	}

	void Update(){
		if( Camera.main ){
			p_lookAt.target = Camera.main.transform;
		}

		if( p_state == State.Grow ){
			// Progress runs from 0 to 1 over the grow time: 0.5 s at 60 fps adds about 0.033 per
			// frame, and once past 1 the scale snaps to full and the show phase starts.
			p_progress += Time.deltaTime / _config._grow._time;

			if( p_progress > 1.0f ){
				p_scalableObj.localScale = cp_scaleF;
				p_progress = 0.0f;
				p_state = State.Show;
			}
			else {
				p_scalableObj.localScale = Mathfx.Berp( p_scale0 , cp_scaleF , p_progress );
			}
		}
		else if( p_state == State.Show ){
			p_progress += Time.deltaTime / _config._lifeTime;

			if( p_progress > 1.0f ){
				p_progress = 0.0f;
				p_state = State.Decline;
			}
		}
		else if( p_state == State.Decline ){
			// Decline has no animation; on its first frame the object goes back to
			// InstanceManager, so visible time is about grow time plus lifetime.
			InstanceManager.Instance.InstanceReturn( this.gameObject );
		}
	}
}

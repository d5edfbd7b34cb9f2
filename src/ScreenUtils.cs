using UnityEngine;

/// <summary>
/// A matrix calculation based approach to screen size and resolution. This may be
/// useful for consistency between resolutions.
/// </summary>
public static class ScreenUtils
{
	#region Matrix properties
	public static Matrix4x4 _matrix;
	public static Vector2   _offset;
	public static float 	_scale;
	/// <summary>
	/// Design resolution, whose ratio 1152/768 equals _defaultRatio of 3:2.
	/// </summary>
	public static Vector2	_defaultRes	= new Vector2( 1152, 768 );
	public static float		_defaultRatio = 3f / 2f;
	#endregion
	
	/// <summary>
	/// Static initializer for static properties
	/// </summary>	
	public static void GUIScaleInit()
	{
		int p;
		
		// A screen of exactly 3:2 is scaled with no offset.
		p = IsMorePanoramic();
		if( p == 1 )
		{
			MatrixCalc(true);
		}
		else if( p == -1 )
		{
			MatrixCalcIPad(true);
		}
		else
		{
			MatrixCalc(false);
		}
	}
	
	/// <summary>
	/// Determine if the provided resolution has a ratio larger, smaller or equal
	/// to the design resolution ratio (3:2).
	/// </summary>
	/// <returns>
	///  1 for larger panoramic ratio 
	///  0 for equal ratio
	/// -1 for smaller ratio
	/// </returns>
	public static int IsMorePanoramic()
	{
		int 	r;
		float	a;
		
		r = 0;
		// At 1920x1080 the ratio is 1.78 and the method returns 1. At 1024x768 it is 1.33 and
		// returns -1.
		a = (float)Screen.width / (float)Screen.height;
		
		if( a > _defaultRatio )
		{
			++r;
		}
		else if( a < _defaultRatio )
		{
			--r;
		}
		
		return r;
	}
	
	/// <summary>
	/// Both branches scale by height and centre the design width horizontally. At 1024x768, s = 1
	/// and ox = (1024 - 1152) / 2 = -64, while oy stays 0.
	/// </summary>
	public static void MatrixCalcIPad( bool i_offset )
	{
		float	s, ox, oy;
		
		s = 0;
		ox = 0;
		oy = 0;
		_matrix = Matrix4x4.identity;
		
		if( (float)Screen.width / (float)Screen.height >
			_defaultRes.x         / _defaultRes.y )
		{
			s = (float)Screen.height / _defaultRes.y;

			if( i_offset )
			{
			ox = (Screen.width - _defaultRes.x * s)*0.5f;
			}
		}
		else
		{
			s = (float)Screen.height / _defaultRes.y;

			if( i_offset )
			{
			ox = (Screen.width - _defaultRes.x * s)*0.5f;
			}
		}
		
		Debug.Log("Screen " + Screen.width + "x" + Screen.height);
		Debug.Log("Matrix scale " + s);
		Debug.Log("Matrix offset " + ox + "x" + oy);
		
		_scale = s;
        _matrix.SetTRS(new Vector3(ox, oy, 0), Quaternion.identity, new Vector3(s, s, s));
	}	
	
	public static void MatrixCalc( bool i_offset )
	{
		_matrix = CommonUtils.GUIMatrixCalc( _defaultRes.x, _defaultRes.y, true, out _scale );
	}
	
	/// <summary>
	/// Scale vector based on actual resolution
	/// </summary>
	public static Vector2 Scale( Vector2 i_vector )
	{
		return Vector2.Scale( i_vector, Scale() );
	}	
	
	/// <summary>
	/// Scale value based on actual resolution
	/// </summary>
	public static Vector2 Scale()
	{
		// Each axis is scaled separately, so the aspect ratio is not kept. At 2304x768 the result
		// is (2, 1).
		Vector2	s;
		
		s = new Vector2( Screen.width, Screen.height );
		s.x = s.x / _defaultRes.x;
		s.y = s.y / _defaultRes.y;
		
		return s;
	}
}

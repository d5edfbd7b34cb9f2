using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.IO;

public class CommonUtils : MonoBehaviour
{
    //exit the game
    public static void ExitApp()
    {
        Application.Quit();
    }

    //get the decoded encoded url
    public static string UrlDecode( string i_url )
    {
        string ret = WWW.UnEscapeURL( i_url );
        // Entity replacement runs after unescaping to reverse UrlEncode, which applies entities
        // before escaping; the ampersand goes last, as it went first there.
        ret = ret.Replace( "&lt;", "<" ).Replace("&gt;", ">").Replace("&quot;","\"").Replace( "&amp;", "&" );
        return ret;
    }

    //how is the url escaped in Unity?
    public static string UrlEncode( string i_url )
    {
        // Ampersand must be replaced first, or the ampersands of the other entities would be
        // escaped again.
        string ret = i_url.Replace( "&", "&amp;" ).Replace( "<", "&lt;" ).Replace( ">", "&gt;" ).Replace( "\"", "&quot;" );
        return WWW.EscapeURL( ret );
    }

    //helper method to get the md5 sum of a string
    public static string Md5Sum( string strToEncrypt )
    {
        System.Text.UTF8Encoding ue = new System.Text.UTF8Encoding();
        byte[] bytes = ue.GetBytes( strToEncrypt );

        // encrypt bytes
        System.Security.Cryptography.MD5CryptoServiceProvider md5 = new System.Security.Cryptography.MD5CryptoServiceProvider();
        byte[] hashBytes = md5.ComputeHash( bytes );

        // Convert the encrypted bytes back to a string (base 16)
        string hashString = "";

        for ( int i = 0; i < hashBytes.Length; i++ )
        {
            hashString += Convert.ToString( hashBytes[i], 16 ).PadLeft( 2, '0' );
        }

        // The loop already yields 32 hex digits for an MD5 hash, because each byte is padded to
        // two characters.
        return hashString.PadLeft( 32, '0' );
    }

    public static string Md5Sum( Stream i_stream )
    {
        MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
        byte[] hashBytes = md5.ComputeHash( i_stream );

        // Convert the encrypted bytes back to a string (base 16)
        string hashString = "";

        for ( int i = 0; i < hashBytes.Length; i++ )
        {
            hashString += Convert.ToString( hashBytes[i], 16 ).PadLeft( 2, '0' );
        }

        return hashString.PadLeft( 32, '0' );
    }

    public static Component ComponentTypeGet<T>( GameObject go )
    {
        Component ret = null;
        // Returns the first component of type T, or null when the object has none.
        Component[] arr = go.GetComponents( typeof( T ) );
        if ( arr.Length > 0 )
            ret = arr[0];
        return ret;
    }

    public static T ImplementationGet<T>( GameObject go ) where T : class
    {
        // Plain checks by "is" let interfaces match, which the typed GetComponent overloads
        // reject.
        foreach ( Component c in go.GetComponents<Component>() )
        {
            if ( c is T )
                return c as T;
        }

        return null;
    }


    public static List<T> ImplementationsGet<T>( GameObject go ) where T : class
    {
        List<T> ret = new List<T>();

        foreach ( Component c in go.GetComponents<Component>() )
        {
            if ( c is T )
                ret.Add( c as T );
        }

        return ret;
    }


    public static T GetComponentInChildren<T>( GameObject go, bool includeInactive ) where T: UnityEngine.Component
    {
        T[] components = go.GetComponentsInChildren<T>( includeInactive );

        return components.Length > 0 ? components[0] : null;
    }

    public static T ImplementationGetInChildren<T>( GameObject go, bool includeInactive ) where T : class
    {
        foreach ( Component c in go.GetComponentsInChildren<Component>( includeInactive ) )
        {
            if ( c is T )
                return c as T;
        }

        return null;
    }


    public static List<T> ImplementationsGetInChildren<T>( GameObject go, bool includeInactive ) where T : class
    {
        List<T> ret = new List<T>();

        foreach ( Component c in go.GetComponentsInChildren<Component>( includeInactive ) )
        {
            if ( c is T )
                ret.Add( c as T );
        }

        return ret;
    }

    //Use this instead of normal RaycastAll because the normal method doesn't sort the results
    public static RaycastHit[] RaycastAllSorted( Ray ray, float distance, int layers )
    {
        // Physics.RaycastAll returns hits in no guaranteed order; sorting by distance puts the
        // nearest first.
        RaycastHit[] result = Physics.RaycastAll( ray, distance, layers );

        //compare distances to sort the results
        System.Array.Sort( result, ( RaycastHit a, RaycastHit b ) => { return a.distance.CompareTo( b.distance ); } );

        return result;
    }

    public static string FormatMinutesAndSeconds( float i_totalSeconds )
    {
        string ret = null;

        try
        {
            float secs = i_totalSeconds;
            // Negative durations are shown as 00:00.
            if ( secs < 0 )
                secs = 0;

            // Minutes go past 59 for an hour or longer. Fractional seconds are truncated.
            ret = ( (int)secs / 60 ).ToString( "00" ) + ":" + ( (int)secs % 60 ).ToString( "00" );
        }
        catch ( Exception e )
        {
            Debug.LogWarning( "Time format error" );
        }
        
        return ret;
    }

    //return the greater of the two parameters taking signs into account.
    public static float MaxSigned( float i_a, float i_b )
    {
        // Compares magnitudes, not signed values: MaxSigned(-5, 3) returns -5. On equal magnitudes
        // i_b wins.
        if ( Mathf.Abs( i_a ) > Mathf.Abs( i_b ) )
            return i_a;
        else
            return i_b;
    }

    //return the absolute greater value of the two
    public static float MaxAbs( float i_a, float i_b )
    {
        return Mathf.Abs( MaxSigned( i_a, i_b ) );
    }

    //emits sound at camera
    public static AudioSource OneShotAudio( AudioClip i_audio )
    {
        // Depends on Camera.main existing; with no camera tagged main this throws.
        return OneShotAudio( i_audio, Camera.main.transform );
    }

    public static AudioSource OneShotAudio( AudioClip i_audio, Transform i_transform )
    {
        AudioSource ret = null;
        if ( i_audio != null && i_transform != null )
            ret = OneShotAudio( i_audio, i_transform.position, null );
        return ret;
    }

    //emits sound at specific position with custom settings
    public static AudioSource OneShotAudio( AudioClip i_audio, Vector3 i_pos, Action<AudioSource> i_settingsCallback )
    {
        if ( i_audio == null )
            return null;

        //play the audio clip by a temporary sound source
        GameObject tempGO = new GameObject( "TempAudio" );
        tempGO.transform.position = i_pos;

        //create the source
        AudioSource aSource = tempGO.AddComponent<AudioSource>();
        aSource.clip = i_audio;

        //user hook for audio customization (prior to Play)
        if ( i_settingsCallback != null )
            i_settingsCallback( aSource );

        aSource.Play(); // start the sound

        // The temporary object is destroyed after the clip length, so a callback changing pitch
        // can cut the sound short or leave silence.
        Destroy( tempGO, i_audio.length ); // destroy object after clip duration

        return aSource;
    }

    public static void VisibilitySet( GameObject i_obj, bool i_visible )
    {
        // Only active objects are searched here, unlike MaterialSet, which includes inactive
        // children.
        Renderer[] renderers = i_obj.GetComponentsInChildren<Renderer>();
        foreach ( Renderer r in renderers )
            r.enabled = i_visible;
    }

    public static void MaterialSet( GameObject i_obj, Material i_mat )
    {
        if ( i_obj != null && i_mat != null )
        {
            Renderer[] arr = i_obj.GetComponentsInChildren<Renderer>( true );
            foreach ( Renderer r in arr )
                r.sharedMaterial = i_mat;
        }
    }

    public static void MaterialChange( GameObject i_obj, Material i_oldMat, Material i_mat )
    {
        if ( i_obj != null && i_oldMat != null && i_mat != null )
        {
            Renderer[] arr = i_obj.GetComponentsInChildren<Renderer>( true );
            // Compares by reference; renderers using an instance copy of the old material are left
            // unchanged.
            foreach ( Renderer r in arr )
                if ( r.sharedMaterial == i_oldMat )
                    r.sharedMaterial = i_mat;
        }
    }

    //clones the color argument but renumbers its alpha
    public static Color AlphaSet( Color i_color, float i_alpha )
    {
        return new Color( i_color.r, i_color.g, i_color.b, i_alpha );
    }

    //allows for control over disabling/enabling all the children parented to i_obj, and then manually disabling/enabling i_obj itself last to avoid unnecessary/recursive behavior that could occur if using SetActive(..) method within OnEnabled/OnDisabled scripts. i.e. Parent enables/disables child.
    public static void ActiveStateSet( GameObject i_obj, bool i_myState, bool i_childrenState )
    {
        if ( i_obj )
        {
            // Children are set before the parent so the parent's own enable or disable handlers
            // see children already in their final state.
            foreach ( Transform child in i_obj.transform )
                child.gameObject.SetActive( i_childrenState );

            i_obj.SetActive( i_myState );
        }
    }
    //allows for control over disabling/enabling all the children parented to i_trans, and then manually disabling/enabling i_trans itself last to avoid unnecessary/recursive behavior that could occur if using SetActive(..) method within OnEnabled/OnDisabled scripts. i.e. Parent enables/disables child.
    public static void ActiveStateSet( Transform i_trans, bool i_myState, bool i_childrenState )
    {
        if ( i_trans )
        {
            foreach ( Transform child in i_trans )
                child.gameObject.SetActive( i_childrenState );

            i_trans.gameObject.SetActive( i_myState );
        }
    }

    //set axix but return vector
    public static Vector3 TransformPosSet( Vector3 i_transformPos, float i_val, EAxis i_axis )
    {
        if ( i_axis == EAxis.X ) { i_transformPos = new Vector3( i_val, i_transformPos.y, i_transformPos.z ); return i_transformPos; }
        else if ( i_axis == EAxis.Y ) { i_transformPos = new Vector3( i_transformPos.x, i_val, i_transformPos.z ); return i_transformPos; }
        else if ( i_axis == EAxis.Z ) { i_transformPos = new Vector3( i_transformPos.x, i_transformPos.y, i_val ); return i_transformPos; }
        return i_transformPos;
    }

    //returns the entire heirarchical string of object name
    public static string GetFullHierarchyName( Transform t )
    {
        // Recursion goes up to the root, so the result reads root first, joined by slashes.
        if ( t == null )
            return string.Empty;
        else if ( t.parent == null )
            return t.name;
        else
            return GetFullHierarchyName( t.parent ) + "/" + t.name;
    }

    //adds axis but return vector
    public static Vector3 TransformPosAdd( Vector3 i_transformPos, float i_val, EAxis i_axis )
    {
        if ( i_axis == EAxis.X ) { i_transformPos = new Vector3( i_transformPos.x + i_val, i_transformPos.y, i_transformPos.z ); return i_transformPos; }
        else if ( i_axis == EAxis.Y ) { i_transformPos = new Vector3( i_transformPos.x, i_transformPos.y + i_val, i_transformPos.z ); return i_transformPos; }
        else if ( i_axis == EAxis.Z ) { i_transformPos = new Vector3( i_transformPos.x, i_transformPos.y, i_transformPos.z + i_val ); return i_transformPos; }
        return i_transformPos;
    }

    //scales axis but return vector
    public static Vector3 TransformPosMult( Vector3 i_transformPos, float i_val, EAxis i_axis )
    {
        if ( i_axis == EAxis.X ) { i_transformPos = new Vector3( i_transformPos.x * i_val, i_transformPos.y, i_transformPos.z ); return i_transformPos; }
        else if ( i_axis == EAxis.Y ) { i_transformPos = new Vector3( i_transformPos.x, i_transformPos.y * i_val, i_transformPos.z ); return i_transformPos; }
        else if ( i_axis == EAxis.Z ) { i_transformPos = new Vector3( i_transformPos.x, i_transformPos.y, i_transformPos.z * i_val ); return i_transformPos; }
        return i_transformPos;
    }

    //set vector3 axis
    public static Vector3 Vector3AxisSet( Vector3 i_vector3, float i_val, EAxis i_axis )
    {
        return TransformPosSet( i_vector3, i_val, i_axis );
    }

    //relative vector3 axis set
    public static Vector3 Vector3AxisAdd( Vector3 i_vector3, float i_val, EAxis i_axis )
    {
        return TransformPosAdd( i_vector3, i_val, i_axis );
    }

    /// <summary>
    /// Projects a vector onto a plane defined by a normal orthogonal to the plane.
    /// From: http://forum.unity3d.com/threads/45999-Easy-Projection-Onto-Plane-problem
    /// </summary>
    /// <param name="vector">the vector to be projected</param>
    /// <param name="planeNormal">the plane normal along which the vector should be projected</param>
    /// <returns></returns>
    public static Vector3 ProjectOntoPlane( Vector3 i_vector, Vector3 i_planeNormal )
    {
        // Removes the component along the normal; this is correct only for a unit-length normal.
        return i_vector - Vector3.Dot( i_vector, i_planeNormal ) * i_planeNormal;
    }

    //clone Vector3
    public static Vector3 Vector3Clone( Vector3 i_vector )
    {
        return new Vector3( i_vector.x, i_vector.y, i_vector.z );
    }

    public static Vector2 Vector3To2( Vector3 i_vector )
    {
        return new Vector2( i_vector.x, i_vector.y );
    }

    //static method to calculate mean from an input array
    public static float Mean( float[] i_data )
    {
        float mean = 0;
        if ( i_data.Length > 0 )
        {
            foreach ( float ff in i_data )
                mean += ff;
            // An empty array gives 0 rather than dividing by zero.
            mean /= (float)i_data.Length;
        }
        return mean;
    }

    //takes an array of probabilities (relative values, 
    //i.e. { 1, 2, 3} will produce respective results)
    //and returns an index of the selection.
    //if alignment is false, can potentially return i_defaultValue. Otherwise, last entry will catch any remainders.
    public static int ProbabilitiesSelect( float[] i_probs, int i_defaultValue )
    {
        float rand = UnityEngine.Random.value;
        int i;

        // Each weight is subtracted from the uniform draw until the remainder falls below the
        // current weight. Random.value lies in [0,1], so weights meant to sum to 1 select by
        // proportion; e.g. { 0.2, 0.3, 0.5 } with a draw of 0.45 skips index 0 (0.45 - 0.2 = 0.25)
        // and stops at index 1.
        for ( i = 0; i < i_probs.Length; i++ )
        {
            if ( rand < i_probs[i] )
                break;
            rand -= i_probs[i];
        }

        // When the weights sum to less than the draw, the loop runs off the end and the default
        // index is returned instead.
        if ( i >= i_probs.Length )
            i = i_defaultValue;

        return i;
    }

    //takes an array of probabilities (relative values, 
    //i.e. { 1, 2, 3} will produce respective results)
    //and returns an index of the selection.
    //last entry of input array will catch any remainders.
    public static int ProbabilitiesSelect( float[] i_probs )
    {
        // The default passed here equals the array length, so an overflowing draw returns an index
        // one past the last entry, not the last entry.
        return ProbabilitiesSelect( i_probs, i_probs.Length );
    }

    //Creates an array of random numbers between specified numbers
    public static int[] PermutationGenerate( int i_min, int i_max )
    {
        int iMin = i_min, iMax = i_max, ii, ll, tt;

        if ( iMin > iMax )
        {
            tt = iMax;
            iMax = iMin;
            iMin = tt;
        }

        // The range is inclusive at both ends, so 3..6 yields four values. Reversed bounds are
        // swapped first.
        int[] result = new int[iMax + 1 - iMin];
        for ( tt = iMin; tt <= iMax; tt++ )
            result[tt - iMin] = tt;

        // Fisher-Yates shuffle: each slot swaps with a random slot at or after it, giving every
        // ordering equal chance.
        for ( ii = 0; ii < result.Length - 1; ii++ )
        {
            //The upper bound is exclusive
            ll = UnityEngine.Random.Range( ii, result.Length );
            if ( ii != ll )
            {
                //swap random with current
                tt = result[ii];
                result[ii] = result[ll];
                result[ll] = tt;
            }
        }

        return result;
    }

    /// <summary>
    /// The min, mean aka average and max values are referring to the mean aka average and the minimum and maximum
    /// range of the random 'normal distribution' values being generated. Using 'i_clamp' of 2.0f (default), probability of 
    /// any individual value being between all three mins to maxs would be about 95% or so.
    /// The term 'normal distribution' could also be referred to as 'skewed distribution'. Basically you could even get
    /// the min and max values instead. Skewness factor is controlled by the 'i_clamp' value parameter.
    /// </summary>
    public static float RandomNormal( float i_min, float i_avg, float i_max )
    {
        return RandomNormal( i_min, i_avg, i_max, 2.0f );
    }

    public static float RandomNormal( float i_min, float i_avg, float i_max, float i_clamp )
    {
        float val = RandomNormal();

        // Clamping to +/- i_clamp bounds the output; with the default 2.0, values below zero map
        // into [i_min, i_avg] and values above zero into [i_avg, i_max].
        val = Mathf.Clamp( val, -i_clamp, i_clamp );

        if ( val < 0.0f )
        {
            // For negatives, -2 maps to 0 (i_min) and 0 maps to 1 (i_avg). Example: min 0, avg 10,
            // val -1 gives 1 - 0.5 = 0.5, so 5.
            val = 1 - Mathf.Abs( val ) / 2;
            val = ( ( i_avg - i_min ) * val ) + i_min;
        }
        else
        {
            // For positives, 2 maps to i_max. Example: avg 10, max 20, val 1 gives 0.5, so 15.
            // This linear mapping assumes i_clamp is 2; larger clamps can exceed i_max or go below
            // i_min.
            val = val / 2;
            val = ( ( i_max - i_avg ) * val ) + i_avg;
        }
        
        return val;
    }

    //taken from http://answers.unity3d.com/questions/433603/gaussian-randomness.html
    public static float RandomNormal()
    {
        float u, v, S, mean = 0.0f;
        int cnt = 5;

        // Polar method: keeps only points inside the unit circle and not at the origin, since
        // Log(S) needs S > 0. At most five tries are made.
        do
        {
            u = UnityEngine.Random.Range( -1.0f, 1.0f );
            v = UnityEngine.Random.Range( -1.0f, 1.0f );
            S = u * u + v * v;
            cnt--;
        }
        while ( cnt > 0 && ( S == 0 || S > 1 ) );

        // If all five tries were rejected, the result is 0 rather than a normal sample.
        if ( S > 0 && S <= 1 )
        {
            // Uses only u of the pair; v's partner sample is discarded.
            float std = UnityEngine.Mathf.Sqrt( -2.0f * UnityEngine.Mathf.Log( S ) / S );
            mean = u * std;
        }

        return mean;
    }

    public static float RandomNormal( float i_mean, float i_std )
    {
        return RandomNormal( i_mean, i_std, 3 );
    }

    public static float RandomNormal( float i_mean, float i_std, int i_iterations )
    {
        float normalized = 0.0f;

        // Sum of i_iterations uniform values in [-1,1]; the result ranges over +/- i_iterations *
        // i_std around the mean, approaching a bell shape as iterations grow.
        for ( int i = 0; i < i_iterations; i++ )
            normalized += UnityEngine.Random.Range( -1.0f, 1.0f );

        return i_std * normalized + i_mean;
    }

	//get full screen rect
	public static Rect ScreenRect()
	{
		return new Rect( 0, 0, Screen.width, Screen.height );
	}

    public static Rect ScreenRect( Vector2 i_defaultRes )
    {
        return new Rect( 0, 0, i_defaultRes.x, i_defaultRes.y );
    }

    //get centered rect
    public static Rect ScreenCenterRect( Vector2 i_size )
    {
        // Screen.width / 2 is integer division, so odd screen sizes lose half a pixel.
        return new Rect( Screen.width / 2 - i_size.x / 2.0f, Screen.height / 2 - i_size.y / 2.0f, i_size.x, i_size.y );
    }

    public static Rect ScreenCenterRect( Vector2 i_defaultRes, Vector2 i_size )
    {
        return new Rect( i_defaultRes.x / 2 - i_size.x / 2.0f, i_defaultRes.y / 2 - i_size.y/ 2.0f, i_size.x, i_size.y );
    }

    public static Rect ScreenCenterRect( Vector2 i_defaultRes, Vector2 i_size, EAxis i_axis, float i_otherAxis )
    {
        // In GUI space the X axis choice pins y to i_otherAxis, keeping horizontal centering; Y
        // pins x.
        Rect result = new Rect( i_defaultRes.x / 2 - i_size.x / 2.0f, i_defaultRes.y / 2 - i_size.y/ 2.0f, i_size.x, i_size.y );

        //Remember, we are dealing with GUI, so switch x and y
        if ( i_axis == CommonUtils.EAxis.X ) { result.y = i_otherAxis; }
        else if ( i_axis == CommonUtils.EAxis.Y ) { result.x = i_otherAxis; }
        else { /*do nothing for Z*/ }

        return result;
    }

    public static Vector2 ScreenCenter( Vector2 i_size )
    {
        return new Vector2( Screen.width / 2 - i_size.x / 2.0f, Screen.height / 2 - i_size.y / 2.0f );
    }

    public static Vector2 ScreenCenter( Vector2 i_size, EAxis i_axis )
    {
        return ScreenCenter( new Vector2( Screen.width, Screen.height ), i_size, i_axis );
    }

    public static Vector2 ScreenCenter( Vector2 i_defaultRes, Vector2 i_size, EAxis i_axis )
    {
        float centerX = i_defaultRes.x / 2 - i_size.x / 2.0f;
        float centerY = i_defaultRes.y / 2 - i_size.y / 2.0f;

        // Centering along X only zeroes the y coordinate, and along Y zeroes x; Z keeps both
        // centered.
        if ( i_axis == CommonUtils.EAxis.X ) { centerY = 0.0f; }
        else if ( i_axis == CommonUtils.EAxis.Y ) { centerX = 0.0f; }
        else { /*do nothing for Z*/ }

        return new Vector2( centerX, centerY );
    }

    //takes relative position and returns screen positional equivalent. i.e. ScreenAbsPos(new Vector2(0.5f, 0.5f)) returns the middle of the screen.
    public static Vector2 ScreenAbsPos( Vector2 i_relPos )
    {
        return new Vector2( Screen.width * i_relPos.x, Screen.height * i_relPos.y );
    }

    //Only works on portrait? the i3gs screen is 320x480, looks like our 960x640 with half the res being cut off
    public static bool IPhone3GSDetect()
    {
        if ( ScreenRect() == new Rect( 0, 0, 480, 320 ) )
            return true;

        return false;
    }

    public static Matrix4x4 GUIMatrixCalc( float i_defaultW, float i_defaultH )
    {
        return GUIMatrixCalc( i_defaultW, i_defaultH, true );
    }

    //This ability allows us to return the matrix without cropped area offset
    public static Matrix4x4 GUIMatrixCalc( float i_defaultW, float i_defaultH, bool i_offset )
    {
        float scale;
        return GUIMatrixCalc( i_defaultW, i_defaultH, i_offset, out scale );
    }

    public static Matrix4x4 GUIMatrixCalc( float i_defaultW, float i_defaultH, bool i_offset, out float o_scale )
    {
        Matrix4x4 m = Matrix4x4.identity;
        float scale = 0.0f;
        float offsetX = 0.0f;
        float offsetY = 0.0f;

        // Wider screen than the reference aspect scales by height and centers horizontally;
        // otherwise scales by width and centers vertically. Example: reference 960x640 on a
        // 1280x720 screen gives scale 720/640 = 1.125 and offsetX (1280 - 1080) / 2 = 100.
        if ( Screen.width * 1.0f / Screen.height > i_defaultW / i_defaultH )
        {
            //too wide; adjust scale
            scale = Screen.height / i_defaultH;
            if ( i_offset )
                offsetX = ( Screen.width - i_defaultW * scale ) * 0.5f;
        }
        else
        {
            //too tall; adjust scale
            scale = Screen.width / i_defaultW;
            if ( i_offset )
                offsetY = ( Screen.height - i_defaultH * scale ) * 0.5f;
        }

        Debug.Log( "Screen " + Screen.width + "x" + Screen.height );
        Debug.Log( "Matrix scale " + scale );
        Debug.Log( "Matrix offset " + offsetX + "x" + offsetY );
        o_scale = scale;
        // Uniform scale on all axes keeps GUI content at the reference aspect; the offset
        // letterboxes it inside the real screen.
        m.SetTRS( new Vector3( offsetX, offsetY, 0.0f ), Quaternion.identity, new Vector3( scale, scale, scale ) );
        return m;
    }

    //In contrast to above helper methods that help calculate real screen pixels, this one takes into consideration that GUI measurement is
    //based on bottomLeft as showing on the actual game for "inside builds".
    public static Vector2 ScreenToGUIPos( Vector2 i_pos )
    {
        //subtract screen height from actual y
        return new Vector2( (int)i_pos.x, Screen.height - (int)i_pos.y );
    }

    //compute pixels Texture2D will be displayed as for an available camera
    public static Vector3 RendererPixelsSizeGet( Renderer i_rend, Camera i_cam )
    {
        // Projecting the bounds corners gives the on-screen extent; the z component is the depth
        // difference, not a size.
        Vector3 pp1 = i_cam.WorldToScreenPoint( i_rend.bounds.min );
        Vector3 pp2 = i_cam.WorldToScreenPoint( i_rend.bounds.max );
        Vector3 ddp = pp2 - pp1;
        return ddp;
    }

	public static bool OutsideScreen( Vector3 i_point )
	{
		Vector3 pointScreen = Camera.main.WorldToScreenPoint( i_point );
		// Points behind the camera can still project inside these bounds, since z is not checked.
		return ( pointScreen.x < 0 || pointScreen.y < 0 || pointScreen.x > Screen.width || pointScreen.y > Screen.height );
	}

    //returns true if value is in range given the central point and half width of desired range
    public static bool InRange( float i_val, float i_rangeCenter, float i_rangeHalfWidth )
    {
        return i_val >= i_rangeCenter - i_rangeHalfWidth && i_val <= i_rangeCenter + i_rangeHalfWidth;
    }


    //tells two numbers possible # types have different signs, the oposite of b
    public static bool SignDiffer( float i_a, float i_b )
    {
        // Mathf.Sign returns 1 for zero, so 0 and a positive number count as the same sign here.
        return !( Mathf.Sign( i_a ) == Mathf.Sign( i_b ) );
    }

    //Same as SignDiffer except take into consideration when numbers are 0
    public static bool SignZeroDiffer( float i_a, float i_b )
    {
        // Treats zero as its own sign: exactly one zero operand makes the signs differ, two zeros
        // do not.
        return Mathf.Sign( i_a ) != Mathf.Sign( i_b ) || i_a == 0 && i_b != 0 || i_a != 0 && i_b == 0;
    }

    //from http://forum.unity3d.com/threads/101912-Vector2-Y-versus-Rect-Y
    public static Rect RectAdd( Rect i_rect1, Rect i_rect2 )
    {
        return new Rect( i_rect1.x + i_rect2.x, i_rect1.y + i_rect2.y, i_rect1.width + i_rect2.width, i_rect1.height + i_rect2.height );
    }

    public static Rect RectMult( Rect i_rect1, Rect i_rect2 )
    {
        return new Rect( i_rect1.x * i_rect2.x, i_rect1.y * i_rect2.y, i_rect1.width * i_rect2.width, i_rect1.height * i_rect2.height );
    }
    public static Rect RectMult( Rect i_rect, float i_times )
    {
        return new Rect( i_rect.x * i_times, i_rect.y * i_times, i_rect.width * i_times, i_rect.height * i_times );
    }

    public static Rect RectPosAdd( Rect i_rect1, Rect i_rect2 )
    {
        return new Rect( i_rect1.x + i_rect2.x, i_rect1.y + i_rect2.y, i_rect1.width, i_rect1.height );
    }

    public static Rect RectSizeAdd( Rect i_rect1, Rect i_rect2 )
    {
        return new Rect( i_rect1.x, i_rect1.y, i_rect1.width + i_rect2.width, i_rect1.height + i_rect2.height );
    }

    //adds vector2 to width/height of a rect
    public static Rect RectSizeVector2Add( Rect i_rect, Vector2 i_vect )
    {
        i_rect.width += i_vect.x;
        i_rect.height += i_vect.y;
        return i_rect;
    }

    //adds vector2 to x/y of a rect
    public static Rect RectPosVector2Add( Rect i_rect, Vector2 i_vect )
    {
        i_rect.x += i_vect.x;
        i_rect.y += i_vect.y;
        return i_rect;
    }

    public static Rect RectFromVector2( Vector2 i_pos, Vector2 i_size )
    {
        return new Rect( i_pos.x, i_pos.y, i_size.x, i_size.y );
    }

    public static Rect RectFromVector2Centered( Vector2 i_pos, Vector2 i_size )
    {
        return new Rect( i_pos.x - i_size.x / 2.0f, i_pos.y - i_size.y / 2.0f, i_size.x, i_size.y );
    }


	//we save space by reusing same rect and only updating 'width' and 'height'
	//THESE ONLY APPLY TO x & y POSITIONING
	public static Rect RectResizeCenter( Rect i_original, Rect i_final )
	{
		Rect resultRect = new Rect( i_final );
		resultRect.x = i_original.x;
		resultRect.y = i_original.y;
		// Shifts the origin left and up by half the size growth so the center stays put. Example:
		// 100 wide to 140 wide moves x by -20.
		resultRect.x -= ( i_final.width - i_original.width ) / 2.0f;
		resultRect.y -= ( i_final.height - i_original.height ) / 2.0f;
		return resultRect;
	}

	public static Rect RectResizeCenter( Rect i_original, Vector2 i_size )
	{
		//Calculate size
		Rect resultRect = new Rect( i_original.x, i_original.y, i_size.x, i_size.y );
        return RectResizeCenter( i_original, resultRect );
	}

	public static Vector2 RectCenterPoint( Rect i_rect )
	{
		return new Vector2( i_rect.x + i_rect.width / 2, i_rect.y + i_rect.height / 2 );
	}

	public static Rect RectCenter( Rect i_rect )
	{
		// The position is moved back by half the size, so the rect is centred on its old origin.
		return new Rect( i_rect.x - i_rect.width / 2, i_rect.y - i_rect.height / 2, i_rect.width, i_rect.height );
	}

    //can be used both to set a DragAndDrop startPos from mouse coord perspective
    public static Vector2 MousePosGet()
    {
        return new Vector2( Input.mousePosition.x, Input.mousePosition.y );
    }

    //convert mouse position to gui coordinates
    public static Vector2 MouseGUIPosGet()
    {
        return MouseBottomToTopPos( MousePosGet() );
    }

    public static Vector2 MouseBottomToTopPos( Vector2 i_pos )
    {
        return new Vector2( i_pos.x, Screen.height - i_pos.y );
    }

    //wait for seconds or if mouse down input, whichever comes first
    public static IEnumerator WaitForSecondsOrInput( float i_seconds )
    {
        float counter = i_seconds;
        // The mouse press is checked before each frame's wait, so a click on the first frame ends
        // the wait at once. A zero or negative duration returns immediately.
        while ( ! Input.GetMouseButtonDown( 0 ) && counter > 0.0f)
        {
            yield return null;
            counter -= Time.deltaTime;
        }
    }

    public enum EAxis
    {
        X = 0,
        Y = 1,
        Z = 2
    } ;
};

/*
 * Spawns onomatopoeia objects by config name. Awake maps each config's name to its index, and
 * every Create overload ends in the five-argument one. That method finds the index, may block a
 * repeated exclusive play, gets an instance from InstanceManager and hands the parent to its
 * FakeChild. It then either starts the Onomatopeia at once or parents the instance and prepares it
 * without playing.
 */
using UnityEngine;

public class OnomatoManager : Singleton<OnomatoManager> {
	public OnomatoConfig[] _config;

	private System.Collections.Generic.Dictionary<string,int> p_dict = new System.Collections.Generic.Dictionary<string, int>();
	private float[] p_exclusivePlayCont;

	public override void Awake(){
		// Dictionary.Add throws on a duplicate _name, so config names must be unique; each
		// exclusive timer starts at the current time, so the first exclusive play of a name goes
		// through at once.
		p_exclusivePlayCont = new float[ _config.Length ];
		for( int i = 0 ; i < _config.Length ; ++i ){
			p_dict.Add( _config[i]._name , i );
			p_exclusivePlayCont[i] = Time.time;
		}

	}

	public void Create( string i_name , Vector3 i_pos ){
		Create( i_name , i_pos , null , true );
	}
	public void Create( string i_name , Vector3 i_pos , Transform i_parent ){
		Create( i_name , i_pos , i_parent , true );
	}

	public void Create( string i_name , Vector3 i_pos , Transform i_parent , bool i_play ){
		if( i_play ){
			Create( i_name , i_pos , i_parent , OnomatoPlayType.PlayNow );
		}
		else {
			Create( i_name , i_pos , i_parent , OnomatoPlayType.CreateButDontPlay );
		}
	}

	public void Create( string i_name , Vector3 i_pos , Transform i_parent , OnomatoPlayType i_play ){
		Create( i_name , i_pos , i_parent , i_play , false );
	}

	public void Create( string i_name , Vector3 i_pos , Transform i_parent , OnomatoPlayType i_play , bool i_ex ){
		int index;
		if( !p_dict.TryGetValue( i_name , out index ) ){
			Debug.LogError( "Onomatopeia name not found" );
			return;
		}

		// An exclusive play is dropped while this name's timer is still in the future, otherwise
		// the timer moves ahead by grow time plus lifetime: created at 10 with 0.5 grow and 2
		// life, repeats are skipped until 12.5.
		if( i_play == OnomatoPlayType.PlayNowExclusive ){
			if( p_exclusivePlayCont[ index ] > Time.time ){
				return;
			}
			float time = _config[ index ]._lifeTime + _config[ index ]._grow._time;
			p_exclusivePlayCont[ index ] = Time.time + time;
		}

		GameObject instance = InstanceManager.Instance.InstanceGet( _config[ index ]._object.gameObject , i_pos , Quaternion.identity );
		Onomatopeia onoma = instance.GetComponent<Onomatopeia>();
		FakeChild fChild = instance.GetComponent<FakeChild>(); 
		if( fChild != null ){
			fChild._parent = i_parent;
		}	
		
		if( i_play != OnomatoPlayType.CreateButDontPlay ){
			if( !i_ex ){
				onoma.Create( _config[ index ] );
			}
			else {
				onoma.CreateEx( _config[ index ] , true );
			}
		}
		else {
			if(i_parent != null){
				instance.transform.parent = i_parent;
			}
			else {
				Debug.LogWarning( "A non autostart onomatopeia has not parent. This is not adviced. Check that it isn't a mistake or oversight" );

			}
			onoma.CreateButDontPlay( _config[ index ] );
		}
	}
}

/// <summary>
/// <para>
/// The use of this class speeds up singleton pattern implementation process. It allows the 
/// developer to keep a single implementation of script authoring approach.
/// </para>
/// <para>
/// More specialized Singleton... take a look at the scripts inherited from Singleton.
/// </para>
/// </summary>
/// <remarks>
/// <para>
/// Using:
/// </para>
/// <para>
///
/// MeuObjetoAquiTuPoeMeuMano M; 
/// <para/>
/// M =  <insert-here-your-default-approach-on-SM>;
/// </para>
/// Now is...
/// <para/>
/// M = MeuObjetoAquiTuPoeMeuMano.Instance. I like!
/// </remarks>
using UnityEngine;

/// <summary>
/// Default MonoBehaviour singleton
/// </summary>
public class Singleton<T> : Singleton<T, SingletonStandardPolicy> where T : MonoBehaviour
{

}

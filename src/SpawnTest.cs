using UnityEngine;

public class SpawnTest : MonoBehaviour 
{
	public GameObject _prefab;
	public TiledMap _map;
	public Vector2i _position;

	private void Awake()
	{
		if(_prefab)
		{
			_map.CreateAndPlaceObject(_prefab, _position);
		}
		else
		{
			// The parent and local height are saved before placement and restored after it, so the
			// map sets only the tile position.
			Transform parent = gameObject.transform.parent;

			//Guardamos la altura local
			float height = gameObject.transform.localPosition.y;
			
			//Lo recolocamos
			_map.PlaceObject(gameObject, _position);
			
			//Nos situamos de nuevo en su altura local
			transform.localPosition = CommonUtils.TransformPosSet(transform.localPosition, height, CommonUtils.EAxis.Y);

			//Le devolvemos a su parent original
			transform.parent = parent;
		}

		//Le notificamos de lo ocurrido
		SendMessage("MapSet", _map, SendMessageOptions.DontRequireReceiver);
		SendMessage("TileSet", _position, SendMessageOptions.DontRequireReceiver);
		
		//Apagamos el componente
		enabled = false;
	}
}

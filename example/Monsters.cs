using UnityEngine;

/// <summary>
/// World 2's levels 1 to 6 hold one kind of monster each: a random walker (ghost), a skeleton, a
/// patrol that follows (zombie), a patrol that turns, a rabbit that shoots, and a stealer; level 8
/// holds two ghosts that stay on their tiles, and their totem; level 9 a rabbit that shoots only at
/// a player in its sight, and level 10 a bat that flies straight and hides from a player near it.
/// </summary>
public static class Monsters
{
	public static void Add(int i_level, LevelConfig i_config)
	{
		MonsterGeneratorConfig l_gen = new MonsterGeneratorConfig { _availableMonsters = 2, _maxAliveMonsters = 1, _spawnCheckTime = 1.0f, _initialSpawnTime = 0.5f, _monsterSpeed = 2.0f, _minCoins = 2, _maxCoins = 2 };
		switch(i_level)
		{
			case 0:
				l_gen._monster = Enemy<EnemyRandom>("Ghost", "Fantasma_flotar", "Fantasma_volar_loop").gameObject;
				l_gen._monster.AddComponent<GhostPlugin>();
				l_gen._tilePos = new Vector2i(5, 3);
				l_gen._randomConfig = new MonsterGeneratorConfig.RandomConfig();
				break;
			case 1:
				EnemySkeleton l_skeleton = Enemy<EnemySkeleton>("Skeleton", "Esqueleto_correr", "Esqueleto_desenterrarse", "Esqueleto_enterrarse");
				l_skeleton.gameObject.AddComponent<SkeletonPlugin>();
				Kit.Obj("Body", l_skeleton.gameObject).AddComponent<Renderer>();
				l_skeleton.gameObject.AddComponent<RendererStateCache>();
				l_gen._monster = l_skeleton.gameObject;
				l_gen._tilePos = new Vector2i(4, 3);
				l_gen._skeletonConfig = new MonsterGeneratorConfig.SkeletonConfig { _areaRadius = 5, _livingTime = 4.0f, _deadTime = 1.0f };
				break;
			case 2:
				l_gen._monster = Zombie();
				l_gen._tilePos = new Vector2i(5, 0);
				l_gen._routeName = "patrol";
				i_config._routes = new RouteConfig[] { new RouteConfig { _name = "patrol", _points = new Vector2i[] { new Vector2i(5, 0), new Vector2i(5, 3), new Vector2i(3, 3), new Vector2i(3, 0) } } };
				break;
			case 3:
				l_gen._monster = Enemy<EnemyPatrolFollowTurn>("Turner").gameObject;
				l_gen._tilePos = new Vector2i(5, 3);
				l_gen._routeName = "line";
				i_config._routes = new RouteConfig[] { new RouteConfig { _name = "line", _points = new Vector2i[] { new Vector2i(5, 3), new Vector2i(0, 3) } } };
				break;
			case 4:
			case 8:
				l_gen._monster = Rabbit();
				l_gen._tilePos = new Vector2i(0, 3);
				l_gen._monsterRotation = EEnemyRotation.Rotation180;
				l_gen._rabbitConfig = new MonsterGeneratorConfig.RabbitConfig { _hitDistance = 3.0f };
				if(i_level == 8)
				{
					// this one shoots only at a player that its vision sees
					l_gen._rabbitConfig._type = MonsterGeneratorConfig.RabbitConfig.ERabbitType.Vision;
					l_gen._rabbitConfig._continuousFire = false;
					l_gen._rabbitConfig._vision = ERabbitVision.Vision2_90;
				}
				break;
			case 5:
				GameObject l_stealer = Kit.Prefab("Stealer");
				l_stealer.layer = LayerMask.NameToLayer("Enemies");
				l_stealer.tag = "Enemy";
				l_stealer.AddComponent<CharacterController>();
				l_stealer.AddComponent<EnemyStealer>();
				l_gen._monster = l_stealer;
				l_gen._tilePos = new Vector2i(5, 3);
				l_gen._stealerConfig = new MonsterGeneratorConfig.StealerConfig { _idleTime = 1.0f };
				i_config._routes = new RouteConfig[] { new RouteConfig { _name = "steal", _points = new Vector2i[] { new Vector2i(5, 3), new Vector2i(4, 3), new Vector2i(4, 2) } } };
				i_config._powerUpConfig._stealerRouteNames = new string[] { "steal" };
				i_config._powerUpConfig._instances = new PowerUpInstanceConfig[] { new PowerUpInstanceConfig { _minGrass = 1, _maxGrass = 1, _spotIndex = 0, _type = PowerUps.EPowerUp.Armor } };
				break;
			case 7:
				// two ghosts held on their tiles, in the way of a paid mower
				i_config._monsters = new MonsterGeneratorConfig[] { StillGhost(1), StillGhost(2) };
				return;
			case 9:
				// a bat flies along its row, back and forth, and hides for a while when the player comes near
				l_gen._monster = Enemy<EnemyLinear>("Bat", "Murcielago_volar").gameObject;
				l_gen._monster.AddComponent<EnemyFright>();
				Kit.Obj("Body", l_gen._monster).AddComponent<Renderer>();
				l_gen._tilePos = new Vector2i(0, 1);
				l_gen._monsterRotation = EEnemyRotation.Rotation90;
				l_gen._frightConfig = new MonsterGeneratorConfig.FrightConfig { _actionRadius = 2, _minTime = 1.0f, _avgTime = 1.0f, _maxTime = 1.0f, _hideTime = 2.0f };
				break;
			default:
				return;
		}
		i_config._monsters = new MonsterGeneratorConfig[] { l_gen };
	}

	/// <summary>The rabbit, with its shot, its burrow, and a vision two tiles ahead of it that tells it
	/// when the player is in sight.</summary>
	static GameObject Rabbit()
	{
		GameObject l_rabbit = Kit.Prefab("Rabbit");
		l_rabbit.layer = LayerMask.NameToLayer("Enemies");
		l_rabbit.tag = "Enemy";
		l_rabbit.AddComponent<BoxCollider>().isTrigger = true;
		EnemyRabbit l_shooter = l_rabbit.AddComponent<EnemyRabbit>();
		GameObject l_shot = Kit.Prefab("Shot");
		l_shot.layer = LayerMask.NameToLayer("Enemies");
		l_shot.tag = "Enemy";
		l_shot.AddComponent<BoxCollider>().isTrigger = true;
		l_shot.AddComponent<Rigidbody>().isKinematic = true;
		l_shot.AddComponent<RabbitShot>();
		l_shooter._projectile = l_shot;
		l_shooter._burrow = Kit.Obj("Burrow", l_rabbit).transform;
		// the vision is no enemy: it only sees
		GameObject l_vision = Kit.Obj("Vision", l_rabbit);
		l_vision.layer = 0;
		MeshCollider l_sight = l_vision.AddComponent<MeshCollider>();
		l_sight.isTrigger = true;
		l_vision.AddComponent<MeshFilter>();
		l_vision.AddComponent<Renderer>();
		l_vision.AddComponent<TriggerParent>();
		Mesh l_mesh = new Mesh { bounds = new Bounds(new Vector3(0.0f, 0.0f, 1.65f), new Vector3(0.9f, 1.0f, 2.1f)) };
		l_shooter._visionConfig = new EnemyRabbitVisionMesh[] { new EnemyRabbitVisionMesh { _vision = ERabbitVision.Vision2_90, _mesh = l_mesh } };
		return l_rabbit;
	}

	/// <summary>The zombie: it wears its plain clothes, or its hat once the shop's costume is bought.</summary>
	public static GameObject Zombie()
	{
		EnemyPatrolFollow l_zombie = Enemy<EnemyPatrolFollow>("Zombie", "Zombi_andar");
		l_zombie.gameObject.AddComponent<ZombiPlugin>();
		l_zombie._chargeSpeedFactor = 1.5f;
		Renderer l_body = Kit.Obj("Body", l_zombie.gameObject).AddComponent<Renderer>();
		PersoConfig l_perso = l_zombie.gameObject.AddComponent<PersoConfig>();
		l_perso._defaultList = new PersoElement[] { Costume(l_body, "plain clothes", "") };
		l_perso._shopList = new PersoElement[] { Costume(l_body, "hat", "shop.perso.zombie.1") };
		return l_zombie.gameObject;
	}

	static PersoElement Costume(Renderer i_body, string i_name, string i_lock)
	{
		Material l_material = new Material();
		l_material.name = i_name;
		return new PersoElement { _lockName = i_lock, _config = new RendererMaterialRelation[] { new RendererMaterialRelation { _renderer = i_body, _material = l_material } },
			_applyEffect = Kit.Effect(i_body.gameObject, "Costume", "the zombie wears its " + i_name, 0.1f) };
	}

	static MonsterGeneratorConfig StillGhost(int i_x)
	{
		MonsterGeneratorConfig l_gen = new MonsterGeneratorConfig { _availableMonsters = 1, _maxAliveMonsters = 1, _spawnCheckTime = 1.0f, _initialSpawnTime = 0.5f, _monsterSpeed = 2.0f, _minCoins = 2, _maxCoins = 2 };
		EnemyRandom l_ghost = Enemy<EnemyRandom>("Ghost", "Fantasma_flotar", "Fantasma_volar_loop");
		// an ethereal ghost keeps inside its area: a radius of 0 is its own tile
		l_ghost._ethereal = true;
		l_ghost.gameObject.AddComponent<GhostPlugin>();
		l_gen._monster = l_ghost.gameObject;
		l_gen._tilePos = new Vector2i(i_x, 2);
		l_gen._randomConfig = new MonsterGeneratorConfig.RandomConfig { _areaRadius = 0 };
		return l_gen;
	}

	/// <summary>A monster prefab: on the Enemies layer, tagged Enemy, a trigger with a kinematic body,
	/// and animations with the given clips.</summary>
	static T Enemy<T>(string i_name, params string[] i_clips) where T : EnemyBase
	{
		GameObject l_go = Kit.Prefab(i_name);
		l_go.layer = LayerMask.NameToLayer("Enemies");
		l_go.tag = "Enemy";
		l_go.AddComponent<BoxCollider>().isTrigger = true;
		l_go.AddComponent<Rigidbody>().isKinematic = true;
		Kit.Moves<AnimationManager>(l_go, i_clips);
		return l_go.AddComponent<T>();
	}
}

/*
 * Drives one player token. Two motor components added in Awake send position and color changes
 * back through MovePlayer and changeColor, and the player adds itself to Stage.i on LateStart.
 * While the player moves, its sprite and halo are hidden; they reappear once C.time passes a short
 * timeout, and a finish particle plays then if the player won at the exit. DrawingStarted and
 * DrawingEnded, filtered to this player, toggle the time halo, the play collider and the
 * under-path display, and on end set isWin from isInExit.
 */
using UnityEngine;

public class GamePlayer : MonoBehaviour
{
	public PlayerPath path;
	public Material RedMaterial;
	public Material NoneMaterial;
	public tk2dSprite Sprite;
	public ParticleSystem playerHalo;
	public Transform backFire;
	public ParticleSystem prefabDeathParticle;
	public ParticleSystem prefabFinishParticle;
	public GameObject prefabPathRenderer;
	public GameObject prefabPathInvalidRenderer;
	public GameObject prefabTimeStamp;
	public GameObject prefabFinalTimeStamp;
	public tk2dSprite timeHalo;

	public Vector3 timeHaloDefaultSize;

	public bool isWin;

	public bool isInExit;
	
	public float speed;

	public PlayerColor color;
	
	public Color RealColor
	{
		get
		{
			return C.GetRealColor(color);
		}
	}
	public bool pushing;

	public TimePositionMotor PositionMotor;
	public TimeColorMotor ColorMotor;
	
	float moveHideTimer = 0;

	Collider playCollider;

	void Awake()
	{
		PositionMotor = gameObject.AddComponent<TimePositionMotor>();
		PositionMotor.MotorUpdate += MovePlayer;
		ColorMotor = gameObject.AddComponent<TimeColorMotor>();
		ColorMotor.MotorUpdate += changeColor;

		if (timeHalo != null)
			timeHaloDefaultSize = timeHalo.scale;

		playCollider = GetComponentInChildren<SphereCollider>();
		// The play collider starts inactive; only FocusOnPLayer enables it, while this player's
		// path is being drawn.
		playCollider.gameObject.SetActive(false);
	}

	void OnEnable()
	{
		EventManager.LateStart += subscribeToStage;
		EventManager.DrawingStarted += FocusOnPLayer;
		EventManager.DrawingEnded += UnFocusOnPlayer;
	}

	void OnDisable()
	{
		EventManager.LateStart -= subscribeToStage;
		EventManager.DrawingStarted -= FocusOnPLayer;
		EventManager.DrawingEnded -= UnFocusOnPlayer;
	}

	void subscribeToStage(){
		Stage.i.players.Add(this);
	}

	void Update()
	{
		// With PlayerHideWhileMoveTimeOut 0.2 and timeScale 2, the sprite returns about 0.1 real
		// seconds after the last MovePlayer, because C.time runs scaled.
		if (moveHideTimer < C.time && !Sprite.enabled)
			showPlayerAfterMoving();
        
        updateDrawHaloSize();
	}
    
    void updateDrawHaloSize() {
        if (timeHalo.renderer.enabled) {
            // The halo shrinks as the path uses up stage time: a pathDuration of 3 out of a
            // StageTime of 10 leaves 0.7 of the default scale.
            timeHalo.scale = timeHaloDefaultSize * (1 - path.pathDuration / Stage.i.StageTime);
        }
    }

	public void MovePlayer(Vector3 newPos)
	{
		transform.position = newPos;
		HidePlayerWhenMoving();
	}

	public void CreateNewPath()
	{
		path = PathManager.PathFactory(this);
	}

	void HidePlayerWhenMoving()
	{
		if (Sprite.enabled)
		{
			Sprite.enabled = false;
			playerHalo.Stop();
			playerHalo.Clear();
		}
		moveHideTimer = C.time + C.PlayerHideWhileMoveTimeOut;
	}
	
	void showPlayerAfterMoving()
	{
		Sprite.enabled = true;
		playerHalo.Play();

		showWinAnimIfAtExit();
	}
	
	void showWinAnimIfAtExit()
	{
		if (isWin && isInExit)
			Instantiate(prefabFinishParticle, transform.position, Quaternion.identity);
	}

	public void ChangePlayerColor(PlayerColor colorToChange)
	{
		// Schedules the change at the current simulation time; the color itself is applied only
		// when the motor calls changeColor.
		ColorMotor.AddColorEvent(colorToChange, C.simTime, transform);
	}
	
	void changeColor(PlayerColor col)
	{
        // Returns early on a repeat, so the material update and sound run only when the color
        // actually changes.
        if (color == col) return;
        color = col;

		ParticleSystem ps = backFire.GetComponentInChildren<ParticleSystem>();
		ParticleSystemRenderer ren = ps.transform.GetComponent<ParticleSystemRenderer>();
		ren.material.SetColor("_Color", C.GetRealColor(col));

		Sprite.color = C.GetRealColor(col);
		Sound.Play(Sound.i.LaserColoring);
	}

	public void UnFocusOnPlayer(GamePlayer player)
	{
		if (player != this) return;
		timeHalo.renderer.enabled = false;
		MovePlayer(path.lastNode.pos);
		// Win is decided once per drawing end, from whether the path finished in the exit.
		isWin = isInExit;
		if (isWin) path.pathRenderer.ShowUnderPath();
		playCollider.gameObject.SetActive(false);

		if (isInExit) Sound.Play(Sound.i.PlayerStageWin);
	}
	
	public void FocusOnPLayer(GamePlayer player)
	{
		if (player != this) return;
		timeHalo.renderer.enabled = true;
        playCollider.gameObject.SetActive(true);
        // Cleared when drawing starts, so the exit state reflects only the new path.
        isInExit = false;
		path.pathRenderer.HideUnderPath();
	}
}

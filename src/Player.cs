/*
 * Drives a player piece whose position and color come from two time motors added in Awake. Their
 * MotorUpdate callbacks move the piece and recolor it. Each move hides the sprite and halo, and
 * Update shows them again once C.time passes a timeout, spawning finish particles if the player
 * has won at the exit. Drawing events are handled only when they name this player: focus shows the
 * time halo and a child sphere collider and clears isInExit, while unfocus snaps to the path's
 * last node and sets isWin from isInExit.
 */
using UnityEngine;

public class Player : MonoBehaviour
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
    public bool isWin;
    public bool isInExit;

    public Vector3 timeHaloDefaultSize; 
    public float speed;
    public PlayerColor color;
    
    public bool pushing;
    public TimePositionMotor PositionMotor;
    public TimeColorMotor ColorMotor;

    float moveHideTimer;
    Collider playCollider;

    public Color RealColor { get { return C.GetRealColor(color); } }

    #region Unity Life cicrle

    void Awake()
    {
        // The motors reach MovePlayer and changeColor through their MotorUpdate events.
        PositionMotor = gameObject.AddComponent<TimePositionMotor>();
        PositionMotor.MotorUpdate += MovePlayer;
        ColorMotor = gameObject.AddComponent<TimeColorMotor>();
        ColorMotor.MotorUpdate += changeColor;

        if (timeHalo != null)
        {
            timeHaloDefaultSize = timeHalo.scale;
        }
        // The collider starts inactive and is active only between FocusOnPLayer and
        // UnFocusOnPlayer.
        playCollider = GetComponentInChildren<SphereCollider>();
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

    void subscribeToStage()
    {
        Stage.i.players.Add(this);
    }

    void Update()
    {
        // Each move pushes moveHideTimer forward, so the sprite returns only after moves pause for
        // C.PlayerHideWhileMoveTimeOut.
        if (moveHideTimer < C.time && !Sprite.enabled)
        {
            showPlayerAfterMoving();
        }

        updateDrawHaloSize();
    }

    void updateDrawHaloSize()
    {
        if (timeHalo.renderer.enabled)
        {
            // The halo shrinks as the path uses up stage time; for example, a pathDuration of 3
            // against a StageTime of 10 gives 0.7 of the default scale.
            timeHalo.scale = timeHaloDefaultSize * (1 - path.pathDuration / Stage.i.StageTime); 
        }
    }
    #endregion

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
        if(Sprite.enabled)
        {
            Sprite.enabled = false;
            playerHalo.Stop();
            playerHalo.Clear();
        }
        // The timer is reset on every move, even when the sprite is already hidden.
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
        {
            Instantiate(prefabFinishParticle, transform.position, Quaternion.identity);
        }
    }

    #region player color change
    // public wrapper for color motor
    public void ChangePlayerColor(PlayerColor colorToChange)
    {
        // The change is queued with the simulation time, and changeColor applies it when the motor
        // reports it.
        ColorMotor.AddColorEvent(colorToChange,C.simTime,transform);
    }

    //privtae color motor
    void changeColor(PlayerColor col)
    {
        // An unchanged color skips the recoloring and the sound.
        if (color == col) { return; }

        color = col;
        

        var backFireParticles = backFire.GetComponentInChildren<ParticleSystem>();
        ParticleSystemRenderer psr = backFireParticles.transform.GetComponent<ParticleSystemRenderer>();
        psr.material.SetColor("_Color",C.GetRealColor(col));
        Sprite.color = C.GetRealColor(col);
        Sound.Play(Sound.i.LaserColoring);
    }
    #endregion


    public void UnFocusOnPlayer(Player player)
    {
        if (player != this) { return; }
        timeHalo.renderer.enabled = false;
        // Snapping to the path end also restarts the hide timer through MovePlayer.
        MovePlayer(path.lastNode.pos);
        
        // isWin is set only here; because focus cleared isInExit, it is true only if the exit was
        // reached during this drawing.
        isWin = isInExit;

        if (isWin)
        {
            path.pathRenderer.ShowUnderPath();
        }

        playCollider.gameObject.SetActive(false);

        if (isInExit)
        {
            Sound.Play(Sound.i.PlayerStageWin);
        }
    }

    public void FocusOnPLayer(Player player)
    {
        if (player != this) { return; }
        timeHalo.renderer.enabled = true;
        playCollider.gameObject.SetActive(true);

        isInExit = false;
        path.pathRenderer.HideUnderPath();
    }
}

/*
 * Shows a tinted overlay while a player is drawing and is not in the exit, and the stage time
 * minus the simulation time is within the time-out threshold; otherwise it hides the overlay.
 */
using UnityEngine;

public class TimeOutOSF : MonoBehaviour {
    GamePlayer currPlayer;

    public Color timeOutColor = new Color(255, 0, 0, 0.25f);

    void OnEnable() {
        EventManager.DrawingStarted += SetCurrPlayer;
        EventManager.DrawingEnded += UnsetCurrPlayer;
        EventManager.SimTimeChanged += UpdateOSF;
    }

    void OnDisable() {
        EventManager.DrawingStarted -= SetCurrPlayer;
        EventManager.DrawingEnded -= UnsetCurrPlayer;
        EventManager.SimTimeChanged -= UpdateOSF;
    }

    void SetCurrPlayer(GamePlayer player) {
        this.currPlayer = player;
    }

    void UnsetCurrPlayer(GamePlayer player) {
        this.currPlayer = null;
    }

    void UpdateOSF(float simTime) {
        if(currPlayer && !currPlayer.isInExit && IsShowOSFThreshold(simTime)) {
            renderer.enabled = true;
            // The alpha moves toward zero by a C.deltaTime fraction and is kept in the field, so
            // the tint keeps fading across calls and is never restored when hidden.
            timeOutColor.a = Mathf.Lerp(timeOutColor.a, 0.0f, C.deltaTime);
            renderer.material.color = timeOutColor;
        } else if(renderer.enabled) {
            renderer.enabled = false;
        }
    }

    bool IsShowOSFThreshold(float simTime) {
        return Stage.i.StageTime - simTime <= C.timeOutThreshold;
    }
}

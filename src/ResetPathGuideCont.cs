/*
 * Places guide markers along the drawing player's path once the stage time minus the simulation
 * time falls within the time-out threshold. Drawing start clears old guides and records the
 * player, and drawing end forgets the player. Each simulation-time change may create guides, but
 * only while the list is empty, so one batch lasts until the next drawing starts.
 */
using UnityEngine;
using System.Collections.Generic;

public class ResetPathGuideCont : MonoBehaviour {

    public float PathPercentage = 0.2f;
    public float GuideDepth = -300f;
    public GameObject ResetPathGuidePrefab;
    public GameObject ObsoluteGuidePrefab;
    public bool IsRepeating;

    private GamePlayer currPlayer;
    private List<Transform> allGuides;
    private Transform ObsoluteGuide;

    void OnEnable() {
        EventManager.DrawingStarted += SetCurrPlayer;
        EventManager.DrawingEnded += UnsetCurrPlayer;
        EventManager.SimTimeChanged += CreateGuides;
    }

    void OnDisable() {
        EventManager.DrawingStarted -= SetCurrPlayer;
        EventManager.DrawingEnded -= UnsetCurrPlayer;
        EventManager.SimTimeChanged -= CreateGuides;
    }

    void SetCurrPlayer(GamePlayer player) {
        ClearAllGuides();
        this.currPlayer = player;
    }

    void UnsetCurrPlayer(GamePlayer player) {
        this.currPlayer = null;
    }

    void CreateGuides(float simTime) {
        if(allGuides == null) {
            allGuides = new List<Transform>();
        }
        if(allGuides.Count == 0 && currPlayer != null && !currPlayer.path.isEmpty && !currPlayer.isInExit && Stage.i.StageTime - simTime <= C.timeOutThreshold) {
            // The step is PathPercentage of the node count, at least 1: 23 nodes at 0.2 gives 4,
            // visiting nodes 0, 4, 8 and so on.
            int pathIndexDiff = Mathf.Max(1, Mathf.FloorToInt(currPlayer.path.nodes.Count * PathPercentage));

            if(ObsoluteGuidePrefab != null) {
                ObsoluteGuide = ((GameObject)Instantiate(ObsoluteGuidePrefab)).transform;
                ObsoluteGuide.position += Vector3.forward * GuideDepth;
            }

            for(int i=0; i<currPlayer.path.nodes.Count; i+=pathIndexDiff) {
                // Without IsRepeating only indices up to one step pass, so just node 0 and the
                // node one step later get guides.
                if(IsRepeating || i <= pathIndexDiff) {
                    Transform newGuide = ((GameObject)Instantiate(ResetPathGuidePrefab)).transform;
                    newGuide.position = currPlayer.path.nodes[i].pos + Vector3.forward * GuideDepth;
                    allGuides.Add(newGuide);
                }
            }
        }
    }

    /// <summary>
    /// With no regular guides it returns without touching the extra guide; otherwise it destroys
    /// all of them and empties the list so a new batch can be made.
    /// </summary>
    void ClearAllGuides() {
        if(allGuides == null || allGuides.Count == 0) {
            return;
        }

        if(ObsoluteGuide != null) {
            Destroy(ObsoluteGuide.gameObject);
        }

        for(int i=allGuides.Count-1; i>=0; i--) {
            Destroy(allGuides[i].gameObject);
        }
        allGuides.Clear();
    }
}

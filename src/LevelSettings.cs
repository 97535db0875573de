/// <summary>
/// One level as Settings.json describes it: its place in the menu, its scene and its stage times.
/// </summary>
[System.Serializable]
public class LevelSettings {

	public LevelNumber LevelNumber;
	public string LevelName;
	public float StageTime;
	public float TransInTime;
	public float TransOutTime;
	public bool TimeOutTutOSF;
	// Place in the world's menu grid and in playing order; -1 keeps a level off the menu.
	public int LevelLoadingOrder;
	public string SceneName;
}

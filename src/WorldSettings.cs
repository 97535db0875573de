/// <summary>
/// One world of the menu: the background prefab under Resources/MenuWorldBackground.
/// </summary>
[System.Serializable]
public class WorldSettings {

	public string BackgrndPrefabName;
}

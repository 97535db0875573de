/// <summary>
/// World and level of a level. Two with the same numbers are equal, so it keys Settings.levels.
/// </summary>
[System.Serializable]
public struct LevelNumber {
	public int world;
	public int lvl;

	public LevelNumber(int pWorld, int pLvl) {
		world	= pWorld;
		lvl		= pLvl;
	}

	public override bool Equals(object obj) {
		return obj is LevelNumber && ((LevelNumber)obj).world == world && ((LevelNumber)obj).lvl == lvl;
	}

	public override int GetHashCode() {
		return world * 1000 + lvl;
	}
}

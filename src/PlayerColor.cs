/// <summary>
/// A character's colour; lasers set it and coloured walls let the same colour through.
/// </summary>
public enum PlayerColor {none, Red, Green, Yellow, Blue}

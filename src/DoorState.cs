/// <summary>
/// Whether a door is open or closed; there are just these two values.
/// </summary>
public enum DoorState {OPEN, CLOSED}

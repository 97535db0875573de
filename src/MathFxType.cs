/// <summary>
/// The easing curves of Mathfx.
/// </summary>
public enum MathFxType {Lerp, Hermite, Sinerp, Coserp, Berp, SmoothStep, Bounce}

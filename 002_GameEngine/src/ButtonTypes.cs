/// <summary>
/// Identifies a navigation button's direction, with NotDefined as the zero default.
/// </summary>
public enum ButtonTypes
{
    NotDefined,
    Previous,
    Next,
}

/// <summary>Options for the geographic region of cloud servers.</summary>
public enum CloudServerRegion
{
    /// <summary>
    /// Values are explicit, so reordering the members keeps their numbers.
    /// </summary>
    EU = 0,
    US = 1,
    Asia = 2,
    Japan = 3
}

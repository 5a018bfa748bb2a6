/// <summary>
/// What a tap on one target gave: Perfect and Hit score, Miss does not.
/// </summary>
public enum HitStatus
{
    None,
    Miss,
    Hit,
    Perfect
}

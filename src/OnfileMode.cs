/// <summary>
/// Show has value zero, so an unset OnfileMode field reads as Show.
/// </summary>
public enum OnfileMode
{
    Show,
	
	Save
}

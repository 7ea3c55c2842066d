/// <summary>
/// Two photo kinds; Double is 0, so it is the default for an unset field.
/// </summary>
public enum PhotoType
{
	Double,
	Friends
}

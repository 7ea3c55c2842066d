/// <summary>
/// Three schedule states; None has the value 0, which is what an unset field holds.
/// </summary>
public enum ScheduleSate
{
	None,
	UpdateDay,
	UpdateCircle
}

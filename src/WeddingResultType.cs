/// <summary>
/// Five result grades valued 0 (Okey) through 4 (Amazing) by declaration order.
/// </summary>
public enum WeddingResultType
{
	Okey,
	Good,
	Great,
	Excellent,
	Amazing
}

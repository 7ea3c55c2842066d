/// <summary>
/// Names eight categories, numbered 0 (Head) to 7 (HairStyle) by declaration order.
/// </summary>
public enum HomeCategory
{
	Head,
	SkinColor,
	EyeSize,
	FaceSize,
	NoseSize,
	MouthSize,
	SkinColor_Boy,
	HairStyle
}

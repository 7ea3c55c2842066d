/// <summary>
/// Makeup categories numbered from None at 0 to Beards at 12.
/// </summary>
public enum TallenorMakeupCategory
{
	None,
	Eyebrow,
	Eyecolor,
	Eyelash,
	Eyeline,
	Eyeshadow,
	Lipgloss,
	Lipstick,
	Cheek,
	Painting,
	ForeheadPainting,
	Grease,
	Beards
}

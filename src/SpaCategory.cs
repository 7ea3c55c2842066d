/*
 * Numbers spa categories from None at 0; most of them carry a Description text label.
 */
using System.ComponentModel;

public enum SpaCategory
{
	None,
	[Description("洗面奶")]
	Cleanser,
	[Description("面膜")]
	Mask,
	[Description("粉刺")]
	Pimple,
	[Description("鼻贴")]
	Nosestrip,
	[Description("蒸面器")]
	Steam,
	[Description("去眼袋")]
	Pouch,
	[Description("遮瑕膏")]
	Concealer,
	[Description("香水")]
	Perfume,
	[Description("洗面奶  男士")]
	Cleanser_Boy,
	[Description("蒸面器 男士")]
	Steam_Boy,
	/// <summary>
	/// These values are explicit: PimpleSwab is 20, Mix is 1001 and Mix_Boy follows at 1002.
	/// </summary>
	PimpleSwab = 20,
	Mix = 1001,
	Mix_Boy
}

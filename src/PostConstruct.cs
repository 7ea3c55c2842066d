using System;

/// <summary>
/// Post construct.
/// Exists to allow int he StrangeIoC framework to override
/// </summary>
[AttributeUsage(AttributeTargets.Method, Inherited = true, AllowMultiple = false)]
public class PostConstruct : Attribute
{

	public PostConstruct()
	{
	}

	public PostConstruct(int p)
	{
		priority = p;
	}

	/// <summary>
	/// Incase the framework want to us, I added in some priority
	/// </summary>
	public int priority{ get; set; }
}

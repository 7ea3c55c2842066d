using UnityEngine;
using TabTale;
using Game.Wedding;

/// <summary>
/// Holds no state or logic; attaching it adds only an empty component.
/// </summary>
public class WGFlowerItemButton : MonoBehaviour
{
	// Start is called before the first frame update
	void Start()
	{
	
	}

	// Update is called once per frame
	void Update()
	{
	
	}
}

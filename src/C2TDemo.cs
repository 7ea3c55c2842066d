/*
 * Fills the input field from the assigned CSV asset on start; Generate passes any non-empty input
 * to TableCodeGen and shows the returned string.
 */
using UnityEngine;
using UnityEngine.UI;

public class C2TDemo : MonoBehaviour
{
	public TextAsset csv;
	public InputField input;
	public Text output;

	// Use this for initialization
	public void Start()
	{
		input.text = string.Empty;
		output.text = string.Empty;
		if (csv != null)
			input.text = csv.text;
	}

	public void Generate()
	{
		if (string.IsNullOrEmpty(input.text))
			return;

		string str = TableCodeGen.Generate(input.text, "SampleTable");
		output.text = str;
	}
}

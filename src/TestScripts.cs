/*
 * A MonoBehaviour with one private string field and no behavior.
 */
using UnityEngine;

public class TestScripts : MonoBehaviour
{
    private string _a = "01223132323201132213331223312132";
}

/*
 * Switches a stage mesh to one of its serialized textures and, for stages 1–4, turns it to a
 * matching angle.
 */
using UnityEngine;

public class CakeStageControl : MonoBehaviour 
{
    [SerializeField]
    private MeshRenderer m_Render;
    [SerializeField]
    private Texture2D[] m_TextureArray;

    public void SetStage(int index)
    {
        // index is 1-based, so 1 selects m_TextureArray[0]; 0, negatives and values above the
        // array length leave texture and rotation unchanged.
        if (index <= 0 || index > m_TextureArray.Length)
            return;

        this.m_Render.material.SetTexture("_MainTex", m_TextureArray[index - 1]);

        // A valid index above 4 changes only the texture and keeps the previous rotation.
        if (index == 1)
        {
            this.transform.localEulerAngles = new Vector3(-90, 0, 0);
        }
        else if(index == 2)
        {
            this.transform.localEulerAngles = new Vector3(-90, 12.38f, 0);
        }
        else if (index == 3)
        {
            this.transform.localEulerAngles = new Vector3(-90, 44.53f, 0);
        }
        else if (index == 4)
        {
            this.transform.localEulerAngles = new Vector3(-90, 102, 0);
        }
    }
}

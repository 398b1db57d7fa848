/*
 * StartRunning shows the first texture and starts an endless 1 s ping-pong that lifts the renderer
 * 0.1 units up from its origin. SetIndex picks a texture by count.
 */
using UnityEngine;

public class AnimalPartyBigGiftLightRoot : MonoBehaviour 
{
    public MeshRenderer m_Render;

    public Texture2D[] m_TextureNurmal;

    void Start()
    {
    }

    public void StartRunning()
    {
        SetIndex(0);

        TweenPosition tp = TweenPosition.Begin(m_Render.gameObject, 1f, Vector3.up * 0.1f);
        tp.from = Vector3.zero;
        tp.method = UITweener.Method.EaseInOut;
        tp.style = UITweener.Style.PingPong;     
    }

    public void SetIndex(int _count)
    {
        // The count wraps around the textures: 7 with 3 textures shows index 1.
        int index = _count % m_TextureNurmal.Length;
        if (index < m_TextureNurmal.Length)
        {
            m_Render.material.mainTexture = m_TextureNurmal[index];
        }
    }

}

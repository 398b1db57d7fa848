/*
 * Drives the scene's edge lights. A ping-pong brightness tween runs on material 2 forever.
 * Material 1's texture either rests on texture 3, blinks between texture 3 and one color texture,
 * or cycles through every texture on a repeating timer.
 */
using UnityEngine;

public class AnimalPartySceneEdgeLights : MonoBehaviour
{
    public MeshRenderer m_Render;
    public Texture2D[] m_TextureNurmal;

    protected bool m_IsColorAll;
    protected int m_ColorIndex;
    protected int m_CurrType = 3;

    public float m_ChangeTime = 0.5f;

    void Start ()
    {
        TweenColorMatMin tween = TweenColorMatMin.Begin(this.gameObject, 2.0f, Color.white * 0.1f, GetComponent<Renderer>().materials[2]);
        tween.from = Color.white * 0.95f;
        tween.method = UITweener.Method.EaseInOut;
        tween.style = UITweener.Style.PingPong;

        StopMainColor();
    }

    public void StartLight()
    {
        StopMainColor();
    }

    public void StopMainColor()
    {
        m_CurrType = 3;
        m_ColorIndex = 0;
        m_IsColorAll = false;
        this.CancelInvoke("ChangeColors");
        SetColor(m_CurrType);
    }

    private void SetColor(int _index)
    {
        // Indexes m_TextureNurmal directly, so the array needs at least four entries for the
        // resting texture 3 and must cover every color value passed in.
        m_Render.materials[1].mainTexture = m_TextureNurmal[_index];
    }

    public void PlayMainColor(AnimalPartyCode.Color _type, bool _all)
    {
        m_IsColorAll = _all;
        m_CurrType = (int)_type;
        m_ColorIndex = 0;
        this.CancelInvoke("ChangeColors");
        this.InvokeRepeating("ChangeColors", 0.1f, m_ChangeTime);
    }

    private void ChangeColors()
    {
        // The index is bumped before use, so in blink mode the first tick after PlayMainColor
        // shows the chosen color (index 1 is odd); in cycle mode it shows texture 1.
        m_ColorIndex++;
        if (m_IsColorAll)
        {
            SetColor(m_ColorIndex % m_TextureNurmal.Length);
        }
        else
        {
            if (m_ColorIndex % 2 == 0)
            {
                SetColor(3);
            }
            else
            {
                SetColor(m_CurrType);
            }
        }
    }
}

/*
 * Shows one colour tile of the board by swapping its material's texture. The texture array is
 * indexed by the colour value, and index 3 holds the texture used for the win blink. SetWin starts
 * a loop in which PlayColorFinished and PlayerWhiteFinished schedule each other every m_ChangeTime
 * seconds, switching between the blink texture and the tile's colour; SetWinBack cancels both and
 * restores the colour.
 */
using UnityEngine;
using Sfs2X.Entities.Data;

public class AnimalPartyColorItem : MonoBehaviour
{
    public int m_Index = 0;
    public GameObject m_Model;
    public MeshRenderer m_Render;
    public Texture2D[] m_TextureNurmal;

    public AnimalPartyCode.Color m_Type = AnimalPartyCode.Color.Yellow;

    public float m_ChangeTime = 0.2f;

    void Start()
    {

    }

    public void Install(int _index)
    {
        m_Index = _index;
    }

    public void SetColor(int _type)
    {
        // Only 0, 1 and 2 map to a colour; any other value, negative ones included, gives WHITE.
        switch (_type)
        {
            case 0:
                SetColor(AnimalPartyCode.Color.Yellow);
                break;
            case 1:
                SetColor(AnimalPartyCode.Color.Green);
                break;
            case 2:
                SetColor(AnimalPartyCode.Color.Red);
                break;
            default:
                SetColor(AnimalPartyCode.Color.WHITE);
                break;
        }

    }

    public void SetWin()
    {
        PlayColorFinished();
    }

    public void SetWinBack()
    {
        CancelInvoke("PlayerWhiteFinished");
        CancelInvoke("PlayColorFinished");
        SetColor(m_Type);
    }

    public void SetColor(AnimalPartyCode.Color _type)
    {
        m_Type = _type;
        // The colour value is used directly as the index, so the array needs an entry for every
        // colour value that is used.
        m_Render.materials[0].mainTexture = m_TextureNurmal[(int)m_Type];
    }

    void PlayColor(Color _color, float _dis, GameObject _eventReceive, string _funcname)
    {
        TweenColor mc = TweenColor.Begin(m_Model, _dis, _color);
        mc.method = UITweener.Method.EaseInOut;
        mc.style = UITweener.Style.Once;
        mc.eventReceiver = _eventReceive;
        mc.callWhenFinished = _funcname;
    }

    void PlayColorFinished()
    {
        m_Render.materials[0].mainTexture = m_TextureNurmal[3];
        Invoke("PlayerWhiteFinished", m_ChangeTime);
    }

    void PlayerWhiteFinished()
    {
        m_Render.materials[0].mainTexture = m_TextureNurmal[(int)m_Type];
        Invoke("PlayColorFinished", m_ChangeTime);
    }
}

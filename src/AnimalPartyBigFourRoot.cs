/*
 * Tints the first material of the cup renderer over 0.1 s. SetCupColor tweens at once, while
 * SetObjectColor stores the color and applies it 0.1 s later through SetEndedColor. Start and
 * StartRunning do nothing.
 */
using UnityEngine;

public class AnimalPartyBigFourRoot : MonoBehaviour 
{
    public Renderer m_CupRender;

    void Start()
    {

    }

    public void StartRunning()
    {
    }

    AnimalPartyCode.Color m_ObjectColor;

    public void SetObjectColor(AnimalPartyCode.Color _curr_color)
    {
        m_ObjectColor = _curr_color;

        // Several calls within 0.1 s each schedule an apply, and each apply reads the latest
        // stored color.
        Invoke("SetEndedColor", 0.1f);
    }

    void SetEndedColor()
    {
        SetCupColor(m_ObjectColor);
    }

    public void SetCupColor(AnimalPartyCode.Color _color)
    {
        switch (_color)
        {
            case AnimalPartyCode.Color.Red:
                TweenColorMat.Begin(m_CupRender.gameObject, 0.1f, Color.red, m_CupRender.materials[0]);
                break;
            case AnimalPartyCode.Color.Green:
                TweenColorMat.Begin(m_CupRender.gameObject, 0.1f, Color.green, m_CupRender.materials[0]);
                break;
            case AnimalPartyCode.Color.Yellow:
                TweenColorMat.Begin(m_CupRender.gameObject, 0.1f, Color.yellow, m_CupRender.materials[0]);
                break;
            // Every color other than red, green and yellow tweens to blue.
            default:
                TweenColorMat.Begin(m_CupRender.gameObject, 0.1f, Color.blue, m_CupRender.materials[0]);
                break;
        }
    }

}

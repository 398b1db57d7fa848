/*
 * Tints this object with short colour tweens, either toward a win colour or toward a resting
 * colour. SetWinColor starts a repeating call that switches between the win colour and the resting
 * colour every 0.2 s, and ResetColor cancels it and returns to rest.
 */
using UnityEngine;

public class AnimalPartyPointBaseLights : MonoBehaviour
{
    private AnimalPartyCode.Color m_CurrColor;

    /// <summary>
    /// Not reset between blinks, so whether the first tick shows the win colour or the rest colour
    /// depends on how many ticks came before.
    /// </summary>
    private int m_ColorIndex = 0;

    public Color m_ColorNode = Color.blue;
    public Color m_ColorRed = Color.red;
    public Color m_ColorGreen = Color.green;
    public Color m_ColorYellow = Color.yellow;

    void Start()
    {

    }

    public void ResetColor()
    {
        CancelInvoke("PlayingColors");
        SetItemColor(-1);
    }

    public void UpdateCurrColor(AnimalPartyColorItem _item)
    {
        SetItemColor((int)_item.m_Type);
    }

    public void SetWinColor(AnimalPartyCode.Color _col)
    {
        m_CurrColor = _col;
        InvokeRepeating("PlayingColors", 0.1f, 0.2f);
    }

    void PlayingColors()
    {
        m_ColorIndex++;
        if (m_ColorIndex % 2 == 0)
        {
            SetItemColor(-1);
        }
        else
        {
            SetItemColor((int)m_CurrColor);
        }
    }

    /// <summary>
    /// A negative value, or any colour outside the three, tweens to the resting colour over 0.1 s.
    /// </summary>
    void SetItemColor(int _col)
    {
        if (_col < 0)
        {
            TweenColor.Begin(gameObject, 0.1f, m_ColorNode);
            return;
        }

        switch ((AnimalPartyCode.Color)_col)
        {
            case AnimalPartyCode.Color.Yellow:
                TweenColor.Begin(gameObject, 0.1f, m_ColorYellow);
                break;
            case AnimalPartyCode.Color.Green:
                TweenColor.Begin(gameObject, 0.1f, m_ColorGreen);
                break;
            case AnimalPartyCode.Color.Red:
                TweenColor.Begin(gameObject, 0.1f, m_ColorRed);
                break;
            default:
                TweenColor.Begin(gameObject, 0.1f, m_ColorNode);
                break;
        }
    }

}

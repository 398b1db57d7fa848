/*
 * Fills one row of the result history from a server result object. It reads the first entry of the
 * object's result-data array and picks sprites for the ring, the animal head and the ZXH mark from
 * the result kind, color, animal and ZHX values. A count label is shown when a result hit more
 * than once. SetAlpha fades the row and MoveToObject slides it; the history panel uses both to lay
 * out and shift its rows.
 */
using UnityEngine;
using Sfs2X.Entities.Data;

public class AnimalPartyResultLogItem : MonoBehaviour
{
    public UISprite m_AnimalHead;
    public UISprite m_AnimalButtom;
    public UISprite m_AnimalZXH;
    public UIScoreObject m_ResultCount;

    void Start()
    {

    }

    public void SetInfo(ISFSObject _result)
    {
        ISFSArray list = _result.GetSFSArray(AnimalPartyCode.RESULT_DATA);

        // Only the first entry of the result-data array appears on this row, even when the array
        // holds more.
        ISFSObject result = list.GetSFSObject(0);
        AnimalPartyCode.Result r = (AnimalPartyCode.Result)result.GetInt("Rel");
        AnimalPartyCode.Color c = (AnimalPartyCode.Color)result.GetInt("Col");
        AnimalPartyCode.Animal a = (AnimalPartyCode.Animal)result.GetInt("Ani");
        AnimalPartyCode.ZHX z = (AnimalPartyCode.ZHX)result.GetInt("ZHX");
        
        // Turned on first because only the gift-light case below turns it off; every other case
        // needs it visible.
        m_AnimalHead.enabled = true;

        int count= result.GetInt("Cou");
        // A count above 1 shows the label, except for plain gift light: Cou 3 on BigThree shows 3,
        // Cou 3 on GiftLight hides it, and Cou 1 hides it. GiftLightAll still shows its count.
        if (count > 1 && r!= AnimalPartyCode.Result.GiftLight)
        {
            m_ResultCount.gameObject.SetActive(true);
            m_ResultCount.m_Side = UIScoreObject.Side.Center;
            m_ResultCount.Score =count;
            Debug.Log("开奖记录Item总数记录为:" + count);
        }
        else
        {
            m_ResultCount.gameObject.SetActive(false);
        }
        
        switch (r)
        {
            // BigThree and BigSix share one ring sprite; an animal outside the four listed leaves
            // the head sprite as it was.
            case AnimalPartyCode.Result.BigThree:
            case AnimalPartyCode.Result.BigSix:
                m_AnimalButtom.spriteName = "圈大三元";
                switch (a)
                {
                    case AnimalPartyCode.Animal.Rabbit:
                        m_AnimalHead.spriteName = "圈-兔子";
                        break;
                    case AnimalPartyCode.Animal.Monkey:
                        m_AnimalHead.spriteName = "圈-猴子";
                        break;
                    case AnimalPartyCode.Animal.Panda:
                        m_AnimalHead.spriteName = "圈-熊猫";
                        break;
                    case AnimalPartyCode.Animal.Lion:
                        m_AnimalHead.spriteName = "圈-狮子";
                        break;
                    default:
                        break;
                }
                break;
            case AnimalPartyCode.Result.BigFour:
            case AnimalPartyCode.Result.BigEight:
                // The ring follows the color, with a fallback sprite for any other color, while
                // the head sprite is fixed.
                switch (c)
                {
                    case AnimalPartyCode.Color.Yellow:
                        m_AnimalButtom.spriteName = "圈大四喜--黄";
                        break;
                    case AnimalPartyCode.Color.Green:
                        m_AnimalButtom.spriteName = "圈大四喜--绿";
                        break;
                    case AnimalPartyCode.Color.Red:
                        m_AnimalButtom.spriteName = "圈大四喜--红";
                        break;
                    default:
                        m_AnimalButtom.spriteName = "字-圆底";
                        break;
                }
                m_AnimalHead.spriteName = "圈大四喜-头";
                break;
            case AnimalPartyCode.Result.GiftLight:
            case AnimalPartyCode.Result.GiftLightAll:
                // Gift-light rows show only the ring; the head is hidden, so its sprite name is
                // left untouched.
                m_AnimalButtom.spriteName = "送灯";
                m_AnimalHead.enabled = false;
                break;
            default:
                // All other results combine a color ring and an animal head, with the same
                // fallbacks as above.
                switch (c)
                {
                    case AnimalPartyCode.Color.Yellow:
                        m_AnimalButtom.spriteName = "圈黄";
                        break;
                    case AnimalPartyCode.Color.Green:
                        m_AnimalButtom.spriteName = "圈绿";
                        break;
                    case AnimalPartyCode.Color.Red:
                        m_AnimalButtom.spriteName = "圈红";
                        break;
                    default:
                        m_AnimalButtom.spriteName = "字-圆底";
                        break;
                }
                switch (a)
                {
                    case AnimalPartyCode.Animal.Rabbit:
                        m_AnimalHead.spriteName = "圈-兔子";
                        break;
                    case AnimalPartyCode.Animal.Monkey:
                        m_AnimalHead.spriteName = "圈-猴子";
                        break;
                    case AnimalPartyCode.Animal.Panda:
                        m_AnimalHead.spriteName = "圈-熊猫";
                        break;
                    case AnimalPartyCode.Animal.Lion:
                        m_AnimalHead.spriteName = "圈-狮子";
                        break;
                    default:
                        break;
                }
                break;
        }

        
        // A ZHX value outside these three cases leaves the sprite unchanged.
        switch (z)
        {
            case AnimalPartyCode.ZHX.Z:
                m_AnimalZXH.spriteName = "字庄拷贝";
                break;
            case AnimalPartyCode.ZHX.H:
                m_AnimalZXH.spriteName = "字和拷贝";
                break;
            case AnimalPartyCode.ZHX.X:
                m_AnimalZXH.spriteName = "字闲拷贝";
                break;
        }

        // Runs after all names are chosen, so each widget is sized to the sprite just picked for
        // it.
        m_AnimalHead.MakePixelPerfect();
        m_AnimalButtom.MakePixelPerfect();
        m_AnimalZXH.MakePixelPerfect();
    }

    public void SetAlpha(float _value)
    {
        // Each part fades to _value over 0.1 s; the history panel passes 0.65, 1 or 0.15.
        TweenAlpha.Begin(m_AnimalHead.gameObject, 0.1f, _value);
        TweenAlpha.Begin(m_AnimalButtom.gameObject, 0.1f, _value);
        TweenAlpha.Begin(m_AnimalZXH.gameObject, 0.1f, _value);

        // The count label is faded only when its score is positive, so a hidden label left at 0 is
        // skipped.
        if (m_ResultCount.Score > 0)
        {
            m_ResultCount.SetAlpha(_value);
        }
    }

    public TweenPosition MoveToObject(Vector3 _pos, float _time)
    {
        // Returns the tween so a caller can attach a finish callback, as the history panel does
        // for its top row.
        return TweenPosition.Begin(gameObject, _time, _pos);
    }
}

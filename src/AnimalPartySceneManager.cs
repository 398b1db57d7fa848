/*
 * Builds a ring of 24 animal slots and 24 color slots, then spins a pointer and the animal ring to
 * land on server results. Sync and waiting states snap both rings to angles kept in room
 * variables, the odd state reveals slot colors one by one, and the result state copies the result
 * list and plays it. Each result spins both rings; when the animal ring stops, the next result
 * starts 3 s later, and after the last one the win presentation follows the first result's type.
 * Slots are 15 degrees apart, and the final indices are stored as room variables and later
 * uploaded.
 */
using System.Collections.Generic;
using UnityEngine;
using Sfs2X.Core;
using Sfs2X.Entities.Data;
using Sfs2X.Entities.Variables;

public class AnimalPartySceneManager : NetworkListener
{
    public GameObject m_AnimalPrefab;
    public GameObject m_ColorPrefab;

    public Transform m_PointRoot;
    public Transform m_AnimalRoot;
    public Transform m_ColorRoot;
    public Transform m_SceneRoot;

    public AnimalPartyCameraWorkfow m_CameraWorkow;
    public AnimalPartyPointCoverManager m_CoverManager;
    public AnimalPartySceneEdgeLights m_SceneEdgeLight;
    public AnimalPartyPointBaseLights m_PointBaseLight;
    public AnimalPartyBetManager m_BetManager;

    private List<AnimalPartyAnimalItem> m_AnimalList = new List<AnimalPartyAnimalItem>();
    public List<AnimalPartyAnimalItem> AnimalList { get { return m_AnimalList; } }

    private List<AnimalPartyColorItem> m_ColorList = new List<AnimalPartyColorItem>();
    public List<AnimalPartyColorItem> ColorList { get { return m_ColorList; } }

    /// <summary>
    /// Server colors for the 24 color slots, filled on sync or on the odd state and read by
    /// OpenOneColor.
    /// </summary>
    private int[] m_ColorsDatas = new int[24];

    /// <summary>
    /// Minimum full turns and duration for the pointer spin passed to TweenRunning.BeginBack; the
    /// animal ring uses m_MinRun and m_RunTime with BeginFront.
    /// </summary>
    public int m_PointMinRun = 3;
    public float m_PointRunTime = 14.0f;

    public int m_MinRun = 4;
    public float m_RunTime = 18.0f;

    /// <summary>
    /// Next color slot for OpenOneColor to reveal.
    /// </summary>
    private int m_OpenColorIndex;

    private List<ISFSObject> m_LastResult = new List<ISFSObject>();
    public List<ISFSObject> LastResult { get { return m_LastResult; } }

    /// <summary>
    /// Animal type for each of the 24 ring slots in placement order; Start reads exactly 24
    /// entries.
    /// </summary>
    private int[] m_AnimalArray = {3, 2, 3, 1, 0, 2, 3, 1, 3, 2, 3, 0, 2, 3, 2, 1, 0, 2, 3, 1, 3, 2, 3, 0 };

    /// <summary>
    /// Slot of the animal picked by the latest SetRunning, read when the animal spin ends.
    /// </summary>
    private int m_AnimalResultIndex;
    /// <summary>
    /// Position in LastResult of the result now being spun.
    /// </summary>
    private int m_CurrRunningIndex;

    void Start()
    {
        float animal_radius = 3.5f;
        float color_radius = 2.7f;
        
        float offset = 0.0f;

        // Places slot i at i * 15 degrees around m_PointRoot's position, animals on the 3.5 radius
        // and colors on the inner 2.7 radius, each turned by 360 minus its angle; slot 2 sits at
        // 30 degrees and is rotated to 330.
        for (int i = 0; i < 24; i++)
        {
            GameObject _child = MyHelpTools.AddChild(m_AnimalRoot.gameObject, m_AnimalPrefab);
            _child.transform.localScale = m_AnimalPrefab.transform.localScale;
            _child.transform.localRotation = Quaternion.Euler(0, 360 - offset, 0);
            Vector2 _point = MyHelpTools.CenterRadiusPoint(offset, animal_radius);
            _child.transform.localPosition = this.m_PointRoot.localPosition + new Vector3(_point.x, 0, _point.y);

            AnimalPartyAnimalItem _installer = _child.GetComponent<AnimalPartyAnimalItem>();
            this.m_AnimalList.Add(_installer);
            _installer.Install(i);
            _installer.SetAnimal(m_AnimalArray[i]);

            _child = MyHelpTools.AddChild(m_ColorRoot.gameObject, m_ColorPrefab);
            _child.transform.localScale = m_ColorPrefab.transform.localScale;
            _child.transform.localRotation = Quaternion.Euler(0, 360 - offset, 0);
            _point = MyHelpTools.CenterRadiusPoint(offset, color_radius);
            _child.transform.localPosition = this.m_PointRoot.localPosition + new Vector3(_point.x, 0, _point.y);

            AnimalPartyColorItem _color_item = _child.GetComponent<AnimalPartyColorItem>();
            this.m_ColorList.Add(_color_item);
            _color_item.Install(i);
            // Random.Range with ints excludes the upper bound, so each slot starts with color 0, 1
            // or 2 until server colors arrive.
            _color_item.SetColor(Random.Range(0, 3));

            offset += 15.0f;
        }
    }

    protected override void OnExtensionResponse(BaseEvent evt)
    {
        string cmd = (string)evt.Params[ParamKey.COMMAND];
        ISFSObject param = (ISFSObject)evt.Params[ParamKey.PARAMS];
        if (cmd == RequestCode.ANIMAL_PARTY_SYNC)
        {
            // A sync snaps both rings to the room's stored pointer and animal indices before
            // anything else.
            ResetDatas(SmartFoxConnection.Instance.GetLastJoinRoom().GetVariable(AnimalPartyCode.POINT_INDEX).GetIntValue(),
                SmartFoxConnection.Instance.GetLastJoinRoom().GetVariable(AnimalPartyCode.POINT_ANIMAL).GetIntValue());

            string _state = param.GetUtfString(ParamKey.GAME_STATE);
            if (_state == AnimalPartyCode.STATE_BET
                || _state == AnimalPartyCode.STATE_ODD
                || _state == AnimalPartyCode.STATE_WAITING)
            {
                int[] _colors = param.GetIntArray(ParamKey.ANIMAL_PARTY_COLORS);
                // Copies at most 24 colors; a shorter server array leaves the remaining slots with
                // their previous colors.
                for (int i = 0; i < _colors.Length && i < m_ColorsDatas.Length; i++)
                {
                    m_ColorsDatas[i] = _colors[i];
                    ColorList[i].SetColor(m_ColorsDatas[i]);
                }
            }
        }

        if (cmd == RequestCode.GAME_STATE_CHANGE)
        {
            string _state = param.GetUtfString(ParamKey.GAME_STATE);
            if (_state == AnimalPartyCode.STATE_WAITING)
            {
                ResetDatas(SmartFoxConnection.Instance.GetLastJoinRoom().GetVariable(AnimalPartyCode.POINT_INDEX).GetIntValue(),
                SmartFoxConnection.Instance.GetLastJoinRoom().GetVariable(AnimalPartyCode.POINT_ANIMAL).GetIntValue());
            }

            if (_state == AnimalPartyCode.STATE_ODD)
            {
                int[] _colors = param.GetIntArray(ParamKey.ANIMAL_PARTY_COLORS);
                for (int i = 0; i < _colors.Length && i < m_ColorsDatas.Length; i++)
                {
                    m_ColorsDatas[i] = _colors[i];
                }
                m_OpenColorIndex = 0;
                // Reveals one slot every 0.05 s, so all 24 colors show after about 1.2 s.
                this.InvokeRepeating("OpenOneColor", 0.05f, 0.05f);
            }

            if (_state == AnimalPartyCode.STATE_BET)
            {
            }

            if (_state == AnimalPartyCode.STATE_RESULT)
            {
                ISFSObject _results = param.GetSFSObject(ParamKey.ANIMAL_PARTY_RESULT);
                ISFSArray _result_array = _results.GetSFSArray(AnimalPartyCode.RESULT_DATA);

                // Replaces the previous round's results; list order is the order in which spins
                // are played.
                LastResult.Clear();
                for (int i = 0; i < _result_array.Size(); i++)
                {
                    LastResult.Add(_result_array.GetSFSObject(i));
                }

                StartShowResult();
            }

            if (_state == AnimalPartyCode.STATE_CLEARING)
            {
            }
        }
    }

    private void ResetDatas(int _point, int _animal)
    {
        // Stops any reveal in progress so it cannot overwrite colors after the reset.
        this.CancelInvoke("OpenOneColor");

        // Removes running spin tweens before setting rotations, so a spin still in progress cannot
        // keep turning the roots after they are snapped.
        TweenRunning _running = m_PointRoot.GetComponent<TweenRunning>();
        if (_running != null)
        {
            MyHelpTools.ToDoDestroy(_running);
        }
        // Pointer slot 0 maps to 90 degrees; see GetPointIndexAngle.
        m_PointRoot.localRotation = Quaternion.Euler(0, GetPointIndexAngle(_point), 0);

        _running = m_AnimalRoot.GetComponent<TweenRunning>();
        if (_running != null)
        {
            MyHelpTools.ToDoDestroy(_running);
        }
        m_AnimalRoot.localRotation = Quaternion.Euler(0, GetAnimalIndexAngle(_animal), 0);

        foreach (AnimalPartyAnimalItem _item in this.AnimalList)
        {
            _item.BackToEnded();
        }

        m_CameraWorkow.Reset();
        m_SceneEdgeLight.StopMainColor();
        m_PointBaseLight.ResetColor();
        m_CoverManager.CloseCover();

        // Registers, for each animal, a callback by name on this object for when its win-back
        // ends.
        foreach (AnimalPartyAnimalItem _item in this.AnimalList)
        {
            _item.SetWinBack(this.gameObject, "OnAnimalWinBackFinished");
        }        
    }

    private void OpenOneColor()
    {
        int _index = m_OpenColorIndex % m_ColorList.Count;

        ColorList[_index].SetColor(m_ColorsDatas[_index]);
        m_OpenColorIndex++;
        // Stops the repeat once every slot has been revealed once.
        if (m_OpenColorIndex >= m_ColorList.Count)
        {
            this.CancelInvoke("OpenOneColor");
        }
    }

    private void StartShowResult()
    {
        foreach (AnimalPartyAnimalItem _item in this.AnimalList)
        {
            _item.SetStartRunning();
        }

        m_CurrRunningIndex = 0;

        // Starts the first spin at once; later spins are chained from OneAnimalRunningFinished.
        SetRunning(LastResult[m_CurrRunningIndex]);

        // The big-result check waits 0.5 s after the first spin begins and reads only the first
        // result's type.
        this.Invoke("CheckResultType", 0.5f);
    }

    private void CheckResultType()
    {
        // A nonzero "Rel" marks a big result: a special sound now, then the big-result lighting
        // and covers 3 s later.
        if (LastResult[0].GetInt("Rel") != 0)
        {            
            //audio
            GameAudioManager.Instance.PlaySpecial(31);

            this.Invoke("OpenBigLotteryType", 3.0f);
        }
        else
        {
            GameAudioManager.Instance.PlayerBackground(1, true);
        }
    }

    private void OpenBigLotteryType()
    {
        // Edge lights cycle through every texture while the big result plays.
        m_SceneEdgeLight.PlayMainColor((AnimalPartyCode.Color)LastResult[0].GetInt("Col"), true);

        // Pairs of result types share music and cover; any other type only changes the background
        // music.
        AnimalPartyCode.Result _type = (AnimalPartyCode.Result)LastResult[0].GetInt("Rel");
        switch (_type)
        {
            case AnimalPartyCode.Result.BigThree:
            case AnimalPartyCode.Result.BigSix:
                GameAudioManager.Instance.PlayerBackground(3, true);
                m_CoverManager.OpenCoverOnBigThree();
                break;
            case AnimalPartyCode.Result.BigFour:
            case AnimalPartyCode.Result.BigEight:
                GameAudioManager.Instance.PlayerBackground(4, true);
                m_CoverManager.OpenCoverOnBigFour();
                m_CameraWorkow.ToBigFour(this.gameObject, string.Empty);
                break;
            case AnimalPartyCode.Result.GiftLight:
            case AnimalPartyCode.Result.GiftLightAll:
                GameAudioManager.Instance.PlayerBackground(5, true);
                m_CoverManager.OpenCoverOnGiftLight();
                break;
            default:
                GameAudioManager.Instance.PlayerBackground(1, true);
                break;
        }
    }

    /// <summary>
    /// Starts one result's spins: the pointer turns backward to a color slot, and the animal ring
    /// turns forward so the chosen animal lands under the pointer.
    /// </summary>
    private void SetRunning(ISFSObject _result)
    {
        int _point = 0;
        AnimalPartyCode.Color _color = (AnimalPartyCode.Color)_result.GetInt("Col");
        int offset = _result.GetInt("Start");
        // Searches the color slots from the server's "Start" offset and takes the first one with
        // the result color; with offset 22 the order is 22, 23, 0, 1 and on. If none matches, the
        // pointer target stays slot 0.
        for (int i = 0; i < m_ColorList.Count; i++)
        {
            int _index = (i + offset) % m_ColorList.Count;
            if (m_ColorList[_index].m_Type == _color)
            {
                _point = _index;
                break;
            }
        }

        TweenRunning _running = TweenRunning.BeginBack(this.m_PointRoot.gameObject, this.m_PointRunTime, this.m_PointMinRun, GetPointIndexAngle(_point));
        _running.style = UITweener.Style.Once;

        _running.onRunning.Clear();
        _running.onRunning.Add(new EventDelegate(OnUpdatePointRunning));
        _running.onFinished.Clear();
        _running.onFinished.Add(new EventDelegate(OnePointRunningFinished));

        AnimalPartyCode.Animal _animal_item = (AnimalPartyCode.Animal)_result.GetInt("Ani");

        int _animal = 0;
        // Uses the same start offset and skips animals already open. The ring index is the
        // animal's slot minus the pointer slot, wrapped: slot 3 under pointer 10 gives (3 - 10 +
        // 24) % 24 = 17, a 255 degree ring angle. If nothing matches, _animal stays 0 and
        // m_AnimalResultIndex keeps its previous value.
        for(int i = 0; i < m_AnimalList.Count;i++)
        {
            int _index = (i + offset) % m_AnimalList.Count;
            if (m_AnimalList[_index].IsOpen == false)
            {
                if (m_AnimalList[_index].m_Type == _animal_item)
                {
                    m_AnimalResultIndex = _index;
                    _animal = (_index - _point + m_AnimalList.Count) % m_AnimalList.Count;
                    break;
                }
            }
        }

        TweenRunning _animal_tween = TweenRunning.BeginFront(this.m_AnimalRoot.gameObject, this.m_RunTime, this.m_MinRun, GetAnimalIndexAngle(_animal));
        _animal_tween.style = UITweener.Style.Once;

        _animal_tween.onRunning.Clear();
        _animal_tween.onRunning.Add(new EventDelegate(OnUpdateAnimalRunning));
        _animal_tween.onFinished.Clear();
        _animal_tween.onFinished.Add(new EventDelegate(OneAnimalRunningFinished));

        m_CoverManager.StartRunningCurrIndex(m_CurrRunningIndex);

        // Stores the final indices on the joined room so ResetDatas can snap back to them and
        // OnShowResultsFinished can upload them.
        SFSRoomVariable _room_var = new SFSRoomVariable(AnimalPartyCode.POINT_INDEX, _point);
        SmartFoxConnection.Instance.GetLastJoinRoom().SetVariable(_room_var);
        _room_var = new SFSRoomVariable(AnimalPartyCode.POINT_ANIMAL, _animal);
        SmartFoxConnection.Instance.GetLastJoinRoom().SetVariable(_room_var);
    }

    /// <summary>
    /// Nothing happens when the pointer stops; the round advances only when the animal ring
    /// finishes, which with the default 14 s and 18 s times is the later one.
    /// </summary>
    private void OnePointRunningFinished()
    {
    }

    private void OneAnimalRunningFinished()
    {
        Debug.Log(string.Format("动物旋转完成 : {0} {1}", m_CurrRunningIndex, LastResult[m_CurrRunningIndex].ToString()));

        PlayResultAudio(LastResult[m_CurrRunningIndex]);

        m_BetManager.OnRunningFinihsed(LastResult[m_CurrRunningIndex]);

        AnimalPartyAnimalItem _animal = this.AnimalList[m_AnimalResultIndex];
        m_CoverManager.UpdatePointToAnimal(m_CurrRunningIndex, (AnimalPartyCode.Color)LastResult[m_CurrRunningIndex].GetInt("Col"),  _animal);

        // After the last result the win presentation starts; otherwise the next spin begins after
        // 3 s.
        if (m_CurrRunningIndex >= LastResult.Count - 1)
        {
            OnAllRunningFinished(LastResult, _animal);
        }
        else
        {
            this.Invoke("StartNextRunning", 3.0f);
        }
    }

    private void StartNextRunning()
    {
        m_CurrRunningIndex++;
        SetRunning(LastResult[m_CurrRunningIndex]);
    }

    private void OnAllRunningFinished(List<ISFSObject> _result_list, AnimalPartyAnimalItem _animal)
    {
        Debug.Log(string.Format("所有动物旋转完成 : {0} {1}", m_CurrRunningIndex, LastResult[m_CurrRunningIndex].ToString()));

        // The presentation follows the first result's type; Normal lights the first result's
        // color, while the big types light the last result's color.
        AnimalPartyCode.Result _type = (AnimalPartyCode.Result)LastResult[0].GetInt("Rel");
        switch(_type)
        {
            case AnimalPartyCode.Result.Normal:
                this.m_PointBaseLight.SetWinColor((AnimalPartyCode.Color)_result_list[0].GetInt("Col"));
                this.m_SceneEdgeLight.PlayMainColor((AnimalPartyCode.Color)_result_list[0].GetInt("Col"), false);
                // Passes the animal ring's current y angle to the win animation, which calls
                // OnShowResultsFinished by name when done.
                _animal.SetWinToNormal(m_CameraWorkow, m_CoverManager, (AnimalPartyCode.Color)LastResult[0].GetInt("Col"), 
                    this.gameObject, "OnShowResultsFinished", m_AnimalRoot.localRotation.eulerAngles.y);
                break;
            case AnimalPartyCode.Result.BigThree:
            case AnimalPartyCode.Result.BigSix:
                this.m_PointBaseLight.SetWinColor((AnimalPartyCode.Color)_result_list[_result_list.Count - 1].GetInt("Col"));
                this.m_CoverManager.m_BigThreeRoot.SetRunningFinished(m_CameraWorkow, _animal, this.gameObject, "OnShowResultsFinished", m_PointRoot.localRotation.eulerAngles.y);
                break;
            case AnimalPartyCode.Result.BigFour:
            case AnimalPartyCode.Result.BigEight:
                this.m_PointBaseLight.SetWinColor((AnimalPartyCode.Color)_result_list[_result_list.Count - 1].GetInt("Col"));
                this.Invoke("OnShowResultsFinished", 3.0f);
                break;
            case AnimalPartyCode.Result.GiftLight:
            case AnimalPartyCode.Result.GiftLightAll:
                this.Invoke("OnShowResultsFinished", 3.0f);
                break;
            // Any other type schedules no upload.
            default:
                break;
        }    
    }

    private void OnUpdatePointRunning()
    {
        // Runs on each pointer tween update with the color slot now under the pointer.
        int _index = CountColorIndex();
        m_PointBaseLight.UpdateCurrColor(ColorList[_index]);
        m_CoverManager.UpdateCurrColor(ColorList[_index]);
    }

    private void OnUpdateAnimalRunning()
    {
        // Runs on each animal tween update with the animal now under the pointer.
        m_CoverManager.UpdateCurrAnimal(GetCurrAnimal(CountColorIndex()));
    }

    private void OnShowResultsFinished()
    {
        // Uploads the pointer index, animal index and POINT_ZHX room values as they stand at this
        // moment.
        ISFSObject _param = SFSObject.NewInstance();
        _param.PutInt(AnimalPartyCode.POINT_INDEX, SmartFoxConnection.Instance.GetLastJoinRoom().GetVariable(AnimalPartyCode.POINT_INDEX).GetIntValue());
        _param.PutInt(AnimalPartyCode.POINT_ANIMAL, SmartFoxConnection.Instance.GetLastJoinRoom().GetVariable(AnimalPartyCode.POINT_ANIMAL).GetIntValue());
        _param.PutInt(AnimalPartyCode.POINT_ZHX, SmartFoxConnection.Instance.GetLastJoinRoom().GetVariable(AnimalPartyCode.POINT_ZHX).GetIntValue());
        SendToRoom(RequestCode.ANIMAL_PARTY_UPLOAD_POINT, _param);
    }

    /// <summary>
    /// Reverses the ring offset from SetRunning. With the animal ring at 9 and pointer 20, (9 + 20)
    /// % 24 = 5.
    /// </summary>
    public AnimalPartyAnimalItem GetCurrAnimal(int _point_index)
    {
        int _animal_index = CountAnimalIndex();
        int _res_index = (_animal_index + _point_index) % m_AnimalList.Count;
        return m_AnimalList[_res_index];
    }

    /// <summary>
    /// Inverts GetPointIndexAngle: 75 degrees gives (360 - 345) / 15 = 1, and 90 gives 360 / 15 =
    /// 24, wrapped to 0. The int cast floors the angle, so 89.x counts as 89 and yields (360 - 359)
    /// / 15 = 0.
    /// </summary>
    public int CountColorIndex()
    {
        int _angle_y = (int)m_PointRoot.localRotation.eulerAngles.y;
        return ((360 - (_angle_y + 270) % 360) / 15) % m_ColorList.Count;
    }

    private int CountAnimalIndex()
    {
        // Inverts GetAnimalIndexAngle: 135 degrees gives 9.
        int _angle_y = (int)m_AnimalRoot.localRotation.eulerAngles.y;
        return (_angle_y % 360) / 15 % m_AnimalList.Count;
    }

    private int GetPointIndexAngle(int _index)
    {
        // Slot 1 gives 360 - 285 = 75 degrees; slot 6 gives 360, the same rotation as 0.
        return 360 - ((_index * 15 + 270) % 360);
    }

    private int GetAnimalIndexAngle(int _index)
    {
        return (_index * 15) % 360;
    }

    private void PlayResultAudio(ISFSObject _res)
    {
        AnimalPartyCode.Result _type = (AnimalPartyCode.Result)_res.GetInt("Rel");
        AnimalPartyCode.Color _color = (AnimalPartyCode.Color)_res.GetInt("Col");
        AnimalPartyCode.Animal _animal = (AnimalPartyCode.Animal)_res.GetInt("Ani");

        // The clip number depends on the type. BigThree or BigSix add the animal to 19, and
        // BigFour or BigEight add the color to 23. Other types use 7 + color * 4 + animal, so
        // color 2 with animal 1 plays clip 16.
        if (_type == AnimalPartyCode.Result.BigThree || _type == AnimalPartyCode.Result.BigSix)
        {
            int _audio = 19 + (int)_animal;
            GameAudioManager.Instance.PlaySpecial(_audio);
        }
        else if (_type == AnimalPartyCode.Result.BigFour || _type == AnimalPartyCode.Result.BigEight)
        {
            int _audio = 23 + (int)_color;
            GameAudioManager.Instance.PlaySpecial(_audio);
        }
        else
        {
            int _audio = (int)_color * 4 + (int)_animal;
            GameAudioManager.Instance.PlaySpecial(7 + _audio);
        }
    }
}

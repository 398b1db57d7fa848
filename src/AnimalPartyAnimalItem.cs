/*
 * Drives one animal on the board. SetAnimal spawns the chosen model under this object, resets the
 * base ring and starts the idle clip, and the Animator's integer State parameter switches between
 * clips. A win either plays in place through SetWinOnGiftLight, or goes through SetWinToNormal.
 * That method stores the camera, cover manager and result receiver, then after a delay lifts the
 * animal along an arc, turns it and plays the show clip before messaging the receiver. SetWinBack
 * arcs the animal back to the local pose captured in Start and restores the neutral ring texture.
 */
using UnityEngine;
using Sfs2X.Core;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using Sfs2X.Entities.Variables;



public class AnimalPartyAnimalItem : MonoBehaviour
{
	/// <summary>
	/// The animal currently shown; PlayerAnimalSound offsets the voice slot by its enum value.
	/// </summary>
	public AnimalPartyCode.Animal m_Type = AnimalPartyCode.Animal.Rabbit;
	public int m_Index = 0;
	/// <summary>
	/// Base duration in seconds for the win moves; with the default 4, the arc and the turn take 4
	/// * 0.55 = 2.2 s and the grow-in scale takes 0.4 s.
	/// </summary>
	public float m_MoveTime = 4.0f;
	/// <summary>
	/// Indexed by AnimalPartyCode.Color for a winning ring; index 3 is the texture put back
	/// whenever the animal is not showing a win.
	/// </summary>
	public Texture2D[] m_ColorTextures;
	public GameObject[] m_AnimalModels;
	public GameObject m_ButtomItem;
	public GameObject m_ButtomColor;
	/// <summary>
	/// Indexed by the animal enum value to pick the overlay ring texture.
	/// </summary>
	public Texture2D[] m_ButtomColorTextures;

	protected SkinnedMeshRenderer m_Render;
	protected Animator m_AnimalControl;

	// Result 
	private GameObject m_WinEventReceiver;
	/// <summary>
	/// Message sent to m_WinEventReceiver when the show clip ends; set by SetWinToNormal and
	/// SetWinBack.
	/// </summary>
	private string m_WinCallWhenFinished = string.Empty;
	/// <summary>
	/// Root angle at the moment of winning, used by ToPointerCenter to compute the turn target.
	/// </summary>
	private float m_AnimalRootAngle = 0.0f;
	private AnimalPartyCameraWorkfow m_CamerToNormal;
	private AnimalPartyPointCoverManager m_CoverManager;
	private Vector3
		m_StartPosition = Vector3.zero;
	private Quaternion
		m_StartRotation = Quaternion.identity;
	
	/// <summary>
	/// True while a win is displayed; set by both win methods, cleared by SetWinBack and
	/// BackToEnded.
	/// </summary>
	public bool IsOpen { get; private set; }
	// Use this for initialization
	void Start()
	{
		IsOpen = false;
		m_ButtomColor.SetActive(false); 
		// Captured in Start, so the home pose is the one the object has when it first starts.
		m_StartPosition = transform.localPosition; 
		m_StartRotation = transform.localRotation;
	}
	public void Install(int _index)
	{
		m_Index = _index;
	}
	/// <summary>
	/// Maps a numeric id to an animal: 0 Lion, 1 Panda, 2 Monkey, and any other value, including
	/// negatives, Rabbit.
	/// </summary>
	public void SetAnimal(int _type)
	{
		switch (_type)
		{
			case 0:
				SetAnimal(AnimalPartyCode.Animal.Lion);
				break;
			case 1:
				SetAnimal(AnimalPartyCode.Animal.Panda);
				break;
			case 2:
				SetAnimal(AnimalPartyCode.Animal.Monkey);
				break;
			default:
				SetAnimal(AnimalPartyCode.Animal.Rabbit);
				break;
		}
	}
	/// <summary>
	/// Must run before any call that changes the animation state, because m_AnimalControl is only
	/// assigned here.
	/// </summary>
	public void SetAnimal(AnimalPartyCode.Animal _type)
	{
		m_Type = _type;
		GameObject obj = MyHelpTools.AddChild(gameObject, m_AnimalModels[(int)_type]);
		obj.transform.localScale = m_AnimalModels[(int)_type].transform.localScale;
		obj.transform.localRotation = Quaternion.identity;
		obj.transform.localPosition = Vector3.zero;
		m_Render = obj.GetComponentInChildren<SkinnedMeshRenderer>();
		// The search starts from this object, not the new model, so the first Animator anywhere
		// under it is used.
		m_AnimalControl = GetComponentInChildren<Animator>();
		m_ButtomItem.GetComponent<Renderer>().material.mainTexture = m_ColorTextures[3];
		m_ButtomColor.GetComponent<Renderer>().material.mainTexture = m_ButtomColorTextures[(int)_type];
		SetAnimationState(0);
	}
	public void SetStartRunning()
	{
		SetAnimationState(1);
	}
	
	public void SetWinToNormal(AnimalPartyCameraWorkfow _camera, AnimalPartyPointCoverManager _cover, AnimalPartyCode.Color _col, GameObject _eventReceiver, string _callWhenFinished, float _currAngle)
	{
		IsOpen = true;
		m_CamerToNormal = _camera;
		m_CoverManager = _cover;
		m_WinEventReceiver = _eventReceiver;
		m_WinCallWhenFinished = _callWhenFinished;
		m_AnimalRootAngle = _currAngle;
		m_ButtomColor.SetActive(true);
		// Red, Green and Yellow tint the overlay; any other color keeps the previous tint but
		// still selects m_ColorTextures by its value.
		switch(_col)
		{
			case AnimalPartyCode.Color.Red:
				m_ButtomColor.GetComponent<Renderer>().material.SetColor("_TintColor", Color.red);
				break;
			case AnimalPartyCode.Color.Green:
				m_ButtomColor.GetComponent<Renderer>().material.SetColor("_TintColor", Color.green);
				break;
			case AnimalPartyCode.Color.Yellow:
				m_ButtomColor.GetComponent<Renderer>().material.SetColor("_TintColor", Color.yellow);
				break;
			default:
				break;
		}
		m_ButtomItem.GetComponent<Renderer>().material.mainTexture = m_ColorTextures[(int)_col];
		// With the default move time the lift starts 4 * 0.55 + 0.5 = 2.7 s later.
		Invoke("ToPointerCenter", (m_MoveTime * 0.55f)+0.5f);
	}
	/// <summary>
	/// Shows a win in place without moving: the show clip starts now, the voice 0.3 s later, and no
	/// finish message is sent.
	/// </summary>
	public void SetWinOnGiftLight(AnimalPartyCode.Color _col)
	{
		IsOpen = true;
		SetAnimationState(2);
		Invoke("PlayerAnimalSound", 0.3f);
		m_ButtomColor.SetActive(true); 
		switch (_col)
		{
			case AnimalPartyCode.Color.Red:
				m_ButtomColor.GetComponent<Renderer>().material.SetColor("_TintColor", Color.red);
				break;
			case AnimalPartyCode.Color.Green:
				m_ButtomColor.GetComponent<Renderer>().material.SetColor("_TintColor", Color.green);
				break;
			case AnimalPartyCode.Color.Yellow:
				m_ButtomColor.GetComponent<Renderer>().material.SetColor("_TintColor", Color.yellow);
				break;
			default:
				break;
		}
		m_ButtomItem.GetComponent<Renderer>().material.mainTexture = m_ColorTextures[(int)_col];
	}
	private void PlayerAnimalSound()
	{
		// Animal sounds start at Special_Voice_Start, so Lion through Rabbit use consecutive slots in
		// enum order.
		GameAudioManager.Instance.PlaySpecial(AnimalPartyCode.Special_Voice_Start+(int)m_Type);
	}
	private void StartToCenter()
	{

	}
	private void ToPointerCenter()
	{
		// The camera is asked to send CameraWorkowToCenterFinished back to this object, and the
		// cover opens at the same time.
		m_CamerToNormal.ToCenter(gameObject, "CameraWorkowToCenterFinished");
		m_CoverManager.OpenCover();
		TweenScale tScale = TweenScale.Begin(gameObject, m_MoveTime * 0.1f, Vector3.one*1.2f);
		tScale.method = UITweener.Method.EaseInOut;
		// Rises along an arc to 0.4 units up over 0.55 of the move time; the end of this arc
		// triggers ToCenterFinished.
		TweenPositionArc tween1 = TweenPositionArc.Begin(gameObject, m_MoveTime * 0.55f, Vector3.up*0.4f, 0.5f);
		tween1.method = UITweener.Method.EaseInOut;
		tween1.eventReceiver = gameObject;
		tween1.callWhenFinished = "ToCenterFinished";

		// For example, a root angle of 90 gives 360 - 90 + 270 = 540, the same heading as 180; the
		// turn starts from the saved start rotation, not from the current one.
		float angle = 360.0f - m_AnimalRootAngle+ 270.0f;
		TweenRotation tween2 = TweenRotation.Begin(gameObject, m_MoveTime * 0.55f, Quaternion.Euler(0.0f, angle, 0.0f));
		tween2.from = m_StartRotation.eulerAngles;
		tween2.method = UITweener.Method.EaseInOut;
	}
	private void ToCenterFinished()
	{
		SetAnimationState(2);
		// The show clip runs for 3 s, then ShowAnimationFinished reports to the stored receiver
		// with the argument false.
		Invoke("ShowAnimationFinished", 3.0f);
		Invoke("PlayerAnimalSound", 0.3f);
	}
	private void CameraWorkowToCenterFinished()
	{

	}
	private void ShowAnimationFinished()
	{
		MyHelpTools.SendMessageToGameObject(m_WinEventReceiver, m_WinCallWhenFinished, false);
	}
	/// <summary>
	/// The turn back to the start rotation always begins; if the animal is already within 0.01 of
	/// its start position the method stops there, so the given receiver is neither stored nor
	/// called.
	/// </summary>
	public void SetWinBack(GameObject _eventReceiver, string _callWhenFinished)
	{
		IsOpen = false;
		m_ButtomColor.SetActive(false);
		m_ButtomItem.GetComponent<Renderer>().material.mainTexture = m_ColorTextures[3];
			TweenRotation tRotation = TweenRotation.Begin(gameObject, m_MoveTime * 0.55f, m_StartRotation);
			tRotation.method = UITweener.Method.EaseInOut;
		if (Vector3.Distance(m_StartPosition, transform.localPosition) < 0.01f)
		{
			return;
		}
		m_WinEventReceiver = _eventReceiver;
		m_WinCallWhenFinished = _callWhenFinished;
		// BackToEnded on this object resets the clip and the ring when the arc ends, while the
		// caller's message rides on the rotation tween, which has the same duration.
		TweenPositionArc tween1 = TweenPositionArc.Begin(gameObject, m_MoveTime * 0.55f, m_StartPosition, 0.5f);
		tween1.method = UITweener.Method.EaseInOut;
		tween1.eventReceiver = gameObject;
		tween1.callWhenFinished = "BackToEnded";

		tRotation.eventReceiver = _eventReceiver;
		tRotation.callWhenFinished = _callWhenFinished;

		TweenScale tScale = TweenScale.Begin(gameObject, m_MoveTime * 0.55f, Vector3.one);
		tScale.method = UITweener.Method.EaseInOut;
	}
	/// <summary>
	/// Target of the return arc's finish message; it repeats the visual reset done at the start of
	/// SetWinBack and switches to the idle clip.
	/// </summary>
	public void BackToEnded()
	{
		SetAnimationState(0);
		IsOpen = false;
		m_ButtomColor.SetActive(false);
		m_ButtomItem.GetComponent<Renderer>().material.mainTexture = m_ColorTextures[3];
	}
	private void ResetAnimalPosition()
	{	
		// Snaps straight to the home pose without any tween.
		transform.localPosition = m_StartPosition;
		transform.localRotation = m_StartRotation;
	}
	//++ if a_State : 0 == Normal 1 == Running 2 == Show
	private void SetAnimationState(int _state)
	{
		m_AnimalControl.SetInteger("State", _state);
	}

}

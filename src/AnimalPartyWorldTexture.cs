/*
 * Drives the round-status overlays of a betting round from server extension responses. Awake
 * subscribes the handler and OnDestroy unsubscribes it, so it only runs while the component
 * exists. Start shows the waiting texture and hides the start and bet prompts. After that, sync,
 * countdown and state-change messages fade those textures and update a countdown score, with
 * sounds in the final seconds.
 */
using UnityEngine;
using Sfs2X.Entities.Data;

public class AnimalPartyWorldTexture : MonoBehaviour
{
	public UITexture m_TextureGameWaiting;
	public UITexture m_TextureGameStart;
	public UITexture m_TexturePleaseBet;
	public UIScoreObject m_GameTimeCountdown;


	void Awake ()
	{
		SmartFoxConnection.AddEventListener (Sfs2X.Core.SFSEvent.EXTENSION_RESPONSE, OnExtensionResponse);

	}

	void OnDestroy ()
	{
		SmartFoxConnection.RemoveEventListener (Sfs2X.Core.SFSEvent.EXTENSION_RESPONSE, OnExtensionResponse);
	}

	// Use this for initialization
	void Start ()
	{
		TweenAlpha.Begin (m_TextureGameWaiting.gameObject, 1.0f, 1.0f);


		m_TextureGameStart.alpha = 0;
		m_TexturePleaseBet.alpha = 0;



	
	}

	public void OnExtensionResponse(Sfs2X.Core.BaseEvent evt){
		
		string cmd = (string)evt.Params [ParamKey.COMMAND];
		ISFSObject responseParams = (Sfs2X.Entities.Data.ISFSObject)evt.Params [ParamKey.PARAMS];
		
		if (cmd == RequestCode.ANIMAL_PARTY_SYNC) {
			string gameState = responseParams.GetUtfString (ParamKey.GAME_STATE);
			if (gameState == AnimalPartyCode.STATE_BET) {
				// Setting from to 1 after Begin makes the prompt jump to full opacity and then
				// fade to zero over 5 seconds, rather than fading from its current alpha.
				TweenAlpha tween = TweenAlpha.Begin (m_TexturePleaseBet.gameObject,5, 0.0f);
				tween.method =  UITweener.Method.EaseInOut ;
				tween.from =  1.0f;
			}
			
		}

		if (cmd == RequestCode.GAME_COUNTDOWN) {
			TweenAlpha.Begin (m_TextureGameWaiting.gameObject, 1.0f, 0.0f);
			int gameTimeCurr = responseParams.GetInt (ParamKey.GAME_TIME_CURR);
			// The counter is hidden when the value is zero or negative. For example, 3 shows the
			// counter with 3, and 0 hides it.
			m_GameTimeCountdown.gameObject.SetActive(gameTimeCurr>0);
			
			if(gameTimeCurr>0){
				m_GameTimeCountdown.Score=gameTimeCurr;
			}
		
			// Only the last six values, 0 to 5, play sounds. Values 5 to 1 play special sound 1 on
			// each tick. At 0 the code plays sound 2, hides the counter and runs the same
			// jump-then-fade on the start texture.
			if(gameTimeCurr>=0 && gameTimeCurr<6){
				if(gameTimeCurr==0){
					GameAudioManager.Instance.PlaySpecial(2);
					
					m_GameTimeCountdown.gameObject.SetActive(false);
					
					TweenAlpha tween = TweenAlpha.Begin (m_TextureGameStart.gameObject,5, 0.0f);
					tween.method =  UITweener.Method.EaseInOut ;
					tween.from =  1.0f;
					
				}else{
					GameAudioManager.Instance.PlaySpecial(1);
				}
			
			}
		}
		
		if (cmd == RequestCode.GAME_STATE_CHANGE) {
			string gameState = responseParams.GetUtfString (ParamKey.GAME_STATE);
		
			// Fades out the waiting texture, the same way the countdown handler does.
			if (gameState == AnimalPartyCode.STATE_WAITING) {
				
				TweenAlpha.Begin (m_TextureGameWaiting.gameObject, 1.0f, 0.0f);
				
			}
			if (gameState == AnimalPartyCode.STATE_ODD) {
			}
			if (gameState == AnimalPartyCode.STATE_BET) {
				TweenAlpha tween = TweenAlpha.Begin (m_TexturePleaseBet.gameObject,5, 0.0f);
				tween.method =  UITweener.Method.EaseInOut ;
				tween.from =  1.0f;
				
			}
			if (gameState == AnimalPartyCode.STATE_RESULT) {
			}
			if (gameState == AnimalPartyCode.STATE_CLEARING) {
			}
		}

	}
	
}

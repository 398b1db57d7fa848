/*
 * Builds the object trees of the two Animal Party scenes in code: a small loading screen and the
 * main game. BuildMainGame creates the audio and head managers and one shared digit prefab first.
 * It then builds the player info, the bet panel that needs it, the 3D wheel that needs the bet
 * manager, and the room UI, and then the strip, clearing, log, bonus, world, count, system and
 * chat panels. Components are linked only by assigning public fields, so creation order follows
 * those references: an object must exist before another field points at it. Helpers return what
 * they built so callers can store it.
 */
using UnityEngine;

namespace Play
{
	// "Animal Party Loading" and "Animal Party Main Game": the wheel, the betting panel and the room UI.
	public static class AnimalPartyScene
	{
		/// <summary>
		/// Order matters: index i names both Big Three animal node i and animal model prefab i in
		/// Wheel, so both arrays of four follow this order.
		/// </summary>
		static readonly string[] ms_Animals = { "Lion", "Panda", "Monkey", "Rabbit" };

		/// <summary>
		/// Creates a Loading node under the main viewport and fills the slider and info label of
		/// AnimalPartyLoading. Nothing else is built for this scene.
		/// </summary>
		public static void BuildLoading ()
		{
			UIViewportManager vm = Ui.ViewportManager ();
			AnimalPartyLoading loading = Ui.Node (vm.viewportMain.transform, "Loading").AddComponent<AnimalPartyLoading> ();
			loading.m_Slider = Ui.Node (loading.transform, "Slider").AddComponent<UISlider> ();
			loading.m_LabelInfo = Ui.Label (loading.transform, "LabelInfo");
		}

		/// <summary>
		/// The single digit prefab made here is passed to every Score call below, so all numbers in
		/// the scene share it. Its UISprite is added before any Score call uses it.
		/// </summary>
		public static void BuildMainGame ()
		{
			UIViewportManager vm = Ui.ViewportManager ();
			Transform main = vm.viewportMain.transform;
			Transform top = vm.viewportTop.transform;
			// Managers runs before any scene component is created, so the audio and head managers
			// exist first.
			Managers ();
			GameObject digit = Ui.Prefab ("Digit");
			digit.AddComponent<UISprite> ();

			// PlayerInfo must come before BetPanel, and BetPanel before Wheel, because each result
			// is handed to the next call. RoomUI needs only the viewports and the digit prefab.
			AnimalPartyPlayerInfo info = PlayerInfo (main);
			AnimalPartyBetManager bet = BetPanel (main, info);
			Wheel (bet);
			RoomUI (main, top, digit);

			// The strip's run root is later given to the clearing manager as m_ZxHRoot, so both
			// refer to one GameObject.
			AnimalPartyRunningZXH zxh = Ui.Node (main, "ZXHStrip").AddComponent<AnimalPartyRunningZXH> ();
			zxh.m_BetManager = bet;
			zxh.m_RunRoot = Ui.Node (zxh.transform, "ZXHRun").transform;
			// Four sprites are added under the run root in this order; the first name appears both
			// at the start and at the end.
			foreach (string word in new[] { "字庄拷贝", "字和拷贝", "字闲拷贝", "字庄拷贝" })
			{
				Ui.Sprite (zxh.m_RunRoot, "ZXH", word);
			}

			// Clearing goes under the top viewport, unlike the log and bonus panels. It shares the
			// same player info component as the bet manager and the chat button.
			AnimalPartyClearingManager clearing = Ui.Node (top, "Clearing").AddComponent<AnimalPartyClearingManager> ();
			clearing.m_PlayerInfo = info;
			clearing.m_ZxHRoot = zxh.m_RunRoot.gameObject;
			clearing.m_PlaneRoot = Ui.Node (clearing.transform, "ClearingPlane");
			clearing.m_ItemRoot = Ui.Node (clearing.m_PlaneRoot.transform, "ItemRoot");
			// The score and the item root are both children of ClearingPlane, so they follow that
			// node's active state.
			clearing.m_ScoreNumber = Score (clearing.m_PlaneRoot.transform, "ScoreNumber", digit);
			clearing.m_ItemPrefab = ClearingItem (digit);

			AnimalPartyResultLogPlane log = Ui.Node (main, "ResultLog").AddComponent<AnimalPartyResultLogPlane> ();
			log.m_ItemRoot = Ui.Node (log.transform, "ItemRoot");
			// The log row is built with Ui.Prefab rather than under the log node. The plane
			// receives it only through m_ItemPrefab.
			AnimalPartyResultLogItem logItem = Ui.Prefab ("ResultLogItem").AddComponent<AnimalPartyResultLogItem> ();
			logItem.m_AnimalButtom = Ui.Sprite (logItem.transform, "AnimalButtom");
			logItem.m_AnimalHead = Ui.Sprite (logItem.transform, "AnimalHead");
			logItem.m_AnimalZXH = Ui.Sprite (logItem.transform, "AnimalZXH");
			logItem.m_ResultCount = Score (logItem.transform, "ResultCount", digit);
			log.m_ItemPrefab = logItem.gameObject;

			AnimalPartyCaiJin caijin = Ui.Node (main, "CaiJin").AddComponent<AnimalPartyCaiJin> ();
			caijin.m_MainScore = Score (caijin.transform, "MainScore", digit);
			caijin.m_MainLight = Ui.Sprite (caijin.transform, "MainLight").gameObject;
			// The array length and the loop bound are both 3 and must stay equal. The loop creates
			// Toggle0..Toggle2.
			caijin.m_ToggleArray = new UIToggle[3];
			for (int i = 0; i < 3; i++)
			{
				caijin.m_ToggleArray [i] = Ui.Toggle (caijin.transform, "Toggle" + i);
			}
			caijin.m_HeadScore = Score (caijin.transform, "HeadScore", digit);
			caijin.m_TextureHead = Ui.Texture (caijin.transform, "TextureHead");
			// m_HeadArray gets four textures named from caijin_head. They are separate from the
			// single TextureHead widget above.
			caijin.m_HeadArray = Ui.Blanks ("caijin_head", 4);
			caijin.m_ClickObject = Ui.Sprite (caijin.transform, "ClickObject").gameObject;

			AnimalPartyWorldTexture world = Ui.Node (main, "WorldTexture").AddComponent<AnimalPartyWorldTexture> ();
			// Each of the three state textures is created with its own image from Ui.Blank. The
			// countdown below reuses the shared digit prefab.
			world.m_TextureGameWaiting = Ui.Texture (world.transform, "TextureGameWaiting", Ui.Blank ("game_waiting"));
			world.m_TextureGameStart = Ui.Texture (world.transform, "TextureGameStart", Ui.Blank ("game_start"));
			world.m_TexturePleaseBet = Ui.Texture (world.transform, "TexturePleaseBet", Ui.Blank ("please_bet"));
			world.m_GameTimeCountdown = Score (world.transform, "Countdown", digit);

			// As with the log, the count row is a prefab handed over through m_StatisticsPrefab,
			// while StatisticsRoot is the node it belongs under.
			AnimalPartyBetCountList counts = Ui.Node (main, "BetCountList").AddComponent<AnimalPartyBetCountList> ();
			counts.m_StatisticsRoot = Ui.Node (counts.transform, "StatisticsRoot");
			AnimalPartyBetCountItem countItem = Ui.Prefab ("BetCountItem").AddComponent<AnimalPartyBetCountItem> ();
			countItem.m_LabelCount = Ui.Label (countItem.transform, "LabelCount");
			counts.m_StatisticsPrefab = countItem.gameObject;

			AnimalPartySystemButtons system = Ui.Node (top, "SystemButtons").AddComponent<AnimalPartySystemButtons> ();
			// ButtonUp is kept apart from m_ButtonArray, which holds only ButtonBack. Both send
			// their clicks to handlers on the same component.
			system.m_GameButtonUp = Ui.Button (system.transform, "ButtonUp", system.OnButtonUp).gameObject;
			system.m_ButtonArray = new GameObject[] { Ui.Button (system.transform, "ButtonBack", system.OnButtonBack).gameObject };

			AnimalPartyChatBar chat = Ui.Node (top, "ChatBar").AddComponent<AnimalPartyChatBar> ();
			chat.m_TextList = Ui.Node (chat.transform, "ChatText").AddComponent<UITextList> ();
			// UITextList writes into its textLabel, so a UILabel is put on the same GameObject and
			// assigned before the scene runs.
			chat.m_TextList.textLabel = chat.m_TextList.gameObject.AddComponent<UILabel> ();
			// The chat button's click goes to the player info component, not to the chat bar, and
			// the button itself is not stored.
			Ui.Button (chat.transform, "ButtonChat", info.OnChat);
		}

		// Sound and head textures of the scene (placeholders).
		static void Managers ()
		{
			// A null parent is passed here, as for Scene3D and the bet button template, instead of
			// a viewport transform.
			GameAudioManager audio = Ui.Node (null, "GameAudioManager").AddComponent<GameAudioManager> ();
			// The counts fix the array lengths: background0..background6 and special0..special36.
			// Any clip index the audio manager uses must stay below 7 and 37.
			audio.m_BackgroundClips = Clips ("background", 7);
			audio.m_SpecialClips = Clips ("special", 37);
			GameHeadManager heads = Ui.Node (null, "GameHeadManager").AddComponent<GameHeadManager> ();
			heads.m_HeadMan = Ui.Blank ("head_man");
			heads.m_HeadWoman = Ui.Blank ("head_woman");
		}

		/// <summary>
		/// Makes count clips named name plus index. For example, Clips("special", 37) yields
		/// special0..special36, and a count of 0 returns an empty array.
		/// </summary>
		static AudioClip[] Clips (string name, int count)
		{
			AudioClip[] clips = new AudioClip[count];
			for (int i = 0; i < count; i++)
			{
				clips [i] = new AudioClip ();
				clips [i].name = name + i;
			}
			return clips;
		}

		/// <summary>
		/// Creates the PlayerInfo node with its head texture and four labels. The returned
		/// component is shared by the bet panel, the clearing manager and the chat button.
		/// </summary>
		static AnimalPartyPlayerInfo PlayerInfo (Transform parent)
		{
			AnimalPartyPlayerInfo info = Ui.Node (parent, "PlayerInfo").AddComponent<AnimalPartyPlayerInfo> ();
			Transform t = info.transform;
			info.m_SprHead = Ui.Texture (t, "Head");
			info.m_LabelTitle2 = Ui.Label (t, "LabelTitle2");
			info.m_LabelName = Ui.Label (t, "LabelName");
			info.m_LabelLevel = Ui.Label (t, "LabelLevel");
			info.m_LabelGold = Ui.Label (t, "LabelGold");
			return info;
		}

		// Chip value, cancel, repeat and auto buttons; the manager lays out the 15 bet buttons itself.
		static AnimalPartyBetManager BetPanel (Transform parent, AnimalPartyPlayerInfo info)
		{
			AnimalPartyBetManager bet = Ui.Node (parent, "BetPanel").AddComponent<AnimalPartyBetManager> ();
			Transform t = bet.transform;
			bet.m_PlayerInfo = info;
			bet.m_BetButtonRoot = Ui.Node (t, "BetButtonRoot");
			// BetButtonNames renames whatever children end up under this root; see that class
			// below.
			bet.m_BetButtonRoot.AddComponent<BetButtonNames> ();
			// Only ButtonBetOne and the two auto buttons are stored on the manager. Continue and
			// Cancel are reached only through their click handlers.
			bet.m_ButtonBetOne = Ui.Button (t, "ButtonBetOne", bet.OnBetOneChange);
			Ui.Button (t, "ButtonContinue", bet.OnBetContinue);
			Ui.Button (t, "ButtonCancel", bet.OnBetCancel);
			bet.m_ButtonAutoStart = Ui.Button (t, "ButtonAutoStart", bet.OnBetContinueAutoStat);
			bet.m_ButtonAutoEnded = Ui.Button (t, "ButtonAutoEnded", bet.OnBetContinueAutoEnded);

			// The bet button template gets a null parent. Player.Prefab is applied to its
			// GameObject before the item component is added.
			UIButton button = Ui.Button (null, "BetButton");
			Player.Prefab (button.gameObject);
			AnimalPartyBetButtonItem item = button.gameObject.AddComponent<AnimalPartyBetButtonItem> ();
			Transform b = item.transform;
			// The background is read from the UISprite already on the button's own object, not
			// created here.
			item.m_SpriteBackground = button.GetComponent<UISprite> ();
			// AnimalButtom sits one level deeper, under a Buttom node, while the other parts are
			// direct children of the button.
			item.m_AnimalButtom = Ui.Sprite (Ui.Node (b, "Buttom").transform, "AnimalButtom");
			item.m_AnimalHead = Ui.Sprite (b, "AnimalHead");
			item.m_ResultEffect = Ui.Sprite (b, "ResultEffect").gameObject;
			item.m_WinEffect = Ui.Sprite (b, "WinEffect");
			item.m_LabelOdds = Ui.Label (b, "LabelOdds");
			item.m_LabelBets = Ui.Label (b, "LabelBets");
			// Assigned last, after every part is attached, so the manager receives a complete
			// template.
			bet.m_BetButtonPrefab = button.gameObject;
			return bet;
		}

		// The 3D wheel: pointer, animal and colour rings, lights, covers and the camera moves.
		static void Wheel (AnimalPartyBetManager bet)
		{
			// The wheel lives under a Scene3D node with a null parent, apart from the UI
			// viewports. The scene manager sits on that same object, so m_SceneRoot is its own
			// transform.
			Transform world = Ui.Node (null, "Scene3D").transform;
			AnimalPartySceneManager scene = world.gameObject.AddComponent<AnimalPartySceneManager> ();
			scene.m_BetManager = bet;
			scene.m_SceneRoot = world;
			scene.m_PointRoot = Ui.Node (world, "PointRoot").transform;
			scene.m_AnimalRoot = Ui.Node (world, "AnimalRoot").transform;
			scene.m_ColorRoot = Ui.Node (world, "ColorRoot").transform;

			AnimalPartyCameraWorkfow camera = Ui.Node (world, "Camera3D").AddComponent<AnimalPartyCameraWorkfow> ();
			camera.m_SpotlightObject = Ui.Node (camera.transform, "Spotlight");
			// The spotlight node starts inactive.
			camera.m_SpotlightObject.SetActive (false);
			scene.m_CameraWorkow = camera;

			AnimalPartySceneEdgeLights edge = Ui.Node (world, "EdgeLights").AddComponent<AnimalPartySceneEdgeLights> ();
			// Edge lights get three materials where the other meshes get one. m_Render keeps the
			// renderer so those materials stay reachable.
			edge.m_Render = Mesh (edge.gameObject, 3);
			edge.m_TextureNurmal = Ui.Blanks ("edge", 4);
			scene.m_SceneEdgeLight = edge;

			AnimalPartyPointBaseLights baseLights = Ui.Node (world, "BaseLights").AddComponent<AnimalPartyPointBaseLights> ();
			// The base lights' renderer is not stored; only the component reaches the scene
			// manager.
			Mesh (baseLights.gameObject, 1);
			scene.m_PointBaseLight = baseLights;

			AnimalPartyPointCoverManager covers = Ui.Node (world, "Covers").AddComponent<AnimalPartyPointCoverManager> ();
			// Cover0..Cover3 each get an AnimalPartyPointCoverItem but are not assigned to any
			// field.
			for (int i = 0; i < 4; i++)
			{
				Ui.Node (covers.transform, "Cover" + i).AddComponent<AnimalPartyPointCoverItem> ();
			}
			AnimalPartyBigThreeRoot three = Ui.Node (covers.transform, "BigThree").AddComponent<AnimalPartyBigThreeRoot> ();
			// Both effect prefabs carry an inactive Effect child; see Effect below.
			three.m_EffectPrefab1 = Effect ("BigThreeEffect1");
			three.m_EffectPrefab2 = Effect ("BigThreeEffect2");
			// Animal node i is named ms_Animals[i] and gets an Animator, so indices 0..3 follow
			// the order of that array.
			three.m_Animals = new GameObject[4];
			for (int i = 0; i < 4; i++)
			{
				three.m_Animals [i] = Ui.Node (three.transform, ms_Animals [i]);
				three.m_Animals [i].AddComponent<Animator> ();
			}
			covers.m_BigThreeRoot = three;
			AnimalPartyBigFourRoot four = Ui.Node (covers.transform, "BigFour").AddComponent<AnimalPartyBigFourRoot> ();
			// The cup renderer is on a Cup child, not on the BigFour node itself.
			four.m_CupRender = Mesh (Ui.Node (four.transform, "Cup"), 1);
			covers.m_BigFourRoot = four;
			AnimalPartyBigGiftLightRoot gift = Ui.Node (covers.transform, "GiftLight").AddComponent<AnimalPartyBigGiftLightRoot> ();
			gift.m_Render = Mesh (Ui.Node (gift.transform, "Light"), 1);
			gift.m_TextureNurmal = Ui.Blanks ("gift_light", 4);
			covers.m_BigGiftLightRoot = gift;
			scene.m_CoverManager = covers;

			// Slot prefabs: the scene manager places 24 of each around the rings.
			AnimalPartyAnimalItem animal = Ui.Prefab ("AnimalItem").AddComponent<AnimalPartyAnimalItem> ();
			// Two separate sets of four textures are kept: ring textures and bottom colour
			// textures.
			animal.m_ColorTextures = Ui.Blanks ("animal_ring", 4);
			animal.m_ButtomColorTextures = Ui.Blanks ("animal_color", 4);
			animal.m_ButtomItem = Ui.Node (animal.transform, "ButtomItem");
			// ButtomItem and ButtomColor each get one renderer. Neither renderer is stored, only
			// their GameObjects.
			Mesh (animal.m_ButtomItem, 1);
			animal.m_ButtomColor = Ui.Node (animal.transform, "ButtomColor");
			Mesh (animal.m_ButtomColor, 1);
			animal.m_AnimalModels = new GameObject[4];
			for (int i = 0; i < 4; i++)
			{
				// Each model is its own prefab named after the animal, with an Animator and a
				// SkinnedMeshRenderer, so m_AnimalModels[i] matches ms_Animals[i].
				GameObject model = Ui.Prefab (ms_Animals [i]);
				model.AddComponent<Animator> ();
				model.AddComponent<SkinnedMeshRenderer> ();
				animal.m_AnimalModels [i] = model;
			}
			scene.m_AnimalPrefab = animal.gameObject;

			AnimalPartyColorItem color = Ui.Prefab ("ColorItem").AddComponent<AnimalPartyColorItem> ();
			color.m_Model = Ui.Node (color.transform, "Model");
			// m_Render is the renderer on the Model child, not on the ColorItem root.
			color.m_Render = Mesh (color.m_Model, 1);
			color.m_TextureNurmal = Ui.Blanks ("color", 4);
			scene.m_ColorPrefab = color.gameObject;
		}

		// Room name, limits, last win, business info, exit and the bonus wheel prefab.
		static void RoomUI (Transform main, Transform top, GameObject digit)
		{
			AnimalPartyUIManager ui = Ui.Node (main, "RoomUI").AddComponent<AnimalPartyUIManager> ();
			Transform t = ui.transform;
			ui.m_LabelRoomName = Ui.Label (t, "LabelRoomName");
			ui.m_ButtonExit = Ui.Button (t, "ButtonExit", ui.OnButtonExit);
			ui.m_LabelBet = Ui.Label (t, "LabelBet");
			ui.m_LabelScore = Ui.Label (t, "LabelScore");
			ui.m_LabelAnimalPartyTrumpet = Ui.Label (t, "LabelTrumpet");
			// The business info label is created with fixed text and deactivated at once. It stays
			// hidden until something activates m_BusinessInfo.
			ui.m_BusinessInfo = Ui.Label (t, "BusinessInfo", "商家信息").gameObject;
			ui.m_BusinessInfo.SetActive (false);
			// The run box root goes under the top viewport while the rest of the room UI is under
			// main. The running box itself is a prefab handed over as m_RunBox.
			ui.m_RunBoxRoot = Ui.Node (top, "RunBoxRoot");

			// The running box is built with Ui.Prefab, so none of its parts sit under RunBoxRoot
			// at this point.
			AnimalPartyRunningBox box = Ui.Prefab ("RunningBox").AddComponent<AnimalPartyRunningBox> ();
			Transform r = box.transform;
			box.m_RunRoot = Ui.Node (r, "RunRoot");
			box.m_RunningTexture = Ui.Texture (box.m_RunRoot.transform, "RunningTexture");
			box.m_GoldTexutre = Ui.Texture (r, "GoldTexture");
			// Four run textures and two gold textures are kept as separate arrays, next to the two
			// texture widgets above.
			box.m_Textures = Ui.Blanks ("run_box", 4);
			box.m_TexutresGold = Ui.Blanks ("run_box_gold", 2);
			box.m_XYCLRoot = Ui.Sprite (r, "XYCL").gameObject;
			box.m_ButtonStart = Ui.Sprite (r, "ButtonStart").gameObject;
			box.m_CanBetRoot = Ui.Sprite (r, "CanBet").gameObject;
			box.m_GlintLight = Ui.Sprite (r, "GlintLight").gameObject;
			box.m_GXZJRoot = Ui.Node (r, "GXZJ");
			// The score is a child of GXZJ, so it follows that node's active state.
			box.m_ScoreObject = Score (box.m_GXZJRoot.transform, "Score", digit);
			box.m_GXZJEffectRoot = Ui.Sprite (r, "GXZJEffect").gameObject;
			ui.m_RunBox = box.gameObject;
		}

		// A result tile of the clearing panel.
		static GameObject ClearingItem (GameObject digit)
		{
			// The head sprites are grouped under HeadRoot, while the effect and the odds number
			// are direct children of the tile.
			AnimalPartyClearingItem item = Ui.Prefab ("ClearingItem").AddComponent<AnimalPartyClearingItem> ();
			item.m_HeadObjectRoot = Ui.Node (item.transform, "HeadRoot");
			Transform h = item.m_HeadObjectRoot.transform;
			item.m_AnimalButtom = Ui.Sprite (h, "AnimalButtom");
			item.m_AnimalHead = Ui.Sprite (h, "AnimalHead");
			item.m_AnimalEffect = Ui.Sprite (item.transform, "AnimalEffect");
			// m_LabelOdd receives a UIScoreObject built from the shared digit prefab, not a
			// UILabel.
			item.m_LabelOdd = Score (item.transform, "LabelOdd", digit);
			return item.gameObject;
		}

		// A number drawn with one digit sprite each (sprites "0".."9").
		static UIScoreObject Score (Transform parent, string name, GameObject digit)
		{
			// Every call stores the same digit prefab, so a change to that prefab affects every
			// number drawn this way.
			UIScoreObject score = Ui.Node (parent, name).AddComponent<UIScoreObject> ();
			score.m_NumberPrefab = digit;
			return score;
		}

		// An effect prefab whose children AnimalPartyBigThreeRoot switches on.
		static GameObject Effect (string name)
		{
			// The Effect child is the only part added. It is deactivated right after creation,
			// before the prefab is returned.
			GameObject effect = Ui.Prefab (name);
			Ui.Node (effect.transform, "Effect").SetActive (false);
			return effect;
		}

		// A mesh renderer with its own blank materials.
		static MeshRenderer Mesh (GameObject go, int materials)
		{
			// Fills an array of the requested size with new materials built with a null shader,
			// then assigns it through sharedMaterials. For example, Mesh(go, 3) gives three
			// distinct materials. Unity allows one renderer per GameObject, so each call needs an
			// object that has none yet.
			MeshRenderer render = go.AddComponent<MeshRenderer> ();
			Material[] list = new Material[materials];
			for (int i = 0; i < materials; i++)
			{
				list [i] = new Material ((Shader)null);
			}
			render.sharedMaterials = list;
			return render;
		}

		// Names the 15 bet buttons the manager creates BetButton0..BetButton14 (index colour*4+animal,
		// 12-14 banker/tie/player) so that console PATHs can tell them apart.
		class BetButtonNames : MonoBehaviour
		{
			/// <summary>
			/// Renames children by sibling index each frame. For example, the 13th child becomes
			/// BetButton12, the tie button under the colour*4+animal scheme.
			/// </summary>
			void LateUpdate ()
			{
				for (int i = 0; i < transform.childCount; i++)
				{
					transform.GetChild (i).name = "BetButton" + i;
				}
				// The component stays enabled and renames again next frame while there are fewer
				// than 15 children. Once 15 or more exist, this pass has named them all and the
				// component turns itself off.
				enabled = transform.childCount < 15;
			}
		}
	}
}

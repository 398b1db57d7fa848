/*
 * Builds the Main Menu in code: viewports, a drag-drop root, a music manager, the MainMenuManager,
 * then the lobby widgets and the top bar. The login box is built first and stored on the manager
 * because the room list and the game item copy manager.m_LoginBox. SocietyScene.Build must run
 * before GetGoldBox, which reads the society boxes from the manager. Every box is built up front
 * as a prefab and later opened as a child viewport by its button. ToggleKeepRelay and the hover
 * help object connect NGUI events to methods that need extra arguments or hover state.
 */
using UnityEngine;

namespace Play
{
	// "Main Menu": lobby with login, player info, rooms, the game item and the boxes of the top bar.
	public static class MainMenuScene
	{
		/// <summary>
		/// Four room names. Their count sets the length of the room list, and index i selects the
		/// room textures room0_..room3_.
		/// </summary>
		static readonly string[] ms_Rooms = { "新手房", "初级房", "中级房", "高级房" };

		public static void Build ()
		{
			UIViewportManager vm = Ui.ViewportManager ();
			Transform main = vm.viewportMain.transform;
			Transform top = vm.viewportTop.transform;
			Ui.Node (main, "DragDropRoot").AddComponent<UIDragDropRoot> ();
			// The menu audio manager gets only background clips from Ui.Clips; no special clips
			// are set.
			Ui.Node (null, "GameAudioManager").AddComponent<GameAudioManager> ().m_BackgroundClips = Ui.Clips ("menu_music", 1);

			// Unlike the lobby widgets, the manager hangs under the viewport manager's own
			// transform.
			MainMenuManager manager = Ui.Node (vm.transform, "MainMenu").AddComponent<MainMenuManager> ();
			// m_LoginBox must be set before RoomList and GameItem run, since both copy it into
			// their items.
			manager.m_LoginBox = LoginBox ();
			// SocietyScene.Build fills m_SocietyBox and m_SocietyJoinBox, and GetGoldBox below
			// reads both, so this call must come first.
			SocietyScene.Build (manager);

			PlayerInfo (main);
			RoomList (main, manager);
			GameItem (main, manager, vm);
			RollingMessageBar (top);

			// Top bar: the boxes the code has, the URL buttons, the exit.
			Ui.Button (top, "ButtonSociety", manager.OnSocietyButton);
			// Each Opener call builds its box right away, so all five boxes exist before any
			// button is clicked.
			Opener (top, "ButtonPassword", PasswordBox ());
			Opener (top, "ButtonGetGold", GetGoldBox (manager));
			Opener (top, "ButtonTestGold", GetTestBox ());
			Opener (top, "ButtonPack", PackBox ());
			Opener (top, "ButtonSetting", SettingBox ());
			// These three buttons are given no click delegate here, only one URL component each.
			Ui.Button (top, "ButtonHome").gameObject.AddComponent<UIButtonURL> ();
			Ui.Button (top, "ButtonWebsite").gameObject.AddComponent<UIButtonWebsiteSelf> ();
			Ui.Button (top, "ButtonPay").gameObject.AddComponent<UIButtonPayURL> ();
			// Application.Quit itself is the click handler.
			Ui.Button (top, "ButtonExit", Application.Quit);

			// Help that shows its tip while hovered.
			GameObject help = Ui.Node (top, "ButtonHelp");
			// The help node is not a button. The BoxCollider lets NGUI deliver hover events to
			// MainMenuHoverObject, whose m_Object is the tip label.
			help.AddComponent<BoxCollider> ();
			help.AddComponent<MainMenuHoverObject> ().m_Object = Ui.Label (help.transform, "HelpTip", "帮助").gameObject;
		}

		// A button that opens the box prefab.
		static void Opener (Transform parent, string name, GameObject box)
		{
			// The lambda captures this call's box, so each top-bar button opens its own prefab.
			Ui.Button (parent, name, () => UIViewportManager.Instance.CreateChildViewport<UIViewportItem> (box));
		}

		static GameObject LoginBox ()
		{
			// The login box keeps the register and create-name boxes in fields; both are built at
			// the end of this method.
			LoginBox box = Ui.Box<LoginBox> ("LoginBox");
			Transform t = box.transform;
			box.m_InputAccount = Ui.Input (t, "InputAccount");
			box.m_InputPassword = Ui.Input (t, "InputPassword");
			box.m_ToggleKeep = Ui.Toggle (t, "ToggleKeep");
			// ToggleKeepChange needs the toggle itself as an argument, so the relay component
			// below passes it.
			box.m_ToggleKeep.gameObject.AddComponent<ToggleKeepRelay> ().m_Box = box;
			box.m_LabelSelfWeb = Ui.Label (t, "LabelSelfWeb");
			Ui.Button (t, "ButtonWebsite").gameObject.AddComponent<UIButtonWebsiteSelf> ();

			GameObject login = Ui.Node (t, "ButtonLogin");
			login.AddComponent<BoxCollider> ();
			// Login uses a texture button with four state textures. The shown texture starts as
			// the normal one so something is visible before any state change.
			UIButtonTexture button = login.AddComponent<UIButtonTexture> ();
			button.mSprite = Ui.Texture (login.transform, "Texture");
			button.mNormalSprite = Ui.Blank ("login_normal");
			button.mHoverSprite = Ui.Blank ("login_hover");
			button.mPressedSprite = Ui.Blank ("login_pressed");
			button.mDisabledSprite = Ui.Blank ("login_disabled");
			button.mSprite.mainTexture = button.mNormalSprite;
			// The click is wired by hand because this is a UIButtonTexture built on a plain node,
			// not through Ui.Button.
			EventDelegate.Add (button.onClick, box.OnLogin);
			box.m_ButtonLogin = button;

			Ui.Button (t, "ButtonRegiest", box.OnRegiest);
			box.m_RegiestBox = RegiestBox ();
			box.m_CreateNameBox = CreateNameBox ();
			return box.gameObject;
		}

		static GameObject RegiestBox ()
		{
			RegiestBox box = Ui.Box<RegiestBox> ("RegiestBox");
			Transform t = box.transform;
			box.m_InputAccount = Ui.Input (t, "InputAccount");
			box.m_InputNickname = Ui.Input (t, "InputNickname");
			box.m_InputPassword1 = Ui.Input (t, "InputPassword1");
			box.m_InputPassword2 = Ui.Input (t, "InputPassword2");
			// Both sex toggles share group 1, so selecting one clears the other. ToggleSex1 starts
			// selected.
			box.m_ToggleSex1 = Ui.Toggle (t, "ToggleSex1", 1);
			box.m_ToggleSex2 = Ui.Toggle (t, "ToggleSex2", 1);
			box.m_ToggleSex1.startsActive = true;
			Ui.Button (t, "ButtonOK", box.OnButtonOK);
			Ui.Button (t, "ButtonBack", box.OnButtonBack);
			return box.gameObject;
		}

		static GameObject CreateNameBox ()
		{
			MainMenuCreateNameBox box = Ui.Box<MainMenuCreateNameBox> ("CreateNameBox");
			Transform t = box.transform;
			box.m_InputName = Ui.Input (t, "InputName");
			// Group 2 keeps these toggles apart from the register box's group 1; the array order
			// is ToggleSex1 then ToggleSex2.
			box.m_ToggleSex = new UIToggle[] { Ui.Toggle (t, "ToggleSex1", 2), Ui.Toggle (t, "ToggleSex2", 2) };
			Ui.Button (t, "ButtonOK", box.OnBoxOK);
			Ui.Button (t, "ButtonClose", box.OnBoxClose);
			return box.gameObject;
		}

		static GameObject PasswordBox ()
		{
			MainMenuPasswordBox box = Ui.Box<MainMenuPasswordBox> ("PasswordBox");
			Transform t = box.transform;
			// Array order is old password, new password, new password again.
			box.m_InputPassword = new UIInput[] { Ui.Input (t, "InputOld"), Ui.Input (t, "InputNew1"), Ui.Input (t, "InputNew2") };
			Ui.Button (t, "ButtonOK", box.OnChangePassword);
			Ui.Button (t, "ButtonClose", box.OnBoxClose);
			return box.gameObject;
		}

		static GameObject GetGoldBox (MainMenuManager manager)
		{
			MainMenuGetGoldBox box = Ui.Box<MainMenuGetGoldBox> ("GetGoldBox");
			Transform t = box.transform;
			// These fields hold whatever SocietyScene.Build stored on the manager; called before
			// it, they would be null.
			box.m_SocietyBox = manager.m_SocietyBox;
			box.m_SocietyJoinBox = manager.m_SocietyJoinBox;
			Ui.Button (t, "ButtonPay", box.OnPayButton);
			Ui.Button (t, "ButtonSociety", box.OnSocietyButton);
			Ui.Button (t, "ButtonBack", box.OnButtonBack);
			return box.gameObject;
		}

		static GameObject GetTestBox ()
		{
			MainMenuGetTestBox box = Ui.Box<MainMenuGetTestBox> ("GetTestBox");
			Ui.Button (box.transform, "ButtonOK", box.OnOK);
			Ui.Button (box.transform, "ButtonClose", box.OnBoxClose);
			return box.gameObject;
		}

		static GameObject PackBox ()
		{
			MainMenuPackBox box = Ui.Box<MainMenuPackBox> ("PackBox");
			Transform t = box.transform;
			box.m_LabelGold = Ui.Label (t, "LabelGold");
			box.m_LabelFull = Ui.Label (t, "LabelFull");
			// Slots gets only a drop container; no slot items are created here.
			Ui.Node (t, "Slots").AddComponent<UIDragDropContainer> ();
			Ui.Button (t, "ButtonClose", box.OnBoxClose);
			return box.gameObject;
		}

		static GameObject SettingBox ()
		{
			MainMenuSettingBox box = Ui.Box<MainMenuSettingBox> ("SettingBox");
			// The sound toggle gets no click delegate, only a UIToggleSound component.
			Ui.Toggle (box.transform, "ToggleSound").gameObject.AddComponent<UIToggleSound> ();
			Ui.Button (box.transform, "ButtonOK", box.OnBoxOK);
			Ui.Button (box.transform, "ButtonClose", box.OnBoxClose);
			return box.gameObject;
		}

		static void PlayerInfo (Transform parent)
		{
			// The lobby's own player panel: two gold labels, level, an experience label with a
			// progress slider, and a head sprite.
			MainPlayerInfo info = Ui.Node (parent, "PlayerInfo").AddComponent<MainPlayerInfo> ();
			Transform t = info.transform;
			info.m_LabelNickname = Ui.Label (t, "LabelNickname");
			info.m_LabelGold1 = Ui.Label (t, "LabelGold");
			info.m_LabelGold2 = Ui.Label (t, "LabelGoldTest");
			info.m_LabelLevel = Ui.Label (t, "LabelLevel");
			info.m_LabelExp = Ui.Label (t, "LabelExp");
			info.m_ProgressExp = Ui.Node (t, "ProgressExp").AddComponent<UISlider> ();
			// The head sprite starts with a fixed sprite name.
			info.m_SpriteHead = Ui.Sprite (t, "SpriteHead", "头像-男");
		}

		// The four rooms of group "3D动物" in a scroll view that centres the clicked room.
		static void RoomList (Transform parent, MainMenuManager manager)
		{
			// The list node carries the panel, scroll view and centring; each room below gets a
			// collider and UICenterOnClick so a click reaches it.
			GameObject go = Ui.Node (parent, "RoomList");
			go.AddComponent<UIPanel> ();
			go.AddComponent<UIScrollView> ();
			go.AddComponent<UICenterOnChild> ();
			MainMenuRoomList list = go.AddComponent<MainMenuRoomList> ();
			list.m_ItemList = new MainMenuRoomItem[ms_Rooms.Length];
			for (int i = 0; i < ms_Rooms.Length; i++)
			{
				GameObject room = Ui.Node (go.transform, "Room" + i);
				room.AddComponent<BoxCollider> ();
				room.AddComponent<UICenterOnClick> ();
				MainMenuRoomItem item = room.AddComponent<MainMenuRoomItem> ();
				item.m_MainMenu = manager;
				// The room name joins the group prefix and the room label. For example, index 0
				// gives 3D动物-新手房.
				item.m_RoomName = "3D动物-" + ms_Rooms [i];
				item.IsEnableRoom = true;
				item.m_LoginBox = manager.m_LoginBox;
				// Main textures use a per-room prefix, room0_..room3_, while all rooms share the
				// room_button set.
				item.m_TextureMain = Ui.Blanks ("room" + i + "_", 4);
				item.m_TextureButs = Ui.Blanks ("room_button", 4);
				item.m_TextureMax = Ui.Texture (room.transform, "TextureMax");
				item.m_TextureMin = Ui.Texture (room.transform, "TextureMin");
				item.m_InfoRoot = Ui.Node (room.transform, "Info");
				// Three labels in fixed order: minimum bet, maximum bet, limit gold.
				item.m_LabelInfos = new UILabel[] {
					Ui.Label (item.m_InfoRoot.transform, "LabelMinBet"),
					Ui.Label (item.m_InfoRoot.transform, "LabelMaxBet"),
					Ui.Label (item.m_InfoRoot.transform, "LabelLimitGold")
				};
				list.m_ItemList [i] = item;
			}
		}

		// The Animal Party game item, with a viewport camera showing its 3D preview.
		static void GameItem (Transform parent, MainMenuManager manager, UIViewportManager vm)
		{
			GameObject go = Ui.Node (parent, "GameItem");
			go.AddComponent<BoxCollider> ();
			MainMenuGameItem item = go.AddComponent<MainMenuGameItem> ();
			item.m_MainMenu = manager;
			item.IsEnableGame = true;
			item.m_LoginBox = manager.m_LoginBox;
			item.m_TextureMain = Ui.Blanks ("game_", 4);
			item.m_TextureButs = Ui.Blanks ("game_button", 4);
			item.m_TextureMax = Ui.Texture (go.transform, "TextureMax");
			item.m_TextureMin = Ui.Texture (go.transform, "TextureMin");

			UIViewport view = Ui.Node (go.transform, "PreviewCamera").AddComponent<UIViewport> ();
			// The preview's source camera is the first Camera found under the viewport manager.
			view.sourceCamera = vm.GetComponentInChildren<Camera> ();
			view.topLeft = Ui.Node (go.transform, "PreviewTopLeft").transform;
			view.bottomRight = Ui.Node (go.transform, "PreviewBottomRight").transform;
			// Only bottomRight is moved, to local (200, -150, 0); topLeft keeps the position
			// Ui.Node gave it.
			view.bottomRight.localPosition = new Vector3 (200, -150, 0);
		}

		static void RollingMessageBar (Transform parent)
		{
			UIRollingMessageBar bar = Ui.Node (parent, "RollingMessage").AddComponent<UIRollingMessageBar> ();
			// The background is stored as its GameObject. The message row is a prefab handed over
			// through m_MessageItem.
			bar.m_TextureBackground = Ui.Texture (bar.transform, "Background", Ui.Blank ("rolling_bg")).gameObject;
			bar.m_MessageRoot = Ui.Node (bar.transform, "Messages");
			UIRollingMessageItem item = Ui.Prefab ("RollingMessageItem").AddComponent<UIRollingMessageItem> ();
			item.m_Label = Ui.Label (item.transform, "Label");
			bar.m_MessageItem = item.gameObject;
		}
	}

	// Wires the login box's keep toggle to LoginBox.ToggleKeepChange(toggle), as the inspector passes it.
	public class ToggleKeepRelay : MonoBehaviour
	{
		/// <summary>
		/// Must be set before the first toggle change; LoginBox sets it right after adding this
		/// component.
		/// </summary>
		public LoginBox m_Box;

		/// <summary>
		/// Needs a UIToggle on the same GameObject, which is where LoginBox adds this component.
		/// </summary>
		void Awake ()
		{
			EventDelegate.Add (GetComponent<UIToggle> ().onChange, OnChange);
		}

		/// <summary>
		/// Runs on every change, on or off, and passes the toggle so the box can read its value.
		/// </summary>
		void OnChange ()
		{
			m_Box.ToggleKeepChange (GetComponent<UIToggle> ());
		}
	}
}

/*
 * Builds the guild box prefabs for the Main Menu and gives the two top-level ones to the
 * MainMenuManager. Build creates inner boxes first and passes them outward: the QQ and subsidize
 * boxes into the member info box, that box and the info box into the guild box's pages, and the
 * create box into the join box. Buttons inside these prefabs open other boxes through a
 * SocietyBoxOpener component, not a lambda. SocietyPageToggle adds a fourth page toggle through
 * SendMessage. Page toggles and message rows use separate toggle groups so they never clear each
 * other.
 */
using UnityEngine;

namespace Play
{
	// The guild ("Society") box prefabs of the Main Menu: the guild box with its pages and list items,
	// the join box, and every box they open.
	public static class SocietyScene
	{
		// Toggle groups: the guild box's page toggles and the message rows.
		const int PageGroup = 6;
		/// <summary>
		/// NGUI toggle groups are plain integers shared by every toggle, so these must differ from
		/// each other and from groups 1 and 2 used in MainMenuScene.
		/// </summary>
		const int MessageGroup = 7;

		public static void Build (MainMenuManager manager)
		{
			// Each box is built before the box that references it.
			GameObject memberInfoBox = MemberInfoBox (UpdateQQBox (), SubsidizeBox ());
			// Both results are stored on the manager, where MainMenuScene.GetGoldBox later reads
			// them.
			manager.m_SocietyBox = SocietyBox (InfoBox (), memberInfoBox);
			manager.m_SocietyJoinBox = JoinBox (CreateBox ());
		}

		// The guild box: pages 0..3 (info, list, members, messages); m_Toggles i selects page i.
		static GameObject SocietyBox (GameObject infoBox, GameObject memberInfoBox)
		{
			MainMenuSocietyBox box = Ui.Box<MainMenuSocietyBox> ("MainMenuSocietyBox");
			Transform t = box.transform;
			// Each page method builds its own items and boxes before returning, so the pages are
			// complete when stored.
			box.m_Pages = new SocietyPageBase[] { InfoPage (t), ListPage (t, infoBox), MemberPage (t, memberInfoBox), MessagePage (t) };
			// Only three toggles go into m_Toggles; the fourth is wired separately below.
			box.m_Toggles = new UIToggle[] {
				Ui.Toggle (t, "TogglePageInfo", PageGroup),
				Ui.Toggle (t, "TogglePageList", PageGroup),
				Ui.Toggle (t, "TogglePageMember", PageGroup)
			};
			// The message toggle shares PageGroup but stays out of m_Toggles. Its
			// SocietyPageToggle sends page index 3.
			SocietyPageToggle messages = Ui.Toggle (t, "TogglePageMessage", PageGroup).gameObject.AddComponent<SocietyPageToggle> ();
			messages.m_Box = box;
			messages.m_Index = 3;
			// All four pages start inactive.
			foreach (SocietyPageBase page in box.m_Pages)
			{
				page.gameObject.SetActive (false);
			}
			Ui.Button (t, "ButtonClose", box.OnBoxClose);
			return box.gameObject;
		}

		static SocietyPageBase InfoPage (Transform parent)
		{
			SocietyInfoPage page = Ui.Node (parent, "SocietyInfoPage").AddComponent<SocietyInfoPage> ();
			Transform t = page.transform;
			page.m_LabelName = Ui.Label (t, "LabelName");
			page.m_LabelCaptain = Ui.Label (t, "LabelCaptain");
			page.m_LabelGold = Ui.Label (t, "LabelGold");
			page.m_LabelInfo = Ui.Label (t, "LabelInfo");
			Ui.Button (t, "ButtonExit", page.OnSocietyExit);
			// These buttons sit inside the guild box prefab, so they use this class's
			// component-based Opener.
			Opener (t, "ButtonUpdateInfo", UpdateInfoBox ());
			Opener (t, "ButtonPassword2", Password2Box ());
			Opener (t, "ButtonDonation", DonationBox ());
			return page;
		}

		static SocietyPageBase ListPage (Transform parent, GameObject infoBox)
		{
			SocietyListPage page = Ui.Node (parent, "SocietyListPage").AddComponent<SocietyListPage> ();
			Transform t = page.transform;
			page.m_Root = Ui.Node (t, "Items");
			// The info box is passed into the list row prefab, so every row refers to the same
			// box.
			page.m_PrefabItem = SocietyItem (infoBox);
			page.m_ButtonLast = Ui.Button (t, "ButtonLast", page.OnLastPage);
			page.m_ButtonNext = Ui.Button (t, "ButtonNext", page.OnNextPage);
			page.m_LabelPage = Ui.Label (t, "LabelPage");
			return page;
		}

		static SocietyPageBase MemberPage (Transform parent, GameObject memberInfoBox)
		{
			SocietyMemberPage page = Ui.Node (parent, "SocietyMemberPage").AddComponent<SocietyMemberPage> ();
			Transform t = page.transform;
			page.m_Root = Ui.Node (t, "Items");
			page.m_PrefabItem = MemberItem (memberInfoBox);
			// The member page adds a nickname input with its own query button, next to the paging
			// controls.
			page.m_InputNickname = Ui.Input (t, "InputNickname");
			Ui.Button (t, "ButtonQuery", page.OnButtonQuery);
			page.m_ButtonLast = Ui.Button (t, "ButtonLast", page.OnLastPage);
			page.m_ButtonNext = Ui.Button (t, "ButtonNext", page.OnNextPage);
			page.m_LabelPage = Ui.Label (t, "LabelPage");
			return page;
		}

		static SocietyPageBase MessagePage (Transform parent)
		{
			SocietyMessagePage page = Ui.Node (parent, "SocietyMessagePage").AddComponent<SocietyMessagePage> ();
			Transform t = page.transform;
			page.m_Root = Ui.Node (t, "Items");
			page.m_PrefabItem = MessageItem ();
			page.m_LabelSender = Ui.Label (t, "LabelSender");
			page.m_LabelInfo = Ui.Label (t, "LabelInfo");
			page.m_LabelTime = Ui.Label (t, "LabelTime");
			page.m_ButtonLast = Ui.Button (t, "ButtonLast", page.OnLastPage);
			page.m_ButtonNext = Ui.Button (t, "ButtonNext", page.OnNextPage);
			page.m_LabelPage = Ui.Label (t, "LabelPage");
			// Delete all is wired only to its handler; the button is not stored.
			Ui.Button (t, "ButtonDeleteAll", page.DeleteAllMessages);
			return page;
		}

		// A list item prefab that takes clicks.
		static GameObject Item (string name)
		{
			// The common base for list rows: a collider so clicks reach the UIButton, whose
			// tweenTarget is the row itself.
			GameObject go = Ui.Prefab (name);
			go.AddComponent<BoxCollider> ();
			go.AddComponent<UIButton> ().tweenTarget = go;
			return go;
		}

		static GameObject SocietyItem (GameObject infoBox)
		{
			GameObject go = Item ("SocietyItem");
			SocietyItem item = go.AddComponent<SocietyItem> ();
			item.m_LabelName = Ui.Label (go.transform, "LabelName");
			item.m_LabelCaptain = Ui.Label (go.transform, "LabelCaptain");
			item.m_LabelInfo = Ui.Label (go.transform, "LabelInfo");
			item.m_SocietyInfoBox = infoBox;
			// Clicks are wired after the item component exists, because onClick points at its
			// method.
			EventDelegate.Add (go.GetComponent<UIButton> ().onClick, item.OnClickInfo);
			return go;
		}

		static GameObject MemberItem (GameObject memberInfoBox)
		{
			GameObject go = Item ("SocietyMemberItem");
			SocietyMemberItem item = go.AddComponent<SocietyMemberItem> ();
			item.m_LabelName = Ui.Label (go.transform, "LabelName");
			item.m_MemberInfoBox = memberInfoBox;
			EventDelegate.Add (go.GetComponent<UIButton> ().onClick, item.OnDetails);
			return go;
		}

		// A message row is also a radio toggle: the page switches the first row on.
		static GameObject MessageItem ()
		{
			GameObject go = Item ("SocietyMessageItem");
			// The UIToggle goes on the row object before SocietyMessageItem and uses MessageGroup,
			// apart from the page toggles.
			go.AddComponent<UIToggle> ().group = MessageGroup;
			SocietyMessageItem item = go.AddComponent<SocietyMessageItem> ();
			item.m_LabelSender = Ui.Label (go.transform, "LabelSender");
			item.m_LabelMessage = Ui.Label (go.transform, "LabelMessage");
			EventDelegate.Add (go.GetComponent<UIButton> ().onClick, item.OnDetails);
			return go;
		}

		static GameObject JoinBox (GameObject createBox)
		{
			SocietyJoinBox box = Ui.Box<SocietyJoinBox> ("SocietyJoinBox");
			Transform t = box.transform;
			box.m_InputAccount = Ui.Input (t, "InputAccount");
			box.m_ButtonJoin = Ui.Button (t, "ButtonJoin", box.OnJoin);
			// ButtonCreate opens the create box through a SocietyBoxOpener, while ButtonJoin calls
			// the join box's own handler.
			Opener (t, "ButtonCreate", createBox);
			Ui.Button (t, "ButtonClose", box.OnBoxClose);
			return box.gameObject;
		}

		static GameObject CreateBox ()
		{
			SocietyCreateBox box = Ui.Box<SocietyCreateBox> ("SocietyCreateBox");
			Transform t = box.transform;
			box.m_InputName = Ui.Input (t, "InputName");
			box.m_ButtonCreate = Ui.Button (t, "ButtonCreate", box.OnCreate);
			Ui.Button (t, "ButtonClose", box.OnBoxClose);
			return box.gameObject;
		}

		static GameObject InfoBox ()
		{
			SocietyInfoBox box = Ui.Box<SocietyInfoBox> ("SocietyInfoBox");
			Transform t = box.transform;
			box.m_LabelName = Ui.Label (t, "LabelName");
			box.m_LabelCaptain = Ui.Label (t, "LabelCaptain");
			box.m_LabelGold = Ui.Label (t, "LabelGold");
			box.m_LabelInfo = Ui.Label (t, "LabelInfo");
			box.m_ButtonJoin = Ui.Button (t, "ButtonJoin", box.OnJoin);
			Ui.Button (t, "ButtonClose", box.OnBoxClose);
			return box.gameObject;
		}

		static GameObject MemberInfoBox (GameObject qqBox, GameObject subsidizeBox)
		{
			SocietyMemeberInfoBox box = Ui.Box<SocietyMemeberInfoBox> ("SocietyMemeberInfoBox");
			Transform t = box.transform;
			box.m_LabelName = Ui.Label (t, "LabelName");
			box.m_LabelQQ = Ui.Label (t, "LabelQQ");
			box.m_ButtonSetQQ = Ui.Button (t, "ButtonSetQQ", box.OnSetQQ);
			Ui.Button (t, "ButtonSubsidize", box.OnSubsidize);
			Ui.Button (t, "ButtonClose", box.OnBoxClose);
			// The QQ and subsidize boxes reach this box only through these fields, not through an
			// Opener button.
			box.m_SetQQBox = qqBox;
			box.m_SubsidizeBox = subsidizeBox;
			return box.gameObject;
		}

		static GameObject UpdateQQBox ()
		{
			SocietyUpdateQQBox box = Ui.Box<SocietyUpdateQQBox> ("SocietyUpdateQQBox");
			Transform t = box.transform;
			box.m_LabelName = Ui.Label (t, "LabelName");
			box.m_InputQQ = Ui.Input (t, "InputQQ");
			Ui.Button (t, "ButtonOK", box.OnUpdateOK);
			Ui.Button (t, "ButtonClose", box.OnBoxClose);
			return box.gameObject;
		}

		static GameObject SubsidizeBox ()
		{
			SocietySubsidizeBox box = Ui.Box<SocietySubsidizeBox> ("SocietySubsidizeBox");
			Transform t = box.transform;
			box.m_LabelName = Ui.Label (t, "LabelName");
			box.m_InputGold = Ui.Input (t, "InputGold");
			box.m_InputPassword2 = Ui.Input (t, "InputPassword2");
			Ui.Button (t, "ButtonAdd", box.OnAdd);
			Ui.Button (t, "ButtonMinus", box.OnMinus);
			Ui.Button (t, "ButtonOK", box.OnOK);
			Ui.Button (t, "ButtonClose", box.OnBoxClose);
			return box.gameObject;
		}

		static GameObject UpdateInfoBox ()
		{
			SocietyUpdateInfoBox box = Ui.Box<SocietyUpdateInfoBox> ("SocietyUpdateInfoBox");
			Transform t = box.transform;
			box.m_InputInfo = Ui.Input (t, "InputInfo");
			Ui.Button (t, "ButtonOK", box.OnOK);
			Ui.Button (t, "ButtonClose", box.OnBoxClose);
			return box.gameObject;
		}

		static GameObject Password2Box ()
		{
			SocietyPassword2Box box = Ui.Box<SocietyPassword2Box> ("SocietyPassword2Box");
			Transform t = box.transform;
			// Array order is old password, new password, new password again, as in the main
			// password box.
			box.m_InputPassword = new UIInput[] { Ui.Input (t, "InputOld"), Ui.Input (t, "InputNew1"), Ui.Input (t, "InputNew2") };
			Ui.Button (t, "ButtonOK", box.OnChangePassword);
			Ui.Button (t, "ButtonClose", box.OnBoxClose);
			return box.gameObject;
		}

		static GameObject DonationBox ()
		{
			SocietyDonationBox box = Ui.Box<SocietyDonationBox> ("SocietyDonationBox");
			Transform t = box.transform;
			box.m_LabelName = Ui.Label (t, "LabelName");
			box.m_InputGold = Ui.Input (t, "InputGold");
			box.m_InputPassword2 = Ui.Input (t, "InputPassword2");
			Ui.Button (t, "ButtonAdd", box.OnAdd);
			Ui.Button (t, "ButtonMinus", box.OnMinus);
			Ui.Button (t, "ButtonOK", box.OnOK);
			Ui.Button (t, "ButtonClose", box.OnBoxClose);
			return box.gameObject;
		}

		// A button inside a prefab that opens the box prefab (a lambda would not survive the copy).
		static void Opener (Transform parent, string name, GameObject box)
		{
			// The box reference lives in a public field of a component on the button, so it is
			// part of the object rather than held by a closure.
			UIButton button = Ui.Button (parent, name);
			SocietyBoxOpener opener = button.gameObject.AddComponent<SocietyBoxOpener> ();
			opener.m_Box = box;
			EventDelegate.Add (button.onClick, opener.OnOpen);
		}
	}

	// Opens the box prefab m_Box as a child viewport.
	public class SocietyBoxOpener : MonoBehaviour
	{
		/// <summary>
		/// The box prefab to open. It must be set before any click, as Opener does.
		/// </summary>
		public GameObject m_Box;

		public void OnOpen ()
		{
			// Each click asks UIViewportManager.Instance for a child viewport built from m_Box.
			UIViewportManager.Instance.CreateChildViewport<UIViewportItem> (m_Box);
		}
	}

	// MainMenuSocietyBox listens to three toggles (pages 0..2); this toggle selects page m_Index
	// (the messages page) through the same OnSelectPage.
	public class SocietyPageToggle : MonoBehaviour
	{
		public MainMenuSocietyBox m_Box;
		public int m_Index;

		/// <summary>
		/// Registers at Awake on the UIToggle of the same GameObject, so that toggle must be there
		/// before this component wakes.
		/// </summary>
		void Awake ()
		{
			EventDelegate.Add (GetComponent<UIToggle> ().onChange, OnChange);
		}

		/// <summary>
		/// Acts only when the toggle turns on. Turning off, as happens when another toggle in
		/// PageGroup is chosen, does nothing.
		/// </summary>
		void OnChange ()
		{
			if (GetComponent<UIToggle> ().value)
			{
				// SendMessage calls OnSelectPage by name on m_Box's GameObject, passing m_Index,
				// which is 3 for the messages page.
				m_Box.SendMessage ("OnSelectPage", m_Index);
			}
		}
	}
}

using UnityEngine;

namespace Play
{
	// Small builders of scene objects shared by all scene files.
	public static class Ui
	{
		// An empty object under parent (parent may be null).
		public static GameObject Node (Transform parent, string name)
		{
			GameObject go = new GameObject (name);
			if (parent != null)
			{
				go.transform.parent = parent;
			}
			return go;
		}

		// A label showing text.
		public static UILabel Label (Transform parent, string name, string text = null)
		{
			UILabel label = Node (parent, name).AddComponent<UILabel> ();
			if (text != null)
			{
				label.text = text;
			}
			return label;
		}

		// A sprite of the atlas sprite spriteName.
		public static UISprite Sprite (Transform parent, string name, string spriteName = null)
		{
			UISprite sprite = Node (parent, name).AddComponent<UISprite> ();
			sprite.spriteName = spriteName ?? name;
			return sprite;
		}

		// A texture widget showing tex.
		public static UITexture Texture (Transform parent, string name, Texture tex = null)
		{
			UITexture texture = Node (parent, name).AddComponent<UITexture> ();
			texture.mainTexture = tex;
			return texture;
		}

		// A clickable button (collider, background sprite as its target); onClick runs on click.
		public static UIButton Button (Transform parent, string name, EventDelegate.Callback onClick = null)
		{
			GameObject go = Node (parent, name);
			go.AddComponent<BoxCollider> ();
			UISprite background = go.AddComponent<UISprite> ();
			background.spriteName = "button";
			UIButton button = go.AddComponent<UIButton> ();
			button.tweenTarget = go;
			if (onClick != null)
			{
				EventDelegate.Add (button.onClick, onClick);
			}
			return button;
		}

		// A text input (collider, with its label child).
		public static UIInput Input (Transform parent, string name)
		{
			GameObject go = Node (parent, name);
			go.AddComponent<BoxCollider> ();
			UIInput input = go.AddComponent<UIInput> ();
			input.label = Label (go.transform, "Label");
			return input;
		}

		// A toggle (collider, check sprite); toggles of the same group > 0 are radio buttons.
		public static UIToggle Toggle (Transform parent, string name, int group = 0)
		{
			GameObject go = Node (parent, name);
			go.AddComponent<BoxCollider> ();
			UIToggle toggle = go.AddComponent<UIToggle> ();
			toggle.group = group;
			toggle.activeSprite = Sprite (go.transform, "Check", "check");
			return toggle;
		}

		// A blank placeholder texture.
		public static Texture2D Blank (string name)
		{
			Texture2D tex = new Texture2D (2, 2);
			tex.name = name;
			return tex;
		}

		// Blank placeholder textures named name0, name1...
		public static Texture2D[] Blanks (string name, int count)
		{
			Texture2D[] texs = new Texture2D[count];
			for (int i = 0; i < count; i++)
			{
				texs [i] = Blank (name + i);
			}
			return texs;
		}

		// Silent placeholder clips named name0, name1...
		public static AudioClip[] Clips (string name, int count)
		{
			AudioClip[] clips = new AudioClip[count];
			for (int i = 0; i < count; i++)
			{
				clips [i] = new AudioClip ();
				clips [i].name = name + i;
			}
			return clips;
		}

		// The root of a prefab: an asset kept out of the live scene; build its children under it.
		public static GameObject Prefab (string name)
		{
			GameObject go = new GameObject (name);
			Player.Prefab (go);
			return go;
		}

		// A box prefab: root with the box component T (a UIViewportItem gets its UIPanel).
		public static T Box<T> (string name) where T : Component
		{
			return Prefab (name).AddComponent<T> ();
		}

		// The UI camera that turns the console pointer into NGUI events.
		public static GameObject Camera (Transform parent, string name = "UICamera")
		{
			GameObject go = Node (parent, name);
			go.AddComponent<UnityEngine.Camera> ();
			go.AddComponent<UICamera> ();
			return go;
		}

		// UIViewportManager on a new "UIRoot" with its camera, Main and Top views and both message box prefabs.
		public static UIViewportManager ViewportManager ()
		{
			GameObject root = Node (null, "UIRoot");
			Camera (root.transform);
			UIViewportManager manager = root.AddComponent<UIViewportManager> ();
			manager.viewportRoot = root;
			manager.viewportMain = View (root.transform, "Main", UIViewportItem.Mark.MainView, 0);
			manager.viewportTop = View (root.transform, "Top", UIViewportItem.Mark.TopView, 10);

			MessageBox1 box1 = Box<MessageBox1> ("MessageBox1");
			box1.m_LabelInfo = Label (box1.transform, "LabelInfo");
			Button (box1.transform, "ButtonOK", box1.OnConfirm);
			manager.messageBox1 = box1.gameObject;

			MessageBox2 box2 = Box<MessageBox2> ("MessageBox2");
			box2.m_LabelInfo = Label (box2.transform, "LabelInfo");
			Button (box2.transform, "ButtonOK", box2.OnConfirm);
			Button (box2.transform, "ButtonCancel", box2.OnCancle);
			manager.messageBox2 = box2.gameObject;
			return manager;
		}

		// A view panel (main or top) of the viewport manager.
		static UIViewportItem View (Transform parent, string name, UIViewportItem.Mark mark, int depth)
		{
			UIViewportItem view = Node (parent, name).AddComponent<UIViewportItem> ();
			view.mark = mark;
			view.GetComponent<UIPanel> ().depth = depth;
			return view;
		}
	}
}

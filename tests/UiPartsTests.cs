/*
 * Checks the example's UI parts one at a time. Parts that the Main Menu scene holds go through the
 * Harness, and the rest run in an empty scene built with the Ui helpers. Parts starts and resets
 * the player around each of those tests, so one test's objects never carry over into the next. The
 * checks cover input order across message boxes, digit layout and pooling, button textures, web
 * texture caching through a local HTTP server, viewport and room-list layout, drag-drop roots, and
 * the fading message item.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using Play;
using UnityEngine;

using static Tests.Harness;

namespace Tests
{
	// The UI parts: the Main Menu's own parts through the example's scene, the others built with its Ui builders.
	public class UiPartsTests
	{
		// An empty running scene without server, for parts no scene of the example holds; Dispose resets the player.
		sealed class Parts : IDisposable
		{
			public Parts ()
			{
				// The player is reset before the empty scene is registered and started, so earlier
				// objects are gone when the test builds its own.
				Player.Reset ();
				Player.RegisterScene ("Parts", () => { });
				Player.Start ("Parts");
			}

			public void Dispose ()
			{
				Player.Reset ();
			}
		}

		// Takes what UIWebTexture reports.
		class WebReceiver : MonoBehaviour
		{
			public Texture m_Texture;

			/// <summary>
			/// The method is reached by name when UIWebTexture reports a load, and it keeps the
			/// texture so the test can compare it.
			/// </summary>
			void OnLoadWebTextureFinished (Texture tex)
			{
				m_Texture = tex;
			}
		}

		// True while the object at path has its collider on (takes input).
		static bool Takes (string path)
		{
			// A box blocks the parts below it by turning their colliders off, so an enabled
			// collider means that the part can be clicked.
			return Get<Collider> (path).enabled;
		}

		static string TextureOf (string path)
		{
			return Get<UITexture> (path).mainTexture.name;
		}

		[Fact]
		public void MessageBoxesTakeInputInTurnAndRunCallbacksFirst ()
		{
			using (Harness h = new Harness ())
			{
				h.ToLoginBox ();
				UIViewportManager vm = UIViewportManager.Instance;
				// The variable is declared before it is assigned so that the callback can capture
				// it and check whether the box is still listed when the callback runs.
				MessageBox2 box2 = null;
				bool listedInCallback = false;
				box2 = vm.MessageBox ("继续吗?", new EventDelegate (() =>
				{
					// A true result means the OK callback runs while the box is still in
					// viewportChilds, that is, before the box is removed.
					listedInCallback = vm.viewportChilds.Contains (box2);
					vm.MessageBox ("已继续");
				}), null);
				h.Command ("wait 0.1");
				Assert.True (Takes ("MessageBox2/ButtonOK"));
				// While a message box is open only its buttons take input; the login box and the
				// guild button underneath do not.
				Assert.False (Takes ("LoginBox/ButtonLogin"));
				Assert.False (Takes ("ButtonSociety"));

				h.Command ("click MessageBox2/ButtonOK");
				Assert.True (listedInCallback);
				Assert.Contains ("已继续", h.Show ("MessageBox1"));
				Assert.True (Takes ("MessageBox1/ButtonOK"));
				Assert.False (Takes ("LoginBox/ButtonLogin"));

				h.Command ("click MessageBox1/ButtonOK");
				Assert.False (Active ("MessageBox1") || Active ("MessageBox2"));
				Assert.True (Takes ("LoginBox/ButtonLogin"));
				// Closing the last box gives input back to the login box, while the guild button
				// stays blocked behind it.
				Assert.False (Takes ("ButtonSociety"));
			}
		}

		[Theory]
		[InlineData (UIScoreObject.Side.Left, 0, 20, 40)]
		[InlineData (UIScoreObject.Side.Right, -60, -40, -20)]
		[InlineData (UIScoreObject.Side.Center, -20, 0, 20)]
		public void ScoreDigitsAreLaidOutAndTakenFromThePool (UIScoreObject.Side side, int x1, int x2, int x3)
		{
			using (new Parts ())
			{
				GameObject digit = Ui.Prefab ("Digit");
				// Each digit is 20 wide. For 123: Left starts at 0 (0, 20, 40), Right ends at -20
				// (-60, -40, -20), and Center spans -20 to 20 around 0.
				digit.AddComponent<UISprite> ().width = 20;
				UIScoreObject score = Ui.Node (null, "Score").AddComponent<UIScoreObject> ();
				score.m_NumberPrefab = digit;
				score.m_SpriteNmae = "n";
				score.m_Side = side;
				score.Score = 123;
				Assert.Equal (new[] { "n1@" + x1, "n2@" + x2, "n3@" + x3 }, Digits (score));

				// The alpha set here must also apply to the digits created for the next score.
				score.SetAlpha (0.5f);
				score.Score = 45;
				Assert.Equal (2, Digits (score).Length);
				// After the score drops to two digits the manager still counts three objects, the
				// most that were ever made.
				Assert.Equal (3, UIScoreNumberManager.Instance.ObjectCount ());
				Assert.All (score.GetComponentsInChildren<UISprite> (), s => Assert.Equal (0.5f, s.alpha));
			}
		}

		// The shown digits: sprite name @ x.
		static string[] Digits (UIScoreObject score)
		{
			return Array.ConvertAll (score.GetComponentsInChildren<UISprite> (), s => s.spriteName + "@" + s.transform.localPosition.x);
		}

		[Fact]
		public void ButtonTextureFollowsItsStatesAndClicks ()
		{
			using (Harness h = new Harness ())
			{
				h.ToLoginBox ();
				const string path = "LoginBox/ButtonLogin";
				UIButtonTexture button = Get<UIButtonTexture> (path);
				int clicks = 0;
				EventDelegate.Add (button.onClick, () => clicks++);
				h.Command ("hover " + path);
				// The button's texture child follows its state: hover, disabled, normal and
				// pressed each show their own texture.
				Assert.Equal ("login_hover", TextureOf (path + "/Texture"));
				button.isEnabled = false;
				Assert.Equal ("login_disabled", TextureOf (path + "/Texture"));
				h.Command ("click " + path);
				// A disabled button takes no click, so the counter stays at 0.
				Assert.Equal (0, clicks);
				button.isEnabled = true;
				Assert.Equal ("login_normal", TextureOf (path + "/Texture"));

				h.Command ("press " + path);
				Assert.Equal ("login_pressed", TextureOf (path + "/Texture"));
				h.Command ("release");
				// The click fires on release, after which the texture goes back to normal.
				Assert.Equal (1, clicks);
				Assert.Equal ("login_normal", TextureOf (path + "/Texture"));
			}
		}

		[Fact]
		public void WebTextureLoadsOnceThenComesFromTheCache ()
		{
			// Binding to port 0 gets a free port from the system; the listener stops at once so
			// that the HTTP listener can use that port.
			TcpListener free = new TcpListener (IPAddress.Loopback, 0);
			free.Start ();
			int port = ((IPEndPoint)free.LocalEndpoint).Port;
			free.Stop ();
			// A PNG header of a 3x5 image.
			byte[] png = { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A, 0, 0, 0, 13, 0x49, 0x48, 0x44, 0x52, 0, 0, 0, 3, 0, 0, 0, 5, 8, 6, 0, 0, 0 };
			int served = 0;
			using (HttpListener http = new HttpListener ())
			using (new Parts ())
			{
				http.Prefixes.Add ("http://127.0.0.1:" + port + "/");
				http.Start ();
				// The serving task counts every request and answers "/missing.png" with 404, and
				// everything else with the header bytes. When the listener is closed, GetContext
				// throws and the loop ends.
				Task.Run (() =>
				{
					while (http.IsListening)
					{
						HttpListenerContext c;
						try { c = http.GetContext (); } catch (Exception) { return; }
						// The counter is written by the serving task and read by the test, so it
						// changes through Interlocked.
						Interlocked.Increment (ref served);
						if (c.Request.Url.AbsolutePath == "/missing.png")
						{
							c.Response.StatusCode = 404;
						}
						else
						{
							c.Response.OutputStream.Write (png, 0, png.Length);
						}
						c.Response.Close ();
					}
				});
				string url = "http://127.0.0.1:" + port + "/head.png";
				WebReceiver a = Ui.Node (null, "HeadA").AddComponent<WebReceiver> ();
				UIWebTexture.LoadTexture (a.gameObject, url);
				// The first load goes over HTTP, so the test waits until the receiver is called.
				Assert.True (Player.WaitUntil (() => a.m_Texture != null));
				Assert.Equal (3, a.m_Texture.width);
				Assert.Equal (5, a.m_Texture.height);
				// The loader on the object holds the texture it reported.
				Assert.Same (a.m_Texture, Assert.Single (a.gameObject.GetComponents<UIWebTexture> ()).webTexture);

				WebReceiver b = Ui.Node (null, "HeadB").AddComponent<WebReceiver> ();
				UIWebTexture.LoadTexture (b.gameObject, url);
				// From the cache: at once, the same texture, with nothing more served.
				Assert.Same (a.m_Texture, b.m_Texture);
				Assert.Same (b.m_Texture, Assert.Single (b.gameObject.GetComponents<UIWebTexture> ()).webTexture);
				// The second object's load is answered from the cache inside the LoadTexture call,
				// so the server has still served only one request.
				Assert.Equal (1, served);

				// A failed download is neither reported nor cached.
				string missing = "http://127.0.0.1:" + port + "/missing.png";
				WebReceiver c = Ui.Node (null, "HeadC").AddComponent<WebReceiver> ();
				UIWebTexture.LoadTexture (c.gameObject, missing);
				// The 404 is never reported, so the one-second wait runs out.
				Assert.False (Player.WaitUntil (() => c.m_Texture != null, 1));
				UIWebTexture.LoadTexture (c.gameObject, missing);
				Assert.Null (c.m_Texture);
				// Failures are not cached, so the second load of the missing URL makes a new
				// request: one good request plus two missing ones gives 3.
				Assert.True (Player.WaitUntil (() => served == 3));
			}
		}

		[Fact]
		public void ViewportFitsTheCameraBetweenItsCorners ()
		{
			using (Harness h = new Harness ())
			{
				Assert.True (h.WaitForScene ("Main Menu"), h.Output);
				UIViewport view = Get<UIViewport> ("GameItem/PreviewCamera");
				// The corners sit at a quarter and three quarters of the screen, giving a viewport
				// rect of 0.25, 0.25, 0.5, 0.5. With fullSize 2 the camera ends up at orthographic
				// size 1.
				view.topLeft.position = new Vector3 (Screen.width * 0.25f, Screen.height * 0.75f, 0);
				view.bottomRight.position = new Vector3 (Screen.width * 0.75f, Screen.height * 0.25f, 0);
				view.fullSize = 2;
				h.Command ("wait 0.1");
				Camera cam = view.GetComponent<Camera> ();
				Assert.Equal (new Rect (0.25f, 0.25f, 0.5f, 0.5f), cam.rect);
				Assert.Equal (1f, cam.orthographicSize);
			}
		}

		[Fact]
		public void ClickedRoomIsCentredInTheRoomList ()
		{
			using (Harness h = new Harness ())
			{
				h.ToLoginBox ();
				// The login box is removed so that it does not block clicks on the room.
				UIViewportManager.Instance.DestroyChildViewport (Get<LoginBox> ("LoginBox"));
				// The room is moved to x 300, so centring it means shifting the list to x -300,
				// with y at 0.
				Player.Find ("Room2").transform.localPosition = new Vector3 (300, 50, 0);
				h.Command ("click Room2");
				Assert.True (h.WaitFor (() => Player.Find ("RoomList").transform.localPosition == new Vector3 (-300, 0, 0)), h.Show ());
			}
		}

		[Fact]
		public void DragDropRootIsTheLastEnabledAndContainerDefaultsToItself ()
		{
			using (Harness h = new Harness ())
			{
				h.ToLoginBox ();
				Transform first = Player.Find ("DragDropRoot").transform;
				// The root is the last enabled drag-drop root: disabling the first hands the role
				// to the second, and disabling both leaves none.
				Assert.Same (first, UIDragDropRoot.root);
				Transform second = Ui.Node (null, "DragDropRoot2").AddComponent<UIDragDropRoot> ().transform;
				first.gameObject.SetActive (false);
				Assert.Same (second, UIDragDropRoot.root);
				second.gameObject.SetActive (false);
				Assert.Null (UIDragDropRoot.root);

				UIViewportManager.Instance.DestroyChildViewport (Get<LoginBox> ("LoginBox"));
				h.Command ("click ButtonPack");
				h.Command ("wait 0.1");
				Transform slots = Player.Find ("PackBox/Slots").transform;
				// The pack's slot container has no target set, so its reparent target is the
				// container's own transform.
				Assert.Same (slots, slots.GetComponent<UIDragDropContainer> ().reparentTarget);
			}
		}

		[Fact]
		public void MessageItemShowsThenFadesAndGoes ()
		{
			using (new Parts ())
			{
				MessageItem item = Ui.Node (null, "MessageItem").AddComponent<MessageItem> ();
				item.m_Label = Ui.Label (item.transform, "Label");
				item.m_Background = Ui.Sprite (item.transform, "Background");
				// Below the one-second floor.
				item.m_DestroyTime = 0.2f;
				item.SetInfo ("已保存");
				Player.Frame ();
				Player.Frame ();
				// The item grows in over the first frames, so its scale lies strictly between 0
				// and 1.
				Assert.InRange (item.transform.localScale.x, 0.01f, 0.99f);
				Player.Command ("wait 0.5");
				Assert.Equal (Vector3.one, item.transform.localScale);
				Assert.Equal (1f, item.m_Label.alpha);
				Player.Command ("wait 0.7");
				// By about 1.2 seconds both the label and the background are part way through
				// fading.
				Assert.InRange (item.m_Label.alpha, 0.01f, 0.99f);
				Assert.InRange (item.m_Background.alpha, 0.01f, 0.99f);
				Player.Command ("wait 0.5");
				// The item is compared with == rather than through Assert.Null because Unity's
				// overloaded operator makes a destroyed component equal null, even though the
				// reference itself is not null.
				Assert.True (item == null);
			}
		}
	}
}

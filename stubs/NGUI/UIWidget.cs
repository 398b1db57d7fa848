// Replacement of NGUI: UIWidget and the widgets src uses (UILabel, UISprite, UITexture). Nothing is
// drawn; each widget keeps what it would show and describes it for the console `show`.
using UnityEngine;

public class UIWidget : MonoBehaviour, IDescribable
{
	[SerializeField] protected Color mColor = Color.white;
	[SerializeField] protected int mWidth = 100;
	[SerializeField] protected int mHeight = 100;
	[SerializeField] protected int mDepth = 0;

	public Color color { get { return mColor; } set { mColor = value; } }

	public float alpha { get { return mColor.a; } set { mColor.a = value; } }

	public int depth { get { return mDepth; } set { mDepth = value; } }

	public int width { get { return mWidth; } set { mWidth = value; } }

	/// <summary>
	/// Size of the widget in its own space.
	/// </summary>
	public Vector2 localSize { get { return new Vector2(mWidth, mHeight); } }

	/// <summary>
	/// Puts the widget on whole pixels.
	/// </summary>
	public virtual void MakePixelPerfect ()
	{
		Vector3 pos = transform.localPosition;
		transform.localPosition = new Vector3(Mathf.Round(pos.x), Mathf.Round(pos.y), pos.z);
	}

	public virtual string Describe () { return null; }
}

public class UILabel : UIWidget
{
	[SerializeField] string mText = "";

	public string text { get { return mText; } set { mText = value ?? ""; } }

	// One line for `show`: line breaks are written as \n.
	public override string Describe () { return "\"" + mText.Replace("\n", "\\n") + "\""; }
}

public class UISprite : UIWidget
{
	[SerializeField] string mSpriteName;

	/// <summary>
	/// Name of the atlas sprite shown. There is no atlas: the size stays what it was set to.
	/// </summary>
	public string spriteName { get { return mSpriteName; } set { mSpriteName = value; } }

	public override string Describe () { return "sprite=" + mSpriteName; }
}

public class UITexture : UIWidget
{
	[SerializeField] Texture mTexture;

	public Texture mainTexture { get { return mTexture; } set { mTexture = value; } }

	/// <summary>
	/// Gives the widget the texture's size.
	/// </summary>
	public override void MakePixelPerfect ()
	{
		base.MakePixelPerfect();
		if (mTexture != null && mTexture.width > 0)
		{
			mWidth = mTexture.width;
			mHeight = mTexture.height;
		}
	}

	public override string Describe () { return "texture=" + (mTexture != null ? mTexture.name : ""); }
}

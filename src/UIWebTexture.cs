using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UIWebTexture : MonoBehaviour
{
	/// <summary>
	/// This cache is shared by every instance and keyed by the exact URL string; entries are never
	/// removed.
	/// </summary>
	private static Dictionary<string,Texture> m_Textures=new Dictionary<string, Texture>();
	
	public Texture webTexture{get;private set;}
	
	void Start ()
	{
	
	}
	/// <summary>
	/// 加载在线图片
	/// </summary>
	/// <param name="_go">要设置纹理的物体</param>
	/// <param name="_url">网址</param>
	public static void LoadTexture(GameObject _go,string _url)
	{
		// The texture is loaded through a component on the target itself, so the coroutine lives
		// and dies with that object.
		UIWebTexture uit=_go.gameObject.GetComponent<UIWebTexture>();
		
		if (uit!=null)
		{
			uit.StartLoadTexture(_go,_url);
		}
		else
			_go.gameObject.AddComponent<UIWebTexture>().StartLoadTexture(_go,_url);
	}
	
	private void StartLoadTexture(GameObject _go,string _url)
	{
		// A null or empty URL does nothing, and no finished message is sent.
		if (string.IsNullOrEmpty(_url))
			return;
		
		if (m_Textures.ContainsKey(_url))
		{
			// A cache hit reports back synchronously, before LoadTexture returns.
			webTexture=m_Textures[_url];
			// The receiver method is optional; objects without OnLoadWebTextureFinished are simply
			// skipped.
			_go.SendMessage("OnLoadWebTextureFinished", m_Textures[_url], SendMessageOptions.DontRequireReceiver);
		}
		else
			StartCoroutine(StartLoadHeadTexture(_go,_url));
	}
	
	IEnumerator StartLoadHeadTexture(GameObject _go,string _url)
	{
		WWW www=new WWW(_url);
		
		yield return www;
		
		// On failure nothing is cached and no message is sent. Each read of www.texture makes a
		// new texture, so it is read once.
		Texture tex=string.IsNullOrEmpty(www.error)?www.texture:null;
		if (tex!=null)
		{
			// Two overlapping loads of the same URL can both finish, so the later one overwrites
			// the first.
			if (m_Textures.ContainsKey(_url))
			{
				m_Textures[_url]=tex;
			}
			else
			{
				m_Textures.Add(_url,tex);
			}
			
			webTexture=m_Textures[_url];
			
			_go.SendMessage("OnLoadWebTextureFinished",tex, SendMessageOptions.DontRequireReceiver);
		}
		www.Dispose();
	}
}

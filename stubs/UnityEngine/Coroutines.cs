// Stand-in for the Unity engine: coroutines and what they wait for (WaitForSeconds, AsyncOperation, WWW).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public partial class YieldInstruction { }

	public sealed partial class WaitForSeconds : YieldInstruction
	{
		internal float m_Seconds;
		public WaitForSeconds(float seconds) { m_Seconds = seconds; }
	}

	public sealed partial class Coroutine : YieldInstruction
	{
		readonly MonoBehaviour m_Owner;
		readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
		internal bool m_Done;
		object m_Wait;
		float m_Until;
		int m_Frame;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			m_Owner = owner;
			m_Stack.Push(routine);
		}

		internal bool Ready()
		{
			if (Time.frameCount <= m_Frame) return false;
			switch (m_Wait)
			{
				case WaitForSeconds _: return Time.time >= m_Until;
				case AsyncOperation op: return op.isDone;
				case WWW www: return www.isDone;
				default: return true;
			}
		}

		// Runs until the next yield (nested IEnumerators run inside this one).
		internal void Step()
		{
			while (!m_Done)
			{
				IEnumerator top = m_Stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception ex) { Debug.LogException(ex); more = false; m_Stack.Clear(); m_Stack.Push(top); }
				if (m_Done) return;
				if (!more)
				{
					m_Stack.Pop();
					if (m_Stack.Count == 0) { Finish(); return; }
					continue;
				}
				object cur = top.Current;
				if (cur is IEnumerator nested) { m_Stack.Push(nested); continue; }
				m_Wait = cur;
				m_Frame = Time.frameCount;
				if (cur is WaitForSeconds w) m_Until = Time.time + w.m_Seconds;
				return;
			}
		}

		void Finish()
		{
			m_Done = true;
			m_Owner.m_Coroutines.Remove(this);
		}
	}

	public partial class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; }
		public float progress { get; internal set; }
	}

	// Downloads with HttpClient in the background; isDone once the answer (or the error) is in.
	public partial class WWW : IDisposable
	{
		static readonly HttpClient s_Client = new HttpClient();
		readonly Task m_Task;
		readonly string m_Url;
		byte[] m_Bytes;
		string m_Error;

		public WWW(string url)
		{
			m_Url = url;
			m_Task = Task.Run(async () =>
			{
				try
				{
					HttpResponseMessage resp = await s_Client.GetAsync(url);
					m_Bytes = await resp.Content.ReadAsByteArrayAsync();
					if (!resp.IsSuccessStatusCode) m_Error = (int)resp.StatusCode + " " + resp.ReasonPhrase;
				}
				catch (Exception ex) { m_Error = ex.Message; m_Bytes = new byte[0]; }
			});
		}

		public bool isDone { get { return m_Task.IsCompleted; } }
		// Null or empty unless the download failed.
		public string error
		{
			get
			{
				try { m_Task.Wait(); } catch (Exception) { }
				return m_Error;
			}
		}
		// A new texture each read, named after the URL; as in Unity, an 8x8 placeholder when the
		// download failed or is not a PNG/JPEG image.
		public Texture2D texture
		{
			get
			{
				var t = new Texture2D(2, 2) { name = m_Url };
				return error == null && t.LoadImage(m_Bytes) ? t : new Texture2D(8, 8) { name = m_Url };
			}
		}
		public void Dispose() { m_Bytes = null; }
	}
}

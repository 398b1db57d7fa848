/*
 * Registers event handlers on the shared SmartFoxConnection when the component wakes, removes them
 * on destroy, and sends find-room, join-room and extension requests. SendToGlobal and SendToRoom
 * pass the caller's data through NewParameters. NewParameters wraps the data in an envelope
 * holding its binary form and a checksum built from its MD5 hash. The handlers here are empty
 * virtual methods that subclasses override. A component gets events only if the connection
 * instance already exists when Awake runs.
 */
using UnityEngine;

using Sfs2X.Requests;
using Sfs2X.Core;
using Sfs2X.Entities;

using Sfs2X.Entities.Data;

using System.Security.Cryptography;

public class NetworkListener : MonoBehaviour
{	
	/// <summary>
	/// If no connection instance exists yet, nothing is registered, and Awake does not run again
	/// for this component.
	/// </summary>
	void Awake()
	{
		if (SmartFoxConnection.Instance!=null)
		{
			SmartFoxConnection.AddEventListener(SFSEvent.CONNECTION,OnConnection);
			SmartFoxConnection.AddEventListener(SFSEvent.CONNECTION_LOST,OnConnectionLost);
			SmartFoxConnection.AddEventListener(SFSEvent.CONNECTION_RETRY,OnConnectionRetry);
			SmartFoxConnection.AddEventListener(SFSEvent.CONNECTION_RESUME,OnConnectionResume);
			SmartFoxConnection.AddEventListener(SFSEvent.EXTENSION_RESPONSE,OnExtensionResponse);
			
			SmartFoxConnection.AddEventListener(SFSEvent.ROOM_FIND_RESULT,OnRoomFindResult);
			SmartFoxConnection.AddEventListener(SFSEvent.ROOM_JOIN,OnJoinRoom);
		}
	}
	
	void OnDestroy()
	{
		// Handlers are removed only while playing, outside the kick state and with an instance
		// present; in any other case they stay registered on the connection.
		if (Application.isPlaying && !SmartFoxConnection.IsKickState && SmartFoxConnection.Instance!=null)
		{
			SmartFoxConnection.RemoveEventListener(SFSEvent.CONNECTION,OnConnection);
			SmartFoxConnection.RemoveEventListener(SFSEvent.CONNECTION_LOST,OnConnectionLost);
			SmartFoxConnection.RemoveEventListener(SFSEvent.CONNECTION_RETRY,OnConnectionRetry);
			SmartFoxConnection.RemoveEventListener(SFSEvent.CONNECTION_RESUME,OnConnectionResume);
			SmartFoxConnection.RemoveEventListener(SFSEvent.EXTENSION_RESPONSE,OnExtensionResponse);
			
			SmartFoxConnection.RemoveEventListener(SFSEvent.ROOM_FIND_RESULT,OnRoomFindResult);
			SmartFoxConnection.RemoveEventListener(SFSEvent.ROOM_JOIN,OnJoinRoom);
		}
	}

	#region 外部可用的函数
	//======================================================外部可用的函数
	/// <summary>
	/// 发送找房间请求
	/// </summary>
	/// <param name="_request"></param>
	public void SendFindRoom(FindRoomsRequest _request)
	{
		// While disconnected the request is dropped without error or queueing.
		if (SmartFoxConnection.Instance.IsConnected)
		{
			SmartFoxConnection.Instance.GetSmartFox().Send(_request);
		}
	}
	
	/// <summary>
	/// 加入到服务器上存在的一个游戏房间（FileName）
	/// </summary>
	/// <param name="_name"></param>
	/// <param name="_password"></param>
	public void SendJoinRoom(string _name, string _password)
	{
		if (SmartFoxConnection.Instance.IsConnected)
		{		
			SmartFoxConnection.Instance.GetSmartFox().Send(new JoinRoomRequest(_name, _password));
			
			Debug.Log("连接到房间:"+_name);
		}
	}

    public void SendToGlobal(string _extCmd,ISFSObject parameters)
    {
        if (SmartFoxConnection.Instance.IsConnected)
        {
            // A null or empty object is replaced by one that holds only the current local time
            // under "Date", so the payload is never empty.
            if (parameters == null || parameters.Size() <= 0)
            {
                parameters = SFSObject.NewInstance();
                parameters.PutUtfString("Date", System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
            }
            SmartFoxConnection.Instance.GetSmartFox().Send(new ExtensionRequest(_extCmd, NewParameters(parameters)));
        }
    }

    public void SendToRoom(string _extCmd, ISFSObject parameters)
    {

        // Room-scoped requests go to the last joined room; with no joined room, or while
        // disconnected, nothing is sent.
        if (SmartFoxConnection.Instance.IsConnected && SmartFoxConnection.Instance.GetLastJoinRoom() != null)
        {            
            SmartFoxConnection.Instance.GetSmartFox().Send(new ExtensionRequest(_extCmd, NewParameters(parameters), SmartFoxConnection.Instance.GetLastJoinRoom()));
        }
    }

    private ISFSObject NewParameters(ISFSObject parameters)
    {
        if (parameters == null || parameters.Size() <= 0)
        {
            parameters = SFSObject.NewInstance();
            parameters.PutUtfString("Date", System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
        }

        
        // The envelope holds the fixed origin value 0, the serialized payload and a checksum. The
        // payload is serialized twice: once to store it and once to hash it.
        ISFSObject obj = SFSObject.NewInstance();
        obj.PutInt(ParamKey.COMMAND_FROM, 0);
        obj.PutByteArray(ParamKey.COMMAND_DATA, parameters.ToBinary());
        byte[] md5code = EncryptMD5(parameters.ToBinary().Bytes);
        // Even-index hash bytes are added as they are; each odd-index byte b adds (b % 8) * (b %
        // 5). For example, bytes 10 and 13 give 10 + 5*3 = 25. A 16-byte MD5 hash gives a sum from
        // 0 to 8*255 + 8*28 = 2264.
        int code = 0;
        for (int i = 0; i < md5code.Length;i++ )
        {
            if (i%2==0)
            {
                code=code+ md5code[i];
            }
            else
            {
                code = code + (md5code[i] % 8) * ( md5code[i] % 5);
            } 
        }
        // The sum is combined with MainCode by bitwise OR, not by addition, so any bit set in
        // either value is set in the result.
        obj.PutInt(ParamKey.COMMAND_CODE, code|SmartFoxConnection.Instance.MainCode);
        return obj;
    }

    private byte[] EncryptMD5(byte[] _data)
    {
        HashAlgorithm hashAlgor = new MD5CryptoServiceProvider();
        byte[] hash = hashAlgor.ComputeHash(_data);
        // ComputeHash returned a new array, so clearing the algorithm does not affect the returned
        // hash.
        hashAlgor.Clear();
        return hash;
    }
	#endregion
		
	#region 网络事件
	//=======================================================网络事件
	protected virtual void OnConnection(BaseEvent evt)
	{
	}
	
	protected virtual void OnConnectionLost(BaseEvent evt)
	{
		string reason = (string)evt.Params [ParamKey.REASON];
	}
	
	protected virtual void OnConnectionRetry(BaseEvent evt)
	{

	}
	
	protected virtual void OnConnectionResume(BaseEvent evt)
	{
	}	
	
	protected virtual void OnRoomFindResult(BaseEvent evt)
	{
	}
	
	protected virtual void OnJoinRoom(BaseEvent evt)
	{
	}
	
	protected virtual void OnExtensionResponse(BaseEvent evt)
	{
	}
	#endregion
}

/*
 * Keeps one shared table from numeric message type to a handler callback, reached through
 * GetInstance, which creates the table on its first call. Callers register or remove handlers by
 * type. MsgDispatch looks up the incoming type, calls its handler, and drops types that have no
 * handler.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using USocket.Messages;

public class CMsgDispatcher
{

    /// <summary>
    ///  定义一个调用函数
    /// </summary>
    public delegate bool CallBack(uint type, UMessage msg);
    private static CMsgDispatcher instance;
    /// <summary>
    /// Holds at most one callback per message type, so registering a type again replaces the
    /// earlier callback.
    /// </summary>
    private Dictionary<uint, CallBack> msgDictionary;

    /// <summary>
    ///  采用单鉴的方式
    /// </summary>
    public static CMsgDispatcher GetInstance()
    {
        if (instance == null)
        {
            instance = new CMsgDispatcher();
        }
        return instance;
    }
    
    
    private CMsgDispatcher()
    {
        msgDictionary = new Dictionary<uint, CallBack>();
        msgDictionary.Clear();
    }

    /// <summary>
    /// 取消函数指针的注册
    /// </summary>
    public bool UnRegMsgDictionary(uint _msgtype)
    {
        try
        {
            if (msgDictionary.ContainsKey(_msgtype))
            {
                msgDictionary.Remove(_msgtype);
            }
        }
        catch(Exception e)
        {
            Debug.LogError("MsgRegError" + e.Message);
        }
       
        // Returns true whether or not the type was registered and whether or not an exception was
        // logged.
        return true;
    }

    /// <summary>
    ///  注册消息的处理指针
    /// </summary>
    public bool RegMsgDictionary(uint _msgtype,CallBack _fun)
    {
        try
        {
            if (!msgDictionary.ContainsKey(_msgtype))
            {
                msgDictionary.Add(_msgtype, _fun);
            }
            else
            {
                msgDictionary[_msgtype] = _fun;
            }
        }
        catch(Exception e)
        {
            Debug.LogError("MsgRegError" +e.Message);
        }
        
        return true;
    }

    /// <summary>
    ///  消息分发处理
    /// </summary>
    public void MsgDispatch(uint _msgtype, UMessage _msg)
    {
        // The callback's own bool result is discarded, and a message type with no registered
        // handler does nothing.
        if (msgDictionary.ContainsKey(_msgtype))
        {
            msgDictionary[_msgtype](_msgtype, _msg);
        }
    }
}

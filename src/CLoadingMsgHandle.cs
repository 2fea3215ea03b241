/*
 * Two handlers for loading and level-progress messages accept any message and return true; the
 * constructor runs an empty registration step.
 */
using USocket.Messages;


public class CLoadingMsgHandle
{
	public CLoadingMsgHandle()
	{
        InitMsgRegister();		
	}

	private void InitMsgRegister()
    {
       
    }

	/// <summary>
	///  处理登录
	/// </summary>
	public bool Handle_LoadingMsg(uint _msgType, UMessage _msg)
	{
		return true;
	}

    /// <summary>
    /// 东路大战进度
    /// </summary>
    public bool Handle_LevelMsg(uint _msgType, UMessage _msg)
    {
        return true;
    }

}

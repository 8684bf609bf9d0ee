/*
 * Turns a UI click into a SendMessage call named by functionName, sent either to the object tagged
 * "GameManager" or to this button's root object. The argument is chosen from the inspector fields.
 */
using UnityEngine;

public class GameButtonManager : MonoBehaviour
{
    public string functionName;
    public int intArgument;
    public string strArgument;
    public bool zeroFlg;
    public bool selfFlg = true;
    //タップで発動
    void OnClick()
    {
        if (functionName == string.Empty)
        {
            return;
        }
        GameObject _targetObject;

        if (selfFlg)
        {
            _targetObject = GameObject.FindGameObjectWithTag("GameManager");
        }
        else
        {
            _targetObject = gameObject.transform.root.gameObject;
        }

        // With both fields set, a two-element string array is sent, for example 3 and "a" give
        // {"3","a"}. zeroFlg lets an int of 0 be sent; with neither field set, the call has no
        // argument.
        if (intArgument != 0 && strArgument != string.Empty)
        {
            string[] StMsgparam;
            StMsgparam = new string[2] { intArgument.ToString(), strArgument };
            _targetObject.SendMessage(functionName, StMsgparam);
        }
        else if (intArgument != 0 || (intArgument == 0 && zeroFlg))
        {
            _targetObject.SendMessage(functionName, intArgument);
        }
        else if (strArgument != string.Empty)
        {
            _targetObject.SendMessage(functionName, strArgument);
        }
        else
        {
            _targetObject.SendMessage(functionName);
        }
    }


}

/*
 * Carries a numeric code and a message as serialized fields and exposes them as a CodeType and a
 * never-null string. Both constructors that take arguments log the error they create.
 */
using UnityEngine;

/// <summary>
/// エラーデータ
/// </summary>
[System.Serializable]
public class Error
{
	
	/// <summary>
    /// エラーコードType
    /// </summary>
	public enum CodeType{
		NO_ERROR = 0,
		JSON_PARSE_FAILED =1,
		CONNECTION_TIMEDOUT = 2
	}

    [SerializeField]
    private int code;

    [SerializeField]
    private string message;

    public Error()
    {
    }

    public Error( int code, string message )
        :this( ( CodeType )code, message )
    {

    }

    public Error(CodeType code, string message )
    {
        this.code = ( int )code;
        this.message = message;
        Debug.Log( string.Format( "Create Error: code({0}) message({1})", code.ToString(), message ) );
    }

    public CodeType Code
    {
        get
        {
            // An int with no matching member still casts, giving an unnamed CodeType value.
            return ( CodeType )code;
        }
    }

    public string Message
    {
        get
        {
            return message ?? string.Empty;
        }
    }

    
}

  /*
   * Exception pairing an error code string with a message.
   */
  namespace Galratix.Telvoto.Authenticator.Exceptions;

  public class AuthException : Exception
  {
  	public string Error { get; set; }
  	/// <summary>
  	/// Hides the base Message; both hold the same text.
  	/// </summary>
  	public new string Message { get; set; }

  	public AuthException(string error, string message) : base(message)
  	{
  		Message = message;
  		Error = error;
  	}
  }

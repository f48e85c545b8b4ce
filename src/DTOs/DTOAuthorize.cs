  /*
   * Parameters for an authorize call, recording which assembly made it, and a result holding a
   * token set afterwards.
   */
  using System.Reflection;
  using Galratix.Common.Library.Helpers;

  namespace Galratix.Telvoto.Authenticator.DTOs;

  public class DTOAuthorizeParam
  {
  	private readonly Assembly CallingAssembly;

  	public string Credential { get; private set; }

  	public DTOAuthorizeParam(
  		string aCredential,
  		Assembly? aCustomAssembly = null)
  	{
  		// Without a custom assembly, the assembly of the code that called this constructor is
  		// recorded.
  		CallingAssembly = aCustomAssembly.IsNotNull() ? aCustomAssembly : Assembly.GetCallingAssembly();
  		Credential = aCredential;
  	}

  	public string GetAssemblyName() => $"{CallingAssembly.GetName().Name} | {CallingAssembly.GetName().Version}";
  }

  public class DTOAuthorizeResult
  {
  	public string CustomerName { get; private set; }
  	public string AuthorizationToken { get; private set; }
  	public DateTime When { get; private set; }

  	public DTOAuthorizeResult()
  	{
  		CustomerName = "App test";
  		When = DateTime.Now;
  	}

  	/// <summary>
  	/// Returns the same instance so the call can be chained after construction.
  	/// </summary>
  	public DTOAuthorizeResult SetToken(string aToken) {
  		AuthorizationToken = aToken;
  		return this;
  	}
  }

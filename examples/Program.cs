// A host app's part: Example TYPE CODE [PASSWORD or SITE KEY], e.g. "Password alice secret" or
// "SerialCode ABCD-1234".
using Galratix.Telvoto.Authenticator;
using Galratix.Telvoto.Authenticator.Exceptions;
using AuthorizationType = Galratix.Telvoto.Authenticator.Enum.AuthorizationType;

var cType = System.Enum.Parse<AuthorizationType>(args[0]);
// The third argument is the password for Password and the site key for ReCaptcha.
var cExtra = args.Length > 2 ? args[2] : "";
var cAuthorizer = new Authorizer("example");

try
{
	cAuthorizer.Authorize(args[1], cType, cExtra, cExtra);
}
catch (AuthException e)
{
	Console.WriteLine($"{e.Error}: {e.Message}");
}

Console.WriteLine($"Authorized: {cAuthorizer.IsAuthorized()}");

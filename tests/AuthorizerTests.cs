using Galratix.Telvoto.Authenticator.Exceptions;
using Xunit;
using AuthorizationType = Galratix.Telvoto.Authenticator.Enum.AuthorizationType;

namespace Galratix.Telvoto.Authenticator.Tests;

[Collection("AuthServer")]
public class AuthorizerTests
{
	[Theory]
	[InlineData("AuthenticateByPassword")]
	[InlineData("AuthenticateBySerialCode")]
	[InlineData("AuthenticateByCredentialHash")]
	[InlineData("AuthenticateByReCaptcha")]
	[InlineData(nameof(AuthorizationType.Password))]
	[InlineData(nameof(AuthorizationType.SerialCode))]
	[InlineData(nameof(AuthorizationType.CredentialHash))]
	[InlineData(nameof(AuthorizationType.ReCaptcha))]
	public void SignIn_IsRefused_AndLeavesNoAuthorization(string aCall)
	{
		var cAuthorizer = new Authorizer("tests");

		var cException = Assert.Throws<AuthException>(() => aCall switch
		{
			"AuthenticateByPassword" => cAuthorizer.AuthenticateByPassword("alice", "secret"),
			"AuthenticateBySerialCode" => cAuthorizer.AuthenticateBySerialCode("ABCD-1234"),
			"AuthenticateByCredentialHash" => cAuthorizer.AuthenticateByCredentialHash("hash"),
			"AuthenticateByReCaptcha" => cAuthorizer.AuthenticateByReCaptcha("site-key", "response"),
			_ => cAuthorizer.Authorize("alice", System.Enum.Parse<AuthorizationType>(aCall), "site-key", "secret")
		});

		Assert.Equal("PermissionDenied", cException.Error);
		Assert.False(cAuthorizer.IsAuthorized());
		Assert.Null(cAuthorizer.GetAuthorization());
	}

	[Fact]
	public void Authorize_UndefinedType_Throws()
	{
		var cException = Assert.Throws<AuthException>(() => new Authorizer("tests").Authorize("code", (AuthorizationType)99));

		Assert.Equal("Invalid Authorization Type", cException.Error);
	}

	[Fact]
	public void SigningConstructor_ThrowsTheRefusal()
	{
		var cException = Assert.Throws<AuthException>(() => new Authorizer("ABCD-1234", AuthorizationType.SerialCode, "tests"));

		Assert.Equal("PermissionDenied", cException.Error);
	}

	[Fact]
	public async Task LogInAsync_IsRefused()
	{
		var cAuthorizer = new Authorizer("tests");

		var cException = await Assert.ThrowsAsync<AuthException>(() => cAuthorizer.LogInAsync("alice", "hash"));

		Assert.Equal("PermissionDenied", cException.Error);
		Assert.False(cAuthorizer.IsAuthorized());
	}

	[Fact]
	public async Task ValidateSerialCodeAsync_OnNewAuthorizer_IsFalse()
	{
		Assert.False((await new Authorizer("tests").ValidateSerialCodeAsync("ABCD-1234")).Value);
	}
}
